/*
 * Builds the URL of the diet-guide web page and exposes it to the page that binds to this view
 * model. The URL combines the country API base with the user's UID and the language and country
 * codes from settings. The model also raises property-change notifications and holds a reference
 * to the page that created it.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;

using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class NutritionExerciseGuideExtPageViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Property

        /// <summary>
        /// Applies NonSerialized to the event's compiler-generated backing field, not to the event
        /// itself.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 웹뷰

        public event EventHandler EvtPreServeyPage;

        #endregion

        #region 설문페이지 이동

        public string PageURL { get; private set; }

        #endregion

        public string CountryCode { get; set; }
        public string LanguageCode { get; set; }

        private Page page;

        private bool disposedValue = false;

        #endregion

        #region Constructor
        public NutritionExerciseGuideExtPageViewModel(Page page)
        {
            this.page = page;

            // 챌린지 화면 URL
            string strCountryApiUrl = Settings.GeneralSettingsCountryAPI;
            // With base B, UID u, language l and country c, the result is
            // "B/DietGuide/DietGuideView?UID=u&LanguageCode=l&CountryCode=c"; the values are
            // joined as they are, without URL encoding.
            this.PageURL = strCountryApiUrl + "/DietGuide/DietGuideView?UID=" + ClsInterfaceSettings.getInstance().UID + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode;

            OnPropertyChanged("");
        }


        #region Method

        /// <summary>
        /// "GuideSurvey" raises EvtPreServeyPage with null event args, while text starting with
        /// "http" is opened in the system browser.
        /// </summary>
        private void WebViewAlertCallback(string strJson)
        {
            // 설문 페이지 이동
            if (strJson.Equals("GuideSurvey"))
            {
                EvtPreServeyPage(this, null);
                return;
            }

            if (string.IsNullOrEmpty(strJson) == false)
            {
                if (strJson.IndexOf("http") == 0)
                {
                    try
                    {
                        Device.OpenUri(new Uri(strJson));
                    }
                    catch
                    {
                    }
                }

                return;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the flag is set, so repeated calls do nothing further.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #endregion
    }
}
