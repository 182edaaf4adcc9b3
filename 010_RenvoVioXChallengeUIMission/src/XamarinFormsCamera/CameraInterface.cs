/*
 * Declares how to open a camera or gallery for an image of a given format.
 */
namespace XamarinFormsCamera
{
    public interface CameraInterface
    {
        void LaunchCamera(FileFormatEnum imageType, string imageId = null);
        void LaunchGallery(FileFormatEnum imageType, string imageId = null);
    }
}
