/*
 * Shows the server-rendered body contest voting view in a HybridWebView and reacts to one named
 * callback from the web content. The constructor wires the navigation events to the loading
 * overlay, registers the callback, and builds the voting URL from the country API setting, the
 * challenge ID and the CUID. If the callback text starts with "CLOSE", it shows that message and
 * then raises evtClose. Any other text is passed, after a one-second delay, to a modal
 * BodyContestImageExtendPage, which pops itself through its close event. Dispose clears the
 * resource dictionary and hands gridMainView to CommonUtils.RemoveSubview.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Main {
    public partial class BodyContestVotePage : ContentPage {
        public event EventHandler evtClose;
        /// <summary>
        /// The same callback name serves both the close message and the image request; the payload
        /// text tells them apart.
        /// </summary>
        const string COMMON_CALLBACK_NAME = "ImageWebViewCallBack";
        BodyContestImageExtendPage m_bodyContestImageExtend;
        HybridWebView m_webView;
        #region IDisposable Support
        private bool disposedValue = false;

		public BodyContestVotePage(){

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
            // API>/OnlineWelveTraChallenge/BodyContestVote?ChallengeID=42&CUID=7".
            m_webView.Uri = Settings.GeneralSettingsCountryAPI + "/OnlineWelveTraChallenge/BodyContestVote?ChallengeID=" + ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID + "&CUID=" + ClsInterfaceSettings.getInstance().CUID;

            WebContent.Children.Add(m_webView);
        }
        
        async void ImageWebViewCallBack(string strJson) {
            try {

                // IndexOf equal to 0 means the text starts with "CLOSE". For example, "CLOSE:Vote
                // saved" shows "Vote saved" with an empty title and the button text from
                // common_string_1.
                if (strJson.IndexOf("CLOSE") == 0) {

                    await DisplayAlert("", strJson.Replace("CLOSE:", ""), AppResources.common_string_1);
                    
                    // Runs only after the user dismisses the alert. The sender and arguments are
                    // null, and the return keeps a close message from also opening an image page.
                    evtClose(null, null);
                    return;
                }

                // Fires once after one second on the UI thread, because the lambda returns false.
                Device.StartTimer(TimeSpan.FromMilliseconds(1000), () => {
                    GoBodyContestImage(strJson);
                    return false;
                });


            } catch (Exception e) {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        void GoBodyContestImage(string strJson) {
            m_bodyContestImageExtend = new BodyContestImageExtendPage(strJson);
            m_bodyContestImageExtend.evtClose += BodyContestImageExtend_evtClose;

            // Pushed without animation and not awaited; BodyContestImageExtend_evtClose pops it
            // later.
            Navigation.PushModalAsync(m_bodyContestImageExtend,false);
        }

        void BodyContestImageExtend_evtClose(object sender, EventArgs e) {
            Navigation.PopModalAsync(false);
            // Forces a collection of every generation right after the modal pop is started.
            System.GC.Collect(System.GC.MaxGeneration);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
        }

        private void M_webView_Navigating(object sender, WebNavigatingEventArgs e) {
            try {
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
                // Setting the flag first makes any repeated Dispose call a no-op.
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
       
        /// <summary>
        /// Forwards the completion to evtClose with the same sender and arguments, and logs any
        /// exception instead of throwing it.
        /// </summary>
        private void M_EntryChallengePage_evtCompleteEntryChallenge(object sender, EventArgs e) {
            try {
                evtClose(sender, e);
            } catch (Exception ex) {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void EntryChallengePage_evtClose(object sender, EventArgs e) {
            
        }
    }
}
