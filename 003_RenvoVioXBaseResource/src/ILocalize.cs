/*
 * Declares string-based members for reading and setting the current locale and converting language
 * strings between forms.
 */
using RenvoVio.X.Base.Resource.Resx;
using Xamarin.Forms;

namespace RenvoVio.X.Base.Resource
{
    public interface ILocalize
    {
        string GetCurrentCultureInfo ();
        void SetLocale(string strLocale);
        string GetNativeToDotnetLanguage(string strLanguage);
        string GetNativeToServerLanguage(string strLanguage);
    }
}
