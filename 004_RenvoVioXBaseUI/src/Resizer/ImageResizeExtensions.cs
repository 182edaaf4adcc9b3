using System.IO;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI.Resizer
{
    /// <summary>
    /// Resizes an image through ImageResize and returns it as an ImageSource.
    /// </summary>
    public static class ImageResizeExtensions
    {
        public static ImageSource newImageResize(this byte[] imageData, int nWidth, int nHeight)
        {
            byte[] byteSource = ImageResize.ResizeImage(imageData, nWidth, nHeight, true);
            return ImageSource.FromStream(() => new MemoryStream(byteSource));
        }

        public static ImageSource newImageResize(this StreamImageSource streamImageSource, int nWidth, int nHeight)
        {
            return ImageResize.ResizeImageOfStreamImageSource(streamImageSource, nWidth, nHeight);
        }

        /// <summary>
        /// Only a stream source can be read back and resized; any other source is returned as it is.
        /// </summary>
        public static ImageSource newImageResize(this ImageSource imageSource, int nWidth, int nHeight)
        {
            if (imageSource is StreamImageSource streamImageSource)
            {
                return streamImageSource.newImageResize(nWidth, nHeight);
            }
            return imageSource;
        }
    }
}
