/*
 * Drives the premium in-challenge dashboard view: it loads dashboard data from the server, caches
 * it for offline use, and redraws the view from it. Taps on the calendar, banners and mission or
 * goal buttons either open child pages or re-request the dashboard. m_clsChargedMainAPIModel holds
 * the last loaded model and is read by the scroll, layout and page-opening handlers, so those do
 * nothing useful until a load has filled it. Child pages report back through events; updates and
 * completed goals re-request the dashboard, and photo and profile events are passed up to the
 * host. Almost every handler catches its own exceptions, hides the blank tab and writes the
 * exception to the server log.
 */
namespace RenvoVio.X.Challenge.UI.Main
{
    using RenvoVio.X.Base.Interface;
    using RenvoVio.X.Base.Network;
    using RenvoVio.X.Base.Network.Models;
    using RenvoVio.X.Base.Resource.Resx;
    using RenvoVio.X.Base.UI;
    using RenvoVio.X.Challenge.UI.Badge;
    using RenvoVio.X.Challenge.UI.Base;
    using RenvoVio.X.Challenge.UI.WelveTra;
    using RenvoVio.X.Challenge.UI.Mission;
    using Newtonsoft.Json;
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Timers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        /// <summary>
        /// Sets the main-loading flag first, then sends the request with a timeout argument of
        /// 10000. On success it parses the response, refreshes the view and leaves offline mode. On
        /// failure it rebuilds the view from the last cached copy, or shows the network error grid
        /// when there is no cached copy. Because the method is async void, callers cannot await it,
        /// and it reports results only through the view and its events. Exceptions raised after the
        /// await are still caught here.
        /// </summary>
        public async void GetDashboardData(HttpContent httpContent)
        {
            try
            {                
                ClsInterfaceSettings.getInstance().IsMainLoading = true;

                Network network = new Network();                
                string URL = URL_GET_DASHBOARD_DATA;
                // The response flag decides whether the view is built from live data or from the
                // offline cache.
                ResponseCode responseCode = await network.HttpRequestAPI(URL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, (double)10000);
                if (responseCode.IsSuccess)
                {
                    // The API stopwatch is stopped and logged here, and the UI stopwatch is reset
                    // and started. This moves the timing from the network phase to the phase that
                    // builds the UI.
                    if (m_swGetMainAPI != null)
                    {
                        m_swGetMainAPI.Stop();
                        System.Console.WriteLine("WELVETRA Xamarin(Speed test-> API)  : " + m_swGetMainAPI.ElapsedMilliseconds.ToString() + "ms");
                    }

                    if (m_swSetMainUI != null)
                    {
                        m_swSetMainUI.Reset();
                        m_swSetMainUI.Start();
                    }

                    // The response-time line is produced only when user debug logging is on.
                    // Logging failures are swallowed so they cannot stop the dashboard from
                    // loading.
                    if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                    {
                        string strAPIResponseTime = ClsInterfaceSettings.getInstance().CheckLastLocalTime("GetDashboardData Success", false);
                        if (!string.IsNullOrEmpty(strAPIResponseTime))
                        {
                            try
                            {
                                System.Console.WriteLine(strAPIResponseTime);
                                ServerLog.ServerWriteLog("AccessTimeLog", "", strAPIResponseTime, "", "", "appdebug");
                            }
                            catch { }
                        }
                    }

                    // Serialising the loosely typed response Data and then deserialising it turns
                    // it into a ChargedMainAPIModel. The same JSON string is also stored as the
                    // offline copy.
                    string strJson = JsonConvert.SerializeObject(responseCode.Data);
                    // The cache write is queued on the main thread, and this method carries on
                    // without waiting for it. A failed write is ignored and does not block the
                    // refresh.
                    Device.BeginInvokeOnMainThread(() => {
                        try
                        {
                            ClsCSVOfflineData.WriteFileOfflineData("ChargedChallenge_GetMainData", strJson);                            
                        }
                        catch { }
                    });

                    m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(ChargedMainAPIModel));

                    if (m_clsChargedMainAPIModel != null)
                    {
                        // The selected challenge ID is taken from the newly loaded model before
                        // the view is rebuilt from it.
                        m_nSelectedChallengeID = m_clsChargedMainAPIModel.ChallengeID;
                    }

                    SetMainDashboardAPIData(true);
                                        
                    // The null sender matches the offline branch. A false argument here means live
                    // data is on screen.
                    EvtSetOfflineMode?.Invoke(null, false);
                }
                else
                {
                    // The blank tab and the native loading overlay are cleared before falling
                    // back, so the user is not left on a spinner.
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    SetIsLoading(false);

                    Device.BeginInvokeOnMainThread(() => {
                        try
                        {
                            // The cache key is the same one written on success. When the cache is
                            // empty, there is nothing to show offline.
                            string strChallengeMainAPIString = ClsCSVOfflineData.ReadFileOfflineData("ChargedChallenge_GetMainData");
                            if (!string.IsNullOrEmpty(strChallengeMainAPIString))
                            {
                                m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(strChallengeMainAPIString, typeof(ChargedMainAPIModel));

                                if (m_clsChargedMainAPIModel != null)
                                {
                                    m_nSelectedChallengeID = m_clsChargedMainAPIModel.ChallengeID;
                                }

                                SetMainDashboardAPIData(true);

                                // True means the view is showing cached data, which makes the
                                // handlers that check GetCheckOfflineView block any further
                                // action.
                                EvtSetOfflineMode?.Invoke(null, true);
                            }
                            else
                            {
                                // When the cache is empty or unreadable, the error grid is shown
                                // and offline mode stays off.
                                gridNetworkError.IsVisible = true;
                                EvtSetOfflineMode?.Invoke(null, false);
                            }
                        }
                        catch
                        {
                            gridNetworkError.IsVisible = true;
                            EvtSetOfflineMode?.Invoke(null, false);
                        }
                    });
                }
            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The offline flag is read inside a try block, so any failure counts as online (false).
        /// Every click handler below checks this before it acts.
        /// </summary>
        private bool GetCheckOfflineView()
        {
            try
            {
                return IsOfflineMode;
            }
            catch(Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                return false;
            }
        }


        /// <summary>
        /// Sends the delete request for a charged mission. On success it resets the selected
        /// mission card in place and reloads the dashboard. When the server gives no error message,
        /// it alerts the user and reloads anyway. When there is a message, it only logs it. The
        /// loading indicator is cleared on both response paths but not when an exception is thrown.
        /// </summary>
        public async void SetChargedMissionDelete(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string URL = URL_SET_CHARGEDMISSION_DELETE;
                ResponseCode responseCode = await network.HttpRequestAPI(URL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, (double)10000);
                if (responseCode.IsSuccess)
                {
                    if (m_SelectedChargedMissionCardContextData != null)
                    {
                        m_SelectedChargedMissionCardContextData.IsChecked = false;
                        // Only cards with a certificate code of 0 or 1 are reset to 0. Their label
                        // is then rebuilt through the category-name converter, so the text matches
                        // code 0. Cards with higher codes keep their code and label.
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                        {
                            CertificateMissionCategoryNameConverter cmc = new CertificateMissionCategoryNameConverter();
                            MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();

                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = 0;
                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)cmc.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                        }

                        m_SelectedChargedMissionCardContextData.MissionIconImage = m_SelectedChargedMissionCardContextData.MissionIconImage; // for update missionicon
                    }

                    // The dashboard is requested again so the deleted mission also disappears from
                    // the main view.
                    GetDashboardData(false);
                }
                else
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);

