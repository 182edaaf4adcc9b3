/*
 * Draws a pace chart on a SkiaSharp canvas with three series from PaceData lists: goal points, a
 * dashed prediction line and a solid history line, each placed by its date string on x and its
 * numeric value string on y. The constructor only stores the lists, the value range and the
 * localized legend texts, and hooks CanvasView_PaintSurface. That handler redraws everything on
 * each paint: axes, title and legend, then points for all three lists, dashed guide lines,
 * start/recent/end labels, markers and lines, value labels on the y axis with overlap correction,
 * and the change texts. ConvertDateFormat and parseDoubleFormat turn raw strings into parseable or
 * displayable forms, and Dispose clears the stored lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// The lists are stored by reference, not copied, so the caller's own list objects are what
    /// gets drawn and what Dispose later empties.
    /// </summary>
    public class PaceGraph : ContentView, IDisposable
    {
        string Title;
        string Unit;
        /// <summary>
        /// Goal points set the x scale: the first and last goal dates span the inner plot width,
        /// and history and prediction dates are placed against that same span.
        /// </summary>
        List<PaceData> m_listGoalData;          // 목표 데이터
        List<PaceData> m_listPredictionData;    // 예측 데이터
        List<PaceData> m_listHistoryData;       // 기록 데이터

        /// <summary>
        /// max and min bound the data values, and rangeValue is the value span of the whole inner
        /// plot height; rangeValue - (max - min) is split evenly as padding above and below the
        /// data band.
        /// </summary>
        float max;
        float min;
        float rangeValue;

        string m_strTextProjection;             // 12. 예측치
        string m_strTextReal;                   // 13. 실제
        string m_strTextGoal;                   // 14. 목표

        string m_strTextStart;                  // 15. 시작
        string m_strTextRecent;                 // 16. 최근
        string m_strTextEnd;                    // 17. 종료

        bool m_bIsCompleteChallenge;
        /// <summary>
        /// When above zero, the marker radius, title gap and font sizes are derived from this and
        /// the canvas height instead of fixed pixel values.
        /// </summary>
        float m_fXDpi;  // 그래프 비율을 위한 값
        /// <summary>
        /// Decides the sign shown for a zero change: "-" when set, "+" otherwise.
        /// </summary>
        bool m_bIsBFM;
        public PaceGraph(string strTitle, string strUnit, float fRangeValue, float fMax, float fMin, List<PaceData> listGoalData
            , List<PaceData> listPredictionData, List<PaceData> listHistoryData, float fXdpi, bool bIsBFM)
        {
            // Any exception here is swallowed, leaving the view without content.
            try
            {
                m_strTextProjection = AppResources.challenge_welvetra_goal_achievement_1;
                m_strTextReal = AppResources.challenge_welvetra_goal_achievement_2;
                m_strTextGoal = AppResources.challenge_welvetra_goal_achievement_3;
                m_strTextStart = AppResources.challenge_welvetra_goal_achievement_4;
                m_strTextRecent = AppResources.challenge_welvetra_goal_achievement_5;
                m_strTextEnd = AppResources.challenge_welvetra_goal_achievement_6;
                Title = strTitle;
                Unit = strUnit;
                m_listGoalData = listGoalData;
                m_listPredictionData = listPredictionData;
                m_listHistoryData = listHistoryData;
                max = fMax;
                min = fMin;
                rangeValue = fRangeValue;
                m_bIsBFM = bIsBFM;
                var canvasView = new SKCanvasView();

                // Painting is driven entirely by this handler; the view keeps no drawn state, so
                // every repaint recomputes all points from the stored lists.
                canvasView.PaintSurface += CanvasView_PaintSurface;

                m_fXDpi = fXdpi;
                Content = canvasView;

                // Fixed height request; width comes from the layout, and all drawing coordinates
                // scale with the surface size in pixels reported on each paint.
                Content.HeightRequest = 263;
                // Only drops the local reference; Content still holds the canvas and its handler.
                canvasView = null;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Draws one frame. Any exception inside the outer try ends drawing at that point, leaving
        /// whatever was already on the canvas; the inner try blocks around the change texts skip
        /// only those texts.
        /// </summary>
        void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {

            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            // Shared by the axes, guide lines and data lines; its style, colour, width and dash
            // are reset before each use.
            SKPaint paint = new SKPaint
            {
                IsAntialias = true,
            };


            try
            {
                // historyColor is used for goal markers, the goal legend marker, the end label and
                // the goal change text; the history line itself is black.
                SKColor historyColor = Color.FromRgb(3, 169, 244).ToSKColor();

                SKColor leftColor = Color.FromRgb(151, 151, 151).ToSKColor();
                SKColor axisColor = Color.FromRgb(199, 199, 199).ToSKColor();

                // x1,y1 is the plot's top-left origin and x2,y2 are its width and height, not a
                // second corner: with a 1000x600 surface, x1=91, y1=40.2, x2=908, y2=483.6, so the
                // x axis runs at y1+y2=523.8 from x 91 to 999.
                float x1 = info.Width * 0.091f;
                float y1 = info.Height * 0.067f;

                float x2 = info.Width * 0.908f;
                float y2 = info.Height * 0.806f;

                // d1 is the gap between the title baseline and the plot top, d2 the radius of
                // every marker circle.
                float d1 = 15, d2 = 6;

                float fontSize1 = 30;
                float fontSize2 = 35;

                float axisWidth = 4;

                // Axes and guide lines are drawn half as thick on iOS.
                if (Device.RuntimePlatform == "iOS")
                {
                    axisWidth = 2;
                }

                // for devices with different DPI ( tested on android )
                if (m_fXDpi > 0)
                {
                    // Example: a dpi of 403.5 with y1 40.2 gives d1=15, fontSize1≈27.9,
                    // fontSize2≈32.4 and d2=6.7.
                    d1 = m_fXDpi / 26.9f;
                    fontSize1 = y1 / 1.44f;
                    fontSize2 = fontSize1 * 1.16f;
                    d2 = y1 / 6;
                }

                // Clearing and then filling white with Src replaces the previous frame completely.
                canvas.Clear();
                canvas.DrawColor(SKColors.White, SKBlendMode.Src);

                paint.Color = Color.FromRgb(199, 199, 199).ToSKColor();
                paint.Style = SKPaintStyle.Fill;
                paint.StrokeWidth = axisWidth;

                // index becomes the position in the goal list whose date string equals the last
                // history date, or stays -1 when none matches or history is empty; it later
                // decides whether the history change text goes above or below its point.
                int index = -1;
                try
                {
                    if (m_listHistoryData.Count > 0)
                    {
                        for (int i = 0; i < m_listGoalData.Count; i++)
                        {
                            if (m_listGoalData[i].Date == m_listHistoryData[m_listHistoryData.Count - 1].Date)
                            {
                                index = i;
                                break;
                            };
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }


                // 라인 그리기 
                canvas.DrawLine(x1, y1, x1, y1 + y2, paint);
                // Draws the y axis down the left edge and the x axis along the bottom of the plot
                // area.
                canvas.DrawLine(x1, y1 + y2, x1 + x2, y1 + y2, paint);

                // title text
                var fontMeasure = new SKRect();
                float measureWidth = 0;
                // The typeface is matched to the title's first character so a font containing that
                // script is picked; the unit in parentheses is drawn right after, at the measured
                // title width, with the default typeface.
                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    TextSize = fontSize1,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.StrokeAndFill,
                    Color = leftColor,
                    TextAlign = SKTextAlign.Left,
                    Typeface = SKFontManager.Default.MatchCharacter(Title[0])
                })
                {

                    measureWidth = textMeasurePaint.MeasureText(Title, ref fontMeasure);
                    canvas.DrawText(Title, 0, y1 - d1, textMeasurePaint);
                };
                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    TextSize = fontSize1,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.StrokeAndFill,
                    Color = leftColor,
                    TextAlign = SKTextAlign.Left,
                })
                {

                    canvas.DrawText("(" + Unit + ")", 0 + measureWidth, y1 - d1, textMeasurePaint);
                };
                // '~로' , '~에서' 항상 정상 출력 위해 Typeface 변경

                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    TextSize = fontSize1,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.StrokeAndFill,
                    Color = leftColor,
                    TextAlign = SKTextAlign.Right,
                    Typeface = SKFontManager.Default.MatchCharacter(m_strTextProjection[0])
                })
                {
                    // Legend texts are right-aligned from the plot's right edge and step leftwards
                    // by each text's width plus 11.1% of the surface width; the prediction entry
                    // appears only when prediction data exists, which shifts the other two left.
                    float legendOffset = info.Width * 0.111f;
                    float prevX = x1 + x2;
                    if (m_listPredictionData != null && m_listPredictionData.Count > 0)
                    {
                        canvas.DrawText(m_strTextProjection, prevX, y1 - d1, textMeasurePaint);
                        measureWidth = textMeasurePaint.MeasureText(m_strTextProjection, ref fontMeasure);
                        prevX -= (measureWidth + legendOffset);
                    }

                    canvas.DrawText(m_strTextReal, prevX, y1 - d1, textMeasurePaint);
                    measureWidth = textMeasurePaint.MeasureText(m_strTextReal, ref fontMeasure);
                    prevX -= (measureWidth + legendOffset);

                    canvas.DrawText(m_strTextGoal, prevX, y1 - d1, textMeasurePaint);
                    measureWidth = textMeasurePaint.MeasureText(m_strTextReal, ref fontMeasure);

                    //Legend Circle Marker
                    textMeasurePaint.Color = Color.Black.ToSKColor();
                    textMeasurePaint.Style = SKPaintStyle.Stroke;
                    textMeasurePaint.StrokeWidth = axisWidth;

                    // Marker circles sit left of the legend texts at height y1 - d1 - d2 - 5, in
                    // the same order: hollow black for prediction, filled black for real values,
                    // hollow blue for goal, matching how the plotted points are styled below.
                    prevX = x1 + x2 - measureWidth - d2 - 10;
                    if (m_listPredictionData != null && m_listPredictionData.Count > 0)
                    {
                        measureWidth = textMeasurePaint.MeasureText(m_strTextProjection, ref fontMeasure);
                        canvas.DrawCircle(prevX, y1 - d1 - d2 - 5, d2, textMeasurePaint);
                        prevX -= (measureWidth + legendOffset);
                    }


                    textMeasurePaint.Style = SKPaintStyle.StrokeAndFill;
                    measureWidth = textMeasurePaint.MeasureText(m_strTextProjection, ref fontMeasure);
                    canvas.DrawCircle(prevX, y1 - d1 - d2 - 5, d2, textMeasurePaint);

                    textMeasurePaint.Color = historyColor;
                    textMeasurePaint.Style = SKPaintStyle.Stroke;
                    prevX -= (measureWidth + legendOffset);
                    measureWidth = textMeasurePaint.MeasureText(m_strTextProjection, ref fontMeasure);
                    canvas.DrawCircle(prevX, y1 - d1 - d2 - 5, d2, textMeasurePaint);
                }

                // end of title text

                Point[] goalData = new Point[m_listGoalData.Count];
                // Each point array is indexed like its source list, so point i matches item i; the
                // label code later reads the list values through these indexes.
                Point[] predictionData = new Point[m_listPredictionData.Count];
                Point[] historyData = new Point[m_listHistoryData.Count];

                // When the goal list is empty these defaults stay: both dates are now, totalData
                // and minOffset are zero, and no goal points exist.
                DateTime minDate = DateTime.Now;
                DateTime maxDate = DateTime.Now;
                long totalData = 0;
                float maxVal = 0, offsetVal = 0, minOffset = 0;

                if (m_listGoalData.Count > 0)
                {
                    minDate = DateTime.Parse(ConvertDateFormat(m_listGoalData[0].Date));
                    maxDate = DateTime.Parse(ConvertDateFormat(m_listGoalData[m_listGoalData.Count - 1].Date));
                    // totalData is the tick span from the first to the last goal date, so the goal
                    // list is taken to be in date order.
                    totalData = maxDate.Ticks - minDate.Ticks;
                    maxVal = max - min;
                    // offsetVal centres the min..max band inside rangeValue. Example: max 80, min
                    // 70 and range 20 give maxVal 10 and offsetVal 5.
                    offsetVal = (rangeValue - maxVal) / 2;
                    // minOffset is an inner margin of 10% of the plot width, applied on all four
                    // sides of the plotted points.
                    minOffset = x2 * 0.1f;                  // 좌우 간격

                    for (int i = 0; i < m_listGoalData.Count; i++)
                    {
                        maxDate = DateTime.Parse(ConvertDateFormat(m_listGoalData[i].Date));
                        long calDate = maxDate.Ticks - minDate.Ticks;

                        // dRate is the x distance from the left margin in proportion to elapsed
                        // ticks: the first goal date maps to 0 and the last to x2 - 2*minOffset,
                        // which is 726.4 when x2 is 908.
                        float dRate = (x2 - minOffset * 2) / totalData * calDate;
                        // Goal values are parsed with the invariant culture, so a value like
                        // "70.5" reads the same whatever the device's decimal separator is.
                        float dVal = float.Parse(m_listGoalData[i].Value, CultureInfo.InvariantCulture);
                        // dHeight turns a value into screen y within the inner height H = y2 -
                        // 2*minOffset. With H 302, min 70, range 20 and offsetVal 5, a value of 70
                        // gives 302 - 302/20*5 = 226.5 and 80 gives 75.5, so larger values sit
                        // higher and min..max fills the middle half.
                        float dHeight = (y2 - minOffset * 2) - (y2 - minOffset * 2) / rangeValue * ((dVal - min) + offsetVal);

                        goalData[i] = new Point(x1 + minOffset + dRate, y1 + minOffset + dHeight);
                    }

                } // end of if(listGoalData.size() > 0)

                // History and prediction reuse minDate, totalData, minOffset and offsetVal from
                // the goal block, so these loops must run after it; dates outside the goal span
                // land outside the inner margin.
                for (int i = 0; i < m_listHistoryData.Count; i++)
                {
                    maxDate = DateTime.Parse(ConvertDateFormat(m_listHistoryData[i].Date));
                    long calDate = maxDate.Ticks - minDate.Ticks;

                    float dRate = (x2 - minOffset * 2) / totalData * calDate;
                    float dVal = float.Parse(m_listHistoryData[i].Value, CultureInfo.InvariantCulture);
                    float dHeight = (y2 - minOffset * 2) - (y2 - minOffset * 2) / rangeValue * ((dVal - min) + offsetVal);

                    historyData[i] = new Point(x1 + minOffset + dRate, y1 + minOffset + dHeight);
                }

                for (int i = 0; i < m_listPredictionData.Count; i++)
                {
                    maxDate = DateTime.Parse(ConvertDateFormat(m_listPredictionData[i].Date));
                    long calDate = maxDate.Ticks - minDate.Ticks;

                    float dRate = (x2 - minOffset * 2) / totalData * calDate;
                    float dVal = float.Parse(m_listPredictionData[i].Value, CultureInfo.InvariantCulture);
                    float dHeight = (y2 - minOffset * 2) - (y2 - minOffset * 2) / rangeValue * ((dVal - min) + offsetVal);

                    // A prediction value of exactly 0 gets the y sentinel 99999; the dashed path
                    // and the end marker leave out points with that y.
                    if (dVal == 0)
                    {
                        predictionData[i] = new Point(x1 + minOffset + dRate, 99999);
                    }
                    else
                    {
                        predictionData[i] = new Point(x1 + minOffset + dRate, y1 + minOffset + dHeight);
                    }
                }

                // label 시작, 최근, 종료
                // 라벨
                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    StrokeWidth = 1,
                    TextSize = fontSize2,
                    TextAlign = SKTextAlign.Center,
                    Style = SKPaintStyle.StrokeAndFill,
                    Typeface = SKFontManager.Default.MatchCharacter(m_strTextEnd[0])
                })
                {

                    // offsetLabel puts the start/recent/end labels below the x axis by the end
                    // text's height plus 10.
                    SKRect measureBound;
                    measureBound = new SKRect();
                    textMeasurePaint.MeasureText(m_strTextEnd, ref measureBound);
                    float offsetLabel = measureBound.Height + 10;

                    // Shows an x-axis line on the end point of the challenge
                    paint.Style = SKPaintStyle.Stroke;
                    paint.StrokeWidth = axisWidth;
                    paint.Color = axisColor;
                    // Guide lines are dashed 5 on, 5 off; the same paint is reused, and its dash
                    // is cleared before the data lines are drawn.
                    paint.PathEffect = SKPathEffect.CreateDash(new float[] { 5, 5 }, 5);

                    if (goalData.Length != 0)
                    {
                        // From the last goal point, one dashed line runs left to the y axis and
                        // one runs down to the x axis.
                        canvas.DrawLine((float)goalData[goalData.Length - 1].X, (float)goalData[goalData.Length - 1].Y,
                        x1, (float)goalData[goalData.Length - 1].Y, paint);
                        canvas.DrawLine((float)goalData[goalData.Length - 1].X, (float)goalData[goalData.Length - 1].Y,
                        (float)goalData[goalData.Length - 1].X, y1 + y2, paint);
                    }

                    textMeasurePaint.Color = SkiaSharp.SKColors.Black;
                    // Shows an x-axis line on the most recent record point

                    if (historyData.Length > 1 && !m_bIsCompleteChallenge)
                    {
                        // The recent-record guides need at least two history points, so a single
                        // record is shown only as the start.
                        canvas.DrawLine((float)historyData[historyData.Length - 1].X, (float)historyData[historyData.Length - 1].Y,
                                x1, (float)historyData[historyData.Length - 1].Y, paint);
                        canvas.DrawLine((float)historyData[historyData.Length - 1].X, (float)historyData[historyData.Length - 1].Y,
                                (float)historyData[historyData.Length - 1].X, y1 + y2, paint);
                    }
                    // Shows the x-axis line on the challenge start point if the goal / weight is not the same
                    if (goalData.Length > 1 && historyData.Length != 0 && goalData[goalData.Length - 1].Y != historyData[0].Y)
                    {
                        // The horizontal start guide is left out when the start value sits at the
                        // same height as the goal end, where the goal guide already covers it.
                        canvas.DrawLine((float)historyData[0].X, (float)historyData[0].Y, x1, (float)historyData[0].Y, paint);
                    }
                    // Shows the x-axis line at the point marked with the challenge 'progress rate'.        
                    if (historyData.Length != 0)
                    {
                        canvas.DrawLine((float)historyData[0].X, (float)historyData[0].Y, (float)historyData[0].X, y1 + y2, paint);

                    }

                    // 챌린지 '종료' / '최근' 의 Text 출력 X좌표가 겹치는 경우 이동을 보정
                    textMeasurePaint.Color = historyColor;
                    // historyX is the start label's x, predictX the recent label's x (taken from
                    // the last history point) and goalX the end label's x; each stays 0 when its
                    // array is empty, and that label is then not drawn.
                    float historyX = 0, predictX = 0, goalX = 0;
                    if (historyData != null && historyData.Length != 0)
                    {
                        historyX = (float)historyData[0].X;
                    }

                    if (historyData != null && historyData.Length != 0)
                    {
                        predictX = (float)historyData[historyData.Length - 1].X;
                    }

                    if (goalData.Length != 0)
                    {
                        goalX = (float)goalData[goalData.Length - 1].X;
                    }
                    if (historyData.Length > 1 && !m_bIsCompleteChallenge)
                    {

                        SKRect measureRecentDate = new SKRect();
                        // The end text's width stands in for every label's width in both overlap
                        // tests.
                        textMeasurePaint.MeasureText(m_strTextEnd, ref measureRecentDate);
                        // '시작' 과 '최근' 의 x 축값 기준으로 겹치는 경우 - 가운데 배분
                        if (historyX + measureRecentDate.Width > predictX)
                        {
                            // Start and recent overlap: the excess is split between them, plus 3.
                            // Example: historyX 100, width 60 and predictX 140 give (160-140)/2+3
                            // = 13, moving start to 87 and recent to 153.
                            float userCorrect = ((historyX + measureRecentDate.Width) - predictX) / 2 + 3; // 3은 오른쪽 끝에 딱 붙어서 잘려보이는 문제를 위한 여분
                            historyX -= userCorrect;
                            predictX += userCorrect;
                        }
                        // '종료'와 '최근' 겹치는 경우 - 왼쪽으로 밀기

                        if (predictX + measureRecentDate.Width > goalX)
                        {
                            // Recent and end overlap: recent moves left by the full excess and end
                            // moves right by the same amount, leaving them the label width plus
                            // the excess apart.
                            float goalCorrect = (predictX + measureRecentDate.Width) - goalX;
                            predictX -= goalCorrect;
                            goalX += goalCorrect;
                        }
                    }

                    if (goalData.Length != 0)
                    {
                        // Labels are centred on their x; the end label uses historyColor while
                        // start and recent are black.
                        canvas.DrawText(m_strTextEnd, goalX, y1 + y2 + offsetLabel, textMeasurePaint);
                    }

                    textMeasurePaint.Color = SkiaSharp.SKColors.Black;
                    if (historyData.Length != 0)
                    {
                        canvas.DrawText(m_strTextStart, historyX, y1 + y2 + offsetLabel, textMeasurePaint);
                    }

                    if (historyData.Length > 1 && !m_bIsCompleteChallenge)
                    {
                        canvas.DrawText(m_strTextRecent, predictX, y1 + y2 + offsetLabel, textMeasurePaint);
                    }
                } // end of text draw

                // Graph data
                paint.PathEffect = null;

                // Every goal point is drawn as a white-filled circle with a blue outline.
                for (int i = 0; i < goalData.Length; i++)
                {
                    paint.Style = SKPaintStyle.Fill;
                    paint.Color = SKColors.White;
                    canvas.DrawCircle((float)goalData[i].X, (float)goalData[i].Y, d2, paint);

                    paint.Style = SKPaintStyle.Stroke;
                    paint.Color = historyColor;
                    canvas.DrawCircle((float)goalData[i].X, (float)goalData[i].Y, d2, paint);
                }


                paint.Style = SKPaintStyle.Stroke;
                paint.Color = SKColors.Black;
                paint.PathEffect = SkiaSharp.SKPathEffect.CreateDash(new float[] { 5, 5 }, 5);
                var path = new SkiaSharp.SKPath();
                // The dashed prediction path starts at the first point and joins the rest in
                // order, leaving out sentinel points; with fewer than two points the path stays
                // empty and DrawPath draws nothing.
                if (predictionData.Length > 1)  // 점선으로 예측치 부분 그리기
                {
                    path.MoveTo((float)predictionData[0].X, (float)predictionData[0].Y);
                    for (int i = 1; i < predictionData.Length; i++)
                    {
                        if (predictionData[i].Y != 99999)
                        {
                            path.LineTo((float)predictionData[i].X, (float)predictionData[i].Y);
                        }
                    }
                }
                canvas.DrawPath(path, paint);
                paint.PathEffect = null;

                // The last prediction point gets a white-filled, black-outlined marker unless it
                // carries the sentinel.
                if (predictionData.Length != 0 && predictionData[predictionData.Length - 1].Y != 99999)
                {
                    paint.Color = SKColors.White;
                    paint.Style = SKPaintStyle.StrokeAndFill;
                    canvas.DrawCircle((float)predictionData[predictionData.Length - 1].X, (float)predictionData[predictionData.Length - 1].Y, d2, paint);

                    paint.Color = SKColors.Black;
                    paint.Style = SKPaintStyle.Stroke;
                    canvas.DrawCircle((float)predictionData[predictionData.Length - 1].X, (float)predictionData[predictionData.Length - 1].Y, d2, paint);
                }

                // History points are joined by straight solid segments in list order; only the
                // first and last points get filled markers.
                if (historyData.Length > 1)  // historyData 선 그리기
                {
                    paint.Color = SKColors.Black;
                    paint.StrokeWidth = axisWidth;
                    paint.Style = SKPaintStyle.Stroke;
                    for (int i = 0; i < (historyData.Length - 1); i++)
                    {
                        canvas.DrawLine((float)historyData[i].X, (float)historyData[i].Y,
                                        (float)historyData[i + 1].X, (float)historyData[i + 1].Y, paint);
                    }
                }
                paint.Color = SKColors.Black;
                paint.StrokeWidth = axisWidth;
                paint.Style = SKPaintStyle.StrokeAndFill;
                if (historyData.Length != 0)
                {
                    canvas.DrawCircle((float)historyData[0].X, (float)historyData[0].Y, d2, paint);
                    canvas.DrawCircle((float)historyData[historyData.Length - 1].X, (float)historyData[historyData.Length - 1].Y, d2, paint);
                }

                // text receives the bounds of the first history value at the label font size; its
                // height serves as the line height for all value labels and stays zero when
                // history is empty.
                var text = new SKRect();
                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    StrokeWidth = 1,
                    TextSize = fontSize2,
                    TextAlign = SKTextAlign.Right,
                    Color = leftColor,
                    Style = SKPaintStyle.StrokeAndFill
                })
                {
                    if (m_listHistoryData != null && m_listHistoryData.Count > 0)
                    {
                        textMeasurePaint.MeasureText(m_listHistoryData[0].Value, ref text);
                    }
                };

                // Up to three value labels are gathered at x1 - 5, right-aligned against the y
                // axis: the start value, the goal end value and, with two or more records, the
                // recent value. Each y is its point's y plus half the text height so the text sits
                // level with the point.
                Point[] label = new Point[3];
                string[] labelData = new string[3];
                Point[] newLabel = null;
                string[] newLabelData = null;

                int curPos = 0;
                if (historyData.Length != 0)
                {
                    label[curPos] = new Point(x1 - 5, historyData[0].Y + text.Height / 2);
                    labelData[curPos] = parseDoubleFormat(m_listHistoryData[0].Value);
                    curPos++;
                }

                if (goalData.Length != 0)
                {
                    label[curPos] = new Point(x1 - 5, goalData[goalData.Length - 1].Y + text.Height / 2);
                    labelData[curPos] = parseDoubleFormat(m_listGoalData[goalData.Length - 1].Value);
                    curPos++;
                }

                if (historyData.Length > 1)
                {
                    int index2 = historyData.Length - 1;
                    label[curPos] = new Point(x1 - 5, historyData[index2].Y + text.Height / 2);
                    labelData[curPos] = parseDoubleFormat(m_listHistoryData[index2].Value);
                    curPos++;
                }

                // Copies only the filled slots, so newLabel has exactly one entry per label added.
                newLabel = new Point[curPos];
                newLabelData = new string[curPos];
                for (int i = 0; i < newLabel.Length; i++)
                {
                    newLabel[i] = label[i];
                    newLabelData[i] = labelData[i];
                }

                // sort - .Y가 작은 순으로
                for (int i = 0; i < newLabel.Length - 1; i++)
                {
                    for (int k = i + 1; k < newLabelData.Length; k++)
                    {
                        // Sorts by ascending y, swapping each text along with its point so the
                        // pairs stay together; afterwards index 0 is the highest label on screen.
                        if (newLabel[i].Y > newLabel[k].Y)
                        {
                            Point temp = newLabel[i];
                            newLabel[i] = newLabel[k];
                            newLabel[k] = temp;
                            string tempStr = newLabelData[i];
                            newLabelData[i] = newLabelData[k];
                            newLabelData[k] = tempStr;
                        }
                    }
                }

                // 표현할 data의 값이 같다면 뒤의 것 삭제
                if (newLabelData.Length > 1 && newLabelData[0] == newLabelData[1])
                {
                    // Equal texts are blanked rather than removed, and the label with the smaller
                    // y keeps its text.
                    newLabelData[1] = "";
                }

                // With all three texts equal, the first test has already blanked [1] and this one
                // blanks [2], leaving a single label.
                if (newLabelData.Length == 3 && newLabelData[0] == newLabelData[2])
                {
                    newLabelData[2] = "";
                }

                if (newLabelData.Length == 3 && newLabelData[1] == newLabelData[2])
                {
                    newLabelData[2] = "";
                }

                // newLabelData가 ""이 아니면 highPos증가
                int highPos = 0;
                // highPos counts the non-empty texts; the arrays are then rebuilt holding only
                // those, still in ascending y order.
                for (int i = 0; i < newLabelData.Length; i++)
                {
                    if (!string.IsNullOrEmpty(newLabelData[i]))
                    {
                        highPos++;
                    }
                }

                // newLabelData가 ""이 아니면 label, labelData 배열 생성하여 추가
                label = new Point[highPos];
                labelData = new string[highPos];
                highPos = 0;
                for (int i = 0; i < newLabelData.Length; i++)
                {
                    if (!string.IsNullOrEmpty(newLabelData[i]))
                    {
                        label[highPos] = newLabel[i];
                        labelData[highPos] = newLabelData[i];
                        highPos++;
                    }
                }

                // 텍스트 높이 오버랩 처리
                // 원본으로 라벨간격 체크하여 라벨 출력 (최우선 원본 Y 기준)
                double[] labelForCheck = new double[label.Length];
                // labelForCheck keeps the y values from before correction, for the fallback
                // placement below.
                for (int i = 0; i < label.Length; i++)
                {
                    labelForCheck[i] = label[i].Y;
                }

                // 1차 계산 - 텍스트 높이가 겹치는 경우 보정
                if (label.Length > 1 && label[0].Y > label[1].Y - text.Height)
                {
                    // text.Height 가 겹치므로 보정값으로 반반 공유
                    double correctHeight = (label[0].Y + text.Height) - label[1].Y;
                    // Example with text height 30: labels at 200 and 210 overlap by 200+30-210 =
                    // 20, so each moves 10, giving 190 and 220.
                    correctHeight = correctHeight / 2;

                    label[0].Y -= correctHeight;
                    label[1].Y += correctHeight;
                }

                // 2차 계산 - 1차 이후에도 text.Height가 겹치는 경우 보정
                if (label.Length > 2)
                {
                    // 2차 보정
                    if (label[1].Y > label[2].Y - text.Height)
                    {
                        // text.Height 가 겹치므로 보정값으로 반반 공유
                        double correctHeight = (label[1].Y + text.Height) - label[2].Y;
                        // The second pass splits the overlap between labels 1 and 2 the same way,
                        // which can push label 1 back into label 0.
                        correctHeight = correctHeight / 2;

                        label[1].Y -= correctHeight;
                        label[2].Y += correctHeight;
                    }

                    // 보정 후에도 겹치는 경우 원본 기준으로 재배치
                    if (label[0].Y > label[1].Y - text.Height)
                    {
                        // If labels 0 and 1 still collide, positions are rebuilt from the
                        // originals: label 1 returns to its original y, label 0 moves up by the
                        // original 0-1 overlap and label 2 moves down by the original 1-2 overlap.
                        // Example: originals 200, 210, 220 with height 30 give 180, 210, 240.
                        double moveHeight = labelForCheck[0] + text.Height - labelForCheck[1];
                        label[0].Y = labelForCheck[0] - moveHeight;
                        label[1].Y = labelForCheck[1];

                        moveHeight = labelForCheck[1] + text.Height - labelForCheck[2];
                        label[2].Y = labelForCheck[2] + moveHeight;
                    }
                }

                using (var textMeasurePaint = new SKPaint()
                {
                    IsAntialias = true,
                    StrokeWidth = 1,
                    TextSize = fontSize2,
                    TextAlign = SKTextAlign.Right,
                    Color = leftColor,
                    Style = SKPaintStyle.StrokeAndFill
                })
                {
                    for (int i = 0; i < label.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(labelData[i]))
                        {
                            canvas.DrawText((new CommonUtils()).ConvertKgToString(labelData[i], "0.0"), (float)label[i].X, (float)label[i].Y, textMeasurePaint);
                        }
                    }
                };

                // 최근기록 - 시작기록 차이를 + - 로 표시
                try
                {
                    // The history change text needs at least two records and is drawn near the
                    // last history point.
                    if (m_listHistoryData.Count > 1)
                    {
                        // double.Parse uses the invariant culture, like the float.Parse calls above. A
                        // parse failure only skips this delta text.
                        double goaldiffSum = double.Parse(m_listHistoryData[m_listHistoryData.Count - 1].Value, CultureInfo.InvariantCulture) - double.Parse(m_listHistoryData[0].Value, CultureInfo.InvariantCulture);
                        // Example: a rise from 70.0 to 72.4 reads "+2.4"; a fall already carries
                        // "-" from ToString; zero reads "-0.0" when m_bIsBFM is set and "+0.0"
                        // otherwise.
                        string goaldifstr = goaldiffSum.ToString("0.0");
                        if (goaldiffSum > 0)
                        {
                            goaldifstr = "+" + goaldifstr;
                        }
                        else if (m_bIsBFM && goaldiffSum == 0)
                        {
                            goaldifstr = "-" + goaldifstr;
                        }
                        else if (!m_bIsBFM && goaldiffSum == 0)
                        {
                            goaldifstr = "+" + goaldifstr;
                        }

                        using (var textMeasurePaint = new SKPaint()
                        {
                            IsAntialias = true,
                            StrokeWidth = 1,
                            TextSize = fontSize2,
                            TextAlign = SKTextAlign.Center,
                            Color = Color.Black.ToSKColor(),
                            Style = SKPaintStyle.StrokeAndFill,
                            Typeface = SKFontManager.Default.MatchCharacter('k')
                        })
                        {
                            // When the goal point on the last record's date is at or above the
                            // last history point (smaller y is higher), the text goes below the
                            // point by 70, or 50 on iOS; otherwise, including when no goal date
                            // matched, it goes 25 above.
                            if (index != -1 && goalData[index].Y <= historyData[historyData.Length - 1].Y)
                            {
                                float offsetWeightY = 70f;
                                if (Device.RuntimePlatform == "iOS")
                                {
                                    offsetWeightY = 50f;
                                }
                                canvas.DrawText((new CommonUtils()).ConvertKgToString(goaldifstr, "0.0") + ClsInterfaceSettings.getInstance().UnitKg, (float)historyData[historyData.Length - 1].X, (float)historyData[historyData.Length - 1].Y + offsetWeightY, textMeasurePaint);
                            }
                            else
                            {
                                canvas.DrawText((new CommonUtils()).ConvertKgToString(goaldifstr, "0.0") + ClsInterfaceSettings.getInstance().UnitKg, (float)historyData[historyData.Length - 1].X, (float)historyData[historyData.Length - 1].Y - 25, textMeasurePaint);
                            }
                        };


                    }
                }
                catch (Exception)
                {
                }


                // 목표 최종값 - 목표 시작값 차이를 + - 로 표시
                try
                {
                    // The goal change is the last goal value minus the first, signed the same way
                    // as the history change; an empty goal list throws here and only this text is
                    // skipped.
                    double goaldiffSum = double.Parse(m_listGoalData[m_listGoalData.Count - 1].Value, CultureInfo.InvariantCulture) - double.Parse(m_listGoalData[0].Value, CultureInfo.InvariantCulture);
                    string goaldifstr = goaldiffSum.ToString("0.0");
                    if (goaldiffSum > 0)
                    {
                        goaldifstr = "+" + goaldifstr;
                    }
                    else if (m_bIsBFM && goaldiffSum == 0)
                    {
                        goaldifstr = "-" + goaldifstr;
                    }
                    else if (!m_bIsBFM && goaldiffSum == 0)
                    {
                        goaldifstr = "+" + goaldifstr;
                    }

                    paint.TextAlign = SKTextAlign.Center;
                    paint.Color = Color.Red.ToSKColor();

                    using (var textMeasurePaint = new SKPaint()
                    {
                        IsAntialias = true,
                        StrokeWidth = 1,
                        TextSize = fontSize2,
                        TextAlign = SKTextAlign.Center,
                        Color = historyColor,
                        Style = SKPaintStyle.StrokeAndFill,
                        Typeface = SKFontManager.Default.MatchCharacter('k')
                    })
                    {
                        // Drawn only while the challenge is not flagged complete; the text sits 25
                        // above the last goal point when that point is at or above the last
                        // prediction point, otherwise 70 below it, or 50 on iOS.
                        if (!m_bIsCompleteChallenge)
                        {
                            if (goalData[goalData.Length - 1].Y <= predictionData[predictionData.Length - 1].Y)
                            {
                                canvas.DrawText((new CommonUtils()).ConvertKgToString(goaldifstr, "0.0") + ClsInterfaceSettings.getInstance().UnitKg, (float)goalData[goalData.Length - 1].X, (float)goalData[goalData.Length - 1].Y - 25, textMeasurePaint);
                            }
                            else
                            {
                                float offsetWeightY = 70f;
                                if (Device.RuntimePlatform == "iOS")
                                {
                                    offsetWeightY = 50f;
                                }
                                canvas.DrawText((new CommonUtils()).ConvertKgToString(goaldifstr, "0.0") + ClsInterfaceSettings.getInstance().UnitKg, (float)goalData[goalData.Length - 1].X, (float)goalData[goalData.Length - 1].Y + offsetWeightY, textMeasurePaint);
                            }
                        }
                    };
                }
                catch (Exception)
                {
                }

                // end of label

                goalData = null;
                predictionData = null;
                historyData = null;

                label = null;
                labelData = null;
                newLabel = null;
                newLabelData = null;

                labelForCheck = null;
                paint.Dispose();
                paint = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reformats a numeric string to one decimal, so "70" becomes "70.0" and "70.46" becomes
        /// "70.5"; parsing uses the device's current culture, and text that does not parse is
        /// logged and returned unchanged.
        /// </summary>
        string parseDoubleFormat(string data)
        {
            double parseValue = 0.0;
            try
            {
                parseValue = Double.Parse(data);
                data = parseValue.ToString("0.0");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Inserts hyphens after the fourth and sixth characters, so an eight-digit yyyyMMdd string
        /// becomes yyyy-MM-dd for DateTime.Parse; the later position is inserted first so that
        /// index 4 still points into the original text. Strings shorter than six characters throw,
        /// are logged and come back unchanged.
        /// </summary>
        string ConvertDateFormat(string date)
        {
            try
            {
                date = date.Insert(6, "-");
                date = date.Insert(4, "-");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return date;
        }

        #region IDisposable Support
        private bool disposedValue = false;
        /// <summary>
        /// Runs only once; clears and drops the three lists. They are the caller's list objects, so
        /// the caller sees them emptied too.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if (m_listGoalData != null)
                {
                    m_listGoalData.Clear();
                }
                m_listGoalData = null;
                if (m_listPredictionData != null)
                {
                    m_listPredictionData.Clear();
                }
                m_listPredictionData = null;
                if (m_listHistoryData != null)
                {
                    m_listHistoryData.Clear();
                }
                m_listHistoryData = null;

            }
        }
        /// <summary>
        /// Calling this more than once has no further effect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
