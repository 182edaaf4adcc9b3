/*
 * XAML markup extension that replaces a Text key with its localized string. When an instance is
 * constructed, it takes the language from Settings, has the ILocalize service convert it to a
 * culture, and rebuilds the static resource manager. ProvideValue later reads that shared manager
 * with the instance's own culture. If no string is found, it returns the key itself.
 */
using System;
using System.Globalization;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Base.Resource
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        readonly CultureInfo ci = null;

        /// <summary>
        /// Static, so each new instance replaces it. The set chosen by the most recently
        /// constructed extension serves every instance, while each instance keeps its own ci.
        /// </summary>
        private static Lazy<ResourceManager> ResMgr = null;

        public TranslateExtension()
        {
            ResourceManager temp;
            string selectLanguage = Xamarin.Forms.DependencyService.Get<ILocalize>().GetNativeToDotnetLanguage(RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage);
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                ci = CultureInfo.GetCultureInfo(selectLanguage);
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                ci = CultureInfo.GetCultureInfo(selectLanguage);
            }

            var selectDic = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
            // Exact name match, as in StringResources: "ko-KR", "en" and "zh-CN" get their own
            // sets, and every other culture gets the English one.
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

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null) return string.Empty;

            var OutputString = ResMgr.Value.GetString(Text, ci);
            // GetString returns null for a missing key, so the key itself is shown instead; for
            // example, an untranslated key Save displays as Save.
            if (OutputString == null)
            {
                OutputString = Text;
            }
            return OutputString;
        }
    }
}
