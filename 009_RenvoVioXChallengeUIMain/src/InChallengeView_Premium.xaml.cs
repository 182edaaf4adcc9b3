/*
 * Loads and refreshes the premium in-challenge dashboard for the InChallengeView_Premium class,
 * and handles the sub-pages and scroll effects around it. GetDashboardData(bool) checks the stored
 * CUID and ChallengeID, builds form fields and hands them to the async overload. That overload
 * posts them, caches the JSON reply for offline use, fills m_clsChargedMainAPIModel and calls
 * SetMainDashboardAPIData, and falls back to the cached reply when the request fails. A successful
 * mission deletion, a goal completion and a mission update each call GetDashboardData again. The
 * click handlers check offline state, create a sub-page, wire its events back to this view and
 * raise evtShowPage, while the scroll and layout handlers toggle a backdrop clone and resize the
 * backdrop from the loaded model.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using Plugin.Connectivity;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        #region =================== API CALL ===================


        /// <summary>
        /// Starts a dashboard reload: it validates the IDs, shows loading, starts the API
        /// stopwatch, builds the request fields and calls the async overload. That overload is
        /// async void, so this method returns once the request is in flight, not when data has
        /// arrived. bIsReload is only stored in m_bIsReload for later code to read.
        /// </summary>
        public void GetDashboardData(bool bIsReload = false)
        {
            try
            {
                // With user debug logging on, CheckLastLocalTime gives a timing line for this
                // call. When that line is not empty, it goes both to the console and to the server
                // log. Failures in that logging are swallowed so they cannot stop the reload.
                if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    string sAccessTimeLog = ClsInterfaceSettings.getInstance().CheckLastLocalTime("GetDashboardData", false);
                    if (!string.IsNullOrEmpty(sAccessTimeLog))
                    {
                        try
                        {
                            Console.WriteLine(sAccessTimeLog);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", sAccessTimeLog, "", "", "appdebug");
                        }
                        catch { }
                    }
                }
                m_bIsReload = bIsReload;
                // A CUID or ChallengeID that is empty or the string "0" means there is no
                // challenge to load. For example, CUID "0" turns loading off, raises
                // EvtSetVisibleTabBlank with false and sends no request.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || ClsInterfaceSettings.getInstance().CUID.Equals("0") ||
                   string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) || ClsInterfaceSettings.getInstance().ChallengeID.Equals("0"))
                {
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);

                    SetIsLoading(false);
                    EvtSetVisibleTabBlank?.Invoke(this, false);

                    return;
                }

                // The native loading overlay and the view's own loading state are both switched on
                // before the request. The async overload or the catch block later clears them on
                // failure.
                EvtNativeLoadingMainView?.Invoke(this, true);
                SetIsLoading(true);


                string strCurrentMonday = dtCurrentDay.ToString("yyyy-MM-dd");
                bool bIsAndroidPlatform = (Device.RuntimePlatform == Device.Android);

                // Time Log
                #region  Time Log

                if (m_swGetMainAPI != null)
                {
                    m_swGetMainAPI.Reset();
                    m_swGetMainAPI.Start();
                }
                #endregion

                Console.WriteLine("WELVETRA Xamarin - GetDashboardData() -> toDay : " + dtCurrentDay.ToShortDateString() + ", CUID : " + ClsInterfaceSettings.getInstance().CUID
                    + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                // The request is sent as form fields, not as JSON. The language and country codes
                // come from the Settings values, while the IDs and device details come from the
                // ClsInterfaceSettings singleton.
                List<KeyValuePair<string, string>> APIJsonData = new List<KeyValuePair<string, string>>();
                // toDay is sent as yyyy-MM-dd in the invariant culture, as InChallengeView_New sends
                // it, whatever the device culture.
                APIJsonData.Add(new KeyValuePair<string, string>("toDay", dtCurrentDay.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                APIJsonData.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                APIJsonData.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                APIJsonData.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                APIJsonData.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                APIJsonData.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                APIJsonData.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));
                APIJsonData.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                APIJsonData.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));

                Console.WriteLine("WELVETRA Xamarin : GetDashboardData() -> EvtWeeksToday");
                // EvtWeeksToday is raised with an empty string before the request is sent, so its
                // listeners run while the dashboard is still loading.
                EvtWeeksToday?.Invoke(this, "");

                // FormUrlEncodedContent encodes each key and value pair as
                // application/x-www-form-urlencoded, so the values need no escaping here.
                HttpContent httpContent = new FormUrlEncodedContent(APIJsonData);
                GetDashboardData(httpContent);

                // When the CUID equals this one fixed value, an extra "Challenge Test" server log
                // entry records the ChallengeID. Every other user skips this step.
                if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) &&
                    ClsInterfaceSettings.getInstance().CUID.Equals("1006869"))
                {
                    Console.WriteLine("WELVETRA Xamarin : Send Log : GetDashboardData, ChallengeID: " + ClsInterfaceSettings.getInstance().ChallengeID);
                    ServerLog.ServerWriteLog("Challenge Test", "GetDashboardData", ClsInterfaceSettings.getInstance().ChallengeID, "", "", "appdebug");
                }
            }
            catch (Exception ex)
            {
                // Any exception while preparing the request hides the blank tab and the native
                // loading overlay, then logs the full exception to the server. SetIsLoading is not
                // reset on this path.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }


        // API JSON
        public async void GetDashboardData(HttpContent httpContent)
        {
            try
            {
                // IsMainLoading is set on the shared settings singleton so other code can tell
                // that a main dashboard load has started.
                ClsInterfaceSettings.getInstance().IsMainLoading = true;

                Network network = new Network();
                string url = URL_GET_DASHBOARD_DATA;

                // The request goes to URL_GET_DASHBOARD_DATA with URL_GET_CHARGEDCHALLEGE_PATH and
                // 10000 as the last argument. Success or failure is read only from
                // responseCode.IsSuccess.
                ResponseCode responseCode = await network.HttpRequestAPI(url, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                Console.WriteLine("WELVETRA Xamarin - GetDashboardData() -> return");

                if (responseCode.IsSuccess)
                {
                    Console.WriteLine("WELVETRA Xamarin - GetDashboardData() -> responseCode.IsSuccess");
                    #region  Time Log
                    if (m_swGetMainAPI != null)
                    {
                        // The API stopwatch stops here, and the UI stopwatch restarts right after,
                        // so the time spent building the UI is measured on its own from this point
                        // on.
                        m_swGetMainAPI.Stop();
                        Console.WriteLine("WELVETRA Xamarin(Speed test-> API)  : " + m_swGetMainAPI.ElapsedMilliseconds.ToString() + "ms");
                    }

                    if (m_swSetMainUI != null)
                    {
                        m_swSetMainUI.Reset();
                        m_swSetMainUI.Start();
                    }

                    if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                    {
                        string sAccessTimeLog = ClsInterfaceSettings.getInstance().CheckLastLocalTime("GetDashboardData Success", false);
                        if (!string.IsNullOrEmpty(sAccessTimeLog))
                        {
                            try
                            {
                                Console.WriteLine(sAccessTimeLog);
                                ServerLog.ServerWriteLog("AccessTimeLog", "", sAccessTimeLog, "", "", "appdebug");
                            }
                            catch { }
                        }
                    }

                    #endregion  Time Log

                    //Set Data

                    string strJson = JsonConvert.SerializeObject(responseCode.Data);
                    // The raw reply is written to the offline file through a callback queued to
                    // the main thread. The model below is therefore deserialized before the write
                    // may have run, and a failed write is ignored.
                    Device.BeginInvokeOnMainThread(() =>
                   {
                       try
                       {
                           ClsCSVOfflineData.WriteFileOfflineData("ChargedChallenge_GetMainData", strJson);
                       }
                       catch
                       {
                       }
                   });

                    // responseCode.Data is serialized and then deserialized into
                    // ChargedMainAPIModel, which turns whatever shape Data has into the typed
                    // model. The same JSON string is what gets cached.
                    m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(RenvoVio.X.Challenge.UI.Base.ChargedMainAPIModel));

                    if (m_clsChargedMainAPIModel != null)
                    {
                        // m_nSelectedChallengeID follows the ChallengeID returned by the server,
                        // and is updated only when deserialization gave a model.
                        m_nSelectedChallengeID = m_clsChargedMainAPIModel.ChallengeID;
                    }

                    SetMainDashboardAPIData(true);
                    // Reaching this line means live data was applied, so listeners are told the
                    // view is not offline. The sender passed is null, not this view.
                    EvtSetOfflineMode?.Invoke(null, false);
                }
                else
                {
                    // On a failed response the blank tab, the native overlay and the loading state
                    // are all cleared before the offline fallback is tried.
                    EvtSetVisibleTabBlank?.Invoke(this, false);

                    EvtNativeLoadingMainView?.Invoke(this, false);
                    SetIsLoading(false);

                    // The fallback runs on the main thread because it may set
                    // gridNetworkError.IsVisible and rebuild the dashboard UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {

                            string sOfflieData = ClsCSVOfflineData.ReadFileOfflineData("ChargedChallenge_GetMainData");
                            // If a previous successful reply was cached, it is loaded as the model
                            // and the dashboard is built from it with offline mode raised as true.
                            // With no cache, the network error grid is shown instead.
                            if (!string.IsNullOrEmpty(sOfflieData))
                            {
                                m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(sOfflieData, typeof(RenvoVio.X.Challenge.UI.Base.ChargedMainAPIModel));

                                if (m_clsChargedMainAPIModel != null)
                                {
                                    m_nSelectedChallengeID = m_clsChargedMainAPIModel.ChallengeID;
                                }

                                SetMainDashboardAPIData(true);
                                EvtSetOfflineMode?.Invoke(null, true);
                            }
                            else
                            {
                                gridNetworkError.IsVisible = true;
                                EvtSetOfflineMode?.Invoke(null, false);
                            }

                        }
                        catch
                        {
                            // A failure while reading or parsing the cached file is treated the
                            // same as having no cache: the error grid is shown and offline mode is
                            // raised as false.
                            gridNetworkError.IsVisible = true;
                            EvtSetOfflineMode?.Invoke(null, false);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the request or in applying the reply clears the
                // overlays, logs it and reports offline mode as false.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
                EvtSetOfflineMode?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Returns true when the device has no connection and, in that case, also latches
        /// IsOfflineMode to true and raises EvtSetOfflineMode. When connected, it returns the
        /// stored flag, so offline mode set earlier stays in effect until other code clears it. An
        /// exception counts as online.
        /// </summary>
        private bool GetCheckOfflineView()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    this.IsOfflineMode = true;
                    EvtSetOfflineMode?.Invoke(null, true);
                    return true;
                }
                else
                {
                    return this.IsOfflineMode;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
                return false;
            }
        }

        /// <summary>
        /// Posts a mission-delete request and, on success, resets the selected mission card before
        /// reloading the dashboard. On failure it either alerts and reloads, or logs the server
        /// error.
        /// </summary>
        public async void SetChargedMissionDelete(HttpContent httpContent)
        {
            try
            {
                Console.WriteLine("WELVETRA Xamarin : SetChargedMissionDelete()");
                Network network = new Network();
                string url = URL_SET_CHARGEDMISSION_DELETE;

                ResponseCode responseCode = await network.HttpRequestAPI(url, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                if (responseCode.IsSuccess)
                {
                    // m_SelectedChargedMissionCardContextData is the card the delete was started
                    // from. The card is updated in place so it changes on screen before the reload
                    // finishes.
                    if (m_SelectedChargedMissionCardContextData != null)
                    {
                        m_SelectedChargedMissionCardContextData.IsChecked = false;
                        // Only cards whose certificate code is at or below MISSION_STATUS_TRUE are
                        // reset. The code becomes 0, and the text is recomputed by passing 0
                        // through the category name converter so that it matches the new code.
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= (int)RenvoVio.X.Challenge.UI.Mission.CertificationMissionDescType.MISSION_STATUS_TRUE)
                        {
                            RenvoVio.X.Challenge.UI.Mission.CertificateMissionCategoryNameConverter missionCategoryNameConverter = new RenvoVio.X.Challenge.UI.Mission.CertificateMissionCategoryNameConverter();
                            RenvoVio.X.Challenge.UI.Mission.MissionCategoryColorConverter missionCategoryColorConverter = new RenvoVio.X.Challenge.UI.Mission.MissionCategoryColorConverter();

                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = 0;
                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)missionCategoryNameConverter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                        }

                        m_SelectedChargedMissionCardContextData.MissionIconImage = m_SelectedChargedMissionCardContextData.MissionIconImage;
                    }

                    GetDashboardData();
                }
                else
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);

                    // An empty ErrorMsg leads to a localized alert and a reload. A non-empty
                    // ErrorMsg is only written to the network error log, with no alert and no
                    // reload.
                    if (string.IsNullOrEmpty(responseCode.ErrorMsg))
                    {
                        await page.DisplayAlert(AppResources.challenge_main_inchallenge_premium_28, AppResources.challenge_main_inchallenge_premium_29, AppResources.common_string_1);
                        GetDashboardData();

                    }
                    else
                    {
                        ServerLog.ServerWriteLog("ServerError", "", responseCode.ErrorMsg, "", responseCode.URL, "AppNetworkErrorLog");
                    }
                }

                // This runs after any GetDashboardData call above has returned, which happens as
                // soon as that request is in flight, so it clears the loading state that
                // GetDashboardData has just set.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion  API CALL

        #region =================== Bind Property ===================

        /// <summary>
        /// The base call raises the bound property notification. The two named cases and the
        /// default branch add nothing beyond it.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                switch (propertyName)
                {
                    case "SetChallengeTimelineList":
                        break;
                    case "SetSeveralChallengeTimelineList":
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion  =================== Bind Property ===================

        #region =================== Event ===================


        #region ==================== Page & Scroll Event ====================

        /// <summary>
        /// Shows gridBackDropClone while the real backdrop is mostly below the visible area, and
        /// hides the clone once enough of the real one has scrolled into view. Nothing happens
        /// while gridBackDrop itself is hidden.
        /// </summary>
        private void ScrollMainView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (!(gridBackDrop.IsVisible))
                {
                    return;
                }

                if (ScrollMainView == null)
                {
                    return;
                }
                // The clone hides once the bottom edge of the viewport passes the backdrop top by
                // m_dBACKDROPVIEW_DEFAULT_HEIGHT. For example, with backdrop Y 1200, view height
                // 800 and default height 100 the threshold is 500, so a ScrollY of 501 hides the
                // clone and 500 shows it.
                if (ScrollMainView.ScrollY > (gridBackDrop.Y - ScrollMainView.Height + m_dBACKDROPVIEW_DEFAULT_HEIGHT))
                {
                    if (gridBackDropClone.IsVisible == true)
                    {
                        gridBackDropClone.IsVisible = false;
                    }
                }
                else
                {
                    // Visibility changes only on a real switch, which avoids layout churn on every
                    // scroll event. When the clone reappears, the marketing scroller is reset to
                    // its start, provided there is content in it.
                    if (gridBackDropClone.IsVisible == false)
                    {
                        gridBackDropClone.IsVisible = true;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (scrollMarketingView != null && m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.ChallengeContentList != null
                                && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0)
                            {
                                scrollMarketingView?.ScrollToAsync(0, 0, false);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        private void PageView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        private void ScrollMainView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Backdrop sizing is redone only when the scroll content size changes. It also
                // needs a loaded model with at least one addition info item or content item,
                // because otherwise there is nothing to size for.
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
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        private void gridBackDropTopBlank_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // This reacts only to changes of the top blank's Y after layout has placed it at a
                // positive offset, and only when the backdrop views and model exist and either
                // list has items.
                if (e.PropertyName == "Y")
                {
                    if (gridBackDrop != null && gridBackDropClone != null && gridBackDropTopBlank != null && gridBackDropTopBlank.Y > 0
                        && m_clsChargedMainAPIModel != null)
                    {
                        if ((m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0) ||
                          (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0))
                        {
                            SetBackDropVisibleViewSize();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion ==================== Page & Scroll Event ====================


        #region ==================== Mission Certificate Rule, Check Event ==================== 

        /// <summary>
        /// Opens the mission certificate rule page from a landing payload whose strData is JSON for
        /// MissionDetailLandingData. A null model or empty strData leaves no page shown, although
        /// loading is still cleared.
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
                // The page is built in Mission rule mode with the parsed data. Its close event
                // goes to View_EvtClose before evtShowPage presents it.
                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    MissionDetailLandingData returnMissionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(RenvoVio.X.Challenge.UI.Base.MissionDetailLandingData));
                    m_MissionCertificateRulePage = new MissionCertificateRulePage((int)RenvoVio.X.Challenge.UI.Mission.CertificateMissionDetailRuleType.Mission, returnMissionDetailLandingData);
                    m_MissionCertificateRulePage.evtClose += View_EvtClose;
                    evtShowPage(this, (ContentPage)m_MissionCertificateRulePage);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Opens a web view for the mission certificate checklist. The header text and the base URL
        /// come from the JSON in strData.
        /// </summary>
        public void MissionCertificateCheckboxWebview(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(false);
                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    ChallengeMissionCertificateCheckbox m_challengeMissionCertificateCheckbox = (ChallengeMissionCertificateCheckbox)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(RenvoVio.X.Challenge.UI.Base.ChallengeMissionCertificateCheckbox));

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    // Query values are appended to WebViewUrl. For example, base "X", ChallengeID
                    // 12, width 1080, language "en" and country "US" give
                    // "X?ChallengeID=12&width=1080&LanguageCode=en&CountryCode=US". Callbacks from
                    // the page are named MissionCertificateCheckListCallBack.
                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel
                    {
                        HeaderTitle = m_challengeMissionCertificateCheckbox.ChallengeMissionCertificateCheckboxText, WebViewCallBackName = "MissionCertificateCheckListCallBack",
                        PageURL = m_challengeMissionCertificateCheckbox.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };


                    // The callback and close handlers are attached, and InitData is called, before
                    // the page is shown, so events raised during its first load are not missed.
                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    evtShowPage(this, (ContentPage)m_CommonWebVewPage);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion ==================== Mission Certificate Rule, Check Event ==================== 
        #region ====================5 action event ====================
        /// <summary>
        /// Opens the WelveTra goal result page, first copying HasWelvetraGoal and RequireGoalUrl
        /// from an optional landing payload into the current dashboard. With a null payload, the
        /// dashboard is used as it is.
        /// </summary>
        public void ShowTotalWelveTraChangePage(ChallengeLandingModel challengeLandingModel)          // 인바디 변화 및 목표(토탈)
        {
            try
            {
                SetIsLoading(true);

                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    DashBoard tmpDashBoard = (DashBoard)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(RenvoVio.X.Challenge.UI.Base.DashBoard));
                    // Only the two goal fields are copied from the payload, and only when both
                    // dashboards exist, so the rest of the loaded dashboard is kept.
                    if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.DashBoard != null && tmpDashBoard != null)
                    {
                        m_clsChargedMainAPIModel.DashBoard.HasWelvetraGoal = tmpDashBoard.HasWelvetraGoal;
                        m_clsChargedMainAPIModel.DashBoard.RequireGoalUrl = tmpDashBoard.RequireGoalUrl;
                    }
                }

                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_clsChargedMainAPIModel != null)
                {
                    // A fresh page is built from the current dashboard each time. Its close,
                    // photo, profile-change and goal-complete events are routed back to handlers
                    // in this view.
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage((int)PageType.WelveTra_Goal_Result_Main, m_clsChargedMainAPIModel.DashBoard);
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    m_ChallengeWelveTraPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }

                m_ChallengeWelveTraPage.Page = (int)PageType.WelveTra_Goal_Result_Main;
                evtShowPage(this, (ContentPage)m_ChallengeWelveTraPage);

                // Device.StartTimer runs the callback once because it returns false, so the
                // loading state set above is cleared two seconds later, whether or not the page
                // has finished loading.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Forwards the page's photo request to evtTimeLineLanding unchanged, keeping the original
        /// sender.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Completing a goal reloads the dashboard so the main view reflects the new goal state.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                Console.WriteLine("WELVETRA Xamarin : M_ChallengeWelveTraPage_EvtCompleteGoal()");
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// When the view is offline, an offline message is raised instead. Otherwise the goal page
        /// opens with no payload, so the loaded dashboard is used unchanged.
        /// </summary>
        private void TotalWelveTraChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                ShowTotalWelveTraChangePage(null);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens MyMissionPage in mission change mode after the same offline check, passing the
        /// tapped control as the evtShowPage sender. Its update event reloads the dashboard here.
        /// </summary>
        private void TotalMissionChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                Console.WriteLine("TotalMissionChange_Clicked");
                SetIsLoading(true);

                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage = null;
                }

                m_MyMissionPage = new MyMissionPage((ChallengeLandingModel)null, (int)PageType.Mission_Change_Main);
                m_MyMissionPage.evtClose += View_EvtClose;
                m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;
                m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;
                m_MyMissionPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;

                m_MyMissionPage.Page = (int)PageType.Mission_Change_Main;
                evtShowPage(sender, (ContentPage)m_MyMissionPage);

                // As with the WelveTra page, a one-shot two-second timer clears the loading state
                // set before the page was created.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Profile changes from either sub-page are forwarded through EvtChangedProfile with the
        /// original sender and flag.
        /// </summary>
        private void M_MyMissionPage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MyMissionPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// A mission update from MyMissionPage triggers a full dashboard reload. The string
        /// argument is not used.
        /// </summary>
        public void M_MyMissionPage_EvtUpdate(object sender, string e)
        {
            try
            {
                Console.WriteLine("WELVETRA Xamarin : M_MyMissionPage_EvtUpdate()");
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion
        #endregion  =================== Event ===================
    }
}
