// Stand-in for the Extensions class of the SkiaSharp.Views.Forms package: Xamarin.Forms Color to
// SkiaSharp SKColor. Callers reach ToSKColor through `using SkiaSharp.Views.Forms;`, and one
// (006 ClsRankingGraph1.cs) without that using; the copy in the global namespace serves it, and a
// file that also imports SkiaSharp.Views.Forms binds to the global one first, so no call is ambiguous.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        static byte ToByte(double component)
        {
            if (component <= 0)
                return 0;
            if (component >= 1)
                return 255;
            return (byte)System.Math.Round(component * 255);
        }
    }
}

public static class SkiaSharpViewsFormsExtensions
{
    public static SkiaSharp.SKColor ToSKColor(this Color color)
    {
        return SkiaSharp.Views.Forms.Extensions.ToSKColor(color);
    }
}
