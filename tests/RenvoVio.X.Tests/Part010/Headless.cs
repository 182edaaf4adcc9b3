/*
 * Starts headless Forms and, if no ILocalize is registered yet, adds one fixed to en-US and server
 * language "en" so resource texts resolve the same way. Later calls keep whichever ILocalize came
 * first, such as the one MyClassTests registers.
 */
using RenvoVio.X.Base.Resource;
using Xamarin.Forms;

namespace RenvoVio.X.Tests.Part010
{
    /// <summary>Headless Forms plus the en-US texts that the Droid host's ILocalize would pick.</summary>
    static class Headless
    {
        class EnglishLocalize : ILocalize
        {
            public string GetCurrentCultureInfo() => "en-US";
            public void SetLocale(string strLocale) { }
            public string GetNativeToDotnetLanguage(string strLanguage) => "en-US";
            public string GetNativeToServerLanguage(string strLanguage) => "en";
        }

        public static void Init()
        {
            Forms.Init(null, null);
            if (DependencyService.Get<ILocalize>() == null)
                DependencyService.RegisterSingleton<ILocalize>(new EnglishLocalize());
        }
    }
}
