/*
 * Shows a body contest info web page in a hybrid web view, with a candidate checkbox above it that
 * reflects and changes the user's contest status. The constructor sets the checkbox from the
 * status string, builds the web view's address from the shared settings singleton, and hooks
 * navigation events so a loading overlay covers the page while it loads. Ticking or unticking the
 * checkbox posts the new status to the server. On success the stored status and label are updated
 * and evtCandidateStatusChanged is raised. On failure the checkbox is flipped back under a
 * suppression flag and an alert is shown.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using System;
using System.Collections.Generic;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BodyContestInfoPage : ContentPage
    {
        /// <summary>
        /// Action name registered on the web view; payloads sent under this name reach
        /// WebViewAlertCallback.
        /// </summary>
        private const string COMMON_CALLBACK_NAME = "CommonWebVewCallBack";

        public event EventHandler evtClose;
        public event EventHandler<bool> evtCandidateStatusChanged;

        private string m_strCandidateStatus;

        private HybridWebView m_webView;

        private bool disposedValue;
        /// <summary>
        /// When true, the next OnCheckBoxChanged run resets it and returns without posting, so a
        /// programmatic revert doesn't send a request.
        /// </summary>
        private bool m_bCandidateNotUpdate;

        public BodyContestInfoPage(string candidateStatus)
        {
            InitializeComponent();

            m_strCandidateStatus = candidateStatus;

            // Must run after InitializeComponent, because it writes to chkCandidateStatus, which
            // the XAML creates.
            setCandidateStatus();

            // The address carries the current ChallengeID and UID from ClsInterfaceSettings, so
            // the page is tied to the values set when it is constructed.
            m_webView = new HybridWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0),
                Uri = Settings.GeneralSettingsCountryAPI + "/OnlineWelveTraChallenge/BodyContestInfoView?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&UID=" + ClsInterfaceSettings.getInstance().UID,
            };

            m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);

            if (m_webView != null)
            {
                // Navigating shows the overlay and Navigated hides it, so the overlay covers the
                // web view for each page load.
                m_webView.Navigated += M_webView_Navigated;
                m_webView.Navigating += M_webView_Navigating;
            }

            WebContent.Children.Add(m_webView);
        }

        void WebViewAlertCallback(string strJson)
        {
            try
            {
                if (!string.IsNullOrEmpty(strJson) && strJson.IndexOf("http") == 0)
                {
                    try
                    {
                        // A malformed address or a failed open is swallowed by the empty catch
                        // below and is not logged; only errors outside it reach ServerLog.
                        Device.OpenUri(new Uri(strJson));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_webView_Navigating(object sender, WebNavigatingEventArgs e)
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

        void setCandidateStatus()
        {
            // Null or empty status leaves the checkbox as the XAML defines it. "NONE" shows it
            // unticked and "APPLY" shows it ticked. "PASS" and any other value hide it with a
            // fixed label, which makes OnCheckBoxChanged ignore changes.
            if (!string.IsNullOrEmpty(m_strCandidateStatus) == true)
            {
                if (m_strCandidateStatus == "NONE")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_11;
                    chkCandidateStatus.ShowCheckBox = true;
                    chkCandidateStatus.IsChecked = false;
                }
                else if (m_strCandidateStatus == "APPLY")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_12;
                    chkCandidateStatus.ShowCheckBox = true;
                    chkCandidateStatus.IsChecked = true;
                }
                else if (m_strCandidateStatus == "PASS")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_13;
                    chkCandidateStatus.ShowCheckBox = false;
                }
                else
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_14;
                    chkCandidateStatus.ShowCheckBox = false;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Back only raises evtClose; the subscriber decides how the page is closed.
            evtClose(sender, e);
        }

        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Same effect as M_webView_Navigated: the overlay is hidden once navigation completes.
            overlay.IsVisible = false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Set first so that a second Dispose call does nothing.
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                // Removes gridMainView's child views so the page's visual tree can be released.
                CommonUtils.RemoveSubview(this.gridMainView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        void OnCheckBoxChanged(object sender, bool e)
        {
            if (m_bCandidateNotUpdate == true)
            {
                m_bCandidateNotUpdate = false;
                return;
            }

            // A hidden checkbox means the status is final (for example "PASS"), so no request is
            // sent.
            if (chkCandidateStatus.ShowCheckBox == false)
                return;

            // Hidden again in the finally block of SetBodyContestApplyAsync, whatever the outcome.
            overlay.IsVisible = true;

            HttpContent httpContent;

            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("CandidateStatus", (e == true) ? "APPLY" : "NONE")
            };

            httpContent = new FormUrlEncodedContent(list);

            // Not awaited; the method catches its own exceptions and clears the overlay itself.
            SetBodyContestApplyAsync(httpContent);
        }

        async void SetBodyContestApplyAsync(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();

                string strMethod = "SetBodyContestApply";
                ResponseCode responseCode = await network.HttpRequestAPI(strMethod, httpContent, "OnlineWelveTraChallenge", 10000);

                if (responseCode.IsSuccess == true)
                {
                    // The new status is read from the checkbox's current state rather than the
                    // event value; for example, ticked gives "APPLY" with label 12.
                    if (chkCandidateStatus.IsChecked == true)
                    {
                        m_strCandidateStatus = "APPLY";
                        chkCandidateStatus.Text = AppResources.online_welvetra_challenge_12;
                    }
                    else
                    {
                        m_strCandidateStatus = "NONE";
                        chkCandidateStatus.Text = AppResources.online_welvetra_challenge_11;
                    }

                    // Subscribers receive a null sender and the ticked state as the argument.
                    evtCandidateStatusChanged?.Invoke(null, chkCandidateStatus.IsChecked);
                }
                else
                {
                    // Flips the checkbox back to its previous state. If the control raises its
                    // change event during this assignment, the handler sees the flag, clears it
                    // and returns, so no second request is sent.
                    m_bCandidateNotUpdate = true;
                    chkCandidateStatus.IsChecked = !chkCandidateStatus.IsChecked;
                    m_bCandidateNotUpdate = false;

                    // The alert comes after the revert, so the checkbox already shows the old
                    // state when the server's message appears.
                    await DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
            finally
            {
                // Runs after success, failure or an exception, so the overlay never stays up after
                // a request.
                overlay.IsVisible = false;
            }
        }
    }
}
