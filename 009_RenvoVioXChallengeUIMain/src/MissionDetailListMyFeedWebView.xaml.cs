/*
 * Shows a mission feed web page inside a content view and passes its loading state and a page-side
 * callback to the owner through two events. The owner constructs the view and then calls InitData.
 * InitData builds the view model that becomes the binding context, creates the hybrid web view,
 * wires navigation handlers and a named callback action, and points the web view at a feed URL
 * built from app settings. Dispose tears down the binding context, view model, resources and
 * subviews, and a flag makes repeat calls do nothing.
 */
using System;
using System.ComponentModel;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionDetailListMyFeedWebView : ContentView, IDisposable
    {
        /// <summary>
        /// Only the constructor sets these references, except the view model, which InitData
        /// creates; Dispose sets them back to null.
        /// </summary>
        Page page = null;
        ChallengeLandingModel m_ChallengeLandingModel = null;
        MissionDetailListMyFeedWebViewModel m_MissionDetailListMyFeedWebViewModel = null;
        MissionDetailLandingData m_missionDetailLandingData = null;
        private HybridWebView m_webView = null;

        /// <summary>
        /// Raised with a null sender: true when navigation starts, false when it finishes, false
        /// once a second after InitData, and whatever value a forwarded view model loading signal
        /// carries.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Raised with this view as sender, carrying the raw JSON string the web page passes to the
        /// registered callback action.
        /// </summary>
        public event EventHandler<string> EvtWebViewMyFeedCallback;

        public MissionDetailListMyFeedWebView(Page page, ChallengeLandingModel challengeLandingModel, MissionDetailLandingData missionDetailLandingData)
        {
            try
            {
                this.page = page;
                m_ChallengeLandingModel = challengeLandingModel;
                m_missionDetailLandingData = missionDetailLandingData;
                
                // Exceptions from construction are written to the server log and not rethrown, so
                // the caller still gets a view back.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void InitData()
        {
            try
            {
                // The view model constructor reads MissionCategoryCode without a null check, so
                // null landing data throws here and goes to the outer catch before the web view is
                // created.
                m_MissionDetailListMyFeedWebViewModel = new MissionDetailListMyFeedWebViewModel(this.page, m_missionDetailLandingData);
                m_MissionDetailListMyFeedWebViewModel.CountryCode = Settings.GeneralSettingsCountryCode;
                m_MissionDetailListMyFeedWebViewModel.LanguageCode = Settings.GeneralServerLanguage;
                // An empty property name tells bindings that every property changed, so they pick
                // up the codes just assigned.
                m_MissionDetailListMyFeedWebViewModel.OnPropertyChanged("");

                BindingContext = m_MissionDetailListMyFeedWebViewModel;

                m_webView = new HybridWebView();
                
                m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                m_webView.BackgroundColor = Color.White;
                m_webView.Margin = new Thickness(0, 0);
                
                m_webView.Navigated += WebView_Navigated;
                m_webView.Navigating += WebView_Navigating;
                // When page script invokes the action named WebViewMyFeedCallback, it reaches
                // WebViewMyFeedCallback below, which raises EvtWebViewMyFeedCallback.
                m_webView.RegisterAction("WebViewMyFeedCallback", WebViewMyFeedCallback);
                
                try
                {
                    String pageUrl = Settings.GeneralSettingsCountryAPI;
                    String pageMissionCategoryCode = "";
                    if (m_missionDetailLandingData != null)
                    {
                        // The category goes out as the text of MissionCategoryCode's hash code,
                        // not the code itself; with no landing data the parameter stays empty.
                        pageMissionCategoryCode = m_missionDetailLandingData.MissionCategoryCode.GetHashCode().ToString();
                    }
                    
                    // Subtracts a fixed 63.9 pixels from the display width and splits the rest
                    // into three columns; for example, 1080 px gives (1080 − 63.9) / 3 = 338.7.
                    float width = (ClsInterfaceSettings.getInstance().DisplayWidthPX -  63.9f)/3.0f;

                    // Unlike the view model's PageURL, this URL has no country or language code,
                    // and the boolean is appended as the text "False".
                    string pageURL = pageUrl + "/chargedchallenge/GetChargedMissionFeed?CUID=" + ClsInterfaceSettings.getInstance().CUID + "&challengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&MissionCategoryCode=" + pageMissionCategoryCode + "&IsAllFeed="+ false + "&FeedWidth=" + width;
                    System.Console.WriteLine("WELVETRA Xamarin : WebContent.Source = " + pageURL);
                    // Uri is set only when TryCreate accepts the string; any exception in this
                    // block is ignored, and the web view is still shown without a source.
                    if (Uri.TryCreate(pageURL, UriKind.RelativeOrAbsolute, out Uri uriResult))
                    {
                        m_webView.Uri = pageURL;
                    }
                }
                catch
                {
                }

                WebContent.Content = m_webView;

                // The timer callback returns false, so it runs only once, one second later, and
                // reports loading as finished whether or not navigation has completed.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading?.Invoke(null, false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void Handle_OnNavigationStarted(object sender, DecisionHandlerDelegate e)
        {
            System.Console.WriteLine("WELVETRA Xamarin : Handle_OnNavigationStarted MyFeed");
        }

        void Handle_OnNavigationError(object sender, int e)
        {
            System.Console.WriteLine("WELVETRA Xamarin : Handle_OnNavigationError MyFeed");
        }

        void Handle_OnNavigationCompleted(object sender, string e)
        {
            System.Console.WriteLine("WELVETRA Xamarin : Handle_OnNavigationCompleted MyFeed");
            // Clears the loading state when navigation completes, the same as WebView_Navigated.
            EvtIsLoading?.Invoke(null, false);
        }

        void M_MissionDetailListMyFeedWebViewModel_EvtIsLoading(object sender, bool e)
        {
            System.Console.WriteLine("WELVETRA Xamarin : M_MissionDetailListMyFeedWebViewModel_EvtIsLoading");
            // Passes the view model's loading flag unchanged to this view's listeners.
            EvtIsLoading?.Invoke(null, e);
        }


        void WebView_Navigated(object sender, EventArgs e)
        {
            try
            {
                EvtIsLoading?.Invoke(null, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
               // Pairs with WebView_Navigated (true here, false there), so listeners see a loading
               // state for each navigation.
               EvtIsLoading?.Invoke(null, true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void WebViewMyFeedCallback(string strJson)
        {
            try
            {
                EvtWebViewMyFeedCallback?.Invoke(this, strJson);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }



        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// The disposing flag is not checked; the first call does all the cleanup and later calls
        /// return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                // After InitData, BindingContext holds the view model, so it is disposed here and
                // again through the field below; the view model's own flag makes the second call
                // do nothing.
                if (BindingContext != null)
                {
                    (BindingContext as IDisposable)?.Dispose();
                }
                BindingContext = null;

                if (m_ChallengeLandingModel != null)
                {
                    m_ChallengeLandingModel = null;
                }

                if (m_MissionDetailListMyFeedWebViewModel != null)
                {
                    m_MissionDetailListMyFeedWebViewModel.Dispose();
                    m_MissionDetailListMyFeedWebViewModel = null;
                }

                if (m_missionDetailLandingData != null)
                {
                    m_missionDetailLandingData = null;
                }

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear(); 
                }
                resourceDictionary = null;

                // Removes the children of gridMainView through the shared helper.
                CommonUtils.RemoveSubview(gridMainView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Builds the feed URL once in its constructor, with country and language codes, and exposes it
    /// read-only as PageURL; Dispose only records that it has run.
    /// </summary>
    public class MissionDetailListMyFeedWebViewModel : INotifyPropertyChanged, IDisposable
    {
        const int FEED_COUNT = 3;

        Page page = null;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(String propertyName)
        {
            // Copies the handler to a local, so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string PageURL { get; private set; }

        public string CountryCode { get; set; }
        public string LanguageCode { get; set; }

        public MissionDetailListMyFeedWebViewModel(Page page, MissionDetailLandingData missionDetailLandingData)
        {
            this.page = page;

            String pageUrl = Settings.GeneralSettingsCountryAPI;
            // Unlike the view, this does not check the landing data, so passing null throws here.
            String pageMissionCategoryCode = missionDetailLandingData.MissionCategoryCode.GetHashCode().ToString();

            float width = (ClsInterfaceSettings.getInstance().DisplayWidthPX - 63.9f) / 3.0f;

            try
            {
                string pageURL = pageUrl + "/chargedchallenge/GetChargedMissionFeed?CUID=" + ClsInterfaceSettings.getInstance().CUID + "&challengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&MissionCategoryCode=" + pageMissionCategoryCode + "&IsAllFeed=" + false + "&FeedWidth=" + width + "&CountryCode=" + Settings.GeneralSettingsCountryCode + "&LanguageCode="+Settings.GeneralServerLanguage;
                // PageURL stays null if TryCreate rejects the string or building it throws.
                if (Uri.TryCreate(pageURL, UriKind.RelativeOrAbsolute, out Uri uriResult))
                {
                    PageURL = pageURL;
                }
            }
            catch
            {
            }

            OnPropertyChanged("");
        }


        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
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
