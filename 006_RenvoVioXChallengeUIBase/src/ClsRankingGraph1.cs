/*
 * Draws a ranking bar chart with SkiaSharp in one of two modes, fixed at construction. In view
 * mode an SKCanvasView is the content, and each PaintSurface calls DrawRank, which scales the
 * layout to the surface. DrawRank then draws the dashed frame through GetGraphFrame and the bars
 * with axis labels through GetBarGraph. In share mode DrawRank renders once into a square bitmap:
 * a logo, title and standard line above, the same graph shifted below them, and two text columns
 * under it. SetSelectedColor sets the highlight colour and redraws that bitmap; CreateBitmap
 * encodes it to PNG and releases it, so CreateBitmap must come last.
 */
using RenvoVio.X.Base.Network;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Dispose only drops references; the share bitmap is released by CreateBitmap, not by Dispose.
    /// </summary>
    public class ClsRankingGraph1 : ContentView, IDisposable
    {
        /// <summary>
        /// Percent values, one per bar in index order; GetBarGraph clamps each to 0..100 while
        /// drawing and reads Length, so the array must not be null, which it becomes after Dispose.
        /// </summary>
        private float[] m_fRankingValues { get; set; }
        /// <summary>
        /// Namespace prefix of the embedded images, joined to a file name with a dot to form the
        /// logo's manifest resource name.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        private const string IMAGE_WELVETRA_LOGO = "imgWelveTraLogo.png";
        private const string IMAGE_RANKING_1 = "imgPin.png";

        /// <summary>
        /// Reference frame for all ORIGINAL_ layout values: DrawRank divides the real width and
        /// height by these to get widthScale and heightScale, and each layout value is multiplied
        /// by one of them.
        /// </summary>
        private const float ORIGINAL_WIDTH = 360f;
        private const float ORIGINAL_HEIGHT = 163f;

        /// <summary>
        /// Size of the plot area in the reference frame; with left edge ORIGINAL_MARGIN_39 and top
        /// ORIGINAL_MARGIN_24 it spans x 39..321 and y 24..141.
        /// </summary>
        private const float ORIGINAL_GRAPH_WIDTH = 282f;
        private const float ORIGINAL_GRAPH_HEIGHT = 117f;
        /// <summary>
        /// Gap, scaled by heightScale, between the x-axis and the axis labels.
        /// </summary>
        private const float ORIGINAL_MARGIN_7 = 7f;
        /// <summary>
        /// Used as the slot width in the bar ratio: a bar fills ORIGINAL_BAR_WIDTH / 16 of its
        /// slot.
        /// </summary>
        private const float ORIGINAL_MARGIN_16 = 16f;
        private const float ORIGINAL_MARGIN_15 = 15f;
        private const float ORIGINAL_MARGIN_24 = 24f;
        private const float ORIGINAL_MARGIN_39 = 39f;

        private const float ORIGINAL_BAR_WIDTH = 9f;

        /// <summary>
        /// Scaled by widthScale and truncated to int, this is the space kept free above a bar at
        /// 100 percent.
        /// </summary>
        private const float ORIGINAL_PIN_IMAGE_WIDTH = 24f;

        /// <summary>
        /// Axis label text size in the reference frame, scaled by widthScale.
        /// </summary>
        private const float ORIGINAL_FONT = 12f;
        /// <summary>
        /// Number of equal slots the plot width is split into; bar i sits in slot i + 1, so the
        /// slot next to the y-axis stays empty.
        /// </summary>
        private const float GRAPH_BAR_COUNT = 18f;

        /// <summary>
        /// Created only in view mode; stays null in share mode.
        /// </summary>
        private SkiaSharp.Views.Forms.SKCanvasView canvasView;

        /// <summary>
        /// Grey used for the dashed frame and for every bar except the selected one.
        /// </summary>
        private readonly Color COLOR_GRAPH_1 = Color.FromRgb(151, 151, 151);
        private readonly Color COLOR_GRAPH_2 = Color.FromRgb(204, 204, 204);
        /// <summary>
        /// Black used for the axis label text.
        /// </summary>
        private readonly Color COLOR_GRAPH_3 = Color.FromRgb(0, 0, 0);

        /// <summary>
        /// Index into m_fRankingValues whose bar gets m_colorSelected; an index outside the array
        /// highlights no bar.
        /// </summary>
        private int m_nSelectedIndex;
        private string m_strXAxisText1;
        private string m_strXAxisText2;
        /// <summary>
        /// Assigned only by SetSelectedColor; until then the selected bar uses the default Color
        /// value.
        /// </summary>
        private Color m_colorSelected;


        /// <summary>
        /// Chooses between rendering into ShareBitmap and drawing into the on-screen view.
        /// </summary>
        private bool m_bShare;
        /// <summary>
        /// Side length in pixels of the square share bitmap; header and footer text sizes and
        /// column centres derive from it, e.g. 720 gives title size 720 / 24 = 30.
        /// </summary>
        private int m_nSize;

        /// <summary>
        /// Target of share-mode drawing; CreateBitmap sets it to null after encoding.
        /// </summary>
        private SkiaSharp.SKBitmap ShareBitmap;

        /// <summary>
        /// Drawn centred on a yellow band under the logo in share mode; an empty string skips it.
        /// </summary>
        private string TITLE = "";
        /// <summary>
        /// Smaller line drawn under the title in share mode; an empty string skips it.
        /// </summary>
        private string STANDARD = "";

        /// <summary>
        /// Left-column value; a value of "-" is drawn without the appended suffix string.
        /// </summary>
        private string m_strAchieveRate = "";
        /// <summary>
        /// Replaces #PERCENT# in the average line; when empty, the suffix string in that line is
        /// replaced by "-".
        /// </summary>
        private string m_strAchieveRateAVG = "";
        /// <summary>
        /// Replaces #COUNT# in the right column's large line.
        /// </summary>
        private string m_strRanking = "";
        /// <summary>
        /// Replaces #TOTAL# in the right column's small line.
        /// </summary>
        private string m_strChallengeUserCount = "";

        /// <summary>
        /// All text arguments except the two axis labels are used only in share mode; xAxisText1
        /// must be non-empty in both modes because GetBarGraph reads its first character.
        /// </summary>
        public ClsRankingGraph1(int selectedIndex,
                                float[] rankingValues,
                                string xAxisText1,
                                string xAxisText2,
                                bool bShare = false,
                                int nSize = 720,
                                string strTitle = "",
                                string strStandard = "",
                                string strAchieveRate = "",
                                string strAchieveRateAVG = "",
                                string strRanking = "",
                                string strChallengeUserCount = "")
        {
            m_bShare = bShare;
            m_nSize = nSize;
            TITLE = strTitle;
            STANDARD = strStandard;
            m_strAchieveRate = strAchieveRate;
            m_strAchieveRateAVG = strAchieveRateAVG;
            m_strRanking = strRanking;
            m_strChallengeUserCount = strChallengeUserCount;


            // Stored by reference, so later changes to the array's elements appear on the next
            // view-mode paint.
            m_fRankingValues = rankingValues;
            m_nSelectedIndex = selectedIndex;
            m_strXAxisText1 = xAxisText1;
            m_strXAxisText2 = xAxisText2;

            // In share mode the image is rendered at once, inside the constructor, so every
            // constructor argument has to be supplied here; changing fields afterwards does not
            // redraw it, except through SetSelectedColor. No view is created, so the control
            // shows nothing.
            if (m_bShare)
            {
                // The false is the isOpaque flag; DrawRank paints every pixel white before
                // drawing.
                this.ShareBitmap = new SkiaSharp.SKBitmap(nSize, nSize, false);
                // No paint event exists here, so null sender and args are passed; the share branch
                // of DrawRank never reads them.
                this.DrawRank(null, null);
            }
            else
            {
                canvasView = new SkiaSharp.Views.Forms.SKCanvasView();
                // Each redraw the platform requests goes through DrawRank with the surface's own
                // pixel size.
                canvasView.PaintSurface += OnCanvasViewPaintSurface;
                this.Content = canvasView;
            }
        }

        private void OnCanvasViewPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            DrawRank(sender, args);
        }
        /// <summary>
        /// Picks the canvas and drawing size for the mode, derives the two scale factors and clears
        /// to white. In share mode it then adds the header, shifts the origin, draws the graph,
        /// restores the origin and adds the footer columns.
        /// </summary>
        private void DrawRank(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            float fWidth = 0;
            float fHeight = 0;
            SkiaSharp.SKCanvas canvas;
            if (m_bShare)
            {
                // A new canvas on the share bitmap is made on each call, which lets
                // SetSelectedColor redraw the same bitmap.
                canvas = new SkiaSharp.SKCanvas(ShareBitmap);
                // The graph takes a fixed fraction of the bitmap: for nSize 720, width = 720 /
                // 1.15 ≈ 626.1 and height ≈ 626.1 / 2.52 ≈ 248.4, giving widthScale ≈ 1.739 and
                // heightScale ≈ 1.524.
                fWidth = m_nSize / 1.15f;
                fHeight = fWidth / 2.52f;
            }
            else
            {
                // info holds the surface size in pixels, so the chart fills the whole surface.
                SkiaSharp.SKImageInfo info = args.Info;
                canvas = args.Surface.Canvas;
                fWidth = info.Width;
                fHeight = info.Height;
            }

            // Reference values times these give pixels; width and height scale separately, so the
            // chart stretches to the target shape instead of keeping 360:163.
            float widthScale = fWidth / ORIGINAL_WIDTH;
            float heightScale = fHeight / ORIGINAL_HEIGHT;

            canvas.Clear();
            // Src blending writes opaque white over every pixel, so nothing from an earlier pass
            // survives a redraw.
            canvas.DrawColor(SkiaSharp.SKColors.White, SkiaSharp.SKBlendMode.Src);


            if (m_bShare)
            {
                // Running y position of the header in bitmap pixels; each block below advances it
                // by its own height and gap.
                float offset = 70;
                // The logo is read from the assembly that defines ImageFileExtension, not from
                // this one.
                var assembly = typeof(RenvoVio.X.Base.Resource.ImageFileExtension).GetTypeInfo().Assembly;
                Stream stream = assembly.GetManifestResourceStream($"{PATH_IMAGE_RESOURCES}.{IMAGE_WELVETRA_LOGO}");
                using (stream)
                {
                    SkiaSharp.SKBitmap bitmap = new SkiaSharp.SKBitmap();
                    bitmap = SkiaSharp.SKBitmap.Decode(stream);

                    // If decoding yields null, the logo is skipped and the title baseline stays at
                    // y = 70.
                    if (bitmap != null)
                    {
                        // Integer division centres the logo: for nSize 720 and a 200-pixel-wide
                        // logo, x = 360 − 100 = 260.
                        canvas.DrawBitmap(bitmap, new SkiaSharp.SKPoint(
                            m_nSize / 2 - bitmap.Width / 2, offset),
                            null
                        );

                        // The next block starts 40 pixels below the logo's bottom edge.
                        offset = offset + bitmap.Height + 40;

                        bitmap.Dispose();
                        bitmap = null;
                    }
                }
                string titleText = TITLE;
                SkiaSharp.SKPaint titlePaint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 24),
                    IsAntialias = true,
                    FakeBoldText = true,
                };

                // Text is laid out one character at a time so each character gets a typeface that
                // has its glyph (MatchCharacter). The first loop estimates half the line width:
                // each character's bound MidX is taken as half its width. Whitespace, whose bounds
                // are empty, is measured as 'S' and counts half again. Subtracting the estimate
                // from the centre gives the start x.
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }

                        titlePaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        // Measuring '1' as '0' gives a one the bounds of a zero, so digits keep
                        // even spacing.
                        string textMeasure = ch.Replace('1', '0');
                        titlePaint.MeasureText(textMeasure, ref textBound);


                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    // Example: three characters each with MidX 10 give fWidthSum 30, so on a 720
                    // bitmap the first character starts at 360 − 30 = 330 and the line spans about
                    // 60 pixels.
                    fCenter = m_nSize / 2.0f - fWidthSum;

                    // The whole-title bounds use only the first character's typeface; they give
                    // the band's top, bottom and left, and the height step after the title.
                    titlePaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(titleText[0]);

                    SkiaSharp.SKRect sizedBound = new SkiaSharp.SKRect();
                    titlePaint.MeasureText(titleText, ref sizedBound);
                    SkiaSharp.SKRect drawRect = sizedBound;
                    // The band's width becomes the estimated width plus 2. The offset then moves
                    // it from the baseline origin to the text start and baseline, 1 pixel left of
                    // the first character.
                    drawRect.Right = fWidthSum * 2.0f + 2;
                    drawRect.Offset(fCenter - 1, offset);


                    SkiaSharp.SKPaint backPaint = new SkiaSharp.SKPaint()
                    {
                        Style = SkiaSharp.SKPaintStyle.Fill,
                        StrokeWidth = (float)(m_nSize / 360),
                        TextSize = (float)(m_nSize / 24),
                        Color = SkiaSharp.SKColor.Parse("#f8ff7a"),
                        IsAntialias = true,
                        FakeBoldText = true,
                    };

                    // The band is drawn before the characters so the text sits on top of it.
                    canvas.DrawRect(drawRect, backPaint);

                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        titlePaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        titlePaint.MeasureText(textMeasure, ref textBound);

                        // The original character is drawn, but positioned from its substituted
                        // measurement.
                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            offset,
                            titlePaint
                        );
                        // Advances by the full measured width (2 × MidX), or by MidX for
                        // whitespace, matching the halved counts of the first loop.
                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }
                    }
                    // Baseline of the standard line: the title's bound height plus 5 pixels below
                    // the title baseline.
                    offset += sizedBound.Height + 5;

                    backPaint.Dispose();
                    backPaint = null;
                }

                // The standard line repeats the title layout without the band, at size nSize / 28,
                // which is 25 for 720 after integer division.
                titleText = STANDARD;
                titlePaint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 28),
                    IsAntialias = true,
                    FakeBoldText = true,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        titlePaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        titlePaint.MeasureText(textMeasure, ref textBound);

                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    // Here m_nSize / 2 is integer division, so for an odd size the centre lies 0.5
                    // pixel left of the title's centre.
                    fCenter = m_nSize / 2 - fWidthSum;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        titlePaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        titlePaint.MeasureText(textMeasure, ref textBound);

                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            offset,
                            titlePaint
                        );

                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }
                    }
                }

                titlePaint.Dispose();
                titlePaint = null;

                // offset was not advanced after the standard line, so the graph begins 20 pixels
                // below that line's baseline.
                offset += 20;
                // Save pairs with the Restore after the graph, so only the graph is drawn in the
                // shifted coordinates.
                canvas.Save();
                // Centres the fWidth-wide graph horizontally: 720 / 2 − 626.1 / 2 ≈ 47 pixels from
                // the left.
                canvas.Translate(m_nSize / 2 - fWidth / 2, offset);
            }

            // Both helpers draw from the reference layout times the scales, relative to the
            // current origin.
            GetGraphFrame(canvas, widthScale, heightScale);

            GetBarGraph(canvas, widthScale, heightScale);

            if (m_bShare)
            {
                canvas.Restore();

                // Footer rows use fixed pixel positions that don't scale with m_nSize; both
                // columns start their first row at y = 540.
                float desY = 540;
                float titleY = desY;
                // Left column, centred near nSize / 3 (240 for 720): a grey label, the large
                // achieve-rate line and the small average line.
                string titleText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeinbodyranking_1;
                SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#757575"),
                    TextSize = (float)(m_nSize / 35),
                    IsAntialias = true,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(titleText[0]);
                    SkiaSharp.SKRect sizedBound = new SkiaSharp.SKRect();
                    paint.MeasureText(titleText, ref sizedBound);

                    // m_nSize / 3 is integer division, done before MidX is subtracted.
                    float fCenter = (float)(m_nSize / 3 - sizedBound.MidX);
                    canvas.DrawText(
                        titleText,
                        fCenter,
                        titleY,
                        paint
                    );

                    // The next row's baseline is the label's height plus 28 pixels lower.
                    titleY += sizedBound.Height + 28;
                }

                titleText = m_strAchieveRate;

                // A lone "-" marks a missing value and gets no suffix.
                if (titleText != "-")
                {
                    titleText += RenvoVio.X.Base.Resource.Resx.AppResources.common_string_5;
                }

                // Holds the bound height of the first character of the line last drawn; used to
                // step titleY after the small lines.
                float oneFontHeight = 0;
                paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 22),
                    IsAntialias = true,
                    FakeBoldText = true,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    // Same per-character centring as the title, around nSize / 3.
                    fCenter = (float)(m_nSize / 3 - fWidthSum);
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        // In the drawing loop only, '-' is also measured as '0', so a dash takes a
                        // digit's bounds and advance.
                        textMeasure = textMeasure.Replace('-', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            titleY,
                            paint
                        );

                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }

                        if (i == 0)
                        {
                            oneFontHeight = textBound.Height;
                        }
                    }

                    // Fixed 24-pixel step down to the average line's baseline.
                    titleY += 24;
                }

                titleText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeinbodyranking_3.Replace(
                    "#PERCENT#",
                    m_strAchieveRateAVG);

                // With no average, the suffix string inside the line is swapped for "-"; if the
                // text lacks that string, Replace leaves it unchanged.
                if (m_strAchieveRateAVG == "")
                {
                    titleText = titleText.Replace(RenvoVio.X.Base.Resource.Resx.AppResources.common_string_5, "-");
                }

                oneFontHeight = 0;
                paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 42),
                    IsAntialias = true,
                    FakeBoldText = false,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    fCenter = (float)(m_nSize / 3 - fWidthSum);
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            titleY,
                            paint
                        );

                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }

                        if (i == 0)
                        {
                            oneFontHeight = textBound.Height;
                        }
                    }
                    // This final titleY is the bottom reference for the divider line.
                    titleY += oneFontHeight;
                }
                // Vertical divider between the columns, 1 pixel left of centre. It runs from 25
                // pixels above the first row to 5 pixels above the left column's final titleY, so
                // its length follows the left column only.
                SkiaSharp.SKPaint linePaint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Stroke,
                    StrokeWidth = 2,
                    Color = SkiaSharp.SKColor.Parse("#cfcfcf"),
                    IsAntialias = true,
                };
                SkiaSharp.SKPath polyline = new SkiaSharp.SKPath();
                polyline.MoveTo(m_nSize / 2 - 1, desY - 25);
                polyline.LineTo(m_nSize / 2 - 1, titleY - 5);
                canvas.DrawPath(polyline, linePaint);

                // The right column starts at the same y as the left one.
                titleY = desY;
                titleText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallengepage_4;
                paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#757575"),
                    TextSize = (float)(m_nSize / 35),
                    IsAntialias = true,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(titleText[0]);
                    SkiaSharp.SKRect sizedBound = new SkiaSharp.SKRect();
                    paint.MeasureText(titleText, ref sizedBound);

                    // Centre at 2/3 of the size, integer-divided first: 720 / 3 × 2 = 480.
                    float fCenter = (float)(m_nSize / 3 * 2 - sizedBound.MidX);
                    canvas.DrawText(
                        titleText,
                        fCenter,
                        titleY,
                        paint
                    );

                    titleY += sizedBound.Height + 28;
                }

                titleText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeinbodyranking_4.Replace(
                    "#COUNT#",
                    m_strRanking);

                paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 22),
                    IsAntialias = true,
                    FakeBoldText = true,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    // m_nSize / 1.5f is the same 2/3 centre, computed in float: 480 for 720.
                    fCenter = m_nSize / 1.5f - fWidthSum;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            titleY,
                            paint
                        );

                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }
                        if (i == 0)
                        {
                            oneFontHeight = textBound.Height;
                        }
                    }
                    titleY += 24;
                }

                // Small line under the ranking, with #TOTAL# replaced by the user count.
                titleText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeinbodyranking_5.Replace(
                    "#TOTAL#",
                    m_strChallengeUserCount);

                paint = new SkiaSharp.SKPaint()
                {
                    Style = SkiaSharp.SKPaintStyle.Fill,
                    Color = SkiaSharp.SKColor.Parse("#000000"),
                    TextSize = (float)(m_nSize / 42),
                    IsAntialias = true,
                    FakeBoldText = false,
                };
                if (!string.IsNullOrEmpty(titleText))
                {
                    float fCenter = (float)(0);
                    float fWidthSum = 0;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        if (bSkipText)
                        {
                            fWidthSum += textBound.MidX / 2.0f;
                        }
                        else
                        {
                            fWidthSum += textBound.MidX;
                        }
                    }
                    fCenter = m_nSize / 1.5f - fWidthSum;
                    for (int i = 0; i < titleText.Length; i++)
                    {
                        bool bSkipText = false;
                        string ch = titleText[i].ToString();
                        if (string.IsNullOrEmpty(ch.Trim()))
                        {
                            ch = "S";
                            bSkipText = true;
                        }
                        paint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(ch[0]);

                        SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();

                        string textMeasure = ch.Replace('1', '0');
                        paint.MeasureText(textMeasure, ref textBound);

                        canvas.DrawText(
                            titleText[i].ToString(),
                            fCenter + textBound.Left,
                            titleY,
                            paint
                        );

                        if (bSkipText)
                        {
                            fCenter += textBound.MidX;
                        }
                        else
                        {
                            fCenter += textBound.MidX * 2;
                        }
                        if (i == 0)
                        {
                            oneFontHeight = textBound.Height;
                        }
                    }
                    titleY += oneFontHeight;
                }

                paint.Dispose();
                paint = null;

                linePaint.Dispose();
                linePaint = null;
            }
        }
        /// <summary>
        /// Draws the left and bottom edges of the plot area as dashed grey lines; at scale 1 these
        /// are x = 39 from y 24 to 141, and y = 141 from x 39 to 321. The dash pattern of 8 on and
        /// 9 off is not scaled, while the stroke width scales with widthScale.
        /// </summary>
        private void GetGraphFrame(SkiaSharp.SKCanvas canvas, float widthScale, float heightScale)
        {
            float desWidth = ORIGINAL_GRAPH_WIDTH * widthScale;
            float desHeight = ORIGINAL_GRAPH_HEIGHT * heightScale;
            float strokeX = ORIGINAL_MARGIN_39 * widthScale;
            float strokeTopY = ORIGINAL_MARGIN_24 * heightScale;

            SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint()
            {
                IsAntialias = true,
                PathEffect = SkiaSharp.SKPathEffect.CreateDash(new float[] { 8, 9 }, 0)
            };
            paint.StrokeWidth = 1f * widthScale;
            paint.Style = SkiaSharp.SKPaintStyle.Stroke;
            paint.Color = COLOR_GRAPH_1.ToSKColor();

            canvas.DrawLine(strokeX, strokeTopY, strokeX, strokeTopY + desHeight, paint);
            canvas.DrawLine(strokeX, strokeTopY + desHeight, strokeX + desWidth, strokeTopY + desHeight, paint);

            paint.Dispose();
            paint = null;
        }
        /// <summary>
        /// Draws one bar per value upward from the x-axis, then the two axis labels below the axis.
        /// </summary>
        private void GetBarGraph(SkiaSharp.SKCanvas canvas, float widthScale, float heightScale)
        {
            float desWidth = ORIGINAL_GRAPH_WIDTH * widthScale;
            float desHeight = ORIGINAL_GRAPH_HEIGHT * heightScale;

            float strokeX = ORIGINAL_MARGIN_39 * widthScale;
            float strokeTopY = ORIGINAL_MARGIN_24 * heightScale;
            float textY = ORIGINAL_MARGIN_24 * heightScale;
            float textMargin = ORIGINAL_MARGIN_7 * heightScale;

            int pinHeight = (int)(ORIGINAL_PIN_IMAGE_WIDTH * widthScale);

            // At scale 1, a slot is 282 / 18 ≈ 15.67 pixels and a bar 15.67 × 9 / 16 ≈ 8.81
            // pixels.
            float graphWidth = desWidth / GRAPH_BAR_COUNT;
            float barWidth = graphWidth * ORIGINAL_BAR_WIDTH / ORIGINAL_MARGIN_16;

            SkiaSharp.SKPaint barPaint = new SkiaSharp.SKPaint() { IsAntialias = true };
            // Bar i's left edge is strokeX + slot × (i + 1); index 16 is the last whose bar ends
            // inside the axis width, and higher indexes reach past it.
            for (int i = 0; i < m_fRankingValues.Length; ++i)
            {
                float barValue = m_fRankingValues[i] < 0 ? 0 : m_fRankingValues[i];
                barValue = barValue > 100 ? 100 : barValue;
                // Despite its name this is the empty gap above the bar: a bar's top is the gap
                // plus textY + pinHeight and its bottom is the x-axis. At scale 1 (desHeight 117,
                // pinHeight 24), value 50 gives gap 50 × 0.93 = 46.5, top 94.5 and bottom 141.
                // Value 100 reaches y 48, and 0 has no height.
                float barHeight = (100 - barValue) * ((desHeight - pinHeight) / 100f);
                // Only the bar at m_nSelectedIndex uses m_colorSelected; both branches draw the
                // same rectangle.
                if (i == m_nSelectedIndex)
                {
                    barPaint.Color = m_colorSelected.ToSKColor();

                    canvas.DrawRect(
                            new SkiaSharp.SKRect(
                                strokeX + graphWidth * (i + 1),
                                barHeight + textY + pinHeight,
                                strokeX + graphWidth * (i + 1) + barWidth,
                                strokeTopY + desHeight),
                            barPaint);
                }
                else
                {
                    barPaint.Color = COLOR_GRAPH_1.ToSKColor();
                    canvas.DrawRect(
                            new SkiaSharp.SKRect(
                                strokeX + graphWidth * (i + 1),
                                barHeight + textY + pinHeight,
                                strokeX + graphWidth * (i + 1) + barWidth,
                                strokeTopY + desHeight),
                            barPaint);
                }
            }

            barPaint.TextSize = ORIGINAL_FONT * widthScale;
            barPaint.Color = COLOR_GRAPH_3.ToSKColor();
            // The typeface comes from the first label's first character and is used for both
            // labels; an empty first label throws here.
            barPaint.Typeface = SkiaSharp.SKFontManager.Default.MatchCharacter(m_strXAxisText1[0]);

            SkiaSharp.SKRect textBound = new SkiaSharp.SKRect();
            barPaint.MeasureText(m_strXAxisText1, ref textBound);
            // Both labels share one baseline: the axis, plus textMargin, plus the first label's
            // bound height. The second label's x is the axis end minus the first label's measured
            // width.
            canvas.DrawText(
                m_strXAxisText1,
                strokeX,
                strokeTopY + desHeight + textMargin + textBound.Height,
                barPaint
            );
            canvas.DrawText(
                m_strXAxisText2,
                strokeX + desWidth - textBound.Width,
                strokeTopY + desHeight + textMargin + textBound.Height,
                barPaint
            );

            barPaint.Dispose();
            barPaint = null;
        }
        /// <summary>
        /// Returns the share bitmap as PNG bytes and then disposes it, so it works only once. Later
        /// calls, and any call in view mode, return null, and afterwards SetSelectedColor no longer
        /// redraws.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] image = null;
            if (this.ShareBitmap != null)
            {
                SkiaSharp.SKEncodedImageFormat format = SkiaSharp.SKEncodedImageFormat.Png;
                int quality = 100;
                using (MemoryStream memStream = new MemoryStream())
                using (SkiaSharp.SKManagedWStream wstream = new SkiaSharp.SKManagedWStream(memStream))
                {
                    // Encoding through the managed stream wrapper fills memStream, whose bytes are
                    // copied out before both streams are disposed.
                    ShareBitmap.Encode(wstream, format, quality);
                    image = memStream.ToArray();
                }

                ShareBitmap.Dispose();
                this.ShareBitmap = null;
            }

            return image;
        }


        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The body runs once; it only drops the references to the view and the value array.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                this.canvasView = null;
                m_fRankingValues = null;

            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
        /// <summary>
        /// In share mode the bitmap is redrawn with the new colour as long as CreateBitmap hasn't
        /// consumed it. In view mode the colour is only stored and shows on the next paint, since
        /// nothing here requests one.
        /// </summary>
        public void SetSelectedColor(Color color)
        {
            m_colorSelected = color;
            if (m_bShare && this.ShareBitmap != null)
            {
                this.DrawRank(null, null);
            }
        }




    }
}
