/*
 * Static front for a platform image resizer that Init registers. ResizeImage and GetImageSize
 * forward to it, and both throw a NullReferenceException before Init.
 * ResizeImageOfStreamImageSource reads a StreamImageSource fully into memory, resizes the bytes
 * through the same implementation and wraps the result in a new ImageSource.
 */
using System.Threading;
using Xamarin.Forms;
using System;
using System.IO;

namespace RenvoVio.X.Base.UI.Resizer
{   
    public static class ImageResize
    {
        static IImageResize implementation;

        public static void Init(IImageResize platformImplementation) =>
            implementation = platformImplementation;

        public static byte[] ResizeImage(byte[] imageData, float width, float height, bool bolchk) =>
                implementation.ResizeImage(imageData, width, height, bolchk);

        public static float[] GetImageSize(string fileName) =>
			 implementation.GetImageSize(fileName);

        /// <summary>
        /// Waits for the stream task by blocking on Result. Any exception while reading or resizing
        /// makes it return null, so callers must check for null.
        /// </summary>
        public static ImageSource ResizeImageOfStreamImageSource(StreamImageSource streamImageSource, float fWidth, float fHeight)
        {
            byte[] byteSource = new byte[512];
            try
            {
                CancellationToken cancellationToken = CancellationToken.None;
                using (var stream = streamImageSource.Stream(cancellationToken).Result)
                {
                    byte[] bytes = ReadFully(stream);
                    byteSource = implementation.ResizeImage(bytes, fWidth, fHeight, true);
                    bytes = null;
                }
                // The factory makes a fresh MemoryStream over the same resized array on each call,
                // so the returned source can be loaded more than once.
                return ImageSource.FromStream(() => new MemoryStream(byteSource));
            }
            catch 
            {
                return null;
            }            
        }

        /// <summary>
        /// Copies from the stream's current position to its end. The input stream is left open.
        /// </summary>
        public static byte[] ReadFully(System.IO.Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
