/*
 * Draws one to three horizontal bar graphs stacked on a SkiaSharp canvas, each placing a value on
 * an 11-column scale whose tick positions come from the Range thresholds. The constructors set the
 * values and use float.MinValue for any bar that is absent. The paint handler counts the present
 * values, splits the height between them and calls DrawBarGraph once per bar. The goal bar is
 * drawn first so that its value position, passed back through a ref parameter, can be drawn as a
 * dashed vertical marker across the start and recent bars drawn after it. Above each scale,
 * UseText chooses between resource labels and arrow glyphs.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// A base bar graph which has 1 or 2 or 3 bar graphs <br />
    /// use 1 graph to start<br />
    /// 2 graphs to start and goal<br />
    /// 3 graphs to start, recent, goal<br />
    /// </summary>
    public class BaseBarGraph : ContentView
    {
        /// <summary>
        /// Number of equal columns the bar width is split into, with each tick at the centre of a
        /// column; the loops in DrawBarGraph use the literal 11 instead, so changing this alone
        /// puts spacing and tick count out of step.
        /// </summary>
        private const int SCALE_COUNT = 11;
        /// <summary>
        /// Selects where a bar sits in the stack and so how its dashed goal marker is drawn; NONE,
        /// used for a single bar, draws no marker.
        /// </summary>
        private enum GraphType
        {
            NONE,
            TOP,
            MIDDLE,
            BOTTOM
        }
        // 맨 위에 있는 그래프 시작값
        public float GraphStartValue { get; set; }
        // 중간에 있는 그래프 최근값
        public float GraphRecentValue { get; set; }
        // 맨 아래 있는 그래프 목표값
        public float GraphGoalValue { get; set; }
        // 그래프 범위값
        public float[] Range { get; set; }
        // 직접 text를 입력하려면 true
        public bool UseText { get; set; }
        public string UnderText { get; set; }
        public string NormalText { get; set; }
        public string OverText { get; set; }

        // 값, 영역(소수1,2,3 ~ 7,8까지)
        public BaseBarGraph(float startValue, float[] range)
        {
            // Labels for the under, normal and over zones, drawn above the scale while UseText is
            // true.
            UnderText = Resource.Resx.AppResources.challenge_main_challengeinbody_12;
            NormalText = Resource.Resx.AppResources.challenge_main_challengeinbody_13;
            OverText = Resource.Resx.AppResources.challenge_main_challengeinbody_14;
            UseText = true;
            // The canvas view is the whole content and its PaintSurface event does all the
            // drawing; nothing in this class invalidates it when a property changes later.
            SKCanvasView canvasView = new SKCanvasView();
            canvasView.PaintSurface += CanvasView_PaintSurface;
            Content = canvasView;
            GraphStartValue = startValue;
            // float.MinValue marks the recent and goal bars as absent, so only the start bar is
            // drawn.
            GraphRecentValue = float.MinValue;
            GraphGoalValue = float.MinValue;
            // Range is searched as ascending thresholds, one per tick; when it is null,
            // DrawBarGraph stops before the filled bar.
            Range = range;
        }
        // 값, 영역(소수1,2,3 ~ 7,8까지)
        public BaseBarGraph(float startValue, float goalValue, float[] range)
        {
            UnderText = Resource.Resx.AppResources.challenge_main_challengeinbody_12;
            NormalText = Resource.Resx.AppResources.challenge_main_challengeinbody_13;
            OverText = Resource.Resx.AppResources.challenge_main_challengeinbody_14;
            UseText = true;
            SKCanvasView canvasView = new SKCanvasView();
            canvasView.PaintSurface += CanvasView_PaintSurface;
            Content = canvasView;
            GraphStartValue = startValue;
            // Only the recent bar is marked absent, giving a start bar on top and a goal bar
            // below.
            GraphRecentValue = float.MinValue;
            GraphGoalValue = goalValue;
            Range = range;
        }
        // 값, 영역(소수1,2,3 ~ 7,8까지)
        public BaseBarGraph(float startValue, float recentValue, float goalValue, float[] range)
        {
            UnderText = Resource.Resx.AppResources.challenge_main_challengeinbody_12;
            NormalText = Resource.Resx.AppResources.challenge_main_challengeinbody_13;
            OverText = Resource.Resx.AppResources.challenge_main_challengeinbody_14;
            UseText = true;
            SKCanvasView canvasView = new SKCanvasView();
            canvasView.PaintSurface += CanvasView_PaintSurface;
            Content = canvasView;
            GraphStartValue = startValue;
            GraphRecentValue = recentValue;
            GraphGoalValue = goalValue;
            Range = range;
        }

        private void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;
            using (var paint = new SKPaint())
            {
                paint.Style = SKPaintStyle.Fill;
                paint.StrokeWidth = 2;
                canvas.Clear();
                canvas.DrawColor(SKColors.White, SKBlendMode.Src);
                // The start value always counts as one bar, and each recent or goal value other
                // than float.MinValue adds another.
                int cnt = 1;
                if (GraphRecentValue != float.MinValue)
                {
                    cnt++;
                }
                if (GraphGoalValue != float.MinValue)
                {
                    cnt++;
                }
                float spaceValue = 0;
                float barHeight = info.Height / (float)cnt;
                float goalxWidth = 0;
                if (cnt == 1)
                {
                    DrawBarGraph(canvas, paint, 0, 0, info.Width, barHeight, GraphStartValue, GraphType.NONE, ref goalxWidth);
                }
                if (cnt == 2)
                {
                    spaceValue = 40;
                    // Two bars share the height minus one 40-pixel gap, e.g. height 200 gives bars
                    // 80 tall, with the goal bar starting at y 120.
                    barHeight = (info.Height - spaceValue) / (float)cnt;
                    // The goal bar must be drawn first: it stores its value x in goalxWidth, which
                    // the later calls read for their marker, and while goalxWidth is still 0 they
                    // draw none.
                    DrawBarGraph(canvas, paint, 0, barHeight + spaceValue, info.Width, barHeight, GraphGoalValue, GraphType.BOTTOM, ref goalxWidth);
                    DrawBarGraph(canvas, paint, 0, 0, info.Width, barHeight, GraphStartValue, GraphType.TOP, ref goalxWidth);
                }
                if (cnt == 3)
                {
                    spaceValue = 40;
                    // Three bars with two 40-pixel gaps: height 300 gives bars about 73.3 tall at
                    // y 0, 113.3 and 226.7 for start, recent and goal.
                    barHeight = (info.Height - (spaceValue * 2)) / (float)cnt;
                    DrawBarGraph(canvas, paint, 0, (barHeight + spaceValue) * 2, info.Width, barHeight, GraphGoalValue, GraphType.BOTTOM, ref goalxWidth);
                    DrawBarGraph(canvas, paint, 0, 0, info.Width, barHeight, GraphStartValue, GraphType.TOP, ref goalxWidth);
                    DrawBarGraph(canvas, paint, 0, (barHeight + spaceValue) * 1, info.Width, barHeight, GraphRecentValue, GraphType.MIDDLE, ref goalxWidth);
                }
            }
        }

        private void DrawBarGraph()
        {
            using (var bitmap = new SKBitmap(400, 100, SKColorType.Rgba8888, SKAlphaType.Premul))
            {
                SKCanvas canvas = new SKCanvas(bitmap);
            }
        }

        private void DrawBarGraph(SKCanvas canvas, SKPaint paint, float left, float top, float width, float height, float graphValue, GraphType graphType, ref float goalXWidth)
        {
            try
            {
                width = width * 1f;
                height = height * 1f;
                // Stroke widths and text size scale against a 1440-pixel reference width, e.g.
                // width 720 gives ratio 0.5 and 30-pixel text.
                float ratio = width / 1440f;

                float recentHeight = height;
                float scaleWidth = width / (float)SCALE_COUNT;
                float barHeight = height * 0.25f;
                // scaleTop is the axis y, 40% down the slot; the filled bar starts at half the
                // height plus a seventh and is a quarter of the height tall.
                float scaleTop = recentHeight / 2.5f;
                float scaleMargin = 12;

                paint.IsAntialias = true;
                // 그래프 배경값
                paint.Color = SKColors.White;
                canvas.DrawRect(new SKRect(left, top, left + width, top + height), paint);

                // 선 그리기, 그래프 그리기 전에 선같은 걸 먼저 그려줘야함
                // 그래프 선그림
                paint.StrokeWidth = 5 * ratio;
                paint.Style = SKPaintStyle.Stroke;
                paint.Color = SkiaSharp.SKColor.Parse("#9e9e9e");
                // Axis: a vertical line at the left edge from the axis to the slot bottom, then a
                // horizontal line across the full width.
                canvas.DrawLine(left, top + scaleTop, left, top + recentHeight, paint);
                canvas.DrawLine(left, top + scaleTop, left + width, top + scaleTop, paint);
                // 눈금 그림
                for (int scale = 0; scale < 11; scale++)
                {
                    // Tick i is at left + scaleWidth * (i + 0.5); ticks 2 and 4 bound the normal
                    // zone, so they reach 24 above and 36 below the axis, while the others are
                    // 12-pixel stubs below it.
                    if (scale == 2 || scale == 4)
                    {
                        canvas.DrawLine((left + (scaleWidth / 2)) + (scale * scaleWidth), top + scaleTop - scaleMargin - scaleMargin, (left + (scaleWidth / 2)) + (scale * scaleWidth), top + scaleTop + scaleMargin + scaleMargin + scaleMargin, paint);
                    }
                    else
                    {
                        canvas.DrawLine((left + (scaleWidth / 2)) + (scale * scaleWidth), top + scaleTop, (left + (scaleWidth / 2)) + (scale * scaleWidth), top + scaleTop + scaleMargin, paint);
                    }
                }

                paint.TextSize = 60 * ratio;
                paint.Style = SKPaintStyle.Fill;
                paint.TextAlign = SKTextAlign.Center;
                paint.StrokeWidth = 4 * ratio;
                // Labels sit 10 pixels above the axis, centred on each zone: under at 1.25 column
                // widths (midway from the left edge to tick 2), normal at 3.5 (tick 3), over at
                // 7.75 (midway from tick 4 to the right edge).
                if (UseText == true)
                {
                    // The typeface is matched to the first character of UnderText and used for all
                    // three labels; an empty UnderText throws here, and the catch at the end stops
                    // drawing this bar without passing the exception on.
                    paint.Typeface = SKFontManager.Default.MatchCharacter(UnderText[0]);
                    // 클릭, 부족하면 text
                    canvas.DrawText(UnderText, left + (scaleWidth / 2 + scaleWidth * 2) / 2, top + scaleTop - 10, paint);
                    canvas.DrawText(NormalText, left + (scaleWidth / 2 + scaleWidth * 3), top + scaleTop - 10, paint);
                    canvas.DrawText(OverText, left + (scaleWidth / 2 + scaleWidth * 4) + (scaleWidth / 2 + scaleWidth * 6) / 2, top + scaleTop - 10, paint);
                }
                else
                {
                    // Arrow glyphs take the same three positions, and the dash gets its own
                    // matched typeface.
                    paint.Typeface = SKFontManager.Default.MatchCharacter('▼');
                    // 화살표로 표시
                    canvas.DrawText("▼", left + (scaleWidth / 2 + scaleWidth * 2) / 2, top + scaleTop - 10, paint);
                    canvas.DrawText("▲", left + (scaleWidth / 2 + scaleWidth * 4) + (scaleWidth / 2 + scaleWidth * 6) / 2, top + scaleTop - 10, paint);

                    paint.Typeface = SKFontManager.Default.MatchCharacter('-');
                    // -
                    canvas.DrawText("-", left + (scaleWidth / 2 + scaleWidth * 3), top + scaleTop - 10, paint);
                }

                // 값을 표시해야할지 판단
                if (GraphStartValue == float.MinValue || GraphStartValue == 0)
                {
                    // The check is on GraphStartValue, not graphValue, so a start of 0 or MinValue
                    // leaves every bar with only its scale and labels, and the goal bar records no
                    // marker.
                    return;
                }

                // 분류값 영역지정해줘야함
                if (Range == null)
                {
                    // Without thresholds no value can be placed, so only the scale is drawn.
                    return;
                }

                paint.Style = SKPaintStyle.Fill;
                paint.StrokeWidth = 3 * ratio;
                // 테두리 선그림
                paint.Color = SKColors.Black;
                // The bar is filled black across the full width; the part beyond the value is
                // painted white later, so the black that remains shows how far the value reaches.
                canvas.DrawRect(new SKRect(left, top + (recentHeight / 2) + (height / 7), left + width, top + (recentHeight / 2) + (height / 7) + barHeight), paint);

                paint.Color = SkiaSharp.SKColor.Parse("#898989");
                // Grey band for the normal zone, two columns wide, starting at 2.5 column widths
                // (tick 2) and ending at tick 4.
                canvas.DrawRect(left + (scaleWidth / 2 + scaleWidth * 2), top + (recentHeight / 2) + (height / 7), scaleWidth * 2, barHeight, paint);
                paint.Color = SKColors.White;
                // 딱 나누어지는 분류표 표시
                for (int i = 0; i < 11; i++)
                {
                    // White tick lines cut the bar into columns.
                    canvas.DrawLine((left + (scaleWidth / 2)) + (i * scaleWidth), top + (recentHeight / 2) + (height / 7), (left + (scaleWidth / 2)) + (i * scaleWidth), top + (recentHeight / 2) + (height / 7) + barHeight, paint);
                }

                // 젤 핵심 값

                //일단 현재 구역 파악
                float x = 0;
                // Range[k] sits at tick k and values between thresholds are interpolated linearly:
                // for Range {10, 20, 30} and value 25, i is 2, so x = 0.5w + 1w + w * (25 - 20) /
                // 10 = 2w for column width w. A value below Range[0] stays at tick 0, and above
                // the last threshold the last pair is extrapolated past it. With graphValue at
                // MinValue, x stays 0 and the whole bar is whited out.
                if (graphValue != float.MinValue && Range != null)
                {
                    x = scaleWidth / 2;
                    // 배열 수만큼 반복
                    for (int i = 0; i < Range.Length; i++)
                    {
                        // 현재값이 배열값보다 작거나 배열이 다돌아서 마지막값이거나
                        if (Range[i] > graphValue || i == Range.Length - 1)
                        {
                            if (i == 0)
                            {
                                break;
                            }
                            // 들어간 범위 확인

                            x = (scaleWidth / 2) + (scaleWidth * (i - 1));

                            // 최신값 계산
                            // 배열값에서 전의 배열값을 뺴서 범위 확인
                            float value = Range[i] - Range[i - 1];
                            // scaleWidth / 범위 * (그래프 현재값 - 이전 배열값)
                            float value2 = (scaleWidth / value) * (graphValue - Range[i - 1]);
                            // 위치의 시작값 -> 이전 배열값의 x의 값에 계속 더해줌
                            x = x + value2;

                            // Range 값 비교 for 종료
                            break;

                        }
                    }
                }
                // 길이 확인
                paint.Style = SKPaintStyle.Fill;

                paint.Color = SKColors.White;
                // Whites out from x to the right edge, reaching one pixel further above, below and
                // to the right to cover the black bar's edges.
                canvas.DrawRect(new SKRect(left + x, top + (recentHeight / 2) + (height / 7) - 1, left + width + 1, top + (recentHeight / 2) + (height / 7) + barHeight + 1), paint);
                using (SKPaint paintGoal = new SKPaint())
                {
                    // 점선으로 표시될 분류
                    paintGoal.Color = Color.FromRgb(3, 169, 244).ToSKColor();
                    paintGoal.Style = SKPaintStyle.Fill;
                    paintGoal.StrokeWidth = 8 * ratio;
                    // Dashes of 6 on and 6 off, scaled by ratio, with a phase of 6.
                    paintGoal.PathEffect = SKPathEffect.CreateDash(new float[] { 6 * ratio, 6 * ratio }, 6);
                    if (graphType == GraphType.TOP)
                    {
                        // A goalXWidth of 0 means the goal bar placed no value, so no marker is
                        // drawn.
                        if (goalXWidth != 0)
                            canvas.DrawLine(goalXWidth, top + scaleTop, goalXWidth, top + recentHeight, paintGoal);
                    }
                    else if (graphType == GraphType.MIDDLE)
                    {
                        // Starts 40 above the slot so the marker crosses the gap to the bar above.
                        if (goalXWidth != 0)
                            canvas.DrawLine(goalXWidth, top - 40, goalXWidth, top + recentHeight, paintGoal);
                    }
                    else if (graphType == GraphType.BOTTOM)
                    {
                        // Records x for the TOP and MIDDLE calls that follow; x is measured from
                        // left, which is 0 in every call here, and the line runs 40 up into the
                        // gap and 10 below the slot.
                        goalXWidth = x;
                        canvas.DrawLine(x, top - 40, x, top + recentHeight + 10, paintGoal);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

    }
}
