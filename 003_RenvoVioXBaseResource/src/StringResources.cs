/*
 * Looks up localized strings by key for the language chosen in Settings. It picks one of three
 * resource sets from the culture that the platform ILocalize service reports, and keeps one
 * ResourceManager that all calls share. ClsUnit holds unit labels and the factor for converting
 * kilograms to pounds.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Base.Resource
{
    [ContentProperty("GetStringResources")]
    [Preserve(AllMembers = true)]
    public class StringResources
    {
        /// <summary>
        /// Shared by all callers. It is null until the first lookup, and that null is the condition
        /// for calling SetLocale on the platform service.
        /// </summary>
        private static Lazy<ResourceManager> ResMgr = null;

        public static string GetStringResources(string strText)
        {
            if (strText == null) return string.Empty;

            if(ResMgr == null)
            {
                Xamarin.Forms.DependencyService.Get<ILocalize>().SetLocale(Settings.GeneralSettingsLanguage);
            }

            CultureInfo ci = null;
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                ci = CultureInfo.GetCultureInfo(DependencyService.Get<ILocalize>().GetCurrentCultureInfo());
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                ci = CultureInfo.GetCultureInfo(DependencyService.Get<ILocalize>().GetCurrentCultureInfo());
            }

            // Builds a new manager on first use, or when AppResources.Culture differs from the
            // resolved culture, so the set can follow a change of language.
            if (ResMgr == null || Resx.AppResources.Culture != ci)
            {
                ResourceManager temp;

                var selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                // Names are matched exactly: only "ko-KR", "en" and "zh-CN" match a case. Anything
                // else, such as "en-US" or "zh-TW", falls to the default English set.
                switch (ci.Name)
                {
                    case "ko-KR":
                        selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_ko_KR";
                        temp = new ResourceManager(selectDic, typeof(RenvoVio.X.Base.Resource.Resx.AppResources_ko_KR).Assembly);
                        break;
                    case "en":
                        selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                        temp = new ResourceManager(selectDic, typeof(RenvoVio.X.Base.Resource.Resx.AppResources_en_US).Assembly);
                        break;
                    case "zh-CN":
                        selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN";
                        temp = new ResourceManager(selectDic, typeof(RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN).Assembly);
                        break;
                    default:
                        selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                        temp = new ResourceManager(selectDic, typeof(RenvoVio.X.Base.Resource.Resx.AppResources_en_US).Assembly);
                        break;
                }

                ResMgr = new Lazy<ResourceManager>(() => temp);
            }

            // ResourceManager.GetString returns null for an unknown key, so callers can get null
            // back here. A null key instead returns an empty string.
            return ResMgr.Value.GetString(strText, ci);
        }
    }

    public class ClsUnit {

        public ClsUnit()
        {
        }

        public static string BMI = "kg/m²";
        public static string PERCENT = "%";
        public static string MASS_KG = "kg";
        public static string MASS_LB = "lbs";
        /// <summary>
        /// Pounds per kilogram: 70 kg * 2.204667 gives about 154.33 lbs.
        /// </summary>
        public static float CONVERT_LB = 2.204667f;
    }
}
