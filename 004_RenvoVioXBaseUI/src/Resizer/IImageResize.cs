/*
 * Platform contract for resizing encoded image bytes and for reading an image file's size.
 */
namespace RenvoVio.X.Base.UI.Resizer
{
    public interface IImageResize
    {
        byte[] ResizeImage(byte[] imageData, float width, float height, bool bolchk);

		float[] GetImageSize(string fileName);
    }
}
