/*
 * Builds a shareable image: DrawSharingImage parses a JSON payload and loads its background
 * through a local file cache, downloading the file on a miss. It then paints the optional text
 * over the background in white, centered both ways and wrapped to a margin scaled from the image
 * width. The result stays in ShareBitmap until CreateBitmap encodes it to PNG and releases it, so
 * callers run DrawSharingImage, check its result, then call CreateBitmap once. GetFontSize,
 * SplitText and GetTextWidth measure text with the shared typeface and the background size stored
 * by DrawSharingImage.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Xamarin.Forms;

using RenvoVio.X.Base.UI.Shared;

using SkiaSharp;

using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsSharingCurriculum
    {
        #region Define
        /// <summary>
        /// Loaded once in the constructor; when it is null, GetFontSize returns 0 and GetTextWidth
        /// returns 0, so no text is drawn, but the background is still produced.
        /// </summary>
        private SKTypeface m_SKTypeface = null;

        /// <summary>
        /// Composed output owned by this instance; it is disposed before each new background is
        /// loaded and again by CreateBitmap after encoding.
        /// </summary>
        private SKBitmap ShareBitmap = null; 

        /// <summary>
        /// Size of the last decoded background; the measuring methods allocate their scratch
        /// bitmaps at this size and are called only after DrawSharingImage sets it.
        /// </summary>
        private int m_nBG_Width = 0;
        private int m_nBG_Height = 0;

        /// <summary>
        /// The side margin scales as 15/343 of the background width, e.g. a 1029-pixel image gives
        /// 1029 / 343 * 15 = 45 pixels per side.
        /// </summary>
        private const float	IMAGE_RATE_WIDTH = 343f;
        private const float TEXT_RATE_MARGIN_LEFT = 15f;

        // 폰트 사이즈 최대 크기 잡기 위한 Sample Text
        private const string SAMPLE_TEXT = "가나다라마바사아자차";

        #endregion

        public ClsSharingCurriculum()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Resolves the platform font service and loads the typeface by file name; the as cast
            // yields null if the service returns anything other than an SKTypeface.
            m_SKTypeface = DependencyService.Get<IShareFonts>().GetSKTypeface("BMEULJIRO.otf") as SKTypeface;
        }

        /// <summary>
        /// 이미지 만들기 Start
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public async Task<bool> DrawSharingImage(string strData)
        {
            ClsSharingCurriculumModel clsSharingCurriculumModel = null;

            // Malformed JSON is swallowed and treated like a missing payload, so both end in the
            // false return below.
            if (!string.IsNullOrEmpty(strData))
            {
                try
                {
                    clsSharingCurriculumModel = JsonConvert.DeserializeObject(strData, typeof(ClsSharingCurriculumModel)) as ClsSharingCurriculumModel;
                }
                catch
                {
                    // ignored
                }
            }

            if (clsSharingCurriculumModel == null ||
                string.IsNullOrEmpty(clsSharingCurriculumModel.ImageURL))
            {
                return false;
            }

            // The previous result is released before loading, so a failure past this point leaves
            // ShareBitmap null and the method returns false.
            if (ShareBitmap != null)
            {
                ShareBitmap.Dispose();
                ShareBitmap = null;
            }

            // Null here means a URL that does not start with http or a download that failed.
            ImageSource img = await ConverturiImageSource(clsSharingCurriculumModel.ImageURL) as ImageSource;
            if (img != null)
            {
                StreamImageSource strSource = img as StreamImageSource;

                using (var streamBackground = await GetStreamFromImageSourceAsync(strSource))
                {
                    if (streamBackground != null)
                    {
                        // Rewinds before decoding; the stream is a fresh MemoryStream over the
                        // cached bytes.
                        streamBackground.Position = 0;

                        SKBitmap bitmapChallengeSharing = new SKBitmap();

                        // Decode returns null for bytes it cannot read, which skips all drawing
                        // and leads to a false result.
                        bitmapChallengeSharing = SKBitmap.Decode(streamBackground);
                       
                        if (bitmapChallengeSharing != null)
                        {
                            m_nBG_Width = bitmapChallengeSharing.Width;
                            m_nBG_Height = bitmapChallengeSharing.Height;

                            SKCanvas canvas;

                            int nTextMargin = 0;
                            int nTextMaxWidth = 0;
                            float fTextHeight = 0f;

                            // Example: width 1029 gives margin 45 and text width 1029 - 90 = 939;
                            // the int cast truncates fractional margins.
                            nTextMargin = (int)((m_nBG_Width / IMAGE_RATE_WIDTH) * TEXT_RATE_MARGIN_LEFT);
                            nTextMaxWidth = m_nBG_Width - (nTextMargin * 2);

                            float fTextTop = 0f;
                            float fTextLeft = 0f;

                            // One font size serves every line; fTextHeight receives the sample's
                            // bounds height at the first size that no longer fit, one step above
                            // the returned size.
                            int nFontSize = GetFontSize(nTextMaxWidth, ref fTextHeight);

                            // The output matches the background size and the background is drawn
                            // unscaled at the origin, after which the decoded source is no longer
                            // needed.
                            ShareBitmap = new SKBitmap(m_nBG_Width, m_nBG_Height);
                            canvas = new SKCanvas(ShareBitmap);

                            canvas.DrawBitmap(bitmapChallengeSharing, new SKPoint(0, 0));

                            bitmapChallengeSharing.Dispose();
                            bitmapChallengeSharing = null;
                            
                            #region 텍스트 그리기

                            if (!string.IsNullOrEmpty(clsSharingCurriculumModel.Text))
                            {
                                // Any exception while laying out or drawing text is swallowed, so
                                // the method still returns true with whatever was drawn, possibly
                                // just the background.
                                try
                                {
                                    // Vertical gap between lines, in pixels.
                                    float fLineWidth = 10f;

                                    List<string> listTextView = SplitText(clsSharingCurriculumModel.Text, nTextMaxWidth, nFontSize);

                                    float fTextAreaHeight = 0f;

                                    if (listTextView != null && listTextView.Count > 0)
                                    {
                                        // The block height counts one gap between each pair of
                                        // lines, e.g. three lines of height 40 give 3 * 40 + 2 *
                                        // 10 = 140.
                                        fTextAreaHeight = listTextView.Count * fTextHeight + (listTextView.Count - 1) * fLineWidth;
                                    }

                                    if (m_SKTypeface != null)
                                    {
                                        // 텍스트 세로 Center
                                        fTextTop = ((m_nBG_Height / 2) - (fTextAreaHeight / 2));

                                        for (int i = 0; i < listTextView.Count; i++)
                                        {
                                            fTextLeft = 0f;

                                            // Empty entries draw nothing but still count in the
                                            // block height and keep their index in the vertical
                                            // offset.
                                            if (!string.IsNullOrEmpty(listTextView[i]))
                                            {
                                                var fTextWidth = GetTextWidth(listTextView[i], nFontSize);

                                                // Each line is centered horizontally on its own
                                                // measured width.
                                                fTextLeft = (m_nBG_Width / 2) - (fTextWidth/2);

                                                var paint = new SKPaint();
                                                paint.IsAntialias = true;
                                                paint.TextSize = nFontSize;
                                                paint.Color = new SKColor(255, 255, 255);
                                                paint.FilterQuality = SKFilterQuality.High;
                                                paint.Typeface = m_SKTypeface;

                                                // The y value is the text baseline: top plus one
                                                // line pitch per index plus half a line height, so
                                                // the three lines above sit at 450, 500 and 550.
                                                canvas.DrawText(listTextView[i], new SKPoint(fTextLeft, fTextTop + ((fTextHeight + fLineWidth) * i) + (fTextHeight / 2)), paint);
                                            }
                                        }
                                    
                                    }
                                }
                                catch
                                {
                                    //ignored
                                }
                            }
                            #endregion                                                  
                        }
                    }
                }
            }
            // True whenever a background was decoded, even if the text was empty or could not be
            // drawn.
            return ShareBitmap != null;
        }

        /// <summary>
        /// Grows the size recursively from 1 until the sample's advance width reaches
        /// nTextMaxWidth, then returns that size minus one, the largest size at which the sample
        /// was narrower; recursion depth equals the final size. A width below 1 returns the
        /// incoming size without setting fTextHeight, and a null typeface returns 0.
        /// </summary>
        private int GetFontSize(int nTextMaxWidth, ref float fTextHeight, int nFontSize = 1)
        {
            if (nTextMaxWidth < 1)
            {
                return nFontSize;
            }

            using (var bitmap = new SKBitmap(m_nBG_Width, m_nBG_Height))
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear();

                if (m_SKTypeface != null)
                {
                    var paint = new SKPaint();
                    paint.Color = SKColors.White;
                    paint.TextSize = nFontSize;
                    paint.Typeface = m_SKTypeface;

                    var bottomBounds = SKRect.Empty;
                    // MeasureText returns the advance width and fills bottomBounds with the glyph
                    // bounds, whose height becomes the line height used for layout.
                    var textWidth = paint.MeasureText(SAMPLE_TEXT, ref bottomBounds);

                    fTextHeight = bottomBounds.Height;

                    if (textWidth < nTextMaxWidth)
                    {
                        nFontSize = nFontSize + 1;
                        return GetFontSize(nTextMaxWidth, ref fTextHeight, nFontSize);                        
                    }
                }
            }

            return nFontSize - 1;
        }

        /// <summary>
        /// 텍스트 자르기
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="nTextMaxWidth"></param>
        /// <param name="nFontSize"></param>
        /// <returns></returns>
        private List<string> SplitText(string strText, int nTextMaxWidth, int nFontSize)
        {
            // Any of these cases returns an empty list, never null, so the caller draws nothing.
            if (string.IsNullOrEmpty(strText) || nTextMaxWidth < 1 || nFontSize < 1)
            {
                return new List<string>();
            }

            List<string> listText = new List<string>();

            int nStart = 0;
            int nEnd = 0;
            string strLineText = "";
            
            // Wraps by characters, not words: a candidate line grows one character at a time and,
            // once wider than nTextMaxWidth, is emitted minus its last character and restarted
            // from that character. Example with room for three characters: ABCDE yields ABC, then
            // the candidates D and DE, so the result is ABC and DE. If the very first character
            // alone is too wide, an empty string is emitted first.
            for (int i = 0; i < strText.Length; i++, nEnd++)
            {
                if (strText.Length > nStart)
                {
                    // nEnd + 1 is the candidate length; nEnd counts the characters after nStart
                    // and advances together with i.
                    strLineText = strText.Substring(nStart, nEnd + 1);
                }
                else
                {
                    strLineText = "";                    
                }
                
                float fLinetextWidth = GetTextWidth(strLineText, nFontSize);

                if (fLinetextWidth > nTextMaxWidth)
                {
                    listText.Add(strText.Substring(nStart, nEnd));

                    // The overflowing character begins the next line, and nEnd is reset so the
                    // loop increment makes the next candidate two characters long.
                    nStart = i;

                    if(strText.Length > nStart)
                    {
                        strLineText = strText.Substring(nStart, 1);
                    }
                    else
                    {
                        strLineText = "";
                    }

                    nEnd = 0;
                }

                // On the last character the pending candidate is the final line; if it just
                // overflowed, it is the single restarted character.
                if (i == (strText.Length - 1))
                {
                    if (!string.IsNullOrEmpty(strLineText))
                    {
                        listText.Add(strLineText);
                    }
                }
            }
            return listText;
        }

        /// <summary>
        /// Returns the advance width of strText at nFontSize with the shared typeface, or 0 when
        /// the typeface is null.
        /// </summary>
        private float GetTextWidth(string strText, int nFontSize)
        {
            using (var bitmap = new SKBitmap(m_nBG_Width, m_nBG_Height))
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear();

                if (m_SKTypeface != null)
                {
                    var paint = new SKPaint();
                    paint.Color = SKColors.White;
                    paint.TextSize = nFontSize;
                    paint.Typeface = m_SKTypeface;

                    var fTextWidth = paint.MeasureText(strText);

                    return fTextWidth;
                }
            }

            return 0f;
        }

        /// <summary>
        /// 이미지 Cach 처리
        /// </summary>
        /// <param name="strVar"></param>
        /// <returns></returns>
        public async Task<object> ConverturiImageSource(string strVar)
        {
            // Only URLs beginning with http, compared case-insensitively, are handled; anything
            // else returns null.
            if (string.IsNullOrEmpty(strVar) ||
                strVar.StartsWith("http", StringComparison.OrdinalIgnoreCase) == false)
            {
                return null;
            }

            Console.WriteLine($"ConverturiImageSource Start({strVar})");

            string strFileName = "";

            var strData = strVar.Split('/');
            if (strData != null && strData.Length > 0)
            {
                // The cache key is the last path segment, so URLs ending in the same file name
                // share one cached entry, and any query string stays part of the name.
                strFileName = strData[strData.Length - 1];

                var imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                if (imageBytes != null)
                {
                    // Each call of the Stream delegate wraps the same byte array in a new
                    // MemoryStream, so the source can be read more than once.
                    return new StreamImageSource
                    {
                        Stream = token => Task.FromResult((Stream)new MemoryStream(imageBytes))
                    };
                }

                // On a cache miss the download writes into the cache, and the bytes are read back
                // from there rather than taken from the download.
                if (await DownloadImageAsync(strVar, strFileName))
                {
                    imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                    if (imageBytes != null)
                    {
                        return new StreamImageSource
                        {
                            Stream = token => Task.FromResult((Stream)new MemoryStream(imageBytes))
                        };
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Invokes the source's stream factory with the token, or returns null when no factory is
        /// set; the caller owns and disposes the stream.
        /// </summary>
        private static async Task<Stream> GetStreamFromImageSourceAsync(StreamImageSource imageSource, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource.Stream != null)
            {
                return await imageSource.Stream(cancellationToken);
            }
            return null;
        }

        /// <summary>
        /// Timeout for the plain HTTP download path.
        /// </summary>
        private const int _downloadImageTimeoutInSeconds = 15;

        /// <summary>
        /// URLs containing either of these path segments try DownloadedImageModel.GetBlobOperation
        /// before the plain HTTP download.
        /// </summary>
        private const string CONTAINER_NAME = "user-challenge-mission-photo";

        private const string CONTAINER_NAME_ICON = "RenvoVio";

        /// <summary>
        /// Bytes from either route are saved to the cache under strFileName before true is
        /// returned; a blob result with no bytes falls through to HTTP. A failing status, empty
        /// content or any exception, including a timeout, returns false, and exceptions are logged.
        /// </summary>
        private async Task<bool> DownloadImageAsync(string imageUrl, string strFileName)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return false;
                }

                bool isQueue = false;

                if (imageUrl.Contains($"/{CONTAINER_NAME}/") || imageUrl.Contains($"/{CONTAINER_NAME_ICON}/"))
                {
                    byte[] imageBytes = await DownloadedImageModel.GetBlobOperation(imageUrl, strFileName);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        Console.WriteLine("WELVETRA Xamarin - DownloadImageAsync(Blob), imageBytes.Length: " + imageBytes.Length);

                        await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);

                        isQueue = true;

                        return true;
                    }
                    else
                    {
                        isQueue = false;
                    }
                }

                if (isQueue == false)
                {
                    Uri uri = new Uri(string.Format(imageUrl, string.Empty));
                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        httpClient.Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds);

                        using (var httpResponse = await httpClient.GetAsync(uri))
                        {
                            if (httpResponse.IsSuccessStatusCode)
                            {
                                byte[] imageBytes = await httpResponse.Content.ReadAsByteArrayAsync();
                                if (imageBytes != null && imageBytes.Length > 0)
                                {
                                    Console.WriteLine("WELVETRA Xamarin - DownloadImageAsync(uri), imageBytes.Length: " + imageBytes.Length);

                                    await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);

                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("WELVETRA Xamarin - Download Exception(" + imageUrl + "), Exception : " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Encodes the composed image as PNG and then disposes it, so a second call without a new
        /// DrawSharingImage returns null, as does a call when nothing was drawn.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] DrawByte = null;

            if (ShareBitmap != null)
            {
                var format = SKEncodedImageFormat.Png;
                var quality = 100;

                using (var stream = new MemoryStream())
                using (var wstream = new SKManagedWStream(stream))
                {
                    ShareBitmap.Encode(wstream, format, quality);
                    // ToArray copies the buffer, so the returned bytes outlive the disposed
                    // stream.
                    var data = stream.ToArray();
                    DrawByte = data;
                }

                ShareBitmap.Dispose();
                ShareBitmap = null;
            }

            return DrawByte;
        }
    }
}
