/*
 * Shows a nutrition and exercise guide as a hybrid web page whose address is built from the
 * current settings, with an overlay covering it while it loads. Script in the page reports through
 * the registered WebViewAlertCallback action: one fixed value opens a survey modal, and values
 * starting with http open in the device browser. Finishing the survey pops the modal, may raise
 * EvtChangeGuide, and replaces the web view with a new one at the same address. Dispose queues
 * cleanup of the view model, resources, subviews and global web view callbacks on the main thread,
 * at most once.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Settings = RenvoVio.X.Base.Interface.Settings;
using ClsInterfaceSettings = RenvoVio.X.Base.Interface.ClsInterfaceSettings;
 
using RenvoVio.X.Base.UI.Models;
using Plugin.Media;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class NutritionExerciseGuidePage : ContentPage, System.IDisposable
    {

        #region Event            

        public event EventHandler evtClose;
        public event EventHandler EvtChangeGuide;
        #endregion
        /// <summary>
        /// Kept so the web view rebuilt after the survey loads the same address; stays empty if
        /// building the address throws.
        /// </summary>
        private string m_strPageURL = "";
        #region Member Variable
        private NutritionExerciseGuidePageViewModel nutritionExerciseGuidePageViewModel;
        private PreServeyPage m_PreQuestionnairePage;
        private HybridWebView m_webView;
        private bool disposedValue = false;
        #endregion
        #region Init
        /// <summary>
        /// 생성자
        /// </summary>
        public NutritionExerciseGuidePage()
        {
            InitializeComponent();         

            // The overlay stays up until a navigation handler or the one-second timer in InitData
            // hides it.
            overlay.IsVisible = true;

            if (Device.RuntimePlatform == Device.Android)
            {
                // Runs only on Android and only while DisplayWidth is zero or negative.
                if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                    TextUtils.GetTextSize("", 0, 0, null);
            }

            InitData();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// 화면 초기화
        /// </summary>
        private void InitData()
        {
            // The view model keeps a reference to this page, takes its country and language codes
            // from Settings and becomes the binding context.
            nutritionExerciseGuidePageViewModel = new NutritionExerciseGuidePageViewModel(this);
            nutritionExerciseGuidePageViewModel.CountryCode = Settings.GeneralSettingsCountryCode;
            nutritionExerciseGuidePageViewModel.LanguageCode = Settings.GeneralServerLanguage;
            nutritionExerciseGuidePageViewModel.OnPropertyChanged("");
            BindingContext = nutritionExerciseGuidePageViewModel;

            m_webView = new HybridWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0),
            };
            // Script in the page must use this action name to reach WebViewAlertCallback.
            m_webView.RegisterAction("WebViewAlertCallback", WebViewAlertCallback);

            try
            {
                var countryCode = Settings.GeneralSettingsCountryAPI;
                // The address is the country API base, then the guide path, then CUID, challenge
                // ID, language code and country code as query values.
                m_strPageURL = $"{countryCode}/challenge_v3/ChallengeGuideView?CUID={ClsInterfaceSettings.getInstance().CUID}&challengeID={ClsInterfaceSettings.getInstance().ChallengeID}&LanguageCode={Settings.GeneralServerLanguage}&CountryCode={Settings.GeneralSettingsCountryCode}";
                // If the text can't form a Uri the view gets no address, but m_strPageURL still
                // keeps it.
                if (Uri.TryCreate(m_strPageURL, UriKind.RelativeOrAbsolute, out _))
                {
                    m_webView.Uri = m_strPageURL;
                }
            }
            catch
            {
            }

            WebContent.Content = m_webView;

            // Hides the overlay after one second even if no navigation event fires; returning
            // false stops the timer after one run.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (overlay != null)
                {
                    overlay.IsVisible = false;
                }
                return false;
            });
        }


        /// <summary>
        /// 설문화면으로 이동
        /// </summary>
        private void GoPreQuestionnairePage()
        {
            // Builds a new survey page each time, wires its complete and close handlers and pushes
            // it modally on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (m_PreQuestionnairePage != null)
                {
                    m_PreQuestionnairePage = null;
                }
                m_PreQuestionnairePage = new PreServeyPage(false);
                m_PreQuestionnairePage.evtComplete += M_PreQuestionnairePage_EvtComplete;
                m_PreQuestionnairePage.evtClose += M_PreQuestionnairePage_EvtClose;
                Navigation.PushModalAsync(m_PreQuestionnairePage, false);
            });
        }    

        private void M_PreQuestionnairePage_EvtComplete(object sender, EventArgs e)
        {
            // EvtChangeGuide is raised only for the BODY_STORY_LANDING page type, and before the
            // survey modal is popped.
            if (ClsInterfaceSettings.getInstance().ExtPageTypeCode == EXTPAGE_TYPE.BODY_STORY_LANDING)
            {
                EvtChangeGuide?.Invoke(sender, e);
            }
            Navigation.PopModalAsync(false);

            overlay.IsVisible = false;

            // On iOS the old view leaves WebContent at once; on other platforms it stays until the
            // queued replacement below swaps it out.
            if (Device.RuntimePlatform == Device.iOS)
            {
                m_webView = null;
                WebContent.Content = m_webView;
            }


            // The new HybridWebView reloads the saved address and registers the callback again,
            // since the earlier registration belonged to the discarded instance.
            Device.BeginInvokeOnMainThread(() =>
            {
            m_webView = new HybridWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0),
            };
            m_webView.Uri = m_strPageURL;
            m_webView.RegisterAction("WebViewAlertCallback", WebViewAlertCallback);

            WebContent.Content = m_webView;
            });
        }
        private void M_PreQuestionnairePage_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            overlay.IsVisible = false;
        }
        #endregion

        #region Click Event
        /// <summary>
        /// back 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Called without a null check, so evtClose must have a subscriber before the back
            // button is pressed.
            evtClose(sender, e);
        }
        /// <summary>
        /// 페이지 이동 후 
        /// </summary>
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            overlay.IsVisible = false;
        }
        private void Handle_OnNavigationCompleted(object sender, string e)
        {
            overlay.IsVisible = false;
        }
        #endregion

        /// <summary>
        /// 설문 버튼 클릭
        /// </summary>
        /// <param name="strJson"></param>
        private void WebViewAlertCallback(string strJson)
        {
            // strJson must not be null, because Equals is called on it before the empty check
            // below.
            if (strJson.Equals("GuideSurvey"))
            {
                GoPreQuestionnairePage();
            }
            else
            {
                if (!string.IsNullOrEmpty(strJson))
                {
                    // Only text beginning with http, which includes https, is opened; a malformed
                    // address makes the Uri constructor throw, and that is ignored.
                    if (strJson.IndexOf("http") == 0)
                    {
                        try
                        {
                            // 디바이스를 기본 브라우저로 URL로 이동.
                            Device.OpenUri(new Uri(strJson));
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private void WebView_Navigated(object sender, EventArgs e)
        {
            try
            {
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(),"","", "appdebug");
            }
        }

        /// <summary>
        /// Navigating shows the overlay and the navigated handlers hide it, so it covers each page
        /// load.
        /// </summary>
        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                overlay.IsVisible = true;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before the work is queued, so a second Dispose call queues nothing;
            // the disposing argument does not change what runs.
            if (!disposedValue)
            {
                disposedValue = true;
                Device.BeginInvokeOnMainThread(() =>
                {

                    if (nutritionExerciseGuidePageViewModel != null)
                        nutritionExerciseGuidePageViewModel.Dispose();
                    if (resourceDictionary != null)
                        resourceDictionary.Clear();
                    resourceDictionary = null;
                    // Subviews are removed before the global web view callbacks are cleared, all
                    // inside the same queued action.
                    CommonUtils.RemoveSubview(gridMainView, null);
                    System.GC.Collect();
                    FormsWebView.RemoveAllGlobalCallbacks();
                });
            }
        }
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }
    /// <summary>
    /// Binding source for the guide page; it holds the owning page, the country and language codes
    /// set by InitData, and a disposal flag.
    /// </summary>
    public class NutritionExerciseGuidePageViewModel : INotifyPropertyChanged , System.IDisposable
    {
        #region PropertyChange

        /// <summary>
        /// The attribute targets the event's backing field, so the subscriber list is left out of
        /// binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local makes the null check and the call use the same delegate even if
            // subscribers change in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region Property
        public string PageURL { get; private set; }
        /// <summary>
        /// 국가코드
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 언어 코드
        /// </summary>
        public string LanguageCode { get; set; }
        #endregion

        private Page page;
        #region Init
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="page"></param>
        public NutritionExerciseGuidePageViewModel(Page page)
        {
            this.page = page;            
            OnPropertyChanged("");
        }
        #endregion     

        #region Member Variable
        private bool disposedValue = false;
        #endregion

        #region Dispose

        /// <summary>
        /// Only marks the object as disposed; nothing is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// 웹뷰 비동기 처리 Model
    /// Param 명은 변경하지 말것
    /// </summary>
    public class WebViewAlertNutritionExerciseGuideModel
    {
        public string MessageType { get; set; }
        public string Result { get; set; }
    }

}
