// Stand-in for the Plugin.Screenshot package, which no registry here serves: capturing a view as a
// PNG. There is no screen renderer here, so the capture of a view is a blank (transparent) PNG of
// the area's size in pixels, encoded with SkiaSharp. Only the member that
// 007 ChallengeWelveTraGoalAchievementView.xaml.cs calls.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace Plugin.Screenshot
{
    public interface IScreenshot
    {
        byte[] getConvertView(View view, Rectangle area);
    }

    public static class CrossScreenshot
    {
        static readonly IScreenshot current = new BlankScreenshot();

        public static IScreenshot Current => current;
    }

    class BlankScreenshot : IScreenshot
    {
        public byte[] getConvertView(View view, Rectangle area)
        {
            int width = (int)Math.Round(area.Width);
            int height = (int)Math.Round(area.Height);
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException(nameof(area), "The area to capture is empty.");

            using (var bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul)))
            {
                bitmap.Erase(SKColors.Transparent);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                    return data.ToArray();
            }
        }
    }
}