                    // An empty ErrorMsg is treated as a failure the user should see. A
                    // server-supplied message is sent to the network error log instead.
                    if (string.IsNullOrEmpty(responseCode.ErrorMsg))
                    {
                        await page.DisplayAlert(AppResources.challenge_main_inchallenge_premium_28, AppResources.challenge_main_inchallenge_premium_29, AppResources.common_string_1);
                        GetDashboardData(false);
                    }
                    else
                    {
                        ServerLog.ServerWriteLog("ServerError", "", responseCode.ErrorMsg, "", responseCode.URL, "AppNetworkErrorLog");
                    }
                }                
                SetIsLoading(false);
            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Wraps the base property-change notification so that an exception thrown by a binding is
        /// logged, and does not escape into the framework.
        /// </summary>
        protected override void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// Hides or shows the pinned copy of the backdrop, depending on how far the main scroll has
        /// moved. This applies only while the real backdrop is visible. For example, with backdrop
        /// Y = 1500, viewport height = 700 and a default height of 200, the threshold is 1000: at
        /// ScrollY 1100 the copy is hidden, and at 900 it is shown again.
        /// </summary>
        private void ScrollMainView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (!gridBackDrop.IsVisible)
                    return;
                if (ScrollMainView == null)
                    return;
                // The right-hand side is the scroll offset at which the real backdrop has come
                // into the viewport by the default backdrop height.
                if (ScrollMainView.ScrollY > (gridBackDrop.Y - ScrollMainView.Height) + m_dBACKDROPVIEW_DEFAULT_HEIGHT)
                {
                    if (gridBackDropClone.IsVisible)
                        gridBackDropClone.IsVisible = false;
                }
                else
                {
                    // The copy is changed only when its visibility actually flips. When it
                    // reappears, the marketing strip scrolls back to its start, but only when
                    // there is content to scroll.
                    if (gridBackDropClone.IsVisible == false)
                    {
                        gridBackDropClone.IsVisible = true;
                        Device.BeginInvokeOnMainThread(() => {
                            if (scrollMarketingView != null && m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0)
                            {
                                scrollMarketingView?.ScrollToAsync(0, 0, false);
                            }
                        });
                    }

                }
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }
        private void PageView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// When the scroll content size changes, the backdrop size is recalculated. This happens
        /// only when the loaded model has either addition-info items or content items, since
        /// otherwise there is no backdrop content.
        /// </summary>
        private void ScrollMainView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "ContentSize")
                {
                    if (m_clsChargedMainAPIModel != null)
                    {
                        if ((m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0) || 
                            (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0))
                        {
                            SetBackDropVisibleViewSize();
                        }
                    }
                }
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }


        }

        /// <summary>
        /// Runs the same backdrop size update when the top spacer's Y changes. It runs only once
        /// the spacer has a positive Y, the grids exist, and the model has addition-info or content
        /// items.
        /// </summary>
        private void gridBackDropTopBlank_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Y")
                {
                    if (gridBackDrop != null && gridBackDropClone != null && gridBackDropTopBlank != null && gridBackDropTopBlank.Y > 0)
                    {
                        if (m_clsChargedMainAPIModel != null)
                        {
                            if ((m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0) ||
                                (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0))
                            {
                                SetBackDropVisibleViewSize();
                            }
                        }
                    }
                }
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the certificate-rule page from landing JSON. The earlier page reference is dropped
        /// and a new page is built from the deserialised MissionDetailLandingData with mode 2.
        /// Nothing opens when the landing model or its strData is null or empty. The loading
        /// indicator is cleared first in every case.
        /// </summary>
        public void GoMissionCertificateRulePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(false);
                
                if (m_MissionCertificateRulePage != null)
                {
                    m_MissionCertificateRulePage = null;
                }

                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    var convertFrom = (MissionDetailLandingData)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(MissionDetailLandingData));
                    m_MissionCertificateRulePage = new MissionCertificateRulePage(2, convertFrom);

                    // The close handler is attached before the page is shown, so closing it goes
                    // through View_EvtClose.
                    m_MissionCertificateRulePage.evtClose += View_EvtClose;
                    evtShowPage(this, m_MissionCertificateRulePage);

                }
            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the mission certificate checklist in a web view page. The header text and base URL
        /// come from the landing JSON, and the callback name is fixed.
        /// </summary>
        public void MissionCertificateCheckboxWebview(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(false);

                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    var convertFrom = (ChallengeMissionCertificateCheckbox)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(ChallengeMissionCertificateCheckbox));

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    CommonWebVewModel pm = new CommonWebVewModel();
                    pm.HeaderTitle = convertFrom.ChallengeMissionCertificateCheckboxText;
                    pm.WebViewCallBackName = "MissionCertificateCheckListCallBack";
                    // The query string carries the challenge ID, display width, server language
                    // and country code from settings, in that order.
                    pm.PageURL = convertFrom.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth
                                                        + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode;

                    m_CommonWebVewPage = new CommonWebVewPageNew(pm);

                    // The close handler is attached, then InitData is called, and only after that
                    // is the page shown.
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();

                    evtShowPage(this, m_CommonWebVewPage);
                }

            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the goal page. When landing JSON is given, its goal flag and goal URL are first
        /// copied into the cached dashboard, so the page opens with the server's latest goal state.
        /// A new page is built on every call from the cached DashBoard, with mode 0.
        /// </summary>
        public void ShowTotalWelveTraChangePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(true);

                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    var convertFrom = (DashBoard)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(DashBoard));

                    if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.DashBoard != null && convertFrom != null)
                    {
                        m_clsChargedMainAPIModel.DashBoard.HasWelvetraGoal = convertFrom.HasWelvetraGoal;
                        m_clsChargedMainAPIModel.DashBoard.RequireGoalUrl = convertFrom.RequireGoalUrl;
                    }
                }

                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_clsChargedMainAPIModel != null)
                {
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(0, m_clsChargedMainAPIModel.DashBoard);
                    // The page's close, photo, profile and goal-complete events are routed to this
                    // view's handlers. A completed goal reloads the dashboard.
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    m_ChallengeWelveTraPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }

                m_ChallengeWelveTraPage.Page = 0;
                evtShowPage(this, m_ChallengeWelveTraPage);

                // The loading indicator is cleared after two seconds. Returning false makes the
                // timer fire only once.
                Device.StartTimer(TimeSpan.FromSeconds(2), () => {                    
                        SetIsLoading(false);
                    return false;
                });
            }
            catch(Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Passes the photo request from the goal page up to the host through evtTimeLineLanding,
        /// keeping the original sender.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// A completed goal changes dashboard data, so the dashboard is requested again.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                GetDashboardData(false);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Blocked while offline. Otherwise it opens the goal page with no landing data, so only
        /// the cached dashboard state is used.
        /// </summary>
        private void TotalWelveTraChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                ShowTotalWelveTraChangePage(null);
            }
            catch (Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }


        }
        /// <summary>
        /// Blocked while offline. Otherwise it builds a new mission list page every time, wires up
        /// its events, and shows it. The tapped control, not this view, is passed to evtShowPage as
        /// the sender. The loading indicator is cleared two seconds later.
        /// </summary>
        private void TotalMissionChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                System.Console.WriteLine("TotalMissionChange_Clicked");
                SetIsLoading(true);

                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage = null;
                }

                m_MyMissionPage = new MyMissionPage(null, 0);
                m_MyMissionPage.evtClose += View_EvtClose;
                m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;
                m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;
                m_MyMissionPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                m_MyMissionPage.Page = 0;

                evtShowPage(sender, m_MyMissionPage);

                Device.StartTimer(TimeSpan.FromSeconds(2), () => {                    
                        SetIsLoading(false);
                    return false;
                });
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }


        }

        /// <summary>
        /// Passes the profile-changed flag from a child page up to the host. Both the mission page
        /// and the goal page use this handler.
        /// </summary>
        private void M_MyMissionPage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the mission page's photo request up to the host.
        /// </summary>
        private void M_MyMissionPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// An update reported by the mission page triggers a fresh dashboard request.
        /// </summary>
        public void M_MyMissionPage_EvtUpdate(object sender, string e)
        {
            try
            {
                GetDashboardData(false);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Selects a calendar day, restyles every day cell, scrolls the calendar strip to the
        /// selected week, and reloads the dashboard. It is called with a tapped Button, or with
        /// null arguments after m_MoveCalendar has been set.
        /// </summary>
        private void BtnSelectedCalendarClickView_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                // Only a null EventArgs together with a preset m_MoveCalendar takes the preset
                // path. Any other call reads the day from the button's BindingContext.
                Calendar selectedCalendar;
                if (e == null && m_MoveCalendar != null) //실시간 json API를 받아서 즉시 뷰를 처리 해야 하는 경우 처리
                {
                    //사전 지정 된 날짜로 처리
                    selectedCalendar = m_MoveCalendar;
                }
                else
                {
                    Button buttonView = (Button)sender;
                    if (buttonView == null)
                        return;

                    selectedCalendar = (Calendar)buttonView.BindingContext;
                }

                if (selectedCalendar == null)
                    return;

                if (string.IsNullOrEmpty(selectedCalendar.DateDay))
                    return;


                // Days after the challenge end date plus one day are rejected. For example, with
                // an end date of the 10th, days up to the 11th pass and the 12th returns early.
                // Future days are rejected next.
                DateTime endDate =DateTime.Now;
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 00:00:00", out endDate);
                endDate = endDate.AddDays(1);
                if (selectedCalendar.Date > endDate.Date)
                    return;

                if (selectedCalendar.Date > DateTime.Today.Date)
                    return;


                // First pass: only the selected cell becomes active, and its certificate result is
                // cleared. Cells whose DateDay is empty are treated as padding and skipped.
                foreach (Grid view in StackLayoutCalendarView.Children)
                {
                    if (view.BindingContext.GetType() != typeof(Calendar))
                        continue;

                    Calendar itemCalendar = (Calendar)view.BindingContext;
                    if (string.IsNullOrEmpty(itemCalendar.DateDay))
                        continue;


                    bool bIsChecked = false;
                    if (itemCalendar.Index == selectedCalendar.Index)
                    {
                        bIsChecked = true;

                        itemCalendar.IsDayActive = true;
                        itemCalendar.IsCertificateResult = false;
                    }
                    else
                    {
                        bIsChecked = false;

                        itemCalendar.IsDayActive = false;
                    }


                    // Colour types: 2 for the selected day, 3 for today (which also stays active),
                    // and 1 for any other day. The condition tests the selected date, so it
                    // applies to every cell or to none.
                    if (selectedCalendar.Date.Date.CompareTo(dtToDay.Date) <= 0)
                    {
                        if (bIsChecked)
                        {
                            itemCalendar.DayColorType = 2;
                        }
                        else if (itemCalendar.IsToday == true)
                        {
                            itemCalendar.DayColorType = 3;
                            itemCalendar.IsDayActive = true;
                        }
                        else
                        {
                            itemCalendar.DayColorType = 1;
                        }

                        itemCalendar.IsSelectDay = bIsChecked;
                        itemCalendar.IsDayFlag = true;

                    }
                }

                DateTime dtCurrentday = (DateTime)System.DateTime.Today;
                int nIndex = 0;
                // Second pass: counts the day cells before the first one that is on or after the
                // selected date, or on or after today. It also records the selected cell's date in
                // dtCurrentDay.
                foreach (Grid view in StackLayoutCalendarView.Children)
                {
                    if (view.BindingContext.GetType() != typeof(Calendar))
                        continue;

                    Calendar itemCalendar = (Calendar)view.BindingContext;
                    if (string.IsNullOrEmpty(itemCalendar.DateDay))
                        continue;

                    if (itemCalendar.Index == selectedCalendar.Index)
                    {
                        dtCurrentDay = itemCalendar.Date;
                    }

                    if (itemCalendar.Date >= selectedCalendar.Date) break;
                    if (itemCalendar.Date >= System.DateTime.Today.Date) break;
                    nIndex++;
                }


                // The count is turned into a scroll offset: whole weeks of seven cells, plus one
                // extra cell when the count is positive. For example, a screen width of 360,
                // margins of 16 each and spacing of 4 give a cell width of (360 - 32 - 36) / 7 ≈
                // 41.7. With nIndex = 10, that is week 1, so 7 × 45.7 + 45.7 ≈ 365.7. For nIndex
                // 0, integer division truncates -1/7 to 0.
                int nWeekCount = (nIndex - 1) / 7;

                var screenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                double dCellWidth = (screenWidth - StackLayoutCalendarView.Margin.Left - StackLayoutCalendarView.Margin.Right - 36) / 7;
                double dAddWidth = 0;
                if (nIndex > 0)
                {
                    dAddWidth = dCellWidth + StackLayoutCalendarView.Spacing;
                }

                Device.BeginInvokeOnMainThread(() => {
                    scrollCalendarView?.ScrollToAsync(nWeekCount * (dCellWidth + StackLayoutCalendarView.Spacing) * 7 + dAddWidth, 0, true);
                });

                // The dashboard is reloaded only for days up to dtToDay.
                m_bIsChangedDay = false;
                if (selectedCalendar.Date.Date.CompareTo(dtToDay.Date) <= 0)
                {
                    GetDashboardData(false);
                }
            }
            catch (Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Jumps to the certificate result date. It parses the date from the loaded model, stores
        /// it in dtCurrentDay, and finds the calendar cell with that date. It then calls the
        /// day-select handler with null arguments, so the handler takes the m_MoveCalendar path.
        /// </summary>
        private void NewCertificateResultDate_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                if (m_clsChargedMainAPIModel == null || string.IsNullOrEmpty(m_clsChargedMainAPIModel.CertificateResultDateString))
                    return;

                DateTime dtCurrentday = DateTime.Now;
                DateTime.TryParse(m_clsChargedMainAPIModel.CertificateResultDateString + " 00:00:00", out dtCurrentday);

                dtCurrentDay = dtCurrentday.Date;

                foreach (Grid view in StackLayoutCalendarView.Children)
                {
                    if (view.BindingContext.GetType() != typeof(Calendar))
                        continue;

                    Calendar itemCalendar = (Calendar)view.BindingContext;
                    if (string.IsNullOrEmpty(itemCalendar.DateDay))
                        continue;


                    // The first matching cell wins, and the search stops there.
                    if (itemCalendar.Date == dtCurrentday.Date)
                    {
                        m_MoveCalendar = itemCalendar;

                        break;
                    }
                }

                if (m_MoveCalendar != null)
                    BtnSelectedCalendarClickView_Clicked(null, null);

            }
            catch (Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// Handles a banner tap. It needs a CUID and a challenge ID, and otherwise just clears
        /// loading. A banner with a landing code goes to the timeline landing. One whose WebURL
        /// begins with "http" (which also covers https) is opened outside the app. Errors from
        /// building or opening the Uri are ignored.
        /// </summary>
        private void GoBannerButton_Clicked(object sender, Banner e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID)
                    || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                    return;

                if (!string.IsNullOrEmpty(e.RendingCode))
                {
                    //API 호출로 처리
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                }
                else if (!string.IsNullOrEmpty(e.WebURL) && e.WebURL.IndexOf("http") == 0)
                {
                    try
                    {

                        Device.OpenUri(new Uri(e.WebURL));

                    }
                    catch { }
                }
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Dismisses a banner. The banner is stored in m_SelectedBanner, and a JSON body with UID,
        /// ChallengeID, BannerIDX and IsRange false is built. Loading is shown, then the request is
        /// handed to SetBannerViewClose. The same CUID and challenge ID check as the tap handler
        /// applies.
        /// </summary>
        private void CloseBannerViewButton_Clicked(object sender, Banner e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage?.Invoke(this, null);
                    return;
                }
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID)
                    || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                    return;

                m_SelectedBanner = e;

                HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(new
                {
                    UID = ClsInterfaceSettings.getInstance().UID,
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, 
                    BannerIDX = e.BannerIDX,
                    IsRange = false

                }), Encoding.UTF8, "Application/json");

                SetIsLoading(true);
                SetBannerViewClose(httpContent);
            }
            catch(Exception e2)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e2.ToString(), "", "", "appdebug");
            }
        }
    }
}
