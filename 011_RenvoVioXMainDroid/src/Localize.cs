/*
 * Maps app language codes to .NET cultures and applies the chosen culture to the resource strings
 * and to the current thread. SetLocale tries the mapped name first, then the bare language code,
 * then "en", so a culture is always set. The name of the applied culture is kept for
 * GetCurrentCultureInfo. Two separate tables map the same short codes: one for .NET culture names
 * and one for the names sent to the server.
 */
using System;
using System.Globalization;
using System.Threading;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Main.Droid
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// Name of the culture last applied by SetLocale; it stays null until SetLocale runs.
        /// </summary>
        string m_strCultureInfo;

        public void SetLocale(string strAppLanguage)
        {
            // For example "ko" becomes "ko-KR" and "en" becomes an empty name, which CultureInfo
            // takes as the invariant culture.
            string strLanguage = AndroidLanguageToPlatform(strAppLanguage);

            CultureInfo ciAR = null;
            try
            {
                 ciAR = new CultureInfo(strLanguage);
            }
            catch (CultureNotFoundException e1)
            {
                // locale not valid .NET culture (eg. "en-ES" : English in Spain)
                // fallback to first characters, in this case "en"
                try
                {
                    // For example "en-ES" is rejected by the first attempt and is retried with the
                    // language code that PlatformCulture gives for it.
                    var fallback = ToDotnetFallbackLanguage(new PlatformCulture(strLanguage));
                    System.Console.WriteLine(strLanguage + " failed, trying " + fallback + " (" + e1.Message + ")");
                    ciAR = new CultureInfo(fallback);
                }
                catch (CultureNotFoundException e2)
                {
                    // language not valid .NET culture, falling back to English
                    System.Console.WriteLine(strLanguage + " couldn't be set, using 'en' (" + e2.Message + ")");
                    ciAR = new CultureInfo("en");
                }
            }

            // Resource lookups, formatting and UI culture must all change together, or text and
            // number formats would disagree.
            AppResources.Culture = ciAR; // set the RESX for resource localization
            Thread.CurrentThread.CurrentCulture = ciAR;
            Thread.CurrentThread.CurrentUICulture = ciAR;


            // For the "en" case this stores an empty name, so GetCurrentCultureInfo takes its
            // fallback branch.
            m_strCultureInfo = ciAR.Name;
        }

        public string GetCurrentCultureInfo()
        {
            // With nothing stored, the name for "en" is worked out and cached in place of a call
            // to SetLocale; no culture is applied here.
            if (!string.IsNullOrEmpty(m_strCultureInfo)) return m_strCultureInfo;

            var current = AndroidLanguageToPlatform("en");
            m_strCultureInfo = current;
            return current;
        }

        /// <summary>
        /// Unlike AndroidLanguageToPlatform, "en" maps to "en-US" here; any other code is returned
        /// unchanged.
        /// </summary>
        public string GetNativeToServerLanguage(string strLanguage)
        {
            var strRealLanguage = strLanguage;
            switch (strLanguage)
            {
                case "ko":
                    strRealLanguage = "ko-KR";
                    break;
                case "en":
                    strRealLanguage = "en-US";
                    break;
                case "zh":
                    strRealLanguage = "zh-CN";
                    break;
            }

            return strRealLanguage;
        }

        public string GetNativeToDotnetLanguage(string strLanguage)
        {
            return AndroidLanguageToPlatform(strLanguage);
        }

        /// <summary>
        /// Only "ko", "en" and "zh" are rewritten; any other code, null included, passes through as
        /// given.
        /// </summary>
        string AndroidLanguageToPlatform(string androidLanguage)
        {
            string strRealLanguage = androidLanguage;
            switch (androidLanguage)
            {
                case "ko":
                    strRealLanguage = "ko-KR";
                    break;
                case "en":
                    strRealLanguage = ""; //일반 영어로 표기
                    break;
                case "zh":
                    strRealLanguage = "zh-CN";
                    break;
            }

            return strRealLanguage;
        }

        /// <summary>
        /// Swiss German ("gsw") is mapped to German (Switzerland) because .NET may not offer it as
        /// a culture; any other code is used as is.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);

            var strAndroid = platCulture.LanguageCode;
            if (strAndroid == "gsw")
                netLanguage = "de-CH";  // equivalent to German (Switzerland) for this app

            return netLanguage;
        }


    }


}
