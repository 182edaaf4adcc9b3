/*
 * Builds a challenge dashboard view. GetDashboardData posts form fields for the user, the
 * challenge and the selected day. The reply becomes a ChargedMainAPIModel, which is held in
 * m_clsChargedMainAPIModel and the BindingContext. The Set* methods then run on the main thread
 * and fill the summary labels, calendar strip, banners, mission lists, diet guide and start panel.
 * Taps do not navigate directly: they build child pages or landing codes and raise evtShowPage,
 * evtClose, evtTimeLineLanding or the message box events for the host. dtCurrentDay carries the
 * selected day into each reload, and InitData must run first to size the grids and reset the
 * dates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;

using RenvoVio.X.Base.UI.Permission;

using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;

using RenvoVio.X.Base.Network.Models;

using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.UI.Models;

using RenvoVio.X.Base.Resource.Resx;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Mission.Model;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Info;
using Newtonsoft.Json;
using System.Net.Http;
using RenvoVio.X.Challenge.UI.WelveTra.model;
using Syncfusion.SfListView.XForms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Text;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(RenvoVio.X.Challenge.UI.Main.InChallengeView_Premium_bak))]
namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak : ContentView
    {
        #region event

        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;
        /// <summary>
        /// Raised only by btnStartView_Clicked, with a null check, so the host may leave it
        /// unsubscribed.
        /// </summary>
        public event EventHandler EvtShowChallengeInfoPage;
        /// <summary>
        /// Raised by goTimeLineLanding with a two-element array: the landing code first and its
        /// data string second. It is invoked without a null check, so a host that never subscribes
        /// gets every landing turned into a logged exception instead of a navigation.
        /// </summary>
        public event EventHandler<string[]> evtTimeLineLanding;

        public event EventHandler<string[]> evtCameraActionSheet;

        /// <summary>
        /// Carries the OpenChatUrl from the loaded model. It is raised only when that URL is
        /// non-empty.
        /// </summary>
        public event EventHandler<string> evtGoOpenChatting_Clicked;
        /// <summary>
        /// Carries the QnAUrl from the loaded model. After a successful load this is never empty,
        /// because GetDashboardData fills a fallback address.
        /// </summary>
        public event EventHandler<string> evtGoQnA_Clicked;



        /// <summary>
        /// Receives each newly built child page (mission, training, detail, camera). The host is
        /// expected to display it. The event is invoked without a null check, so it must have a
        /// subscriber before any of those buttons is tapped.
        /// </summary>
        public event EventHandler<ContentPage> evtShowPage;
        /// <summary>
        /// Receives the child page that View_EvtClose is closing, so the host can remove it. The
        /// view drops its own reference right after raising this.
        /// </summary>
        public event EventHandler<ContentPage> evtClose;

        /// <summary>
        /// Takes a title, a message and a button caption array. The handler for past-day mission
        /// cards uses it to explain why the camera does not open.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        /// <summary>
        /// Used by ShowPermissionPopup with the sender plus title, content and two button captions.
        /// The host is expected to report the chosen button back through MessageBox_Clicked.
        /// </summary>
        public event EvtMessageBox2 evtMessageBox2;

        public event EvtMessageBox evtCheckMissionContinue;
        /// <summary>
        /// 로딩바표시 이벤트
        /// </summary>
        public event EventHandler<bool> evtIsLoading;

        /// <summary>
        /// ChallengeDashboardV2Model 전달
        /// </summary>
        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;

        /// <summary>
        /// Forwarded unchanged from CameraMainPage, so the host can react without holding a
        /// reference to the camera page.
        /// </summary>
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;

        #endregion //event

        #region property
        /// <summary>
        /// The latest parsed dashboard reply. Every Set* method and most click handlers read it. It
        /// is replaced wholesale on each successful GetDashboardData, so edits made to its items
        /// only last until the next reload.
        /// </summary>
        ChargedMainAPIModel m_clsChargedMainAPIModel;
        ChargedMainAPIModel m_clsSeveralChargedMainAPIModel;


        #region 서버주소
        //Url get Param

        const string URL_GET_DASHBOARD_DATA = "GetMainData";
        /// <summary>
        /// Passed as the third argument of HttpRequestAPI, next to the endpoint name. Both
        /// dashboard requests use the same pair.
        /// </summary>
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";

        /// <summary>
        /// Endpoint for hiding one banner. SetBannerViewClose sends it with the path "banner"
        /// instead of the challenge path.
        /// </summary>
        const string URL_SET_BANNER_CLOSE = "SetBannerClose";
        #endregion //서버주소

        /// <summary>
        /// Hands the landing model from MainView_DetailMissionListPage_Clicked to
        /// DetailMissionListPageCreate. That method runs through Task.Run and takes no parameters.
        /// </summary>
        ChallengeLandingModel m_challengeLandingModel;


        /// <summary>
        /// The reference "today", captured by InitData. It is compared against the selected day and
        /// the loaded data's day to decide whether a calendar tap counts as a past day and whether
        /// a mission can be certified.
        /// </summary>
        DateTime dtToDay = DateTime.Today;
        /// <summary>
        /// The calendar day currently shown. It is sent as the toDay form field on every reload and
        /// is changed only by a calendar tap or by InitData.
        /// </summary>
        DateTime dtCurrentDay = DateTime.Today;
        #endregion //property

        #region member value
        /// <summary>
        /// Factory for one calendar cell. It is built on the first SetCalendarData call and kept.
        /// It captures that call's cell width, so later reloads reuse the first width even if the
        /// display width changes.
        /// </summary>
        Func<object> m_DataTemplateCalender;
        /// <summary>
        /// Daily and weekly mission factories stay separate, so each list gets its own
        /// DataTemplate. Both produce the same cell type with the same two click handlers.
        /// </summary>
        Func<object> m_DataTemplateDailyMission;
        Func<object> m_DataTemplateWeeklyMission;
        Func<object> m_DataTemplateBanner;

        /// <summary>
        /// The mission card the user last acted on. The camera page and the detail list page are
        /// built with it, and a finished photo updates this same object in place. It can still hold
        /// a card from an earlier tap.
        /// </summary>
        ChargedMissionCard m_SelectedChargedMissionCardContextData;

        /// <summary>
        /// One field per child page type. View_EvtClose inspects them in a fixed order to decide
        /// which page to close, and Dispose releases them all.
        /// </summary>
        ChallengeWelveTraPage m_ChallengeWelveTraPage;
        MyMissionPage m_MyMissionPage;
        MissionDetailListPage m_MissionDetailListPage;
        MissionCameraPage m_MissionCameraPage;
        CameraMainPage m_CameraMainPage;
        MissionCertificateRulePage m_MissionCertificateRulePage;

        /// <summary>
        /// The banner whose close request is in flight. SetBannerViewClose hides this object when
        /// the server answers with success.
        /// </summary>
        Banner m_SelectedBanner;

        #endregion //member value


        public InChallengeView_Premium_bak()
        {
            try
            {
                // Must run before the event wiring below, because the list layouts it subscribes
                // to are created by the XAML load.
                InitializeComponent();

                // Both lists report when their items are built, and that report turns the loading
                // indicator off. Loading is therefore not cleared only at the end of
                // GetDashboardData.
                StackLayoutDailyMissionList.evtComplete += StackLayoutMissionList_EvtComplete;
                StackLayoutBannerView.evtComplete += StackLayoutBannerView_EvtComplete;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region public Method

        public void InitData()
        {
            try
            {
                // On Android the display width can still be zero when the view first appears.
                // TextUtils.GetTextSize is called with empty input only for its side effects,
                // before the width is read below.
                if (Device.RuntimePlatform == "Android")
                {
                    if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0 )
                    {
                        TextUtils.GetTextSize("", 0, 0, null);
                    }
                }

                // The four section grids are all pinned to the full display width. A width still
                // at zero here would collapse them.
                GridDashboard.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridDailyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridWeeklyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridDietGuideTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;


                // Placeholders shown until SetDashboardData replaces them with the loaded totals.
                lblTotalWelveTraChange.Text = "-";
                lblTotalMissionChange.Text = "-";

                // Resetting both dates returns the calendar selection to today. Without this, a
                // day picked in an earlier session would be requested again.
                dtToDay = DateTime.Today;
                dtCurrentDay = DateTime.Today;
                GetDashboardData();

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 서버에서 대시보드 데이터 가져오기
        /// </summary>
        public void GetDashboardData(bool bDataClear = false, string strTime = "")
        {
            try
            {

                // Without a user id and a challenge id no request is made. Loading is switched off
                // here, so a spinner started by the caller is not left running.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                    SetIsLoading(false);
                    return;
                }

                SetIsLoading(true);

                string strCurrentDate = dtCurrentDay.ToString("yyyy-MM-dd");


                string DataServerSearchType = (Device.RuntimePlatform == "Android") ? ("Android") : ("IOS");

                //Request Param
                List<KeyValuePair<string, string>> keyValues = new List<KeyValuePair<string, string>>();

                // The date is formatted with ToShortDateString, so its text follows the device's
                // current culture. The other fields come from the shared settings singleton and
                // the app Settings.
                keyValues.Add(new KeyValuePair<string, string>("toDay", dtCurrentDay.ToShortDateString()));
                keyValues.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                keyValues.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                keyValues.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                keyValues.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                keyValues.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                keyValues.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                keyValues.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                keyValues.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));

                // A non-empty strTime adds a "Time" field and sends the request through
                // GetSeveralDashboardData. Otherwise the full reload in
                // GetDashboardData(HttpContent) handles it.
                if (!string.IsNullOrEmpty(strTime))
                {
                    keyValues.Add(new KeyValuePair<string, string>("Time", strTime));
                    // The target method is async void and returns at its first await, so the
                    // content is not disposed here while the request may still be running.
                    var http = new FormUrlEncodedContent(keyValues);
                    GetSeveralDashboardData(http);
                }
                else
                {
                    var http = new FormUrlEncodedContent(keyValues);
                    // This overload returns as soon as the request starts. The dashboard is
                    // redrawn later, from the async method.
                    GetDashboardData(http);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 서버에서 수정된 데이터 가져오기
        /// </summary>
        /// <param name="httpContent"></param>
        public async void GetDashboardData(HttpContent httpContent)
        {
            // This method is async void: callers cannot await it, and any exception is caught and
            // logged below rather than returned.
            try
            {

                //파라미터 URL path, 보내는 값, 받는 object 클래스 타입
                Network vm = new Network();
                string strUrl = URL_GET_DASHBOARD_DATA;
                // The endpoint name, the form body and the challenge path are combined by Network.
                // The result reports success and carries Data in an untyped form.
                ResponseCode oReturnValue = await vm.HttpRequestAPI(strUrl, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                //파싱 후 객체에 데이터 처리
                if (oReturnValue.IsSuccess)
                {
                    // Data is serialized back to JSON and deserialized as ChargedMainAPIModel,
                    // which converts whatever object shape Network produced into the typed model.
                    string strData = JsonConvert.SerializeObject(oReturnValue.Data);
                    m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(strData, typeof(ChargedMainAPIModel));

                    if (m_clsChargedMainAPIModel != null)
                    {
                        List<Banner> banner = m_clsChargedMainAPIModel.Banner;

                        //APP Update
                        if (m_clsChargedMainAPIModel.IsRequireAppUpdate)
                        {
                            // When the server demands an app update, the update panel is shown.
                            // The rest of the dashboard is still filled below, so the panel
                            // overlays a fully loaded view.
                            gridNotAppUpdate.IsVisible = true;

                            if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                            {
                                // The image spans the display width minus 32 and keeps a fixed
                                // ratio. For a 360-wide display: 328 × 0.6005830764770508 ≈ 197.0
                                // high.
                                double width = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                                double height = 0.6005830764770508 * (float)width;

                                imgvNotAppUpdateView.WidthRequest = width;
                                imgvNotAppUpdateView.HeightRequest = height;

                                try
                                {
                                    // RelativeOrAbsolute accepts almost any string. An image
                                    // string that fails to parse leaves the previous Source in
                                    // place, and any exception from the assignment is swallowed.
                                    if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out var iconUri))
                                    {
                                        imgvNotAppUpdateView.Source = iconUri;
                                    }
                                }
                                catch { }

                                imgvNotAppUpdateView.IsVisible = true;
                            }
                            else
                            {
                                imgvNotAppUpdateView.IsVisible = false;
                            }
                        }

                        if (m_clsChargedMainAPIModel.Banner != null)
                        {
                            // Every banner from a fresh reply starts visible. Only a successful
                            // close request in SetBannerViewClose sets IsVisibleContent back to
                            // false.
                            foreach (var item in m_clsChargedMainAPIModel.Banner)
                            {
                                if (item != null)
                                {
                                    item.IsVisibleContent = true;
                                }
                            }
                        }

                        if (m_clsChargedMainAPIModel.Contents != null)
                        {
                            if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                            {
                                foreach (var item in m_clsChargedMainAPIModel.Contents.DailyMissionList)
                                {
                                    if (item != null)
                                    {
                                        string strJonText = item.RendingData;
                                        // The landing data here is parsed but never read. A
                                        // missing or malformed RendingData string is ignored.
                                        MissionDetailLandingData missionDetailLandingData = null;
                                        try { missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(strJonText, typeof(MissionDetailLandingData)); } catch { }
                                    }
                                }
                            }

                            if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                            {
                                foreach (var item in m_clsChargedMainAPIModel.Contents.WeeklyMissionList)
                                {
                                    if (item != null)
                                    {
                                        string strJonText = item.RendingData;
                                        MissionDetailLandingData missionDetailLandingData = null;
                                        try { missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(strJonText, typeof(MissionDetailLandingData)); } catch { }

                                        // Image rule per weekly card: a thumbnail or thumbnail URL
                                        // gives true. Otherwise landing data whose category is
                                        // DAY_EDC gives true, and anything else, including
                                        // unparsable RendingData, gives false. Example: no
                                        // thumbnail and RendingData naming DAY_EDC yields true.
                                        if (item.MissionImageThumbNail != null || !string.IsNullOrEmpty(item.MissionImageThumbNailUrl))
                                        {
                                            item.IsMissionImage = true;
                                        }
                                        else if (missionDetailLandingData != null && missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.DAY_EDC)
                                        {
                                            item.IsMissionImage = true;
                                        }
                                        else
                                        {
                                            item.IsMissionImage = false;
                                        }
                                    }
                                }
                            }
                        }

                        // A fixed fallback address fills in when the server sends no QnA link, so
                        // the QnA button always has a target after a load.
                        if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
                        {
                            m_clsChargedMainAPIModel.QnAUrl = "https://support.example/qna";
                        }
                    }

                    // Assigned outside the null check: a reply that deserializes to null also
                    // clears the bindings, while the Set* methods below return early.
                    this.BindingContext = m_clsChargedMainAPIModel;

                    // The order matters. SetSettings stores the challenge dates that later
                    // calendar taps read. SetCalendarData appends padding days to the model's
                    // list. SetChallengeStartEndView runs after the mission and diet views, so its
                    // visibility choices win. Loading is turned off last.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetSettings();
                        SetDashboardData();
                        SetCalendarData();
                        SetBannerView();
                        SetDailyMissionView();
                        SetWeeklyMissionView();
                        SetDietGuideView();
                        SetChallengeStartEndView();

                        SetIsLoading(false);
                    });
                }
                else
                {
                    // On failure the error grid appears. NetworkErrorRefresh_Clicked hides it
                    // again and repeats the request with the same selected day.
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 서버에서 수정된 데이터 가져오기
        /// </summary>
        /// <param name="httpContent"></param>
        public async void GetSeveralDashboardData(HttpContent httpContent)
        {
            try
            {

                //파라미터 URL path, 보내는 값, 받는 object 클래스 타입
                Network vm = new Network();
                string strUrl = URL_GET_DASHBOARD_DATA;
                // Same endpoint and path as the full reload. Only the body differs, by the extra
                // "Time" field.
                ResponseCode oReturnValue = await vm.HttpRequestAPI(strUrl, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                //파싱 후 객체에 데이터 처리
                if (oReturnValue.IsSuccess)
                {
                    string strData = JsonConvert.SerializeObject(oReturnValue.Data);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                    });
                }
                else
                {
                    // Failure handling matches GetDashboardData: loading off and the network error
                    // grid shown.
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion //public Method

        #region event method
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                // The base call must stay first, so bindable properties of this view still notify
                // their bindings.
                base.OnPropertyChanged(propertyName);

                if (propertyName == "SetChallengeTimelineList")
                {

                }

                if (propertyName == "SetSeveralChallengeTimelineList")
                {
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion //event method

        #region StackLayoutList event
        private void ScrollMainView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void PageView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void TotalWelveTraChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                Console.WriteLine("TotalWelveTraChange_Clicked");

                // Loading is shown at once and cleared by the two-second timer below, not by the
                // new page.
                SetIsLoading(true);

                // Any earlier instance is dropped, so the check below always builds a fresh page
                // starting at page 0. The old instance is released without Dispose.
                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_ChallengeWelveTraPage == null)
                {
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(0);

                    // Closing the page goes through View_EvtClose, which checks m_MyMissionPage
                    // first. The training page is closed only when no mission page is open.
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                }

                m_ChallengeWelveTraPage.Page = 0;
                evtShowPage.Invoke(sender, m_ChallengeWelveTraPage);

                // A one-shot timer: returning false stops it after the first tick. Loading ends
                // after two seconds whether or not the page has finished drawing.
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);

                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void TotalMissionChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                Console.WriteLine("TotalMissionChange_Clicked");

                SetIsLoading(true);

                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage = null;
                }

                // A new MyMissionPage is built on every tap. Its EvtUpdate triggers a dashboard
                // reload for the currently selected day.
                m_MyMissionPage = new MyMissionPage();

                m_MyMissionPage.evtClose += View_EvtClose;
                m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;

                m_MyMissionPage.Page = 0;
                evtShowPage.Invoke(sender, m_MyMissionPage);

                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);

                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Reloads with no time value, so the full redraw path runs with the current dtCurrentDay.
        /// </summary>
        public void M_MyMissionPage_EvtUpdate(object sender, string e)
        {
            try
            {
                GetDashboardData();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void BtnSelectedCalendarClickView_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The calendar cell's transparent overlay button is the sender. Its BindingContext
                // is the Calendar item the cell was built for. A sender of another type throws,
                // and the exception is logged.
                Button btn = (Button)sender;

                if (btn == null)
                {
                    return;
                }

                Calendar selectedCalendar = (Calendar)btn.BindingContext;

                if (selectedCalendar == null)
                {
                    return;
                }

                // Entries without a day label are not selectable. SetCalendarData fills DateDay
                // for every server entry and every padding entry.
                if (string.IsNullOrEmpty(selectedCalendar.DateDay))
                {
                    return;
                }

                // The end date comes from the settings that SetSettings stored, read at midnight
                // and moved one day on. If the challenge ends on day D, a tap on D or D+1 is
                // accepted and D+2 is ignored. If parsing fails, TryParse yields
                // DateTime.MinValue, and every tap is ignored.
                DateTime dtChallengeEndDate = DateTime.Now;
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 00:00:00", out dtChallengeEndDate);
                dtChallengeEndDate = dtChallengeEndDate.AddDays(1);
                if (selectedCalendar.Date > dtChallengeEndDate.Date)
                {
                    return;
                }

                // Future days cannot be selected. The padding days after the last challenge day
                // usually fall here.
                if (selectedCalendar.Date > DateTime.Today.Date)
                {
                    return;
                }

                // First pass: recolor every real cell. The tapped cell gets color type 2, today's
                // cell type 3 and the rest type 1, with the same priority SetCalendarData uses.
                // Only the tapped cell keeps IsSelectDay.
                foreach (var view in StackLayoutCalendarView.Children)
                {
                    if (view.BindingContext.GetType() != typeof(Calendar))
                    {
                        continue;
                    }

                    Calendar calendar = (Calendar)view.BindingContext;

                    if (string.IsNullOrEmpty(calendar.DateDay))
                    {
                        continue;
                    }

                    bool bIsSelect = false;

                    if (calendar.Index == selectedCalendar.Index)
                    {
                        bIsSelect = true;
                    }
                    else
                    {
                        bIsSelect = false;
                    }

                    if (selectedCalendar.Date.Date <= dtToDay.Date)
                    {
                        if (bIsSelect)
                        {
                            calendar.DayColorType = 2;
                        }
                        else if (calendar.IsToday)
                        {
                            calendar.DayColorType = 3;
                        }
                        else
                        {
                            calendar.DayColorType = 1;
                        }

                        calendar.IsSelectDay = bIsSelect;
                    }
                }

                // Second pass: nIndex counts cells before the tapped day (and before today), to
                // decide how far to scroll. dtCurrentDay is taken from the matching cell before
                // the break, so the new day is set even when the loop stops on it.
                int nIndex = 0;
                foreach (var view in StackLayoutCalendarView.Children)
                {
                    if (view.BindingContext.GetType() != typeof(Calendar))
                    {
                        continue;
                    }

                    Calendar calendar = (Calendar)view.BindingContext;

                    if (string.IsNullOrEmpty(calendar.DateDay))
                    {
                        continue;
                    }

                    if (calendar.Index == selectedCalendar.Index)
                    {
                        dtCurrentDay = calendar.Date;
                    }

                    if (calendar.Date >= selectedCalendar.Date)
                    {
                        break;
                    }

                    if (calendar.Date >= DateTime.Today.Date)
                    {
                        break;
                    }

                    nIndex++;
                }

                // If the count reaches the last child, it is reset and the strip scrolls back to
                // the start.
                if (nIndex >= StackLayoutCalendarView.Children.Count - 1)
                {
                    nIndex = 0;
                }

                // Each week is seven cells, and an extra cell of margin keeps the previous day
                // visible. Example: tapped cell index 9 gives column (9-1)/7 = 1 and x = 7 cells +
                // 1 cell. With a cell width of 46.86 that is ≈ 374.9. Index 0 gives (0-1)/7 = 0
                // under C# truncation and no margin, so x = 0.
                int nColumn = ((nIndex - 1) / 7);

                double dCellWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - StackLayoutCalendarView.Margin.Left - StackLayoutCalendarView.Margin.Right) / 7;

                double dLeftMargin = 0;

                if (nIndex > 0)
                {
                    dLeftMargin = dCellWidth;
                }

                // The scroll animation is started and not awaited. The reload below begins at the
                // same time.
                scrollCalendarView.ScrollToAsync((nColumn * (dCellWidth * 7) + dLeftMargin), 0, true);

                // Only days up to the reference today trigger a reload for the new dtCurrentDay.
                if (selectedCalendar.Date.Date <= dtToDay.Date)
                {
                    GetDashboardData();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void GoBannerButton_Clicked(object sender, Banner e)
        {
            try
            {
                // Without a user or challenge id nothing happens. Loading is cleared so that no
                // spinner is left running.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }

                // Banners with an index below 1 ignore taps.
                if (e.BannerIDX < 1)
                {
                    return;
                }

                // A landing code takes priority. A web link is used only when there is no code.
                if (!string.IsNullOrEmpty(e.RendingCode))
                {
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                }
                else if (!string.IsNullOrEmpty(e.WebURL) && e.WebURL.IndexOf("http") == 0)
                {
                    try
                    {
                        // Only links whose text starts with "http" open in the external browser,
                        // which covers https too. A malformed URI throws in the Uri constructor,
                        // and the exception is swallowed.
                        Device.OpenUri(new Uri(e.WebURL));
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void CloseBannerViewButton_Clicked(object sender, Banner e)
        {
            try
            {
                // Same guard as the banner tap. Without ids no close request is sent.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }

                if (e.BannerIDX < 1)
                {
                    return;
                }

                // Kept in a field because SetBannerViewClose reads it after its await to hide the
                // right banner.
                m_SelectedBanner = e;

                //Request Param
                var objParam = new
                {
                    UID = ClsInterfaceSettings.getInstance().UID,
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    BannerIDX = e.BannerIDX,
                    IsToday = false
                };

                //파라미터 값을 json 문자열로 변환
                var jsonDataFormat = JsonConvert.SerializeObject(objParam);

                // The body is JSON with UID (not CUID), the challenge id, the banner index and
                // IsToday false. This differs from the form-encoded dashboard request.
                HttpContent content = new StringContent(jsonDataFormat, Encoding.UTF8, "Application/json");

                SetIsLoading(true);

                SetBannerViewClose(content);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        
        /// <summary>
        /// Hides the stored banner only when the server reports success. Loading is cleared on
        /// either outcome. There is no try/catch here, so an exception thrown by the request is not
        /// logged by this view.
        /// </summary>
        public async void SetBannerViewClose(HttpContent httpContent)
        {
            Network vm = new Network();
            string strUrl = URL_SET_BANNER_CLOSE;
            ResponseCode oReturnValue = await vm.HttpRequestAPI(strUrl, httpContent, "banner");

            if (oReturnValue.IsSuccess)
            {
                m_SelectedBanner.IsVisibleContent = false;
            }

            SetIsLoading(false);
        }

        private void StackLayoutBannerView_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                // The list may report completion off the main thread. The loading event is
                // marshalled so the host can update its UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetIsLoading(false);
                });
            }
            catch (Exception ex)
            { 
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void StackLayoutMissionList_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetIsLoading(false);
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion //StackLayoutList event

        #region Mission
        private void InChallengePremiumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Raised by a mission cell's content button. Its BindingContext is the
                // ChargedMissionCard bound to that cell.
                Button btn = (Button)sender;

                if (btn == null)
                {
                    return;
                }

                string ss = btn.BindingContext.GetType().ToString();
                ChargedMissionCard contextData = (ChargedMissionCard)btn.BindingContext;

                if (contextData == null)
                {
                    return;
                }

                

                // A RendingCode that starts with "http" is treated as a web address and opened on
                // the main thread. Any other non-empty code becomes a landing that also remembers
                // this card. An empty code does nothing.
                if (!string.IsNullOrEmpty(contextData.RendingCode))
                {
                    if (contextData.RendingCode.IndexOf("http") == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                Device.OpenUri(new Uri(contextData.RendingCode));
                            }
                            catch { }
                        });
                    }
                    else
                    {
                        m_SelectedChargedMissionCardContextData = contextData;

                        goTimeLineLanding(contextData.RendingCode, contextData.RendingData);
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void InChallengePremiumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Raised by a mission cell's right-hand button. This path leads to photo
                // certification through the camera page.
                Button btn = (Button)sender;

                if (btn == null)
                {
                    return;
                }

                string ss = btn.BindingContext.GetType().ToString();
                ChargedMissionCard contextData = (ChargedMissionCard)btn.BindingContext;

                if (contextData == null)
                {
                    return;
                }

                DateTime dtChallengeStartDate = DateTime.Now;
                // ToDayString of the loaded data is parsed at midnight. A parse failure leaves
                // DateTime.MinValue, which counts as a past day below. A null model throws, and
                // the exception is logged.
                DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtChallengeStartDate);

                // A card that is already checked ignores the button.
                if (contextData.IsChecked)
                {
                    return;
                }

                // Data for a day earlier than the reference today cannot be certified: a message
                // box explains this and the camera is not opened. Example: today is the 10th and
                // the loaded day is the 8th, so the compare gives a negative result and the box is
                // shown.
                if (dtChallengeStartDate.Date.CompareTo(dtToDay.Date) < 0)
                {
                    evtMessageBox.Invoke(AppResources.challenge_main_inchallenge_premium_10, AppResources.challenge_main_inchallenge_premium_11, new string[1] { AppResources.common_string_1 });
                    return;
                }

                m_SelectedChargedMissionCardContextData = contextData;

                // The card is stored before the camera opens. GoMissionCameraMainPage builds the
                // page from this field on the main thread.
                Device.BeginInvokeOnMainThread(GoMissionCameraMainPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private async void GoMissionCameraMainPage()
        {
            try
            {
                // Loading is cleared first, so the spinner does not stay up behind the permission
                // popup.
                SetIsLoading(false);

                // Both album and camera permission are needed. If either is missing, only the
                // popup is shown and no page is built.
                var bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                var bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!(bIsONAlbum && bIsONCamera))
                {
                    await ShowPermissionPopup(bIsONAlbum, bIsONCamera);
                    return;
                }

                if (m_CameraMainPage != null)
                {
                    m_CameraMainPage = null;
                }

                int nChallengeID = 0;
                // A challenge id that is not numeric is passed to the camera page as 0.
                int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nChallengeID);

                m_CameraMainPage = new CameraMainPage(m_SelectedChargedMissionCardContextData, nChallengeID);
                // The camera page's close, photo-complete and rule-visibility events route back
                // here. A finished photo arrives in M_CameraMainPage_EventCompletePhoto.
                m_CameraMainPage.EventClose += View_EvtClose;
                m_CameraMainPage.EventCompletePhoto += M_CameraMainPage_EventCompletePhoto;
                m_CameraMainPage.EvtChangeIsNotViewMissionCertificateRule += M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule;

                evtShowPage.Invoke(this, m_CameraMainPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        private void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            // Closes the top child page through the same path a user close takes, before the card
            // is updated.
            View_EvtClose(null, null);

            if (m_SelectedChargedMissionCardContextData != null && e.PhotoImageData != null)
            {
                // Updates the stored card in place, so its cell shows the new state at once. The
                // reload at the end then replaces the model with server data.
                m_SelectedChargedMissionCardContextData.IsChecked = true;

                // Codes of 1 or below become 2, and the card text is recomputed through the same
                // converter the cells use, under the current culture.
                if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                {
                    CertificateMissionCategoryNameConverter converter = new CertificateMissionCategoryNameConverter();
                    MissionCategoryColorConverter converter2 = new MissionCategoryColorConverter();
                    m_SelectedChargedMissionCardContextData.CertificateMissionCode = 2;
                    m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)converter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                }

                // The factory builds a new MemoryStream over the same byte array each time the
                // image source asks for data. This lets the thumbnail be read more than once.
                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new MemoryStream(e.PhotoImageData));

                
            }
            // Runs even when no card or no photo data was present, so the dashboard always reloads
            // after the camera reports completion.
            GetDashboardData();
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, MissionDetailModel missionDetailModel)
        {

        }

        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                MissionInfoModel model = (MissionInfoModel)btn.BindingContext;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion //Mission

        #region Diet
        private void DietGuide_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both buttons land on "CHALL_GUIDE" with empty data. Only the console text
                // differs.
                if ((Button)sender == btnDietGuideNutrition)
                {
                    Console.WriteLine("DietGuide_Clicked : Nutrition");

                    //영양식단
                    goTimeLineLanding("CHALL_GUIDE", "");
                }
                else
                {
                    Console.WriteLine("DietGuide_Clicked : Exercise");
                    //맨몸운동
                    goTimeLineLanding("CHALL_GUIDE", "");
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void DietGuideNutritionLink_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each level is checked except Nutrition itself. A null Nutrition throws, and the
                // exception is logged. Only links starting with "http" open, and a malformed one
                // is swallowed.
                if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.Contents != null && m_clsChargedMainAPIModel.Contents.DietGuide != null)
                {
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.WebLink))
                    {
                        if (m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.WebLink.IndexOf("http") == 0)
                        {
                            try
                            {
                                Device.OpenUri(new Uri(m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.WebLink));
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion //Diet

        #region Premium

        //미션리스트 상세보기 화면 이동
        public void MainView_DetailMissionListPage_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            // strData is overwritten with the mission id before the model is stored. The detail
            // page receives the model in that state.
            try
            {
                challengeLandingModel.strData = challengeLandingModel.strMissionID;

                m_challengeLandingModel = challengeLandingModel;

                // Page creation is queued on a pool thread. DetailMissionListPageCreate moves the
                // actual page building back to the main thread.
                Task.Run(new Action(DetailMissionListPageCreate));
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            try
            {
                GetDashboardData();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            // The link is forwarded only when a model is loaded and the server sent a non-empty
            // chat URL.
            if (m_clsChargedMainAPIModel != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.OpenChatUrl))
            {
                evtGoOpenChatting_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.OpenChatUrl);
            }
        }

        private void btnGoQnA_Clicked(object sender, EventArgs e)
        {
            if (m_clsChargedMainAPIModel != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
            {
                evtGoQnA_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.QnAUrl);
            }
        }

        private void btnStartView_Clicked(object sender, EventArgs e)
        {
            // Forwards the original sender and arguments. The host decides what the info page
            // shows.
            EvtShowChallengeInfoPage?.Invoke(sender, e);
        }

        private void btnEndView_Clicked(object sender, EventArgs e)
        {

        }
        #endregion //Premium

        #region 오류

        private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The error grid is hidden before the retry, so a second failure shows it again.
                gridNetworkError.IsVisible = false;
                GetDashboardData();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                //앱 업데이트
                try
                {
                    string url = "";

                    // Android opens the store through a market scheme link, and other platforms
                    // open a web store page. A failure to open is swallowed.
                    if (Device.RuntimePlatform == "Android")
                    {
                        string androidID = "com.example.app";
                        url = "market://details?id=" + androidID;
                    }
                    else
                    {
                        string iOSID = "id000000000";
                        url = "https://itunes.apple.com/app/id/" + iOSID;
                    }

                    Device.OpenUri(new Uri(url));
                }
                catch { }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion // 오류


        #region View Clicked
     
        /// <summary>
        /// Closes exactly one child page per call, in the fixed order mission list, training,
        /// detail list, camera, certificate rule. The first three are disposed before the host is
        /// told. The camera and rule pages are only released. If several fields are set, the others
        /// stay until the next call.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_MyMissionPage != null)
                {
                    //데이터 언바인드
                    m_MyMissionPage.Dispose();

                    //이벤트 처리
                    evtClose.Invoke(sender, m_MyMissionPage);
                    m_MyMissionPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    //데이터 언바인드
                    m_ChallengeWelveTraPage.Dispose();

                    //이벤트 처리
                    evtClose.Invoke(sender, m_ChallengeWelveTraPage);
                    m_ChallengeWelveTraPage = null;
                }
                else if (m_MissionDetailListPage != null)
                {
                    //데이터 언바인드
                    m_MissionDetailListPage.Dispose();

                    //이벤트 처리
                    evtClose.Invoke(sender, m_MissionDetailListPage);
                    m_MissionDetailListPage = null;
                }
                else if (m_CameraMainPage != null)
                {
                    evtClose.Invoke(sender, m_CameraMainPage);
                    m_CameraMainPage = null;
                }
                else if (m_MissionCertificateRulePage != null)
                {
                    evtClose.Invoke(sender, m_MissionCertificateRulePage);
                    m_MissionCertificateRulePage = null;
                }

                // Runs after any close, even when no page was open, so callers such as the photo
                // handler can rely on loading being off.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion //View Clicked


        #region 화면 셋팅

        //전역 설정 저장
        private void SetSettings()
        {
            try
            {
                // Nothing is stored without a model, so settings from the previous load remain.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // These values go into the shared settings singleton. The calendar tap handler
                // reads ChallengeEndDate from there, not from the model.
                var settings = ClsInterfaceSettings.getInstance();

                settings.ChallengeStartDate = m_clsChargedMainAPIModel.ChallengeStartDateString;
                settings.ChallengeEndDate = m_clsChargedMainAPIModel.ChallengeEndDateString;
                settings.NickName = m_clsChargedMainAPIModel.NickName;
                settings.IsUseGuide = m_clsChargedMainAPIModel.IsUseGuide;
                settings.GuideNoMessage = m_clsChargedMainAPIModel.GuideNoMessage;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //대시보드
        private void SetDashboardData()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                    return;

                if (m_clsChargedMainAPIModel.DashBoard == null)
                    return;

                string strTotalChangeRatio = string.Empty;
                string strTotalMissionCount = string.Empty;

                // "{0:0}" rounds the ratio to a whole number, so 12.6 shows as "13". "{0:0.#}"
                // keeps at most one decimal, so 3.0 shows as "3" and 2.5 as "2.5". Each number
                // gets its resource suffix.
                strTotalChangeRatio = string.Format("{0:0}", m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio) + AppResources.common_string_5;
                strTotalMissionCount = string.Format("{0:0.#}", m_clsChargedMainAPIModel.DashBoard.TotalMissionCount) + AppResources.common_string_23;

                // The value -999 shows "-" rather than a formatted number.
                if (m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio == -999)
                {
                    lblTotalWelveTraChange.Text = "-";
                }
                else
                {
                    // The integer cast truncates, so a ratio of 0.7 shows "-" even though it would
                    // format as "1". A ratio of 1.4 shows "1".
                    if ((int)m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio != 0)
                    {
                        lblTotalWelveTraChange.Text = strTotalChangeRatio;
                    }
                    else
                    {
                        lblTotalWelveTraChange.Text = "-";
                    }
                }

                // A mission count of exactly zero shows "-". Any other value uses the formatted
                // text.
                if (m_clsChargedMainAPIModel.DashBoard.TotalMissionCount != 0)
                {
                    lblTotalMissionChange.Text = strTotalMissionCount;
                }
                else
                {
                    lblTotalMissionChange.Text = "-";
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        //달력
        private void SetCalendarData()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Calendar == null)
                {
                    return;
                }

                float fDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Seven cells share the width left after the layout margins. Example: display 360
                // with 16 on each side gives (360-32)/7 ≈ 46.86.
                double dCellWidth = (fDisplayWidth - StackLayoutCalendarView.Margin.Left - StackLayoutCalendarView.Margin.Right) / 7;
                string strWeekTitle = string.Empty;
                int nCalendarCount = 0;

                int nIndex = 0;

                DateTime dtStartDate = DateTime.Now;
                DateTime dtEndDate = DateTime.Now;

                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtStartDate);
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeEndDateString + " 23:59:59", out dtEndDate);


                DateTime today = DateTime.Today;
                DayOfWeek day = today.DayOfWeek;


                // Every server entry gets a sequential Index from 0, the weekday title from
                // resources and its day number as text. These are the fields the cell template
                // binds and the tap handler compares.
                foreach (var data in m_clsChargedMainAPIModel.Calendar)
                {
                    data.Index = nIndex++;
                    strWeekTitle = string.Empty;

                    switch (data.Date.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            strWeekTitle = AppResources.common_string_24;
                            break;
                        case DayOfWeek.Monday:
                            strWeekTitle = AppResources.common_string_25;
                            break;
                        case DayOfWeek.Tuesday:
                            strWeekTitle = AppResources.common_string_26;
                            break;
                        case DayOfWeek.Wednesday:
                            strWeekTitle = AppResources.common_string_27;
                            break;
                        case DayOfWeek.Thursday:
                            strWeekTitle = AppResources.common_string_28;
                            break;
                        case DayOfWeek.Friday:
                            strWeekTitle = AppResources.common_string_29;
                            break;
                        case DayOfWeek.Saturday:
                            strWeekTitle = AppResources.common_string_30;
                            break;
                    }
                    data.WeekTitle = strWeekTitle;
                    data.DateDay = data.Date.Day.ToString();

                    // Counts days before the selected day. The count becomes the scroll position
                    // further down.
                    if (data.Date < dtCurrentDay.Date)
                    {
                        nCalendarCount++;
                    }

                    if (data.Date == DateTime.Today.Date)
                    {
                        data.IsToday = true;
                    }
                    else
                    {
                        data.IsToday = false;
                    }

                    if (data.Date == dtCurrentDay.Date)
                    {
                        data.IsSelectDay = true;
                    }
                    else
                    {
                        data.IsSelectDay = false;
                    }

                    // Color priority matches the tap handler: selected 2, today 3, other 1.
                    // Padding days added below use 0.
                    if (data.IsSelectDay)
                    {
                        data.DayColorType = 2;
                    }
                    else if (data.IsToday)
                    {
                        data.DayColorType = 3;
                    }
                    else
                    {
                        data.DayColorType = 1;
                    }
                }

                // If every day (or all but one) precedes the selection, the count resets and the
                // strip stays at the start.
                if (nCalendarCount >= m_clsChargedMainAPIModel.Calendar.Count - 1)
                {
                    nCalendarCount = 0;
                }

                //7개 단위가 아닌 달력을 list로 표시해주기 위해 마지막 주에 7칸을 맞춰줌
                int nCalendalCount = m_clsChargedMainAPIModel.Calendar.Count;
                // Padding is appended only when the count is not a multiple of seven, and the loop
                // runs 7 - (count % 7) + 1 times. Example: 10 days gives 3 as the remainder, so 5
                // padding days are added, 15 in all. The entries are appended to the model's own
                // list, which is rebuilt on the next reload.
                if (nCalendalCount % 7 != 0)
                {
                    DateTime dtLastday = m_clsChargedMainAPIModel.Calendar[nCalendalCount - 1].Date;
                    for (int i = 0; i < (7 - (nCalendalCount % 7)) + 1; i++)
                    {
                        //주는 무조건 +1
                        dtLastday = dtLastday.AddDays(1);

                        string strWeekTitle2 = string.Empty;

                        switch (dtLastday.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                strWeekTitle2 = AppResources.common_string_24;
                                break;
                            case DayOfWeek.Monday:
                                strWeekTitle2 = AppResources.common_string_25;
                                break;
                            case DayOfWeek.Tuesday:
                                strWeekTitle2 = AppResources.common_string_26;
                                break;
                            case DayOfWeek.Wednesday:
                                strWeekTitle2 = AppResources.common_string_27;
                                break;
                            case DayOfWeek.Thursday:
                                strWeekTitle2 = AppResources.common_string_28;
                                break;
                            case DayOfWeek.Friday:
                                strWeekTitle2 = AppResources.common_string_29;
                                break;
                            case DayOfWeek.Saturday:
                                strWeekTitle2 = AppResources.common_string_30;
                                break;
                        }

                        // Padding cells use Index 999, no mission count and color type 0. They are
                        // not selected or today, and they carry a date so that taps can be
                        // rejected by the date checks.
                        var data2 = new Calendar()
                        {
                            MissionSuccessCount = 0,
                            MissionSuccessCountString = "",
                            IsToday = false,
                            IsSelectDay = false,
                            Date = dtLastday,
                            DateDay = dtLastday.Day.ToString(),
                            WeekTitle = strWeekTitle2,
                            DayColorType = 0,
                            Index = 999
                        };
                        m_clsChargedMainAPIModel.Calendar.Add(data2);
                    }
                }


                if (m_DataTemplateCalender == null)
                {
                    m_DataTemplateCalender = () =>
                    {
                        Grid grid = new Grid();

                        grid.BackgroundColor = Color.Transparent;

                        // Three rows: 12 for the weekday, 28 for the day number and its circle, 22
                        // for the mission badge. The single column uses the cell width captured
                        // when this factory was built.
                        grid.RowDefinitions.Add(new RowDefinition() { Height = 12 });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = 28 });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = 22 });

                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = dCellWidth });

                        grid.RowSpacing = 2;
                        grid.ColumnSpacing = 0;

                       
                        Label lblWeekDay = new Label();
                        lblWeekDay.HorizontalTextAlignment = TextAlignment.Center;
                        lblWeekDay.FontSize = 10;
                        lblWeekDay.FontAttributes = FontAttributes.None;
                        lblWeekDay.TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY7"];
                        lblWeekDay.SetBinding(Label.TextProperty, "WeekTitle");
                        Grid.SetRow(lblWeekDay, 0);


                        // A 28×28 button with half-size corner radius forms the circle behind the
                        // selected day. Its visibility is bound to IsSelectDay.
                        Button btnTodayVisibleBackground = new Button();
                        btnTodayVisibleBackground.BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                        btnTodayVisibleBackground.WidthRequest = 28;
                        btnTodayVisibleBackground.HeightRequest = 28;
                        btnTodayVisibleBackground.VerticalOptions = LayoutOptions.Center;
                        btnTodayVisibleBackground.HorizontalOptions = LayoutOptions.Center;
                        btnTodayVisibleBackground.CornerRadius = 28 / 2;
                        btnTodayVisibleBackground.SetBinding(Button.IsVisibleProperty, "IsSelectDay");
                        Grid.SetRow(btnTodayVisibleBackground, 1);

                        Label lblDay = new Label();
                        lblDay.VerticalTextAlignment = TextAlignment.Center;
                        lblDay.HorizontalTextAlignment = TextAlignment.Center;
                        lblDay.FontSize = 20;
                        lblDay.FontAttributes = FontAttributes.None;
                        // The day number's color comes from DayColorType through
                        // CalenderDayConverter, so changing that property recolors the cell
                        // without a rebuild.
                        lblDay.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay, new CalenderDayConverter()));
                        lblDay.SetBinding(Label.TextProperty, "DateDay");
                        Grid.SetRow(lblDay, 1);

                        // A transparent 28×62 button covers all three rows and takes the tap. It
                        // inherits the cell's BindingContext, which the click handler casts to
                        // Calendar.
                        Button btnSelected = new Button();
                        btnSelected.BackgroundColor = Color.Transparent;
                        btnSelected.WidthRequest = 28;
                        btnSelected.HeightRequest = 28 + 34;
                        btnSelected.VerticalOptions = LayoutOptions.Start;
                        btnSelected.HorizontalOptions = LayoutOptions.Center;
                        btnSelected.Clicked += BtnSelectedCalendarClickView_Clicked;
                        Grid.SetRow(btnSelected, 0);
                        Grid.SetRowSpan(btnSelected, 3);


                        // The badge background and its count label share the same visibility
                        // converter on MissionSuccessCount, so both appear or hide together.
                        Button btnColor = new Button();
                        btnColor.BackgroundColor = Color.FromRgb(115, 232, 168);
                        btnColor.WidthRequest = 26;
                        btnColor.HeightRequest = 16;
                        btnColor.VerticalOptions = LayoutOptions.End;
                        btnColor.HorizontalOptions = LayoutOptions.Center;
                        btnColor.CornerRadius = 8;
                        btnColor.SetBinding(Button.IsVisibleProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountIsVisibleConverter()));
                        Grid.SetRow(btnColor, 2);

                        Label lblMissionCount = new Label();
                        lblMissionCount.VerticalTextAlignment = TextAlignment.Center;
                        lblMissionCount.HorizontalTextAlignment = TextAlignment.Center;
                        lblMissionCount.VerticalOptions = LayoutOptions.End;
                        lblMissionCount.HorizontalOptions = LayoutOptions.Center;
                        lblMissionCount.FontSize = 12;
                        lblMissionCount.WidthRequest = 26;
                        lblMissionCount.HeightRequest = 16;
                        lblMissionCount.FontAttributes = FontAttributes.None;
                        lblMissionCount.TextColor = Color.White;
                        lblMissionCount.SetBinding(Label.TextProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountTitleConverter()));
                        lblMissionCount.SetBinding(Label.IsVisibleProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountIsVisibleConverter()));
                        Grid.SetRow(lblMissionCount, 2);

                        // Children added later draw on top. The transparent tap button sits above
                        // the weekday and day labels, and the badge and its count sit above that.
                        grid.Children.Add(lblWeekDay);
                        grid.Children.Add(btnTodayVisibleBackground);
                        grid.Children.Add(lblDay);
                        grid.Children.Add(btnSelected);
                        grid.Children.Add(btnColor);
                        grid.Children.Add(lblMissionCount);

                        return grid;
                    };

                    StackLayoutCalendarView.ItemTemplate = new DataTemplate(m_DataTemplateCalender);
                }

                StackLayoutCalendarView.IsAllData = true;
                // A new list instance is assigned on each load, so the whole strip is rebuilt from
                // the current model.
                StackLayoutCalendarView.ItemsSource = m_clsChargedMainAPIModel.Calendar;

                //달력 Scroll 이동

                //Scroll Width 계산
                //달력이 양끝에 한칸씩 여유로 추가 됨으로 한칸 띄워줌
                int nCalendarColumn = (nCalendarCount - 1) / 7;

                // Uses the same formula as the tap handler. Example: 9 days before the selection
                // gives column (9-1)/7 = 1, and the x offset is 7 cells plus one cell of margin.
                double dViewLeftMagin = 0;
                if (nCalendarCount > 0)
                {
                    dViewLeftMagin = dCellWidth;
                }

                scrollCalendarView.ScrollToAsync((nCalendarColumn * (dCellWidth * 7) + dViewLeftMagin), 0, true);
            }
            catch (Exception ex)
            { 
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //배너
        private void SetBannerView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Banner == null)
                {
                    // A reply without a banner list hides the banner area. Nothing in this method
                    // shows it again, so a later load with banners leaves it hidden.
                    StackLayoutBannerView.IsVisible = false;
                    return;
                }

                if (m_DataTemplateBanner == null)
                {
                    // Each banner cell wires its open and close buttons to this view. The template
                    // is created once and reused across reloads.
                    m_DataTemplateBanner = () =>
                    {
                        InChallengeBannerListViewCell contentView = new InChallengeBannerListViewCell();

                        contentView.evtBannerButton_Clicked += GoBannerButton_Clicked;
                        contentView.evtCloseBannerViewButton_Clicked += CloseBannerViewButton_Clicked;

                        return contentView;
                    };

                    StackLayoutBannerView.ItemTemplate = new DataTemplate(m_DataTemplateBanner);
                }

                StackLayoutBannerView.IsAllData = true;
                StackLayoutBannerView.ItemsSource = m_clsChargedMainAPIModel.Banner;
            }
            catch (Exception ex)
            { 
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        //일일 미션 리스트
        private void SetDailyMissionView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                // A missing list returns early and keeps the previous ItemsSource, so the last
                // loaded missions stay on screen.
                if (m_clsChargedMainAPIModel.Contents.DailyMissionList == null)
                {
                    return;
                }

                //Mission List
                if (m_DataTemplateDailyMission == null)
                {
                    // Daily and weekly cells share both click handlers, so certification and
                    // landing work the same in both lists.
                    m_DataTemplateDailyMission = () =>
                    {
                        InChallengePremiumListViewCell contentView = new InChallengePremiumListViewCell();

                        contentView.evtContentButton_Clicked += InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        contentView.evtRightButton_Clicked += InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        return contentView;
                    };

                    StackLayoutDailyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateDailyMission);

                }

                StackLayoutDailyMissionList.IsAllData = true;
                StackLayoutDailyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.DailyMissionList;
            }
            catch (Exception ex)
            { 
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //주간 미션 리스트
        private void SetWeeklyMissionView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList == null)
                {
                    return;
                }

                // "#COUNT#" in the title resource is replaced with the week number from the reply.
                lblWeeklyMissionTitle.Text = AppResources.challenge_main_inchallenge_premium_4.Replace("#COUNT#", m_clsChargedMainAPIModel.Contents.WeekNum.ToString());

                if (m_DataTemplateWeeklyMission == null)
                {
                    m_DataTemplateWeeklyMission = () =>
                    {
                        InChallengePremiumListViewCell contentView = new InChallengePremiumListViewCell();

                        contentView.evtContentButton_Clicked += InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        contentView.evtRightButton_Clicked += InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        return contentView;
                    };

                    StackLayoutWeeklyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateWeeklyMission);

                }

                StackLayoutWeeklyMissionList.IsAllData = true;
                StackLayoutWeeklyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.WeeklyMissionList;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //식단 가이드
        private void SetDietGuideView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents.DietGuide == null)
                {
                    return;
                }

                float fDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                //오늘의 플랜

                if (m_clsChargedMainAPIModel.Contents.DietGuide.TodayMessagge != null)
                {
                    // Height estimate: cnt is the number of newline characters, so "a\nb\nc" gives
                    // 2. Empty text keeps cnt at 1 and the measured width at 0.
                    string strScript = m_clsChargedMainAPIModel.Contents.DietGuide.TodayMessagge.Content;
                    int cnt = 1;
                    if (!string.IsNullOrEmpty(strScript))
                    {
                        cnt = strScript.Split('\n').Length - 1;
                    }

                    double dTextHeight = 0;
                    if (!string.IsNullOrEmpty(strScript))
                    {
                        dTextHeight = TextUtils.GetTextSize(strScript, 40000, 14, null);
                    }

                    // The measured text size divided by the available width (display minus 64)
                    // gives the wrapped rows, plus one. Example: 600 on a 360 display gives
                    // 600/296 ≈ 2.03, so 2 + 1 = 3 rows.
                    int nRowCount = ((int)(dTextHeight / (fDisplayWidth - 64))) + 1;
                    if (nRowCount < 1)
                    {
                        nRowCount = 1;
                    }

                    // Explicit line breaks are added to the wrapped rows. Example: 3 wrapped rows
                    // plus 2 breaks give 5, and a height of 5 × 17 + 32 = 117.
                    if (cnt > 0)
                    {
                        nRowCount += cnt;
                    }

                    if (!string.IsNullOrEmpty(strScript))
                    {
                        TextUtils.GetTextSize(strScript, 40000, 14, null);
                    }

                    lblDietGuideTodayMessagge.Text = m_clsChargedMainAPIModel.Contents.DietGuide.TodayMessagge.Content;
                    lblDietGuideTodayMessagge.HeightRequest = nRowCount * 17 + 32;
                }


                //영양식단
                lblDietGuideNutritionTitle.Text = m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.Title;

                // Same estimate for the nutrition text, without the extra 32 of padding. A null
                // Nutrition throws at the title line above, and the exception is logged, which
                // skips the exercise section too.
                string strScript2 = m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.Content;
                int cnt2 = 1;

                if (!string.IsNullOrEmpty(strScript2))
                {
                    cnt2 = strScript2.Split('\n').Length - 1;
                }


                double dTextHeight2 = 0;
                if (!string.IsNullOrEmpty(strScript2))
                {
                    dTextHeight2 = TextUtils.GetTextSize(strScript2, 40000, 14, null);
                }

                int nRowCount3 = ((int)(dTextHeight2 / (fDisplayWidth - 64))) + 1;
                if (nRowCount3 < 1)
                {
                    nRowCount3 = 1;
                }
                if (cnt2 > 0)
                {
                    nRowCount3 += cnt2;
                }

                if (!string.IsNullOrEmpty(strScript2))
                {
                    TextUtils.GetTextSize(strScript2, 40000, 14, null);
                }

                lblDietGuideNutritionContent.Text = m_clsChargedMainAPIModel.Contents.DietGuide.Nutrition.Content;
                lblDietGuideNutritionContent.HeightRequest = nRowCount3 * 17;

                btnDietGuideNutritionLink.Text = AppResources.challenge_main_inchallenge_premium_22;


                //맨몸운동
                lblDietGuideExerciseTitle.Text = m_clsChargedMainAPIModel.Contents.DietGuide.Exercise.Title;

                // Same estimate for the exercise text. Example: 2 wrapped rows plus 1 break give 3
                // rows and a height of 51.
                string strScript4 = m_clsChargedMainAPIModel.Contents.DietGuide.Exercise.Content;
                int cnt4 = 1;

                if (!string.IsNullOrEmpty(strScript4))
                {
                    cnt4 = strScript4.Split('\n').Length - 1;
                }


                double dTextHeight4 = 0;
                if (!string.IsNullOrEmpty(strScript4))
                {
                    dTextHeight4 = TextUtils.GetTextSize(strScript4, 40000, 14, null);
                }

                int nRowCount7 = ((int)(dTextHeight4 / (fDisplayWidth - 64))) + 1;
                if (nRowCount7 < 1)
                {
                    nRowCount7 = 1;
                }
                if (cnt4 > 0)
                {
                    nRowCount7 += cnt4;
                }

                if (!string.IsNullOrEmpty(strScript4))
                {
                    TextUtils.GetTextSize(strScript4, 40000, 14, null);
                }

                lblDietGuideExerciseContent.Text = m_clsChargedMainAPIModel.Contents.DietGuide.Exercise.Content;
                lblDietGuideExerciseContent.HeightRequest = nRowCount7 * 17;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //챌린지 시작시 표시
        private void SetChallengeStartEndView()
        {
            if (m_clsChargedMainAPIModel == null)
            {
                return;
            }

            // Only a null image shows the mission and diet sections. Any non-null value, even an
            // empty string, hides them and shows the start panel instead.
            if (m_clsChargedMainAPIModel.MainDashBoardImage == null)
            {
                GridDailyMissionTitle.IsVisible = true;
                StackLayoutDailyMissionList.IsVisible = true;
                GridWeeklyMissionTitle.IsVisible = true;
                StackLayoutWeeklyMissionList.IsVisible = true;
                GridDietGuideTitle.IsVisible = true;
                GridDietGuide.IsVisible = true;
                pnlStartView.IsVisible = false;
            }
            else
            {
                GridDailyMissionTitle.IsVisible = false;
                StackLayoutDailyMissionList.IsVisible = false;
                GridWeeklyMissionTitle.IsVisible = false;
                StackLayoutWeeklyMissionList.IsVisible = false;
                GridDietGuideTitle.IsVisible = false;
                GridDietGuide.IsVisible = false;
                pnlStartView.IsVisible = true;
            }


            //이미지 뷰 이미지 설정
            double width = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
            // The default start image is half as tall as it is wide. Example: display 360 gives
            // 328 × 164.
            double height = 0.5 * (float)width;

            imgvStartView.WidthRequest = width;
            imgvStartView.HeightRequest = height;
            imgvStartView.Source = m_clsChargedMainAPIModel.MainDashBoardImage;

            // With text present, the image switches to a 300:230 ratio. Example: 328 wide gives
            // 328 × 230 / 300 ≈ 251.5 high.
            if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage))
            {
                lblStartView2.IsVisible = true;
                lblStartView2.Text = m_clsChargedMainAPIModel.MainDashBoardTextImage;

                width = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                height = (width) * 230 / 300;

                imgvStartView.WidthRequest = width;
                imgvStartView.HeightRequest = height;


                float fDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                string strScript3 = m_clsChargedMainAPIModel.MainDashBoardTextImage;
                int cnt3 = 1;

                if (!string.IsNullOrEmpty(strScript3))
                {
                    cnt3 = strScript3.Split('\n').Length - 1;
                }


                double dTextHeight3 = 0;
                if (!string.IsNullOrEmpty(strScript3))
                {
                    dTextHeight3 = TextUtils.GetTextSize(strScript3, 40000, 14, null);
                }

                // The label height uses the same row estimate as the diet guide texts: wrapped
                // rows plus line breaks, at 17 per row.
                int nRowCount6 = ((int)(dTextHeight3 / (fDisplayWidth - 64))) + 1;
                if (nRowCount6 < 1)
                {
                    nRowCount6 = 1;
                }

                if (cnt3 > 0)
                {
                    nRowCount6 += cnt3;
                }


                lblStartView2.WidthRequest = width;
                lblStartView2.HeightRequest = nRowCount6 * 17;


                //시작/종료 버튼
                if (m_clsChargedMainAPIModel.MainDashBoardButton == 2)
                {
                    GridStartView.IsVisible = true;
                    btnStartView.Text = AppResources.challenge_main_inchallenge_premium_7;
                }
                else if (m_clsChargedMainAPIModel.MainDashBoardButton == 1)
                {
                    GridStartView.IsVisible = false;
                    btnStartView.Text = AppResources.challenge_main_challengeinbody_4;
                }
                else
                {
                    GridStartView.IsVisible = false;
                }
            }
            else
            {
                // Without text, the label is hidden and the start grid is shown with its default
                // caption.
                lblStartView2.IsVisible = false;
                GridStartView.IsVisible = true;
                btnStartView.Text = AppResources.challenge_main_inchallenge_premium_6;
            }
        }

        //TimeLine으로 이동
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            try
            {
                // The code and its data travel as one array, code first. The host decides where
                // each code leads.
                evtTimeLineLanding.Invoke(this, new string[2] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion //화면 셋팅

        #region 미션상세 내역

        //미션상세 내역
        private void DetailMissionListPageCreate()
        {
            try
            {
                // This runs on the pool thread from Task.Run, so the loading event is raised from
                // that thread. The page itself is built on the main thread.
                SetIsLoading(true);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(this, m_challengeLandingModel.strMissionID, m_challengeLandingModel);
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        //미션상세 내역
        private void GoMissionDetailListPage(object sender, string strLinkData, ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // Any earlier detail page is dropped without Dispose, and a new one is always
                // built.
                if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage = null;
                }

                DateTime dtLinkDataDate = dtCurrentDay;

                // The page receives the last stored mission card, which can come from an earlier
                // tap or be null. It is initialised before the host shows it, and loading is
                // cleared first.
                m_MissionDetailListPage = new MissionDetailListPage(m_SelectedChargedMissionCardContextData, challengeLandingModel);
                m_MissionDetailListPage.EvtClose += View_EvtClose;
                m_MissionDetailListPage.EvtGoWelveTraData += M_MissionDetailListPage_EvtGoWelveTraData;

                m_MissionDetailListPage.InitData();
                SetIsLoading(false);

                evtShowPage.Invoke(sender, m_MissionDetailListPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionDetailListPage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            // A training result from the detail list becomes a "HEALTHREPORT" landing, with the
            // result's date-time text as its data.
            goTimeLineLanding("HEALTHREPORT", e.WelveTraDateTimes);
        }


        #endregion //미션상세 내역
        #region 미션 인증 방법 페이지 보기/숨김기능 사용 팝업
        private void GoMissionCertificateRulePage()
        {
            if (m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage = null;
            }

            var missionDetailLandingData = new MissionDetailLandingData()
            {
                MissionCategoryCode = ChargedMissionCategoryCode.DAY_MISSION,
                MissionCode = 1,
            };

            m_MissionCertificateRulePage = new MissionCertificateRulePage(2, missionDetailLandingData);
            m_MissionCertificateRulePage.evtClose += View_EvtClose;

            evtShowPage.Invoke(this, m_MissionCertificateRulePage);
        }
        #endregion //미션 인증 방법 페이지 보기/숨김기능 사용 팝업

        /// <summary>
        /// ContentPage에서 IsLoading 처리를 ContentPage에 최초에 표시하기 때문에 처리하는 메서드입니다.
        /// </summary>
        /// <param name="bStatus"></param>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // An unsubscribed event makes Invoke throw. The exception is logged and otherwise
                // ignored, so the indicator simply does not change.
                evtIsLoading.Invoke(this, bStatus);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first, so a second call does nothing even if releasing a page throws
            // part way.
            if (!disposedValue)
            {
                disposedValue = true;
                try
                {
                    // The three page types that have Dispose are disposed. The camera and rule
                    // pages are only released.
                    if (m_MyMissionPage != null)
                    {
                        m_MyMissionPage.Dispose();
                        m_MyMissionPage = null;
                    }

                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.Dispose();
                        m_ChallengeWelveTraPage = null;
                    }

                    if (m_MissionDetailListPage != null)
                    {
                        m_MissionDetailListPage.Dispose();
                        m_MissionDetailListPage = null;
                    }

                    if (m_CameraMainPage != null)
                    {
                        m_CameraMainPage = null;
                    }

                    if (m_MissionCertificateRulePage != null)
                    {
                        m_MissionCertificateRulePage = null;
                    }
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }

        public void Dispose()
        {
            // Always passes true. The guarded body runs once per instance.
            Dispose(true);
        }
        #endregion

        #region Camera Test
        async void SetCameraCapture()
        {
            bool checkimage = true;
            MediaFile file = null;

            try
            {

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    evtMessageBox("No Camera", ":( No camera available.", new string[] { "OK" });
                    return;
                }

                var bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                var bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!(bIsONAlbum && bIsONCamera))
                {
                    await ShowPermissionPopup(bIsONAlbum, bIsONCamera);
                    return;
                }

                try
                {
                    checkimage = false;
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        SaveToAlbum = true,
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        SaveMetaData = false,
                        MaxWidthHeight = 800
                    });
                    SetIsLoading(true);
                }
                catch (Exception)
                {

                }

                if (file == null)
                    return;

                string savefile = Convert.ToBase64String(await BindImageAsync(file, checkimage));

            }
            catch (Exception ex)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionCameraPage_EventCapturePhoto(object sender, byte[] e)
        {
            try
            {
                var data = Convert.ToBase64String(e);

                if (Device.RuntimePlatform != "Android")
                {
                    View_EvtClose(null, null);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            Stream imgStream = file.GetStream();
            byte[] byteImage = new byte[imgStream.Length];
            await imgStream.ReadAsync(byteImage, 0, (int)imgStream.Length);

            file.Dispose();

            return byteImage;
        }

        byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {

            var image = DependencyService.Get<IImageResize>().GetImageSize(strpath);

            float nDisplayWidthPX = ClsInterfaceSettings.getInstance().DisplayWidthPX;

            //이미지 비율 유지, 너비에 리사이즈에 맞춰 크기를 비율로 맞춤
            float widthRatio = nDisplayWidthPX / image[0];


            bool ischeckImage = false;
            float imageHeight;

            imageHeight = image[1] * widthRatio;
            if (checkimage)
            {
                ischeckImage = true;
            }

            imageHeight = image[1] * widthRatio;

            var imagearr = DependencyService.Get<IImageResize>().ResizeImage(imageData, nDisplayWidthPX, imageHeight, ischeckImage);

            return imagearr;
        }
        #endregion

        /// <summary>
        /// 권한 확인 시 팝업 처리 
        /// 파라미터로 넘어온 권한 현황에 따라 권한이 허용되어있지 않다고 얼럿을 띄워주며 설정 페이지로 이동할 수 있도록 처리하는 메서드.
        /// 양 쪽 권한이 허용되어있지 않으면 한 번만 띄우는 처리.
        /// </summary>
        /// <param name="bIsONAlbum"></param>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            // Does nothing when both permissions are granted. The async signature has no await
            // inside, so the returned task is already finished.
            if (!(bIsONAlbum && bIsONCamera))
            {
                string strPermissionText = "";

                // Text choice: album missing only gives string 16, camera missing only gives 17,
                // and both missing gives 18. A single popup then covers both cases.
                if (!bIsONAlbum)
                {
                    strPermissionText = AppResources.common_string_16;
                }

                //카메라가 꺼져있거나 앨범이 둘 다 꺼져있을 땐 카메라라는 텍스트
                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strPermissionText = AppResources.common_string_18;
                    }
                    else
                    {
                        strPermissionText = AppResources.common_string_17;
                    }
                }

                // "#PERMISSION_NAME#" in the title and body resources is replaced with the chosen
                // permission text.
                string strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strPermissionText);

                string strContent = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strPermissionText);

                // Two buttons are offered. The host reports the pressed one through
                // MessageBox_Clicked.
                evtMessageBox2.Invoke(this, strTitle, strContent, new string[2] { AppResources.common_string_13, AppResources.common_string_1 });
            }
        }


        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            // The button index that opens the app settings differs by platform: on iOS it is index
            // 0, and on other platforms it is -1. Any other index does nothing.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (nButtonIndex == 0)
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
            else
            {
                if (nButtonIndex == -1)
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
        }
    }
}
