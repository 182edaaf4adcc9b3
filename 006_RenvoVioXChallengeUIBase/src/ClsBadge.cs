/*
 * Renders a badge card with SkiaSharp, in this order: a header built from the count and date, a
 * badge image fetched from a URI, a green count pill when the count exceeds one, then the name and
 * explanation. Each text line is centred by measuring it one character at a time. The constructor
 * prepares all the text and downloads the image, then takes one of two paths. Share mode paints
 * once onto an off-screen square bitmap that CreateBitmap later encodes as PNG. View mode installs
 * an SKCanvasView whose paint events redraw the card. Fonts and vertical positions are fractions
 * of m_nSize in both modes.
 */
using System;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using System.Net;
using System.IO;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Badge Component
    /// </summary>
    public class ClsBadge : ContentView
    {
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images"; // if you want to change resources path, change value. 
        /// <summary>
        /// Edge length of the badge image on a 1080-wide canvas. DrawBadge scales it to the actual
        /// width.
        /// </summary>
        private const int BADGE_SIZE_DEFAULT = 480;

        /// <summary>
        /// Recomputed on every draw as 480 * Width / 1080, so it holds the size used by the most
        /// recent draw.
        /// </summary>
        private int BADGE_SIZE = BADGE_SIZE_DEFAULT;

        private string BADGE_DATE = "";
        private string BADGE_NAME = "";
        private string BADGE_EXPLAIN = "";
        private string BADGE_COUNT = "";

        private SKCanvasView canvasView;

        /// <summary>
        /// Fixed at construction; it decides between the off-screen share bitmap and the on-screen
        /// canvas.
        /// </summary>
        private bool m_bShare;
        /// <summary>
        /// Edge length of the share bitmap, and the basis for every font size and y position in
        /// both modes.
        /// </summary>
        private int m_nSize;
        /// <summary>
        /// Stays null when no URI is given; DrawBadge then skips the image step.
        /// </summary>
        private SKBitmap BadgeBitmap;
        /// <summary>
        /// Exists only in share mode, from construction until the first CreateBitmap call releases
        /// it.
        /// </summary>
        private SKBitmap ShareBitmap;

        /// <summary>
        /// The constructor blocks while the image downloads. A failed download, or a non-numeric
        /// strBadgeCount passed to Convert.ToInt32, throws out of the constructor.
        /// </summary>
        public ClsBadge(string strUri = "", string strBadgeDate = "", string strBadgeName = "", string strBadgeExplain = "", string strBadgeCount = "", bool bShare = false, int nSize = 720)
        {
            m_bShare = bShare;
            m_nSize = nSize;

            // With no count, the header text stays empty and DrawBadge leaves out the header line.
            if (!string.IsNullOrEmpty(strBadgeCount))
            {
                // A count of 3 selects the template with #COUNT# and fills it with 2, the repeats
                // beyond the first. A count of 1 or less uses the date-only template.
                int nCount = Convert.ToInt32(strBadgeCount);
                if (nCount > 1)
                {
                    BADGE_DATE = AppResources.challenge_badge_detail_4.Replace("#DATE#", strBadgeDate);
                    BADGE_DATE = BADGE_DATE.Replace("#COUNT#", (nCount - 1).ToString());
                }
                else
                {
                    BADGE_DATE = AppResources.challenge_badge_detail_5.Replace("#DATE#", strBadgeDate);
                }
            }
            // Applied to the whole formatted text, so hyphens in the template become dots as well
            // as those in the date.
            BADGE_DATE = BADGE_DATE.Replace("-", ".");
            BADGE_NAME = strBadgeName;
            BADGE_EXPLAIN = strBadgeExplain;
            BADGE_COUNT = strBadgeCount;

            if (!string.IsNullOrEmpty(strUri))
            {
                // OpenRead fetches synchronously. Decode reads the stream into a bitmap before the
                // stream and the client are disposed.
                using (WebClient wcWeb = new WebClient())
                {
                    using (Stream imageStream = wcWeb.OpenRead(strUri))
                    {
                        BadgeBitmap = SKBitmap.Decode(imageStream);
                    }
                }
            }

            if (m_bShare)
            {
                // Paints immediately with null sender and args; the share branch in DrawBadge
                // never reads args.
                ShareBitmap = new SKBitmap(m_nSize, m_nSize);
                DrawBadge(null, null);
            }
            else
            {
                // Paints on demand. The surface size comes from each paint event, while text
                // positions still come from m_nSize.
                canvasView = new SKCanvasView();
                canvasView.PaintSurface += OnCanvasViewPaintSurface;
                Content = canvasView;
            }
        }


        /// <summary>
        /// Raised by SkiaSharp whenever the canvas view needs repainting.
        /// </summary>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            DrawBadge(sender, args);
        }
        /// <summary>
        /// Draws the white background, then the date, image, count, name and explanation, on both
        /// the share bitmap and the on-screen canvas view.
        /// </summary>
        private void DrawBadge(object sender, SKPaintSurfaceEventArgs args)
        {
            // Each call paints only one target: the share bitmap when m_bShare is set, otherwise
            // the paint event's surface.
            SKCanvas canvas;
            float Width = 0;
            float Height = 0;
            if (m_bShare)
            {
                canvas = new SKCanvas(ShareBitmap);
                Width = m_nSize;
                Height = m_nSize;
            }
            else
            {
                SKImageInfo info = args.Info;
                canvas = args.Surface.Canvas;
                Width = info.Width;
                Height = info.Height;
            }

            // Example: Width 720 gives 1080 / 720 = 1.5 and 480 / 1.5 = 320, a 320 px image; Width
            // 1080 gives 480.
            float nImgSize = 1080f / Width;
            nImgSize = 480f / nImgSize;
            BADGE_SIZE = (int)nImgSize;

            // A zero-size surface is logged and left unpainted.
            if (Width == 0 || Height == 0)
            {
                System.Console.WriteLine("Cansvas size error width:{0}, Height:{1}", Width, Height);
                return;
            }
            // The Src blend writes opaque white into every pixel instead of blending with what
            // Clear left.
            canvas.Clear();
            //Background
            canvas.DrawColor(SKColors.White, SKBlendMode.Src);

            // Draw text in Xamarin.Forms
            float widthDrawPosision = 0;
            // Header baseline at one ninth of m_nSize, which is 80 for the default 720.
            float heightDrawPosision = m_nSize / 9f;
            string drawText = "";

            if (canvas != null)
            {

                //HEADER DATE
                if (!string.IsNullOrEmpty(BADGE_DATE))
                {
                    // TextSize uses integer division: 720 / 24 = 30.
                    SKPaint dateTextPaint = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        Color = SKColor.Parse("#757575"),
                        TextSize = m_nSize / 24,
                        IsAntialias = true
                    };
                    float xText = 0f;
                    drawText = BADGE_DATE;
                    // First pass: it measures each character without drawing and sums half of each
                    // one's step, to find the left start for centring.
                    for (int i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        // MatchCharacter picks, per character, a typeface that has a glyph for it,
                        // so text in mixed scripts renders.
                        dateTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        // A '1' is measured as a '0', so ones take the same slot width as zeros.
                        string str = Str.Replace('1', '0');
                        dateTextPaint.MeasureText(str, ref dateBounds);
                        // Whitespace is measured as 'S' but counts half, matching the shorter step
                        // the drawing pass gives it.
                        if (bMax) xText += dateBounds.MidX/2;
                        else xText += dateBounds.MidX;
                    }
                    // xText is exactly half of what the next loop advances (MidX against 2 * MidX,
                    // and MidX / 2 against MidX for blanks), so the line is centred on m_nSize /
                    // 2.
                    widthDrawPosision = m_nSize / 2 - xText;
                    for (var i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        dateTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        dateTextPaint.MeasureText(str, ref dateBounds);
                        // Adding Left shifts each glyph by its own bearing inside its slot.
                        canvas.DrawText(drawText[i].ToString(), widthDrawPosision + dateBounds.Left, heightDrawPosision, dateTextPaint);
                        if (bMax) widthDrawPosision += dateBounds.MidX;
                        else widthDrawPosision += dateBounds.MidX * 2;
                    }
                }

                //BADGE IMAGE
                widthDrawPosision = m_nSize / 2 - BADGE_SIZE / 2;
                // Image top at one fifth of m_nSize, which is 144 for 720; the x start above
                // centres a BADGE_SIZE square.
                heightDrawPosision = m_nSize / 5f;

                if (BadgeBitmap != null)
                {
                    SKImageInfo info = new SKImageInfo(BADGE_SIZE, BADGE_SIZE);
                    // The resized copy replaces BadgeBitmap, so each later paint resizes from the
                    // previous result.
                    BadgeBitmap = BadgeBitmap.Resize(info, SKBitmapResizeMethod.Box);
                    canvas.DrawBitmap(BadgeBitmap, widthDrawPosision, heightDrawPosision);
                    // y moves to the image bottom so the count pill overlaps the image's lower
                    // part. Without an image the pill sits just above m_nSize / 5.
                    heightDrawPosision += BadgeBitmap.Height;
                }


                //BADGE COUNT BUTTON
                if (!string.IsNullOrEmpty(BADGE_COUNT) && Convert.ToInt32(BADGE_COUNT) > 1)
                {
                    drawText = "x" + BADGE_COUNT;
                    SKPaint countTextPaint = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        Color = SKColors.White,
                        TextSize = m_nSize / 20,
                        IsAntialias = true,
                        FakeBoldText = true
                    };
                    countTextPaint.Typeface = SKFontManager.Default.MatchCharacter(drawText[0]);
                    SKRect countBounds;
                    countBounds = new SKRect();
                    // The trailing 'a' widens the measured box, which becomes the pill outline,
                    // beyond the text itself.
                    countTextPaint.MeasureText(drawText + "a", ref countBounds);

                    // Lifts the baseline by one text height from the image bottom.
                    heightDrawPosision -= countBounds.Height;
                    SKPaint countButtonPaint = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        StrokeWidth = 1,
                        Color = SKColor.Parse("#8bc34a"),
                        IsAntialias = true
                    };

                    float xText = 0f;
                    float textCenter = 0f;
                    for (var i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        countTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect countTextBounds;
                        countTextBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        countTextPaint.MeasureText(str, ref countTextBounds);
                        if (bMax) xText += countTextBounds.MidX/2;
                        else xText += countTextBounds.MidX;
                        // Only the last character's value survives the loop; it is used below as a
                        // left inset for the text.
                        textCenter = countTextBounds.MidX / 2;
                    }
                    // Centred on two thirds of the width rather than the middle: 720 / 1.5 = 480,
                    // minus half the text.
                    widthDrawPosision = m_nSize / 1.5f - xText;
                    SKRect buttonRect = countBounds;
                    // Offset moves the baseline-relative box into canvas coordinates. Inflate adds
                    // 15 px on each side, and the corners use radius 35.
                    buttonRect.Offset(widthDrawPosision, heightDrawPosision);
                    buttonRect.Inflate(15, 15);
                    canvas.DrawRoundRect(buttonRect, 35, 35, countButtonPaint);
                    // The text is drawn at 720 / 18f = 40, larger than the 36 used to size the
                    // pill.
                    countTextPaint.TextSize = m_nSize / 18f;
                    widthDrawPosision += textCenter;

                    for (var i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        countTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect countTextBounds;
                        countTextBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        countTextPaint.MeasureText(str, ref countTextBounds);
                        canvas.DrawText(drawText[i].ToString(), widthDrawPosision + countTextBounds.Left, heightDrawPosision, countTextPaint);
                        if (bMax) widthDrawPosision += countTextBounds.MidX;
                        else widthDrawPosision += countTextBounds.MidX * 2;
                    }
                    countButtonPaint.Dispose();
                    countButtonPaint = null;
                }

                //BADGE NAME
                drawText = BADGE_NAME;

                // Name baseline at four fifths of m_nSize (576 for 720), whether or not the image
                // or pill was drawn.
                heightDrawPosision = m_nSize / 1.25f;
                SKPaint nameTextPaint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColors.Black,
                    TextSize = m_nSize / 18,
                    IsAntialias = true,
                    FakeBoldText = true
                };
                if (!string.IsNullOrEmpty(drawText))
                {
                    float xText = 0f;
                    float ylText = 0f;
                    for (int i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        nameTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        nameTextPaint.MeasureText(str, ref dateBounds);
                        if (bMax) xText += dateBounds.MidX/2;
                        else xText += dateBounds.MidX;
                    }
                    widthDrawPosision = m_nSize / 2 - xText;
                    for (var i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        nameTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        nameTextPaint.MeasureText(str, ref dateBounds);
                        canvas.DrawText(drawText[i].ToString(), widthDrawPosision + dateBounds.Left, heightDrawPosision, nameTextPaint);
                        if (bMax) widthDrawPosision += dateBounds.MidX;
                        else widthDrawPosision += dateBounds.MidX * 2;
                        // The first glyph's bounds height, plus 13 px, sets the gap down to the
                        // explanation line.
                        if (i == 0)
                            ylText = dateBounds.Height;
                    }
                    // Only a non-empty name pushes the explanation down; otherwise the explanation
                    // uses the name's baseline.
                    heightDrawPosision += ylText + 13;
                }

                //BADGE EXPLAIN
                drawText = BADGE_EXPLAIN;
                // Explanation text is regular weight at 720 / 33 = 21, by integer division.
                SKPaint explainTextPaint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColors.Black,
                    TextSize = m_nSize / 33,
                    IsAntialias = true,
                    FakeBoldText = false
                };

                if (!string.IsNullOrEmpty(drawText))
                {
                    float xText = 0f;
                    for (int i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        explainTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        explainTextPaint.MeasureText(str, ref dateBounds);
                        if (bMax) xText += dateBounds.MidX/2;
                        else xText += dateBounds.MidX;
                    }
                    widthDrawPosision = m_nSize / 2 - xText;
                    for (var i = 0; i < drawText.Length; i++)
                    {
                        bool bMax = false;
                        string Str = drawText[i].ToString();
                        if (string.IsNullOrEmpty(Str.Trim()))
                        {
                            Str = "S";
                            bMax = true;
                        }
                        explainTextPaint.Typeface = SKFontManager.Default.MatchCharacter(Str[0]);
                        SKRect dateBounds;
                        dateBounds = new SKRect();
                        string str = Str.Replace('1', '0');
                        explainTextPaint.MeasureText(str, ref dateBounds);
                        canvas.DrawText(drawText[i].ToString(), widthDrawPosision + dateBounds.Left, heightDrawPosision, explainTextPaint);
                        if (bMax) widthDrawPosision += dateBounds.MidX;
                        else widthDrawPosision += dateBounds.MidX * 2;
                    }
                }
                explainTextPaint.Dispose();
                explainTextPaint = null;
            }
        }

        /// <summary>
        /// Encodes the share bitmap as PNG once and then releases it. A second call, or any call in
        /// view mode, returns null.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] bmpBytes = null;

            if (ShareBitmap != null)
            {
                SKEncodedImageFormat nFormat = SKEncodedImageFormat.Png;
                int nQuality = 100;

                using (MemoryStream memStream = new MemoryStream())
                using (SKManagedWStream wstream = new SKManagedWStream(memStream))
                {
                    ShareBitmap.Encode(wstream, nFormat, nQuality);
                    // ToArray copies the buffer while the streams are still open.
                    bmpBytes = memStream.ToArray();
                }

                ShareBitmap.Dispose();
                ShareBitmap = null;
            }

            return bmpBytes;
        }
    }
}
