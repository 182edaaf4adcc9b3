/*
 * Shows a server-rendered body contest result view inside a HybridWebView, and opens an enlarged
 * image page when the web content calls back. The constructor builds the web view, ties its
 * Navigating and Navigated events to the loading overlay, registers one named callback action, and
 * then sets the URL from the country API setting plus the challenge and user identifiers. A
 * callback waits one second and then pushes a BodyContestImageExtendPage modally. That page's own
 * close event pops it again. Closing this page is left to subscribers of evtClose.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Main {
    public partial class BodyContestResultPage : ContentPage {
        /// <summary>
        /// Raised only from the close button; the page does not pop itself, so a listener must
        /// remove it.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// The web content has to call back using this exact name to reach ImageWebViewCallBack.
        /// </summary>
        const string COMMON_CALLBACK_NAME = "ImageWebViewCallBack";
        /// <summary>
        /// Keeps the latest image page so its close handler stays attached; each callback replaces
        /// it with a new page.
        /// </summary>
        BodyContestImageExtendPage m_bodyContestImageExtend;
        HybridWebView m_webView;
        #region IDisposable Support
        /// <summary>
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

		public BodyContestResultPage(){

            InitializeComponent();

            m_webView = new HybridWebView()
            {
                 VerticalOptions = LayoutOptions.FillAndExpand,
                 HorizontalOptions = LayoutOptions.FillAndExpand,
                 BackgroundColor = Color.White,
                 Margin = new Thickness(0,0)
            };

            m_webView.Navigated += M_webView_Navigated;
            m_webView.Navigating += M_webView_Navigating;

            m_webView.RegisterAction(COMMON_CALLBACK_NAME, ImageWebViewCallBack);

            // For example, ChallengeID 42 and CUID 7 give "<country
            // API>/OnlineWelveTraChallenge/BodyContestResultView?ChallengeID=42&CUID=7"; the
            // values are concatenated as they are.
            m_webView.Uri = Settings.GeneralSettingsCountryAPI + "/OnlineWelveTraChallenge/BodyContestResultView?ChallengeID=" + ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID + "&CUID=" + ClsInterfaceSettings.getInstance().CUID;

            WebContent.Children.Add(m_webView);
        }

        void ImageWebViewCallBack(string strJson) {
            try {
                // Returning false makes the timer fire once, 1000 ms after the callback, on the UI
                // thread, where pushing a page is allowed.
                Device.StartTimer(TimeSpan.FromMilliseconds(1000), () => {
                    GoBodyContentImage(strJson);
                    return false;
                });

            }catch(Exception e) {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        void GoBodyContentImage(string strJson) {
            m_bodyContestImageExtend = new BodyContestImageExtendPage(strJson);
            m_bodyContestImageExtend.evtClose += BodyContestImageExtend_evtClose;

            // The push is started without animation and not awaited, so this method returns before
            // the page appears.
            Navigation.PushModalAsync(m_bodyContestImageExtend,false);
        }

        void BodyContestImageExtend_evtClose(object sender, EventArgs e) {
            Navigation.PopModalAsync(false);
            // Forces a collection of every generation straight after the pop is started.
            System.GC.Collect(System.GC.MaxGeneration);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
        }

        private void M_webView_Navigating(object sender, WebNavigatingEventArgs e) {
            try {
                // Navigating turns the overlay on and Navigated turns it off, so the overlay
                // covers the view while each page loads.
                SetIsLoading(true);
            } catch(Exception ex) {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_webView_Navigated(object sender, WebNavigatedEventArgs e) {
            try {
                SetIsLoading(false);
            } catch(Exception ex) {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
        }

        public void SetIsLoading(bool bStatus) {
            try {
                overlay.IsVisible = bStatus;
            } catch (Exception e) {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                // The flag is set before cleanup starts, so a second call skips clearing the
                // resources and removing gridMainView's children.
                disposedValue = true;

                if (resourceDictionary != null) {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                CommonUtils.RemoveSubview(gridMainView);
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        #endregion
        
        private void btnClose_Clicked(object sender, EventArgs e) {
            // Passes the button's sender and arguments on unchanged.
            evtClose(sender, e);
        }
    }
}
