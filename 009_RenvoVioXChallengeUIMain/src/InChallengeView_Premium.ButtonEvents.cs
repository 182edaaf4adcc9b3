/*
 * Handles the premium in-challenge dashboard's button taps and child-page callbacks: marketing and
 * addition-info cards, back-drop toggles, network-error refresh, the store update link, and
 * closing of pages opened from here. A card tap first stops with an offline message when offline,
 * then sets the back drop, then branches on the item's view code to an external browser, an in-app
 * web page held in m_CommonWebVewPage, or a landing route through goTimeLineLanding. Click logs
 * are sent fire-and-forget by async void methods that post JSON and clear the loading indicator
 * when they finish. View_EvtClose tears down whichever child page field is set, and SetSettings
 * and SetClearAll move dashboard data into shared settings or empty it. Most handlers catch every
 * exception, hide the tab blank through EvtSetVisibleTabBlank and write a server log.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        /// <summary>
        /// Handles a tap on a marketing content cell. Unlike the addition-info handler, no branch
        /// returns early here, so every code, including the external browser, ends by logging the
        /// click with the user's UID and the item's ContentsIDX.
        /// </summary>
        private void InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked(object sender, ChallengeContent e)
        {
            try
            {
                // Going offline stops the handler before the back drop changes or anything is
                // logged.
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                // With the back drop fixed at the bottom, passing its current open state leaves it
                // as it is; otherwise any card tap closes it.
                if(m_bIsFixedBackDropBottom == true)
                {
                    OpenBackDropView(m_bIsOpenBackDrop);
                }
                else
                {
                    OpenBackDropView(false);
                }
                
                // Codes other than the three named ones fall to the last branch, which behaves the
                // same as CommonPage.
                ChallengeMarketingInfoCode code = (ChallengeMarketingInfoCode)e.ViewCode;
                if (code == ChallengeMarketingInfoCode.WebView_ExternalBrowser)
                {
                    if(string.IsNullOrEmpty(e.OutLinkURL) == false && e.OutLinkURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            // The empty catch swallows a malformed URI or a failed launch, so the
                            // tap then has no visible effect but still gets logged.
                            Device.OpenUri(new Uri(e.OutLinkURL));
                        }
                        catch
                        {
                        }
                    }
                }
                else if (code == ChallengeMarketingInfoCode.WebView_In_App_Browsing)
                {
                    // The loading indicator is hidden before the web page is pushed, so it does
                    // not cover the new page.
                    this.SetIsLoading(false);

                    // Any earlier page reference is dropped here; the page built next gets its own
                    // event subscriptions.
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    CommonWebVewModel clsCommonWebVewModel = new CommonWebVewModel()
                    {
                        UseCommonWebViewCallBack = true,
                        HeaderTitle = "",
                        WebViewCallBackName = "",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth
                                                + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(clsCommonWebVewModel);
                    m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                    m_CommonWebVewPage.EvtClose += View_EvtClose;

                    // Handlers are attached before InitData and before the page is shown, so
                    // callbacks and close events reach this view.
                    m_CommonWebVewPage.InitData();

                    this.evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (code == ChallengeMarketingInfoCode.CommonPage)
                {
                    // An empty RendingCode means there is no landing target, and the tap only
                    // logs.
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }

                // API Call
                HttpContent httpContent = new StringContent((JsonConvert.SerializeObject(new { ID = ClsInterfaceSettings.getInstance().UID, ContentsIDX = e.ContentsIDX })),
                      Encoding.UTF8, "Application/json");

                // Loading is shown here and cleared by SetSetContentBannerLog when its request
                // ends. Because that method is async void, this handler returns before the request
                // completes.
                SetIsLoading(true);
                SetSetContentBannerLog(httpContent);
            }
            catch (Exception ex)
            {
                // Failures in the handler reset the tab blank and are reported to the server log
                // rather than rethrown into the UI event.
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles a tap on an addition-info cell. It differs from the marketing handler in three
        /// ways: the external-browser branch returns without logging, the in-app page carries a
        /// title, a callback name and an extra version parameter, and only the CommonPage branch
        /// logs, through SetCommonLog.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked(object sender, ChallengeAdditionInfo e)
        {
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                
                if (m_bIsFixedBackDropBottom == true)
                {
                    OpenBackDropView(m_bIsOpenBackDrop);
                }
                else
                {
                    OpenBackDropView(false);
                }

                ChallengeAdditionInfoCode code = (ChallengeAdditionInfoCode)e.ViewCode;
                if (code == ChallengeAdditionInfoCode.WebView_ExternalBrowser)
                {
                    if (string.IsNullOrEmpty(e.OutLinkURL) == false && e.OutLinkURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(e.OutLinkURL));
                        }
                        catch
                        {
                        }
                    }
                    // Returning here means external links from addition info are never logged.
                    return;
                }
                else if (code == ChallengeAdditionInfoCode.WebView_In_App_Browsing)
                {
                    this.SetIsLoading(false);

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    // UseCommonWebViewCallBack is left at its default here, unlike in the
                    // marketing page model.
                    CommonWebVewModel clsCommonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = e.Title,
                        WebViewCallBackName = "AdditionInfoCallBack",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth
                                                + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode + "&version=1"
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(clsCommonWebVewModel);
                    m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                    // Only the addition-info page subscribes to EvtComplete as well as EvtCallback
                    // and EvtClose.
                    m_CommonWebVewPage.EvtComplete += M_CommonWebVewPage_EvtComplete;
                    m_CommonWebVewPage.EvtClose += View_EvtClose;

                    m_CommonWebVewPage.InitData();
                    this.evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (code == ChallengeAdditionInfoCode.CommonPage)
                {
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        // Landing happens first, then the log is posted. The Device field records
                        // which route was taken; for example, RendingCode "MISSION" is logged as
                        // "AdditionInfo_MISSION".
                        goTimeLineLanding(e.RendingCode, e.RendingData);


                        // API Call
                        HttpContent httpContent = new StringContent((JsonConvert.SerializeObject(new { ID = ClsInterfaceSettings.getInstance().UID, ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, CUID = ClsInterfaceSettings.getInstance().CUID, Device = "AdditionInfo_" + e.RendingCode })),
                            Encoding.UTF8, "Application/json");

                        // SetCommonLog clears this loading state on every one of its exit paths.
                        SetIsLoading(true);
                        SetCommonLog(httpContent);
                    }
                }
                else
                {
                    // Other codes land the same way as CommonPage but send no log.
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Posts a generic log body to URL_SET_COMMON_LOG, passing URL_GET_CHARGEDCHALLEGE_PATH as
        /// the request path. It is async void, so callers cannot await it, and all errors are
        /// handled inside. Loading is cleared whether the response is null, failed or successful,
        /// and also after an exception.
        /// </summary>
        public async void SetCommonLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_COMMON_LOG;

                ResponseCode clsResponseCode = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                // A null response means no usable result came back; the method stops quietly after
                // clearing loading.
                if (clsResponseCode == null)
                {
                    SetIsLoading(false);

                    return;
                }
                else if (clsResponseCode.IsSuccess == false)
                {
                    // A failed response is only written to the console; the caller is not told.
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + clsResponseCode.ErrorMsg);
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Sends the marketing log body to URL_SET_MARKETING_LOG. It has the same structure as
        /// SetCommonLog: loading is cleared on every path and failures are only printed.
        /// </summary>
        public async void SetMarketingLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_MARKETING_LOG;

                ResponseCode clsResponseCode = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                if (clsResponseCode == null)
                {
                    SetIsLoading(false);

                    return;
                }
                else if (clsResponseCode.IsSuccess == false)
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetMarketingLog : " + strURL + ", Error : " + clsResponseCode.ErrorMsg);
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Sends the content-banner click log built by the marketing handler. It uses
        /// URL_GET_BANNER_PATH as the request path instead of the charged-challenge path, and
        /// otherwise follows SetCommonLog step for step.
        /// </summary>
        public async void SetSetContentBannerLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_CONTENTBANNER_CLICK_LOG;

                ResponseCode clsResponseCode = await network.HttpRequestAPI(strURL, httpContent, URL_GET_BANNER_PATH);

                if (clsResponseCode == null)
                {
                    SetIsLoading(false);

                    return;
                }
                else if (clsResponseCode.IsSuccess == false)
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + clsResponseCode.ErrorMsg);
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }
        
        /// <summary>
        /// Opens the detail mission list for a landing model. The mission ID is copied into strData
        /// on the caller's own object. The model is stored in m_challengeLandingModel, where
        /// DetailMissionListPageCreate reads it on a thread-pool task.
        /// </summary>
        public void MainView_DetailMissionListPage_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                challengeLandingModel.strData = challengeLandingModel.strMissionID;
                m_challengeLandingModel = challengeLandingModel;
                // The task is not awaited, so the catch below covers only the setup steps above,
                // such as a null model, and not failures inside page creation.
                Task.Run(DetailMissionListPageCreate);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// When the mission detail page reports a change, the dashboard is fetched again so the
        /// main view shows the new state.
        /// </summary>
        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : M_MissionDetailPage_EvtChanged()");

                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Raises the open-chat event only when dashboard data has loaded and it holds a non-empty
        /// chat URL; otherwise the tap does nothing. This handler has no exception guard of its
        /// own.
        /// </summary>
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            if (m_clsChargedMainAPIModel != null && string.IsNullOrEmpty(m_clsChargedMainAPIModel.OpenChatUrl) == false)
            {
                evtGoOpenChatting_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.OpenChatUrl);
            }
        }

        /// <summary>
        /// Forwards the tap unchanged to whoever shows the challenge info page.
        /// </summary>
        private void btnStartView_Clicked(object sender, EventArgs e)
        {
            EvtShowChallengeInfoPage?.Invoke(sender, e);
        }

        private void btnEndView_Clicked(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Hides the network-error overlay first and then reloads the dashboard data.
        /// </summary>
        private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : NetworkErrorRefresh_Clicked()");

                gridNetworkError.IsVisible = false;
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Market Open
                try
                {
                    string openURL = "";

                    if (Device.RuntimePlatform == "Android")
                    {
                        string packageName = "YOUR_PACKAGE_NAME";
                        openURL = "market://details?id=" + packageName;
                    }
                    else
                    {
                        string appID = "YOUR_APP_STORE_ID";
                        openURL = "https://itunes.apple.com/app/id/" + appID;
                    }

                    // The inner empty catch absorbs URI or launch failures, so a failed store open
                    // is neither shown nor logged.
                    Device.OpenUri(new Uri(openURL));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        
        /// <summary>
        /// Toggles the back drop between open and closed. Taps are ignored while its grid is
        /// hidden, which acts as the button's disabled state.
        /// </summary>
        private void BackDrop_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disable Button
                if (this.gridBackDrop.IsVisible == false)
                {
                    return;
                }

                OpenBackDropView(!m_bIsOpenBackDrop);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
                
        /// <summary>
        /// A tap on the dimmed background always closes the back drop, whatever its state.
        /// </summary>
        private void BackDropBackground_Clicked(object sender, EventArgs e)
        {
            try
            {
                OpenBackDropView(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }        

        private void AddMarketingView_Clicked(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Shared close handler for child pages opened from this view. The page fields are checked
        /// in a fixed order, and only the first one that is set gets closed. For example, if both
        /// m_MyMissionPage and m_CommonWebVewPage are set, the first call closes the mission page
        /// and a second close event is needed for the web page.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium()");

                // The mission and WelveTra pages are disposed before being handed to evtClose, and
                // the field is cleared afterwards, so the receiver still gets the page object.
                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage.Dispose();
                    this.evtClose(sender, m_MyMissionPage);
                    m_MyMissionPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage.Dispose();
                    this.evtClose(sender, m_ChallengeWelveTraPage);
                    m_ChallengeWelveTraPage = null;
                }
                else if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage.Dispose();
                    this.evtClose(sender, m_MissionDetailListPage);
                    m_MissionDetailListPage = null;
                }
                else if (m_MissionCurriculumWebviewPage != null)
                {
                    m_MissionCurriculumWebviewPage.Dispose();
                    this.evtClose(sender, m_MissionCurriculumWebviewPage);
                    m_MissionCurriculumWebviewPage = null;
                }
                else if (m_CameraMainPage != null)
                {
                    // The camera, certificate rule and web pages are passed to evtClose and
                    // cleared without a Dispose call here.
                    this.evtClose(sender, m_CameraMainPage);
                    m_CameraMainPage = null;
                }
                else if (m_CameraViewPageEdit != null)
                {
                    this.evtClose(sender, m_CameraViewPageEdit);
                    m_CameraViewPageEdit = null;
                }
                else if (m_MissionCertificateRulePage != null)
                {
                    this.evtClose(sender, m_MissionCertificateRulePage);
                    m_MissionCertificateRulePage = null;
                }
                else if (m_CommonWebVewPage != null)
                {
                    this.evtClose(sender, m_CommonWebVewPage);
                    m_CommonWebVewPage = null;
                }

                System.Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium() end 1");
                // Loading is cleared after any close, including when no page field was set.
                SetIsLoading(false);
                System.Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium() end2");
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        
        /// <summary>
        /// Copies challenge dates, nickname, the B2B flag and guide settings from the loaded
        /// dashboard model into the shared settings object. If no model has loaded, nothing
        /// changes.
        /// </summary>
        private void SetSettings()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // getInstance is the same accessor the click handlers read ChallengeID, UID and
                // CUID from, so these writes are what later requests and pages see.
                ClsVariableSettings clsVariableSetting = ClsInterfaceSettings.getInstance();
                clsVariableSetting.ChallengeStartDate = m_clsChargedMainAPIModel.ChallengeStartDateString;
                clsVariableSetting.ChallengeEndDate = m_clsChargedMainAPIModel.ChallengeEndDateString;
                clsVariableSetting.NickName = m_clsChargedMainAPIModel.NickName;
                clsVariableSetting.IsB2B = m_clsChargedMainAPIModel.IsB2B;

                clsVariableSetting.IsUseGuide = m_clsChargedMainAPIModel.IsUseGuide;
                clsVariableSetting.GuideNoMessage = m_clsChargedMainAPIModel.GuideNoMessage;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Empties the dashboard model's lists in place, keeping the list objects, and then
        /// re-renders through SetMainDashboardAPIData(false). The re-render runs even when no model
        /// has loaded.
        /// </summary>
        public void SetClearAll()
        {
            try
            {
                if (m_clsChargedMainAPIModel != null)
                {
                    if (m_clsChargedMainAPIModel.Banner != null)
                    {
                        m_clsChargedMainAPIModel.Banner.Clear();
                    }
                    if (m_clsChargedMainAPIModel.Calendar != null)
                    {
                        m_clsChargedMainAPIModel.Calendar.Clear();
                    }
                    // Each nested mission list is checked for null on its own, so a missing list
                    // does not stop the others from being cleared.
                    if (m_clsChargedMainAPIModel.Contents != null)
                    {
                        if (m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList != null)
                        {
                            m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList.Clear();
                        }
                        if (m_clsChargedMainAPIModel.Contents.BehaviorMissionList != null)
                        {
                            m_clsChargedMainAPIModel.Contents.BehaviorMissionList.Clear();
                        }
                        if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                        {
                            m_clsChargedMainAPIModel.Contents.DailyMissionList.Clear();
                        }
                        if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {
                            m_clsChargedMainAPIModel.Contents.WeeklyMissionList.Clear();
                        }
                    }
                    if (m_clsChargedMainAPIModel.ChallengeContentList != null)
                    {
                        m_clsChargedMainAPIModel.ChallengeContentList.Clear();
                    }
                    if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null)
                    {
                        m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Clear();
                    }
                    // CouponInfo itself is kept; only its line and grid are hidden, and only when
                    // coupon data exists.
                    if (m_clsChargedMainAPIModel.CouponInfo != null)
                    {
                        this.LineCouponInfo.IsVisible = false;
                        this.GridCouponInfo.IsVisible = false;
                    }
                }

                SetMainDashboardAPIData(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
