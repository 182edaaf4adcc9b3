/*
 * Draws a two-axis chart with SkiaSharp. PSMM values run left to right and PBFM values top to
 * bottom, over a 15-by-15 dashed lattice with labelled bands. Points from BCD (earlier), CD
 * (current) and GD (goal) are joined in that order. The constructor fixes the mode: on screen, an
 * SKCanvasView repaints through DrawWelveTraMap; for sharing, logo, title and chart are drawn once
 * into ShareBitmap, which CreateBitmap encodes as PNG. In expand mode the constructor first
 * derives integer band windows from the data, DrawWelveTraMap renders a zoomed crop through
 * DrawWelveTraMapExpand, and DrawPoint places and joins the points in both layouts.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// A ContentView whose content, outside share mode, is a canvas view. Its public text
    /// properties are filled during construction and are read again on every paint, so changing
    /// them affects later on-screen paints. The share image is drawn inside the constructor, so
    /// later changes never reach it.
    /// </summary>
    public class ClsWelveTraMap : ContentView
    {
        /// <summary>
        /// Exclusive upper bound of the lattice loops. Lines are drawn at cell indices 2 through
        /// 14, which leaves two cells on the left and top for labels and one cell on the right and
        /// bottom.
        /// </summary>
        private const int GRID_COUNT = 15;
        /// <summary>
        /// Dot radius at a 788-pixel drawing width; it is multiplied by fScale (width / 788). For
        /// example, 8 × 480 / 788 gives about 4.9 pixels on a 480-pixel share chart.
        /// </summary>
        private const float CIRCLE_SIZE = 8.0f;
        /// <summary>
        /// Marker image size in pixels at a 1080-pixel drawing width; DrawWelveTraMap scales it to
        /// the actual width.
        /// </summary>
        private const int MARK_SIZE_DEFAULT = 65;
        /// <summary>
        /// Starting corner radius of the label frames; DrawWelveTraMap replaces ROUND_X with width
        /// / 36 before any frame is drawn.
        /// </summary>
        private const int ROUND_X_DEFAULT = 20;

        /// <summary>
        /// Namespace prefix of the embedded images; a file name below is appended after a dot to
        /// form the manifest resource name, which is looked up in the assembly containing
        /// ImageResourceExtension.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";

        /// <summary>
        /// Embedded image names: the goal marker for the GD point, the challenge marker for the CD
        /// point flagged MARK, and the logo at the top of the share image.
        /// </summary>
        private const string IMAGE_POINT_CHALLENGE = "imgPointChallenge.png";
        private const string IMAGE_POINT_GOAL = "imgPointGoal.png";
        private const string IMAGE_WELVETRA_LOGO = "imgWelveTraLogo.png";

        /// <summary>
        /// Selects legend and point styling. The drawing code tests only BEFORE_NOW and
        /// BEFORE_NOW_GOAL by name. Any other value gets the three-entry legend (only when
        /// m_bBottomPointLeft is set) and no goal marker, and its current points keep whatever
        /// colour and dash the previous point left on the shared paints.
        /// </summary>
        public enum MapType
        {
            BEFORE_NOW, BEFORE_NOW_GOAL, CHALLENGE, MAIN, OTHPERSON, Share_Mine, Share_Other
        }

        /// <summary>
        /// Point source read by DrawPoint on every draw. BCD and CD are arrays and GD is a single
        /// item; each has PSMM and PBFM, and CD items may carry MARK.
        /// </summary>
        private WelveTraMapData m_welveTraMapData;

        /// <summary>
        /// Label texts filled from AppResources by InitializeResources during construction; the
        /// three band texts serve both axes, and the four legend texts label the bottom row.
        /// </summary>
        public string SMMText { get; set; }
        public string BFMText { get; set; }
        public string UnderText { get; set; }
        public string NormalText { get; set; }
        public string OverText { get; set; }
        public string ChallengeBeforeText { get; set; }
        public string ChallengeText { get; set; }
        public string GoalText { get; set; }
        public string NowPositionText { get; set; }

        /// <summary>
        /// Set through Initialize; decides the bottom legend and how DrawPoint colours current
        /// points and whether it draws the goal.
        /// </summary>
        private MapType WelveTraMapType { get; set; }
        
        /// <summary>
        /// Title drawn under the logo in share mode only; the constructor sets it from strTitle
        /// before the one-off draw.
        /// </summary>
        public string TITLE { get; set; }

        /// <summary>
        /// Share-mode render target, m_nSize pixels square. It is created in the constructor and
        /// drawn once; CreateBitmap then encodes and disposes it, leaving it null.
        /// </summary>
        private SKBitmap ShareBitmap;
        private bool m_bShare = false;
        /// <summary>
        /// Side of the share bitmap in pixels; the chart itself uses two thirds of it, e.g. 480 of
        /// the default 720.
        /// </summary>
        private int m_nSize;

        private float m_fXDpi = 0;

        /// <summary>
        /// Frame corner radius and marker size in pixels; both are recomputed from the drawing
        /// width at the start of each DrawWelveTraMap.
        /// </summary>
        private int ROUND_X = ROUND_X_DEFAULT;
        private int MARK_SIZE = MARK_SIZE_DEFAULT;
        /// <summary>
        /// When true, the bottom legend runs left to right from column 3. When false, only the
        /// BEFORE_NOW legend is drawn, right-aligned to column 14. The constructor parameter
        /// defaults to true, overriding this field's false.
        /// </summary>
        private bool m_bBottomPointLeft = false;

        /// <summary>
        /// Band-unit window for expand mode: integer bounds on the PSMM and PBFM scales, plus
        /// MAP_MAX as the window side. They stay 0 when expand is off and -1 when expand is on with
        /// null data. While the constructor scans the data, -1 also means "not yet seeded".
        /// </summary>
        private int SMM_MIN = 0;
        private int SMM_MAX = 0;
        private int BFM_MIN = 0;
        private int BFM_MAX = 0;
        private int MAP_MAX = 0;
        /// <summary>
        /// Set only by the constructor. When on, DrawWelveTraMap draws the full chart if MAP_MAX is
        /// at least 12 and the zoomed crop otherwise.
        /// </summary>
        private bool m_bExpand = false;

        /// <summary>
        /// The order of steps matters. In expand mode the band window is computed first from the
        /// raw data. Initialize then stores data and type, InitializeResources loads the texts, and
        /// only then is anything drawn, because DrawWelveTraMap reads all of these. nSize and
        /// strTitle matter only when bShare is true.
        /// </summary>
        public ClsWelveTraMap(MapType mapType, WelveTraMapData welveTraMapData, float fXdpi, bool bExpand = false, bool bShare = false, int nSize = 720, string strTitle = "", bool bBottomPointLeft = true)
        {
            m_bExpand = bExpand;
            m_bShare = bShare;
            m_bBottomPointLeft = bBottomPointLeft;

            // Expand mode: find the lowest and highest band index touched by any point on each
            // axis, then fold them into one square window of at most 12 units.
            if(m_bExpand)
            {
                SMM_MIN = -1;
                SMM_MAX = -1;
                BFM_MIN = -1;
                BFM_MAX = -1;
                MAP_MAX = -1;
                if (welveTraMapData != null)
                {
                    if (welveTraMapData.BCD != null && welveTraMapData.BCD.GetLength(0) > 0)
                    {
                        float smm, bfm;
                        int smm_min = 0;
                        int smm_max = 0;
                        int bfm_min = 0;
                        int bfm_max = 0;
                        for (int n = 0; n < welveTraMapData.BCD.GetLength(0); n++)
                        {
                            // Band position on the PSMM axis. (PSMM − 70) / 10 + 0.5 equals (PSMM
                            // − 65) / 10, the same cell offset DrawPoint uses. Truncate and
                            // Ceiling give the band lines on either side: PSMM 88 gives 2.3, so 2
                            // and 3; PSMM 85 gives exactly 2, so both are 2.
                            smm = (welveTraMapData.BCD[n].PSMM - 70.0f) / 10.0f + 0.5f;
                            smm_min = Convert.ToInt32(Math.Truncate(smm));
                            smm_max = Convert.ToInt32(Math.Ceiling(smm));
                            // A bound still at -1 is seeded from the first value; after that, the
                            // running minimum and maximum only widen.
                            if (SMM_MIN == -1)
                            {
                                SMM_MIN = smm_min;
                            }
                            if (SMM_MAX == -1)
                            {
                                SMM_MAX = smm_max;
                            }
                            if (SMM_MIN > smm_min)
                            {
                                SMM_MIN = smm_min;
                            }
                            if (SMM_MAX < smm_max)
                            {
                                SMM_MAX = smm_max;
                            }

                            // The PBFM scale is piecewise: up to 100 it advances one unit per 20,
                            // above 100 one unit per 60, and both pieces meet at 3.5 for PBFM 100.
                            // PBFM 60 gives 1.5 (bounds 1 and 2); PBFM 160 gives 4.5 (bounds 4 and
                            // 5). Above 100 this matches DrawPoint's offset; below 100 DrawPoint
                            // uses 3.5 / 65 per unit from 35 instead, e.g. 1.35 for PBFM 60.
                            if (welveTraMapData.BCD[n].PBFM <= 100.0f)
                            {
                                bfm = (welveTraMapData.BCD[n].PBFM - 40.0f) / 20.0f + 0.5f;
                            }
                            else
                            {
                                bfm = (welveTraMapData.BCD[n].PBFM - 100.0f) / 60.0f + 3.5f;
                            }
                            bfm_min = Convert.ToInt32(Math.Truncate(bfm));
                            bfm_max = Convert.ToInt32(Math.Ceiling(bfm));

                            if (BFM_MIN == -1)
                            {
                                BFM_MIN = bfm_min;
                            }
                            if (BFM_MAX == -1)
                            {
                                BFM_MAX = bfm_max;
                            }
                            if (BFM_MIN > bfm_min)
                            {
                                BFM_MIN = bfm_min;
                            }
                            if (BFM_MAX < bfm_max)
                            {
                                BFM_MAX = bfm_max;
                            }
                        }
                    }
                    // Current points (CD) widen the same window with identical formulas.
                    if (welveTraMapData.CD != null && welveTraMapData.CD.GetLength(0) > 0)
                    {
                        float smm, bfm;
                        int smm_min = 0;
                        int smm_max = 0;
                        int bfm_min = 0;
                        int bfm_max = 0;
                        for (int n = 0; n < welveTraMapData.CD.GetLength(0); n++)
                        {
                            smm = (welveTraMapData.CD[n].PSMM - 70.0f) / 10.0f + 0.5f;
                            smm_min = Convert.ToInt32(Math.Truncate(smm));
                            smm_max = Convert.ToInt32(Math.Ceiling(smm));
                            if (SMM_MIN == -1)
                            {
                                SMM_MIN = smm_min;
                            }
                            if (SMM_MAX == -1)
                            {
                                SMM_MAX = smm_max;
                            }
                            if (SMM_MIN > smm_min)
                            {
                                SMM_MIN = smm_min;
                            }
                            if (SMM_MAX < smm_max)
                            {
                                SMM_MAX = smm_max;
                            }

                            if (welveTraMapData.CD[n].PBFM <= 100.0f)
                            {
                                bfm = (welveTraMapData.CD[n].PBFM - 40.0f) / 20.0f + 0.5f;
                            }
                            else
                            {
                                bfm = (welveTraMapData.CD[n].PBFM - 100.0f) / 60.0f + 3.5f;
                            }
                            bfm_min = Convert.ToInt32(Math.Truncate(bfm));
                            bfm_max = Convert.ToInt32(Math.Ceiling(bfm));

                            if (BFM_MIN == -1)
                            {
                                BFM_MIN = bfm_min;
                            }
                            if (BFM_MAX == -1)
                            {
                                BFM_MAX = bfm_max;
                            }
                            if (BFM_MIN > bfm_min)
                            {
                                BFM_MIN = bfm_min;
                            }
                            if (BFM_MAX < bfm_max)
                            {
                                BFM_MAX = bfm_max;
                            }
                        }
                    }

                    // The goal (GD) counts only when its PSMM is positive, which is the same test
                    // DrawPoint uses to include it.
                    if(welveTraMapData.GD != null && welveTraMapData.GD.PSMM > 0.0f)
                    {
                        float smm, bfm;
                        int smm_min = 0;
                        int smm_max = 0;
                        int bfm_min = 0;
                        int bfm_max = 0;

                        smm = (welveTraMapData.GD.PSMM - 70.0f) / 10.0f + 0.5f;
                        smm_min = Convert.ToInt32(Math.Truncate(smm));
                        smm_max = Convert.ToInt32(Math.Ceiling(smm));
                        if (SMM_MIN == -1)
                        {
                            SMM_MIN = smm_min;
                        }
                        if (SMM_MAX == -1)
                        {
                            SMM_MAX = smm_max;
                        }
                        if (SMM_MIN > smm_min)
                        {
                            SMM_MIN = smm_min;
                        }
                        if (SMM_MAX < smm_max)
                        {
                            SMM_MAX = smm_max;
                        }

                        if (welveTraMapData.GD.PBFM <= 100.0f)
                        {
                            bfm = (welveTraMapData.GD.PBFM - 40.0f) / 20.0f + 0.5f;
                        }
                        else
                        {
                            bfm = (welveTraMapData.GD.PBFM - 100.0f) / 60.0f + 3.5f;
                        }
                        bfm_min = Convert.ToInt32(Math.Truncate(bfm));
                        bfm_max = Convert.ToInt32(Math.Ceiling(bfm));

                        if (BFM_MIN == -1)
                        {
                            BFM_MIN = bfm_min;
                        }
                        if (BFM_MAX == -1)
                        {
                            BFM_MAX = bfm_max;
                        }
                        if (BFM_MIN > bfm_min)
                        {
                            BFM_MIN = bfm_min;
                        }
                        if (BFM_MAX < bfm_max)
                        {
                            BFM_MAX = bfm_max;
                        }
                    }
                    // Make the window square: the larger span wins. The PSMM window grows at its
                    // top end and the PBFM window at its bottom end. For example, PSMM 2..4 and
                    // PBFM 1..6 give MAP_MAX 5; PSMM becomes 2..7 and PBFM stays 1..6.
                    MAP_MAX = SMM_MAX - SMM_MIN;
                    int tempMAX = BFM_MAX - BFM_MIN;
                    if(MAP_MAX < tempMAX)
                    {
                        MAP_MAX = tempMAX;
                    }

                    SMM_MAX = SMM_MIN + MAP_MAX;
                    BFM_MIN = BFM_MAX - MAP_MAX;
                    // Snapshot the squared minima before any shifting. nTempMinOne, nTempMinTwo
                    // and nTempMinThree feed the two adjustments further down.
                    int nTempMinOne = 0;
                    int nTempMaxOne = 0;
                    int nTempMinTwo = 0;
                    int nTempMinThree = 0;
                    nTempMinOne = SMM_MIN;
                    nTempMaxOne = SMM_MAX;
                    nTempMinTwo = SMM_MIN;
                    nTempMinThree = BFM_MIN;

                    // Slide the PSMM window so it starts at 0 while keeping its width; -1..4
                    // becomes 0..5, and a window already starting at 0 is unchanged.
                    if (SMM_MIN < 1)
                    {
                        SMM_MAX = SMM_MAX - SMM_MIN;
                        SMM_MIN = 0;
                    }

                    // Cap the window at 12 by sliding it down, never below 0. For example, 9..15
                    // becomes 6..12, while 0..14 becomes 0..12 and loses width.
                    if (SMM_MAX > 12)
                    {
                        int nTemp = SMM_MAX - 12;
                        SMM_MAX = 12;
                        SMM_MIN = SMM_MIN - nTemp;
                        if (SMM_MIN < 0)
                        {
                            SMM_MIN = 0;
                        }
                    }

                    // Same slide and cap for PBFM. During the slide, nTempMinOne takes BFM_MIN
                    // only if that is larger, which can happen only when the recorded PSMM minimum
                    // was negative.
                    if (BFM_MIN < 1)
                    {
                        if (BFM_MIN > nTempMinOne)
                        {
                            nTempMinOne = BFM_MIN;
                        }
                        if (nTempMaxOne < BFM_MAX)
                        {
                            nTempMaxOne = BFM_MAX;
                        }
                        BFM_MAX = BFM_MAX - BFM_MIN;
                        BFM_MIN = 0;
                    }
                    if (BFM_MAX > 12)
                    {
                        if (nTempMaxOne > BFM_MAX)
                        {
                            nTempMaxOne = BFM_MAX;
                        }
                        int nTemp = BFM_MAX - 12;
                        BFM_MAX = 12;
                        BFM_MIN = BFM_MIN - nTemp;
                        if (BFM_MIN < 0)
                        {
                            BFM_MIN = 0;
                        }
                    }

                    // When both windows start at 0 and end at the same index, both ends grow by
                    // nTempMinOne. For example, PSMM 2..14 capped to 0..12, with PBFM also 0..12,
                    // gives 0..14 on both axes. That pushes MAP_MAX past 11 and selects the full
                    // chart.
                    if (SMM_MIN == 0 && BFM_MIN == 0 && SMM_MAX == BFM_MAX)
                    {
                        BFM_MAX += nTempMinOne;
                        SMM_MAX += nTempMinOne;
                    }

                    // When both windows were capped to end at 12 with equal starts, and both
                    // pre-shift minima were positive, both starts move to the smaller pre-shift
                    // minimum. For example, minima 3 and 5 give both windows 3..12.
                    if (SMM_MIN == BFM_MIN && SMM_MAX == 12 && BFM_MAX == 12 && nTempMinTwo > 0 && nTempMinThree > 0)
                    {
                        if(nTempMinTwo < nTempMinThree)
                        {
                            BFM_MIN = nTempMinTwo;
                            SMM_MIN = nTempMinTwo;
                        }
                        else
                        {
                            BFM_MIN = nTempMinThree;
                            SMM_MIN = nTempMinThree;
                        }
                    }

                    // MAP_MAX is recomputed from the PSMM window alone; DrawWelveTraMap uses the
                    // zoomed layout when it is below 12.
                    MAP_MAX = SMM_MAX - SMM_MIN;
                }
            }

            // Share mode renders immediately into the off-screen bitmap. It passes null sender and
            // event args, which DrawWelveTraMap never reads in this mode because it takes its
            // canvas from ShareBitmap.
            if (m_bShare)
            {
                TITLE = strTitle;
                m_nSize = nSize;
                ShareBitmap = new SKBitmap(m_nSize, m_nSize);
                Initialize(mapType, welveTraMapData, fXdpi);
                InitializeResources();
                DrawWelveTraMap(null, null);
            }
            else
            { 
                // On-screen mode defers drawing: the canvas view raises PaintSurface whenever it
                // needs painting.
                Initialize(mapType, welveTraMapData, fXdpi);
                InitializeResources();

                InitializeContorls();
            }
        }

        /// <summary>
        /// Stores the inputs read at draw time. Calling it again changes points and styling on the
        /// next paint, but the expand window computed in the constructor is not redone.
        /// </summary>
        public void Initialize(MapType mapType, WelveTraMapData welveTraMapData, float fXdpi)
        {
            WelveTraMapType = mapType;
            m_welveTraMapData = welveTraMapData;
            m_fXDpi = fXdpi;
        }

        /// <summary>
        /// When the country code setting is "1", the band and axis labels use the US-suffixed
        /// resource strings; otherwise the general ones. The four legend texts are the same either
        /// way.
        /// </summary>
        internal void InitializeResources()
        {
            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {
                UnderText = AppResources.challenge_main_challengeinbody_16_US;
                NormalText = AppResources.challenge_main_challengeinbody_17_US;
                OverText = AppResources.challenge_main_challengeinbody_18_US;
                SMMText = AppResources.challenge_main_entrychallengepage_53_US;
                BFMText = AppResources.challenge_main_entrychallengepage_54_US;
            }
            else
            {
                UnderText = AppResources.challenge_main_challengeinbody_12;
                NormalText = AppResources.challenge_main_challengeinbody_13;
                OverText = AppResources.challenge_main_challengeinbody_14;
                SMMText = AppResources.challenge_main_entrychallengepage_23;
                BFMText = AppResources.challenge_main_entrychallengepage_24;
            }
            ChallengeBeforeText = AppResources.challenge_main_entrychallengepage_33;
            ChallengeText = AppResources.challenge_main_entrychallengepage_34;
            NowPositionText = AppResources.challenge_main_entrychallengepage_35;
            GoalText = AppResources.challenge_main_entrychallengepage_36;
        }

        /// <summary>
        /// Hosts the chart in an SKCanvasView that becomes this view's Content; each PaintSurface
        /// redraws everything from scratch.
        /// </summary>
        public void InitializeContorls()
        {
            SKCanvasView canvasView = new SKCanvasView();
            canvasView.PaintSurface += CanvasView_PaintSurface;
            Content = canvasView;
        }

        void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            DrawWelveTraMap(sender, e);
        }

        /// <summary>
        /// Paints the whole chart in a fixed order: white background, share-mode logo and title,
        /// grey bands, dashed lattice, white masks, axis labels, legend, then the points or the
        /// zoomed crop with its labels. Later steps overwrite earlier ones, so this order decides
        /// what stays visible. Geometry is measured in cells of width / 15, and stroke weights use
        /// fScale = width / 788.
        /// </summary>
        void DrawWelveTraMap(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas;
            float width = 0;
            float height = 0;

            // Share mode draws on a new canvas over ShareBitmap and uses two thirds of its side as
            // the chart size, e.g. 480 for 720. Screen mode uses the surface's full size, which
            // need not be square.
            if (m_bShare)
            {
                canvas = new SKCanvas(ShareBitmap);
                width = m_nSize / 1.5f;
                height = m_nSize / 1.5f;
            }
            else
            {
                // Screen mode takes the canvas and pixel size from the paint event.
                SKImageInfo info = e.Info;
                canvas = e.Surface.Canvas;
                width = info.Width;
                height = info.Height;
            }

            // DrawColor with the Src blend mode replaces every pixel with opaque white, so nothing
            // from a previous paint survives.
            canvas.Clear();
            canvas.DrawColor(SKColors.White, SKBlendMode.Src);
            //Mark
            float temp = 1080.0f / width;
            // The marker size scales 65 px at 1080 wide linearly: width 480 gives 65 × 480 / 1080
            // ≈ 28.9, truncated to 28. ROUND_X is width / 36, e.g. 13 for 480. Both run before the
            // size check, so a zero width leaves both at 0.
            temp = MARK_SIZE_DEFAULT / temp;
            MARK_SIZE = (int)temp;

            float temp2 = width / 36;
            ROUND_X = (int)temp2;
            //Mark

            if (width == 0 || height == 0)
            {
                System.Console.WriteLine("Cansvas size error width:{0}, Height:{1}", width, height);
                return;
            }

            // Cell size and stroke scale. At width 480, fCell is 32 and fScale is about 0.61, so
            // the lattice spans x from 2 to 14 cells, i.e. 64 to 448 px plus fLeft.
            float fCell = width / 15;
            float fScale = width / 788;
            float fLeft = 0;
            float fTop = 0;

            // In share mode the chart is centred horizontally and starts at 35% of its own height,
            // leaving room for logo and title. For a 720 side, fLeft is 120 and fTop is 168.
            if (m_bShare)
            {
                fLeft = (m_nSize - width) / 2;
                fTop = height * 0.35f;
            }

            if (m_bShare)
            {
                // The logo is centred horizontally at y 70, and the title baseline is set 40 px
                // below it. If decoding yields null, the title baseline stays at 70.
                float fY = 70;
                string skImage = PATH_IMAGE_RESOURCES + "." + IMAGE_WELVETRA_LOGO;
                using (var imageStream = typeof(ImageResourceExtension).GetTypeInfo().Assembly.GetManifestResourceStream(skImage))
                {
                    SKBitmap bitmap = new SKBitmap();
                    bitmap = SKBitmap.Decode(imageStream);
                    if (bitmap != null)
                    {
                        canvas.DrawBitmap(bitmap, new SKPoint(m_nSize / 2 - (bitmap.Width / 2), fY));
                        fY = fY + bitmap.Height + 40;
                        bitmap.Dispose();
                        bitmap = null;
                    }
                }

                // The title is laid out one character at a time. The first pass totals each
                // character's MidX into fTRTemp, about half the line's advance, so m_nSize / 2 −
                // fTRTemp is the left edge that centres the line.
                string str = TITLE;
                SKPaint paint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#000000"),
                    TextSize = m_nSize / 24,
                    IsAntialias = true,
                    FakeBoldText = true
                };
                if (!string.IsNullOrEmpty(str))
                {
                    float fTL = 0, fTRTemp = 0;
                    for (int nIndex = 0; nIndex < str.Length; nIndex++)
                    {
                        bool bSpace = false;
                        string w = str[nIndex].ToString();
                        // Whitespace has no ink bounds, so it is measured as "S" and counted at
                        // half a letter's advance. The digit 1 is measured as 0, so both digits
                        // advance equally.
                        if (string.IsNullOrEmpty(w.Trim()))
                        {
                            w = "S";
                            bSpace = true;
                        }
                        // Each character gets a typeface matched to it by the font manager, so
                        // every glyph comes from a font that contains it.
                        paint.Typeface = SKFontManager.Default.MatchCharacter(w[0]);
                        SKRect w2 = new SKRect();
                        string tempIdx = w.Replace('1', '0');
                        paint.MeasureText(tempIdx, ref w2);
                        if (bSpace)
                        {
                            fTRTemp += w2.MidX / 2;
                        }
                        else
                        {
                            fTRTemp += w2.MidX;
                        }
                    }
                    fTL = m_nSize / 2f - fTRTemp;
                    paint.Typeface = SKFontManager.Default.MatchCharacter(str[0]);
                    SKRect titleBounds = new SKRect();
                    paint.MeasureText(str, ref titleBounds);
                    // Yellow highlight behind the title. Its height comes from measuring the whole
                    // string, and its width of 2 × fTRTemp + 2 matches the total advance of the
                    // second pass. Offsetting by fY places it around the baseline, since the
                    // bounds' Top is negative.
                    SKRect textBackRect = titleBounds;
                    textBackRect.Right = (fTRTemp * 2) + 2;
                    textBackRect.Offset(fTL - 1, fY);
                    SKPaint paintText1 = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        StrokeWidth = (m_nSize / 360),
                        TextSize = (m_nSize / 24),
                        Color = SKColor.Parse("#f8ff7a"),
                        IsAntialias = true,
                        FakeBoldText = true
                    };
                    canvas.DrawRect(textBackRect, paintText1);

                    // The second pass draws each character at fTL plus its left bearing. It
                    // advances by twice MidX, or once for whitespace, which is exactly double what
                    // the first pass added, so the line ends at m_nSize / 2 + fTRTemp.
                    for (int nIndex = 0; nIndex < str.Length; nIndex++)
                    {
                        bool bSpace = false;
                        string w = str[nIndex].ToString();
                        if (string.IsNullOrEmpty(w.Trim()))
                        {
                            w = "S";
                            bSpace = true;
                        }
                        paint.Typeface = SKFontManager.Default.MatchCharacter(w[0]);
                        SKRect w2 = new SKRect();
                        string tempIdx = w.Replace('1', '0');
                        paint.MeasureText(tempIdx, ref w2);
                        canvas.DrawText(str[nIndex].ToString(), fTL + w2.Left, fY, paint);

                        if (bSpace)
                        {
                            fTL += w2.MidX;
                        }
                        else
                        {
                            fTL += w2.MidX * 2;
                        }
                    }

                    fY = fY + titleBounds.Height + 5;
                    paintText1.Dispose();
                    paintText1 = null;
                }
                paint.Dispose();
                paint = null;
            }

            // Light grey fill for the two bands on columns 5–7 and rows 5–7.
            SKPaint gPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#f2f2f2"),
                IsAntialias = true,
            };

            // These bands belong to the full chart only: expand off, or a window of 12 units or
            // more. The zoomed crop paints its own enlarged bands.
            if (!m_bExpand || (m_bExpand && MAP_MAX > 11))
            {
                // In DrawPoint's coordinates, columns 5 to 7 correspond to PSMM 90 to 110.
                SKRect lLeft = new SKRect();
                lLeft.Left = fLeft + 5 * fCell;
                lLeft.Right = fLeft + 7 * fCell;
                lLeft.Top = fTop + 2 * fCell;
                lLeft.Bottom = fTop + 14 * fCell;
                canvas.DrawRect(lLeft, gPaint);

                SKRect lTop = new SKRect();
                lTop.Left = fLeft + 2 * fCell;
                lTop.Right = fLeft + 14 * fCell;
                lTop.Top = fTop + 5 * fCell;
                lTop.Bottom = fTop + 7 * fCell;
                canvas.DrawRect(lTop, gPaint);
            }

            // Lattice
            float[] arrDash = new float[2];
            // Dash pattern of 5 on and 5 off, scaled with the width; the phase of 10 × fScale
            // equals one full period.
            arrDash[0] = 5 * fScale;
            arrDash[1] = 5 * fScale;
            SKPaint paintLine = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 1.5f * fScale,
                Color = SKColor.Parse("#cfcfcf"),
                PathEffect = SKPathEffect.CreateDash(arrDash, 10 * fScale),
                IsAntialias = true,
            };

            // Dashed lines at every cell from 2 to 14 in both directions, each running from cell 2
            // to one cell short of the far edge. The extra line at 2.5 cells on each axis is the
            // origin DrawPoint measures from.
            SKPath path = new SKPath();
            for (int n = 2; n < GRID_COUNT; n++)
            {
                path.MoveTo(fLeft + 2 * fCell, fTop + n * fCell);
                path.LineTo(fLeft + width - fCell, fTop + n * fCell);
                path.MoveTo(fLeft + n * fCell, fTop + 2 * fCell);
                path.LineTo(fLeft + n * fCell, fTop + height - fCell);
            }

            path.MoveTo(fLeft + 2 * fCell, fTop + 2.5f * fCell);
            path.LineTo(fLeft + width - fCell, fTop + 2.5f * fCell);
            path.MoveTo(fLeft + 2.5f * fCell, fTop + 2 * fCell);
            path.LineTo(fLeft + 2.5f * fCell, fTop + height - fCell);

            canvas.DrawPath(path, paintLine);

            gPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                IsAntialias = true,
            };

            // White masks cover the strips left of and above the origin lines, hiding the dashed
            // stubs between cells 2 and 2.5. They stop 2 × fScale short, so the origin lines (1.5
            // × fScale wide) stay visible, and the labels drawn next sit on plain white.
            SKRect rFillLeft = new SKRect();
            rFillLeft.Left = fLeft + (1 * fCell);
            rFillLeft.Right = fLeft + (2 * fCell) + (0.5f * fCell) - (fScale * 2);
            rFillLeft.Top = fTop + (1 * fCell);
            rFillLeft.Bottom = fTop + (14 * fCell) + (fScale * 2);
            canvas.DrawRect(rFillLeft, gPaint);

            SKRect rFillTop = new SKRect();
            rFillTop.Left = fLeft + (1 * fCell);
            rFillTop.Right = fLeft + (14 * fCell) + (fScale * 2);
            rFillTop.Top = fTop + (1 * fCell);
            rFillTop.Bottom = fTop + (2 * fCell) + (0.5f * fCell) - (fScale * 2);
            canvas.DrawRect(rFillTop, gPaint);

            // Shared text paint. Colour and typeface change per label, and when a legend text is
            // empty the typeface last set here carries over.
            SKPaint paintText = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#a6a6a6"),
                TextSize = 24 * fScale,
                IsAntialias = true,
            };

            SKRect textBounds = new SKRect();
            float x;
            float y;

            // Full-chart axis labels. The PSMM caption is centred at column 8, about 1.3 cells
            // down, inside a rounded frame padded by 17 × 9 scaled pixels. The band names in the
            // top strip are centred at 3.75, 6 and 10.5 cells.
            if (!m_bExpand || (m_bExpand && MAP_MAX >= 12))
            {
                paintText.Color = SKColor.Parse("#a6a6a6");
                // This branch reads [0] of each label text without an empty check, so SMMText,
                // BFMText and the three band texts must be non-empty whenever the full chart is
                // drawn.
                paintText.Typeface = SKFontManager.Default.MatchCharacter(SMMText[0]);
                paintText.MeasureText(SMMText);
                textBounds = new SKRect();
                paintText.MeasureText(SMMText, ref textBounds);
                x = fLeft + (10 * fCell) - ((fCell * 4.0f) / 2) - textBounds.MidX;
                y = fTop + 1.8f * fCell - (fCell / 2) - textBounds.MidY;

                SKRect rect = textBounds;
                rect.Offset(x, y);
                rect.Inflate(17 * fScale, 9 * fScale);

                SKPaint paintRect = new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = 2 * fScale,
                    Color = SKColor.Parse("#979797"),
                    IsAntialias = true,
                };

                canvas.DrawText(SMMText, x, y, paintText);
                canvas.DrawRoundRect(rect, ROUND_X, ROUND_X, paintRect);

                paintText.Color = SKColor.Parse("#a6a6a6");
                paintText.Typeface = SKFontManager.Default.MatchCharacter(UnderText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(UnderText, ref textBounds);
                x = fLeft + (5 * fCell) - (fCell * 2.5f / 2) - textBounds.MidX;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                canvas.DrawText(UnderText, x, y, paintText);

                paintText.Typeface = SKFontManager.Default.MatchCharacter(NormalText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(NormalText, ref textBounds);
                x = fLeft + (7 * fCell) - (fCell * 2 / 2) - textBounds.MidX;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                canvas.DrawText(NormalText, x, y, paintText);

                paintText.Typeface = SKFontManager.Default.MatchCharacter(OverText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(UnderText, ref textBounds);
                x = fLeft + (12 * fCell) - (fCell * 3 / 2) - textBounds.MidX;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                canvas.DrawText(OverText, x, y, paintText);

                // The rotation centre is the middle of the drawing area; in share mode that is the
                // middle of the whole bitmap, not of the chart.
                float fCenterX = width / 2;
                float fCenterY = height / 2;
                if (m_bShare)
                {
                    fCenterX = m_nSize / 2;
                    fCenterY = m_nSize / 2;
                }

                // PBFM labels are drawn in a frame rotated −90° about that centre, so they read
                // bottom to top along the left strip. In a square drawing, a label k cells along
                // the rotated x lands fTop + (15 − k) cells down. Under at 11.25 therefore appears
                // 3.75 cells down, mirroring the top axis. fGapTemp cancels the share-mode
                // difference between fLeft and fTop.
                canvas.Save();
                canvas.RotateDegrees(-90, fCenterX, fCenterY);

                paintText.Color = SKColor.Parse("#a6a6a6");
                paintText.Typeface = SKFontManager.Default.MatchCharacter(BFMText[0]);
                paintText.MeasureText(BFMText);
                textBounds = new SKRect();
                paintText.MeasureText(BFMText, ref textBounds);
                float fGapTemp = fLeft - fTop;
                x = fLeft + (8 * fCell) - (fCell * 3.0f / 2) - textBounds.MidX + fGapTemp;
                y = fTop + 1.8f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                rect = textBounds;
                rect.Offset(x, y);
                rect.Inflate(17 * fScale, 9 * fScale);

                paintRect.Style = SKPaintStyle.Stroke;
                paintRect.StrokeWidth = 2 * fScale;
                paintRect.Color = SKColor.Parse("#979797");
                canvas.DrawText(BFMText, x, y, paintText);
                canvas.DrawRoundRect(rect, ROUND_X, ROUND_X, paintRect);

                paintText.Color = SKColor.Parse("#a6a6a6");
                paintText.Typeface = SKFontManager.Default.MatchCharacter(UnderText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(UnderText, ref textBounds);
                x = fLeft + (12.5f * fCell) - (fCell * 2.5f / 2) - textBounds.MidX + fGapTemp;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                canvas.DrawText(UnderText, x, y, paintText);

                paintText.Typeface = SKFontManager.Default.MatchCharacter(NormalText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(NormalText, ref textBounds);
                x = fLeft + (10 * fCell) - (fCell * 2 / 2) - textBounds.MidX + fGapTemp;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                canvas.DrawText(NormalText, x, y, paintText);
                paintText.Typeface = SKFontManager.Default.MatchCharacter(OverText[0]);
                textBounds = new SKRect();
                paintText.MeasureText(UnderText, ref textBounds);
                x = fLeft + (6 * fCell) - (fCell * 3 / 2) - textBounds.MidX + fGapTemp;
                y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                canvas.DrawText(OverText, x, y, paintText);
                // This Restore pairs with the Save above; without it every later drawing would
                // stay rotated.
                canvas.Restore();
                paintRect.Dispose();
                paintRect = null;
            }

            paintText.Color = SKColor.Parse("#a6a6a6");
            SKPaint paintCircle = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                IsAntialias = true,
            };

            // Legend row at 14.5 cells. Each dot is centred two radii left of where its text
            // starts, and each next entry starts one cell after the previous text's width.
            float fPositionCircleSize = CIRCLE_SIZE * fScale;

            // BEFORE_NOW has a two-entry legend: a grey dot for ChallengeBeforeText and a black
            // dot for NowPositionText. It is either left-aligned from column 3 or, when
            // m_bBottomPointLeft is false, right-aligned so NowPositionText ends at column 14 with
            // the other entry one cell to its left.
            if (WelveTraMapType == MapType.BEFORE_NOW)
            {
                if (m_bBottomPointLeft)
                {
                    float fSize = 0;
                    if (!string.IsNullOrEmpty(ChallengeBeforeText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(ChallengeBeforeText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(ChallengeBeforeText, ref textBounds);
                    x = fLeft + 3 * fCell;
                    y = fTop + 14.5f * fCell - textBounds.MidY;
                    fSize = textBounds.Width;

                    paintCircle.Color = SKColor.Parse("#969696");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                    canvas.DrawText(ChallengeBeforeText, x, y, paintText);

                    if (!string.IsNullOrEmpty(NowPositionText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(NowPositionText[0]);
                    }
                    x = (x + fCell + fSize);
                    paintCircle.Color = SKColor.Parse("#000000");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                    canvas.DrawText(NowPositionText, x, y, paintText);
                }
                else
                {
                    // The right-aligned layout works leftward from column 14. This first dot uses
                    // paintCircle's initial black, since its colour is not set here.
                    if (!string.IsNullOrEmpty(NowPositionText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(NowPositionText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(NowPositionText, ref textBounds);
                    x = fLeft + 14 * fCell - textBounds.Width;
                    y = fTop + 14.5f * fCell - textBounds.MidY;
                    canvas.DrawText(NowPositionText, x, y, paintText);

                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);

                    if (!string.IsNullOrEmpty(ChallengeBeforeText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(ChallengeBeforeText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(ChallengeBeforeText, ref textBounds);
                    x = x - textBounds.Width - fCell;
                    canvas.DrawText(ChallengeBeforeText, x, y, paintText);
                    paintCircle.Color = SKColor.Parse("#969696");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                }
            }
            else
            {
                // Other map types get three entries in the left layout only: earlier in grey,
                // current in black, and goal in #03a9f4. With m_bBottomPointLeft false, they get
                // no legend.
                if (m_bBottomPointLeft)
                {
                    float fSize = 0;
                    if (!string.IsNullOrEmpty(ChallengeBeforeText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(ChallengeBeforeText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(ChallengeBeforeText, ref textBounds);
                    x = fLeft + 3 * fCell;
                    y = fTop + 14.5f * fCell - textBounds.MidY;
                    fSize = textBounds.Width;
                    paintCircle.Color = SKColor.Parse("#969696");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                    canvas.DrawText(ChallengeBeforeText, x, y, paintText);

                    if (!string.IsNullOrEmpty(ChallengeText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(ChallengeText[0]);
                    }
                    x = (x + fCell + fSize);
                    textBounds = new SKRect();
                    paintText.MeasureText(ChallengeText, ref textBounds);
                    fSize = textBounds.Width;
                    paintCircle.Color = SKColor.Parse("#000000");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                    canvas.DrawText(ChallengeText, x, y, paintText);
                    if (!string.IsNullOrEmpty(GoalText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(GoalText[0]);
                    }
                    x = (x + fCell + fSize);
                    paintCircle.Color = SKColor.Parse("#03a9f4");
                    canvas.DrawCircle(x - (fPositionCircleSize * 2), fTop + 14.5f * fCell, fPositionCircleSize, paintCircle);
                    canvas.DrawText(GoalText, x, y, paintText);
                }
            }

            // Full chart: points are plotted directly, with their origin at 2.5 cells where the
            // origin lines were drawn.
            if (!m_bExpand || (m_bExpand && MAP_MAX > 11))
            {
                float fUserDefaultLeftX = fLeft + 2.5f * fCell;
                float fUserDefaultTopY = fTop + 2.5f * fCell;
                DrawPoint(canvas, paintLine, paintCircle, fUserDefaultLeftX, fUserDefaultTopY, width, height, fCell, arrDash, fScale);
            }

            // Zoomed chart for windows under 12 units. fExpandScale is the pixel width of one band
            // unit over the 11.5 cells between the origin and one cell from the edge; for width
            // 480 and window 0..4 it is (480 − 112) / 4 = 92 px per unit. The 15-unit lattice is
            // redrawn at that scale (fCellBig = 15 × 92 = 1380), and only the window is kept.
            if(m_bExpand && MAP_MAX < 12)
            {
                int nRangeWidth = (SMM_MAX - SMM_MIN);
                float fUserDefaultLeft = 0;
                float fUserDefaultTop = 0;
                fUserDefaultLeft = fCell;
                fUserDefaultTop = fCell;
                float fExpandScale = (width - (fCell * 3.5f)) / nRangeWidth;
                float fCellBig = fExpandScale * 15;
                SKRect skRect = new SKRect();
                // Crop rectangle inside the enlarged lattice. It runs from band SMM_MIN to
                // SMM_MAX, shifted by the 2.5-unit origin, plus one normal cell of margin on the
                // left and top for the label strip. With window 0..4 and fCell 32, left is 2.5 ×
                // 92 − 32 = 198 and right is 6.5 × 92 = 598, so the crop is 400 px wide.
                skRect.Left = Convert.ToSingle(SMM_MIN + 2.5) * fExpandScale - fUserDefaultLeft;
                skRect.Right = Convert.ToSingle(SMM_MAX + 2.5) * fExpandScale;
                skRect.Top = Convert.ToSingle(BFM_MIN + 2.5) * fExpandScale - fUserDefaultTop;
                skRect.Bottom = Convert.ToSingle(BFM_MAX + 2.5) * fExpandScale;

                int nSMM_MIN = 0;
                int nBFM_MIN = 0;
                nSMM_MIN = SMM_MIN;
                nBFM_MIN = BFM_MIN;

                // The window starts are passed on so the enlarged lattice can draw its origin
                // lines at the window's first band.
                SKBitmap markBitmap = DrawWelveTraMapExpand(MARK_SIZE, fCellBig, fCellBig, fScale, skRect, nSMM_MIN, nBFM_MIN);
                float fCell2_5r = fCell * 2.5f;
                // The crop is placed so its origin lands at 2.5 cells, like the full chart, with
                // its margin starting at 1.5 cells. A band value u then appears at x = fLeft + 2.5
                // cells + (u − SMM_MIN) × fExpandScale. The bitmap is disposed right after this
                // draw.
                canvas.DrawBitmap(markBitmap, fCell2_5r + fLeft - fUserDefaultLeft, fCell2_5r + fTop - fUserDefaultTop);
                markBitmap.Dispose();
                markBitmap = null;

                // Labels are drawn after the crop, so they sit on its white margin; the PSMM
                // caption keeps its full-chart position.
                nRangeWidth = (SMM_MAX - SMM_MIN);
                fExpandScale = (width - (fCell * 3.5f)) / nRangeWidth;
                paintText.Color = SKColor.Parse("#a6a6a6");
                if (!string.IsNullOrEmpty(SMMText))
                {
                    paintText.Typeface = SKFontManager.Default.MatchCharacter(SMMText[0]);
                }
                paintText.MeasureText(SMMText);
                textBounds = new SKRect();
                paintText.MeasureText(SMMText, ref textBounds);
                x = fLeft + (10 * fCell) - (fCell * 4.0f / 2) - textBounds.MidX;
                y = fTop + 1.8f * fCell - (fCell / 2) - textBounds.MidY;
                SKRect rect = textBounds;
                rect.Offset(x, y);
                rect.Inflate(17 * fScale, 9 * fScale);

                SKPaint paintRect = new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = 2 * fScale,
                    Color = SKColor.Parse("#979797"),
                    IsAntialias = true,
                };

                canvas.DrawText(SMMText, x, y, paintText);
                canvas.DrawRoundRect(rect, ROUND_X, ROUND_X, paintRect);

                paintText.Color = SKColor.Parse("#a6a6a6");
                // Each band name is centred over the part of its band inside the window.
                // fTextGapRate is that part's width in units, and fState is the running offset
                // from the origin. Under lies below 2.5 units, Normal from 2.5 to 4.5 (the grey
                // band), and Over above 4.5, with units of (PSMM − 65) / 10.
                float fState = 0;
                if (SMM_MIN < 3)
                {
                    // Width of Under inside the window: 0..2 gives 2 units, 0..3 or more gives
                    // 2.5, 1..2 gives 1, 1..3 or more gives 1.5, and a start at 2 gives 0.5.
                    float fTextGapRate = 0.5f;
                    if (SMM_MIN == 0)
                    {
                        if (SMM_MAX < 3)
                        {
                            fTextGapRate = SMM_MAX;
                        }
                        else
                        {
                            fTextGapRate = 2.5f;
                        }
                    }
                    else if (SMM_MIN == 1)
                    {
                        if (SMM_MAX < 3)
                        {
                            fTextGapRate = 1;
                        }
                        else
                        {
                            fTextGapRate = 1.5f;
                        }
                    }
                    fState = fTextGapRate * fExpandScale;
                    if (!string.IsNullOrEmpty(UnderText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(UnderText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(UnderText, ref textBounds);
                    // With window 0..4 at 92 px per unit and fLeft 0, Under is centred at 80 + 2.5
                    // × 92 / 2 = 195 px.
                    x = fLeft + (2.5f * fCell) + fState / 2 - textBounds.MidX;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                    canvas.DrawText(UnderText, x, y, paintText);
                }

                if (SMM_MIN < 5 && SMM_MAX > 2)
                {
                    // Normal covers 2.5–4.5 clipped to the window: 2 units when the window spans
                    // all of it, 1.5 when it starts at 3 or ends at 4, otherwise 0.5. For window
                    // 0..4 this gives 1.5, centred at 80 + 230 + 69 = 379 px.
                    float fTextGapRate = 0.5f;
                    if (SMM_MIN < 3 && SMM_MAX > 4)
                    {
                        fTextGapRate = 2;
                    }
                    else if (SMM_MIN < 4 && SMM_MAX > 4)
                    {
                        fTextGapRate = 1.5f;
                    }
                    else if (SMM_MIN < 3 && SMM_MAX > 3)
                    {
                        fTextGapRate = 1.5f;
                    }

                    if (!string.IsNullOrEmpty(NormalText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(NormalText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(NormalText, ref textBounds);
                    x = fLeft + (2.5f * fCell) + fState + (fTextGapRate * fExpandScale) / 2 - textBounds.MidX;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                    canvas.DrawText(NormalText, x, y, paintText);
                    fState += fTextGapRate * fExpandScale;
                }

                if (SMM_MAX > 4)
                {
                    // Over runs from 4.5 to the window end: max − 4.5, or max − min when the
                    // window starts above 4. Window 3..8 gives 3.5 units; a window ending at 4 or
                    // lower shows no Over label.
                    float fTextGapRate = 0.5f;
                    if (SMM_MAX > 5)
                    {
                        fTextGapRate = fTextGapRate + (SMM_MAX - 5);
                        if(SMM_MIN > 4)
                        {
                            fTextGapRate = fTextGapRate - (SMM_MIN - 4.5f);
                        }
                    }

                    if (!string.IsNullOrEmpty(OverText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(OverText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(OverText, ref textBounds);
                    x = fLeft + (2.5f * fCell) + fState + (fTextGapRate * fExpandScale) / 2 - textBounds.MidX;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY;
                    canvas.DrawText(OverText, x, y, paintText);
                }

                float fCenterX = width / 2;
                float fCenterY = height / 2;
                if (m_bShare)
                {
                    fCenterX = m_nSize / 2;
                    fCenterY = m_nSize / 2;
                }

                // PBFM labels again use the rotated frame about the drawing centre, as in the full
                // chart.
                canvas.Save();
                canvas.RotateDegrees(-90, fCenterX, fCenterY);

                paintText.Color = SKColor.Parse("#a6a6a6");
                if (!string.IsNullOrEmpty(BFMText))
                {
                    paintText.Typeface = SKFontManager.Default.MatchCharacter(BFMText[0]);
                }
                paintText.MeasureText(BFMText);
                textBounds = new SKRect();
                paintText.MeasureText(BFMText, ref textBounds);
                float fGapTemp = fLeft - fTop;
                x = fLeft + (8 * fCell) - (fCell * 3.0f / 2) - textBounds.MidX + fGapTemp;
                y = fTop + 1.8f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                rect = textBounds;
                rect.Offset(x, y);
                rect.Inflate(17 * fScale, 9 * fScale);

                paintRect.Style = SKPaintStyle.Stroke;
                paintRect.StrokeWidth = 2 * fScale;
                paintRect.Color = SKColor.Parse("#979797");
                canvas.DrawText(BFMText, x, y, paintText);
                canvas.DrawRoundRect(rect, ROUND_X, ROUND_X, paintRect);

                paintText.Color = SKColor.Parse("#a6a6a6");
                fState = 0;
                // Same band widths along PBFM. The offsets are subtracted from 12.5 cells because
                // rotated x runs upward on screen, so in a square drawing Under still appears
                // nearest the origin at the top.
                if (BFM_MIN < 3)
                {
                    float fTextGapRate = 0.5f;
                    if (BFM_MIN == 0)
                    {
                        if (BFM_MAX < 3)
                        {
                            fTextGapRate = BFM_MAX;
                        }
                        else
                        {
                            fTextGapRate = 2.5f;
                        }
                    }
                    else if (BFM_MIN == 1)
                    {
                        if (BFM_MAX < 3)
                        {
                            fTextGapRate = 1;
                        }
                        else
                        {
                            fTextGapRate = 1.5f;
                        }
                    }
                    fState = fTextGapRate * fExpandScale;
                    if (!string.IsNullOrEmpty(UnderText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(UnderText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(UnderText, ref textBounds);
                    x = fLeft + (12.5f * fCell) - fState / 2 - textBounds.MidX + fGapTemp;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                    canvas.DrawText(UnderText, x, y, paintText);
                }

                if (BFM_MIN < 5 && BFM_MAX > 2)
                {
                    float fTextGapRate = 0.5f;
                    if (BFM_MIN < 3 && BFM_MAX > 4)
                    {
                        fTextGapRate = 2;
                    }
                    else if (BFM_MIN < 4 && BFM_MAX > 4)
                    {
                        fTextGapRate = 1.5f;
                    }
                    else if (BFM_MIN < 3 && BFM_MAX > 3)
                    {
                        fTextGapRate = 1.5f;
                    }

                    if (!string.IsNullOrEmpty(NormalText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(NormalText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(NormalText, ref textBounds);
                    x = fLeft + (12.5f * fCell) - fState - (fTextGapRate * fExpandScale) / 2 - textBounds.MidX + fGapTemp;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                    canvas.DrawText(NormalText, x, y, paintText);
                    fState += fTextGapRate * fExpandScale;
                }

                if (BFM_MAX > 4)
                {
                    float fTextGapRate = 0.5f;
                    if (BFM_MAX > 5)
                    {
                        fTextGapRate = fTextGapRate + (BFM_MAX - 5);
                        if (BFM_MIN > 4)
                        {
                            fTextGapRate = fTextGapRate - (BFM_MIN - 4.5f);
                        }
                    }

                    if (!string.IsNullOrEmpty(OverText))
                    {
                        paintText.Typeface = SKFontManager.Default.MatchCharacter(OverText[0]);
                    }
                    textBounds = new SKRect();
                    paintText.MeasureText(OverText, ref textBounds);
                    x = fLeft + (12.5f * fCell) - fState - (fTextGapRate * fExpandScale) / 2 - textBounds.MidX + fGapTemp;
                    y = fTop + 2.5f * fCell - (fCell / 2) - textBounds.MidY + fGapTemp;
                    canvas.DrawText(OverText, x, y, paintText);
                }

                // This Restore pairs with the Save above, so the rotation ends before the method
                // returns.
                canvas.Restore();
                paintRect.Dispose();
                paintRect = null;
            }
            paintCircle.Dispose();
            paintCircle = null;
            paintLine.Dispose();
            paintLine = null;
            paintText.Dispose();
            paintText = null;
            gPaint.Dispose();
            gPaint = null;
        }

        /// <summary>
        /// Renders the enlarged lattice into a new bitmap the size of skRect and returns it; the
        /// caller disposes it. fScaleWidth spans 15 units, so fCell here is one band unit in
        /// pixels, while fScale2 keeps strokes, dashes and dots at the normal chart's weight.
        /// </summary>
        private SKBitmap DrawWelveTraMapExpand(float MarkSize, float fScaleWidth, float fScaleHeight, float fScale2, SKRect skRect, int nSMM_MIN, int nBFM_MIN)
        {
            SKBitmap copyExampleBitmap = new SKBitmap(Convert.ToInt32(skRect.Width), Convert.ToInt32(skRect.Height));
            SKCanvas canvas2 = new SKCanvas(copyExampleBitmap);

            float width = fScaleWidth;
            float height = fScaleHeight;

            canvas2.Clear();
            canvas2.DrawColor(SKColors.White, SKBlendMode.Src);
            //Mark
            MARK_SIZE = (int)MarkSize;
            //Mark

            float fCell = width / 15;
            float fScale = fScale2;
            float fLeft = 0;
            float fTop = 0;

            canvas2.Save();
            // Translating by the crop's negative corner means only the window of the enlarged
            // lattice lands inside the bitmap.
            canvas2.Translate(-skRect.Left, -skRect.Top);

            SKPaint gPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#f2f2f2"),
                IsAntialias = true,
            };

            // The grey bands use the same unit indices as the full chart, but run to 15 instead of
            // 14.
            SKRect lLeft = new SKRect();
            lLeft.Left = fLeft + 5 * fCell;
            lLeft.Right = fLeft + 7 * fCell;
            lLeft.Top = fTop + 2 * fCell;
            lLeft.Bottom = fTop + 15 * fCell;
            canvas2.DrawRect(lLeft, gPaint);

            SKRect lTop = new SKRect();
            lTop.Left = fLeft + 2 * fCell;
            lTop.Right = fLeft + 15 * fCell;
            lTop.Top = fTop + 5 * fCell;
            lTop.Bottom = fTop + 7 * fCell;
            canvas2.DrawRect(lTop, gPaint);

            // Lattice
            float[] arrDash = new float[2];
            arrDash[0] = 5 * fScale;
            arrDash[1] = 5 * fScale;
            SKPaint paintLine = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 1.5f * fScale,
                Color = SKColor.Parse("#cfcfcf"),
                PathEffect = SKPathEffect.CreateDash(arrDash, 10 * fScale),
                IsAntialias = true,
            };

            SKPath path = new SKPath();

            // The origin lines sit at 2.5 + window start units. For example, SMM_MIN 3 puts the
            // vertical origin at 5.5 units, exactly one normal cell right of the crop's left edge,
            // which the caller places at 1.5 cells.
            float fRangeStartBFM = 0.5f;
            float fRangeStartSMM = 0.5f;
            if (nSMM_MIN > 0)
            {
                fRangeStartSMM += nSMM_MIN;
            }

            if (nBFM_MIN > 0)
            {
                fRangeStartBFM += nBFM_MIN;
            }

            // Lattice lines are drawn at every unit from 2 to 14 and run the full 15-unit extent;
            // only the part inside the crop survives.
            for (int n = 2; n < GRID_COUNT; n++)
            {
                path.MoveTo(fLeft + 2 * fCell, fTop + n * fCell);
                path.LineTo(fLeft + width, fTop + n * fCell);
                path.MoveTo(fLeft + n * fCell, fTop + 2 * fCell);
                path.LineTo(fLeft + n * fCell, fTop + height);
            }

            path.MoveTo(fLeft + 2 * fCell, fTop + (2 + fRangeStartBFM) * fCell);
            path.LineTo(fLeft + width, fTop + (2 + fRangeStartBFM) * fCell);
            path.MoveTo(fLeft + (2 + fRangeStartSMM) * fCell, fTop + 2 * fCell);
            path.LineTo(fLeft + (2 + fRangeStartSMM) * fCell, fTop + height);

            canvas2.DrawPath(path, paintLine);

            gPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                IsAntialias = true,
            };

            // The white masks reach from unit 1 to just before the origin lines, blanking the
            // crop's margin for the labels the caller draws on top.
            SKRect rFillLeft = new SKRect();
            rFillLeft.Left = fLeft + (1 * fCell);
            rFillLeft.Right = fLeft + (2 * fCell) + (fRangeStartSMM * fCell) - (fScale * 2);
            rFillLeft.Top = fTop + (1 * fCell);
            rFillLeft.Bottom = fTop + (14 * fCell) + (fScale * 2);
            canvas2.DrawRect(rFillLeft, gPaint);

            SKRect rFillTop = new SKRect();
            rFillTop.Left = fLeft + (1 * fCell);
            rFillTop.Right = fLeft + (14 * fCell) + (fScale * 2);
            rFillTop.Top = fTop + (1 * fCell);
            rFillTop.Bottom = fTop + (2 * fCell) + (fRangeStartBFM * fCell) - (fScale * 2);
            canvas2.DrawRect(rFillTop, gPaint);

            float x;
            float y;
            // DrawPoint gets an origin of 2.5 units and an interval of one unit, so a point lands
            // at 2.5 + (PSMM − 65) / 10 units, the same scale as the constructor's window.
            x = fLeft + 2.5f * fCell;
            y = fTop + 2.5f * fCell;
            SKPaint paintCircle = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                IsAntialias = true,
            };

            DrawPoint(canvas2, paintLine, paintCircle, x, y, width, height, fCell, arrDash, fScale2);

            paintCircle.Dispose();
            paintCircle = null;
            paintLine.Dispose();
            paintLine = null;
            gPaint.Dispose();
            gPaint = null;
            return copyExampleBitmap;
        }

        /// <summary>
        /// Converts BCD, CD and GD into pixel offsets from (fLeft, fTop), tags each with its source
        /// in Z, then draws segments, dots and markers in array order. fLatticeInterval is the cell
        /// size, and fScale sizes dots, dashes and strokes. It recolours and restyles the paints
        /// passed in and rewrites fDash, so callers should not rely on their state afterwards.
        /// </summary>
        private void DrawPoint(SKCanvas canvas, SKPaint skPaintLine, SKPaint skPaintCircle, float fLeft, float fTop, float fWidth, float fHeight, float fLatticeInterval, float[] fDash, float fScale)
        {
            float fUserDefaultLeftX = fLeft;
            float fUserDefaultLeftY = 0;
            float fUserDefaultTopY = fTop;
            float fUserDefaultTopX = 0;

            float fPositionCircleSize = CIRCLE_SIZE * fScale;
            // Point count: every BCD and CD entry, plus one for the goal when its PSMM is
            // positive. The array order is BCD, then CD, then GD, and the line loop relies on that
            // order.
            int nSize = 0;
            if (m_welveTraMapData != null)
            {
                if (m_welveTraMapData.BCD != null && m_welveTraMapData.BCD.Length > 0)
                {
                    nSize += m_welveTraMapData.BCD.Length;
                }

                if (m_welveTraMapData.CD != null && m_welveTraMapData.CD.Length > 0)
                {
                    nSize += m_welveTraMapData.CD.Length;
                }

                if(m_welveTraMapData.GD != null && m_welveTraMapData.GD.PSMM > 0)
                {
                    nSize++;
                }
            }

            SKPoint3[] arrPoint = new SKPoint3[nSize];
            fDash[0] = 5 * fScale;
            fDash[1] = 5 * fScale;

            // Index of the last CD entry flagged MARK, or -1; that point gets the challenge marker
            // after all lines are drawn.
            int nMarkIndex = -1;

            try
            {
                int nIndex = 0;
                if (m_welveTraMapData != null && m_welveTraMapData.BCD != null && m_welveTraMapData.BCD.Length > 0)
                {
                    for (int n = 0; n < m_welveTraMapData.BCD.Length; n++)
                    {
                        float fSMM = m_welveTraMapData.BCD[n].PSMM;
                        float fBFM = m_welveTraMapData.BCD[n].PBFM;

                        // Values are clamped to PSMM 65–180 and PBFM 35–580, so every point stays
                        // within 11.5 cells of the origin, i.e. inside the lattice.
                        if (fSMM < 65)
                        {
                            fSMM = 65;
                        }

                        if (fSMM > 180)
                        {
                            fSMM = 180;
                        }

                        if (fBFM < 35)
                        {
                            fBFM = 35;
                        }

                        if (fBFM > 580)
                        {
                            fBFM = 580;
                        }

                        // X is one cell per 10 PSMM above 65, e.g. PSMM 85 gives 2 cells. Y is
                        // piecewise: 3.5 cells over PBFM 35–100, then 8 more over 100–580. PBFM
                        // 160 gives 3.5 + 1 = 4.5 cells, and PBFM 580 gives 11.5.
                        fUserDefaultLeftX = (fLatticeInterval * 11.5f / 115) * (fSMM - 65);

                        if (fBFM > 100)
                        {
                            fUserDefaultTopY = (fLatticeInterval * 8.0f / 480) * (fBFM - 100) + (fLatticeInterval * 3.5f);
                        }
                        else
                        {
                            fUserDefaultTopY = (fLatticeInterval * 3.5f / 65) * (fBFM - 35);
                        }

                        // Z is a source tag, not depth: 0 for earlier points (BCD), 1 for current
                        // points (CD), 2 for the goal (GD).
                        arrPoint[nIndex].X = fUserDefaultLeftX;
                        arrPoint[nIndex].Y = fUserDefaultTopY;
                        arrPoint[nIndex].Z = 0;
                        nIndex++;
                    }
                }

                if (m_welveTraMapData != null && m_welveTraMapData.CD != null && m_welveTraMapData.CD.Length > 0)
                {
                    for (int n = 0; n < m_welveTraMapData.CD.Length; n++)
                    {
                        float fSMM = m_welveTraMapData.CD[n].PSMM;
                        float fBFM = m_welveTraMapData.CD[n].PBFM;
                        if (m_welveTraMapData.CD[n].MARK == true)
                        {
                            nMarkIndex = nIndex;
                        }

                        if (fSMM < 65)
                        {
                            fSMM = 65;
                        }

                        if (fSMM > 180)
                        {
                            fSMM = 180;
                        }

                        if (fBFM < 35)
                        {
                            fBFM = 35;
                        }

                        if (fBFM > 580)
                        {
                            fBFM = 580;
                        }

                        fUserDefaultLeftX = (fLatticeInterval * 11.5f / 115) * (fSMM - 65);
                        if (fBFM > 100)
                        {
                            fUserDefaultTopY = ((fLatticeInterval * 8.0f / 480) * (fBFM - 100) + (fLatticeInterval * 3.5f));
                        }
                        else
                        {
                            fUserDefaultTopY = ((fLatticeInterval * 3.5f / 65) * (fBFM - 35));
                        }

                        arrPoint[nIndex].X = fUserDefaultLeftX;
                        arrPoint[nIndex].Y = fUserDefaultTopY;
                        arrPoint[nIndex].Z = 1;
                        nIndex++;
                    }
                }

                // The goal is converted last, so when present it is the final array entry; this
                // lets the line loop recognise it with n + 1 == Length − 1.
                if (m_welveTraMapData != null && m_welveTraMapData.GD.PSMM > 0)
                {
                    float fSMM = m_welveTraMapData.GD.PSMM;
                    float fBFM = m_welveTraMapData.GD.PBFM;
                    if (fSMM < 65)
                    {
                        fSMM = 65;
                    }

                    if (fSMM > 180)
                    {
                        fSMM = 180;
                    }

                    if (fBFM < 35)
                    {
                        fBFM = 35;
                    }

                    if (fBFM > 580)
                    {
                        fBFM = 580;
                    }

                    fUserDefaultLeftX = (fLatticeInterval * 11.5f / 115) * (fSMM - 65);
                    if (fBFM > 100)
                    {
                        fUserDefaultTopY = ((fLatticeInterval * 8.0f / 480) * (fBFM - 100) + (fLatticeInterval * 3.5f));
                    }
                    else
                    {
                        fUserDefaultTopY = ((fLatticeInterval * 3.5f / 65) * (fBFM - 35));
                    }

                    arrPoint[nIndex].X = fUserDefaultLeftX;
                    arrPoint[nIndex].Y = fUserDefaultTopY;
                    arrPoint[nIndex].Z = 2;
                    nIndex++;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and drawing continues. Entries not yet filled keep X, Y
                // and Z of 0, so they are drawn as earlier points at the origin.
                System.Console.WriteLine("DrawWelveTraMap X/Y calculation error: " + e.ToString());
            }

            // Controls which current points get a dot. It starts true, is cleared after one dot,
            // and is set again only for the point before a final goal or for the last point, so
            // the first and last CD entries are dotted and those between are not.
            bool bGoalDraw = true;

            #region Draw Line
            try
            {
                for (int n = 0; n < arrPoint.Length; n++)
                {
                    // Earlier points get a grey dashed segment to the next point, whatever its
                    // type; only the very first point in the array gets a dot.
                    if (arrPoint[n].Z == 0) // Before
                    {
                        skPaintCircle.Color = SKColor.Parse("#969696");
                        skPaintLine.Color = SKColor.Parse("#969696");
                        // A fresh dash effect is set per segment because the current-point branch
                        // may have cleared or replaced the paint's PathEffect.
                        skPaintLine.PathEffect = SKPathEffect.CreateDash(fDash, 10 * fScale);

                        SKPath path = new SKPath();
                        path.MoveTo(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y);
                        if ((n + 1) < arrPoint.Length)
                        {
                            path.LineTo(fLeft + arrPoint[n + 1].X, fTop + arrPoint[n + 1].Y);
                        }
                        canvas.DrawPath(path, skPaintLine);

                        if (n == 0)
                        {
                            canvas.DrawCircle(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y, fPositionCircleSize, skPaintCircle);
                        }
                    }
                    else if (arrPoint[n].Z == 1) // Now
                    {
                        // Current points are drawn solid black for BEFORE_NOW_GOAL and dashed grey
                        // for BEFORE_NOW. Other map types keep the colours and dash left by the
                        // previous point.
                        if (WelveTraMapType == MapType.BEFORE_NOW_GOAL)
                        {
                            skPaintCircle.Color = SKColor.Parse("#000000");
                            skPaintLine.Color = SKColor.Parse("#000000");
                            skPaintLine.PathEffect = null;
                        }
                        else if (WelveTraMapType == MapType.BEFORE_NOW)
                        {
                            skPaintCircle.Color = SKColor.Parse("#969696");
                            skPaintLine.Color = SKColor.Parse("#969696");
                            skPaintLine.PathEffect = SKPathEffect.CreateDash(fDash, 10 * fScale);
                        }
                        SKPath path = new SKPath();
                        path.MoveTo(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y);
                        if ((n + 1) < arrPoint.Length)
                        {
                            path.LineTo(fLeft + arrPoint[n + 1].X, fTop + arrPoint[n + 1].Y);
                        }

                        bool bDrawLineState = true;
                        // When the goal is the final entry, the segment to it is dashed blue and
                        // drawn only for BEFORE_NOW_GOAL. Example with 2 BCD, 3 CD and a goal
                        // (indices 0–5): grey dashed 0→1→2, solid black 2→3→4, blue dashed 4→5,
                        // with dots at 0, 2 and 4.
                        if ((n + 1) < arrPoint.Length && arrPoint[n + 1].Z == 2)
                        {
                            if (n + 1 == arrPoint.Length - 1)
                            {
                                skPaintLine.Color = SKColor.Parse("#03a9f4");
                                skPaintLine.PathEffect = SKPathEffect.CreateDash(fDash, 10 * fScale);

                                if (WelveTraMapType != MapType.BEFORE_NOW_GOAL)
                                {
                                    bDrawLineState = false;
                                }

                                bGoalDraw = true;
                            }
                        }

                        // The final entry draws no outgoing segment but always gets a dot.
                        if(n == arrPoint.Length - 1)
                        {
                            bGoalDraw = true;
                            bDrawLineState = false;
                        }

                        if (bDrawLineState == true)
                        {
                            canvas.DrawPath(path, skPaintLine);
                        }

                        if (bGoalDraw == true)
                        {
                            bGoalDraw = false;
                            skPaintCircle.Style = SKPaintStyle.Fill;
                            canvas.DrawCircle(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y, fPositionCircleSize, skPaintCircle);
                        }
                    }
                    else if (arrPoint[n].Z == 2) // After
                    {
                        // The goal is drawn only for BEFORE_NOW_GOAL. The goal image is scaled to
                        // MARK_SIZE square, with its left edge a quarter mark left of the point
                        // and its bottom a tenth of a mark above it. Then comes a blue dot of 1.5
                        // × radius, ringed in white at the normal radius.
                        if (WelveTraMapType == MapType.BEFORE_NOW_GOAL)
                        {
                            string skImage = PATH_IMAGE_RESOURCES + "." + IMAGE_POINT_GOAL;
                            using (var imageStream = typeof(ImageResourceExtension).GetTypeInfo().Assembly.GetManifestResourceStream(skImage))
                            {
                                SKBitmap bitmap = new SKBitmap();
                                bitmap = SKBitmap.Decode(imageStream);
                                // Box resizing returns a new bitmap of MARK_SIZE square; that
                                // resized bitmap is the one drawn and then disposed.
                                SKImageInfo info = new SKImageInfo(MARK_SIZE, MARK_SIZE);
                                bitmap = bitmap.Resize(info, SKBitmapResizeMethod.Box);
                                if (bitmap != null)
                                {
                                    canvas.DrawBitmap(bitmap, new SKPoint(fLeft + arrPoint[n].X - (MARK_SIZE / 4f), fTop + arrPoint[n].Y - MARK_SIZE - (MARK_SIZE / 10f)));
                                    bitmap.Dispose();
                                    bitmap = null;
                                }
                            }

                            float fOutCircle = fPositionCircleSize + (fPositionCircleSize / 2);

                            skPaintCircle.Style = SKPaintStyle.Fill;
                            skPaintCircle.Color = SKColor.Parse("#03a9f4");
                            canvas.DrawCircle(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y, fOutCircle, skPaintCircle);

                            skPaintCircle.Style = SKPaintStyle.Stroke;
                            skPaintCircle.StrokeWidth = 2.5f * fScale;
                            skPaintCircle.Color = SKColors.White;
                            fOutCircle = fPositionCircleSize;
                            canvas.DrawCircle(fLeft + arrPoint[n].X, fTop + arrPoint[n].Y, fOutCircle, skPaintCircle);
                        }
                    }
                }

                // The challenge marker is drawn after every segment and dot, so it sits on top.
                // The image is centred on the point (MARK_SIZE / 2 uses integer division) with its
                // bottom a fifth of a mark above it, followed by a black dot with a white ring.
                if (nMarkIndex > -1)
                {
                    string skImage = PATH_IMAGE_RESOURCES + "." + IMAGE_POINT_CHALLENGE;
                    using (var imageStream = typeof(ImageResourceExtension).GetTypeInfo().Assembly.GetManifestResourceStream(skImage))
                    {
                        SKBitmap bitmap = new SKBitmap();
                        bitmap = SKBitmap.Decode(imageStream);
                        SKImageInfo info = new SKImageInfo(MARK_SIZE, MARK_SIZE);
                        bitmap = bitmap.Resize(info, SKBitmapResizeMethod.Box);
                        if (bitmap != null)
                        {
                            canvas.DrawBitmap(bitmap, new SKPoint(fLeft + arrPoint[nMarkIndex].X - (MARK_SIZE / 2), fTop + arrPoint[nMarkIndex].Y - MARK_SIZE - (MARK_SIZE / 5)));
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }

                    float fOutCircle = fPositionCircleSize + (fPositionCircleSize / 2);

                    skPaintCircle.Style = SKPaintStyle.Fill;
                    skPaintCircle.Color = SKColors.Black;
                    canvas.DrawCircle(fLeft + arrPoint[nMarkIndex].X, fTop + arrPoint[nMarkIndex].Y, fOutCircle, skPaintCircle);

                    skPaintCircle.Style = SKPaintStyle.Stroke;
                    skPaintCircle.StrokeWidth = 2.5f * fScale;
                    skPaintCircle.Color = SKColors.White;
                    fOutCircle = fPositionCircleSize;
                    canvas.DrawCircle(fLeft + arrPoint[nMarkIndex].X, fTop + arrPoint[nMarkIndex].Y, fOutCircle, skPaintCircle);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("DrawWelveTraMap Line/Point draw error: " + e.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Encodes the share-mode bitmap as PNG and returns the bytes. Outside share mode, or on
        /// any call after the first, ShareBitmap is null and the result is null.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] bitmapData = null;
            if (ShareBitmap != null)
            {
                SKEncodedImageFormat format = SKEncodedImageFormat.Png;
                int quality = 100;
                using (MemoryStream memStream = new MemoryStream())
                using (SKManagedWStream wstream = new SKManagedWStream(memStream))
                {
                    ShareBitmap.Encode(wstream, format, quality);
                    bitmapData = memStream.ToArray();
                }
                // Disposing here ties the bitmap's lifetime to this single export.
                ShareBitmap.Dispose();
                ShareBitmap = null;
            }
            return bitmapData;
        }
    }
}
