/*
 * Drives the dashboard of a running challenge. It posts the current user, challenge, selected day,
 * locale and device details to the server, then turns the reply into a ChargedMainAPIModel. It
 * marks up that model's mission cards and banners, then fills the calendar, banner, daily and
 * weekly mission lists, coupon row, extra-info list and start panel in a fixed order on the main
 * thread. Taps either raise events to the host or build child pages that go out through
 * evtShowPage. Those pages report back through events that close them in View_EvtClose or reload
 * the dashboard. InitData must run first because it sets the two dates every request and past-day
 * check relies on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Shared;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Base.UI;
using System.IO;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Challenge.UI.Mission.Model;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// InChallengeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InChallengeView_Premium_bak20190610 : ContentView
    {

        //GetMainData : 메인페이지의 측정 데이터 , 미션 리스트 등의 정보
        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;

        /// <summary>
        /// Raised by the start-panel button with that button's sender and arguments, so the host
        /// decides what to open.
        /// </summary>
        public event EventHandler EvtShowChallengeInfoPage;
        /// <summary>
        /// Carries a two-element array: a landing code first, then its data string.
        /// goTimeLineLanding and the Android camera path build it here, while child-page photo
        /// requests are passed on with the array they sent.
        /// </summary>
        public event EventHandler<String[]> evtTimeLineLanding;

        public event EventHandler<String[]> evtCameraActionSheet;
        /// <summary>
        /// Receives the open-chat address from the loaded model; it is raised only when that
        /// address is non-empty.
        /// </summary>
        public event EventHandler<String> evtGoOpenChatting_Clicked;
        public event EventHandler<String> evtGoQnA_Clicked;


        /// <summary>
        /// Each child page built in this view (goal, my mission, mission detail list, camera, web
        /// view, certificate rule) is handed to the host through this event. It is invoked
        /// directly, so the host must subscribe before any navigation tap.
        /// </summary>
        public event EventHandler<ContentPage> evtShowPage;
        /// <summary>
        /// View_EvtClose raises this with the page it has just released, so the host can remove
        /// exactly that page from its stack.
        /// </summary>
        public event EventHandler<ContentPage> evtClose;
        /// <summary>
        /// Used for the past-day notice on the certify button and the no-camera notice, each with a
        /// single button label.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        /// <summary>
        /// Used only by ShowPermissionPopup. It sends the view as sender, then a title, a message
        /// and two button labels in display order.
        /// </summary>
        public event EvtMessageBox2 evtMessageBox2;
        public event EvtMessageBox evtCheckMissionContinue;
        /// <summary>
        /// SetIsLoading raises this; true asks the host to show its busy overlay and false to hide
        /// it.
        /// </summary>
        public event EventHandler<bool> evtIsLoading;
        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;
        /// <summary>
        /// Passes on the camera page's rule-visibility change unchanged, keeping that page's
        /// sender.
        /// </summary>
        public event EventHandler<String> EvtChangeIsNotViewMissionCertificateRule;
        

        #region Url
        /// <summary>
        /// Endpoint names given to Network.HttpRequestAPI. The dashboard and common-log calls pass
        /// URL_GET_CHARGEDCHALLEGE_PATH as the third argument, while the banner-close call passes
        /// "banner" instead.
        /// </summary>
        const String URL_GET_DASHBOARD_DATA = "GetMainData";
        const String URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        const String URL_SET_BANNER_CLOSE = "SetBannerClose";
        const String URL_SET_COMMON_LOG = "SetCommonLog";


        /// <summary>
        /// First element of the landing array raised on Android when a mission photo must be taken
        /// by the host's camera flow.
        /// </summary>
        const String LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        /// <summary>
        /// Tag placed in the Android photo payload. SetCapturedImage compares its first argument
        /// against the same tag to decide whether a returned photo belongs to the selected mission
        /// card.
        /// </summary>
        const String TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";
        #endregion


        //DASHBOARD API MODEL
        ChargedMainAPIModel m_clsChargedMainAPIModel;

        ChargedMainAPIModel m_clsSeveralChargedMainAPIModel;


        /// <summary>
        /// Holds the landing model between MainView_DetailMissionListPage_Clicked and the
        /// background DetailMissionListPageCreate, which reads it later. A second call before that
        /// read replaces it.
        /// </summary>
        ChallengeLandingModel m_challengeLandingModel;


        /// <summary>
        /// Set once per InitData to the device's date. Later checks compare the server's day and
        /// tapped calendar days against it, so it stays fixed while the app keeps running.
        /// </summary>
        DateTime dtToDay;//오늘 date
        /// <summary>
        /// Day whose data is requested. GetDashboardData sends it as the "toDay" field, and a
        /// calendar tap moves it.
        /// </summary>
        DateTime dtCurrentDay;//달력에서 선택된 날짜 date


        /// <summary>
        /// Factories for list item views, created on first use. Each Set* method assigns
        /// ItemTemplate only while its factory is still null, so reloads keep the same template.
        /// </summary>
        Func<object> m_DataTemplateCalender;
        Func<object> m_DataTemplateDailyMission;//보상이 크고 일상적인 습관 만들기 목록 data
        Func<object> m_DataTemplateWeeklyMission;//보상이 적고, 질적으로 꾸준히 변화 미션 목록 data
        Func<object> m_DataTemplateBanner;
        Func<object> m_DataTemplateAdditionInfo;//;추가정보

        /// <summary>
        /// Card most recently tapped through either list cell button. The camera flow,
        /// SetCapturedImage and the mission detail page all read it, and it keeps its value across
        /// reloads until another card is tapped.
        /// </summary>
        ChargedMissionCard m_SelectedChargedMissionCardContextData;//선택된 카드

        /// <summary>
        /// Child pages currently handed to the host. Each is replaced when opened again and cleared
        /// by View_EvtClose or Dispose.
        /// </summary>
        ChallengeWelveTraPage m_ChallengeWelveTraPage;

        MyMissionPage m_MyMissionPage;//내 미션

        MissionDetailListPage m_MissionDetailListPage;//미션 상세
        MissionCameraPage m_MissionCameraPage;
        CameraMainPage m_CameraMainPage;
        MissionCertificateRulePage m_MissionCertificateRulePage;//;미션인증 룰 설명

        CommonWebVewPage m_CommonWebVewPage;

        Stopwatch m_swGetMainAPI = null;

        Stopwatch m_swSetMainUI = null;

        /// <summary>
        /// Banner whose close request is waiting for a reply; SetBannerViewClose hides this one on
        /// success. A second close tap before the reply replaces it.
        /// </summary>
        Banner m_SelectedBanner;

        /// <summary>
        /// Makes Dispose(bool) run its body once; later calls do nothing.
        /// </summary>
        bool disposedValue;

        /// <summary>
        /// Loads the XAML and subscribes to the completion events of the daily mission list and
        /// banner list, so each can clear the loading overlay once it has drawn. Any exception is
        /// sent to the server log instead of being thrown to the creator.
        /// </summary>
        public InChallengeView_Premium_bak20190610()
        {
            try
            {
                InitializeComponent();
                // Only the daily list and the banner list are hooked here; the weekly list does
                // not clear loading by itself.
                StackLayoutDailyMissionList.evtComplete += StackLayoutMissionList_EvtComplete;
                StackLayoutBannerView.evtComplete += StackLayoutBannerView_EvtComplete;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Entry point for the view. It sizes the header grids, resets both summary labels, fixes
        /// today and the selected day, and starts the first dashboard request.
        /// </summary>
        public void InitData()
        {
            try
            {
                // On Android, when the stored display width is still zero or less, a measurement
                // call runs before that width is read on the next lines.
                if (Device.RuntimePlatform == "Android" && ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                {
                    TextUtils.GetTextSize("", 0, 0);
                }

                GridDashboard.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridDailyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridWeeklyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;

                // Dashes stay in place until SetDashboardData writes real values, or stay shown if
                // the summary is missing from the reply.
                lblTotalWelveTraChange.Text = "-";
                lblTotalMissionChange.Text = "-";

                // Both dates start at today. dtToDay then stays fixed, while dtCurrentDay follows
                // calendar taps.
                dtToDay = DateTime.Today;
                dtCurrentDay = DateTime.Today;

                GetDashboardData();
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Builds the dashboard request as form-encoded fields and passes it to the async overload.
        /// Without a CUID or ChallengeID nothing is sent.
        /// </summary>
        public void GetDashboardData(bool bDataClear = false, String strTime = "")
        {
            try
            {
                // Missing identity stops the request. Loading is cleared here so an overlay raised
                // by a caller does not stay up.
                if (String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                    SetIsLoading(false);
                    return;
                }

                SetIsLoading(true);
                dtCurrentDay.ToString("yyyy-MM-dd");
                bool bIsAndroid = (Device.RuntimePlatform == "Android");
                if (m_swGetMainAPI != null)
                {
                    m_swGetMainAPI.Reset();
                    m_swGetMainAPI.Start();
                }

                // Nine fields are always sent. "toDay" is written with ToShortDateString, so its
                // text format follows the current culture.
                List<KeyValuePair<String, String>> System2CollectionList = new List<KeyValuePair<string, string>>();
                System2CollectionList.Add(new KeyValuePair<string, string>("toDay", dtCurrentDay.ToShortDateString()));
                System2CollectionList.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                System2CollectionList.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                System2CollectionList.Add(new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage));
                System2CollectionList.Add(new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode));
                System2CollectionList.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                System2CollectionList.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                System2CollectionList.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                System2CollectionList.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));
                // Time is added as a tenth field only when the caller passes a non-empty value.
                if (!String.IsNullOrEmpty(strTime))
                {
                    System2CollectionList.Add(new KeyValuePair<string, string>("Time", strTime));
                }

                using (HttpContent httpContent = new FormUrlEncodedContent(System2CollectionList))
                {
                    GetDashboardData(httpContent);

                    httpContent.Dispose();
                }

            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }


        /// <summary>
        /// Sends the request and, on success, deserializes, marks up and binds the model, then
        /// draws every section on the main thread. On failure it clears loading and shows the
        /// network-error grid. As async void it cannot be awaited, so all errors are caught and
        /// logged here.
        /// </summary>
        public async void GetDashboardData(HttpContent httpContent)
        {

            try
            {

                RenvoVio.X.Base.Network.Network clsNetWork = new RenvoVio.X.Base.Network.Network();
                String strUrl = URL_GET_DASHBOARD_DATA;
                // The third argument selects the server path that the endpoint name is resolved
                // under.
                ResponseCode clsResponseCode = await clsNetWork.HttpRequestAPI(strUrl, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                if (clsResponseCode.IsSuccess)
                {
                    if (m_swGetMainAPI != null)
                    {
                        m_swGetMainAPI.Stop();
                        Console.WriteLine("WELVETRA Xamarin(Speed test-> API)  : " + m_swGetMainAPI.ElapsedMilliseconds.ToString() + "ms");
                    }

                    if (m_swSetMainUI != null)
                    {
                        m_swSetMainUI.Reset();
                        m_swSetMainUI.Start();
                    }

                    // The loosely typed Data is serialized back to JSON and read again as
                    // ChargedMainAPIModel. This gives a typed model whatever object type the
                    // network layer returned.
                    String strAPIModel = Newtonsoft.Json.JsonConvert.SerializeObject(clsResponseCode.Data);
                    m_clsChargedMainAPIModel = (ChargedMainAPIModel)JsonConvert.DeserializeObject(strAPIModel, typeof(ChargedMainAPIModel));
                    // A null model skips all markup below, but it is still bound and drawn; each
                    // Set* method then returns early.
                    if (m_clsChargedMainAPIModel != null)
                    {

                        if (m_clsChargedMainAPIModel.Contents != null && m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {
                            foreach (ChargedMissionCard clsAChargedMissionCard in m_clsChargedMainAPIModel.Contents.WeeklyMissionList)
                            {
                                if (clsAChargedMissionCard != null)
                                {
                                    MissionDetailLandingData clsMissionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(clsAChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                                }
                            }
                        }

                        // When the server demands an update, the update grid is shown. Its image
                        // is sized to the display width minus 32, with height at a fixed fraction
                        // of that width. Example: display 360 gives 328 wide and about 197 high.
                        if (m_clsChargedMainAPIModel.IsRequireAppUpdate)
                        {
                            gridNotAppUpdate.IsVisible = true;

                            if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                            {
                                double dImageWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                                double dImageHeight = (double)(0.6005830764770508 * ((double)dImageWidth));
                                imgvNotAppUpdateView.WidthRequest = dImageWidth;
                                imgvNotAppUpdateView.HeightRequest = dImageHeight;
                                imgvNotAppUpdateView.Source = m_clsChargedMainAPIModel.MainDashBoardImage;
                                imgvNotAppUpdateView.IsVisible = true;
                            }
                            else
                            {
                                imgvNotAppUpdateView.IsVisible = false;//등록된 이미지 주소값이 없으면 숨기기.
                            }
                        }

                        // Every non-null banner starts visible. Only a successful close request
                        // turns one off.
                        if (m_clsChargedMainAPIModel.Banner != null)
                        {
                            foreach (Banner clsABanner in m_clsChargedMainAPIModel.Banner)
                            {
                                if (clsABanner != null)
                                {
                                    clsABanner.IsVisibleContent = true;
                                }
                            }
                        }

                        if (m_clsChargedMainAPIModel.Contents != null)
                        {

                            // Server date plus midnight is parsed. If parsing fails, TryParse
                            // leaves DateTime.MinValue, which is earlier than today, so every card
                            // is then treated as past.
                            DateTime dtDateTimeValue = new DateTime();
                            DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtDateTimeValue);
                            bool bIsMissionInputDay = false;
                            // Cards are past when the server's day is earlier than the device's
                            // today. Example: server one day behind dtToDay sets IsPast true on
                            // every daily and weekly card.
                            if (dtDateTimeValue.Date.CompareTo(dtToDay.Date) < 0)
                            {
                                bIsMissionInputDay = true;

                            }


                            // Daily and weekly cards get the same IsPast, point text and margin
                            // markup. Only weekly cards also get IsMissionImage.
                            if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                            {
                                foreach (ChargedMissionCard clsAChargedMissionCard in m_clsChargedMainAPIModel.Contents.DailyMissionList)
                                {
                                    if (clsAChargedMissionCard != null)
                                    {
                                        MissionDetailLandingData clsMissionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(clsAChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                                        clsAChargedMissionCard.IsPast = bIsMissionInputDay;
                                       

                                        // Point text appears only for fractional points. Example:
                                        // 2.5 becomes "(2.5" plus the point suffix and ")", while
                                        // 3.0 gives an empty string.
                                        if (clsAChargedMissionCard.CertificateMissionPoint % 1 != 0)
                                            clsAChargedMissionCard.CertificateMissionPointText = "(" + clsAChargedMissionCard.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")"; // point
                                        else
                                            clsAChargedMissionCard.CertificateMissionPointText = "";
                                        // Left margin is the certificate text's measured width at
                                        // size 14 within 1000, plus 28, so the point text sits
                                        // just after it. Example: a width of 60 gives a margin of
                                        // 88.
                                        double dWidth = TextUtils.GetTextSize(clsAChargedMissionCard.CertificateMissionText, 1000, 14);
                                        dWidth = dWidth + 28;
                                        clsAChargedMissionCard.CertificateMissionPointMargin = new Thickness(dWidth, 0, 0, 0);
                                    }
                                }
                            }
                            // Weekly cards repeat the daily markup and also decide whether a
                            // mission image is shown.
                            if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                            {
                                foreach (ChargedMissionCard clsAChargedMissionCard in m_clsChargedMainAPIModel.Contents.WeeklyMissionList)
                                {
                                    if (clsAChargedMissionCard != null)
                                    {
                                        MissionDetailLandingData clsMissionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(clsAChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                                        // An image counts as present when either a loaded
                                        // thumbnail source or a non-empty thumbnail address
                                        // exists.
                                        if (clsAChargedMissionCard.MissionImageThumbNail != null || !String.IsNullOrEmpty(clsAChargedMissionCard.MissionImageThumbNailUrl))
                                        {
                                            clsAChargedMissionCard.IsMissionImage = true;
                                        }
                                        else
                                        {
                                            clsAChargedMissionCard.IsMissionImage = false;
                                        }

                                        clsAChargedMissionCard.IsPast = bIsMissionInputDay;

                                        if (clsAChargedMissionCard.CertificateMissionPoint % 1 != 0)
                                            clsAChargedMissionCard.CertificateMissionPointText = "(" + clsAChargedMissionCard.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")"; // point
                                        else
                                            clsAChargedMissionCard.CertificateMissionPointText = "";

                                        double dWidth = TextUtils.GetTextSize(clsAChargedMissionCard.CertificateMissionText, 1000, 14);
                                        dWidth = dWidth + 28;
                                        clsAChargedMissionCard.CertificateMissionPointMargin = new Thickness(dWidth, 0, 0, 0);
                                    }
                                }
                            }
                        }
                        // An empty Q&A address is replaced by a fixed default, so btnGoQnA_Clicked
                        // has a target whenever a model was loaded.
                        if (String.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
                        {
                            m_clsChargedMainAPIModel.QnAUrl = "https://qna.example/channel";
                        }
                    }


                    // Binding happens before the drawing pass so XAML bindings see the new model
                    // at the same time the code-built lists are refreshed.
                    this.BindingContext = m_clsChargedMainAPIModel;

                    // Order matters. SetSettings stores the challenge dates that calendar taps
                    // read later. SetChallengeStartEndView runs after SetCouponInfoView and may
                    // hide the coupon row again. SetIsLoading(false) comes after every section is
                    // set.
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        SetSettings();
                        SetDashboardData();
                        SetCalendarData();
                        SetBannerView();
                        SetDailyMissionView();
                        SetWeeklyMissionView();
                        SetCouponInfoView();
                        SetAdditionInfoView();
                        SetChallengeStartEndView();
                        SetIsLoading(false);

                        if (m_swSetMainUI != null)
                        {
                            Console.WriteLine("WELVETRA Xamarin(Speed test-> UI)  : " + m_swSetMainUI.ElapsedMilliseconds.ToString() + "ms");
                            m_swSetMainUI.Stop();
                        }
                    });
                }
                else
                {
                    // On failure the earlier model and lists stay as they were.
                    // NetworkErrorRefresh_Clicked hides the grid and retries.
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }

            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
                if (propertyName == "SetChallengeTimelineList")
                {
                }
                else if (propertyName == "SetSeveralChallengeTimelineList")
                {
                }
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        void ScrollMainView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void PageView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// 총 목표 변화 페이지 호출.
        /// </summary>
        /// <param name="challengeLandingModel"></param>
        public void ShowTotalWelveTraChangePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(true);
                // When the caller supplies landing data, its DashBoard JSON overwrites the goal
                // flag and goal address in the loaded dashboard before the page is built. A null
                // argument, as from the summary button, skips this.
                if (challengeLandingModel != null && !String.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    DashBoard dashBoard = (DashBoard)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(DashBoard));
                    if (m_clsChargedMainAPIModel != null)
                    {
                        if (m_clsChargedMainAPIModel.DashBoard != null)
                        {
                            m_clsChargedMainAPIModel.DashBoard.HasWelvetraGoal = dashBoard.HasWelvetraGoal;
                            m_clsChargedMainAPIModel.DashBoard.RequireGoalUrl = dashBoard.RequireGoalUrl;
                        }
                    }
                }
                // Any earlier goal page reference is dropped without Dispose; only View_EvtClose
                // and Dispose release pages.
                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }
                // A page is built only when a model has been loaded, because the page needs its
                // DashBoard.
                if (m_clsChargedMainAPIModel != null)
                {
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(0, m_clsChargedMainAPIModel.DashBoard);
                    // Closing goes through View_EvtClose, photo requests become landing events,
                    // and a completed goal triggers a full dashboard reload.
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }

                m_ChallengeWelveTraPage.Page = 0;
                evtShowPage.Invoke(this, m_ChallengeWelveTraPage);

                // Loading is cleared after a fixed two seconds rather than when the page finishes
                // drawing. Returning false makes the timer fire once.
                Device.StartTimer(TimeSpan.FromSeconds(2), () => {
                    SetIsLoading(false);
                    return false;
                    });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Passes the goal page's photo request to the host unchanged, with the goal page as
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
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// A finished goal changes dashboard figures, so the whole dashboard is fetched again for
        /// the current selected day.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                GetDashboardData();
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }



        /// <summary>
        /// 총 목표 변화 전체 버튼 클릭 .
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TotalWelveTraChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Passing null opens the goal page with the dashboard as already loaded, without
                // copying any goal fields.
                ShowTotalWelveTraChangePage(null);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// 총 미션 변화 전체 버튼 클릭 .
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TotalMissionChange_Clicked(object sender, EventArgs e)
        {
            // Opens a new my-mission page each time, replacing any earlier reference. The tapped
            // button is passed as sender to evtShowPage.
            try
            {
                System.Console.WriteLine("TotalMissionChange_Clicked");
                SetIsLoading(true);
                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage = null;
                }
                // Its edits report back through EvtUpdate, which reloads the dashboard, and its
                // photo requests go through evtTimeLineLanding.
                m_MyMissionPage = new MyMissionPage(null, 0);
                m_MyMissionPage.evtClose += View_EvtClose;
                m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;
                m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

                m_MyMissionPage.Page = 0;
                evtShowPage.Invoke(sender, m_MyMissionPage);
                // Same fixed two-second, single-shot delay as the goal page before loading is
                // cleared.
                Device.StartTimer(TimeSpan.FromSeconds(2), () => {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the my-mission page's photo request to the host unchanged, with that page as
        /// sender.
        /// </summary>
        private void M_MyMissionPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Public so the same reload can be triggered from outside; it refetches for the current
        /// selected day.
        /// </summary>
        public void M_MyMissionPage_EvtUpdate(object sender, String e)
        {
            try
            {
                GetDashboardData();
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles a tap on a calendar cell. It rejects blank, out-of-range and future days,
        /// recolours the cells, moves dtCurrentDay, scrolls the strip and reloads the dashboard for
        /// the chosen day.
        /// </summary>
        private void BtnSelectedCalendarClickView_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btnSelected = (Button)sender;
                if (btnSelected == null)
                    return;

                // The cell's day comes from the tapped button's binding context, which is a
                // Calendar object set through the template.
                Calendar clsSelectedCalendar = (Calendar)btnSelected.BindingContext;
                if (clsSelectedCalendar == null)
                    return;

                if (String.IsNullOrEmpty(clsSelectedCalendar.DateDay))
                    return;

                // Last tappable day is the stored challenge end date plus one day. If the end date
                // does not parse, it becomes DateTime.MinValue plus one day, and every real cell
                // is then rejected.
                DateTime dtEndDate = DateTime.Now;
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 00:00:00", out dtEndDate);
                dtEndDate = dtEndDate.AddDays(1);
                if (clsSelectedCalendar.Date > dtEndDate.Date)
                    return;

                DateTime dtValue = clsSelectedCalendar.Date;

                // Days after the device's current date are ignored, so only today and earlier can
                // be selected.
                if (dtValue > DateTime.Today.Date)
                    return;

                // First pass over every real cell: the tapped one gets colour type 2, today gets 3
                // and the rest get 1. This runs only while the tapped day is not after dtToDay.
                // Cells that are not Calendar objects or have no day number are skipped.
                foreach (Grid gridChild in StackLayoutCalendarView.Children)
                {

                    // Children whose binding context is not a Calendar object are skipped before
                    // any cast.
                    if (((BindableObject)gridChild).BindingContext.GetType() != typeof(Calendar))
                        continue;


                    Calendar clsCalendar = (Calendar)((BindableObject)gridChild).BindingContext;
                    if (String.IsNullOrEmpty(clsCalendar.DateDay))
                    {
                        continue;
                    }

                    bool bIsSelected = false;
                    if (clsCalendar.Index == clsSelectedCalendar.Index)
                    {
                        bIsSelected = true;
                    }
                    else
                    {
                        bIsSelected = false;
                    }

                    DateTime dtCurrentDate = clsSelectedCalendar.Date;
                    dtCurrentDate = dtCurrentDate.Date;

                    // The condition tests the tapped day, not the cell, so either every cell is
                    // recoloured or none is.
                    if (dtCurrentDate.CompareTo(dtToDay.Date) <= 0)
                    {
                        if (bIsSelected)
                        {
                            clsCalendar.DayColorType = 2;
                        }
                        else if (clsCalendar.IsToday)
                        {
                            clsCalendar.DayColorType = 3;
                        }
                        else
                        {
                            clsCalendar.DayColorType = 1;
                        }

                        clsCalendar.IsSelectDay = bIsSelected;
                    }
                }


                // Second pass counts the cells before the tapped one that are earlier than today.
                // It also records the tapped cell's date into dtCurrentDay before stopping at it.
                DateTime dtToday = DateTime.Today;
                int nIndex = 0;
                foreach (Grid gridChild in StackLayoutCalendarView.Children)
                {

                    if (((BindableObject)gridChild).BindingContext.GetType() != typeof(Calendar))
                        continue;

                    Calendar clsCalendar = (Calendar)((BindableObject)gridChild).BindingContext;
                    if (String.IsNullOrEmpty(clsCalendar.DateDay))
                    {
                        continue;
                    }

                    // Index matches are checked before the date break below, so dtCurrentDay is
                    // set before the loop stops at the tapped cell.
                    if (clsCalendar.Index == clsSelectedCalendar.Index)
                    {
                        dtCurrentDay = clsCalendar.Date;
                    }

                    if (clsCalendar.Date == clsSelectedCalendar.Date)
                    {
                        break;
                    }
                    else if (clsCalendar.Date >= clsSelectedCalendar.Date)
                    {
                        break;
                    }
                    else
                    {
                        DateTime dtCurrentDate = clsCalendar.Date;
                        dtCurrentDate = dtCurrentDate.Date;

                        if (dtCurrentDate >= dtToday.Date)//;오늘보다 큰 경우 중지
                        {
                            break;
                        }
                        else
                        {
                            nIndex++;
                        }
                    }
                }
                // A count reaching the last child resets to 0, which scrolls back to the start.
                if (nIndex >= StackLayoutCalendarView.Children.Count - 1)
                {
                    nIndex = 0;
                }

                // Integer division truncates toward zero, so nIndex 0 gives week 0 and no added
                // cell, which means scroll x 0. Example: cell width 50 and nIndex 9 give (8/7)=1
                // week, so x = 350 + 50 = 400, animated.
                int nWeekCount = ((nIndex - 1) / 7);
                double dCellWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - (double)StackLayoutCalendarView.Margin.Left - (double)StackLayoutCalendarView.Margin.Right) / 7.0;
                double dAddWidth = 0.0;
                if (nIndex > 0)
                {
                    dAddWidth = dCellWidth;
                }
                scrollCalendarView.ScrollToAsync((nWeekCount * (dCellWidth * 7.0)) + dAddWidth, 0, true);

                dtValue = clsSelectedCalendar.Date;
                dtValue = dtValue.Date;

                // The reload uses the new dtCurrentDay. A tapped day later than dtToDay, possible
                // after midnight, moves the selection without fetching.
                if (dtValue.CompareTo(dtToDay.Date) <= 0)
                {
                    GetDashboardData();
                }

            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Banner taps need a user and a challenge. A non-empty landing code wins and is passed to
        /// the host. Otherwise a web address starting with "http" opens in the system browser, and
        /// any failure opening it is ignored.
        /// </summary>
        void GoBannerButton_Clicked(object sender, Banner e)
        {
            try
            {
                if (String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }
                if (e == null)
                {
                    return;
                }

                // Landing code and data go out as the two-element landing array.
                if (!String.IsNullOrEmpty(e.RendingCode))
                {
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                }
                else
                {
                    // Only addresses whose text begins with "http" are opened. Anything else,
                    // including an empty address, is ignored.
                    if (!String.IsNullOrEmpty(e.WebURL) && e.WebURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(e.WebURL));
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Builds a JSON body with the user, challenge, banner index and IsView false, shows
        /// loading and posts it. The banner is hidden only after the server accepts.
        /// </summary>
        void CloseBannerViewButton_Clicked(object sender, Banner e)
        {
            try
            {
                if (String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }
                if (e == null)
                {
                    return;
                }

                // Remembered so SetBannerViewClose knows which banner to hide when its reply
                // arrives.
                m_SelectedBanner = e;

                // The body is JSON, unlike the form-encoded dashboard request.
                HttpContent httpContent = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new { UID = ClsInterfaceSettings.getInstance().UID, ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, BannerIDX = e.BannerIDX, IsView = false }), Encoding.UTF8, "Application/json");
                SetIsLoading(true);
                SetBannerViewClose(httpContent);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Posts the close request under the "banner" path. It has no exception handling of its
        /// own, unlike the other async senders here.
        /// </summary>
        public async void SetBannerViewClose(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network clsNetWork = new RenvoVio.X.Base.Network.Network();
            String strUrl = URL_SET_BANNER_CLOSE;
            ResponseCode clsResponseCode = await clsNetWork.HttpRequestAPI(strUrl, httpContent, "banner");

            if (clsResponseCode.IsSuccess)
            {
                // Hiding works by flipping the banner's visibility property, which its list cell
                // is bound to.
                m_SelectedBanner.IsVisibleContent = false;
            }
            // Loading is cleared whether the server accepted or refused the close.
            SetIsLoading(false);
        }

        /// <summary>
        /// The banner list may finish drawing off the main thread, so the loading change is posted
        /// to it.
        /// </summary>
        private void StackLayoutBannerView_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    SetIsLoading(false);
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Same main-thread hop for the daily mission list's completion.
        /// </summary>
        private void StackLayoutMissionList_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {

                    SetIsLoading(false);
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Description : 일자별 보상이 크고 일상적인 습관 만들기 , 보상이 적고, 질적으로 꾸준히 변화 목록 미션 클릭 액션
        /// </summary>
        void InChallengePremiumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btnSelected = (Button)sender;
                var test = ((BindableObject)btnSelected).BindingContext.GetType();
                // Shared by daily and weekly cells. The tapped button's binding context is the
                // mission card; a null context ends the handler.
                ChargedMissionCard contextData = (ChargedMissionCard)((BindableObject)btnSelected).BindingContext;

                if (contextData == null)
                {
                    return;
                }
                // A card with no landing code does nothing when its body is tapped.
                if (!String.IsNullOrEmpty(contextData.RendingCode))
                {
                    // A landing code that begins with "http" is treated as a web address and
                    // opened on the main thread; failures are ignored.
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
                        // Any other code remembers the card first, so a page opened through the
                        // host can read it, then raises the landing.
                        m_SelectedChargedMissionCardContextData = contextData;
                        goTimeLineLanding(contextData.RendingCode, contextData.RendingData);
                    }
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Description : 일자별 보상이 크고 일상적인 습관 만들기 , 보상이 적고, 질적으로 꾸준히 변화 목록 인증 버튼 눌렀을때 액션
        /// </summary>
        void InChallengePremiumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btnSelected = (Button)sender;
                var test = ((BindableObject)btnSelected).BindingContext.GetType();
                // Certify button on a daily or weekly card. Checked cards are ignored, past days
                // show a notice, and otherwise the card is remembered and the camera flow starts.
                ChargedMissionCard contextData = (ChargedMissionCard)((BindableObject)btnSelected).BindingContext;
                if (contextData == null)
                {
                    return;
                }

                // Uses the same past-day rule as the IsPast markup: server day before dtToDay. A
                // failed parse leaves DateTime.MinValue and so counts as past.
                var todayDate = DateTime.Now;
                DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out todayDate);
                // The already-checked test comes first, so a checked past card returns silently
                // without the notice.
                if (contextData.IsChecked)
                {
                    return;
                }
                // Notice uses one button label; the card is not remembered in this case.
                if (todayDate.Date.CompareTo(dtToDay.Date) < 0)
                {
                    evtMessageBox.Invoke(AppResources.challenge_main_inchallenge_premium_10, AppResources.challenge_main_inchallenge_premium_11, new string[] { AppResources.common_string_1 });
                    return;
                }
                // The card must be stored before GoMissionCameraMainPage runs, because that method
                // reads only this field.
                m_SelectedChargedMissionCardContextData = contextData;
                Device.BeginInvokeOnMainThread(GoMissionCameraMainPage);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Starts a mission photo. It clears loading, requires both permissions, then on Android
        /// asks the host to take the photo through a landing event. On other platforms it opens
        /// CameraMainPage.
        /// </summary>
        private async void GoMissionCameraMainPage()
        {
            try
            {
                // Loading is cleared first, so any permission popup or camera page appears without
                // an overlay.
                SetIsLoading(false);



                bool cameraPermission = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool albumPermission = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                // If either permission is off, the prompt is shown and the photo flow stops. The
                // user has to tap certify again after granting.
                if (!(cameraPermission && albumPermission))
                {
                    await ShowPermissionPopup(cameraPermission, albumPermission);
                    return;
                }


                // On Android the photo is taken by the host. The result comes back through
                // SetCapturedImage with the mission tag from this payload.
                if (Device.RuntimePlatform == Device.Android)
                {
                    DateTime dtCurrent = DateTime.Now;

                    if (m_SelectedChargedMissionCardContextData != null && m_SelectedChargedMissionCardContextData.RendingData != null)
                    {
                        MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                        // Payload holds the mission tag, the card's title, its category and
                        // mission code read from the card's landing data, the challenge, the user
                        // and the device date as a short date string.
                        var takePhotoMissionData = new
                        {
                            TakePhotoCode = TAKEPHOTO_CODE_MISSOIN,
                            MissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle,
                            MissionCategoryCode = missionDetailLandingData.MissionCategoryCode,
                            MissionCode = missionDetailLandingData.MissionCode,
                            ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            ToDay = dtCurrent.ToShortDateString()
                        };
                        // The landing array is the camera landing code plus the payload serialized
                        // to JSON.
                        evtTimeLineLanding.Invoke(this, new String[] { LANDING_CODE_CAMERA_TAKEPHOTO, Newtonsoft.Json.JsonConvert.SerializeObject(takePhotoMissionData) });
                    }


                    // Android always stops here. When no card or landing data is present, nothing
                    // is raised.
                    return;
                }
                if (m_CameraMainPage != null)
                {
                    m_CameraMainPage = null;
                }
                // A ChallengeID that is not an integer leaves 0, which is passed to the camera
                // page.
                int nChallengeID = 0;
                Int32.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nChallengeID);
                // The page receives the selected card. Its results come back as close, completed
                // photo, rule-visibility change and photo-request events.
                m_CameraMainPage = new CameraMainPage(m_SelectedChargedMissionCardContextData, nChallengeID);
                m_CameraMainPage.EventClose += View_EvtClose;
                m_CameraMainPage.EventCompletePhoto += M_CameraMainPage_EventCompletePhoto;
                m_CameraMainPage.EvtChangeIsNotViewMissionCertificateRule += M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule;
                m_CameraMainPage.EvtTakePhoto += M_CameraMainPage_EvtTakePhoto;
                evtShowPage.Invoke(this, m_CameraMainPage);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the camera page's photo request to the host, with this view as sender.
        /// </summary>
        private void M_CameraMainPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding.Invoke(this, e);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Relays the rule-visibility flag from the camera page upward without change.
        /// </summary>
        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        /// <summary>
        /// Handles a finished photo from CameraMainPage. It closes the top child page, marks the
        /// selected card certified with the new thumbnail, then reloads the dashboard.
        /// </summary>
        private void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        { //IOS 카메라 이미지에서 사용

            // View_EvtClose closes the first open page in its fixed order, which is the camera
            // page when no other page is open.
            View_EvtClose(null, null);

            if (m_SelectedChargedMissionCardContextData != null && e.PhotoImageData != null)
            {
                m_SelectedChargedMissionCardContextData.IsChecked = true;
                // Certificate codes of 1 or below become 2, with the matching text from the
                // converter. Higher codes keep their value.
                if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                {
                    CertificateMissionCategoryNameConverter converter = new CertificateMissionCategoryNameConverter();
                    MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();

                    m_SelectedChargedMissionCardContextData.CertificateMissionCode = 2;
                    m_SelectedChargedMissionCardContextData.CertificateMissionText = (String)converter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(String), null, System.Globalization.CultureInfo.CurrentCulture);
                }
                // The factory makes a new MemoryStream over the same byte array each time the
                // image asks for its stream.
                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new MemoryStream(e.PhotoImageData));
            }

            // Reload runs even when no card was selected or no image came back.
            GetDashboardData();
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, MissionDetailModel missionDetailModel)
        {

        }

        /// <summary>
        /// Host calls this with the returned photo's path. The mission tag updates the selected
        /// card from the file; any other tag is sent to every open child page that can take photos.
        /// </summary>
        public void SetCapturedImage(String strLandingData, String strPath)
        {
            try
            {
                // A null landing code throws inside Equals and ends in the outer catch, so nothing
                // is forwarded.
                if (strLandingData.Equals(TAKEPHOTO_CODE_MISSOIN) == true)
                {
                    // With no selected card or an empty path, the card is left alone but the
                    // dashboard is still reloaded below.
                    if (m_SelectedChargedMissionCardContextData != null && !String.IsNullOrEmpty(strPath))
                    {
                        m_SelectedChargedMissionCardContextData.IsChecked = true;
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                        {
                            CertificateMissionCategoryNameConverter converter = new CertificateMissionCategoryNameConverter();
                            MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();

                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = 2;
                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (String)converter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(String), null, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        try
                        {
                            // The whole file is read into memory, and the thumbnail stream is
                            // built from that copy. Read errors are swallowed after the card has
                            // already been marked checked.
                            FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                            byte[] m_byteImage = new byte[fs.Length];
                            fs.Read(m_byteImage, 0, (Int32)fs.Length);
                            fs.Close();
                            if (m_byteImage != null)
                            {
                                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new MemoryStream(m_byteImage));
                                Console.WriteLine("WELVETRA Xamarin TAKEPHOTO_CODE_MISSOIN :" + m_SelectedChargedMissionCardContextData.MissionImageThumbNail);
                            }

                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Reload happens for every mission-tag call, so server-side status replaces
                    // the local marking once it arrives.
                    GetDashboardData();
                }
                else
                {
                    // Each open page among camera, goal and my-mission receives the path, not just
                    // one of them.
                    if (m_CameraMainPage != null)
                    {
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
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }


        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btnSelected = (Button)sender;
                MissionInfoModel missionInfoModelContextData = (MissionInfoModel)((BindableObject)btnSelected).BindingContext;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Opens the coupon web page inside the app. This happens only when a model, coupon info
        /// and an address beginning with "http" all exist.
        /// </summary>
        private void TotalCoupon_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    return;
                }

                // An empty or non-http address leaves the tap without effect.
                if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl) && m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl.IndexOf("http") == 0)
                {

                    SetIsLoading(false);
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    // The page address gets the challenge, the display width, the language code
                    // and the country code appended as query values after a question mark.
                    CommonWebVewModel CommonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = AppResources.challenge_main_inchallenge_premium_23,
                        WebViewCallBackName = "CouponInfoCallBack",
                        PageURL = m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage + "&CountryCode=" + RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode,
                    };
                    m_CommonWebVewPage = new CommonWebVewPage(CommonWebVewModel);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    // The web page is initialised before it is handed to the host.
                    m_CommonWebVewPage.InitData();
                    evtShowPage.Invoke(sender, m_CommonWebVewPage);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Handles a tap in the extra-info list. The item's ViewCode chooses between an external
        /// link, an in-app web page, a landing with a server log entry, or a plain landing.
        /// </summary>
        void InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked(object sender, ChallengeAdditionInfo e)
        {
            try
            {
                // ViewCode is cast straight to the enum, so a number with no matching name falls
                // through to the last branch.
                ChallengeAdditionInfoCode challengeAdditionInfoCode = (ChallengeAdditionInfoCode)e.ViewCode;

                // Notice items open only addresses beginning with "http"; failures are ignored.
                if (challengeAdditionInfoCode == ChallengeAdditionInfoCode.Notice)
                {
                    if (!String.IsNullOrEmpty(e.OutLinkURL) && e.OutLinkURL.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(e.OutLinkURL));
                        }
                        catch { };
                    }
                }
                else if (challengeAdditionInfoCode == ChallengeAdditionInfoCode.WebViewURL)
                {
                    // Web-view items use the item's title as header and get the same four query
                    // values as the coupon page. Their address is not checked for an "http"
                    // prefix.
                    SetIsLoading(false);
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }


                    CommonWebVewModel CommonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = e.Title,
                        WebViewCallBackName = "AdditionInfoCallBack",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage + "&CountryCode=" + RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode,
                    };
                    m_CommonWebVewPage = new CommonWebVewPage(CommonWebVewModel);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    evtShowPage.Invoke(sender, m_CommonWebVewPage);
                }
                else if (challengeAdditionInfoCode == ChallengeAdditionInfoCode.ContentsWithLog)
                {
                    // Landing-with-log items raise the landing first, then post a JSON log whose
                    // Rending field is the code prefixed with "AdditionInfo_". Example: code X
                    // gives "AdditionInfo_X".
                    if (!String.IsNullOrEmpty(e.RendingCode))
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);

                        HttpContent httpContent = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new { UID = ClsInterfaceSettings.getInstance().UID, ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, CUID = ClsInterfaceSettings.getInstance().CUID, Rending = "AdditionInfo_" + e.RendingCode }), Encoding.UTF8, "Application/json");
                        SetIsLoading(true);
                        SetCommonLog(httpContent);
                    }
                }

                else
                {
                    // Any other view code raises a landing when a landing code is present and
                    // otherwise does nothing.
                    if (!String.IsNullOrEmpty(e.RendingCode))
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Posts a usage log under the same path as the dashboard. A failure only prints the
        /// server's error message and does not change the view.
        /// </summary>
        public async void SetCommonLog(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network clsNetWork = new RenvoVio.X.Base.Network.Network();
                String strURL = URL_SET_COMMON_LOG;
                ResponseCode clsResponseCode = await clsNetWork.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                if (clsResponseCode == null)
                {
                    return;
                }

                if (!clsResponseCode.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + clsResponseCode.ErrorMsg);
                }
                // Loading is cleared after either outcome of a non-null reply.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }

        }

        /// <summary>
        /// Opens the mission detail list for a landing model. The mission ID is copied into the
        /// data field, the model is stored, and the page is built from a thread-pool task.
        /// </summary>
        public void MainView_DetailMissionListPage_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // After this line strData holds the mission ID, so code that reads strData gets
                // the ID.
                challengeLandingModel.strData = challengeLandingModel.strMissionID;

                m_challengeLandingModel = challengeLandingModel;
                // Task.Run returns at once. DetailMissionListPageCreate then posts the actual page
                // creation back to the main thread.
                Task.Run(DetailMissionListPageCreate);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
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
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Raised only when a model is loaded and it carries an open-chat address.
        /// </summary>
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            if (m_clsChargedMainAPIModel != null && !String.IsNullOrEmpty(m_clsChargedMainAPIModel.OpenChatUrl))
            {
            evtGoOpenChatting_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.OpenChatUrl);
        }
        }

        /// <summary>
        /// Raised only with a loaded model; after loading, QnAUrl is non-empty because of the
        /// default applied on fetch.
        /// </summary>
        private void btnGoQnA_Clicked(object sender, EventArgs e)
        {
            if(m_clsChargedMainAPIModel != null && !String.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
            {
                evtGoQnA_Clicked?.Invoke(sender, m_clsChargedMainAPIModel.QnAUrl);
            }
        }

        /// <summary>
        /// Start-panel button only forwards the tap; the host decides which page opens.
        /// </summary>
        private void btnStartView_Clicked(object sender, EventArgs e)
        {
            EvtShowChallengeInfoPage?.Invoke(sender, e);
        }

        private void btnEndView_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Error grid is hidden before retrying. A failed retry shows it again.
        /// </summary>
        private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                gridNetworkError.IsVisible = false;
                GetDashboardData();
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the platform's store page for this app: a market link on Android and an app store
        /// address elsewhere. Failures are ignored.
        /// </summary>
        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    String strStoreLink = "";
                    // Store target is chosen by platform alone.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        String strPackage = "APP_PACKAGE_NAME";
                        strStoreLink = "market://details?id=" + strPackage;
                    }
                    else
                    {
                        String strAppID = "APP_STORE_ID";
                        strStoreLink = "https://itunes.apple.com/app/id/" + strAppID;
                    }

                    Device.OpenUri(new Uri(strStoreLink));
                }
                catch { }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 페이지 닫기 처리

        /// <summary>
        /// Closes one child page per call, checked in this order: my mission, goal, mission detail
        /// list, camera, certificate rule, web view. Only the first non-null one is released,
        /// whichever page raised the event. The first three are disposed before the host is told.
        /// </summary>
        void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
                // The reference is cleared after evtClose, so the next close moves on to the next
                // page in the order.
                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage.Dispose();
                    evtClose.Invoke(sender, m_MyMissionPage);
                    m_MyMissionPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage.Dispose();
                    evtClose.Invoke(sender, m_ChallengeWelveTraPage);
                    m_ChallengeWelveTraPage = null;
                }
                else if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage.Dispose();
                    evtClose.Invoke(sender, m_MissionDetailListPage);
                    m_MissionDetailListPage = null;

                }
                else if (m_CameraMainPage != null)
                {
                    // Camera, rule and web pages are passed to the host without Dispose.
                    evtClose.Invoke(sender, m_CameraMainPage);
                    m_CameraMainPage = null;

                }
                else if (m_MissionCertificateRulePage != null)
                {
                    evtClose.Invoke(sender, m_MissionCertificateRulePage);
                    m_MissionCertificateRulePage = null;
                }
                else if (m_CommonWebVewPage != null)
                {
                    evtClose.Invoke(sender, m_CommonWebVewPage);
                    m_CommonWebVewPage = null;
                }

                // Loading is cleared even when no page was open.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 화면에 데이터 처리 부분

        /// <summary>
        /// 서버에서 받아온 데이터 전역 변수로 설정
        /// </summary>
        private void SetSettings()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // Challenge dates, nickname and guide settings are copied into the shared settings
                // object. Other screens and the calendar tap handler read the end date from there.
                ClsVariableSettings clsAppSettings = ClsInterfaceSettings.getInstance();
                clsAppSettings.ChallengeStartDate = m_clsChargedMainAPIModel.ChallengeStartDateString;
                clsAppSettings.ChallengeEndDate = m_clsChargedMainAPIModel.ChallengeEndDateString;

                clsAppSettings.NickName = m_clsChargedMainAPIModel.NickName;

                clsAppSettings.IsUseGuide = m_clsChargedMainAPIModel.IsUseGuide;
                clsAppSettings.GuideNoMessage = m_clsChargedMainAPIModel.GuideNoMessage;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 총 목표 변화, 총 미션 변화
        /// </summary>
        private void SetDashboardData()
        {
            // Fills the two summary labels and enables or greys their buttons depending on whether
            // the challenge has started by the server's day.
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.DashBoard == null)
                {
                    return;
                }

                string strTotalWelveTraChange = string.Empty;
                string strTotalMissionChange = string.Empty;

                // Ratio is rounded to a whole number and the count keeps at most one decimal.
                // Example: ratio 12.6 shows "13" plus its suffix, and count 4.5 shows "4.5" plus
                // the point suffix.
                strTotalWelveTraChange = String.Format("{0:0}", m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio) + AppResources.common_string_5;
                strTotalMissionChange = String.Format("{0:0.#}", m_clsChargedMainAPIModel.DashBoard.TotalMissionCount) + AppResources.common_string_23;


                // A ratio of exactly -999 shows a dash. Every other value, including zero, shows
                // the formatted text.
                if (m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio == -999)
                {
                    lblTotalWelveTraChange.Text = "-"; 
                }
                else
                {
                    if ((int)m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio != 0)
                    {
                        lblTotalWelveTraChange.Text = strTotalWelveTraChange;
                    }
                    else
                    {
                        lblTotalWelveTraChange.Text = strTotalWelveTraChange;
                    }
                }

                // A mission count of zero shows a dash instead of "0".
                if (m_clsChargedMainAPIModel.DashBoard.TotalMissionCount != 0)
                {
                    lblTotalMissionChange.Text = strTotalMissionChange;
                }
                else
                {
                    lblTotalMissionChange.Text = "-";
                }

                

                // With an empty start date the buttons keep their previous state.
                if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString))
                {
                    DateTime dtStart = DateTime.Now;
                    DateTime dtToday = DateTime.Now;
                    DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtStart);
                    DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtToday);

                    // Start date after the server's day greys both buttons with the shadow colour
                    // and blocks taps. Otherwise they are enabled with a clear background.
                    if (dtStart.Date > dtToday.Date)
                    {
                        btnTotalWelveTraChange.IsEnabled = false;
                        btnTotalMissionChange.IsEnabled = false;
                        btnTotalWelveTraChange.BackgroundColor = (Color)DefaultResource["COLOR_SHADOW2"];
                        btnTotalMissionChange.BackgroundColor = (Color)DefaultResource["COLOR_SHADOW2"];
                    }
                    else
                    {
                        btnTotalWelveTraChange.IsEnabled = true;
                        btnTotalMissionChange.IsEnabled = true;
                        btnTotalWelveTraChange.BackgroundColor = Color.Transparent;
                        btnTotalMissionChange.BackgroundColor = Color.Transparent;
                    }
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 달력
        /// </summary>
        private void SetCalendarData()
        {
            // Prepares calendar cells: indexes, weekday titles, day numbers and today/selected
            // flags with colour types. It pads the list, binds it to the horizontal strip and
            // scrolls to the selected week.
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // An empty or missing calendar leaves the strip as it was.
                if (m_clsChargedMainAPIModel.Calendar == null || m_clsChargedMainAPIModel.Calendar.Count < 1)
                {
                    return;
                }

                // Each of the seven visible columns gets an equal share of the width left after
                // the strip's margins.
                float displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                double dCellWidth = (displayWidth - (double)StackLayoutCalendarView.Margin.Left - (double)StackLayoutCalendarView.Margin.Right) / 7.0;
                string weekTitle = string.Empty;

                int nIndex = 0;
                int nRemaindIndex = 0;

                DateTime dtSDate = DateTime.Now;
                DateTime dtEDate = DateTime.Now;
                // A start date that fails to parse leaves DateTime.MinValue, so every day up to
                // the selected one is counted below.
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtSDate);
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeEndDateString + " 23:59:59", out dtEDate);


                DateTime dtToday = DateTime.Today;
                DayOfWeek thisWeek = dtToday.DayOfWeek;

                foreach (Calendar clsCalendar in m_clsChargedMainAPIModel.Calendar)
                {
                    // Indexes run from 0 in server order. The tap handler matches the selected
                    // cell by this index.
                    clsCalendar.Index = nIndex++;
                    weekTitle = string.Empty;

                    DateTime dtDateTimeValue = clsCalendar.Date;
                    // Weekday titles come from seven resource strings, Sunday through Saturday.
                    switch (dtDateTimeValue.DayOfWeek)
                    {
                        case DayOfWeek.Sunday: weekTitle = AppResources.common_string_24; break;
                        case DayOfWeek.Monday: weekTitle = AppResources.common_string_25; break;
                        case DayOfWeek.Tuesday: weekTitle = AppResources.common_string_26; break;
                        case DayOfWeek.Wednesday: weekTitle = AppResources.common_string_27; break;
                        case DayOfWeek.Thursday: weekTitle = AppResources.common_string_28; break;
                        case DayOfWeek.Friday: weekTitle = AppResources.common_string_29; break;
                        case DayOfWeek.Saturday: weekTitle = AppResources.common_string_30; break;
                    }
                    clsCalendar.WeekTitle = weekTitle;
                    dtDateTimeValue = clsCalendar.Date;
                    clsCalendar.DateDay = dtDateTimeValue.Day.ToString();

                    // Counts the days from the challenge start up to and including the selected
                    // day. The count positions the initial scroll.
                    if (clsCalendar.Date <= dtCurrentDay.Date && dtSDate.Date <= clsCalendar.Date)
                    {
                        nRemaindIndex++;
                    }
                    dtDateTimeValue = clsCalendar.Date;

                    // Today is taken from the device clock, not from the server's day.
                    if (dtDateTimeValue == DateTime.Today.Date)
                    {
                        clsCalendar.IsToday = true;
                    }
                    else
                    {
                        clsCalendar.IsToday = false;
                    }

                    if (clsCalendar.Date == dtCurrentDay.Date)
                    {
                        clsCalendar.IsSelectDay = true;
                    }
                    else
                    {
                        clsCalendar.IsSelectDay = false;
                    }

                    // Colour types: 2 for the selected day, 3 for today when not selected, 1 for
                    // the rest. Padding cells get 0.
                    if (clsCalendar.IsSelectDay)
                    {
                        clsCalendar.DayColorType = 2;
                    }
                    else if (clsCalendar.IsToday)
                    {
                        clsCalendar.DayColorType = 3;
                    }
                    else
                    {
                        clsCalendar.DayColorType = 1;
                    }
                }

                // Count is capped at the last index so the scroll cannot go past the list.
                if (nRemaindIndex > m_clsChargedMainAPIModel.Calendar.Count - 1)
                {
                    nRemaindIndex = m_clsChargedMainAPIModel.Calendar.Count - 1;
                }

                // When the day count is not a multiple of seven, trailing days are appended to the
                // model's list itself. Their number is seven minus the remainder plus one.
                // Example: 30 days leave remainder 2, so 6 cells are added and the list has 36.
                int nCalendarCount = m_clsChargedMainAPIModel.Calendar.Count;
                if (nCalendarCount % 7 != 0)
                {
                    DateTime dtLastDate = m_clsChargedMainAPIModel.Calendar[nCalendarCount - 1].Date;
                    // Padding days follow on from the last server day, one day apart.
                    for (int i = 0; i < ((7 - (nCalendarCount % 7)) + 1); i++)
                    {
                        dtLastDate = dtLastDate.AddDays(1);
                        weekTitle = string.Empty;

                        switch (dtLastDate.DayOfWeek)
                        {
                            case DayOfWeek.Sunday: weekTitle = AppResources.common_string_24; break;
                            case DayOfWeek.Monday: weekTitle = AppResources.common_string_25; break;
                            case DayOfWeek.Tuesday: weekTitle = AppResources.common_string_26; break;
                            case DayOfWeek.Wednesday: weekTitle = AppResources.common_string_27; break;
                            case DayOfWeek.Thursday: weekTitle = AppResources.common_string_28; break;
                            case DayOfWeek.Friday: weekTitle = AppResources.common_string_29; break;
                            case DayOfWeek.Saturday: weekTitle = AppResources.common_string_30; break;
                        }

                        // Padding cells have no missions, are never today or selected, use colour
                        // type 0 and all share index 999.
                        Calendar clsTempCalendar = new Calendar()
                        {
                            MissionSuccessCount = 0,
                            MissionSuccessCountString = "",
                            IsToday = false,
                            IsSelectDay = false,
                            Date = dtLastDate,
                            DateDay = dtLastDate.Day.ToString(),
                            WeekTitle = weekTitle,
                            DayColorType = 0,
                            Index = 999
                        };
                        m_clsChargedMainAPIModel.Calendar.Add(clsTempCalendar);
                    }
                }


                // The factory closes over this call's dCellWidth, so later calls keep the column
                // width from the first one.
                if (m_DataTemplateCalender == null)
                {
                    m_DataTemplateCalender = new Func<object>(() =>
                    {
                        Grid grid = new Grid();
                        grid.BackgroundColor = Color.Transparent;
                        // Row heights 12, 28 and 22 add up to 62, the height of the click button
                        // that spans all three rows.
                        grid.RowDefinitions.Add(new RowDefinition { Height = 12 });
                        grid.RowDefinitions.Add(new RowDefinition { Height = 28 });
                        grid.RowDefinitions.Add(new RowDefinition { Height = 22 });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = dCellWidth });
                        grid.RowSpacing = 2;
                        grid.ColumnSpacing = 0;


                        Label DayWeekLable = new Label();
                        DayWeekLable.HorizontalTextAlignment = TextAlignment.Center;
                        DayWeekLable.FontSize = 10;
                        DayWeekLable.FontAttributes = FontAttributes.None;
                        DayWeekLable.TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY7"];
                        DayWeekLable.SetBinding(Label.TextProperty, "WeekTitle");
                        Grid.SetRow(DayWeekLable, 0);


                        Button btnSelectdView = new Button();
                        btnSelectdView.BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                        btnSelectdView.WidthRequest = 28;
                        btnSelectdView.HeightRequest = 28;
                        btnSelectdView.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                        btnSelectdView.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                        btnSelectdView.CornerRadius = 14;
                        btnSelectdView.SetBinding(Button.IsVisibleProperty, "IsSelectDay");
                        Grid.SetRow(btnSelectdView, 1);

                        Label DayLabel = new Label();
                        DayLabel.VerticalTextAlignment = TextAlignment.Center;
                        DayLabel.HorizontalTextAlignment = TextAlignment.Center;
                        DayLabel.FontSize = 20;
                        DayLabel.FontAttributes = FontAttributes.None;
                        DayLabel.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay, new CalenderDayConverter()));
                        DayLabel.SetBinding(Label.TextProperty, "DateDay");
                        Grid.SetRow(DayLabel, 1);

                        // The transparent button is added after the day labels, so it sits above
                        // them and takes the tap for the whole cell.
                        Button btnClickView = new Button();
                        btnClickView.BackgroundColor = Color.Transparent;
                        btnClickView.WidthRequest = 28;
                        btnClickView.HeightRequest = 62;
                        btnClickView.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
                        btnClickView.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                        btnClickView.Clicked += BtnSelectedCalendarClickView_Clicked;


                        Grid.SetRow(btnClickView, 0);
                        // Spanning all three rows makes the whole cell tappable, except where the
                        // success badge is drawn above it.
                        Grid.SetRowSpan(btnClickView, 3);


                        // Badge and count label are shown only when the visibility converter
                        // accepts MissionSuccessCount.
                        Button btnMissionView = new Button();
                        btnMissionView.BackgroundColor = Color.FromRgb(115, 232, 168);
                        btnMissionView.WidthRequest = 35;
                        btnMissionView.HeightRequest = 16;
                        btnMissionView.VerticalOptions = Xamarin.Forms.LayoutOptions.End;
                        btnMissionView.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                        btnMissionView.CornerRadius = 8;
                        btnMissionView.SetBinding(Button.IsVisibleProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountIsVisibleConverter()));

                        Grid.SetRow(btnMissionView, 2);

                        Label MissionCountLabel = new Label();
                        MissionCountLabel.VerticalTextAlignment = TextAlignment.Center;
                        MissionCountLabel.HorizontalTextAlignment = TextAlignment.Center;
                        MissionCountLabel.VerticalOptions = LayoutOptions.End;
                        MissionCountLabel.HorizontalOptions = LayoutOptions.Center;
                        MissionCountLabel.FontSize = 12;
                        MissionCountLabel.WidthRequest = 26;
                        MissionCountLabel.HeightRequest = 16;
                        MissionCountLabel.FontAttributes = FontAttributes.None;
                        MissionCountLabel.TextColor = Color.White;

                        MissionCountLabel.SetBinding(Label.TextProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountTitleConverter()));
                        MissionCountLabel.SetBinding(Label.IsVisibleProperty, new Binding("MissionSuccessCount", BindingMode.OneWay, new MissionSuccessCountIsVisibleConverter()));

                        Grid.SetRow(MissionCountLabel, 2);


                        grid.Children.Add(DayWeekLable);
                        grid.Children.Add(btnSelectdView);
                        grid.Children.Add(DayLabel);

                        // Later children draw on top. The badge and its count come last so they
                        // stay visible over the click button.
                        grid.Children.Add(btnClickView);
                        grid.Children.Add(btnMissionView);//미션 성공 갯수
                        grid.Children.Add(MissionCountLabel);
                        return grid;

                    });

                    StackLayoutCalendarView.ItemTemplate = new DataTemplate(m_DataTemplateCalender);
                }

                // The model's list, including any padding, becomes the strip's source.
                StackLayoutCalendarView.IsAllData = true;
                StackLayoutCalendarView.ItemsSource = m_clsChargedMainAPIModel.Calendar;


                // Scroll offset is whole weeks times seven cells plus one cell, the same formula
                // the tap handler uses. Example: count 15 and cell width 50 give (14/7)=2, so x =
                // 700 + 50 = 750.
                int nWeekCount = ((nRemaindIndex - 1) / 7);
                double dAddWidth = 0.0;
                if (nRemaindIndex > 0)
                {
                    dAddWidth = dCellWidth;
                }
                // A zero week count, meaning a selected day within the first seven counted days,
                // leaves the scroll position unchanged. The jump is posted to the main thread
                // without animation.
                if (nWeekCount > 0 && dCellWidth > 0 && nRemaindIndex > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        scrollCalendarView.ScrollToAsync((nWeekCount * (dCellWidth * 7)) + dAddWidth, 0, false);
                    });
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Banner
        /// </summary>
        private void SetBannerView()
        {
            try
            {
                // Builds the banner list with one cell type and wires each cell's open and close
                // buttons.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // A missing banner list hides the whole banner area.
                if (m_clsChargedMainAPIModel.Banner == null)
                {
                    StackLayoutBannerView.IsVisible = false;
                    return;
                }


                // Template is created once; later reloads reuse it and only change the items.
                if (m_DataTemplateBanner == null)
                {
                    m_DataTemplateBanner = new Func<object>(() =>
                    {
                        InChallengeBannerListViewCell viewCell = new InChallengeBannerListViewCell();
                        viewCell.evtBannerButton_Clicked += GoBannerButton_Clicked;
                        viewCell.evtCloseBannerViewButton_Clicked += CloseBannerViewButton_Clicked;
                        return viewCell;
                    });

                    StackLayoutBannerView.ItemTemplate = new DataTemplate(m_DataTemplateBanner);
                }

                StackLayoutBannerView.IsAllData = true;
                StackLayoutBannerView.ItemsSource = m_clsChargedMainAPIModel.Banner;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// 일일미션
        /// </summary>
        private void SetDailyMissionView()
        {
            // Binds the daily card list, or leaves it unchanged when the model, its contents or
            // the list is missing.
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

                if (m_clsChargedMainAPIModel.Contents.DailyMissionList == null)
                {
                    return;
                }

                // Daily and weekly cells share one cell type and the same two tap handlers.
                if (m_DataTemplateDailyMission == null)
                {
                    m_DataTemplateDailyMission = new Func<object>(() =>
                    {
                        InChallengePremiumListViewCell viewCell = new InChallengePremiumListViewCell();
                        viewCell.evtContentButton_Clicked += InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        viewCell.evtRightButton_Clicked += InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        return viewCell;
                    });
                    StackLayoutDailyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateDailyMission);
                }
                StackLayoutDailyMissionList.IsAllData = true;
                StackLayoutDailyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.DailyMissionList;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// 주간미션
        /// </summary>
        private void SetWeeklyMissionView()
        {
            // Sets the weekly title and subtitle, then binds the weekly card list. A missing
            // model, contents or list leaves everything unchanged.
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

                // Week number replaces the #COUNT# marker in the localized title.
                lblWeeklyMissionTitle.Text = (AppResources.challenge_main_inchallenge_premium_4).Replace("#COUNT#", m_clsChargedMainAPIModel.Contents.WeekNum.ToString());
                // Subtitle margin is the title's measured width at size 16 within 10000, plus 29
                // on Android or 20 elsewhere. Example: width 120 gives 149 on Android and 140
                // elsewhere.
                double dLeftLength = TextUtils.GetTextSize(lblWeeklyMissionTitle.Text, 10000, 16);
                if (Device.RuntimePlatform == Device.Android)
                {
                    dLeftLength = dLeftLength + 29;
                }
                else
                {
                    dLeftLength = dLeftLength + 20;
                }
                lblWeeklyMissionSubTitle.Margin = new Thickness(dLeftLength, 0, 0, 0);

                // An empty week string keeps the subtitle text from the previous load.
                string weekString = m_clsChargedMainAPIModel.Contents.WeekString;
                if (!String.IsNullOrEmpty(weekString))
                {
                    lblWeeklyMissionSubTitle.Text = weekString;
                }

                // Weekly list template is built once, like the daily one.
                if (m_DataTemplateWeeklyMission == null)
                {
                    m_DataTemplateWeeklyMission = new Func<object>(() =>
                    {
                        InChallengePremiumListViewCell viewCell = new InChallengePremiumListViewCell();
                        viewCell.evtContentButton_Clicked += InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        viewCell.evtRightButton_Clicked += InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        return viewCell;
                    });
                    StackLayoutWeeklyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateWeeklyMission);
                }
                StackLayoutWeeklyMissionList.IsAllData = true;
                StackLayoutWeeklyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.WeeklyMissionList;

            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

            }
        }

        /// <summary>
        /// Shows the coupon row only when a coupon address exists, and shows the "new" marker after
        /// the title when the coupon is flagged.
        /// </summary>
        private void SetCouponInfoView()
        {
            try
            {
                if(m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if(m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    return;
                }

                // Line and row visibility are both set in one assignment. SetChallengeStartEndView
                // may hide them again afterwards.
                if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
                {
                    LineCouponInfo.IsVisible = GridCouponInfo.IsVisible = true;
                    double dLeftLength = 0.0;

                    // Marker offset is the title's measured width at size 14 within 400, plus 20.
                    // Example: width 80 gives 100. An empty title hides the marker.
                    if (m_clsChargedMainAPIModel.CouponInfo.IsNotification && !String.IsNullOrEmpty(lblCouponInfoTitle.Text))
                    {
                        dLeftLength = TextUtils.GetTextSize(lblCouponInfoTitle.Text, 400, 14);
                        dLeftLength = dLeftLength + 20;
                        imgvCouponInfoNew.Margin = new Thickness(dLeftLength, 0, 0, 0);
                        imgvCouponInfoNew.IsVisible = true;
                    }
                    else
                    {
                        imgvCouponInfoNew.IsVisible = false;
                    }
                }
                else
                {
                    LineCouponInfo.IsVisible = GridCouponInfo.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Binds the extra-info list and wires each cell's tap to the extra-info handler; a missing
        /// list leaves it unchanged.
        /// </summary>
        private void SetAdditionInfoView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList == null)
                {
                    return;
                }

                if (m_DataTemplateAdditionInfo == null)
                {
                    m_DataTemplateAdditionInfo = new Func<object>(() =>
                    {
                        InChallengeAdditionInfoListViewCell viewCell = new InChallengeAdditionInfoListViewCell();
                        viewCell.EvtAdditionInfoButton_Clicked += InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked;
                        return viewCell;
                    });
                    StackLayoutAdditionInfoList.ItemTemplate = new DataTemplate(m_DataTemplateAdditionInfo);
                }
                StackLayoutAdditionInfoList.IsAllData = true;
                StackLayoutAdditionInfoList.ItemsSource = m_clsChargedMainAPIModel.ChallengeAdditionInfoList;
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 시작 완료 부분
        /// </summary>
        private void SetChallengeStartEndView()
        {
            // Chooses between the normal layout and the start panel, then sizes the start image
            // and estimates the panel label's height. It has no exception handling, so errors go
            // to the caller.
            if (m_clsChargedMainAPIModel == null)
            {
                return;
            }

            // Only a null MainDashBoardImage gives the normal layout: mission sections and the
            // extra-info list are shown and the panel is hidden, with the coupon row only when it
            // has an address.
            if (m_clsChargedMainAPIModel.MainDashBoardImage == null)
            {
                //정상 버전인 경우
                GridDailyMissionTitle.IsVisible = true;
                StackLayoutDailyMissionList.IsVisible = true;
                GridWeeklyMissionTitle.IsVisible = true;
                StackLayoutWeeklyMissionList.IsVisible = true;
                if (m_clsChargedMainAPIModel.CouponInfo != null && !String.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
                {
                    LineCouponInfo.IsVisible = true;
                    GridCouponInfo.IsVisible = true;
                }
                StackLayoutAdditionInfoList.IsVisible = true;
                pnlStartView.IsVisible = false;
            }
            else
            {
                //챌린지 시작 전
                GridDailyMissionTitle.IsVisible = false;
                StackLayoutDailyMissionList.IsVisible = false;
                GridWeeklyMissionTitle.IsVisible = false;
                StackLayoutWeeklyMissionList.IsVisible = false;
                LineCouponInfo.IsVisible = false;
                GridCouponInfo.IsVisible = false;
                StackLayoutAdditionInfoList.IsVisible = true;
                pnlStartView.IsVisible = true;
            }


            // Start image is the display width minus 32, at half that height. Example: display 360
            // gives 328 by 164.
            double dDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
            double dDisplayHeight = (double)(0.5 * ((double)dDisplayWidth));
            imgvStartView.WidthRequest = dDisplayWidth;
            imgvStartView.HeightRequest = dDisplayHeight;

            imgvStartView.Source = m_clsChargedMainAPIModel.MainDashBoardImage;




            // With panel text, the label is shown and the image is resized to a 230:300
            // height-to-width ratio. Example: width 328 gives about 251.
            if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage))
            {
                lblStartView2.IsVisible = true;
                lblStartView2.Text = m_clsChargedMainAPIModel.MainDashBoardTextImage;

                dDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                dDisplayHeight = (double)((dDisplayWidth * 230) / 300);
                imgvStartView.WidthRequest = dDisplayWidth;
                imgvStartView.HeightRequest = dDisplayHeight;

                float displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                string strValue = m_clsChargedMainAPIModel.MainDashBoardTextImage;
                int nIndexCount = 1;
                if (!String.IsNullOrEmpty(strValue))
                {
                    String[] strValues = strValue.Split('\n');
                    if (strValues != null && strValues.Length > 0)
                    {
                        // The estimate starts at the number of newline-separated parts.
                        // Each part that wraps adds its extra lines on top.
                        nIndexCount = strValues.Length;
                        foreach (String strTempValue in strValues)
                        {
                            if (!String.IsNullOrEmpty(strTempValue))
                            {
                                // Example: display 360 leaves 296 per line; a part measuring 700
                                // gives 700/296 = 2, plus 1, making 3 lines. Two parts with one of
                                // them wrapping to 3 give 4 lines.
                                int nTotalLineCount = (int)(TextUtils.GetTextSize(strTempValue, 40000, 18) / (displayWidth - 64));
                                nTotalLineCount = nTotalLineCount + 1;
                                if (nTotalLineCount < 1)
                                {
                                    nTotalLineCount = 1;
                                }
                                if (nTotalLineCount > 1)
                                {
                                    nIndexCount = nIndexCount + (nTotalLineCount - 1);
                                }
                            }
                        }
                    }
                }
                lblStartView2.WidthRequest = dDisplayWidth;
                // Label height is 17 per estimated line. Example: 4 lines give 68.
                lblStartView2.HeightRequest = nIndexCount * 17;


                // Button code 2 and code 1 pick different captions. Other codes keep the caption
                // already on the button.
                if (m_clsChargedMainAPIModel.MainDashBoardButton == 2)
                {
                    btnStartView.Text = AppResources.challenge_main_inchallenge_premium_7;
                }
                else if (m_clsChargedMainAPIModel.MainDashBoardButton == 1)
                {
                    btnStartView.Text = AppResources.challenge_main_challengeinbody_4;
                }
            }
            else
            {
                lblStartView2.IsVisible = false;
                btnStartView.Text = AppResources.challenge_main_inchallenge_premium_6;
            }

            // The outer start grid is hidden in every case.
            GridStartView.IsVisible = false;
        }


        /// <summary>
        /// Packs a landing code and its data into the two-element array the host reads. Errors,
        /// including an unsubscribed event, are logged instead of thrown.
        /// </summary>
        private void goTimeLineLanding(String strLinkUrl, String strLinkData)
        {
            try
            {
                evtTimeLineLanding.Invoke(this, new String[] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }



        /// <summary>
        /// Runs on the thread pool from Task.Run. Loading is raised from there, and the page is
        /// then built on the main thread.
        /// </summary>
        private void DetailMissionListPageCreate()
        {
            try
            {
                SetIsLoading(true);
                // The landing model is read when the posted action runs, so it holds whatever was
                // last stored by then.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(this, m_challengeLandingModel.strMissionID, m_challengeLandingModel);
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void GoMissionDetailListPage(object sender, String strLinkData, ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // Any earlier detail page reference is dropped; it is not disposed here.
                if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage = null;
                }

                DateTime dtValue = dtCurrentDay;

                // Page gets the last tapped mission card, which may be null or from an earlier
                // tap, together with the landing model.
                m_MissionDetailListPage = new MissionDetailListPage(m_SelectedChargedMissionCardContextData, challengeLandingModel);
                m_MissionDetailListPage.EvtClose += View_EvtClose;
                m_MissionDetailListPage.EvtGoWelveTraData += M_MissionDetailListPage_EvtGoWelveTraData;
                // The page is initialised and loading is cleared before the host receives it.
                m_MissionDetailListPage.InitData();
                SetIsLoading(false);
                evtShowPage.Invoke(sender, m_MissionDetailListPage);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Forwards the certificate's data string to the host under a fixed report landing code.
        /// </summary>
        private void M_MissionDetailListPage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            goTimeLineLanding("HEALTHREPORT", e.WelveTraDateTimes);
        }

        //미션 인증서 룰
        void GoMissionCertificateRulePage()
        {
            // Builds the certificate rule page for the private mission category with mission code
            // 1 and hands it to the host; closing goes through View_EvtClose.
            if (m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage = null;
            }

            MissionDetailLandingData missionDetailLandingData = new MissionDetailLandingData()
            {
                MissionCategoryCode = ChargedMissionCategoryCode.PRIVATE,
                MissionCode = 1,
            };
            
            m_MissionCertificateRulePage = new MissionCertificateRulePage(2, missionDetailLandingData);
            m_MissionCertificateRulePage.evtClose += View_EvtClose;
            evtShowPage.Invoke(this, m_MissionCertificateRulePage);
        }


        #endregion



        #region Delegation method

        /// <summary>
        /// Raises the loading event only when someone is subscribed; exceptions from subscribers
        /// are logged.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                evtIsLoading?.Invoke(this, bStatus);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion


        #region 페이지 리로딩 처리 부분
        /// <summary>
        /// Releases child pages once. My-mission, goal and mission detail pages are disposed; the
        /// rest are only dropped. The host is not told through evtClose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before the cleanup, so an exception partway through still prevents a
            // second run.
            if (!disposedValue)
            {
                disposedValue = true;

                try
                {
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
                    
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }
                }
                catch(Exception ex)
                {
                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }
        /// <summary>
        /// Public entry that always disposes managed pages.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion        

        #region 카메라 촬영 관련 액션

        private async void SetCameraCapture()
        {
            bool checkimage = true;
            MediaFile takedfile = null;
            try
            {

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    evtMessageBox.Invoke("No Camera", ":( No camera available.", new string[] { "OK" });
                    return;
                }

                bool cameraPermission = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool albumPermission = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!(cameraPermission && albumPermission))
                {
                    await ShowPermissionPopup(cameraPermission, albumPermission);
                    return;
                }

                try
                {
                    checkimage = false;
                    takedfile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        SaveToAlbum = true,
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        SaveMetaData = false,
                        MaxWidthHeight = 800
                    });
                    SetIsLoading(true);
                }
                catch (Exception e)
                {
                }



                if (takedfile == null)
                    return;

                var byteImage = await BindImageAsync(takedfile, checkimage);
                Convert.ToBase64String(byteImage);

            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionCameraPage_EventCapturePhoto(object sender, byte[] e)
        { //IOS 카메라 이미지에서 사용
            try
            {

                var byteImage = e;
                var base64 = Convert.ToBase64String(byteImage);


                if (Device.RuntimePlatform != Device.Android)
                {
                    View_EvtClose(null, null);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
       
        /// <summary>
        /// Copies the whole media stream into a byte array, then disposes the media file.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            var stream = file.GetStream();
            byte[] byteImage = new byte[stream.Length];
            await stream.ReadAsync(byteImage, 0, (int)stream.Length);

            file.Dispose();

            return byteImage;
        }

        private byte[] ResizeImage(String strpath, byte[] imageData, bool checkimage)
        {
            float[] imagesize = DependencyService.Get<IImageResize>().GetImageSize(strpath);

            var DWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;

            float DHeight;
            float rateX = DWidth / imagesize[0];

            bool checkim = false;
            DHeight = imagesize[1] * rateX;
            if (checkimage)
                checkim = true;

            DHeight = imagesize[1] * rateX;

            return DependencyService.Get<IImageResize>().ResizeImage(imageData, DWidth, DHeight, checkim);

        }
        #endregion

        /// <summary>
        /// Shows one permission notice through evtMessageBox2. It picks the album text when only
        /// the album is off, the camera text when only the camera is off, and a combined text when
        /// both are off. It contains no await, so the returned task is already complete.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                String strErrorMessage = "";
                // Album text is chosen first; the camera check below may replace it.
                if (!bIsONAlbum)
                {
                    strErrorMessage = AppResources.common_string_16;
                }

                // A missing camera permission decides between the combined text and the
                // camera-only text.
                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strErrorMessage = AppResources.common_string_18;
                    }
                    else
                    {
                        strErrorMessage = AppResources.common_string_17;
                    }
                }
                // Chosen permission text fills the #PERMISSION_NAME# marker in both the title and
                // the message templates.
                String strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strErrorMessage);
                String strMessage = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strErrorMessage);


                // Buttons are passed in display order: the settings label first, then the confirm
                // label.
                evtMessageBox2.Invoke(this, strTitle, strMessage, new String[] { AppResources.common_string_13, AppResources.common_string_1 });
            }
        }

        /// <summary>
        /// Handles the permission prompt's answer. The platform decides which button index opens
        /// the app's settings page.
        /// </summary>
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            // On iOS index 0, the first button, opens settings. On other platforms only index -1
            // does.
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
