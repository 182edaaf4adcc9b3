/*
 * Shows a diet-guide web page in a HybridWebView and handles the messages that page sends back.
 * The view model builds the page URL from settings, and InitData loads it into a new web view
 * placed in the XAML WebContent container. The page script calls the registered callback:
 * "GuideSurvey" opens the survey page modally, and any string beginning with "http" opens in the
 * system browser. While the page is on screen, the web view's navigation events show and hide the
 * loading overlay. When the survey completes, the web view is rebuilt from the same URL so the
 * guide loads anew. The back button only raises EvtClose, so the owner decides how the page is
 * dismissed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI.Shared;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NutritionExerciseGuideExtPage : ContentPage, IDisposable
    {
        #region Property
        /// <summary>
        /// Name the page script must use to reach WebViewAlertCallback; it is registered on every
        /// HybridWebView this page creates, both in InitData and after the survey completes.
        /// </summary>
        private const string COMMON_CALLBACK_NAME = "WebViewAlertCallback";

        /// <summary>
        /// Raised by the back button; the page never pops itself, so without a subscriber pressing
        /// back does nothing.
        /// </summary>
        public event EventHandler EvtClose;
        public event EventHandler EvtPreServeyPage;

        private NutritionExerciseGuideExtPageViewModel m_NutritionExerciseGuideExtPageViewModel;

        private CommonWebVewModel m_CommonWebVewModel;
        private WebViewDataModel m_WebViewDataModel;
        private JsonSerializer m_serializer;

        /// <summary>
        /// Replaced after a completed survey, so OnAppearing and OnDisappearing act on whichever
        /// instance the field holds at that moment; it can be null.
        /// </summary>
        private HybridWebView m_webView = null;

        private CommonWebVewPageNew m_CommonWebVewSubPage;

        private PreServeyPage m_PreServeyPage;

        private bool disposedValue = false;

        #endregion

        private object challengeLandingDataModel;
        #region Constructor
        public NutritionExerciseGuideExtPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent because InitData writes to WebContent and, on
            // failure, to overlay, both created from XAML.
            InitData();
        }
        #endregion

        #region Events

        public void InitData()
        {
            try
            {
                // The view model computes PageURL in its constructor, and that value is read below
                // as the web view's Uri.
                m_NutritionExerciseGuideExtPageViewModel = new NutritionExerciseGuideExtPageViewModel(this);
                m_NutritionExerciseGuideExtPageViewModel.CountryCode = Settings.GeneralSettingsCountryCode;
                m_NutritionExerciseGuideExtPageViewModel.LanguageCode = Settings.GeneralServerLanguage;
                m_NutritionExerciseGuideExtPageViewModel.EvtPreServeyPage += M_NutritionExerciseGuideExtPageViewModel_EvtPreServeyPage;

                // An empty property name tells listeners that every property may have changed.
                m_NutritionExerciseGuideExtPageViewModel.OnPropertyChanged("");

                BindingContext = m_NutritionExerciseGuideExtPageViewModel;

                m_serializer = new Newtonsoft.Json.JsonSerializer();

                m_webView = new HybridWebView();

                m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                m_webView.BackgroundColor = Color.White;

                m_webView.Margin = new Thickness(0, 0);

                Console.WriteLine("WELVETRA Xamarin - NutritionExerciseGuideExtPage : Uri = " + m_NutritionExerciseGuideExtPageViewModel.PageURL);

                // PageURL is fixed when the view model is constructed; settings changed after that
                // are not picked up here.
                m_webView.Uri = m_NutritionExerciseGuideExtPageViewModel.PageURL;

                // Without this registration, messages from the page script would not reach
                // WebViewAlertCallback.
                m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);

                WebContent.Content = m_webView;
            }
            catch (Exception ex) 
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                // Hides the overlay so a failed setup does not leave the page stuck behind the
                // loading layer.
                SetIsLoading(false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // m_webView is null if InitData threw before creating it, and briefly on iOS while the
            // view is being rebuilt.
            if (m_webView != null)
            {
                m_webView.Navigated += WebView_Navigated;
                m_webView.Navigating += WebView_Navigating;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Mirrors the subscription in OnAppearing, so pushing the survey modal and returning
            // does not attach duplicate handlers.
            if (m_webView != null)
            {
                m_webView.Navigated -= WebView_Navigated;
                m_webView.Navigating -= WebView_Navigating;
            }
        }

        private void WebView_Navigated(object sender, EventArgs e)
        {
            try
            {
                // Navigating shows the overlay and Navigated hides it, so each load inside the web
                // view is covered by the indicator.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                SetIsLoading(true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                EvtClose?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// A null message throws at Equals and is logged by the outer catch; an empty message, or
        /// one not starting with "http", is ignored.
        /// </summary>
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                if (strJson.Equals("GuideSurvey"))
                {
                    // 설문화면 이동
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        // A fresh survey page is created on each request; the UI work is queued to
                        // the main thread because the script callback may arrive on another
                        // thread.
                        m_PreServeyPage = new PreServeyPage(false);
                        m_PreServeyPage.evtComplete += M_PreServeyPage_EvtComplete;
                        m_PreServeyPage.evtClose += M_PreServeyPage_EvtClose;

                        Navigation.PushModalAsync(m_PreServeyPage, true);
                    });
                }
                else
                {
                    if (!string.IsNullOrEmpty(strJson))
                    {
                        // IndexOf returning 0 means the text starts with "http", which also
                        // matches "https".
                        if (strJson.IndexOf("http") == 0)
                        {
                            try
                            {
                                // A string the Uri constructor cannot parse throws here, and the
                                // empty catch makes that link do nothing.
                                Device.OpenUri(new Uri(strJson));
                            }
                            catch 
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_PreServeyPage_EvtClose(object sender, EventArgs e)
        {
            // Closing the survey only removes the modal, and the current web view stays as it was.
            Navigation?.PopModalAsync();
        }

        private void M_PreServeyPage_EvtComplete(object sender, EventArgs e)
        {
            Navigation?.PopModalAsync();

            // On iOS the old web view is first taken out of the layout before a new one is
            // created.
            if (Device.RuntimePlatform == "iOS")
            {
                // 완료후 WebView 해제 후 재성성
                m_webView = null;
                WebContent.Content = m_webView;
            }

            Device.BeginInvokeOnMainThread(() => 
            {
                // The rebuild repeats InitData's setup, and the callback is registered again
                // because the new instance has none.
                m_webView = new HybridWebView();

                m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                m_webView.BackgroundColor = Color.White;

                m_webView.Margin = new Thickness(0, 0);

                m_webView.Uri = m_NutritionExerciseGuideExtPageViewModel.PageURL;

                m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);

                WebContent.Content = m_webView;
            });
        }

        private void EvtIsLoading(object sender, bool e)
        {
            try
            {
                SetIsLoading(e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 설문 페이지
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_NutritionExerciseGuideExtPageViewModel_EvtPreServeyPage(object sender, EventArgs e)
        {
           
        }
        #endregion

        #region Method

        /// <summary>
        /// overlay is the XAML loading layer: true shows it above the content and false hides it.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the flag is set, so later calls have no further effect.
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
    }
}
