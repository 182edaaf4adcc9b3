/*
 * Measures text for shared layout code using a throwaway Android TextView. GetTextSize returns the
 * width of one line, capped at a maximum; GetTextSizeHeight returns the height of text wrapped to
 * a given width. Both first fill the shared ClsInterfaceSettings singleton with the display size
 * in dp and in pixels, but only while those values are zero or less. Whichever method runs first
 * therefore caches the screen metrics for later calls. Init registers an instance with the shared
 * TextUtils holder.
 */
using RenvoVio.X.Base.Interface;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Content.Res;

namespace RenvoVio.X.Main.Droid.Shared
{
    public class TextUtils : RenvoVio.X.Base.UI.Shared.ITextUtils
    {
        public static void Init()
        {
            RenvoVio.X.Base.UI.Shared.TextUtils.Init(new TextUtils());
        }
        public double GetTextSize(string text, double maxWidth, double fontSize, string fontName)
        {
            if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0f) //화면 높이, 가로 설정
            {
                ClsInterfaceSettings.getInstance().DisplayXdpi = Resources.System.DisplayMetrics.Xdpi;

                // Pixels divided by density give dp, so 1080 px at density 3.0 is 360 dp wide.
                float DpWidth = Resources.System.DisplayMetrics.WidthPixels / Resources.System.DisplayMetrics.Density;
                float DpHeight = Resources.System.DisplayMetrics.HeightPixels / Resources.System.DisplayMetrics.Density;

                ClsInterfaceSettings.getInstance().DisplayWidth = DpWidth;
                ClsInterfaceSettings.getInstance().DisplayHeight = DpHeight;
            }

            
            // The pixel sizes have their own check, so each pair of values is filled independently
            // of the other.
            if (ClsInterfaceSettings.getInstance().DisplayWidthPX <= 0f)
            {
                float fPxWidth = Resources.System.DisplayMetrics.WidthPixels;
                float fPxHeight = Resources.System.DisplayMetrics.HeightPixels;

                ClsInterfaceSettings.getInstance().DisplayWidthPX = fPxWidth;
                ClsInterfaceSettings.getInstance().DisplayHeightPX = fPxHeight;
            }

            Rect bounds = new Rect();
            TextView textView = new TextView(Android.App.Application.Context);
        
            // The TextSize setter takes scaled pixels, so fontSize is read as sp.
            textView.TextSize = (float)fontSize;
            textView.Paint.GetTextBounds(text, 0, text.Length, bounds);
            int nTextWidth = bounds.Width();


            // Bounds are in pixels, and dividing by ScaledDensity converts them back to sp-based
            // units. For example, 450 px at 3.0 gives 150, and a maxWidth of 120 caps the result
            // at 120.
            double width = nTextWidth / Resources.System.DisplayMetrics.ScaledDensity;
            if (width > maxWidth)
            {
                width = maxWidth;
            }

            return width;
        }

        public double GetTextSizeHeight(string text, double dWidth, double fontSize, string fontName)
        {
            if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0f)
            {
                ClsInterfaceSettings.getInstance().DisplayXdpi = Resources.System.DisplayMetrics.Xdpi;

                float DpWidth = Resources.System.DisplayMetrics.WidthPixels / Resources.System.DisplayMetrics.Density;
                float DpHeight = Resources.System.DisplayMetrics.HeightPixels / Resources.System.DisplayMetrics.Density;

                ClsInterfaceSettings.getInstance().DisplayWidth = DpWidth;
                ClsInterfaceSettings.getInstance().DisplayHeight = DpHeight;
            }

            if (ClsInterfaceSettings.getInstance().DisplayWidthPX <= 0f)
            {
                float fPxWidth = Resources.System.DisplayMetrics.WidthPixels;
                float fPxHeight = Resources.System.DisplayMetrics.HeightPixels;

                ClsInterfaceSettings.getInstance().DisplayWidthPX = fPxWidth;
                ClsInterfaceSettings.getInstance().DisplayHeightPX = fPxHeight;
            }

            Rect bounds = new Rect();
            // The target width in dp becomes whole pixels, so 200 dp at density 2.5 is 500 px.
            // SetWidth fixes the view at that width, so the text wraps there even though the
            // measure spec is unspecified.
            int widthPX = (int)(dWidth * Resources.System.DisplayMetrics.Density);
            TextView textView = new TextView(Android.App.Application.Context);

            textView.SetText(text, TextView.BufferType.Normal);
            textView.TextSize = (float)fontSize;
            textView.SetWidth(widthPX);

            int widthMeasureSpec = View.MeasureSpec.MakeMeasureSpec(widthPX, MeasureSpecMode.Unspecified);
            int heightMeasureSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            textView.Measure(widthMeasureSpec, heightMeasureSpec);

            // The measured pixel height is converted back to dp, so 150 px at density 2.5 returns
            // 60.
            double height = textView.MeasuredHeight / Resources.System.DisplayMetrics.Density;


            return height;
        }
    }
}
