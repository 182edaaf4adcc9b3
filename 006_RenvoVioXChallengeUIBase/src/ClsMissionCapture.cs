/*
 * Composites a captured mission photo with text and logo overlays into an off-screen SkiaSharp
 * bitmap and returns the result as JPEG bytes. The constructor sizes ShareBitmap and at once runs
 * DrawMissionPhoto, which draws the photo from the view model's PhotoImageData and then the lines
 * of CameraMissionTime. It then adds either a single centered logo, when the settings ChallengeID
 * is "33", or watermark images chosen from WaterMarkList. Remote watermark images come through
 * ConverturiImageSource, which reads a local cache and otherwise blocks on DownloadImageAsync.
 * CreateBitmap or CreateBitmapNew must come after construction, and each encodes ShareBitmap once
 * and then disposes it, while CreateBitmapToThumb works from the raw photo bytes on its own.
 */
using System;
using System.IO;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using System.Threading.Tasks;
using System.Reflection;
using RenvoVio.X.Base.UI.Models;
using System.Threading;

using RenvoVio.X.Base.Resource;

using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls mission capture.
    /// </summary>
    public class ClsMissionCapture : ContentView
    {
        /// <summary>
        /// The CNS path image resources.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        /// <summary>
        /// The CNS image welvetra logo.
        /// </summary>
        private const string IMAGE_WELVETRA_LOGO = @"imgWatermarkWelveTra.png";
        /// <summary>
        /// The CNS image welvetra logo bottom.
        /// </summary>
        private const string IMAGE_WELVETRA_LOGO_BOTTOM = @"imgWatermarkLB.png";
        /// <summary>
        /// The CNS thum b_ size.
        /// </summary>
        private const int THUMB_SIZE = 100;
        /// <summary>
        /// The CNS image width.
        /// </summary>
        private const int IMAGE_WIDTH = 1024;

        /// <summary>
        /// The canvas view.
        /// </summary>
        SKCanvasView canvasView;
        /// <summary>
        /// The share bitmap.
        /// </summary>
        SKBitmap ShareBitmap;

        /// <summary>
        /// The camera view model.
        /// </summary>
        private CameraViewModel m_CameraViewModel;

        /// <summary>
        /// The size.
        /// </summary>
        private int m_nSize;

        /// <summary>
        /// The size height.
        /// </summary>
        private int m_nSizeHeight;

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>The size of the image.</value>
        public int ImageSize { get; set; }
        /// <summary>
        /// Gets or sets the size of the thumb image.
        /// </summary>
        /// <value>The size of the thumb image.</value>
        public int ThumbImageSize { get; set; }
		/// <summary>
		/// Gets or sets the water mark image.
		/// </summary>
		/// <value>The water mark image.</value>
		public object WaterMarkImage { get; set; }

        /// <summary>
        /// The download image timeout in seconds
        /// </summary>
        private const int _downloadImageTimeoutInSeconds = 15;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMissionCapture"/> class.
        /// </summary>
        /// <param name="cameraViewModel">Camera view model.</param>
        public ClsMissionCapture(CameraViewModel cameraViewModel)
            {
            int nWidht = (int)ClsInterfaceSettings.getInstance().DisplayWidth;

            m_nSize = IMAGE_WIDTH;

            // The height chosen here holds only until DrawMissionPhoto runs. On Android that
            // method replaces both dimensions with the photo's own size, so 960 affects only the
            // first ShareBitmap allocation. On other platforms the output stays a 1024 by 1024
            // square.
            if (Device.RuntimePlatform == "Android")
            {
                m_nSizeHeight = 960;
                m_nSize = IMAGE_WIDTH;
            }
            else
            {
                m_nSize = IMAGE_WIDTH;
                m_nSizeHeight = m_nSize;
            }

			m_CameraViewModel = cameraViewModel;

            // ShareBitmap is the single output surface shared by DrawMissionPhoto and the
            // CreateBitmap methods, so it has to exist before the drawing call below.
            ShareBitmap = new SKBitmap(m_nSize, m_nSizeHeight); ;

            // Called directly rather than from a paint event, so sender and args are null and are
            // never read. PhotoImageData and CameraMissionTime must already be set on the view
            // model, because the photo is decoded and the time text is split during construction.
            DrawMissionPhoto(null, null);
        }

        /// <summary>
        /// Draws the mission photo.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        void DrawMissionPhoto(object sender, SKPaintSurfaceEventArgs args)
        {
            // On Android the target size is taken from the photo itself. A landscape photo (Height
            // < Width) gives swapped dimensions, so 4000 by 3000 becomes a target 3000 wide and
            // 4000 high. A portrait or square photo keeps its own width and height.
            if (Device.RuntimePlatform == Device.Android)
            {

                using (var stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
                {
                    using (SKBitmap bitmap = SKBitmap.Decode(stream))
                    if (bitmap.Height < bitmap.Width)
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(bitmap.Height, bitmap.Width))
                        {
                            using (SKCanvas surface = new SKCanvas(rotatedBitmap))
                            {
                                surface.Translate(rotatedBitmap.Height, 0);
                                surface.RotateDegrees(90);
                                surface.DrawBitmap(bitmap, 0, 0);
                            }
                            m_nSize = rotatedBitmap.Width;
                            m_nSizeHeight = rotatedBitmap.Height;
                        }
                    }
                    else
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(bitmap.Width, bitmap.Height))
                        {
                            m_nSize = rotatedBitmap.Width;
                            m_nSizeHeight = rotatedBitmap.Height;
                        }
                    }
                    

                }

                // Replaces the constructor's 1024-wide bitmap, so on Android the output resolution
                // equals the upright photo's, and every later size and position, being derived
                // from m_nSize and m_nSizeHeight, follows it.
                ShareBitmap = new SKBitmap(m_nSize, m_nSizeHeight);
            }

            SKCanvas canvas = new SKCanvas(ShareBitmap);
            float width = m_nSize;
            float height = m_nSizeHeight;
            // A zero dimension means nothing can be composited, so the method logs the sizes and
            // returns, leaving ShareBitmap undrawn.
            if (width == 0 || height == 0)
            {
                System.Console.WriteLine(string.Format("Cansvas size error width:{0}, Height:{1}", width, height));
                return;
            }

            // Clearing and then filling with black in Src mode leaves opaque black behind any area
            // the photo does not cover.
            canvas.Clear();
            // 검은색으로 캔버스 채우기
            canvas.DrawColor(SKColors.Black, SKBlendMode.Src);

            // 이미지 시작위치의 x좌표
            float fImagexRect = 0;
            // 이미지 시작위치의 y좌표
            float fImageyRect = 0;
            // 이미지 중심까지 x좌표 이미지 / 2
            float fImageexRect = 0;
            // 이미지 중심까지 y좌표 이미지 / 2
            float fImageeyRect = 0;


            if (Device.RuntimePlatform == Device.Android)
            {
                // 3파트
                var fSectorRectHeight = m_nSize / 3.0f;
                fImagexRect = 0;
                fImageyRect = 0;
                fImageexRect = 0;
                fImageeyRect = fSectorRectHeight;
            }

            // The photo bytes are decoded again here, independently of the Android sizing pass
            // above, whose bitmaps are already disposed.
            using (var stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
            {
                using (SKBitmap bitmap = SKBitmap.Decode(stream))
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS the start offsets stay zero, so the destination is the whole target
                    // rectangle. The photo is scaled to fill it and is stretched if its aspect
                    // ratio differs from the square target.
                    var imageInfo = new SKRect(fImagexRect, fImageyRect, m_nSize, m_nSizeHeight);

                    var imageRect = new SKRect(fImageexRect, fImageeyRect, imageInfo.Width, imageInfo.Height);


                    var dest = new SKRect(imageInfo.Left, imageInfo.Top, imageInfo.Right, imageInfo.Bottom);

                    canvas.DrawBitmap(bitmap, dest);
                }
                else
                {
                    // On platforms other than iOS, a landscape photo is first turned upright and
                    // then drawn at the origin at its own pixel size without scaling. On Android
                    // this matches the target size set earlier.
                    if (bitmap.Height < bitmap.Width)
                    {
                        using (SKBitmap rotatedBitmap = new SKBitmap(bitmap.Height, bitmap.Width))
                        {
                            using (SKCanvas surface = new SKCanvas(rotatedBitmap))
                            {
                                // Translating by the new width and then rotating by 90 degrees
                                // turns the image clockwise, so a source pixel at (x, y) lands at
                                // (Width - y, x). For example, in a 3000 by 4000 result the source
                                // corner (0, 0) ends up at (3000, 0), the top-right corner.
                                surface.Translate(rotatedBitmap.Width, 0);
                                surface.RotateDegrees(90);
                                surface.DrawBitmap(bitmap, 0, 0);
                            }

                            var dest = new SKRect(0, 0, rotatedBitmap.Width, rotatedBitmap.Height);
                            canvas.DrawBitmap(rotatedBitmap, dest);
                        }
                    }
                    else
                    {
                        var dest = new SKRect(0, 0, bitmap.Width, bitmap.Height);
                        canvas.DrawBitmap(bitmap, dest);
                    }

                }

            }
            // CameraMissionTime
            if (!String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) && ClsInterfaceSettings.getInstance().ChallengeID.Equals("33"))
            {
                // 시그마 인증샷
                var strCameraMissionTimeEx = m_CameraViewModel.CameraMissionTime.Split('\n');
                // In this branch both text lines are centered horizontally around the vertical
                // middle. Split always returns at least one element, so this test holds for any
                // non-null string and the first line is drawn even when there is no newline.
                if (strCameraMissionTimeEx.Length > 0)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        // Text size is one tenth of the width, so a 1024-wide target gives 102.4.
                        // For a 1024 height the baseline is 512 - 64 + 32 = 480 from the top.
                        paint.TextSize = m_nSize / 10.0f;
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.Medium;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Normal);
                        paint.TextAlign = SKTextAlign.Center;
                        canvas.DrawText(strCameraMissionTimeEx[0], new SKPoint(m_nSize / 2, ((m_nSizeHeight / 2) - (m_nSize / 16.0f) + (m_nSize / 32.0f))), paint);
                    }
                }

                if (strCameraMissionTimeEx.Length > 1)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = m_nSize / 10.0f;
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.Medium;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Normal);
                        paint.TextAlign = SKTextAlign.Center;
                        // The second baseline sits m_nSize / 8 below the first: with 1024 it is
                        // 512 + 64 + 32 = 608.
                        canvas.DrawText(strCameraMissionTimeEx[1], new SKPoint(m_nSize / 2, ((m_nSizeHeight / 2) + (m_nSize / 16.0f) + (m_nSize / 32.0f))), paint);
                    }
                }

                // Only this one embedded logo is drawn in this branch, and WaterMarkList is not
                // consulted.
                var strImgResourcesPath = String.Format("{0}.{1}", PATH_IMAGE_RESOURCES, @"imgCameraWelveTraLogo_SIGMA.png");
                using (Stream stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(strImgResourcesPath))
                {
                    if (stream != null)
                    {
                        SKBitmap imageBitmap = new SKBitmap();

                        imageBitmap = SKBitmap.Decode(stream);
                        if (imageBitmap != null)
                        {
                            // The logo gets about 2/7 of the width with a fixed height ratio of
                            // 0.27. For 1024 that is (int)292.57 = 292 by (int)78.84 = 78, drawn
                            // at x = 512 - 146 = 366 and y = 512 + 512 - 78 - 25 = 921, so on a
                            // square image its bottom edge sits 25 pixels above the lower edge.
                            var nWidth = (int)(m_nSize / 3.5f);
                            var imageInfo = new SKImageInfo(nWidth, (int)(0.27f * nWidth));

                            var tempImageBitmap = imageBitmap.Resize(imageInfo, SKBitmapResizeMethod.Box);

                            canvas.DrawBitmap(tempImageBitmap, new SKPoint((m_nSize / 2) - (tempImageBitmap.Width / 2), ((m_nSizeHeight / 2) + (m_nSize / 2) - tempImageBitmap.Height - 25)));
                            imageBitmap.Dispose();
                            imageBitmap = null;
                        }
                    }
                }
            }
            else
            {
                // Every other challenge draws the time text at the bottom-left and takes its logos
                // from WaterMarkList. All offsets and sizes here are given on an 800-wide grid and
                // multiplied by the width over 800.
                var strCameraMissionTimeEx = m_CameraViewModel.CameraMissionTime.Split('\n');

                // For a 1024-wide target the rate is 1.28, so 32-unit text becomes 40.96 pixels
                // and the left margin of 48 units becomes 61.44 pixels.
                var fScaleRate = m_nSize / 800.0f;

                if (strCameraMissionTimeEx.Length > 0)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = 32.0f * fScaleRate;
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.High;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Bold);
                        paint.TextAlign = SKTextAlign.Left;
                        // The baseline is 100 grid units above the bottom edge: with a height of
                        // 1024 at rate 1.28 it is 1024 - 51.2 - 76.8 = 896.
                        canvas.DrawText(strCameraMissionTimeEx[0], new SKPoint(48.0f * fScaleRate, m_nSizeHeight - (40.0f * fScaleRate) - (60.0f * fScaleRate)), paint);
                    }
                }

                if (strCameraMissionTimeEx.Length > 1)
                {
                    using (SKPaint paint = new SKPaint())
                    {
                        paint.TextSize = 32.0f * fScaleRate;
                        paint.IsAntialias = true;
                        paint.Color = new SKColor(255, 255, 255);
                        paint.FilterQuality = SKFilterQuality.High;
                        paint.Typeface = SKTypeface.FromFamilyName("Roboto", SKTypefaceStyle.Bold);
                        paint.TextAlign = SKTextAlign.Left;
                        // The second line sits 50 grid units below the first, 50 units above the
                        // bottom edge: 1024 - 51.2 - 12.8 = 960 at rate 1.28.
                        canvas.DrawText(strCameraMissionTimeEx[1], new SKPoint(48.0f * fScaleRate, m_nSizeHeight - (40.0f * fScaleRate) - (10.0f * fScaleRate)), paint);
                    }
                }

				// A non-empty list drives all logo drawing, so a location with no entry in it gets
				// no logo. A null or empty list falls back to both bundled logos in the else
				// branch.
				if (m_CameraViewModel.WaterMarkList != null && m_CameraViewModel.WaterMarkList.Count > 0)
				{
					foreach (WaterMarkModel item in m_CameraViewModel.WaterMarkList)
					{
						// Location code 1 puts a logo at the top center and code 2 a square logo
						// at the bottom right. Entries with any other location code are skipped.
						if (item.WaterMarkLocationCode == 1)
						{
							// Use code 0 takes the bundled top image, code 1 takes the image at
							// WaterMarkImageURL, and code 2 or any other code draws nothing.
							switch (item.WaterMarkUseCode)
							{
								case 0:
								case 1:
									Stream stream;

									if (item.WaterMarkUseCode == 1)
										stream = ConverturiImageSource(item.WaterMarkImageURL);
									else
									{
										var imgURI = String.Format("{0}.{1}", PATH_IMAGE_RESOURCES, IMAGE_WELVETRA_LOGO);
										stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(imgURI);
									}

									// The using disposes whichever stream was chosen. A null
									// stream, for example from a failed download, is allowed there
									// and only skips the drawing.
									using (stream)
									{
										if (stream != null)
										{
											SKBitmap imageBitmap = new SKBitmap();
											imageBitmap = SKBitmap.Decode(stream);
											if (imageBitmap != null)
											{
												// The top logo is resized to 215 by 84 grid units
												// regardless of its own aspect ratio. At rate 1.28
												// that is 275 by 107 pixels, drawn at x = 512 - 137
												// = 375 and y = 32.
												var nImageWidth = (int)(215 * fScaleRate);
												var nImageHeight = (int)(84 * fScaleRate);
												var imageInfo = new SKImageInfo(nImageWidth, nImageHeight);
												var tempImageBitmap = imageBitmap.Resize(imageInfo, SKBitmapResizeMethod.Box);
												canvas.DrawBitmap(tempImageBitmap, new SKPoint((m_nSize / 2) - (tempImageBitmap.Width / 2), 25 * fScaleRate));
												imageBitmap.Dispose();
												imageBitmap = null;
											}
										}
									}

								break;

								case 2:

								break;
							}
						}
						else if (item.WaterMarkLocationCode == 2)
						{
							// Same selection as the top location, except that code 0 uses the
							// bundled bottom image.
							switch (item.WaterMarkUseCode)
							{
								case 0:
								case 1:
									Stream stream;

									if (item.WaterMarkUseCode == 1)
										stream = ConverturiImageSource(item.WaterMarkImageURL);
									else
									{
										var imgURI = String.Format("{0}.{1}", PATH_IMAGE_RESOURCES, IMAGE_WELVETRA_LOGO_BOTTOM);
										stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(imgURI);
									}

									using (stream)
									{
										if (stream != null)
										{
											SKBitmap imageBitmap = new SKBitmap();
											imageBitmap = SKBitmap.Decode(stream);
											if (imageBitmap != null)
											{
												// The bottom logo is an 80-unit square inset 48
												// units from the right and bottom edges. At rate
												// 1.28 it is 102 pixels, placed at x = 1024 - 61.44
												// - 102 = 860.56 and, for a 1024 height, at the same
												// y.
												var nImageWH = (int)(80 * fScaleRate);
												var imageInfo = new SKImageInfo(nImageWH, nImageWH);
												var tempImageBitmap = imageBitmap.Resize(imageInfo, SKBitmapResizeMethod.Box);
												canvas.DrawBitmap(tempImageBitmap, new SKPoint(m_nSize - 48 * fScaleRate - nImageWH, m_nSizeHeight - 48 * fScaleRate - nImageWH));
												imageBitmap.Dispose();
												imageBitmap = null;
											}
										}
									}

								break;

								case 2:

								break;
							}
						}
					}
				}
				else
				{
					// With no watermark data, both bundled images are drawn with the same sizes
					// and positions as the use code 0 cases above.
					var imgURI = String.Format("{0}.{1}", PATH_IMAGE_RESOURCES, IMAGE_WELVETRA_LOGO);

					using (Stream stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(imgURI))
					{
						if (stream != null)
						{
							SKBitmap imageBitmap = new SKBitmap();
							imageBitmap = SKBitmap.Decode(stream);
							if (imageBitmap != null)
							{
								var nImageWidth = (int)(215 * fScaleRate);
								var nImageHeight = (int)(84 * fScaleRate);
								var imageInfo = new SKImageInfo(nImageWidth, nImageHeight);
								var tempImageBitmap = imageBitmap.Resize(imageInfo, SKBitmapResizeMethod.Box);
								canvas.DrawBitmap(tempImageBitmap, new SKPoint((m_nSize / 2) - (tempImageBitmap.Width / 2), 25 * fScaleRate));
								imageBitmap.Dispose();
								imageBitmap = null;
							}
						}
					}

					var imgURIBottom = String.Format("{0}.{1}", PATH_IMAGE_RESOURCES, IMAGE_WELVETRA_LOGO_BOTTOM);

					using (Stream stream = typeof(ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(imgURIBottom))
					{
						if (stream != null)
						{
							SKBitmap imageBitmap = new SKBitmap();
							imageBitmap = SKBitmap.Decode(stream);
							if (imageBitmap != null)
							{
								var nImageWH = (int)(80 * fScaleRate);
								var imageInfo = new SKImageInfo(nImageWH, nImageWH);
								var tempImageBitmap = imageBitmap.Resize(imageInfo, SKBitmapResizeMethod.Box);
								canvas.DrawBitmap(tempImageBitmap, new SKPoint(m_nSize - 48 * fScaleRate - nImageWH, m_nSizeHeight - 48 * fScaleRate - nImageWH));
								imageBitmap.Dispose();
								imageBitmap = null;
							}
						}
					}
				}
            }
        }

        /// <summary>
        /// Rotate the specified strFilePath.
        /// </summary>
        /// <returns>The rotate.</returns>
        /// <param name="strFilePath">String file path.</param>
        public SKBitmap Rotate(string strFilePath)
        {
            // Returns an upright bitmap for the image file at strFilePath. A taller-than-wide
            // image is returned as decoded. A landscape or square one is redrawn into a new bitmap
            // turned 90 degrees clockwise, and the decoded original is then disposed. In both
            // cases the caller owns the returned bitmap.
            SKBitmap bitmap = SKBitmap.Decode(strFilePath);

            if (bitmap.Height > bitmap.Width)
            {
                return bitmap;
            }

            using (bitmap)
            {
                SKBitmap rotatedBitmap = new SKBitmap(bitmap.Height, bitmap.Width);
                using (SKCanvas surface = new SKCanvas(rotatedBitmap))
                {

                    surface.Translate(rotatedBitmap.Width, 0);
                    surface.RotateDegrees(90);
                    surface.DrawBitmap(bitmap, 0, 0);
                }

                return rotatedBitmap;
            }
        }

        /// <summary>
        /// Creates the bitmap.
        /// </summary>
        /// <returns>The bitmap.</returns>
        public byte[] CreateBitmap()
        {
            // Encodes ShareBitmap as JPEG at quality 80 and records its width in ImageSize, then
            // disposes it and sets it to null. A second call, or a later CreateBitmapNew,
            // therefore returns null.
            byte[] rawData = null;

            if (ShareBitmap != null)
            {
                var format = SKEncodedImageFormat.Jpeg;
                var quality = 80;

                using (var stream = new MemoryStream())
                using (var wstream = new SKManagedWStream(stream))
                {
                    // The managed stream wrapper routes Skia's encoded output into the
                    // MemoryStream, whose contents ToArray then copies out.
                    ShareBitmap.Encode(wstream, format, quality);
                    rawData = stream.ToArray();
                }

				ImageSize = ShareBitmap.Width;
                ShareBitmap.Dispose();
                ShareBitmap = null;
            }

            return rawData;
        }

        #region :: 시그마 인증샷 ::
        /// <summary>
        /// Creates the bitmap new.
        /// </summary>
        /// <returns>The bitmap new.</returns>
        public byte[] CreateBitmapNew()
        {
            // Works like CreateBitmap except that the JPEG quality is 100, the value of
            // THUMB_SIZE, instead of 80. It likewise consumes ShareBitmap, so only one of the two
            // methods yields data per instance.
            byte[] rawData = null;

            if (ShareBitmap != null)
            {

                var format = SKEncodedImageFormat.Jpeg;
                var quality = THUMB_SIZE;

                using (var stream = new MemoryStream())
                using (var wstream = new SKManagedWStream(stream))
                {
                    ShareBitmap.Encode(wstream, format, quality);
                    rawData = stream.ToArray();
                }

				ImageSize = ShareBitmap.Width;
                ShareBitmap.Dispose();
                ShareBitmap = null;

            }

            return rawData;
        }

        /// <summary>
        /// Creates the bitmap to thumb.
        /// </summary>
        /// <returns>The bitmap to thumb.</returns>
        public byte[] CreateBitmapToThumb()
        {
            // Builds a 100 by 100 JPEG from the original PhotoImageData rather than from
            // ShareBitmap, so it carries no overlays and can run before or after CreateBitmap. The
            // photo is squeezed into the square without cropping, using Lanczos3 resampling, and
            // encoded at quality 100.
            byte[] rawData = null;
            var imageInfo = new SKImageInfo(THUMB_SIZE, THUMB_SIZE);
            // ThumbImageSize is set before decoding, so it reads 100 even if the steps below
            // throw.
            ThumbImageSize = imageInfo.Width;

            using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
            {
                var format = SKEncodedImageFormat.Jpeg;
                var quality = THUMB_SIZE;

                using (SKBitmap decodedBitmap = SKBitmap.Decode(stream))
                using (SKBitmap tempImageBitmap = decodedBitmap.Resize(imageInfo, SKBitmapResizeMethod.Lanczos3))
                using (SKImage image = SKImage.FromPixels(tempImageBitmap.PeekPixels()))
                using (SKData data = image.Encode(format, quality))
                {
                    rawData = data.ToArray();
                }
            }


            return rawData;
        }
        #endregion


        /// <summary>
        /// Converturis the image source.
        /// </summary>
        /// <returns>The image source.</returns>
        /// <param name="strVar">String variable.</param>
        private Stream ConverturiImageSource(string strVar)
        {
            // Turns a watermark URL into a readable stream or null. An empty value, or one not
            // starting with "http" in any letter case, gives null at once. Otherwise the last path
            // segment is the cache key, so a URL ending in "/mark.png" is looked up as "mark.png"
            // in the local cache folder through IPhotoLibrary.
            if (string.IsNullOrEmpty(strVar) || !strVar.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var strFileName = "";

            // Split always returns at least one element, so a file name is always taken. A URL
            // ending in '/' gives an empty name.
            var strArray = strVar.Split('/');
            if (strArray != null && strArray.Length > 0)
            {
                strFileName = strArray[strArray.Length - 1];

                byte[] imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                if (imageBytes != null)
                {
                    // A cache hit returns a fresh MemoryStream over the stored bytes, so the
                    // caller's using block can dispose it freely.
                    MemoryStream returnStream = new MemoryStream(imageBytes);
                    StreamImageSource imageSource = new StreamImageSource();
                    imageSource.Stream = token => Task.FromResult((Stream)new MemoryStream(imageBytes));
                    return returnStream;
                }
                else
                {
                    // On a cache miss the download runs on the thread pool while this thread
                    // blocks until it finishes. DownloadImageAsync returns null after its
                    // 15-second timeout or on any failure, and that null is passed on. An
                    // exception raised by Wait is written to the server log.
                    Task<Stream> taskDownloadImage = Task.Run(() => (DownloadImageAsync(strVar, strFileName)));

                    try
                    {
                        taskDownloadImage.Wait();
                    }
                    catch (Exception e)
                    {
                        ServerLog.ServerWriteLog("Fail", "UriImage Download Async Wait Exception(Watermark)", e.ToString(), "", "", "appdebug");
                    }

                    if (taskDownloadImage != null && taskDownloadImage.Result != null)
                    {
                        return taskDownloadImage.Result;
                    }
                    else
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Downloads the image async.
        /// </summary>
        /// <returns>The image async.</returns>
        /// <param name="imageUrl">Image URL.</param>
        private async Task<Stream> DownloadImageAsync(string imageUrl, string strFileName)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return null;
                }

                // String.Format with an empty argument replaces any {0} placeholder in the URL
                // with nothing. A malformed format string or URI throws and is caught below, which
                // gives null.
                var uri = new Uri(String.Format(imageUrl, string.Empty));

                // A new HttpClient with a 15-second timeout is created per call. A timeout
                // surfaces as an exception, which the catch turns into null.
                using (var httpClient = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds) })
                {
                    using (var httpResponse = await httpClient.GetAsync(uri))
                    {
                        if (httpResponse.IsSuccessStatusCode)
                        {
                            var imageBytes = await httpResponse.Content.ReadAsByteArrayAsync();

                            if (imageBytes != null && imageBytes.Length > 0)
                            {
                                // The returned stream does not depend on the cache write. That
                                // write is queued on the main thread and not awaited, so this
                                // method can return before the file is saved.
                                MemoryStream returnStream = new MemoryStream(imageBytes);

                                // File Local Save
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);
                                });

                                return returnStream;
                            }
                            else
                                return null;
                        }

                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
