/*
 * Shows a challenge application screen as a hybrid web view and lets the user open a modal entry
 * page to apply. The constructor builds the web view, hooks its navigation events to a loading
 * overlay, registers a callback the web content can call, and loads a URL built from the country
 * API setting plus the current challenge ID and UID. OnAppearing disables the apply button unless
 * a usable status was passed in. The back button and a completed entry both raise evtClose,
 * leaving closing to the subscriber.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Network;


namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineWelveTraChallengeApply : ContentPage
    {

        /// <summary>
        /// Key passed to RegisterAction so that calls under this name reach WebViewAlertCallback.
        /// </summary>
        private const string COMMON_CALLBACK_NAME = "CommonWebVewCallBack";
        private EntryOnlineChallengePage m_EntryChallengePage;
        private HybridWebView m_webView;

        /// <summary>
        /// Invoked without a null check in BackButton_Clicked, so a subscriber must be attached
        /// before the back button is pressed.
        /// </summary>
        public event EventHandler evtClose;
        public OnlineWelveTraChallengeApply(string status)
        {
            Console.WriteLine($"WELVETRA Xamarin - OnlineWelveTraChallengeApply() ");
            InitializeComponent();
            // Read later in OnAppearing; a null or empty status counts as closed.
            mStatus = status;

            m_webView = new HybridWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0)
            };

            m_webView.Navigated += M_webView_Navigated;
            m_webView.Navigating += M_webView_Navigating;
            m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);
            // For example, an API setting of "A", ChallengeID 5 and UID "u" give
            // A/OnlineWelveTraChallenge/ChallengeApplyView?ChallengeID=5&UID=u; the values are
            // inserted without escaping.
            m_webView.Uri = $"{Settings.GeneralSettingsCountryAPI}/OnlineWelveTraChallenge/ChallengeApplyView?" +
                            $"ChallengeID={ClsInterfaceSettings.getInstance().ChallengeID}&" +
                            $"UID={ClsInterfaceSettings.getInstance().UID}";

            Console.WriteLine($"WELVETRA Xamarin - OnlineWelveTraChallengeApply() Uri = {m_webView.Uri}");
            this.WebContent.Children.Add(m_webView);
        }

        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                if (!string.IsNullOrEmpty(strJson))
                {
                    // Only strings that begin with "http" (which includes "https") are opened in
                    // the device browser; any other payload is ignored. A malformed URI or open
                    // failure is swallowed by the inner catch, not logged.
                    if (strJson.IndexOf("http") == 0 )
                    {
                        try { Device.OpenUri(new Uri(strJson));  } catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        string mStatus = string.Empty;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The match is exact and case-sensitive, so any value other than empty, null or "OFF"
            // leaves the button enabled.
            if(string.IsNullOrEmpty(mStatus) || mStatus=="OFF")
            {
                this.btnApply.IsEnabled = false;
                // The text tells the user that the application period has ended.
                this.btnApply.Text = "신청기간이 종료되었습니다.";
            }
        }

        private void M_webView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // Navigating shows the overlay and Navigated hides it, so it covers the page while
                // a load is in progress.
                SetIsLoading(true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            evtClose(sender, e);
        }

        public void SetIsLoading(bool bStatus)
        {
            try
            {
                this.overlay.IsVisible = bStatus;
            }
            catch(Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        #region Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Set before the cleanup so that a second Dispose call does nothing.
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                CommonUtils.RemoveSubview(this.gridMainView, null);
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        private bool disposedValue = false; // To detect redundant calls

        #endregion
        private void BtnApply_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_EntryChallengePage != null)
                {
                    m_EntryChallengePage = null;
                }
                // A new entry page is created on every click, so handlers attached to an earlier
                // instance stay on that instance.
                m_EntryChallengePage = new EntryOnlineChallengePage(0);

                var model = new ChallengeInfoModel
                {
                    PrivacyAgreeUrl = "https://cdn.example/ChallengeAgree/privacy_challenge.html",
                    ServiceAgreeUrl = "https://cdn.example/ChallengeAgree/service_challenge.html",
                    SensitiveAgreeUrl = "https://cdn.example/ChallengeAgree/privacy_challenge.html#mingam",
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID
                };
                m_EntryChallengePage.challengeInfoModel = model;
                m_EntryChallengePage.evtClose += EntryChallengePage_evtClose;
                m_EntryChallengePage.evtCompleteEntryChallenge += M_EntryChallengePage_evtCompleteEntryChallenge;

                // Pushed without animation and not awaited; failures raised before the first await
                // land in the empty catch and are dropped.
                this.Navigation.PushModalAsync(m_EntryChallengePage,false);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Completing the entry closes this page too, with the entry page as sender.
        /// </summary>
        private void M_EntryChallengePage_evtCompleteEntryChallenge(object sender, EventArgs e)
        {
            try
            {
                evtClose(sender, e);
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Closing the entry page without completing it leaves this page open and unchanged.
        /// </summary>
        private void EntryChallengePage_evtClose(object sender, EventArgs e)
        {
            
        }
    }
}
