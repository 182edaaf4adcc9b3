/*
 * Drives the in-challenge dashboard view. InitData sizes the layout from the stored display width,
 * blanks the score, ranking and diff labels, sets the timeline day (dtCurrentDay) to today, and
 * then requests the dashboard. Requests are sent as form-encoded POSTs that share the same user,
 * challenge, language, country and device fields. Dashboard responses go through a JSON round trip
 * into ChallengeDashboardV2Model and are applied on the main thread. The timeline is rebuilt
 * through OnPropertyChanged, which treats two property names as commands. Most methods catch every
 * exception, log it to the server and hide the blank-tab overlay; the two diary request builders
 * have no catch of their own.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;

using System.Net.Http;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_New : ContentView, IDisposable
    {
        #region System
        /// <summary>
        /// Lays out the view from the stored display width, resets every score, ranking and diff
        /// label to its blank state, and then checks for new badges and requests the dashboard. Any
        /// exception is logged and the blank-tab overlay is hidden, so the screen never stays
        /// covered after a failure.
        /// </summary>
        public void InitData()
        {
            try
            {
                // Only Android gets this fallback. It runs only when the shared display width has
                // not been set to a positive value yet.
                if (Device.RuntimePlatform == Device.Android)
                {
                    if(ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                    {
                        // The returned size is discarded, so the call is made only for its side
                        // effects, before any WidthRequest below reads DisplayWidth.
                        TextUtils.GetTextSize("", 0, 0);
                    }
                }


                Console.WriteLine($"WELVETRA Xamarin : InChallengeView_New -> DisplayWidth : {ClsInterfaceSettings.getInstance().DisplayWidth}");
                // The two pager grids, the timeline header and its sticky copy all span the full
                // display width, so a width of 360 gives 360 for each.
                gridPageviewWelveTra.WidthRequest = (double)ClsInterfaceSettings.getInstance().DisplayWidth;
                gridPageviewMission.WidthRequest = (double)ClsInterfaceSettings.getInstance().DisplayWidth;
                gridTimeLineHeader.WidthRequest = (double)ClsInterfaceSettings.getInstance().DisplayWidth;
                gridTimeLineHeaderCopy.WidthRequest = (double)ClsInterfaceSettings.getInstance().DisplayWidth;
                // The grade graphs are 120 narrower than the display (360 gives 240). The refresh
                // label loses a 16 margin on each side (360 gives 328).
                gridWelveTraGradeGraph.WidthRequest = (double)(ClsInterfaceSettings.getInstance().DisplayWidth - 120);
                gridMissionGradeGraph.WidthRequest = (double)(ClsInterfaceSettings.getInstance().DisplayWidth - 120);
                lblRefreshMent.WidthRequest = (double)(ClsInterfaceSettings.getInstance().DisplayWidth - (16 * 2));

                // The width is measured once and shared by the header label, its sticky copy, both
                // blank placeholders and both underlines, so all six line up. Empty header text
                // leaves the width at 0 rather than measuring.
                double nWidth = 0;
                if (!string.IsNullOrEmpty(lblTimeLineHeaderMoveToday.Text))
                {
                    nWidth = TextUtils.GetTextSize(lblTimeLineHeaderMoveToday.Text, 400, 16);
                }
                lblTimeLineHeaderMoveToday.WidthRequest = nWidth;
                lblTimeLineHeaderMoveTodayCopy.WidthRequest = nWidth;
                lblTimeLineHeaderMoveTodayBlank.WidthRequest = nWidth;
                lblTimeLineHeaderMoveTodayCopyBlank.WidthRequest = nWidth;

                unerlineTimeLineHeaderMoveToday.WidthRequest = nWidth;
                unerlineTimeLineHeaderMoveTodayCopy.WidthRequest = nWidth;

                // This keeps the sticky header in step with scrolling. Every 100 ms, once the
                // scroll offset reaches the real header's Y position, the copy is shown and faded
                // in. For example, ScrollY 500 against a header Y of 420 shows it, and ScrollY 300
                // hides it. The callback always returns true, so Device.StartTimer keeps repeating
                // it.
                Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
                {
                    if (ScrollMainView.ScrollY >= gridTimeLineHeader.Y)
                    {
                        gridTimeLineHeaderCopy.IsVisible = true;
                        gridTimeLineHeaderCopy.FadeTo(1, 100);
                    }
                    else
                    {
                        gridTimeLineHeaderCopy.IsVisible = false;
                        gridTimeLineHeaderCopy.FadeTo(0, 100);
                    }
                    return true;
                });

                // GetDashboardData and RequestSetMissionDiaryPhoto both read dtCurrentDay. It must
                // therefore be set here, before the request at the end of this method.
                dtCurrentDay = DateTime.Today;

                // The current culture drives the display form: a two-digit year, month and day
                // followed by the abbreviated weekday name in the device language.
                var strMoveCurrentDay = dtCurrentDay.ToString("yy.MM.dd ddd", System.Globalization.CultureInfo.CurrentCulture);

                nWidth = 0;
                if (!string.IsNullOrEmpty(strMoveCurrentDay))
                {
                    // This measures with the label's own font size, unlike the header above, which
                    // uses a fixed 16.
                    nWidth = TextUtils.GetTextSize(strMoveCurrentDay, 400, lblTimeLineDateTime.FontSize);
                }

                m_IsTimeLineAllData = false;
                lblTimeLineDateTime.Text = strMoveCurrentDay;
                lblTimeLineDateTimeCopy.Text = strMoveCurrentDay;
                // The measured text width plus 8 of padding on each side, so text measuring 80
                // gives a request of 96.
                lblTimeLineDateTime.WidthRequest = nWidth + (8 * 2);
                lblTimeLineDateTimeCopy.WidthRequest = nWidth + (8 * 2);

                // Both score labels show a dash and their sub labels are emptied. This is the
                // state the view keeps until dashboard data replaces it.
                lblWelveTraScore.Text = "-";
                lblWelveTraScoreSub.Text = "";

                lblDiffSMM_Recent.Text = "";
                lblDiffSMM_Start.Text = "";
                lblDiffBFM_Recent.Text = "";
                lblDiffBFM_Start.Text = "";

                lblWelveTraRanking.Text = "";
                lblWelveTraRankingTotalCount.Text = "";

                lblMissionScore.Text = "-";
                lblMissionScoreSub.Text = "";

                lblMissionRanking.Text = "";
                lblMissionRankingTotalCount.Text = "";

                // The diff and WelveTra ranking labels are hidden as well as emptied. The mission
                // ranking labels are only emptied.
                lblDiffSMM_Recent.IsVisible = false;
                lblDiffSMM_Start.IsVisible = false;
                lblDiffBFM_Recent.IsVisible = false;
                lblDiffBFM_Start.IsVisible = false;

                lblWelveTraRanking.IsVisible = false;
                lblWelveTraRankingTotalCount.IsVisible = false;

                // The weight unit from the shared settings is appended in parentheses. A unit of
                // "kg" gives the resource title followed by "(kg)".
                lblDiffSMMTitle.Text = AppResources.challenge_main_inchallengepage_6+"(" + ClsInterfaceSettings.getInstance().UnitKg + ")";

                lblDiffBFMTitle.Text = AppResources.challenge_main_inchallengepage_7 + "(" + ClsInterfaceSettings.getInstance().UnitKg + ")";

                lblWelveTraRankingTitle.Text = AppResources.challenge_main_challengeinbodyranking_28 + "(" + AppResources.challenge_main_inchallengepage_5 + ")";

                lblMissionTodayTitle.Text = AppResources.challenge_main_mainview_New_3 + "(" + AppResources.challenge_mission_myranking_4 + ")";
                lblMissionCompleteTitle.Text = AppResources.challenge_main_mainview_New_4 + "(" + AppResources.challenge_mission_myranking_4 + ")";

                lblMissionRankingTitle.Text = AppResources.challenge_main_mainview_New_5 + "(" + AppResources.challenge_main_inchallengepage_5 + ")";
                
                // New dashboard badges pop up over the view.
                RequestCheckNewBadge();
                // No time is passed, so this takes the full-dashboard path rather than the
                // single-group timeline refresh.
                GetDashboardData(false);
            }
            catch (Exception ex)
            {
                // The overlay is hidden before logging, so a failure partway through layout still
                // uncovers the screen.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Clears the loading state, hides the blank-tab overlay and requests the dashboard of the
        /// timeline day (dtCurrentDay). A non-empty strTime sends that time along and refreshes
        /// only its timeline group through GetSeveralDashboardData. bDataClear is not read.
        /// </summary>
        public void GetDashboardData(bool bDataClear = false, string strTime = "")
        {
            try
            {
                // The loading state is cleared and the overlay hidden up front. The dashboard
                // fetch itself shows no loading indicator.
                SetIsLoading(false);
                EvtSetVisibleTabBlank?.Invoke(this, false);

                // A list of pairs rather than a dictionary keeps the field order as added when
                // FormUrlEncodedContent writes the body.
                var dicValues = new List<KeyValuePair<string, string>>();
                // Invariant culture keeps the day as Gregorian yyyy-MM-dd digits, whatever the
                // device calendar or language.
                dicValues.Add(new KeyValuePair<string, string>("toDay", dtCurrentDay.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                dicValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                dicValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                dicValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                dicValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                dicValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                dicValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                dicValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                dicValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));
                // Both branches post to the same URL_GET_DASHBOARD_DATA. Only the extra Time field
                // and the handler differ.
                if (!string.IsNullOrEmpty(strTime))
                {
                    dicValues.Add(new KeyValuePair<string, string>("Time", strTime));
                    // The partial reply is stored in its own model, so the main dashboard model
                    // and the score sections stay as they are.
                    GetSeveralDashboardData(new FormUrlEncodedContent(dicValues));
                }
                else
                {
                    // Overload resolution picks the HttpContent overload here, not a recursive
                    // call to this method.
                    GetDashboardData(new FormUrlEncodedContent(dicValues));
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This is async void, so callers return at the first await and never see its outcome.
        /// Later failures are handled by its own catch, and the content passed in is not disposed
        /// here.
        /// </summary>
        public async void GetDashboardData(HttpContent httpContent)
        {
            try
            {
                Network nw = new Network();
                var requestUri = URL_GET_DASHBOARD_DATA;

                ResponseCode rc = await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");

                if (rc.IsSuccess)
                {
                    // rc.Data is serialized back to JSON and then deserialized. The round trip
                    // turns whatever object the network layer produced into the typed dashboard
                    // model.
                    var strResult = Newtonsoft.Json.JsonConvert.SerializeObject(rc.Data);
                    clsChallengeDashboardModel = (ChallengeDashboardV2Model)Newtonsoft.Json.JsonConvert.DeserializeObject(strResult, typeof(ChallengeDashboardV2Model));
                    // PopNotiChange runs on the new model before any UI code reads it.
                    clsChallengeDashboardModel.PopNotiChange();

                    // The continuation after the await may run off the UI thread, so every view
                    // update is marshalled onto the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Order matters here. SetSettings runs first, the guide flags are copied
                        // into the shared settings, the score and mission sections and the date
                        // are filled, and only then is the timeline rebuilt through the
                        // property-name command.
                        SetSettings();

                        ClsInterfaceSettings.getInstance().IsUseGuide = clsChallengeDashboardModel.IsUseGuide;
                        ClsInterfaceSettings.getInstance().GuideNoMessage = clsChallengeDashboardModel.GuideNoMessage;

                        SetWelveTraData();
                        SetMissionData();
                        SetNotiHelperView();
                        SetTimeLineDateTime();

                        OnPropertyChanged("SetChallengeTimelineList");

                        // The error grid is hidden only inside this main-thread block, after the
                        // sections have been filled.
                        if (clsChallengeDashboardModel != null)
                        {
                            gridNetworkError.IsVisible = false;
                        }
                    });
                }
                else
                {
                    // On failure the error grid is shown. Unlike GetSeveralDashboardData, this
                    // branch does not raise EvtSetVisibleTabBlank.
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This does the same round trip as the full dashboard load, but it only rebuilds the
        /// timeline through SetSeveralChallengeTimelineList. Settings, guide flags and score
        /// sections are left untouched.
        /// </summary>
        public async void GetSeveralDashboardData(HttpContent httpContent)
        {
            try
            {
                Network nw = new Network();
                var requestUri = URL_GET_DASHBOARD_DATA;

                ResponseCode rc = await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");

                if (rc.IsSuccess)
                {
                    var strResult = Newtonsoft.Json.JsonConvert.SerializeObject(rc.Data);
                    clsSeveralChallengeDashboardModel = (ChallengeDashboardV2Model)Newtonsoft.Json.JsonConvert.DeserializeObject(strResult, typeof(ChallengeDashboardV2Model));

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("SetSeveralChallengeTimelineList");
                    });
                }
                else
                {
                    // Failure here hides the overlay, clears loading and shows the same network
                    // error grid as the full load.
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This logs a tap on a timeline goods button. Without a user or challenge ID it only
        /// clears loading. Empty link data sends nothing and leaves the loading state alone.
        /// </summary>
        public async void SetTimelineCellMarketingGoodsLog(string strButtonTopLinkData)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (!string.IsNullOrEmpty(strButtonTopLinkData))
                {
                    var dicValues = new List<KeyValuePair<string, string>>();
                    dicValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                    dicValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                    // DataType is the fixed literal "Timeline_FoodSellButton", and GoodsID carries
                    // the tapped button's link data unchanged.
                    dicValues.Add(new KeyValuePair<string, string>("DataType", "Timeline_FoodSellButton"));
                    dicValues.Add(new KeyValuePair<string, string>("GoodsID", strButtonTopLinkData));
                    dicValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                    dicValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                    dicValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                    dicValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                    dicValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                    dicValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));

                    var httpContent = new FormUrlEncodedContent(dicValues);
                    // Loading is shown only while the log request is in flight.
                    SetIsLoading(true);

                    Network nw = new Network();
                    var requestUri = URL_SET_MRRKETING_GOODS_LOG;

                    // The response is awaited but not inspected, so a failed log looks the same to
                    // the user as a successful one.
                    await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");

                    SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This posts a close action for a timeline cell. The link, its data and the date must all
        /// be non-empty; otherwise nothing is sent and loading is not touched.
        /// </summary>
        public async void SetTimelineCellClose(string strButtonBottomLink, string strButtonBottomLinkData, string strDate)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (!string.IsNullOrEmpty(strButtonBottomLink) &&
                    !string.IsNullOrEmpty(strButtonBottomLinkData) &&
                    !string.IsNullOrEmpty(strDate))
                {
                    var dicValues = new List<KeyValuePair<string, string>>();
                    dicValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                    dicValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                    dicValues.Add(new KeyValuePair<string, string>("Date", strDate));
                    // DataType and DataValue pass the cell's bottom-button link and data through
                    // as given. The server decides what they close.
                    dicValues.Add(new KeyValuePair<string, string>("DataType", strButtonBottomLink));
                    dicValues.Add(new KeyValuePair<string, string>("DataValue", strButtonBottomLinkData));
                    dicValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                    dicValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                    dicValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                    dicValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                    dicValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                    dicValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));

                    var httpContent = new FormUrlEncodedContent(dicValues);
                    SetIsLoading(true);

                    Network nw = new Network();
                    var requestUri = URL_SET_CLOSE_TIMELINE;

                    ResponseCode rc = await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");
                    // Only a successful close triggers the full dashboard reload, through the
                    // defaults of the bool/string overload.
                    if (rc.IsSuccess)
                    {
                        //다시 불러와서 싱크를 맞춘다.
                        GetDashboardData();
                    }
                    // This clears the loading state on both outcomes. On success the reload
                    // started above clears it again when its data arrives.
                    SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This starts a new-badge check for the dashboard, but only when the view sits at the top
        /// level.
        /// </summary>
        void RequestCheckNewBadge()
        {
            try
            {
                // 서브 페이지 뎁스 확인
                if (m_MyMissionPage != null || m_MissionDetailPage != null || m_MissionDiaryPage != null || badgeDetailPage != null)
                {
                    // If any of the four sub pages is open, the check is skipped so no badge popup
                    // appears over a sub page.
                    return;
                }

                // The view model is not stored. Its result comes back only through the
                // EvtCheckNewBadge handler attached on the next line.
                CheckNewBadgeViewModel vm = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.DASHBOARD);
                vm.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This fetches mission-library details before the add-mission page opens. An empty ID
        /// clears loading and sends nothing.
        /// </summary>
        void GetMissionLibraryDetail(string strMissionLibraryID, bool bIsAddMission)
        {
            try
            {
                if (string.IsNullOrEmpty(strMissionLibraryID))
                {
                    SetIsLoading(false);
                    return;
                }
                // The flag is stored before the request, so code reached from the response can
                // tell an add flow from other uses.
                m_bIsAddMission = bIsAddMission;

                var dicValues = new List<KeyValuePair<string, string>>();
                dicValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                dicValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                dicValues.Add(new KeyValuePair<string, string>("MissionLibraryID", strMissionLibraryID));
                dicValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                dicValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                dicValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                dicValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                dicValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                dicValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));

                var httpContent = new FormUrlEncodedContent(dicValues);
                // This is async void and returns at its first await, so the content is disposed
                // inside the call once the request has completed.
                GetMissionLibraryInfo(httpContent);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This takes ownership of the content it is given.
        /// </summary>
        async void GetMissionLibraryInfo(HttpContent httpContent)
        {
            try
            {
                Network nw = new Network();
                var requestUri = URL_GET_MISSION_LIBRARY_INFO;

                ResponseCode rc = await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");
                // The content is disposed right after the request returns, before the result is
                // checked, so both outcomes release it.
                httpContent.Dispose();

                if (rc.IsSuccess)
                {
                    var strResult = Newtonsoft.Json.JsonConvert.SerializeObject(rc.Data);
                    // This uses the same serialize-and-deserialize round trip as the dashboard,
                    // here into MissionLibraryModel.
                    var missionLibraryModel = (MissionLibraryModel)Newtonsoft.Json.JsonConvert.DeserializeObject(strResult, typeof(MissionLibraryModel));

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Navigation happens on the main thread with the deserialized model. The
                        // loading state is not cleared on this path.
                        goAddMyMissionPage(this, missionLibraryModel);
                    });
                }
                else
                {
                    // Failure only clears loading; no error grid or message is shown.
                    SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This creates a mission from a library entry's default week and time. A null model or
        /// empty library ID clears loading and sends nothing.
        /// </summary>
        void SetMissionLibraryDetail(MissionLibraryModel missionLibraryModel)
        {
            try
            {
                if (missionLibraryModel == null || string.IsNullOrEmpty(missionLibraryModel.MissionLibraryID))
                {
                    SetIsLoading(false);
                    return;
                }

                // Both a real null and the literal text "(null)" become an empty string. For
                // example, DefaultMissionTime "(null)" is posted as MissionTime "". The model
                // object is changed in place.
                if (missionLibraryModel.DefaultMissionTime == "(null)" || missionLibraryModel.DefaultMissionTime == null)
                {
                    missionLibraryModel.DefaultMissionTime = "";
                }

                if (missionLibraryModel.DefaultMissionWeek == "(null)" || missionLibraryModel.DefaultMissionWeek == null)
                {
                    missionLibraryModel.DefaultMissionWeek = "";
                }

                var dicValues = new List<KeyValuePair<string, string>>();
                dicValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                dicValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                dicValues.Add(new KeyValuePair<string, string>("MissionLibraryID", missionLibraryModel.MissionLibraryID));
                dicValues.Add(new KeyValuePair<string, string>("MissionWeek", missionLibraryModel.DefaultMissionWeek));
                dicValues.Add(new KeyValuePair<string, string>("MissionTime", missionLibraryModel.DefaultMissionTime));
                dicValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                dicValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                dicValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                dicValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                dicValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                dicValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));

                var httpContent = new FormUrlEncodedContent(dicValues);
                // As in GetMissionLibraryDetail, the call is async void, so the content is
                // disposed inside the call once the upload has completed.
                AddMissionLibraryInfo(httpContent);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// A successful create reloads the dashboard through GetDashboardData. A failure clears the
        /// loading state.
        /// </summary>
        async void AddMissionLibraryInfo(HttpContent httpContent)
        {
            try
            {
                Network nw = new Network();
                var requestUri = URL_Set_MISSION_MISSIONCREAT;

                ResponseCode rc = await nw.HttpRequestAPI(requestUri, httpContent, "challenge_v3");
                // As in GetMissionLibraryInfo, the content is released before the result is
                // checked.
                httpContent.Dispose();

                if (rc.IsSuccess)
                {
                    // This reload runs with the default arguments, so it is a full dashboard
                    // refresh with no Time field.
                    GetDashboardData();
                }
                else
                {
                    SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// This posts a mission diary entry from the m_strMissionDate, m_strMissionLibraryID and
        /// m_missionDiaryData fields, which must be set beforehand. The method has no catch, so a
        /// null diary object or any other exception reaches the caller.
        /// </summary>
        void RequestSetMissionDiary()
        {
            var varSettings = ClsInterfaceSettings.getInstance();
            // DiaryImage2 is always the fixed literal "NOSAVE". Only the first image and its
            // thumbnail come from the diary data.
            var dicValues = new KeyValuePair<string, string>[]{
                    new KeyValuePair<string, string>("ChallengeID", varSettings.ChallengeID),
                    new KeyValuePair<string, string>("CUID", varSettings.CUID),
                    new KeyValuePair<string, string>("MissionDate", m_strMissionDate),
                    new KeyValuePair<string, string>("MissionLibraryID", m_strMissionLibraryID),
                    new KeyValuePair<string, string>("DiaryContents", m_missionDiaryData.DiaryContents),
                    new KeyValuePair<string, string>("DiaryImage1", m_missionDiaryData.DiaryImage1),
                    new KeyValuePair<string, string>("DiaryImage2", "NOSAVE"),
                    new KeyValuePair<string, string>("DiaryImage1_Thumbnail", m_missionDiaryData.DiaryImage1_Thumbnail),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            };
            // The form content is handed to the view model. Completion is reported only through
            // EvtUploadComplete, attached after construction.
            var vm = new MissionDiarySetMissionDiaryViewModel(new FormUrlEncodedContent(dicValues));
            vm.EvtUploadComplete += SetMissionDiaryViewModel_EvtUploadCompleteAsync;
        }

        /// <summary>
        /// This differs from the diary post: MissionDate is today's date from InitData in
        /// yyyy-MM-dd, not m_strMissionDate. The device and app fields are also not sent. Invariant
        /// formatting is used, so the digits always follow the Gregorian calendar.
        /// </summary>
        void RequestSetMissionDiaryPhoto(string data, string strFileBase64)
        {
            // Like the diary post, this has no catch, so exceptions reach the caller.
            var varSettings = ClsInterfaceSettings.getInstance();

            var strMoveCurrentDay = dtCurrentDay.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            var dicValues = new KeyValuePair<string, string>[]{
                    new KeyValuePair<string, string>("ChallengeID", varSettings.ChallengeID),
                    new KeyValuePair<string, string>("CUID", varSettings.CUID),
                    new KeyValuePair<string, string>("MissionDate", strMoveCurrentDay),
                    new KeyValuePair<string, string>("MissionLibraryID", m_strMissionLibraryID),
                    new KeyValuePair<string, string>("Data", data),
                    new KeyValuePair<string, string>("FileBase64", strFileBase64),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode)
            };

            // The photo view model receives the raw data separately from the form. Success and
            // failure arrive through two different events.
            var vm = new MissionDiarySetMissionDiaryPhotoViewModel(data, new AppFormUrlEncodedContent(dicValues));
            vm.EvtSetMissionDiaryPhoto += SetMissionDiaryPhotoViewModel_EvtSetMissionDiaryPhoto;
            vm.EvtFail += SetMissionDiaryPhotoViewModel_EvtFail;
        }

        /// <summary>
        /// Dashboard loaders use this override as a dispatcher. The base notification runs first,
        /// then two property names rebuild the timeline; any other name gets only the base
        /// behaviour.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
                // The full-dashboard loader raises this name after filling
                // clsChallengeDashboardModel, from the main thread.
                if (propertyName == "SetChallengeTimelineList")
                {
                    SetChallengeTimelineList();
                }
                else if (propertyName == "SetSeveralChallengeTimelineList")
                {
                    // The single-group timeline loader raises this name after filling
                    // clsSeveralChallengeDashboardModel.
                    SetSeveralChallengeTimelineList();
                }
            }
            catch (Exception ex)
            {
                // An exception from either list builder is logged and the overlay hidden here, so
                // it does not reach the loader that raised the name.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion
    }
}
