/*
 * Android implementation of the shared image resize service, registered with ImageResize by Init.
 * ResizeImage decodes encoded image bytes, scales them to a given size and returns them as PNG.
 * GetImageSize reports the pixel width and height of an image file.
 */
using System.IO;
using Android.Graphics;
using Android.Content;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Resizer;


namespace RenvoVio.X.Main.Droid.Resize
{
    public class ImageResizer : IImageResize
    {
        private readonly Context _context;
        public ImageResizer()
        {
            _context = Android.App.Application.Context;
        }

        public static void Init()
        {
            ImageResize.Init(new ImageResizer());
        }
    
        public byte[] ResizeImage(byte[] imageData, float width, float height, bool bolchk)
        {
            // Load the bitmap

            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // Width and height are truncated to whole pixels, so 120.9 becomes 120. The aspect
            // ratio is not preserved, and the false argument turns off bilinear filtering.
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage,(int)width, (int)height,false);
            // Frees the decoded source's native memory before encoding the copy, unless scaling returned the source itself.
            if (!ReferenceEquals(resizedImage, originalImage))
                originalImage.Dispose();

            using (MemoryStream ms = new MemoryStream())
            {
                // The output is PNG whatever the input format was. The resized bitmap is disposed
                // once its bytes are in the stream.
                resizedImage.Compress(Bitmap.CompressFormat.Png, 100, ms);
                resizedImage.Dispose();

                return ms.ToArray();
            }


        }

        public float[] GetImageSize(string fileName)
        {
            // Index 0 holds the width and index 1 the height. A missing file returns both as 0.
            float[] fsize = new float[2];

            if (!System.IO.File.Exists(fileName))
            {
                return fsize;
            }

            // FileShare.ReadWrite lets the open succeed while other handles read or write the
            // file. The whole image is then decoded just to read its size.
            var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            //Preload image dimensions
            Bitmap bitmap = BitmapFactory.DecodeStream(file);

            fsize[1] = bitmap.Height;
            fsize[0] = bitmap.Width;
            bitmap.Dispose();
            file.Dispose();
            return fsize;
        }
    }
}
