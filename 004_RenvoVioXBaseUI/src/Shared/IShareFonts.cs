/*
 * Looks up a typeface by font name. The result is typed object, so callers must cast it.
 */
using Xamarin.Forms;
using SkiaSharp;

namespace RenvoVio.X.Base.UI.Shared
{
    public interface IShareFonts
    {
        object GetSKTypeface(string fontName);
    }
}
