/*
 * The constructor only stores the page and the two models, and nothing is shown until InitData
 * runs. InitData builds a HybridWebView, routes its navigation events to EvtIsLoading and its
 * WebViewAllFeedCallback action to EvtWebViewAllFeedCallback, then sets the feed URL and makes the
 * web view the Content. Dispose clears Content and the stored references.
 */
using System;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// "All feed" tab of the mission detail page: the charged-mission feed of every participant
    /// (IsAllFeed=true) in a web view. The page calls WebViewAllFeedCallback with a JSON string,
    /// which is handed on to EvtWebViewAllFeedCallback.
    /// </summary>
    public class MissionDetailListTotalFeedWebView : ContentView, IDisposable
    {
        Page page = null;
        ChallengeLandingModel m_ChallengeLandingModel = null;
        MissionDetailLandingData m_missionDetailLandingData = null;
        private HybridWebView m_webView = null;

        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler<string> EvtWebViewAllFeedCallback;

        public MissionDetailListTotalFeedWebView(Page page, ChallengeLandingModel challengeLandingModel, MissionDetailLandingData missionDetailLandingData)
        {
            this.page = page;
            m_ChallengeLandingModel = challengeLandingModel;
            m_missionDetailLandingData = missionDetailLandingData;
        }

        public void InitData()
        {
            try
            {
                m_webView = new HybridWebView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                };
                // EvtIsLoading is raised with true when navigation starts and false when it ends,
                // always with a null sender.
                m_webView.Navigated += (s, e) => EvtIsLoading?.Invoke(null, false);
                m_webView.Navigating += (s, e) => EvtIsLoading?.Invoke(null, true);
                m_webView.RegisterAction("WebViewAllFeedCallback", strJson => EvtWebViewAllFeedCallback?.Invoke(this, strJson));

                // What is sent is the hash code of MissionCategoryCode, not the code itself. Null
                // landing data gives an empty value, while a null MissionCategoryCode throws here;
                // the catch then logs it and Content stays unset.
                string strMissionCategoryCode = m_missionDetailLandingData == null ? "" : m_missionDetailLandingData.MissionCategoryCode.GetHashCode().ToString();
                // For example, with a DisplayWidthPX of 1080, (1080 - 63.9) / 3 gives 338.7. The
                // bool is concatenated as "True".
                float width = (ClsInterfaceSettings.getInstance().DisplayWidthPX - 63.9f) / 3.0f;
                m_webView.Uri = Settings.GeneralSettingsCountryAPI + "/chargedchallenge/GetChargedMissionFeed?CUID=" + ClsInterfaceSettings.getInstance().CUID
                    + "&challengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&MissionCategoryCode=" + strMissionCategoryCode + "&IsAllFeed=" + true + "&FeedWidth=" + width;
                Content = m_webView;

                // Returning false makes the timer fire once. After one second it turns loading off
                // even if Navigated has not been raised.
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

        public void Dispose()
        {
            // Content is cleared before the web view reference is dropped, so the web view leaves
            // the visual tree first.
            Content = null;
            m_webView = null;
            m_ChallengeLandingModel = null;
            m_missionDetailLandingData = null;
        }
    }
}
