/*
 * Renders a captured photo into one composite bitmap, stamps the mission time text and an embedded
 * logo on it, and returns the result as JPEG bytes. The constructor sizes an off-screen SKBitmap
 * and then calls DrawMissionPhoto at once. That method decodes the CameraViewModel's
 * PhotoImageData, turns landscape photos upright on Android, and picks one of two text and logo
 * layouts from the settings' ChallengeID. CreateBitmap or CreateBitmapNew then encode that shared
 * bitmap a single time and dispose it. CreateBitmapToThumb works from the raw photo bytes instead.
 * A separate path turns an http URL into a stream, reading a local cache first and otherwise
 * downloading and caching the image.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI.Models;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;


using System.Threading;
using Xamarin.Forms.Internals;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class ClsBodyContestCapture : ContentView
    {
        const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        const string IMAGE_WELVETRA_LOGO = "imgWatermarkWelveTra.png";
        private const string IMAGE_WELVETRA_LOGO_BOTTOM = "imgWatermarkLB.png";

        /// <summary>
        /// Thumbnail edge in pixels. The same value, 100, is also passed as the JPEG quality in
        /// CreateBitmapNew and CreateBitmapToThumb.
        /// </summary>
        const int THUMB_SIZE = 100;
        const int IMAGE_WIDTH = 1024;
        /// <summary>
        /// Width of the composite, written when CreateBitmap or CreateBitmapNew encodes it.
        /// </summary>
        public int ImageSize { get; set; }
        /// <summary>
        /// Set to THUMB_SIZE by CreateBitmapToThumb before the photo is decoded.
        /// </summary>
        public int ThumbImageSize { get; set; }

        public object WaterMarkImage { get; set; }

        private SKCanvasView canvasView;
        /// <summary>
        /// Composite being drawn. This view owns it until CreateBitmap or CreateBitmapNew disposes
        /// it and sets it to null.
        /// </summary>
        private SKBitmap ShareBitmap;
        CameraViewModel m_CameraViewModel;

        /// <summary>
        /// Width and height of the composite. On iOS they stay at the 1024 square from the
        /// constructor. On Android DrawMissionPhoto replaces them with the upright photo's
        /// dimensions.
        /// </summary>
        int m_nSize;
        int m_nSizeHeight;
        public ClsBodyContestCapture(CameraViewModel cameraViewModel)
        {
            var screenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

            m_nSize = IMAGE_WIDTH;

            // Android starts at 1024 by 960, but DrawMissionPhoto overwrites these values with the
            // photo's own size as soon as it runs.
            if (Device.RuntimePlatform == "Android")
            {
                m_nSizeHeight = 1024 - 64;
                m_nSize = IMAGE_WIDTH;

            }
            else
            {
                m_nSize = IMAGE_WIDTH;
                m_nSizeHeight = m_nSize;
            }


            m_CameraViewModel = cameraViewModel;

            // Drawing happens inside the constructor, so the composite is ready when construction
            // returns. m_CameraViewModel must be assigned first because drawing reads
            // PhotoImageData and CameraMissionTime from it. The sender and event arguments are
            // never read, so passing null is harmless.
            ShareBitmap = new SKBitmap(m_nSize, m_nSizeHeight, false);
            DrawMissionPhoto(null, null);
        }

        /// <summary>
        /// Paints the photo, the mission text and the logo onto ShareBitmap. PhotoImageData must
        /// decode to a bitmap, and CameraMissionTime must be non-null, because it is split without
        /// a null check.
        /// </summary>
        private void DrawMissionPhoto(object sender, SKPaintSurfaceEventArgs args)
        {
            SKCanvas canvas;
            float x = 0;
            float y = 0;

            // This first Android pass decodes the photo only to learn its upright size. A
            // landscape W×H photo gives an H×W canvas, and a portrait or square photo keeps its
            // size. The rotated pixels drawn here are discarded.
            if (Device.RuntimePlatform == "Android")
            {
                using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
                {
                    var picture = SKBitmap.Decode(stream);
                    if (picture.Height < picture.Width)
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(picture.Height, picture.Width, false))
                        {
                            using (SKCanvas rotationCanvas = new SKCanvas(rotatedBitmap))
                            {
                                rotationCanvas.Translate(rotatedBitmap.Height, 0);
                                rotationCanvas.RotateDegrees(90);

                                rotationCanvas.DrawBitmap(picture, 0, 0, null);
                            }

                            m_nSize = rotatedBitmap.Width;
                            m_nSizeHeight = rotatedBitmap.Height;

                        }
                    }
                    else
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(picture.Width, picture.Height, false))
                        {
                            m_nSize = rotatedBitmap.Width;
                            m_nSizeHeight = rotatedBitmap.Height;
                        }
                    }
                    picture.Dispose();
                }
                // The Android composite matches the upright photo, so the photo is later drawn at
                // 1:1 with no scaling.
                ShareBitmap = new SKBitmap(m_nSize, m_nSizeHeight, false);
            }


            canvas = new SKCanvas(ShareBitmap);

            x = m_nSize;
            y = m_nSizeHeight;

            // A zero dimension leaves nothing to draw on, so the method stops early and
            // ShareBitmap receives no drawing.
            if (x == 0 || y == 0)
            {
                System.Console.WriteLine("Cansvas size error width:{0}, Height:{1}", x, y);
                return;
            }
            canvas.Clear();
            // The Src blend mode overwrites every pixel with opaque black, whatever the bitmap
            // held before.
            canvas.DrawColor(SKColors.Black, SKBlendMode.Src);

            float left = 0;
            float top = 0;


            float width = 0;
            float height = 0;
            if (Device.RuntimePlatform == "Android")
            {
                width = m_nSize / 3f;
                left = 0;
                top = 0;

                height = width;
            }

            using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
            {
                var picture = SKBitmap.Decode(stream);

                // On iOS the whole photo is scaled into the full 1024×1024 canvas, so a non-square
                // photo is stretched rather than cropped.
                if (Device.RuntimePlatform == "iOS")
                {
                    SKRect destTest = new SKRect(left, top, m_nSize, m_nSizeHeight);
                    SKRect srcTest = new SKRect(width, height, destTest.Width, destTest.Height);
                    SKRect TargetTest = new SKRect(destTest.Left, destTest.Top, destTest.Right, destTest.Bottom);
                    canvas.DrawBitmap(picture, TargetTest, null);

                }
                else
                {
                    // Landscape photos are turned 90° clockwise so they fill the portrait canvas
                    // chosen in the first pass.
                    if (picture.Height < picture.Width)
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(picture.Height, picture.Width, false))
                        {
                            using (SKCanvas rotationCanvas = new SKCanvas(rotatedBitmap))
                            {
                                // Translating by the rotated width and then rotating 90° maps a
                                // source point (x, y) to (H − y, x). For example, a 4000×3000
                                // photo becomes a 3000×4000 bitmap, and its top-left corner lands
                                // at (3000, 0).
                                rotationCanvas.Translate(rotatedBitmap.Width, 0);
                                rotationCanvas.RotateDegrees(90);

                                rotationCanvas.DrawBitmap(picture, 0, 0, null);
                            }

                            // The Android canvas was sized to exactly these dimensions, so this
                            // rectangle fills it with no scaling.
                            SKRect destTest = new SKRect(0, 0, rotatedBitmap.Width, rotatedBitmap.Height);
                            SKRect TargetTest = new SKRect(destTest.Left, destTest.Top, destTest.Right, destTest.Bottom);
                            canvas.DrawBitmap(rotatedBitmap, TargetTest, null);

                        }
                    }
                    else
                    {
                        // Portrait and square photos are drawn at their native size, which equals
                        // the canvas size set in the first pass.
                        SKRect destTest = new SKRect(0, 0, picture.Width, picture.Height);
                        SKRect TargetTest = new SKRect(destTest.Left, destTest.Top, destTest.Right, destTest.Bottom);
                        canvas.DrawBitmap(picture, TargetTest, null);
                    }

                }
                picture.Dispose();
            }
            // A ChallengeID of "33" selects a centred layout. Any other value, including null or
            // empty, uses the corner layout in the else branch.
            if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) &&
                ClsInterfaceSettings.getInstance().ChallengeID.Equals("33"))
            {
                // Only the first two lines of the mission time are drawn, and any further lines
                // are ignored. Split returns at least one element, so the first line is drawn even
                // when it is empty.
                string[] strText = m_CameraViewModel.CameraMissionTime.Split(new char[] { '\n' });
                if (strText.Length > 0)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = (m_nSize / 10f);
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.Medium;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Normal);
                        paint.TextAlign =  SKTextAlign.Center;

                        // Text size is a tenth of the width, and the baselines sit around the
                        // vertical middle. On a 1024 square the text is 102.4 px, the first
                        // baseline is at 512 − 32 = 480, the second at 512 + 96 = 608, and both
                        // are centred on x = 512.
                        canvas.DrawText(strText[0], new SKPoint(m_nSize / 2, m_nSizeHeight / 2 - m_nSize / 16f + m_nSize / 32f), paint);

                    }
                }

                if (strText.Length > 1)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = (m_nSize / 10f);
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.Medium;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Normal);
                        paint.TextAlign = SKTextAlign.Center;

                        canvas.DrawText(strText[1], new SKPoint(m_nSize / 2, m_nSizeHeight / 2 + m_nSize / 16f + m_nSize / 32f), paint);

                    }
                }

                string strBottomImageResource = $@"RenvoVio.X.Base.Resource.Images.imgCameraWelveTraLogo_SIGMA.png";

                // GetManifestResourceStream returns null when the name is not embedded in the
                // assembly holding ImageFileExtension. In that case the logo is skipped silently.
                using (Stream stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(strBottomImageResource))
                {
                    if (stream != null)
                    {
                        SKBitmap picture = new SKBitmap();
                        picture = SKBitmap.Decode(stream);
                        if (picture != null)
                        {
                            // Logo width is the canvas width divided by 3.5, and its height is 27%
                            // of that width. On a 1024 square this gives 292×78, drawn at (512 −
                            // 146, 512 + 512 − 78 − 25) = (366, 921), so its bottom edge sits 25
                            // px above the canvas bottom. Integer division applies to the halves.
                            var newWidth = (int)(m_nSize / 3.5f);
                            var newHeight = (int)(0.27f * newWidth);
                            SKImageInfo imageInfoPicture = new SKImageInfo(newWidth, newHeight);
                            SKBitmap newSizeBitmapPic = picture.Resize(imageInfoPicture, SKBitmapResizeMethod.Box);
                            canvas.DrawBitmap(newSizeBitmapPic, new SKPoint(m_nSize / 2 - newSizeBitmapPic.Width / 2, (m_nSizeHeight / 2 + m_nSize / 2 - newSizeBitmapPic.Height)-25));
                            picture.Dispose();
                            picture = null;
                        }
                    }
                }
            }
            else
            {
                string[] strText = m_CameraViewModel.CameraMissionTime.Split(new char[] { '\n' });
                // This layout scales every offset from an 800-pixel design width. At 1024 the
                // ratio is 1.28.
                float ratio = m_nSize / 800.0f;
                if (strText.Length > 0)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = (32 * ratio);
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.High;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Bold);
                        paint.TextAlign = SKTextAlign.Left;

                        // At ratio 1.28 the text is bold, 40.96 px, and left-aligned at x = 61.44.
                        // Baselines fall at height − 100·ratio and height − 50·ratio, which is 896
                        // and 960 on a 1024 square, with the second line drawn below.
                        canvas.DrawText(strText[0], new SKPoint(48 * ratio, m_nSizeHeight - (40 * ratio) - (60 * ratio)), paint);

                    }
                }

                if (strText.Length > 1)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = (32 * ratio);
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.High;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Bold);
                        paint.TextAlign = SKTextAlign.Left;

                        canvas.DrawText(strText[1], new SKPoint(48 * ratio, m_nSizeHeight - (40 * ratio) - (10 * ratio)), paint);

                    }
                }

                string strBottomImageResource = $@"RenvoVio.X.Base.Resource.Images.imgWatermarkWelveTra.png";

                using (Stream stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(strBottomImageResource))
                {
                    if (stream != null)
                    {
                        SKBitmap picture = new SKBitmap();
                        picture = SKBitmap.Decode(stream);
                        if (picture != null)
                        {
                            // The 215×84 design logo becomes 275×107 at ratio 1.28. It is centred
                            // horizontally at x = 512 − 137 = 375 and placed 25·ratio = 32 px from
                            // the top.
                            var newWidth = (int)(215 * ratio);
                            var newHeight = (int)(84 * ratio);
                            SKImageInfo imageInfoPicture = new SKImageInfo(newWidth, newHeight);
                            SKBitmap newSizeBitmapPic = picture.Resize(imageInfoPicture, SKBitmapResizeMethod.Box);
                            canvas.DrawBitmap(newSizeBitmapPic, new SKPoint(m_nSize / 2 - newSizeBitmapPic.Width / 2, 25 * ratio));
                            picture.Dispose();
                            picture = null;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Decodes an image file and turns it 90° clockwise when Height &lt;= Width, so square
        /// images are rotated too. The caller owns the returned bitmap. The decoded original is
        /// disposed only when a rotated copy replaces it.
        /// </summary>
        public SKBitmap Rotate(string strFilePath)
        {
            SKBitmap picture = SKBitmap.Decode(strFilePath);
            if (picture.Height <= picture.Width)
            {
                SKBitmap rotatedBitmap = new SKBitmap(picture.Height, picture.Width, false);
                using (SKCanvas rotationCanvas = new SKCanvas(rotatedBitmap))
                {
                    rotationCanvas.Translate(rotatedBitmap.Width, 0);
                    rotationCanvas.RotateDegrees(90);

                    rotationCanvas.DrawBitmap(picture, 0, 0, null);
                }
                picture.Dispose();
                return rotatedBitmap;
            }
            else
            {
                return picture;
            }

        }
        /// <summary>
        /// Encodes the composite as JPEG at quality 80. It works only once: after the first call
        /// ShareBitmap is disposed and null, so later calls to this method or CreateBitmapNew
        /// return null and leave ImageSize unchanged.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] bitmapData = null;
            if (ShareBitmap != null)
            {
                SKEncodedImageFormat imageFormat = SKEncodedImageFormat.Jpeg;
                int quality = 80;

                using (var stream = new MemoryStream())
                {
                    using (SKManagedWStream skStream = new SKManagedWStream(stream))
                    {
                        ShareBitmap.Encode(skStream, imageFormat, quality);
                        bitmapData = stream.ToArray();
                    }
                }
                ImageSize = ShareBitmap.Width;
                ShareBitmap.Dispose();
                ShareBitmap = null;

            }
            return bitmapData;

        }

        /// <summary>
        /// Same as CreateBitmap but at JPEG quality 100, the value of THUMB_SIZE, and under the
        /// same one-shot rule on ShareBitmap.
        /// </summary>
        public byte[] CreateBitmapNew()
        {
            byte[] bitmapData = null;
            if (ShareBitmap != null)
            {
                SKEncodedImageFormat imageFormat = SKEncodedImageFormat.Jpeg;
                int quality = THUMB_SIZE;

                using (var stream = new MemoryStream())
                {
                    using (SKManagedWStream skStream = new SKManagedWStream(stream))
                    {
                        ShareBitmap.Encode(skStream, imageFormat, quality);
                        bitmapData = stream.ToArray();
                    }
                }
                ImageSize = ShareBitmap.Width;
                ShareBitmap.Dispose();
                ShareBitmap = null;
            }
            return bitmapData;
        }

        /// <summary>
        /// Builds a 100×100 JPEG at quality 100 from the raw photo bytes rather than the composite,
        /// so it works whether or not ShareBitmap has been consumed. Resizing to a fixed square
        /// ignores the aspect ratio, so non-square photos are squeezed.
        /// </summary>
        public byte[] CreateBitmapToThumb()
        {
            byte[] bitmapData = null;
            var scaledSize = new SKImageInfo(THUMB_SIZE, THUMB_SIZE);
            ThumbImageSize = scaledSize.Width;
            using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
            {
                SKEncodedImageFormat imageFormat = SKEncodedImageFormat.Jpeg;
                int quality = THUMB_SIZE;

                using (var original = SKBitmap.Decode(stream))
                using (var bitmap = original.Resize(scaledSize, SKBitmapResizeMethod.Lanczos3))
                {
                    // FromPixels wraps the resized bitmap's pixels without copying them. The
                    // nested using blocks make sure encoding finishes before that bitmap is
                    // disposed.
                    using (var image = SKImage.FromPixels(bitmap.PeekPixels()))
                    using (var data2 = image.Encode(imageFormat, quality))
                    {
                        bitmapData = data2.ToArray();
                    }
                }
            }


            return bitmapData;
        }
        /// <summary>
        /// Returns a stream for a URL starting with "http" in any letter case, and null for
        /// anything else. The text after the final '/' is the key in the "WelveTraCache" store, so
        /// different URLs ending in the same file name share one cached file.
        /// </summary>
        private System.IO.Stream ConverturiImageSource(string strVar)
        {
            if (string.IsNullOrEmpty(strVar) || !strVar.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                return null;

            var strFileName = "";


            String[] strArray = strVar.Split('/');
            if (strArray != null && strArray.Length > 0)
            {
                strFileName = strArray[strArray.Length - 1];
                // On a cache hit, a fresh MemoryStream over the stored bytes is returned without
                // any network access.
                Byte[] imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                if (imageBytes != null)
                {
                    MemoryStream stream = new MemoryStream(imageBytes);

                    StreamImageSource streamImageSource = new StreamImageSource
                    {
                        Stream = token => Task.FromResult((Stream)new MemoryStream(imageBytes))
                    };

                    return stream;
                }
                else
                {
                    // On a cache miss the download blocks the calling thread until it finishes or
                    // its 15-second timeout expires. Task.Run runs the async work on the thread
                    // pool, so its continuations do not need the thread that Wait is blocking.
                    var task = Task.Run(() => DownloadImageAsync(strVar, strFileName));
                    task.Wait();
                    if (task != null && task.Result != null)
                    {
                        return task.Result;
                    }
                    else
                    {
                        return null;
                    }

                }


            }
            else
                return null;


        }

        const int _downloadImageTimeoutInSeconds = 15;
        /// <summary>
        /// Fetches the URL and returns its body as a MemoryStream. It returns null for an empty
        /// URL, a non-success status, an empty body or any exception, including a timeout after 15
        /// seconds.
        /// </summary>
        private async Task<Stream> DownloadImageAsync(string imageUrl, string strFileName)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                    return null;

                // string.Format fills any {0} placeholder with an empty string. A URL containing
                // other braces throws FormatException, which the catch turns into null.
                var url = new Uri(string.Format(imageUrl, string.Empty));
                using (var httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds) })
                using (var httpResponse = await httpClient.GetAsync(url))
                {
                    if (!httpResponse.IsSuccessStatusCode)
                        return null;
                    var imageBytes = await httpResponse.Content.ReadAsByteArrayAsync();
                    if (imageBytes == null || imageBytes.Length == 0)
                        return null;

                    MemoryStream stream = new MemoryStream(imageBytes);
                    // The cache write is posted to the main thread and not awaited. The stream is
                    // returned at once, and the result of the save is ignored.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var success = await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);

                    });
                    return stream;

                }
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
