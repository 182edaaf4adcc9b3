/*
 * Shows an overseas challenge dashboard: it posts user and device fields to the GetMainData
 * endpoint, caches the JSON reply in an offline file, reads that file back when the request fails,
 * and binds the model to a gauge, grade image, ranking graph and two lists. The view builders all
 * read the shared m_clsOverseasMainAPIModel, so a fetch or a cached read must land first. The
 * lists sit in a backdrop panel drawn twice, as gridBackDrop and gridBackDropClone, and the layout
 * methods choose which copy shows. Navigation, page hosting, loading state and offline notices go
 * to the host through events.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Collections.Generic;
using RenvoVio.X.Challenge.UI.Info;
using PanCardView;
using SkiaSharp;
using System.Diagnostics;
using System.Threading;
using Plugin.Connectivity;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Overseas : ContentView
    {
        #region #외부변수
        /// <summary>
        /// Read by GetCheckOfflineView, which the click handlers call before doing anything. Inside
        /// this class the property is only ever set to true, when connectivity is missing, so once
        /// it flips every later click shows the offline message until some outside code sets it
        /// back to false.
        /// </summary>
        public bool IsOfflineMode { get; set; }

        //그레이드 컬러
        private readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        /// <summary>
        /// With COLOR_GRADE_1 above, these five colors are chosen by TotalColor values 1 to 5 in
        /// SetMyChangeStatusView to fill the line gauge; any other TotalColor leaves the gauge
        /// black.
        /// </summary>
        private readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        private readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        private readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        private readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);
        #endregion

        #region #이벤트 선언
        /// <summary>
        /// Navigation, page display, loading state and dialogs are handed to the host through these
        /// events rather than done here. Several of them (evtShowPage, evtClose, evtTimeLineLanding
        /// via goTimeLineLanding, EvtShowOfflineMessage) are invoked without a null check, so the
        /// host has to subscribe before those paths run; otherwise the call throws and the
        /// surrounding catch only logs it.
        /// </summary>
        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;
        public event EventHandler EvtShowChallengeInfoPage;
        public event EventHandler<string[]> evtTimeLineLanding;
        public event EventHandler<string[]> evtCameraActionSheet;
        public event EventHandler<string[]> EvtDeletePhotoActionSheet;
        public event EventHandler<string> evtGoOpenChatting_Clicked;
        public event EventHandler<string> evtGoQnA_Clicked;
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        public event EvtMessageBox evtMessageBox;
        public event EvtMessageBox2 evtMessageBox2;
        public event EvtMessageBox evtCheckMissionContinue;

        /// <summary>
        /// Raised only from SetIsLoading, which passes the flag straight through; the host turns
        /// its spinner on for true and off for false.
        /// </summary>
        public event EventHandler<bool> evtIsLoading;

        /// <summary>
        /// Every raise of this event in this class passes false: each catch block raises it, and so
        /// does the image-binding thread when it finishes.
        /// </summary>
        public event EventHandler<bool> EvtSetVisibleTabBlank;

        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;

        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<bool> EvtChangedProfile;
        /// <summary>
        /// Raised with true when a dashboard request or refresh starts and with false once the
        /// main-thread UI pass ends or the request fails, so the host's native loading screen
        /// brackets the whole fetch-and-bind cycle.
        /// </summary>
        public event EventHandler<bool> EvtNativeLoadingMainView;
        /// <summary>
        /// Raised with a null sender: true when the dashboard was filled from the offline cache or
        /// GetCheckOfflineView finds no connection, false after a live fetch succeeds or when
        /// neither network nor cache yields data.
        /// </summary>
        public event EventHandler<bool> EvtSetOfflineMode;
        public event EventHandler EvtShowOfflineMessage;

        /// <summary>
        /// Raised with an empty string just before each dashboard request is sent.
        /// </summary>
        public event EventHandler<string> EvtWeeksToday;
        /// <summary>
        /// Raised from SetMainDashboardAPIData when the model reports IsRequireAppUpdate, at the
        /// same time the update overlay is shown.
        /// </summary>
        public event EventHandler EvtAppUpdate;
        #endregion

        #region #내부 변수
        /// <summary>
        /// Seeded from the settings singleton in the constructor and brought back in line with the
        /// current ChallengeID each time OpenBackDropView runs.
        /// </summary>
        private string m_strChallengeID = "";
        /// <summary>
        /// Endpoint names are passed to Network.HttpRequestAPI together with one of the path
        /// constants below. The dashboard call pairs GetMainData with WelveTraChallengeV1, and the
        /// same pair joined by an underscore names the offline cache file, so changing either
        /// constant also orphans data cached under the old name.
        /// </summary>
        private const string URL_GET_DASHBOARD_DATA = "GetMainData";

        /// <summary>
        /// The banner path serves both the banner-close call and the content-click log; the
        /// ChargedChallenge path serves SetCommonLog.
        /// </summary>
        private const string URL_GET_BANNER_PATH = "banner";
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_GET_OVERSEASCHALLEGE_PATH = "WelveTraChallengeV1"; //해외챌린지 API 변경(23.10.08)

        private const string URL_SET_BANNER_CLOSE = "SetBannerClose";
        private const string URL_SET_COMMON_LOG = "SetCommonLog";
        private const string URL_SET_CONTENTBANNER_CLICK_LOG = "SetContentBannerClick";
        private const string URL_SET_CHARGEDMISSION_DELETE = "SetChargedMissionDelete";
        private const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        private const string TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";

        //백드랍 상단에 열기/닫기 버튼의 높이
        private const double BACKDROPVIEW_TOPBUTTON_HEIGHT = 28;

        private const double MARKETINGVIEW_IMAGE_WIDTH = 275;
        private const double MARKETINGVIEW_IMAGE_HEIGHT = 120;
        /// <summary>
        /// Each addition-info item adds this much to the backdrop height in
        /// SetBackDropVisibleViewSize: three items add 132.
        /// </summary>
        private const double ADDITIONINFOVIEW_ITEM_HEIGHT = 44;
        private const int BACKDROPVIEW_ADDITIONINFOVIEW_MAXCOUNT = 6;
        

        /// <summary>
        /// Grade images are embedded resources whose names are this prefix, a dot and one of the
        /// file names below, looked up in the assembly that holds ImageFileExtension.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";

        /// <summary>
        /// SetGradeImage picks one of these thirteen files by the exact TotalGrade string; the
        /// grade strings are matched case-sensitively, so a lower-case grade from the server falls
        /// to the "-" fallback.
        /// </summary>
        private const string IMAGE_GRADE_ALPHABET_AP = "imgGradeAlphabetAP.png";
        private const string IMAGE_GRADE_ALPHABET_A = "imgGradeAlphabetA.png";
        private const string IMAGE_GRADE_ALPHABET_AM = "imgGradeAlphabetAM.png";

        private const string IMAGE_GRADE_ALPHABET_BP = "imgGradeAlphabetBP.png";
        private const string IMAGE_GRADE_ALPHABET_B = "imgGradeAlphabetB.png";
        private const string IMAGE_GRADE_ALPHABET_BM = "imgGradeAlphabetBM.png";

        private const string IMAGE_GRADE_ALPHABET_CP = "imgGradeAlphabetCP.png";
        private const string IMAGE_GRADE_ALPHABET_C = "imgGradeAlphabetC.png";
        private const string IMAGE_GRADE_ALPHABET_CM = "imgGradeAlphabetCM.png";

        private const string IMAGE_GRADE_ALPHABET_DP = "imgGradeAlphabetDP.png";
        private const string IMAGE_GRADE_ALPHABET_D = "imgGradeAlphabetD.png";
        private const string IMAGE_GRADE_ALPHABET_DM = "imgGradeAlphabetDM.png";

        private const string IMAGE_GRADE_ALPHABET_F = "imgGradeAlphabetF.png";

        /// <summary>
        /// The dashboard model; null until a live fetch or a cached read succeeds. RefreshChallenge
        /// rebinds this instance without a network call when it is present, and ShowWelveTraPage
        /// writes two fields of its DashBoard in place.
        /// </summary>
        private OverseasMainAPIModel m_clsOverseasMainAPIModel = null;
        private ChallengeLandingModel m_challengeLandingModel = null;

        private DateTime dtToDay;
        private DateTime dtCurrentDay;

        private Func<object> m_DataTemplateCalender = null;
        private Func<object> m_DataTemplateDailyMission = null;
        private Func<object> m_DataTemplateWeeklyMission = null;

        /// <summary>
        /// Template factories are created once, on the first bind, and kept so later refreshes only
        /// swap ItemsSource instead of rebuilding the templates and re-wiring the cell click
        /// handlers.
        /// </summary>
        private Func<object> m_DataTemplateBanner = null;
        private Func<object> m_DataTemplateAdditionInfo = null;
        private Func<object> m_DataTemplateMarketingInfo = null;

        /// <summary>
        /// Sub-page references: View_EvtClose checks them in a fixed order and closes the first one
        /// that is set, one per close event.
        /// </summary>
        private ChargedMissionCard m_SelectedChargedMissionCardContextData = null;

        private ChallengeWelveTraPage m_ChallengeWelveTraPage = null;
        private MyMissionPage m_MyMissionPage = null;
        private MissionDetailListPage m_MissionDetailListPage = null;
        private MissionCameraPage m_MissionCameraPage = null;
        private MissionCertificateRulePage m_MissionCertificateRulePage = null;
        private CommonWebVewPageNew m_CommonWebVewPage = null;

        /// <summary>
        /// Both stopwatches start as null; the timing code around them runs only when they have
        /// been assigned, so with null values the fetch and bind paths skip timing entirely.
        /// </summary>
        private System.Diagnostics.Stopwatch m_swGetMainAPI = null;
        private System.Diagnostics.Stopwatch m_swSetMainUI = null;

        private bool m_bIsChangedDay = false;

        private Calendar m_MoveCalendar = null;

        //백드랍 상단에 열기/닫기 버튼의 높이
        private double m_bBACKDROPVIEW_DEFAULT_HEIGHT = 60;

        // 광고 영역의 높이
        private double m_dMarketingViewHeight = 0;

        //인 챌린지 공개 영역의 높이
        private double m_fBackdropViewHeight = 0;
        /// <summary>
        /// Whether the backdrop is expanded; BackDrop_Clicked flips it and the list-item handlers
        /// re-apply or clear it before acting.
        /// </summary>
        private bool m_bIsOpenBackDrop = false;
        private bool m_bIsReload = false;
        /// <summary>
        /// True when SetBackDropVisibleViewSize found enough room to keep the clone fixed at the
        /// bottom at full height; OpenBackDropView then keeps the full height even when closed, and
        /// the item click handlers keep the current open state instead of collapsing.
        /// </summary>
        private bool m_bIsFixedBackDropBottom = false;

        /// <summary>
        /// The graph currently in gridRankingGraph; replaced on every redraw and disposed in
        /// Dispose.
        /// </summary>
        private ClsRankingGraph1 m_rankingGraph = null;
        /// <summary>
        /// The banner whose close request is in flight; SetBannerViewClose reads it after the
        /// await, so if a second close is tapped before the first reply, the later banner is the
        /// one hidden.
        /// </summary>
        private Banner m_SelectedBanner = null;



        #region IDisposable Support
        /// <summary>
        /// Set at the start of Dispose(bool) so a second Dispose call does nothing.
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면
        #endregion

        #endregion


        #region #함수

        //▶ 초기화 Method (필요 데이터 셋팅)
        public InChallengeView_Overseas()
        {
            // InitializeComponent has to run first because every later line touches controls it
            // creates; the banner completion handler is attached here, once per instance, so it is
            // never doubled by refreshes.
            try
            {
                //화면구성
                InitializeComponent();

                //로딩화면 인디게이터 실행
                SetIsLoading(true);

                // The banner list reports completion through this event and the handler clears the
                // loading flag on the main thread.
                StackLayoutBannerView.evtComplete += StackLayoutBannerView_EvtComplete;

                m_strChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;

                //11.9 추가.
                if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    // Debug timing: when user debug logging is on and the settings singleton
                    // returns a non-empty timing string, it is printed and sent as an
                    // AccessTimeLog entry; errors from that logging are swallowed so they cannot
                    // abort construction.
                    string strSpeed = ClsInterfaceSettings.getInstance().CheckLastLocalTime("InChallengeView_Overseas");
                    if (string.IsNullOrEmpty(strSpeed) == false)
                    {
                        try
                        {
                            Console.WriteLine(strSpeed);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", strSpeed, "", "", "appdebug");
                        }
                        catch { }
                    }
                }

                ClsInterfaceSettings.getInstance().IsMainLoading = false;
            }
            catch (Exception ex)
            {
                // Any failure while building the view is logged and the host is told to drop its
                // blank tab cover rather than leaving it up.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//InChallengeView_Overseas

        //▶ 초기화 Method (필요 데이터 셋팅)
        public void InitData()
        {
            // Call after construction: it sizes the title grids, draws an empty ranking graph as a
            // placeholder and starts the first dashboard fetch, whose result binds the real data
            // asynchronously.
            try
            {
                // background thread 에서 문자열 길이 측정시 튕김 현상 발견 + DisplayWidth 곱의 경우 - 리터럴을 곱해서 해당 이슈 회피
                if (Device.RuntimePlatform == "Android" && ClsInterfaceSettings.getInstance().DisplayWidth <= 0f)
                {
                    TextUtils.GetTextSize("", 0, 0);
                }
                // The three title grids are stretched to the full display width reported by the
                // settings, e.g. 360 on a 360-wide display.
                GridMyChangeStatusTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridMyChangeRankingTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridNotGoal.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                SetEmptyRankingGraph();

                //챌린지 이벤트 정보 가져오기 & 챌린지 회원가입 유무 판단 메서스
                GetDashboardData(false);          
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//InitData

        //▶ 초기화 Method (챌린지 정보 갱신 후, 화면을 재구성)
        public void RefreshChallenge()
        {
            // Refresh path used by the host: with both IDs present it raises the loading events
            // and then either fetches (no model yet) or rebinds the model already held, which
            // redraws every section from the previous reply without a network round trip.
            try
            {
                // Without a CUID or ChallengeID there is nothing to show, so the loading
                // indicators are turned off and the method returns before any request.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    //챌린지 룸 처리 - 2023. 01. 09
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                    SetIsLoading(false);
                    return;
                }

                EvtNativeLoadingMainView?.Invoke(this, true);
                SetIsLoading(true);


                // A null model means no earlier fetch or cache read succeeded, so a fresh request
                // is the only way to get data.
                if (m_clsOverseasMainAPIModel == null)
                {
                    GetDashboardData(false);
                }
                else {

                    SetMainDashboardAPIData();
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

        }//RefreshChallenge
        
        /// <summary>
        /// Builds the form-encoded dashboard request and hands it to the async overload; the
        /// loading events are raised before the request so the host shows progress for the whole
        /// round trip.
        /// </summary>
        public void GetDashboardData(bool bIsReload = false)
        {
            try
            {
                m_bIsReload = bIsReload;

                // Same identity guard as RefreshChallenge, but this one also raises
                // EvtSetVisibleTabBlank(false) so the host removes its blank cover even though no
                // data will arrive.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    //챌린지 룸 처리 - 2023. 01. 09
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                    SetIsLoading(false);
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    return;
                }
                EvtNativeLoadingMainView?.Invoke(this, true);
                SetIsLoading(true);

                // Timing is restarted per request; with a null stopwatch this block is skipped.
                if(m_swGetMainAPI != null)
                {
                    m_swGetMainAPI.Reset();
                    m_swGetMainAPI.Start();
                }
                // Eight form fields: the identity pair, app and device details from the settings
                // singleton, and language and country codes from Settings. Empty strings are sent
                // as empty fields rather than omitted.
                var collection = new List<KeyValuePair<string, string>>();
                collection.Add(new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID));
                collection.Add(new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID));
                collection.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                collection.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                collection.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                collection.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));
                collection.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                collection.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));

                // Tells the host with an empty string before each fetch; the reply itself carries
                // no value for this event here.
                EvtWeeksToday?.Invoke(this, "");

                // The content is handed to an async void method that may still be sending after
                // this block ends, so it is not disposed here.
                var content = new FormUrlEncodedContent(collection);
                // FormUrlEncodedContent is an HttpContent, so this call binds to the async
                // overload below; it returns at the first await and this method finishes before
                // the reply arrives.
                GetDashboardData(content);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it and any exception must be caught here. On success
        /// the reply is cached and bound; on failure the cached copy is tried, and if that is
        /// missing or unreadable the network-error grid is shown and the model is left as it was.
        /// </summary>
        public async void GetDashboardData(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_GET_DASHBOARD_DATA;
                // The fourth argument, 10000, is passed through to Network.HttpRequestAPI
                // unchanged.
                var response = await network.HttpRequestAPI(strURL, httpContent, URL_GET_OVERSEASCHALLEGE_PATH, 10000);

                if (response.IsSuccess)
                {
                    if (m_swGetMainAPI != null)
                    {
                        m_swGetMainAPI.Stop();
                        Console.WriteLine("WELVETRA Xamarin(Speed test-> API)  : " + m_swGetMainAPI.ElapsedMilliseconds.ToString()+"ms");
                    }

                    if (m_swSetMainUI != null)
                    {
                        m_swSetMainUI.Reset();
                        m_swSetMainUI.Start();
                    }

                    //챌린지 듀얼 처리 - 2022. 12. 27
                    string strJson = JsonConvert.SerializeObject(response.Data);

                    // The cache write is posted to the main thread and its errors are swallowed,
                    // so a failed write never blocks binding the live data.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            ClsCSVOfflineData.WriteFileOfflineData($"{ URL_GET_OVERSEASCHALLEGE_PATH }_{ URL_GET_DASHBOARD_DATA }", strJson);
                        }
                        catch
                        {

                        }
                    });

                    // Replaces the held model before binding; later sub-page launches and backdrop
                    // layout read this new instance.
                    m_clsOverseasMainAPIModel = (OverseasMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(OverseasMainAPIModel));

                    SetMainDashboardAPIData();

                    // A live reply means the host should leave offline mode.
                    EvtSetOfflineMode?.Invoke(null, false);
                }
                else
                {
                    // On a failed request the loading indicators are cleared first, then the cache
                    // is read on the main thread, where the fallback UI (binding or showing
                    // gridNetworkError) has to run.
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    EvtNativeLoadingMainView?.Invoke(this, false);

                    SetIsLoading(false);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // The cache key matches the one used on write, e.g.
                            // WelveTraChallengeV1_GetMainData; an empty or missing file goes to
                            // the network-error branch.
                            string strJson = ClsCSVOfflineData.ReadFileOfflineData($"{ URL_GET_OVERSEASCHALLEGE_PATH }_{ URL_GET_DASHBOARD_DATA }");

                            if (!string.IsNullOrEmpty(strJson))
                            {
                                m_clsOverseasMainAPIModel = (OverseasMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(OverseasMainAPIModel));

                                SetMainDashboardAPIData();

                                EvtSetOfflineMode?.Invoke(null, true);
                            }
                            else
                            {
                                // No network and no cache: the error grid is shown with its
                                // refresh button, and NetworkErrorRefresh_Clicked hides it again
                                // before retrying.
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
            catch (Exception ex)
            {
                // An exception anywhere in the request path clears both loading signals and
                // reports online mode, but does not show the error grid.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                EvtSetOfflineMode?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Returns true when the connectivity plugin reports no connection (and then also sets
        /// IsOfflineMode and raises EvtSetOfflineMode(true)); otherwise it returns the stored
        /// IsOfflineMode. If the plugin throws, it returns false, so the action proceeds as if
        /// online.
        /// </summary>
        private bool GetCheckOfflineView()
        {
            try
            {
                if(CrossConnectivity.Current.IsConnected == false)
                {
                    IsOfflineMode = true;
                    EvtSetOfflineMode?.Invoke(null, true);

                    return true;
                }

                return IsOfflineMode;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Wraps the base notification so an exception thrown by a binding or listener during a
        /// property change is logged instead of propagating out of the setter.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//OnPropertyChanged
        #endregion
        
        #region Event Method
        /// <summary>
        /// Decides whether the clone strip is needed while scrolling: it hides the clone once the
        /// original's top strip has scrolled into view. Example: gridBackDrop.Y 1200, view height
        /// 700, default strip 60 gives a threshold of 560; ScrollY 600 hides the clone, ScrollY 400
        /// shows it.
        /// </summary>
        private void ScrollMainView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // When the original is hidden the layout is in pinned mode, and the clone's
                // visibility set by SetBackDropVisibleViewSize is left alone.
                if (gridBackDrop.IsVisible == false)
                    return;

                if (ScrollMainView.ScrollY > gridBackDrop.Y - ScrollMainView.Height + m_bBACKDROPVIEW_DEFAULT_HEIGHT)
                {
                    if (gridBackDropClone.IsVisible == true)
                        gridBackDropClone.IsVisible = false;
                }
                else
                {
                    if (gridBackDropClone.IsVisible == false)
                    {
                        gridBackDropClone.IsVisible = true;

                        // When the clone reappears, its marketing strip is scrolled back to the
                        // start after the visibility change, and only if there is marketing
                        // content to scroll.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (scrollMarketingView != null && m_clsOverseasMainAPIModel != null && m_clsOverseasMainAPIModel.ChallengeContentList != null && m_clsOverseasMainAPIModel.ChallengeContentList.Count > 0)
                            {
                                scrollMarketingView.ScrollToAsync(0, 0, false);
                            }
                        });                        
                    }                        
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// The content size changes when lists fill or sections show and hide, which moves the
        /// backdrop, so the layout is recomputed each time.
        /// </summary>
        private void ScrollMainView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "ContentSize")
                {
                    SetBackDropVisibleViewSize();
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Recomputes the backdrop once the spacer above it has a positive Y; a Y of 0 or less is
        /// ignored, so no layout runs on that value.
        /// </summary>
        private void gridBackDropTopBlank_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Y")
                {
                    if (gridBackDrop != null && gridBackDropClone != null && gridBackDropTopBlank != null)
                    {
                        if (gridBackDropTopBlank.Y > 0)
                        {
                            SetBackDropVisibleViewSize();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Order matters: the offline check runs first, then the identity guard, then the null
        /// banner check. A landing code wins over a web URL, and the URL is opened only when "http"
        /// sits at index 0, so both http and https links pass and other schemes are ignored.
        /// </summary>
        private void GoBannerButton_Clicked(Object sender, Banner e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    // Invoked without a null check, so the host must subscribe to
                    // EvtShowOfflineMessage before banners are tapped.
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }
                    
                if (e == null)
                    return;
                
                if(string.IsNullOrEmpty(e.RendingCode) == false)
                {
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                }
                else if(string.IsNullOrEmpty(e.WebURL) == false && e.WebURL.IndexOf("http") == 0)
                {
                    try
                    {
                        // Failures to open the URI are swallowed; the tap then simply does
                        // nothing.
                        Device.OpenUri(new Uri(e.WebURL));
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//GoBannerButton_Clicked

        /// <summary>
        /// Records the tapped banner and posts its BannerIDX with UID and ChallengeID, with
        /// IsReload false; the loading flag stays on until SetBannerViewClose finishes.
        /// </summary>
        private void CloseBannerViewButton_Clicked(Object sender, Banner e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                    return;
                
                m_SelectedBanner = e;

                // The body is JSON text sent with UTF-8 and the media type exactly as written.
                var content = new StringContent(JsonConvert.SerializeObject(new { UID = ClsInterfaceSettings.getInstance().UID, ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, BannerIDX = e.BannerIDX, IsReload = false }), Encoding.UTF8, "Application/json");

                SetIsLoading(true);
                SetBannerViewClose(content);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//CloseBannerViewButton_Clicked

        /// <summary>
        /// Hides the recorded banner only when the server reply is non-null and successful; the
        /// loading flag is cleared whether the call succeeds, fails or throws.
        /// </summary>
        public async void SetBannerViewClose(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_BANNER_CLOSE;
                var response = await network.HttpRequestAPI(strURL, httpContent, URL_GET_BANNER_PATH);
                //챌린지 듀얼 처리 - 2022. 12. 27
                if (response != null && response.IsSuccess && m_SelectedBanner != null)
                {
                    // Hiding works through the banner's own IsVisibleContent property, which
                    // SetMainDashboardAPIData resets to true on each bind, so closed banners show
                    // again after a refresh.
                    m_SelectedBanner.IsVisibleContent = false;
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                SetIsLoading(false);
            }
        }
        
        /// <summary>
        /// The completion event is not assumed to arrive on the UI thread, so clearing the loading
        /// flag is posted to the main thread.
        /// </summary>
        private void StackLayoutBannerView_EvtComplete(object sender, EventArgs e)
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
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// All three entry buttons open the same ChallengeWelveTraPage and differ only in the index
        /// passed to its constructor: 0 here, 1 for the detail view and 2 for the ranking view.
        /// </summary>
        private void NotGoalButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }
                ShowWelveTraPage(0, null);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void DetailWelveTraView_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }
                ShowWelveTraPage(1, null);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void DetailWelveTraRankingView_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }
                ShowWelveTraPage(2, null);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Collapses the backdrop first (keeping the current state when pinned, closing it
        /// otherwise), then acts on the item's ViewCode, then logs the click with ContentsIDX. The
        /// log runs for every view code, so every branch ends with the loading flag on until
        /// SetSetContentBannerLog completes.
        /// </summary>
        private void InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked(object sender, ChallengeContent e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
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

                // ViewCode is an int cast to the enum; a value with no matching member does not
                // throw here and falls into the final else branch.
                ChallengeMarketingInfoCode nViewCode = (ChallengeMarketingInfoCode)e.ViewCode;

                //OUT LINK
                if (nViewCode == ChallengeMarketingInfoCode.OutLink)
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
                }//Web View
                else if (nViewCode == ChallengeMarketingInfoCode.WebView)
                {
                    // The loading flag is cleared before opening the web page, but the click log
                    // at the end sets it again until that log request returns.
                    SetIsLoading(false);

                    // The old page reference is dropped, not closed or disposed; only the newest
                    // web page is tracked for View_EvtClose.
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    // The page URL is WebViewUrl followed by a query of ChallengeID, display
                    // width, language and country, e.g.
                    // "?ChallengeID=C1&width=360&LanguageCode=en&CountryCode=US" appended to the
                    // given WebViewUrl.
                    CommonWebVewModel clsCommonWebVew = new CommonWebVewModel
                    {
                        UseCommonWebViewCallBack = true,
                        HeaderTitle = "",
                        WebViewCallBackName = "",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(clsCommonWebVew);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    // The sender passed up is the cell that raised the click, not this view.
                    evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (nViewCode == ChallengeMarketingInfoCode.Chall_TakePhoto)
                {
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

                var content = new StringContent(JsonConvert.SerializeObject(new { UID = ClsInterfaceSettings.getInstance().UID, ContentsIDX = e.ContentsIDX }), Encoding.UTF8, "Application/json");

                SetIsLoading(true);
                SetSetContentBannerLog(content);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the marketing handler with three differences: the web page gets the item
        /// title and the AdditionInfoCallBack callback, a take-photo item is logged through
        /// SetCommonLog with M_CUID set to AdditionInfo_ plus the landing code, and other codes are
        /// not logged at all.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked(object sender, ChallengeAdditionInfo e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage.Invoke(this, null);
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

                ChallengeAdditionInfoCode nViewCode = (ChallengeAdditionInfoCode)e.ViewCode;

                //OUT LINK
                if (nViewCode == ChallengeAdditionInfoCode.OutLink)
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
                }//Web View
                else if (nViewCode == ChallengeAdditionInfoCode.WebView)
                {
                    SetIsLoading(false);

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    CommonWebVewModel clsCommonWebVew = new CommonWebVewModel
                    {
                        HeaderTitle = e.Title,
                        WebViewCallBackName = "AdditionInfoCallBack",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID+ "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(clsCommonWebVew);
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    evtShowPage(sender, m_CommonWebVewPage);
                }
                else if (nViewCode == ChallengeAdditionInfoCode.Chall_TakePhoto)
                {
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);

                        // Only the take-photo branch with a non-empty landing code sends this log;
                        // an empty code skips both the landing and the log.
                        var content = new StringContent(JsonConvert.SerializeObject(new { UID = ClsInterfaceSettings.getInstance().UID, ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID, CUID = ClsInterfaceSettings.getInstance().CUID, M_CUID = "AdditionInfo_" + e.RendingCode }), Encoding.UTF8, "Application/json");
                        
                        SetIsLoading(true);
                        SetCommonLog(content);
                    }

                }
                else
                {
                    if (string.IsNullOrEmpty(e.RendingCode) == false)
                    {
                        goTimeLineLanding(e.RendingCode, e.RendingData);
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Sends a usage log to the ChargedChallenge path; a failed reply is only printed to the
        /// console and the user sees no error. Exceptions are logged and clear the loading flag.
        /// </summary>
        public async void SetCommonLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_COMMON_LOG;
                var response = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

                if (response == null)
                {
                    return;
                }
                else
                {
                    if (!response.IsSuccess)
                    {
                        Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + response.ErrorMsg);
                    }
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Sends the content click log to the banner path and clears the loading flag on every
        /// outcome: null reply, failure, success or exception.
        /// </summary>
        public async void SetSetContentBannerLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_CONTENTBANNER_CLICK_LOG;
                var response = await network.HttpRequestAPI(strURL, httpContent, URL_GET_BANNER_PATH);

                if (response == null)
                {
                    SetIsLoading(false);
                    return;
                }
                else
                {
                    if (!response.IsSuccess)
                    {
                        Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + response.ErrorMsg);
                    }
                }

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Hides the error grid and re-runs the full fetch; if the network and the cache both fail
        /// again, the async path shows the grid once more.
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
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the store page for this app: a market: scheme link on Android and an App Store web
        /// link on other platforms. A failure to open it is swallowed, so the button quietly does
        /// nothing.
        /// </summary>
        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    string link = "";

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string tempAppPackageName = "com.example.app";
                        link = $"market://details?id={tempAppPackageName}";
                    }
                    else
                    {

                        string tempAppStoreID = "YOUR_APP_STORE_ID"; 
                        link = $"https://itunes.apple.com/app/id/{tempAppStoreID}";
                    }

                    Device.OpenUri(new Uri(link));
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ (절취, 공개) 버튼 클릭 이벤트
        private void BackDrop_Clicked(object sender, EventArgs e)
        {
            // Toggles the backdrop only while the original is visible; in pinned mode the original
            // is hidden, so this tap does nothing and the panel stays at full height.
            try
            {
                if (gridBackDrop.IsVisible == false)
                    return;
                
                OpenBackDropView(!m_bIsOpenBackDrop);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//BackDrop_Clicked

        //▶ 백드랍 배경화면 클릭 이벤트
        private void BackDropBackground_Clicked(object sender, EventArgs e)
        {
            // Tapping the dimmed background behind an open backdrop closes it.
            try
            {
                OpenBackDropView(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//BackDropBackground_Clicked

        //▶ 광고 실제 콘텐츠 영역의 추가 버튼 클릭 이벤트
        private void AddMarketingView_Clicked(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//AddMarketingView_Clicked

        //▶ 하위 페이지로 부터 창이 닫혔을때 
        private void View_EvtClose(object sender, EventArgs e)
        {
            // Closes one sub-page per event, checking in this order: my mission, WelveTra, mission
            // detail list, certificate rule, web page. The first three are disposed before
            // evtClose hands them to the host; the last two are passed on without disposal. Each
            // reference is cleared afterwards so the next close reaches the next page.
            try
            {
                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage.Dispose();

                    evtClose(sender, m_MyMissionPage);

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

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion

        #region Method
        //▶ 데이터 셋팅
        private void SetSettings()
        {
            // Copies the server's NickName into the shared settings singleton, where code outside
            // this view reads it.
            try
            {
                if (m_clsOverseasMainAPIModel == null) return;

                //닉네임 인사이동
                ClsInterfaceSettings.getInstance().NickName = m_clsOverseasMainAPIModel.NickName;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//SetSettings
        
        /// <summary>
        /// Binds the held model: synchronously it shows the update overlay if needed, makes banners
        /// visible again and sets BindingContext; the section builders run in a main-thread block.
        /// BindingContext is assigned even when the model is null.
        /// </summary>
        public void SetMainDashboardAPIData()
        {
            try
            {
                if (m_clsOverseasMainAPIModel != null)
                {
                    if (m_clsOverseasMainAPIModel.IsRequireAppUpdate == true)
                    {
                        gridNotAppUpdate.IsVisible = true;
                        EvtAppUpdate?.Invoke(this, null);
                        if (string.IsNullOrEmpty(m_clsOverseasMainAPIModel.MainDashBoardImage) == false)
                        {
                            // The update image is the display width minus 32 wide and 0.6006 times
                            // that tall; e.g. DisplayWidth 360 gives 328 by about 197.
                            var nImageViewWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                            var bImageViewHeight = 0.600583076477050800 * nImageViewWidth;

                            imgvNotAppUpdateView.WidthRequest = nImageViewWidth;
                            imgvNotAppUpdateView.HeightRequest = bImageViewHeight;

                            try
                            {
                                Uri uri;
                                // A string that is not a valid relative or absolute URI leaves the
                                // previous image source in place, but the image is still made
                                // visible.
                                if (Uri.TryCreate(m_clsOverseasMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out uri))
                                {
                                    imgvNotAppUpdateView.Source = uri;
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

                    if (m_clsOverseasMainAPIModel.Banner != null)
                    {
                        // Every banner is marked visible on each bind, which undoes earlier closes
                        // held in this model's objects.
                        foreach (var banner in m_clsOverseasMainAPIModel.Banner)
                        {
                            if (banner != null)
                                banner.IsVisibleContent = true;
                        }
                    }
                    
                }
                BindingContext = m_clsOverseasMainAPIModel;

                

                // Section order matters: SetEndSettings runs after the lists are assigned because
                // it ends in SetBackDropVisibleViewSize, which reads list counts and control
                // positions to size the backdrop.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetSettings();

                    SetMyChangeStatusView();

                    SetMyChangeRankingView();

                    SetMarketingView();

                    SetAdditionInfoView();

                    SetEndSettings();

                    // Image binding runs on its own thread so the UI pass can finish first;
                    // SetBindingAsync waits on each image task in turn, so images are processed
                    // one at a time. EvtSetVisibleTabBlank(false) is raised from this background
                    // thread when it is done.
                    Thread AsyncImageBindingThread = new Thread(new ThreadStart(() =>
                    {
                        Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart()");
                        //1. 추가정보 AsyncImage Binding 작업 Task 처리
                        
                        SetBindingAsync();
                        
                        if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                        {
                            string strSpeed = ClsInterfaceSettings.getInstance().CheckLastLocalTime("Drawed MissionView");
                            if (string.IsNullOrEmpty(strSpeed) == false)
                            {
                                try
                                {
                                    Console.WriteLine(strSpeed);
                                    ServerLog.ServerWriteLog("AccessTimeLog", "", strSpeed, "", "", "appdebug");
                                }
                                catch { }
                            }
                        }

                        //11.9 추가.
                        if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                        {
                            string strSpeed = ClsInterfaceSettings.getInstance().CheckLastLocalTime("End");
                            if (string.IsNullOrEmpty(strSpeed) == false)
                            {
                                try
                                {
                                    Console.WriteLine(strSpeed);
                                    ServerLog.ServerWriteLog("AccessTimeLog", "", strSpeed, "", "", "appdebug");
                                }
                                catch { }
                            }
                        }

                        //2. UI Binding 작업완료시 네이티브 호출
                        Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart() 22222");
                        EvtSetVisibleTabBlank?.Invoke(this, false);
                        
                    }));
                    AsyncImageBindingThread.Start();


                    // The loading flag is cleared right after the image thread starts, so the
                    // spinner ends before the list images have arrived.
                    SetIsLoading(false); //Activity Indicator 종료 => 전체 View Binding 후, 종료

                    if (m_swSetMainUI != null)
                    {
                        Console.WriteLine("WELVETRA Xamarin(Speed test-> UI)  : " + m_swSetMainUI.ElapsedMilliseconds.ToString()+"ms");
                        m_swSetMainUI.Stop();
                    }

                    // Hides the network-error grid once there is a model to show, whether it came
                    // from the network or the cache.
                    if (m_clsOverseasMainAPIModel != null)
                    {
                        gridNetworkError.IsVisible = false;
                    }

                    EvtNativeLoadingMainView?.Invoke(this, false);
                });

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ 비동기 이미지 다운로드
        public void SetBindingAsync()
        {
            // For each of five lists, and for each child row in it, every binding model recorded
            // from that list's cell template is applied: the child, the view to set, the child's
            // BindingContext and the binding path go to CommonUtils.SetFindBindingImage. Example:
            // three addition-info rows with two image bindings each make six calls. Each call is
            // waited on before the next.
            try
            {
                if (StackLayoutAdditionInfoList != null && StackLayoutAdditionInfoList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutAdditionInfoList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutAdditionInfoList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutAdditionInfoList.Children[i], cellBindingModel.vThisView, StackLayoutAdditionInfoList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutAdditionInfoListClone != null && StackLayoutAdditionInfoListClone.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutAdditionInfoListClone.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutAdditionInfoListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutAdditionInfoListClone.Children[i], cellBindingModel.vThisView, StackLayoutAdditionInfoListClone.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutBannerView != null && StackLayoutBannerView.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutBannerView.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutBannerView.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutBannerView.Children[i], cellBindingModel.vThisView, StackLayoutBannerView.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutMarketingList != null && StackLayoutMarketingList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutMarketingList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutMarketingList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutMarketingList.Children[i], cellBindingModel.vThisView, StackLayoutMarketingList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutMarketingListClone != null && StackLayoutMarketingListClone.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutMarketingListClone.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutMarketingListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutMarketingListClone.Children[i], cellBindingModel.vThisView, StackLayoutMarketingListClone.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ My Challenge (인 챌린지) 뷰 셋팅)
        private void SetMyChangeStatusView()
        {
            // Needs the model, WelveTraChangeMainDashBoard and DashBoard; if any is null it
            // returns and leaves the section as it was. With a goal set it draws the gauge, grade
            // image and four sized labels; without one it shows the no-goal grid instead.
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                    return;

                if (m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard == null)
                    return;

                if (m_clsOverseasMainAPIModel.DashBoard == null)
                    return;

                //인 챌린지 정보 저장
                if (m_clsOverseasMainAPIModel.DashBoard.HasWelvetraGoal == true)
                {
                    GridNotGoal.IsVisible = false;

                    Color strFillGaugeColor = Color.Black;

                    switch (m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.TotalColor)
                    {
                        case 1:
                            strFillGaugeColor = COLOR_GRADE_1;
                            break;
                        case 2:
                            strFillGaugeColor = COLOR_GRADE_2;
                            break;
                        case 3:
                            strFillGaugeColor = COLOR_GRADE_3;
                            break;
                        case 4:
                            strFillGaugeColor = COLOR_GRADE_4;
                            break;
                        case 5:
                            strFillGaugeColor = COLOR_GRADE_5;
                            break;
                    }

                    // The gauge is the display width minus 152 wide, e.g. 208 on a 360-wide
                    // display; TotalChangeRatio is the fill value against the 100 passed first,
                    // and both dimensions are truncated to int.
                    gridWelveTraGradeGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 152;
                    ClsLineGauge clsLineGauge = new ClsLineGauge(100, m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.TotalChangeRatio, strFillGaugeColor, (int)gridWelveTraGradeGraph.WidthRequest, (int)gridWelveTraGradeGraph.HeightRequest);

                    // Clearing first keeps exactly one gauge in the grid across refreshes.
                    gridWelveTraGradeGraph.Children.Clear();
                    gridWelveTraGradeGraph.Children.Add(clsLineGauge);

                    SetGradeImage(m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.TotalGrade);

                    // Each label is widened to its measured text width plus 8, measured with a
                    // 1000 limit at the label's own font size; text measuring 52 wide gets a
                    // 60-wide label.
                    var textWidth = TextUtils.GetTextSize(m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.SMM_ChangeRatioText, 1000, lblSMM_ChangeRatioText.FontSize);
                    lblSMM_ChangeRatioText.WidthRequest = textWidth + 8;

                    textWidth = TextUtils.GetTextSize(m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.DiffSMMMent, 1000, lblDiffSMMMent.FontSize);
                    lblDiffSMMMent.WidthRequest = textWidth + 8;

                    textWidth = TextUtils.GetTextSize(m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.BFM_ChangeRatioText, 1000, lblBFM_ChangeRatioText.FontSize);
                    lblBFM_ChangeRatioText.WidthRequest = textWidth + 8;

                    textWidth = TextUtils.GetTextSize(m_clsOverseasMainAPIModel.WelveTraChangeMainDashBoard.DiffBFMMent, 1000, lblDiffBFMMent.FontSize);
                    lblDiffBFMMent.WidthRequest = textWidth + 8;
                }
                else
                {
                    GridNotGoal.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ 챌린지 랭킹 뷰 셋팅
        private void SetMyChangeRankingView()
        {
            // Builds the rank and total-count texts, draws either the ranking graph or a no-data
            // label, and sizes both labels to their text. With no model, or with missing ranking
            // or graph data, an empty graph is added; with no DashBoard or no goal it returns
            // without changes, and SetEndSettings hides the panel.
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }

                if (m_clsOverseasMainAPIModel.DashBoard == null)
                    return;

                if (m_clsOverseasMainAPIModel.DashBoard.HasWelvetraGoal == false)
                    return;

                if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking == null || m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }

                // Placeholders kept when the server sends a blank value or just "-".
                string strText = "- / ";
                string strTextTotal = "-";

                //챌린지 참여 인원수에 대한 유효성 체크
                if (string.IsNullOrEmpty(m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.Ranking) == false &&
                    m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.Ranking.Trim().Equals("-") == false)
                {
                    // The resource text's #COUNT# token is replaced by the rank string, e.g. a
                    // Ranking of 12 fills that token with 12.
                    strText = AppResources.challenge_main_inchallenge_overseas_5.Replace("#COUNT#", m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.Ranking);

                }

                // 챌린지 참여 총 인원
                if (string.IsNullOrEmpty(m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.ChallengeUserCount) == false &&
                    m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.ChallengeUserCount.Trim().Equals("-") == false)
                {
                    strTextTotal = AppResources.challenge_main_inchallenge_overseas_6.Replace("#TOTAL#", m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.ChallengeUserCount);

                }

                //챌린지 시작 24시간 째면, 차트 없는 화면처리 - 2023. 01. 09
                if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.IsFirstDay == true)
                {
                    //챌린지 부족 처리 - 2023. 01. 10
                    lbNoData.Text = AppResources.challenge_main_challengeinbodyranking_29;
                    lbNoData.IsVisible = true;
                    // The no-data label is set to the graph grid's current rendered height so it
                    // covers the graph area.
                    lbNoData.HeightRequest = gridRankingGraph.Height;
                    SetEmptyRankingGraph();
                }
                else
                {
                    lbNoData.IsVisible = false;
                    SetRankingGraph();
                }

                var textWidth = TextUtils.GetTextSize(strText, 1000, lblRanking.FontSize);
                lblRanking.WidthRequest = textWidth + 8;
                lblRanking.Text = strText;

                // 총 참가 인원 
                textWidth = TextUtils.GetTextSize(strTextTotal, 1000, lblRankingTotal.FontSize);
                lblRankingTotal.WidthRequest = textWidth + 8;
                lblRankingTotal.Text = strTextTotal;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void SetEmptyRankingGraph()
        {
            try
            {
                // A placeholder graph: rank index -1 and sixteen zero values, with the same labels
                // and 720 argument as the real graph.
                m_rankingGraph = new ClsRankingGraph1(-1, new float[16], AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2, false, 720);
                gridRankingGraph.Children.Add(m_rankingGraph);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Clears the graph grid and adds a new graph built from sixteen interval values and the
        /// user's rank index.
        /// </summary>
        private void SetRankingGraph()
        {
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }

                if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking == null || m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }

                gridRankingGraph.Children.Clear();

                float[] fGraphValues = new float[16];

                //16개의 데이터를 뽑아 IntervalValue에 담음 #랭킹 #그래프값
                for (int i = 0; i < 16; i++)
                {
                    // The values are used only when IntervalValue has exactly 16 entries; a list
                    // of 15 or 17 yields sixteen zeros, not a partial graph.
                    if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData.IntervalValue != null && m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData.IntervalValue.Count == 16)
                    {
                        fGraphValues[i] = (float)m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData.IntervalValue[i];
                    }
                    else
                    {
                        fGraphValues[i] = 0;
                    }
                }

                //현재 사용자 포인트 값
                int nMyRankingIndex = -1;
                if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData.MyRankingIndex != null)
                {
                    // MyRankingIndex is a string parsed with int.Parse; a non-numeric value
                    // throws, the catch logs it, and the grid stays empty because it was already
                    // cleared.
                    nMyRankingIndex = int.Parse(m_clsOverseasMainAPIModel.WelveTraChangeMainRanking.GraphData.MyRankingIndex);
                }

                //랭킹 차트 셋팅
                m_rankingGraph = new ClsRankingGraph1(nMyRankingIndex, fGraphValues, AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2, false, 720);

                gridRankingGraph.Children.Add(m_rankingGraph);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Binds the marketing content to the original and clone lists with one shared template.
        /// Each cell the factory builds wires its click handler and overwrites both lists'
        /// CellBindingModels with that cell's image bindings, which SetBindingAsync later walks. A
        /// null content list returns and leaves the previous items shown.
        /// </summary>
        private void SetMarketingView()
        {
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                    return;

                if (m_clsOverseasMainAPIModel.ChallengeContentList == null)
                    return;

                if (m_DataTemplateMarketingInfo == null)
                {
                    m_DataTemplateMarketingInfo = () =>
                    {
                        var contentPositionListView = new InChallengeMarketingListViewCell();
                        contentPositionListView.EvtMarketingInfoButton_Clicked += InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked;
                        StackLayoutMarketingList.CellBindingModels = contentPositionListView.GetUrlImage();
                        StackLayoutMarketingListClone.CellBindingModels = StackLayoutMarketingList.CellBindingModels;
                        return contentPositionListView;
                    };

                    StackLayoutMarketingList.ItemTemplate = new DataTemplate(m_DataTemplateMarketingInfo);
                    StackLayoutMarketingListClone.ItemTemplate = new DataTemplate(m_DataTemplateMarketingInfo);
                }

                StackLayoutMarketingList.ItemsSource = m_clsOverseasMainAPIModel.ChallengeContentList;
                StackLayoutMarketingList.Spacing = 8;// DefaultResource.cs -> iBase.COMMON_ITEM_MARGIN;
                StackLayoutMarketingList.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];

                StackLayoutMarketingListClone.ItemsSource = m_clsOverseasMainAPIModel.ChallengeContentList;
                StackLayoutMarketingListClone.Spacing = StackLayoutMarketingList.Spacing;// DefaultResource.cs -> iBase.COMMON_ITEM_MARGIN;
                StackLayoutMarketingListClone.BackgroundColor = StackLayoutMarketingList.BackgroundColor;
                
                // The top divider lines of both copies appear only when there is at least one
                // content item.
                LineBackDropTop.IsVisible = m_clsOverseasMainAPIModel.ChallengeContentList.Count > 0;
                LineBackDropTopClone.IsVisible = m_clsOverseasMainAPIModel.ChallengeContentList.Count > 0;

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ 소식 정보가 있을 경우, 셋팅하는 Event
        private void SetAdditionInfoView()
        {
            // Same pattern as the marketing lists: one lazily built template feeds both copies,
            // and each built cell re-records the image bindings for both lists. A null list keeps
            // the previous items.
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                    return;

                if (m_clsOverseasMainAPIModel.ChallengeAdditionInfoList == null)
                    return;

                if (m_DataTemplateAdditionInfo == null)
                {
                    m_DataTemplateAdditionInfo = () =>
                    {
                        var contentPositionListView = new InChallengeAdditionInfoListViewCell();
                        contentPositionListView.EvtAdditionInfoButton_Clicked += InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked;
                        StackLayoutAdditionInfoList.CellBindingModels = contentPositionListView.GetUrlImage();
                        StackLayoutAdditionInfoListClone.CellBindingModels = StackLayoutAdditionInfoList.CellBindingModels;

                        return contentPositionListView;
                    };

                    StackLayoutAdditionInfoList.ItemTemplate = new DataTemplate(m_DataTemplateAdditionInfo);
                    StackLayoutAdditionInfoListClone.ItemTemplate = new DataTemplate(m_DataTemplateAdditionInfo);
                }

                StackLayoutAdditionInfoList.ItemsSource = m_clsOverseasMainAPIModel.ChallengeAdditionInfoList;
                StackLayoutAdditionInfoListClone.ItemsSource = m_clsOverseasMainAPIModel.ChallengeAdditionInfoList;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ MainView 뷰 셋팅 후, 
        private void SetEndSettings()
        {
            // The ranking title and panel are shown only when ranking data, the dashboard and a
            // goal are all present; then the backdrop is re-laid out so its size reflects the
            // sections just shown or hidden.
            try
            {
                if (m_clsOverseasMainAPIModel == null) return;

                if (m_clsOverseasMainAPIModel.WelveTraChangeMainRanking != null && 
                    m_clsOverseasMainAPIModel.DashBoard != null && 
                    m_clsOverseasMainAPIModel.DashBoard.HasWelvetraGoal)
                {
                    GridMyChangeRankingTitle.IsVisible = true;
                    gridRankingPanel.IsVisible = true;
                }
                else
                {
                    GridMyChangeRankingTitle.IsVisible = false;
                    gridRankingPanel.IsVisible = false;
                }

                SetBackDropVisibleViewSize();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void SetBannerView()
        {
            try
            {
                if (m_clsOverseasMainAPIModel == null)
                    return;

                if (m_clsOverseasMainAPIModel.Banner == null)
                {
                    StackLayoutBannerView.IsVisible = false;
                    return;
                }

                if (m_DataTemplateBanner == null)
                {
                    m_DataTemplateBanner = () =>
                    {
                        var challengeBannerViewCell = new InChallengeBannerListViewCell();
                        challengeBannerViewCell.evtBannerButton_Clicked += GoBannerButton_Clicked;
                        challengeBannerViewCell.evtCloseBannerViewButton_Clicked += CloseBannerViewButton_Clicked;
                        StackLayoutBannerView.CellBindingModels = challengeBannerViewCell.GetUrlImage();

                        return challengeBannerViewCell;
                    };

                    StackLayoutBannerView.ItemTemplate = new DataTemplate(m_DataTemplateBanner);
                }

                StackLayoutBannerView.ItemsSource = m_clsOverseasMainAPIModel.Banner;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }


        //▶ 절취선이 보이는 백드랍 원본/복제본 탑시시 뷰의 위치 및 크기
        private void SetBackDropVisibleViewSize()
        {
            // Computes the backdrop height as 28 for the top button, plus 44 per addition-info
            // item, plus a marketing height of 0.43636 times four fifths of (display width minus
            // 32). Example: width 360 and 3 items gives 28 + 132 + about 114.5, roughly 274.5. It
            // then picks pinned or floating layout.
            try
            {
                if (gridBackDrop != null && gridBackDropClone != null && m_clsOverseasMainAPIModel != null)
                {
                    //백드랍 하단 상세 정보 뷰의 높이
                    double dDetailHeight = BACKDROPVIEW_TOPBUTTON_HEIGHT;

                    //챌린지 질문 정보 뷰의 높이 
                    if (m_clsOverseasMainAPIModel.ChallengeAdditionInfoList != null && m_clsOverseasMainAPIModel.ChallengeAdditionInfoList.Count > 0)
                    {
                        dDetailHeight += ADDITIONINFOVIEW_ITEM_HEIGHT * m_clsOverseasMainAPIModel.ChallengeAdditionInfoList.Count;
                    }

                    if(m_clsOverseasMainAPIModel.ChallengeContentList != null && m_clsOverseasMainAPIModel.ChallengeContentList.Count > 0)
                    {
                        var tempWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - 32) * 4 / 5;
                        m_dMarketingViewHeight = 0.43636363636363634 * tempWidth;

                        dDetailHeight += m_dMarketingViewHeight;

                        LayoutMarketingView.IsVisible = true;
                        LayoutMarketingViewClone.IsVisible = true;
                    }
                    else
                    {
                        LayoutMarketingView.IsVisible = false;
                        LayoutMarketingViewClone.IsVisible = false;
                    }


                    m_fBackdropViewHeight = dDetailHeight;

                    //백드랍뷰 상단 위치 화면에서 밀림
                    if (gridBackDropTopBlank.Y + gridBackDropTopBlank.Height < ScrollMainView.Height - dDetailHeight)
                    {
                        gridBackDrop.IsVisible = false;

                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                        gridBackDropBackground.IsVisible = false;
                        // The blank spacer takes the panel height so content can scroll clear of
                        // the pinned clone.
                        gridBackDropBlank.HeightRequest = m_fBackdropViewHeight;
                        m_bIsFixedBackDropBottom = true;

                        gridBackDropClone.IsVisible = true;
                    }
                    else
                    {
                        gridBackDrop.IsVisible = true;

                        // In floating mode the height is capped at 28 plus the marketing height
                        // plus 286, so ten items (about 582.5 total with marketing) are cut to
                        // about 428.5.
                        if (m_fBackdropViewHeight > BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight + 286)
                            m_fBackdropViewHeight = BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight + 286;

                        gridBackDropBlank.HeightRequest = m_bBACKDROPVIEW_DEFAULT_HEIGHT;
                        m_bIsFixedBackDropBottom = false;

                        //마케팅 정보가 너무 하단에 있어서 원본 보이는 화면의 크기에 따라서 복제본 뷰가 아래에서 보여지기도 하고 위에서 보여지기도 하게 수정
                        //스크롤뷰의 스크롤 Y가 원본에서 백드랍 상단뷰의 y값에서 스크로뷰 높이보다 클 경우 복제본 뷰의 표시를 false
                        if (ScrollMainView.ScrollY > gridBackDrop.Y - ScrollMainView.Height + m_bBACKDROPVIEW_DEFAULT_HEIGHT)
                        {
                            if (gridBackDropClone.IsVisible == true)
                                gridBackDropClone.IsVisible = false;
                        }
                        else
                        {
                            if (gridBackDropClone.IsVisible == false)
                                gridBackDropClone.IsVisible = true;
                        }
                    }

                    // Every re-layout ends with the backdrop closed, which also scrolls its inner
                    // views back to the start.
                    OpenBackDropView(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //▶ 백드랍 뷰 눌렀을 때 오픈
        private void OpenBackDropView(bool bIsOpenBackDrop)
        {
            // Applies one of three looks to the clone: open (full height, down arrow, dim
            // background), closed while pinned (full height, bar icon) or closed while floating
            // (the 60-high strip with an up arrow spanning two rows). Closing also scrolls the
            // three inner scroll views back to the top.
            try
            {
                m_bIsOpenBackDrop = bIsOpenBackDrop;

                //백드랍뷰에 대한 높이가 0일경우 완전히 두개의 화면이 갱신되지 않은 상태이므로 해당 조건을 통과 시켜줌 그리고 전에 가지고 있던 챌린지 아이디와 틀릴경우 처리
                if (m_fBackdropViewHeight <= 0 || string.IsNullOrEmpty(m_strChallengeID) ||
                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) || m_strChallengeID.Equals(ClsInterfaceSettings.getInstance().ChallengeID) == false)
                {
                    // Whatever the condition's cause, its only effect here is to copy the current
                    // ChallengeID, so the stored ID follows the settings.
                    m_strChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
                }

                if (bIsOpenBackDrop)
                {
                    Grid.SetRowSpan(btnBackDropTopClone, 1);
                    imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Arrow_Down.png");
                    AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                    gridBackDropBackground.IsVisible = true;
                }
                else
                {
                    if (m_bIsFixedBackDropBottom == true)
                    {
                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Bar.png");
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                    }
                    else
                    {
                        Grid.SetRowSpan(btnBackDropTopClone, 2);
                        imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Arrow_Up.png");
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_bBACKDROPVIEW_DEFAULT_HEIGHT));
                    }

                    gridBackDropBackground.IsVisible = false;

                    //백드랍 싹다 업데이트됨
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        scrollBackDropView.ScrollToAsync(0, 0, false);
                        scrollMarketingView.ScrollToAsync(0, 0, false);
                        scrollMarketingViewClone.ScrollToAsync(0, 0, false);
                    });
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }//OpenBackDropView
        
        //▶ 각 콘텐츠 링크 동작하는 공통 메서드 (웹뷰 URL => Timeline, QA, Certification 화면등을 연결한다)
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            // Packs the landing code and its data into a two-element array and leaves the
            // navigation to the host; with no subscriber the call throws and is logged.
            try
            {
                evtTimeLineLanding(this, new string[] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion
        

        #region 각 하위 페이지 뷰
        //▶ 하위 페이지 fullScreen으로 보여주는 method
        public void ShowWelveTraPage(int nPageIndex, ChallengeLandingModel challengeLandingModel)
        {
            // Opens a fresh ChallengeWelveTraPage each time. An optional landing model's JSON is
            // parsed as a DashBoard, and only HasWelvetraGoal and RequireGoalUrl are copied into
            // the held dashboard; without a held model the parsed values are dropped. The page
            // gets the current DashBoard, or null when there is none.
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    EvtNativeLoadingMainView?.Invoke(this, false);

                    //챌린지 룸 처리 - 2023. 01. 09
                    Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : " + ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + ClsInterfaceSettings.getInstance().ChallengeID);
                    SetIsLoading(false);
                    return;
                }

                SetIsLoading(true);

                if (challengeLandingModel != null)
                {
                    if (!string.IsNullOrEmpty(challengeLandingModel.strData))
                    {
                        var model = (DashBoard)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(DashBoard));

                        if (m_clsOverseasMainAPIModel != null && m_clsOverseasMainAPIModel.DashBoard != null)
                        {
                            m_clsOverseasMainAPIModel.DashBoard.HasWelvetraGoal = model.HasWelvetraGoal;
                            m_clsOverseasMainAPIModel.DashBoard.RequireGoalUrl = model.RequireGoalUrl;
                        }

                    }
                }

                // Any earlier page reference is dropped without disposal, so the null check that
                // follows always builds a new page with fresh event wiring.
                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_ChallengeWelveTraPage == null)
                {
                    DashBoard dashBoard = null;
                    if (m_clsOverseasMainAPIModel != null && m_clsOverseasMainAPIModel.DashBoard != null)
                    {
                        dashBoard = m_clsOverseasMainAPIModel.DashBoard;
                    }

                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(nPageIndex, dashBoard);
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;

                    m_ChallengeWelveTraPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }

                //상세 목표 유무와 관계없이 item[0] 항목 호출(2023.1.25)
                m_ChallengeWelveTraPage.Page = 0;                

                evtShowPage(this, m_ChallengeWelveTraPage);


                // The callback returns false, so the timer fires once and clears the loading flag
                // two seconds after the page is handed over, whether or not the page has finished
                // loading.
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Forwards the page's take-photo array unchanged to evtTimeLineLanding, with the page as
        /// sender.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtTakePhoto(Object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// A completed goal changes the dashboard, so the whole dashboard is fetched again.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtCompleteGoal(Object sender, EventArgs e)
        {
            try
            {
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Relays the page's profile-changed flag to the host unchanged.
        /// </summary>
        private void M_MyMissionPage_EvtChangedProfile(Object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion


        #region 등급관련
        //▶ Grade image set
        private void SetGradeImage(string value)
        {
            // Shows the grade image for one of thirteen exact codes (AP, A, AM, BP, B, BM, CP, C,
            // CM, DP, D, DM, F), e.g. B loads the resource ending in imgGradeAlphabetB.png. Any
            // other value, including null, which a C# string switch sends to default, shows the
            // "-" label and clears the image.
            try
            {
                string pathToImageResource = PATH_IMAGE_RESOURCES;
                string imgName = "";

                // The score label is hidden before the switch so that only the default branch
                // brings it back.
                lblWelveTraScore.IsVisible = false;
                sfGaugeValueGridImage.IsVisible = true;
                switch (value)
                {
                    case "AP":

                        imgName = IMAGE_GRADE_ALPHABET_AP;
                        var source1 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source1;

                        break;

                    case "A":
                        imgName = IMAGE_GRADE_ALPHABET_A;
                        var source2 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source2;
                        break;

                    case "AM":
                        imgName = IMAGE_GRADE_ALPHABET_AM;
                        var source3 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source3;
                        break;

                    case "BP":
                        imgName = IMAGE_GRADE_ALPHABET_BP;
                        var source4 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source4;
                        break;

                    case "B":
                        imgName = IMAGE_GRADE_ALPHABET_B;
                        var source5 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source5;
                        break;

                    case "BM":
                        imgName = IMAGE_GRADE_ALPHABET_BM;
                        var source6 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source6;
                        break;

                    case "CP":
                        imgName = IMAGE_GRADE_ALPHABET_CP;
                        var source7 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source7;
                        break;

                    case "C":
                        imgName = IMAGE_GRADE_ALPHABET_C;
                        var source8 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source8;
                        break;

                    case "CM":
                        imgName = IMAGE_GRADE_ALPHABET_CM;
                        var source9 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source9;
                        break;

                    case "DP":
                        imgName = IMAGE_GRADE_ALPHABET_DP;
                        var source10 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source10;
                        break;

                    case "D":
                        imgName = IMAGE_GRADE_ALPHABET_D;
                        var source11 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source11;
                        break;

                    case "DM":
                        imgName = IMAGE_GRADE_ALPHABET_DM;
                        var source12 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source12;
                        break;

                    case "F":
                        imgName = IMAGE_GRADE_ALPHABET_F;
                        var source13 = ImageSource.FromResource(pathToImageResource + "." + imgName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = source13;
                        break;

                    default:
                        lblWelveTraScore.IsVisible = true;
                        lblWelveTraScore.Text = "-";
                        sfGaugeValueGridImage.Source = "";

                        break;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

            
        }
        #endregion


        #region #로딩바 관련
        /// <summary>
        /// A plain pass-through to evtIsLoading; calls are not counted, so a single false cancels
        /// any number of earlier true calls still waiting on their requests.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                if (evtIsLoading != null)
                {
                    evtIsLoading(this, bStatus);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion



        #region IDisposable Support
        /// <summary>
        /// Disposes the current ranking graph and WelveTra page and clears both references; the
        /// other sub-pages are not touched. The disposing argument does not change what runs, and
        /// errors are logged without raising EvtSetVisibleTabBlank.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                try
                {
                    if (m_rankingGraph != null)
                        m_rankingGraph.Dispose();
                    m_rankingGraph = null;

                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.Dispose();
                        m_ChallengeWelveTraPage = null;
                    }
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Public entry point; repeated calls are ignored because disposedValue is already set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }//InChallengeView_Overseas
}
