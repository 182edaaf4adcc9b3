/*
 * Handles the taps and callbacks of a challenge dashboard view. Its main jobs are routing a
 * captured photo, opening web or external pages from coupon, marketing and addition-info rows,
 * sending click logs to the server, closing child pages, and copying or clearing the dashboard
 * model. The shared model `m_clsChargedMainAPIModel` feeds the coupon, chat, QnA, settings and
 * clear handlers. The child page fields (`m_CommonWebVewPage`, `m_MyMissionPage` and others) are
 * created here or elsewhere and released in `View_EvtClose`. Handlers that send a log turn the
 * loading flag on just before the async log call, and that call turns it off on every path.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;




namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        /// <summary>
        /// Routes a captured photo by landing code. The mission code updates the selected mission
        /// card in place and refreshes the dashboard. Any other code is forwarded to every child
        /// page that is currently open, so more than one page can receive the same image.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                // A null `strLandingData` throws here. The outer catch handles it, so nothing is
                // forwarded and the dashboard is not refreshed.
                if (strLandingData.Equals(TAKEPHOTO_CODE_MISSOIN))
                {
                    // Mission で Before/After 写真を撮影した場合
                    if (m_SelectedChargedMissionCardContextData != null && !string.IsNullOrEmpty(strPath))
                    {
                        // The card is only marked when both a selected card and a non-empty path
                        // exist. The dashboard refresh further down runs either way.
                        m_SelectedChargedMissionCardContextData.IsChecked = true;
                        // A certificate code of 0 or 1 is raised to 2, and the display text is
                        // rebuilt from the new code. A card already at 3 keeps its code and text.
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                        {
                            CertificateMissionCategoryNameConverter certificateMissionCategoryNameConverter = new CertificateMissionCategoryNameConverter();
                            MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();
                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = 2;
                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)certificateMissionCategoryNameConverter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                        }

                        // 이미지 패스로 이미지 가져오기
                        try
                        {
                            // Reads the whole file into memory so the stream can be closed right
                            // away. If the file cannot be opened or read, the inner catch leaves
                            // the card without a new thumbnail and processing continues.
                            FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                            byte[] bytes = new byte[fs.Length];
                            fs.Read(bytes, 0, (int)fs.Length);
                            fs.Close();

                            if (bytes != null)
                            {
                                // The factory builds a new `MemoryStream` over the same byte array
                                // each time it is called. Because of this, the image source can be
                                // read again without reopening the file.
                                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new MemoryStream(bytes));
                                Console.WriteLine("WELVETRA Xamarin TAKEPHOTO_CODE_MISSOIN :" + m_SelectedChargedMissionCardContextData.MissionImageThumbNail);
                            }
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                    }
                    // Reloads dashboard data so the updated card state is redrawn. It runs even
                    // when no card was selected or the file read failed.
                    GetDashboardData(false);
                }
                else
                {
                    // 하위페이지가 있다면
                    if (m_CameraMainPage != null)
                    {
                        // Each non-null child page gets the same landing code and path. The checks
                        // are independent, not an else chain.
                        m_CameraMainPage.SetCapturedImage(strLandingData, strPath);
                    }
                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.SetCapturedImage(strLandingData, strPath);
                    }
                    if (m_MyMissionPage != null)
                    {
                        m_MyMissionPage.SetCapturedImage(strLandingData, strPath);
                    }
                }

            }
            catch (Exception ex)
            {
                // Every handler here shares this failure path: it hides the tab blank overlay by
                // passing `false`, then sends the exception text to the server log under the
                // "appdebug" tag.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        /// <summary>
        /// Casts the tapped button's binding context to a mission info model. If the sender is not
        /// a `Button`, or the context is another type, the cast throws and the catch below handles
        /// it.
        /// </summary>
        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            try
            {
                MissionInfoModel missionInfoModel = (MissionInfoModel)((Button)sender).BindingContext;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        /// <summary>
        /// Opens the coupon page in the shared web view, but only when online and when the model,
        /// its coupon info and an http-prefixed coupon URL all exist. Each missing piece makes the
        /// tap return silently.
        /// </summary>
        private void TotalCoupon_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When offline, the message is shown and nothing else happens, even if a coupon
                // URL exists.
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl) && m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl.IndexOf("http") == 0)
                {
                    // CommonWebViewPage 호출
                    SetIsLoading(false);

                    // Drops the reference to any previous web view page so a fresh one is created
                    // for this coupon.
                    if (m_CommonWebVewPage != null) { m_CommonWebVewPage = null; }

                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = AppResources.challenge_main_inchallenge_premium_23,
                        WebViewCallBackName = "CouponInfoCallBack",
                        PageURL = m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth +
                                    "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    // Subscribing `View_EvtClose` lets the parent release this page and clear the
                    // loading flag when the page closes.
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    // `InitData` is called before the page is handed to `evtShowPage`, so it is
                    // set up before it is shown.
                    m_CommonWebVewPage.InitData();
                    evtShowPage(sender, m_CommonWebVewPage);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }
        
        /// <summary>
        /// Handles a tap on a marketing content row. It adjusts the backdrop, dispatches on the
        /// row's view code, and then sends a banner click log for the row's `ContentsIDX`.
        /// </summary>
        private void InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked(object sender, ChallengeContent e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                // When the backdrop is fixed at the bottom, it is reopened in its current open
                // state. Otherwise it is always closed before the content action runs.
                if (m_bIsFixedBackDropBottom)
                {
                    OpenBackDropView(m_bIsOpenBackDrop);
                }
                else
                {
                    OpenBackDropView(false);
                }

                // The integer view code is cast to the enum. An unknown value falls through to the
                // final else, which behaves like `RENDING`.
                ChallengeMarketingInfoCode challengeMarketingInfoCode = (ChallengeMarketingInfoCode)e.ViewCode;
                if (challengeMarketingInfoCode == ChallengeMarketingInfoCode.EXTERNAL_LINK)
                {
                    // Only URLs that start with "http" are passed to the system browser. A failure
                    // to open is swallowed, and the click log is still sent.
                    if (!string.IsNullOrEmpty(e.OutLinkURL) && e.OutLinkURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(e.OutLinkURL));
                        }
                        catch
                        {
                            // 에러가 난 경우는 해당 페이지 오픈이 실패한 경우
                        }
                    }
                }
                else if (challengeMarketingInfoCode == ChallengeMarketingInfoCode.COMMON_WEBVIEW)
                {
                    // CommonWebViewPage 호출
                    SetIsLoading(false);

                    // The web view for marketing content has no header title and uses the common
                    // callback flag instead of a named callback.
                    if (m_CommonWebVewPage != null) { m_CommonWebVewPage = null; }

                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                    {
                        UseCommonWebViewCallBack = true,
                        HeaderTitle = "",
                        WebViewCallBackName = "",
                        PageURL = e.WebViewUrl +
                                    "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID +
                                    "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth +
                                    "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };
                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (challengeMarketingInfoCode == ChallengeMarketingInfoCode.RENDING) // 화면 이동하는 타입
                {
                    if (!string.IsNullOrEmpty(e.RendingCode))
                    {
                        // Navigates using the row's landing code and data. An empty code skips
                        // navigation, but the click log below is still sent.
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(e.RendingCode))
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }

                // The click log is sent after every branch, whether or not a page actually opened.
                // The body is a JSON object with `UID` and `ContentsIDX`.
                HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(new
                {
                    UID = ClsInterfaceSettings.getInstance().UID,
                    ContentsIDX = e.ContentsIDX // 컨텐츠 인덱스
                }), Encoding.UTF8, "Application/json");

                // The loading flag is turned on here and cleared by `SetSetContentBannerLog` once
                // the request finishes, fails or throws.
                SetIsLoading(true);
                SetSetContentBannerLog(httpContent);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        /// <summary>
        /// Handles a tap on an addition-info row. Its flow matches the marketing handler, except
        /// that the web view uses the row title and a named callback, and a log is sent only for
        /// the `RENDING` code.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked(object sender, ChallengeAdditionInfo e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                if (m_bIsFixedBackDropBottom)
                {
                    OpenBackDropView(m_bIsOpenBackDrop);
                }
                else
                {
                    OpenBackDropView(false);
                }

                // The same view code cast is used as in the marketing handler. Any value other
                // than the three named codes falls to the last else and only navigates.
                ChallengeAdditionInfoCode challengeMarketingInfoCode = (ChallengeAdditionInfoCode)e.ViewCode;

                if (challengeMarketingInfoCode == ChallengeAdditionInfoCode.EXTERNAL_LINK)
                {
                    if (!string.IsNullOrEmpty(e.OutLinkURL) && e.OutLinkURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(e.OutLinkURL));
                        }
                        catch
                        {
                            // 에러가 난 경우는 해당 페이지 오픈이 실패한 경우
                        }
                    }
                }
                else if (challengeMarketingInfoCode == ChallengeAdditionInfoCode.COMMON_WEBVIEW)
                {
                    // CommonWebViewPage 호출
                    SetIsLoading(false);

                    if (m_CommonWebVewPage != null) { m_CommonWebVewPage = null; }

                    // Unlike marketing content, the header shows the row's own title, and the
                    // callback name is fixed to "AdditionInfoCallBack".
                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = e.Title,
                        WebViewCallBackName = "AdditionInfoCallBack",
                        PageURL = e.WebViewUrl +
                                    "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID +
                                    "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth +
                                    "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };
                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (challengeMarketingInfoCode == ChallengeAdditionInfoCode.RENDING)
                {
                    if (!string.IsNullOrEmpty(e.RendingCode))
                    {
                        // The log is sent only after a `RENDING` navigation with a non-empty code.
                        // External links, web views and the fallback branch send no log.
                        goTimeLineLanding(e.RendingCode, e.RendingData);

                        // 로그 전송
                        HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(new
                        {
                            UID = ClsInterfaceSettings.getInstance().UID,
                            ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            Data = "AdditionInfo_" + e.RendingCode
                        }), Encoding.UTF8, "Application/json");

                        // This pairs with `SetCommonLog`, which clears the loading flag on its
                        // null, failed, success and exception paths.
                        SetIsLoading(true);
                        SetCommonLog(httpContent);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(e.RendingCode))
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        // Common 로그 호출
        public async void SetCommonLog(HttpContent httpContent)
        {
            // This is `async void`, so callers cannot await it or see its exceptions. Every
            // failure is therefore handled inside, and the loading flag is always cleared before
            // returning.
            try
            {
                Network network = new Network();
                string strURL = URL_SET_COMMON_LOG;
                // Posts the JSON body to the common log URL with the charged-challenge path and a
                // 10000 limit argument. The response is only checked for success; no data is read
                // from it.
                ResponseCode responseCode = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                // On a null response this method clears the loading flag and returns, like the
                // banner version below.
                if (responseCode == null) { SetIsLoading(false); return; }

                // A failed response is only written to the console. The user sees no message, and
                // the loading flag is still cleared below.
                if (!responseCode.IsSuccess)
                {
                    Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + responseCode.ErrorMsg);
                }
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
                SetIsLoading(false);
            }
        }

        // 콘텐츠 배너 클릭 로그 전송
        public async void SetSetContentBannerLog(HttpContent httpContent)
        {
            try
            {
                // The body is the same as `SetCommonLog` but uses the banner click URL and banner
                // path. It likewise clears the loading flag on every path.
                Network network = new Network();
                string strURL = URL_SET_CONTENTBANNER_CLICK_LOG;
                ResponseCode responseCode = await network.HttpRequestAPI(strURL, httpContent, URL_GET_BANNER_PATH, 10000);

                if (responseCode == null)
                {
                    SetIsLoading(false);
                    return;
                }

                if (!responseCode.IsSuccess)
                {
                    // The console text names `SetCommonLog` even though this is the banner log, so
                    // search for the URL rather than the method name when tracing output.
                    Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + responseCode.ErrorMsg);
                }
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
                SetIsLoading(false);
            }
        }

        // 나의 미션 상세리스트별 타입 보기
        public void MainView_DetailMissionListPage_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            // Copies the mission ID into `strData` and keeps the model in a field.
            // `DetailMissionListPageCreate` then runs on a thread-pool task and reads that field.
            try
            {
                challengeLandingModel.strData = challengeLandingModel.strMissionID;
                m_challengeLandingModel = challengeLandingModel;

                // The task is neither awaited nor observed, so an exception inside
                // `DetailMissionListPageCreate` is not caught by this try block.
                Task.Run(DetailMissionListPageCreate);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        // MissionDetailListPage 에서 Dashboard 미션 상태 변경 이벤트 처리
        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            try
            {
                // A mission state change reported by the detail list page reloads the dashboard so
                // the cards show the new state.
                GetDashboardData(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }
        
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            // Raises the open chat event only when the model exists and carries a non-empty chat
            // URL. Otherwise the tap does nothing.
            if (m_clsChargedMainAPIModel != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.OpenChatUrl))
            {
                evtGoOpenChatting_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.OpenChatUrl);
            }
        }

        private void btnGoQnA_Clicked(object sender, EventArgs e)
        {
            // Follows the same guard as open chat, but for the QnA URL and its own event.
            if (m_clsChargedMainAPIModel != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
            {
                evtGoQnA_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.QnAUrl);
            }
        }

        private void btnStartView_Clicked(object sender, EventArgs e)
        {
            // Passes the original sender and event args on to whoever subscribes to the challenge
            // info page event.
            EvtShowChallengeInfoPage?.Invoke(sender, e);
        }

        private void btnEndView_Clicked(object sender, EventArgs e)
        {
        }

        private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Hides the network error grid before retrying the dashboard load. A new failure
                // can then show it again.
                gridNetworkError.IsVisible = false;
                GetDashboardData(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    string strStoreUrl = "";
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string strPackageId = "YOUR_ANDROID_PACKAGE_ID";
                        strStoreUrl = "market://details?id=" + strPackageId;
                    }
                    else
                    {
                        string strAppStoreId = "YOUR_APP_STORE_ID";
                        strStoreUrl = "https://itunes.apple.com/app/id/" + strAppStoreId;
                    }
                    // An invalid URI or a failure to open is swallowed by the inner catch, so a
                    // failed store launch is not logged.
                    Device.OpenUri(new System.Uri(strStoreUrl));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        private void BackDrop_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A tap is ignored while the backdrop grid is hidden. Otherwise the open state is
                // toggled, so an open backdrop closes and a closed one opens.
                if (!gridBackDrop.IsVisible) { return; }
                OpenBackDropView(!m_bIsOpenBackDrop);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        private void BackDropBackground_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A tap on the background behind the backdrop always closes it, whatever its
                // current state.
                OpenBackDropView(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        // 하위 화면에서 닫기 호출하면 갱신할 때 사용
        private void View_EvtClose(object sender, EventArgs e)
        {
            // Releases one child page per close event, checked in a fixed priority order: my
            // mission, the WelveTra page, the mission detail list, camera main, camera edit,
            // certificate rule, then the common web view. Only the first non-null page is closed.
            try
            {
                Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium()");
                //하위페이지가 있다면
                if (m_MyMissionPage != null)
                {
                    // The first three pages are disposed before the close event is raised. The
                    // rest are only handed to `evtClose`.
                    m_MyMissionPage.Dispose();
                    evtClose(sender, m_MyMissionPage);
                    // Setting the field to null makes the next close event move on to the next
                    // page in the order. It also keeps `SetCapturedImage` from forwarding images
                    // to a closed page.
                    m_MyMissionPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage.Dispose();
                    evtClose(sender, m_ChallengeWelveTraPage);
                    m_ChallengeWelveTraPage = null;
                }
                else if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage.Dispose();
                    evtClose(sender, m_MissionDetailListPage);
                    m_MissionDetailListPage = null;
                }
                else if (m_CameraMainPage != null)
                {
                    evtClose(sender, m_CameraMainPage);
                    m_CameraMainPage = null;
                }
                else if (m_CameraViewPageEdit != null)
                {
                    evtClose(sender, m_CameraViewPageEdit);
                    m_CameraViewPageEdit = null;
                }
                else if (m_MissionCertificateRulePage != null)
                {
                    evtClose(sender, m_MissionCertificateRulePage);
                    m_MissionCertificateRulePage = null;
                }
                else if (m_CommonWebVewPage != null)
                {
                    evtClose(sender, m_CommonWebVewPage);
                    m_CommonWebVewPage = null;
                }
                Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium() end 1");

                // Clears the loading flag even when no child page was open, so a close event
                // always leaves the view interactive.
                SetIsLoading(false);
                Console.WriteLine("WELVETRA Xamarin : View_EvtClose -> InChallengeView_Premium() end2");

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }

        #region SetSettings() 내부 데이터를 Settings, ClsInterfaceSettings 셋팅
        private void SetSettings()
        {
            try
            {
                // Without a loaded dashboard model nothing is copied, and the singleton keeps its
                // previous values.
                if (m_clsChargedMainAPIModel == null) { return; }

                // Copies the challenge dates, nickname and guide settings from the dashboard model
                // into the shared settings singleton. Later code can then read them there without
                // the model.
                ClsVariableSettings clsVariableSettings = ClsInterfaceSettings.getInstance();
                clsVariableSettings.ChallengeStartDate = m_clsChargedMainAPIModel.ChallengeStartDateString;
                clsVariableSettings.ChallengeEndDate = m_clsChargedMainAPIModel.ChallengeEndDateString;
                clsVariableSettings.NickName = m_clsChargedMainAPIModel.NickName;
                clsVariableSettings.IsUseGuide = m_clsChargedMainAPIModel.IsUseGuide;
                clsVariableSettings.GuideNoMessage = m_clsChargedMainAPIModel.GuideNoMessage;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }
        #endregion

        #region 데이터 초기화 Clear
        /// <summary>
        /// Empties each list of the dashboard model in place and hides the coupon rows. It then
        /// redraws the dashboard from the emptied model.
        /// </summary>
        public void SetClearAll()
        {
            try
            {
                if (m_clsChargedMainAPIModel != null)
                {
                    // Each list is cleared only if it exists. A null list stays null, and the
                    // model object itself is kept.
                    if (m_clsChargedMainAPIModel.Banner != null) { m_clsChargedMainAPIModel.Banner.Clear(); }
                    if (m_clsChargedMainAPIModel.Calendar != null) { m_clsChargedMainAPIModel.Calendar.Clear(); }
                    if (m_clsChargedMainAPIModel.Contents != null)
                    {
                        if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null) { m_clsChargedMainAPIModel.Contents.DailyMissionList.Clear(); }
                        if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null) { m_clsChargedMainAPIModel.Contents.WeeklyMissionList.Clear(); }
                    }
                    if (m_clsChargedMainAPIModel.ChallengeContentList != null) { m_clsChargedMainAPIModel.ChallengeContentList.Clear(); }
                    if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null) { m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Clear(); }
                    // The coupon line and grid are hidden only when coupon info exists. The coupon
                    // object itself is left unchanged.
                    if (m_clsChargedMainAPIModel.CouponInfo != null)
                    {
                        LineCouponInfo.IsVisible = false;
                        GridCouponInfo.IsVisible = false;
                    }
                }
                // Runs even when the model is null, so the dashboard is redrawn in its cleared
                // state in both cases.
                SetMainDashboardAPIData(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); // 강제 앱 종료 로그
            }
        }
        #endregion
    }
}
