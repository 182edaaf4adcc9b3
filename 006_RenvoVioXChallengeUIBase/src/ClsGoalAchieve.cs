/*
 * Renders a goal-achievement card with SkiaSharp, either on screen through an SKCanvasView or, in
 * share mode, once into a square off-screen bitmap that CreateBitmap later encodes as PNG. The
 * constructor decodes the optional achievement image and turns each of the three optional graph
 * flag arrays into a show flag (AdjustLayout) and an embedded-resource name (SetLayoutValue), then
 * picks the mode. DrawGoalAchieve stacks content top to bottom with a running y position: logo,
 * width-filling achievement image, highlighted title, three image-and-label columns, then wrapped
 * comment text. Content is drawn only in share mode; the on-screen path just clears to white.
 */
using System;
using System.IO;
using System.Reflection;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsGoalAchieve : ContentView
    {
        /*-----------------------------------------
        *목표달성 이미지 생성
        ------------------------------------------*/
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        private const string IMAGE_WELVETRA_LOGO     = "imgWelveTraLogo.png";
        private const string IMAGE_ACHIEVE        = "ImgAchieve.png";
        private const string IMAGE_GRADE_1        = "imgAchieveGrade1.png";
        private const string IMAGE_GRADE_2        = "imgAchieveGrade2.png";
        private const string IMAGE_GRADE_3        = "imgAchieveGrade3.png";        
        private const string IMAGE_GRADE_4        = "imgAchieveGrade4.png";
        private const string IMAGE_GRADE_5        = "imgAchieveGrade5.png";
        private const string IMAGE_GRADE_ALPHABET_AP = "imgGradeAlphabetAP.png";
        private const string IMAGE_GRADE_ALPHABET_A  = "imgGradeAlphabetA.png";
        private const string IMAGE_GRADE_ALPHABET_AM = "imgGradeAlphabetAM.png";        
        private const string IMAGE_GRADE_ALPHABET_BP = "imgGradeAlphabetBP.png";
        private const string IMAGE_GRADE_ALPHABET_B  = "imgGradeAlphabetB.png";
        private const string IMAGE_GRADE_ALPHABET_BM = "imgGradeAlphabetBM.png";
        private const string IMAGE_GRADE_ALPHABET_CP = "imgGradeAlphabetCP.png";
        private const string IMAGE_GRADE_ALPHABET_C  = "imgGradeAlphabetC.png";
        private const string IMAGE_GRADE_ALPHABET_CM = "imgGradeAlphabetCM.png";
        private const string IMAGE_GRADE_ALPHABET_DP = "imgGradeAlphabetDP.png";
        private const string IMAGE_GRADE_ALPHABET_D  = "imgGradeAlphabetD.png";
        private const string IMAGE_GRADE_ALPHABET_DM = "imgGradeAlphabetDM.png";
        private const string IMAGE_GRADE_ALPHABET_F= "imgGradeAlphabetF.png";
        private SKCanvasView canvasView;
        /// <summary>
        /// True when the card is rendered once into ShareBitmap in the constructor instead of being
        /// painted by a canvas view.
        /// </summary>
        private bool m_bShare = false;
        /// <summary>
        /// Side length in pixels of the square share bitmap; it also scales the font sizes, the
        /// column centres and the comment wrap width.
        /// </summary>
        private int m_nSize = 0;
        /// <summary>
        /// Optional decoded achievement image; in share mode it is replaced by a copy resized to
        /// the full canvas width when drawn.
        /// </summary>
        private SKBitmap AchieveBitmap;
        /// <summary>
        /// Labels of the three columns, read by index 0, 1 and 2 in share mode; the first character
        /// of entry 0 also sets the line height of the wrapped comment text, so share mode needs at
        /// least three entries and a non-empty first one.
        /// </summary>
        private string[] m_strArrTitle;
        public string TITLE { get; set; }
        public string ACHIEVE_MEMT { get; set; }
        public int WIDTH { get; set; }

        /// <summary>
        /// Whether the left, centre and right column images are drawn; each comes from AdjustLayout
        /// on its graph flag array.
        /// </summary>
        private bool m_bAchieveGraph = false;
        private bool m_bAchieveGraph2 = false;
        private bool m_bAchieveGraph3 = false;        
        /// <summary>
        /// Manifest resource names for the three column images; an empty string means no image for
        /// that column.
        /// </summary>
        private string m_strImageSMM = "";
        private string m_strImageTotal = "";
        private string m_strImageBFM = "";
        /// <summary>
        /// Off-screen m_nSize by m_nSize target used only in share mode; CreateBitmap encodes and
        /// releases it.
        /// </summary>
        private SKBitmap ShareBitmap;

        /// <summary>
        /// Each bArrAchieveGraph array is read as [showImage, isEmpty, isGrade]; strValue and
        /// nGrade supply, by the same index 0..2, the letter grade and numeric grade of each
        /// column.
        /// </summary>
        public ClsGoalAchieve(byte[] byteArrAchieve = null, string strTitle ="", string strMent ="", bool bShare = false, int nSize = 720, 
                              string[] strArrTitle = null, bool[] bArrAchieveGraph = null, bool[] bArrAchieveGraph2 = null, 
                              bool[] bArrAchieveGraph3 = null, string[] strValue = null, int[]nGrade = null)
        {
            m_bShare = bShare;
            m_nSize = nSize;
            TITLE = strTitle;
            ACHIEVE_MEMT = strMent;
            m_strArrTitle = strArrTitle;
            AchieveBitmap = null;

            
            // Decode failures are only logged; SKBitmap.Decode yields null for data it cannot
            // read, and the draw code skips a null image.
            if (byteArrAchieve != null)
            {
                try
                {
                    AchieveBitmap = new SKBitmap();
                    Stream MyStream = new MemoryStream(byteArrAchieve);
                    MyStream.Seek(0, System.IO.SeekOrigin.Begin);
                    using (SKManagedStream managedStream = new SKManagedStream(MyStream))
                    {
                        managedStream.Seek(0);
                        AchieveBitmap = SKBitmap.Decode(managedStream);
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }

            // Index errors in strValue or nGrade are caught inside the try below, leaving that
            // column's resource name empty while its show flag may still be true; the draw code
            // needs both before drawing the image.
            if (bArrAchieveGraph != null)
            {
                m_bAchieveGraph = AdjustLayout(bArrAchieveGraph[0], bArrAchieveGraph[1], bArrAchieveGraph[2]);
                if (m_bAchieveGraph)
                {
                    try
                    {
                        m_strImageSMM = SetLayoutValue(strValue[0], bArrAchieveGraph[0], nGrade[0], bArrAchieveGraph[1], bArrAchieveGraph[2]);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: " + ex.ToString());
                    }
                }
            }

            if (bArrAchieveGraph2 != null)
            {
                m_bAchieveGraph2 = AdjustLayout(bArrAchieveGraph2[0], bArrAchieveGraph2[1], bArrAchieveGraph2[2]);
                if (m_bAchieveGraph2)
                {
                    try
                    {
                        m_strImageTotal = SetLayoutValue(strValue[1], bArrAchieveGraph2[0], nGrade[1], bArrAchieveGraph2[1], bArrAchieveGraph2[2]);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: " + ex.ToString());
                    }
                }
            }

            if (bArrAchieveGraph3 != null)
            {
                m_bAchieveGraph3 = AdjustLayout(bArrAchieveGraph3[0], bArrAchieveGraph3[1], bArrAchieveGraph3[2]);
                if (m_bAchieveGraph3)
                {
                    try
                    {
                        m_strImageBFM = SetLayoutValue(strValue[2], bArrAchieveGraph3[0], nGrade[2], bArrAchieveGraph3[1], bArrAchieveGraph3[2]);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: " + ex.ToString());
                    }
                }
            }

            // Share mode draws immediately into the bitmap, so all fields must be set before this
            // point; the canvas view path instead draws on every PaintSurface event.
            if (m_bShare)
            {
                ShareBitmap = new SKBitmap(m_nSize, m_nSize);
                // Null arguments are fine here because share mode never reads args.
                DrawGoalAchieve(null, null);
            }
            else
            {
                // In this mode the canvas view becomes the ContentView's content and paints at
                // whatever pixel size the layout gives it.
                canvasView = new SKCanvasView();
                canvasView.PaintSurface += OnCanvasViewPaintSurface;
                Content = canvasView;
            }
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            DrawGoalAchieve(sender, args);
        }

        /// <summary>
        /// Chooses the target canvas and its size from the mode, clears it to white, then in share
        /// mode draws every element in a fixed top-to-bottom order, advancing nY after each block.
        /// </summary>
        private void DrawGoalAchieve(object sender, SKPaintSurfaceEventArgs args)
        {
            SKCanvas canvas;
            float nNWidth = 0;
            float nHeight = 0;

            if (m_bShare)
            {
                /*--------------
                *이미지 생성
                ----------------*/
                canvas = new SKCanvas(ShareBitmap);                
                nNWidth = m_nSize;
                nHeight = m_nSize;
            }
            else
            {
                /*--------------
                *Layout 그림
                ----------------*/
                SKImageInfo info = args.Info;
                canvas = args.Surface.Canvas;
                nNWidth = info.Width;
                nHeight = info.Height;
            }
            
            
            // A zero size, such as nSize 0 in share mode or a not-yet-laid-out view, returns
            // without drawing.
            if (nNWidth == 0 || nHeight == 0)
            {
                Console.WriteLine("Cansvas size error width:{0}, Height:{1}", nNWidth, nHeight);
                return;
            }

            canvas.Clear();
            // Src blend mode replaces every pixel, alpha included, with opaque white.
            canvas.DrawColor(SKColors.White, SKBlendMode.Src);

            
            if (m_bShare)
            {
                // Content starts 70 pixels from the top; the logo is centred horizontally and the
                // next block starts 35 pixels below it.
                float nY = 70;
                string strTitleImage = PATH_IMAGE_RESOURCES + "." + IMAGE_WELVETRA_LOGO;
                using (Stream stream = typeof(RenvoVio.X.Base.Resource.ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(strTitleImage))
                {
                    SKBitmap LogoBitmap = new SKBitmap();
                    LogoBitmap = SKBitmap.Decode(stream);
                    if (LogoBitmap != null)
                    {
                        canvas.DrawBitmap(LogoBitmap, new SKPoint(m_nSize / 2 - LogoBitmap.Width / 2, nY));
                        nY += LogoBitmap.Height + 35;
                        LogoBitmap.Dispose();
                        LogoBitmap = null;
                    }
                }

                if (AchieveBitmap != null)
                {
                    // Ratio of image width to canvas width; dividing both image dimensions by it
                    // makes the image exactly canvas-wide at the same aspect. Example: a 360x200
                    // image on a 720 canvas gives 0.5, so it becomes 720x400.
                    float nOriginalLogoWidth = (float)AchieveBitmap.Width / (float)nNWidth;
                    try
                    {
                        SKImageInfo skSize = new SKImageInfo(Convert.ToInt32(AchieveBitmap.Width / nOriginalLogoWidth), Convert.ToInt32(AchieveBitmap.Height / nOriginalLogoWidth));
                        // The field keeps the resized copy, so the nY advance after the title uses
                        // the scaled height.
                        AchieveBitmap = AchieveBitmap.Resize(skSize, SKBitmapResizeMethod.Triangle);
                        canvas.DrawBitmap(AchieveBitmap, new SKPoint(m_nSize / 2 - AchieveBitmap.Width / 2, nY));                        
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: " + ex.ToString());
                    }                    
                }

                // The title baseline is the same nY as the top of the achievement image, so the
                // title and its highlight sit just above the image, which is drawn before them.
                string strTitle = TITLE;
                SKPaint FontTitle = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#000000"),
                    TextSize = m_nSize / 24,
                    IsAntialias = true,
                    FakeBoldText = true
                };

                if (!string.IsNullOrEmpty(strTitle))
                {
                    float nX = 0;
                    float nStrWidth = 0;
                    SKPaint paint_smallRect;
                    // First pass estimates half the title width: each character adds its measured
                    // MidX, roughly half its glyph width, and a whitespace character is measured
                    // as "S" and adds half that. The second pass advances by twice the same
                    // amounts, so both passes agree.
                    for (int i = 0; i < strTitle.Length; i++)
                    {
                        bool bEmpty = false;
                        string strWord = strTitle[i].ToString();
                        if (string.IsNullOrEmpty(strWord.Trim()))
                        {
                            strWord = "S";
                            bEmpty = true;
                        }
                        FontTitle.Typeface = SKFontManager.Default.MatchCharacter(strWord[0]);
                        SKRect szTitle = new SKRect();
                        // Each '1' is measured as '0', so the digit 1 takes the same advance as 0.
                        string strFontTemp = strWord.Replace('1', '0');
                        FontTitle.MeasureText(strFontTemp, ref szTitle);
                        if (bEmpty)
                        {
                            nStrWidth += szTitle.MidX / 2;
                        }
                        else
                        {
                            nStrWidth += szTitle.MidX;
                        }
                        
                    }//for (int i = 0; i < strTitle.Length; i++)

                    // Since nStrWidth is about half the laid-out width, subtracting it from the
                    // centre gives the left start that centres the title.
                    nX = m_nSize / 2f - nStrWidth;
                    FontTitle.Typeface = SKFontManager.Default.MatchCharacter(strTitle[0]);

                    SKRect size = new SKRect();
                    FontTitle.MeasureText(strTitle, ref size);

                    SKRect sizeRect = size;
                    // The measured bounds give the vertical extent above the baseline; the right
                    // edge is replaced with the estimated full width plus 2, then the rect is
                    // moved to start 1 pixel left of nX at baseline nY.
                    sizeRect.Right = nStrWidth * 2 + 2;
                    sizeRect.Offset(nX - 1, nY);


                    paint_smallRect = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        StrokeWidth = m_nSize / 360,
                        TextSize = m_nSize / 24,
                        Color = SKColor.Parse("#F8FF7A"),
                        IsAntialias = true,
                        FakeBoldText = true
                    };
                    // The yellow highlight is drawn before the glyphs so the text lies on top of
                    // it.
                    canvas.DrawRect(sizeRect, paint_smallRect);

                    for (int i = 0; i < strTitle.Length; i++)
                    {
                        bool bEmpty = false;
                        string strWord = strTitle[i].ToString();
                        if (string.IsNullOrEmpty(strWord.Trim()))
                        {
                            strWord = "S";
                            bEmpty = true;
                        }
                        FontTitle.Typeface = SKFontManager.Default.MatchCharacter(strWord[0]);                        
                        SKRect szTitle = new SKRect();
                        string strFontTemp = strWord.Replace('1', '0');
                        FontTitle.MeasureText(strFontTemp, ref szTitle);
                        // The original character is drawn, not the "S" or '0' substitute; adding
                        // szTitle.Left aligns the glyph's ink with the pen position.
                        canvas.DrawText(strTitle[i].ToString(), nX + szTitle.Left, nY, FontTitle);

                        if (bEmpty)
                        {
                            nX += szTitle.MidX;
                        }
                        else
                        {
                            nX += szTitle.MidX * 2;
                        }
                        
                    }//for (int i = 0; i < strTitle.Length; i++)

                    paint_smallRect.Dispose();
                    paint_smallRect = null;
                }

                // Moves nY below the achievement image; the column images are then placed upward
                // from this line with fixed pixel offsets.
                if (AchieveBitmap != null)
                {
                    nY += AchieveBitmap.Height;
                }

                // Column image sizes from m_nSize. For 720: (684 - 32) / 3.85 = 169.35 wide, times
                // 1.85 = 313.3 high; both are then scaled by 50/150, giving about 56.4 and 104.4.
                float nSMMIMAGESizeWidth = (float)(m_nSize * 0.95f - 32.0f) / 3.85f;
                float nSMMIMAGESizeHeight = (float)nSMMIMAGESizeWidth * 1.85f;
                nSMMIMAGESizeWidth = nSMMIMAGESizeWidth / 150.0f * 50.0f;
                nSMMIMAGESizeHeight = nSMMIMAGESizeHeight / 150.0f * 50.0f;

                /*------------------
                * 근육, 단백질, 체지방 표시 
                ------------------*/
                if (m_bAchieveGraph && !string.IsNullOrEmpty(m_strImageSMM))
                {
                    using (Stream stream = typeof(RenvoVio.X.Base.Resource.ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(m_strImageSMM))
                    {
                        SKBitmap bitmap = new SKBitmap();
                        bitmap = SKBitmap.Decode(stream);
                        // The left image is square with the reduced width, 56x56 for a 720 canvas
                        // after Convert.ToInt16 rounds.
                        SKImageInfo skSize = new SKImageInfo(Convert.ToInt16(nSMMIMAGESizeWidth), Convert.ToInt16(nSMMIMAGESizeWidth));
                        bitmap = bitmap?.Resize(skSize, SKBitmapResizeMethod.Triangle);
                        if (bitmap != null)
                        {
                            // Columns are centred at m_nSize/6, m_nSize/2 and m_nSize/6*5 (integer
                            // division: 120, 360 and 600 for 720); side images start 110 pixels
                            // above the label line.
                            canvas.DrawBitmap(bitmap, new SKPoint(m_nSize / 6 - bitmap.Width / 2, nY - 110));
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }
                }
                
                string strText = m_strArrTitle[0];                
                SKPaint FontTitle2 = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#757575"),
                    TextSize = m_nSize / 30,
                    IsAntialias = true,
                    FakeBoldText = true                 
                };

                if (!string.IsNullOrEmpty(strText))
                {
                    FontTitle2.Typeface = SKFontManager.Default.MatchCharacter(strText[0]);
                    SKRect callout = new SKRect();
                    FontTitle2.MeasureText(strText, ref callout);
                    // Subtracting the measured MidX centres the label on the column's centre; the
                    // baseline is 5 pixels below nY.
                    float nTextX = m_nSize / 6 - callout.MidX;
                    canvas.DrawText(strText, nTextX, nY + 5 , FontTitle2);
                }

                if (m_bAchieveGraph2 && !string.IsNullOrEmpty(m_strImageTotal))
                {
                    using (Stream stream = typeof(RenvoVio.X.Base.Resource.ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(m_strImageTotal))
                    {
                        SKBitmap bitmap = new SKBitmap();
                        bitmap = SKBitmap.Decode(stream);
                        // The centre image uses the reduced height as its width and that divided
                        // by 1.58 as its height, 104x66 for a 720 canvas, and starts 185 pixels
                        // above the label line.
                        SKImageInfo skSize = new SKImageInfo(Convert.ToInt16(nSMMIMAGESizeHeight), Convert.ToInt16(nSMMIMAGESizeHeight / 1.58f));
                        bitmap = bitmap?.Resize(skSize, SKBitmapResizeMethod.Triangle);
                        if (bitmap != null)
                        {
                            canvas.DrawBitmap(bitmap, new SKPoint(m_nSize / 2 - bitmap.Width / 2, nY - 185));
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }
                }
                strText = m_strArrTitle[1];
                FontTitle2 = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#757575"),
                    TextSize = m_nSize / 30,
                    IsAntialias = true,
                    FakeBoldText = true
                };
                if (!string.IsNullOrEmpty(strText))
                {
                    FontTitle2.Typeface = SKFontManager.Default.MatchCharacter(strText[0]);
                    SKRect callout = new SKRect();
                    FontTitle2.MeasureText(strText, ref callout);
                    float nTextX = m_nSize / 2 - callout.MidX;
                    canvas.DrawText(strText, nTextX, nY + 5, FontTitle2);
                }

                if (m_bAchieveGraph3 && !string.IsNullOrEmpty(m_strImageBFM))
                {
                    using (Stream stream = typeof(RenvoVio.X.Base.Resource.ImageFileExtension).GetTypeInfo().Assembly.GetManifestResourceStream(m_strImageBFM))
                    {
                        SKBitmap bitmap = new SKBitmap();
                        bitmap = SKBitmap.Decode(stream);
                        SKImageInfo skSize = new SKImageInfo(Convert.ToInt16(nSMMIMAGESizeWidth), Convert.ToInt16(nSMMIMAGESizeWidth));
                        bitmap = bitmap?.Resize(skSize, SKBitmapResizeMethod.Triangle);
                        if (bitmap != null)
                        {
                            canvas.DrawBitmap(bitmap, new SKPoint(m_nSize / 6 * 5 - bitmap.Width / 2, nY - 110));
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }
                }
                strText = m_strArrTitle[2];
                FontTitle2 = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#757575"),
                    TextSize = m_nSize / 30,
                    IsAntialias = true,
                    FakeBoldText = true
                };
                if (!string.IsNullOrEmpty(strText))
                {
                    FontTitle2.Typeface = SKFontManager.Default.MatchCharacter(strText[0]);
                    SKRect callout = new SKRect();
                    FontTitle2.MeasureText(strText, ref callout);
                    float nTextX = m_nSize / 6 * 5 - callout.MidX;
                    canvas.DrawText(strText, nTextX, nY + 5, FontTitle2);
                }

                // Leaves a 70-pixel gap between the column labels and the comment text.
                nY += 70;

                strTitle = ACHIEVE_MEMT;
                FontTitle = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = SKColor.Parse("#A7A7A7"),
                    TextSize = m_nSize / 35,
                    IsAntialias = true,
                    FakeBoldText = false
                };

                if (!string.IsNullOrEmpty(strTitle))
                {
                    // Comment text wraps within 89 percent of the canvas width, starting at the
                    // centre minus half of that: for 720 a limit of 640.8 starting at x 39.6.
                    float nNewWidth = (float)m_nSize * (float)0.89;
                    float nX = 0;

                    float nHalfWidth = nNewWidth / 2;
                    nX = m_nSize / 2f - nHalfWidth;

                    float nMaxWidth = 0;
                    for (int i = 0; i < strTitle.Length; i++)
                    {
                        bool bEmpty = false;
                        string strWord = strTitle[i].ToString();
                        if (string.IsNullOrEmpty(strWord.Trim()))
                        {
                            strWord = "S";
                            bEmpty = true;
                        }
                        FontTitle.Typeface = SKFontManager.Default.MatchCharacter(strWord[0]);
                        SKRect szTitle = new SKRect();
                        string strFontTemp = strWord.Replace('1', '0');
                        FontTitle.MeasureText(strFontTemp, ref szTitle);

                        // A line break moves down only when the current line already has content,
                        // so repeated or leading line breaks add no blank lines.
                        if (strTitle[i].ToString() == "\n")
                        {
                            if (nMaxWidth != 0)
                            {
                                nMaxWidth = 0;
                                szTitle = new SKRect();
                                // Line height is the measured height of the first character of the
                                // first column label plus 2 pixels.
                                FontTitle.Typeface = SKFontManager.Default.MatchCharacter(m_strArrTitle[0][0]);
                                FontTitle.MeasureText(m_strArrTitle[0][0].ToString(), ref szTitle);
                                nY += szTitle.Height + 2;
                            }
                        }
                        else
                        {
                            // The character is drawn before the width check, so the character that
                            // crosses the limit stays on the current line and a line can end
                            // slightly past the wrap width.
                            canvas.DrawText(strTitle[i].ToString(), nX + nMaxWidth + szTitle.Left, nY, FontTitle);

                            if (bEmpty)
                            {
                                // Whitespace advances the pen only when the line already has
                                // content, which drops leading spaces on a wrapped line.
                                if (nMaxWidth > 0)
                                {
                                    nMaxWidth += szTitle.MidX;
                                }
                            }
                            else
                            {
                                nMaxWidth += szTitle.MidX * 2;
                            }
                            
                            if (nMaxWidth > nNewWidth)
                            {
                                nMaxWidth = 0;
                                szTitle = new SKRect();
                                FontTitle.Typeface = SKFontManager.Default.MatchCharacter(m_strArrTitle[0][0]);
                                FontTitle.MeasureText(m_strArrTitle[0][0].ToString(), ref szTitle);
                                nY += szTitle.Height + 2;                                 
                            }
                        }
                    }
                }

                FontTitle.Dispose();
                FontTitle = null;
                FontTitle2.Dispose();
                FontTitle2 = null;
            }
            
        }

        /// <summary>
        /// 그래프 이미지를 보여줘야 하는지 값 있으면 True
        /// </summary>        
        private bool AdjustLayout(bool showImage, bool isEmpty, bool isGrade)
        {
            // The result equals showImage or isGrade; isEmpty never changes it, because both
            // branches reached after those two are false set false.
            bool bResult = false;
            if (showImage)
            {
                bResult = true;            
            }
            else if (isGrade)
                bResult = true;
            else if (isEmpty)
            {
                bResult = false;                
            }
            else if (!isGrade)
            {
                bResult = false;                
            }

            return bResult;
        }

        /// <summary>
        /// Returns the manifest resource name of a column image, or an empty string. With showImage
        /// or isgrade set, grades 1 to 5 with an empty value give the numeric grade image, any
        /// other value except "-" gives a letter image from SetGradeImage, and "-" gives nothing;
        /// other grades give only letter images. Example: grade 3 and value "" give the
        /// imgAchieveGrade3.png resource; grade 3 and "BP" give imgGradeAlphabetBP.png. isEmpty is
        /// not read.
        /// </summary>
        private string SetLayoutValue(string value, bool showImage, int grade, bool isEmpty, bool isgrade)
        {
            string strResult = "";
            string strPath = PATH_IMAGE_RESOURCES;
            string strImage = IMAGE_GRADE_1;

            switch (grade)
            {
                case 1:
                    if (showImage || isgrade)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            strImage = IMAGE_GRADE_1;
                            strResult = strPath + "." + strImage;
                        }
                        else
                        {
                            if (value != "-")
                            {
                                strResult = SetGradeImage(value);
                            }
                        }
                    }
                    break;
                case 2:
                    if (showImage || isgrade)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            strImage = IMAGE_GRADE_2;
                            strResult = strPath + "." + strImage;
                        }
                        else
                        {
                            if (value != "-")
                            {
                                strResult = SetGradeImage(value);
                            }
                        }
                    }
                    break;
                case 3:
                    if (showImage || isgrade)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            strImage = IMAGE_GRADE_3;
                            strResult = strPath + "." + strImage;
                        }
                        else
                        {
                            if (value != "-")
                            {
                                strResult = SetGradeImage(value);
                            }
                        }
                    }
                    break;
                case 4:
                    if (showImage || isgrade)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            strImage = IMAGE_GRADE_4;
                            strResult = strPath + "." + strImage;
                        }
                        else
                        {
                            if (value != "-")
                            {
                                strResult = SetGradeImage(value);
                            }
                        }
                    }
                    break;
                case 5:
                    if (showImage || isgrade)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            strImage = IMAGE_GRADE_5;
                            strResult = strPath + "." + strImage;
                        }
                        else
                        {
                            if (value != "-")
                            {
                                strResult = SetGradeImage(value);
                            }
                        }
                    }
                    break;
                default:
                    if (showImage || isgrade)
                    {
                        if (!string.IsNullOrEmpty(value) && value != "-")
                        {
                            strResult = SetGradeImage(value);
                        }
                    }
                    break;
            }
            return strResult;
        }

        /// <summary>
        /// Maps the thirteen letter codes (A, B, C, D with P and M variants, and F) to their
        /// resource names; any other value, including lower case, returns an empty string.
        /// </summary>
        private string SetGradeImage(string value)
        {
            string strResult = "";
            string strPath = PATH_IMAGE_RESOURCES;
            string strImage = "";
            switch (value)
            {
                case "AP":
                    strImage = IMAGE_GRADE_ALPHABET_AP;
                    strResult = strPath + "." + strImage;
                    break;
                case "A":
                    strImage = IMAGE_GRADE_ALPHABET_A;
                    strResult = strPath + "." + strImage;
                    break;
                case "AM":
                    strImage = IMAGE_GRADE_ALPHABET_AM;
                    strResult = strPath + "." + strImage;
                    break;
                case "BP":
                    strImage = IMAGE_GRADE_ALPHABET_BP;
                    strResult = strPath + "." + strImage;
                    break;
                case "B":
                    strImage = IMAGE_GRADE_ALPHABET_B;
                    strResult = strPath + "." + strImage;
                    break;
                case "BM":
                    strImage = IMAGE_GRADE_ALPHABET_BM;
                    strResult = strPath + "." + strImage;
                    break;
                case "CP":
                    strImage = IMAGE_GRADE_ALPHABET_CP;
                    strResult = strPath + "." + strImage;
                    break;
                case "C":
                    strImage = IMAGE_GRADE_ALPHABET_C;
                    strResult = strPath + "." + strImage;
                    break;
                case "CM":
                    strImage = IMAGE_GRADE_ALPHABET_CM;
                    strResult = strPath + "." + strImage;
                    break;
                case "DP":
                    strImage = IMAGE_GRADE_ALPHABET_DP;
                    strResult = strPath + "." + strImage;
                    break;
                case "D":
                    strImage = IMAGE_GRADE_ALPHABET_D;
                    strResult = strPath + "." + strImage;
                    break;
                case "DM":
                    strImage = IMAGE_GRADE_ALPHABET_DM;
                    strResult = strPath + "." + strImage;
                    break;
                case "F":
                    strImage = IMAGE_GRADE_ALPHABET_F;
                    strResult = strPath + "." + strImage;
                    break;
            }
            return strResult;
        }

        /// <summary>
        /// Encodes the share bitmap as PNG (quality is not used by lossless PNG) and then disposes
        /// it, so only the first call after a share-mode constructor returns bytes; later calls, or
        /// any call in on-screen mode, return null.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] result = null;

            if (ShareBitmap != null)
            {
                // encode the image as PNG and return its bytes
                SKEncodedImageFormat format = SKEncodedImageFormat.Png;
                int quality = 100;

                using (var memStream = new MemoryStream())
                using (var wstream = new SKManagedWStream(memStream))
                {
                    ShareBitmap.Encode(wstream, format, quality);
                    // The managed write stream forwards to memStream, so its bytes are read inside
                    // the using block after encoding.
                    result = memStream.ToArray();
                }          
                
                ShareBitmap.Dispose();
                ShareBitmap = null;
            }

            return result;
        }

    }
}
