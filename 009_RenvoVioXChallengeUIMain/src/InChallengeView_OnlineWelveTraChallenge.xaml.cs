/*
 * Shows the main screen of an online challenge: a rotating advertising strip, a D-day or join
 * panel, an eight-week body photo contest, a change gauge with a grade image, and a ranking graph.
 * GetOnlineWelveTraChallengeInfo posts the user and challenge IDs, caches the reply JSON locally
 * and deserializes it into m_clsOnlineWelveTraChallengeMainAPIModel; when the request fails, JSON
 * cached by an earlier success is used instead and offline mode is reported.
 * SetMainDashboardAPIData then binds that model and, on the main thread, fills the ad strip,
 * status, display panels and vote popup in that order. Sub-pages are built here, but the host
 * shows and closes them through evtShowPage and evtClose. Loading, message boxes, native landings
 * and offline state are likewise signalled through events. Every method shares the one model
 * field, so a reply must have arrived before any handler that reads it without a null check.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Main.OnlineWelveTraChallenge;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Mission.Model;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using PanCardView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_OnlineWelveTraChallenge : ContentView
    {
        /// <summary>
        /// Outgoing signals to the hosting page. evtShowPage, evtClose, evtTimeLineLanding,
        /// evtMessageBox, evtMessageBox2 and EvtShowOfflineMessage are raised in some places
        /// without a null check. The host must therefore subscribe to them before those paths can
        /// run.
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

        /// <summary>
        /// evtMessageBox is called with a title, a message and the button labels. evtMessageBox2
        /// also takes this view as its first argument. MessageBox_Clicked is the public entry that
        /// reacts to a button index.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        public event EvtMessageBox2 evtMessageBox2;
        public event EvtMessageBox evtCheckMissionContinue;

        /// <summary>
        /// Raised only from SetIsLoading. No count of overlapping requests is kept, so the last
        /// true or false sent decides the host's loading state.
        /// </summary>
        public event EventHandler<bool> evtIsLoading;
        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<bool> EvtChangedProfile;

        /// <summary>
        /// Sent false on failure and exception paths, and true when RefreshChallenge starts a
        /// reload. It is separate from evtIsLoading, and both are often set together.
        /// </summary>
        public event EventHandler<bool> EvtNativeLoadingMainView;
        /// <summary>
        /// Raised with a null sender. True means data came from the local cache or the device has
        /// no connection. False follows a live reply, or a failure with nothing cached.
        /// </summary>
        public event EventHandler<bool> EvtSetOfflineMode;
        /// <summary>
        /// GetCheckOfflineView reads this when the device reports a connection. This class only
        /// ever sets it to true (on lost connectivity), so clearing it is left to the host through
        /// the public setter.
        /// </summary>
        public bool IsOfflineMode { get; set; }
        public event EventHandler EvtShowOfflineMessage;

        private const string CONTAINER_NAME_AD = "inbodychallenge-advertising";
        /// <summary>
        /// Container name that an image URL must contain between slashes for DownloadImageAsync to
        /// fetch it. SetBodyContestImage passes this one for the weekly body photos.
        /// </summary>
        private const string CONTAINER_NAME_BODY = "inbodychallenge-bodycontest-photo";

        /// <summary>
        /// Endpoint names passed to Network.HttpRequestAPI along with a path group. The main info
        /// call, the candidate apply call and the ad count call all use the OnlineWelveTraChallenge
        /// group.
        /// </summary>
        private const string URL_GET_ONLINE_WELVETRA_CHALLENGE_INFO = "GetOnlineWelveTraChallengeInfo";
        private const string URL_ONLINE_WELVETRA_CHALLENGE_PATH = "OnlineWelveTraChallenge";

        private const string URL_SET_BODY_CONTEST_APPLY = "SetBodyContestApply";
        private const string URL_GET_DASHBOARD_DATA = "GetMainData";
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_SET_BANNER_CLOSE = "SetBannerClose";
        private const string URL_SET_COMMON_LOG = "SetCommonLog";
        private const string URL_SET_CHARGEDMISSION_DELETE = "SetChargedMissionDelete";
        /// <summary>
        /// Android photo flow: the landing code goes first in the string array sent through
        /// evtTimeLineLanding. The take-photo code travels inside the JSON payload as strCode.
        /// </summary>
        private const string LANDING_CODE_ONINCHALL_TAKEPHOTO = "ONINCHALL_TAKEPHOTO";
        private const string TAKEPHOTO_CODE_ONINCHALL = "TAKEPHOTO_ONINCHALL";

        private const double BACKDROPVIEW_TOPBUTTON_HEIGHT = 28;
        private const double MARKETINGVIEW_IMAGE_WIDTH = 275;
        private const double MARKETINGVIEW_IMAGE_HEIGHT = 120;
        private const double ADDITIONINFOVIEW_ITEM_HEIGHT = 44;
        private const int BACKDROPVIEW_ADDITIONINFOVIEW_MAXCOUNT = 6;

        /// <summary>
        /// Ad cards keep a 375:160 shape. InitData scales the strip height from the display width;
        /// for example, 750 wide gives 160 / 375 * 750 = 320 high.
        /// </summary>
        private const double CARDVIEW_RATE_WIDTH = 375.0;
        private const double CARDVIEW_RATE_HEIGHT = 160;
        /// <summary>
        /// Embedded resource prefix. SetGradeImage joins it, with a dot, to one of the grade image
        /// file names below.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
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
        /// Gauge colours chosen by WelveTraChangeData.TotalColor values 1 to 5 in
        /// SetMyChangeStatusView. Any other value leaves the gauge black.
        /// </summary>
        private readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        private readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        private readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        private readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        private readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);

        /// <summary>
        /// The one decoded challenge reply, shared by all binding and click code. It is set from a
        /// live reply or the offline cache, and RefreshChallenge clears it before refetching.
        /// Several handlers read it without a null check and rely on a reply having been bound.
        /// </summary>
        private OnlineWelveTraChallengeMainAPIModel m_clsOnlineWelveTraChallengeMainAPIModel;
        private DateTime dtToDay;
        private DateTime dtCurrentDay;

        /// <summary>
        /// Sub-pages opened from this view. View_EvtClose closes only the first non-null one per
        /// close event, in a fixed order. Dispose releases them all.
        /// </summary>
        private ChallengeWelveTraPage m_ChallengeWelveTraPage;
        private MyMissionPage m_MyMissionPage;
        private MissionDetailListPage m_MissionDetailListPage;
        private BodyContestCameraMainPage m_BodyContestCameraMainPage;
        private BodyContestInfoPage m_BodyContestInfoPage;
        private BodyContestResultPage m_BodyContestResult;
        private BodyContestVotePage m_BodyContestVote;
        private OnlineWelveTraChallengeApply m_ApplyPage;
        private OnlineWelveTraChallengeAdvertisePage m_AdvertisePage;
        private OnlineWelveTraChallengeAdvertiseAllPage m_AdvertiseAllPage;
        private CommonWebVewPageNew m_CommonWebVewPage;

        private Stopwatch m_swGetMainAPI;
        private Stopwatch m_swSetMainUI;
        /// <summary>
        /// Current ranking graph control. SetRankingGraph and SetEmptyRankingGraph replace it each
        /// time they build a new graph.
        /// </summary>
        private ClsRankingGraph1 m_rankingGraph;

        /// <summary>
        /// Factory for ad cards. It is built on the first SetAdvertisingList call and then reused,
        /// so refreshes do not rebuild the DataTemplate.
        /// </summary>
        private Func<object> m_DataTemplate;

        /// <summary>
        /// State for the constructor's 3-second timer. The flag turns on once an ad list has been
        /// bound. m_nCardCurIndex is the card the timer last scrolled to, and m_nCardTotalCount is
        /// the ad count; while the count is 0 the timer scrolls nowhere.
        /// </summary>
        private bool m_bIsAutoScroll;
        private int m_nCardCurIndex;
        private int m_nCardTotalCount;
        /// <summary>
        /// Banner whose close request is in flight. SetBannerViewClose hides whichever banner this
        /// holds when the server accepts.
        /// </summary>
        private Banner m_SelectedBanner;

        #region Dispose 관련
        private bool disposedValue = false;
        #endregion

        /// <summary>
        /// m_bUploadingPhoto blocks re-entry into btnAddPhoto_Clicked. m_nSelectedWeek is the
        /// 1-based week chosen there and passed to the camera flow. m_bCandidateNotUpdate is raised
        /// around IsChecked changes made from code.
        /// </summary>
        private bool m_bUploadingPhoto;
        private int m_nSelectedWeek;
        private bool m_bCandidateNotUpdate;

        /// <summary>
        /// Builds the view and starts one repeating timer for the ad strip; no data is requested
        /// here, InitData does that. Loading is raised at once and stays up until a bind, an error
        /// path or another SetIsLoading(false) lowers it.
        /// </summary>
        public InChallengeView_OnlineWelveTraChallenge()
        {
            try
            {
                InitializeComponent();
                SetIsLoading(true);
                // When user debug logging is on, the time log reported for this key goes to the
                // console and to the server log. A failure while sending it is ignored, so
                // construction continues.
                if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    string strTaskLog = ClsInterfaceSettings.getInstance().CheckLastLocalTime("InChallengeView_Premium", false);
                    if (!string.IsNullOrEmpty(strTaskLog))
                    {
                        try
                        {
                            System.Console.WriteLine(strTaskLog);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", strTaskLog, "", "", "appdebug");
                        }
                        catch { }
                    }
                }
                m_bIsAutoScroll = false;
                // The card width is read once here and captured by the timer, so the scroll step
                // stays at this value even if DisplayWidth changes later.
                double dCardWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Returning true keeps this timer firing every 3 seconds, but it acts only while
                // m_bIsAutoScroll is set. With 3 ads the index goes 1, 2, then wraps to 0. The
                // scroll back to card 0 is not animated, so the wrap jumps rather than sliding
                // back across the cards.
                Device.StartTimer(TimeSpan.FromSeconds(3), () =>
                {

                    if (m_bIsAutoScroll)
                    {
                        m_nCardCurIndex++;
                        if (m_nCardTotalCount > 0)
                        {
                            if (m_nCardCurIndex >= m_nCardTotalCount)
                            {
                                m_nCardCurIndex = 0;
                            }
                            scrollAdView.ScrollToAsync(dCardWidth * m_nCardCurIndex, 0, (m_nCardCurIndex > 0 ? true : false));
                        }
                    }

                    return true;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        #region 데이타 초기화 
        /// <summary>
        /// Entry point for the first load. It sizes the ad strip to the display width, resets the
        /// card counters, sets the dates, and then starts the server request. Exceptions are logged
        /// and leave loading raised.
        /// </summary>
        public void InitData()
        {
            try
            {
                // On Android the stored display width can still be 0 or less. In that case a text
                // measurement call is made first, before the width is read for the strip below.
                if (Device.RuntimePlatform == Device.Android && ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                {
                    TextUtils.GetTextSize("", 0, 0);
                }

                #region Advertising
                gridAD.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                scrollAdView.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Keeps the 375:160 card ratio; for example, width 360 gives 160 / 375 * 360 =
                // 153.6 for the scroll view height.
                double dHeight = (CARDVIEW_RATE_HEIGHT / CARDVIEW_RATE_WIDTH) * scrollAdView.WidthRequest;
                scrollAdView.HeightRequest = dHeight;
                m_nCardCurIndex = 0;
                m_nCardTotalCount = 0;
                #endregion
                InitDate();
                GetOnlineWelveTraChallengeInfo();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Builds a form-encoded body with CUID and ChallengeID from the shared settings. It starts
        /// the request without awaiting it, so this method returns before any data is bound and
        /// cannot see request errors.
        /// </summary>
        public void GetOnlineWelveTraChallengeInfo()
        {
            SetIsLoading(true);
            System.Console.WriteLine("GetOnlineWelveTraChallengeInfo OnlineWelveTraChallengeID : " + ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID);
            System.Console.WriteLine("GetOnlineWelveTraChallengeInfo CUID : " + ClsInterfaceSettings.getInstance().CUID);

            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID)
            };

            HttpContent httpContent = new FormUrlEncodedContent(values);

            GetOnlineWelveTraChallengeInfoAsync(httpContent);
        }
        /// <summary>
        /// Loads and binds the model. On success the reply JSON is cached under a fixed key, then
        /// deserialized and bound; on failure the JSON cached under that same key is used instead.
        /// As an async void method, its errors never reach the caller and are only logged here.
        /// </summary>
        private async void GetOnlineWelveTraChallengeInfoAsync(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network net = new RenvoVio.X.Base.Network.Network();

                var strURL = URL_GET_ONLINE_WELVETRA_CHALLENGE_INFO;

                var responseCode = await net.HttpRequestAPI(strURL, httpContent, URL_ONLINE_WELVETRA_CHALLENGE_PATH);

                if (responseCode.IsSuccess)
                {
                    // responseCode.Data is re-serialized to text so the same string can be both
                    // written to the cache and deserialized into the typed model.
                    string strJson = JsonConvert.SerializeObject(responseCode.Data).ToString();
                    // The cache write is queued on the main thread and may run after the bind
                    // below. A failing write is swallowed and does not stop binding.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            ClsCSVOfflineData.WriteFileOfflineData("OnlineWelveTraChallenge_GetOnlineWelveTraChallengeInfo", strJson);
                        }
                        catch { }
                    });
                    System.Console.WriteLine("Xamarin GetOnlineWelveTraChallengeInfoAsync : " + strJson);
                    m_clsOnlineWelveTraChallengeMainAPIModel = (RenvoVio.X.Challenge.UI.Base.OnlineWelveTraChallengeMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(RenvoVio.X.Challenge.UI.Base.OnlineWelveTraChallengeMainAPIModel));
                    // Offline mode is reported as false even if binding throws, because the data
                    // came from a live reply.
                    try
                    {
                        SetMainDashboardAPIData();
                        EvtSetOfflineMode?.Invoke(null, false);
                    }
                    catch (Exception ex)
                    {
                        EvtSetOfflineMode?.Invoke(null, false);
                        ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                    }
                }
                else
                {
                    // Both loading indicators are lowered before the cache is read. The cache path
                    // rebinds through SetMainDashboardAPIData only when data exists.
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    SetIsLoading(false);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            string strJson = ClsCSVOfflineData.ReadFileOfflineData("OnlineWelveTraChallenge_GetOnlineWelveTraChallengeInfo");
                            // Cached JSON present: bind it and report offline mode true. Cached
                            // JSON absent or unreadable: show the network error panel, whose
                            // refresh button calls this request again.
                            if (!string.IsNullOrEmpty(strJson))
                            {
                                m_clsOnlineWelveTraChallengeMainAPIModel = (OnlineWelveTraChallengeMainAPIModel)JsonConvert.DeserializeObject(strJson, typeof(OnlineWelveTraChallengeMainAPIModel));
                                SetMainDashboardAPIData();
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
                            gridNetworkError.IsVisible = true;
                            EvtSetOfflineMode?.Invoke(null, false);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                EvtSetOfflineMode?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Returns true when actions that need the server should be blocked. With no connection it
        /// sets IsOfflineMode, reports offline and blocks. With a connection the stored flag
        /// decides, so a view bound from cache stays blocked until the host clears it. An exception
        /// answers false, which lets the action proceed.
        /// </summary>
        private bool GetCheckOfflineView()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    IsOfflineMode = true;
                    EvtSetOfflineMode?.Invoke(null, true);
                    return true;
                }
                return IsOfflineMode;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                return false;
            }
        }

        public void InitDate()
        {
            try
            {
                // Both dates become today's date at midnight local time.
                dtToDay = DateTime.Today;
                dtCurrentDay = DateTime.Today;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        #endregion

        /// <summary>
        /// Reloads the challenge. Without both CUID and challenge ID it lowers both loading states
        /// and stops. Otherwise it raises them and clears the model first.
        /// </summary>
        public void RefreshChallenge()
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID))
                {
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    System.Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : "
                        + ClsInterfaceSettings.getInstance().CUID
                        + ", OnlineWelveTraChallengeID : " + ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID
                        );
                    SetIsLoading(false);
                    return;
                }
                EvtNativeLoadingMainView?.Invoke(this, true);
                SetIsLoading(true);
                // Because the model is cleared first, the check below always takes the fetch
                // branch, and the old reply is not rebound while the new one is loading.
                m_clsOnlineWelveTraChallengeMainAPIModel = null;


                if (m_clsOnlineWelveTraChallengeMainAPIModel == null)
                {
                    GetOnlineWelveTraChallengeInfo();
                }
                else
                {
                    SetMainDashboardAPIData();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }

        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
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
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void PageView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        #region WelvetraChange

        /// <summary>
        /// Opens the change page at index 0 on an empty DashBoard; the landing model does not
        /// change which page opens. Any held page reference is replaced by a newly built and wired
        /// page, without calling Dispose or evtClose on the old one.
        /// </summary>
        public void ShowTotalWelveTraChangePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                SetIsLoading(true);
                DashBoard dashBoard = null;
                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    dashBoard = (DashBoard)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(DashBoard));
                }

                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_ChallengeWelveTraPage == null)
                {
                    DashBoard d = new DashBoard();
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(0, d);
                    // The page closes through View_EvtClose. Its photo requests and profile
                    // changes are forwarded to the host, and a completed goal triggers a full
                    // reload of the challenge reply.
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    m_ChallengeWelveTraPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }
                m_ChallengeWelveTraPage.Page = 0;
                evtShowPage(this, m_ChallengeWelveTraPage);
                // A one-shot 2-second timer lowers loading; returning false stops it after the
                // first run. The opened page does not lower it.
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Passes the page's photo request array to the host unchanged, keeping the page as sender.
        /// Nothing is sent when no handler is attached.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// A finished goal changes server-side data, so the whole challenge reply is fetched and
        /// rebound. An exception here lowers loading.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                GetOnlineWelveTraChallengeInfo();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                SetIsLoading(false);
            }
        }

        private void TotalWelveTraChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowTotalWelveTraChangePage(null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Shared by the change page. Forwards its profile-changed flag and the original sender to
        /// the host.
        /// </summary>
        private void M_MyMissionPage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion WelvetraChange

        #region 광고 및 스팟 공지 버튼 이벤트
        private void GoBannerButton_Clicked(object sender, Banner e)
        {
            try
            {
                // Without a user or challenge ID, only loading is lowered and nothing opens.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(e.RendingCode))
                {
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                }
                else
                {
                    if (!string.IsNullOrEmpty(e.WebURL) && e.WebURL.IndexOf("http") == 0)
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Asks the server to close one banner. The banner is stored first so the async reply can
        /// hide it. The JSON body carries UID rather than CUID, the challenge ID, the banner index
        /// and IsDelete false, and loading is raised before the request starts.
        /// </summary>
        private void CloseBannerViewButton_Clicked(object sender, Banner e)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }
                m_SelectedBanner = e;
                string strParamerter = JsonConvert.SerializeObject(new
                {
                    UID = ClsInterfaceSettings.getInstance().UID,
                    OnlineWelveTraChallengeID = ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID,
                    BannerIDX = e.BannerIDX,
                    IsDelete = false
                });
                HttpContent httpContent = new StringContent(strParamerter, Encoding.UTF8, "Application/json");
                SetIsLoading(true);
                SetBannerViewClose(httpContent);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Hides m_SelectedBanner only on success; loading is lowered either way. The banner hidden
        /// is whichever one the field holds when the reply arrives, so callers must set it before
        /// starting the request, as CloseBannerViewButton_Clicked does.
        /// </summary>
        public async void SetBannerViewClose(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network net = new RenvoVio.X.Base.Network.Network();
            string strURL = URL_SET_BANNER_CLOSE;
            var responseCode = await net.HttpRequestAPI(strURL, httpContent, "banner");

            if (responseCode.IsSuccess)
            {
                m_SelectedBanner.IsVisibleContent = false;
            }
            SetIsLoading(false);
        }

        /// <summary>
        /// Raised when the banner list finishes. Loading is lowered through the main thread so the
        /// host's handler runs there.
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion

        #region 미션 팝업 페이지 이벤트

        /// <summary>
        /// Same as the banner list: the mission list's completion lowers loading on the main
        /// thread.
        /// </summary>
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion

        #region 챌린지 인증 처리
        /// <summary>
        /// Starts the photo flow for m_nSelectedWeek, which callers set beforehand. Both album and
        /// camera permission are required; if either is missing, the permission prompt is shown and
        /// the flow stops. Android hands the whole flow to the native side, while other platforms
        /// open a BodyContestCameraMainPage here.
        /// </summary>
        private async void GoBodyContestCameraMainPage(string imageStatus = "")
        {
            try
            {
                // Loading is lowered first, since every branch below ends in a prompt, a landing
                // or a new page rather than a server call.
                SetIsLoading(false);

                var getAlbumPermissionStatus = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                var getCameraPermissionStatus = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!(getAlbumPermissionStatus && getCameraPermissionStatus))
                {
                    await ShowPermissionPopup(getAlbumPermissionStatus, getCameraPermissionStatus);
                    return;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    var nowTime = DateTime.Now;

                    // Payload for the native photo flow: the take-photo code, both IDs, the week's
                    // current image status (empty for a fresh photo), and the 1-based week.
                    string strJson = JsonConvert.SerializeObject(new
                    {
                        strCode = TAKEPHOTO_CODE_ONINCHALL,
                        OnlineWelveTraChallengeID = ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID,
                        CUID = ClsInterfaceSettings.getInstance().CUID,
                        ImageStatus = imageStatus,
                        Week= m_nSelectedWeek
                    });

                    evtTimeLineLanding(this, new string[] { LANDING_CODE_ONINCHALL_TAKEPHOTO, strJson });
                    return;
                }

                // Any previous camera page reference is replaced, not closed, before the new page
                // is built with the selected week and wired.
                if (m_BodyContestCameraMainPage != null)
                {
                    m_BodyContestCameraMainPage = null;
                }
                m_BodyContestCameraMainPage = new BodyContestCameraMainPage(m_nSelectedWeek);
                // The camera page closes through View_EvtClose, and a finished photo closes and
                // reloads. Certificate rule changes, photo requests and landing requests are
                // passed on to the host.
                m_BodyContestCameraMainPage.EventClose += View_EvtClose;
                m_BodyContestCameraMainPage.EventCompletePhoto += M_CameraMainPage_EventCompletePhoto;
                m_BodyContestCameraMainPage.EvtChangeIsNotViewMissionCertificateRule += M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule;
                m_BodyContestCameraMainPage.EvtTakePhoto += M_CameraMainPage_EvtTakePhoto;
                m_BodyContestCameraMainPage.EvtBroadCastLanding += M_CameraMainPage_EvtBroadCastLanding;
                evtShowPage(this, m_BodyContestCameraMainPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void M_CameraMainPage_EvtBroadCastLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(this, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void M_CameraMainPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(this, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        /// <summary>
        /// View_EvtClose is called with null arguments and closes the first held page in its order.
        /// That is the camera page unless a page earlier in the order is also held. The reply is
        /// then fetched again so the new photo status shows.
        /// </summary>
        private void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            View_EvtClose(null, null);
            GetOnlineWelveTraChallengeInfo();
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, MissionDetailModel missionDetailModel)
        {

        }

        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            try
            {
                var item = (MissionInfoModel)((Button)sender).BindingContext;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Posts a log entry under the ChargedChallenge path group. A failed reply only writes to
        /// the console. Loading drops after any non-null reply or an exception, but a null reply
        /// returns before that.
        /// </summary>
        public async void SetCommonLog(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network net = new RenvoVio.X.Base.Network.Network();
                var strURL = URL_SET_COMMON_LOG;
                var responseCode = await net.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                if (responseCode == null)
                {
                    return;
                }
                if (!responseCode.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetCommonLog : " + strURL + ", Error : " + responseCode.ErrorMsg);
                }
                SetIsLoading(false);


            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                SetIsLoading(false);
            }
        }
        #endregion 챌린지 인증 처리

        #region 버튼 이벤트
        /// <summary>
        /// Hides the error panel and retries the main request. A second failure with no cache shows
        /// the panel again.
        /// </summary>
        private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                gridNetworkError.IsVisible = false;
                GetOnlineWelveTraChallengeInfo();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Opens the app's store page: the Android market scheme with a package name, or a web
        /// store link with an app ID on other platforms. Any failure to build or open the URI is
        /// swallowed.
        /// </summary>
        private void AppUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    string url = "";
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string application_package_name = "com.example.app";
                        url = "market://details?id=" + application_package_name;
                    }
                    else
                    {
                        string iosApplicationId = "id000000000";
                        url = "https://itunes.apple.com/app/id/" + iosApplicationId;
                    }
                    Device.OpenUri(new Uri(url));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion 버튼 이벤트

        #region 액션 처리
        /// <summary>
        /// Closes one sub-page per call: the first non-null field in this chain goes to the host
        /// through evtClose and is then cleared. Two open pages therefore need two close events.
        /// The mission, change, mission-detail and apply pages are disposed before the hand-off;
        /// the others are only released. Loading is lowered at the end unless something throws.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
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
                else if (m_BodyContestCameraMainPage != null)
                {
                    this.evtClose(sender, m_BodyContestCameraMainPage);
                    m_BodyContestCameraMainPage = null;
                }
                else if (m_CommonWebVewPage != null)
                {
                    this.evtClose(sender, m_CommonWebVewPage);
                    m_CommonWebVewPage = null;
                }
                else if (m_BodyContestVote != null)
                {
                    this.evtClose(sender, m_BodyContestVote);
                    m_BodyContestVote = null;
                }
                else if (m_BodyContestResult != null)
                {
                    this.evtClose(sender, m_BodyContestResult);
                    m_BodyContestResult = null;
                }
                else if (m_ApplyPage != null)
                {
                    m_ApplyPage.Dispose();

                    this.evtClose(sender, m_ApplyPage);
                    m_ApplyPage = null;
                }
                else if (m_BodyContestInfoPage != null)
                {
                    this.evtClose(sender, m_BodyContestInfoPage);
                    m_BodyContestInfoPage = null;
                }
                else if (m_AdvertisePage != null)
                {
                    this.evtClose(sender, m_AdvertisePage);
                    m_AdvertisePage = null;
                }
                else if (m_AdvertiseAllPage != null)
                {
                    this.evtClose(sender, m_AdvertiseAllPage);
                    m_AdvertiseAllPage = null;
                }
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion 액션 처리

        #region 메인 데이타 화면 바인딩 
        /// <summary>
        /// Binds the stored model. BindingContext is set on the calling thread at once. The rest is
        /// queued on the main thread and reads the field when it runs, so a null there skips all UI
        /// work and leaves loading raised.
        /// </summary>
        public void SetMainDashboardAPIData(bool hasEndLoading = true)
        {
            try
            {
                this.BindingContext = m_clsOnlineWelveTraChallengeMainAPIModel;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (m_clsOnlineWelveTraChallengeMainAPIModel == null)
                    {
                        return;
                    }
                    // Order matters: SetDisplay runs after SetChallengeStatus, so its rule on
                    // D-day, not the JOIN status, decides the final visibility of layoutJoin.
                    SetAdvertisingList();
                    SetChallengeStatus();
                    SetDisplay();

                    // The vote page opens on every bind while IsVotePopup is set, including a
                    // rebind from the offline cache.
                    if (m_clsOnlineWelveTraChallengeMainAPIModel.IsVotePopup)
                    {
                        GoVotePopup();
                    }
                    SetIsLoading(false);
                });
            }
            catch (Exception ex)
            {
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        private void SetDisplay()
        {
            try
            {
                // A missing DDAY counts as 1, which shows the join panel. Above 0 (for example 3)
                // only the join panel shows. At 0 or below (for example 0 or -5) the challenge
                // panels and body contest show. A DDAY that cannot convert throws to the catch
                // below before any panel changes.
                int nDday = 1;
                if (m_clsOnlineWelveTraChallengeMainAPIModel.DDAY != null)
                {
                    nDday = Convert.ToInt32(m_clsOnlineWelveTraChallengeMainAPIModel.DDAY);
                    
                }
                // Console logging only. A conversion error here is swallowed so it cannot stop the
                // layout below.
                try
                {
                    System.Console.WriteLine("Xamarin : SetDisplay m_clsOnlineWelveTraChallengeMainAPIModel.DDAY : " + nDday);
                    System.Console.WriteLine("Xamarin : SetDisplay nDday : "+ nDday);
                    System.Console.WriteLine("Xamarin : SetDisplay m_clsOnlineWelveTraChallengeMainAPIModel.DDAY : " + Convert.ToInt64( m_clsOnlineWelveTraChallengeMainAPIModel.DDAY));
                }
                catch(Exception exCast)
                {

                }

                if (nDday > 0)
                {
                    this.layoutChallenge.IsVisible = false;
                    this.gridLine.IsVisible = false;
                    this.layoutJoin.IsVisible = true;
                    this.layoutBodyContest.IsVisible = false;
                }
                else
                {
                    this.layoutChallenge.IsVisible = true;
                    this.gridLine.IsVisible = true;
                    this.layoutJoin.IsVisible = false;
                    SetBodyContest();
                    // With a goal, the gauge and ranking panels are filled. Without one, only the
                    // no-goal panel shows, and its button opens the change page at index 0.
                    if (m_clsOnlineWelveTraChallengeMainAPIModel.HasWelvetraGoal)
                    {
                        gridNoGoalPanel.IsVisible = false;
                        gridChangePanel.IsVisible = true;
                        gridRankingPanel.IsVisible = true;
                        SetMyChangeStatusView();
                        SetMyChangeRankingView();
                    }
                    else
                    {
                        gridNoGoalPanel.IsVisible = true;
                        gridChangePanel.IsVisible = false;
                        gridRankingPanel.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Binds the ad strip. It sizes the overlay labels, sets the card template and source,
        /// shows the first card's D-day and counter, then starts image loading and auto-scroll. A
        /// null model or ad list returns before anything changes.
        /// </summary>
        private void SetAdvertisingList()
        {
            if (m_clsOnlineWelveTraChallengeMainAPIModel == null || m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList == null)
            {
                System.Console.WriteLine("m_clsOnlineWelveTraChallengeMainAPIModel null");
                return;
            }

            //D-Day 사이즈 계산
            double dWidth = 0;
            double dHeight = 0;

            // The badge size comes from measuring fixed sample text, not the real value: 'D-88' is
            // measured, then 18 is added to the width and 4 to the height. A three-digit day value
            // gets no extra room.
            lblAD_D_Day.Text = string.Empty;
            dWidth = TextUtils.GetTextSize("D-88", 100, lblAD_D_Day.FontSize);
            dHeight = TextUtils.GetTextSizeHeight("D-88", 100, lblAD_D_Day.FontSize);
            System.Console.WriteLine("WELVETRA Xamarin : SetAdvertisingList() dWidth = " + dWidth + ", dHeight = " + dHeight);
            btnAD_D_Day.WidthRequest = dWidth + 18;
            btnAD_D_Day.HeightRequest = dHeight + 4;
            lblAD_D_Day.WidthRequest = dWidth;
            lblAD_D_Day.HeightRequest = dHeight;

            // The view-all label and the page counter are sized the same way: from a fixed label
            // plus 10, and from '00 / 00' plus 15. This fits counts up to two digits.
            dWidth = TextUtils.GetTextSize("모두 보기", 100, lblViewAllAD.FontSize);
            lblViewAllAD.WidthRequest = dWidth + 10;

            dWidth = TextUtils.GetTextSize("00 / 00", 100, lblAD_Page.FontSize);
            lblAD_Page.WidthRequest = dWidth + 15;

            ObservableCollection<View> arrarView = new ObservableCollection<View>();

            // Built once. Each cell the template creates wires its info click to this view and
            // overwrites StackLayoutAdCardList.CellBindingModels with that cell's image bindings,
            // so the list keeps the set from the last cell created.
            if (m_DataTemplate == null)
            {
                m_DataTemplate = () =>
                {
                    var cell = new OnlineWelveTraChallenge_AdListViewCell();
                    cell.EvtAdInfoButton_Clicked += this.OnlineWelveTraChallenge_AdListViewCell_EvtAdInfoButton_Clicked;
                    StackLayoutAdCardList.CellBindingModels = cell.GetUrlImage();
                    return cell;
                };
                StackLayoutAdCardList.ItemTemplate = new DataTemplate(m_DataTemplate);
            }
            if (m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList != null)
            {
                // This count drives the wrap point of the constructor's auto-scroll timer.
                m_nCardTotalCount = m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count;
            }
            StackLayoutAdCardList.ItemsSource = m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList;

            gridAD.IsVisible = true;

            System.Console.WriteLine("WELVETRA Xamarin : SetAdvertisingList() carouselView.carouselView.Count = " + (arrarView.Count));
            // The badge and counter start from the first card; ScrollAdView_Scrolled updates them
            // later. With an empty list the badge text stays blank and the counter keeps its
            // previous text.
            if (m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count > 0)
            {
                if (!string.IsNullOrEmpty(m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList[0].WebURL))
                {
                    gridAD_D_Day.IsVisible = true;
                    lblAD_D_Day.Text = "D-" + m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList[0].DDay;
                }
                else
                {
                    gridAD_D_Day.IsVisible = false;
                }
                lblAD_Page.Text = "1 / " + m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count;
            }

            // Image binding runs on a new background thread so the one-at-a-time waits in
            // SetBindingAsync do not block the UI. Auto-scroll is switched on as soon as that
            // thread starts.
            Device.BeginInvokeOnMainThread(() =>
           {
               Thread t = new Thread(() =>
               {
                   Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart()");
                   SetBindingAsync();
               });
               t.Start();
               m_bIsAutoScroll = true;
           });
        }

        /// <summary>
        /// Updates the badge and counter from the scroll position. The card index is the offset
        /// divided by the display width, truncated: width 360 and ScrollX 750 give index 2, so the
        /// counter reads '3 / N'. The badge shows only for ads with a WebURL, and offsets past the
        /// last card are ignored.
        /// </summary>
        private void ScrollAdView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count > 0)
                {
                    int nCurIndex = (int)(e.ScrollX / ClsInterfaceSettings.getInstance().DisplayWidth);
                    if (nCurIndex < m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count)
                    {
                        if (!string.IsNullOrEmpty(m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList[nCurIndex].WebURL))
                        {
                            gridAD_D_Day.IsVisible = true;
                            lblAD_D_Day.Text = "D-" + m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList[nCurIndex].DDay;
                        }
                        else
                        {
                            gridAD_D_Day.IsVisible = false;
                        }
                        lblAD_Page.Text = (nCurIndex + 1).ToString() + " / " + m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void OnlineWelveTraChallenge_AdListViewCell_EvtAdInfoButton_Clicked(object sender, Advertising e)
        {
            try
            {
                // Blocked while offline; the host shows its offline message instead.
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                System.Console.WriteLine("WELVETRA Xamarin : OnlineWelveTraChallenge_AdListViewCell_EvtAdInfoButton_Clicked()");
                GoDetailAD(e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// For each card view and each binding description, a task fills the image and is waited on
        /// before the next starts, so images are set one at a time. The wait also keeps the
        /// captured loop variable i correct, because i cannot advance before the task has read
        /// Children[i].
        /// </summary>
        public void SetBindingAsync()
        {
            try
            {
                if (StackLayoutAdCardList != null && StackLayoutAdCardList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutAdCardList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutAdCardList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage
                            (
                                StackLayoutAdCardList.Children[i],
                                cellBindingModel.vThisView,
                                StackLayoutAdCardList.Children[i].BindingContext,
                                cellBindingModel.bindingPath
                            )).Wait();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Downloads an image into the local WelveTraCache folder. An empty URL, a URL without the
        /// container name between slashes, an empty download or any exception all give false. For
        /// example, a URL containing '/inbodychallenge-bodycontest-photo/' qualifies for the body
        /// container.
        /// </summary>
        private async Task<bool> DownloadImageAsync(string imageUrl, string strFileName, string strContainerName)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return false;
                }
                bool bFailImage = false;

                if (imageUrl.Contains("/" + strContainerName + "/"))
                {
                    var byteURLImageSource = await DownloadedImageModel.GetBlobOperation_Container(imageUrl, strFileName);

                    if (byteURLImageSource != null &&
                        byteURLImageSource.Length > 0)
                    {
                        // A file is cached under WelveTraCache only when the download returned
                        // bytes. True means the file can now be read back by name.
                        await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(byteURLImageSource, "WelveTraCache", strFileName);
                        bFailImage = true;
                        return bFailImage;
                    }
                    else
                    {
                        bFailImage = false;
                    }
                }

                return bFailImage;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the rank labels and graph. Missing ranking or graph data draws an empty graph and
        /// leaves the labels as they were. RankingData itself is read without a null check. The
        /// rank and participant count fill resource templates at #COUNT# and #TOTAL#; an empty
        /// value or '-' keeps the defaults '-' and ' / -'.
        /// </summary>
        private void SetMyChangeRankingView()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel == null || m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo == null
                    || m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }

                string strRankingOrder = "-";
                string strParticipation = " / -";
                if (!string.IsNullOrEmpty(m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.Ranking) && !m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.Ranking.Trim().Equals("-"))
                {
                    strRankingOrder = AppResources.challenge_main_inchallenge_overseas_5.Replace("#COUNT#", m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.Ranking);
                }
                if (!string.IsNullOrEmpty(m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.ChallengeUserCount) && !m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.ChallengeUserCount.Trim().Equals("-"))
                {
                    strParticipation = AppResources.challenge_main_inchallenge_overseas_6.Replace("#TOTAL#", m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.ChallengeUserCount);
                }
                // On the first day there is no ranking yet. A message label covers the graph area
                // at the grid's current height, and an empty graph is drawn.
                if (m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.RankingData.IsFirstDay)
                {
                    lbNoData.Text = AppResources.challenge_main_challengeinbodyranking_29;
                    lbNoData.IsVisible = true;
                    lbNoData.HeightRequest = gridRankingGraph.Height;
                    SetEmptyRankingGraph();
                }
                else
                {
                    lbNoData.IsVisible = false;
                    SetRankingGraph();
                }

                // Each label is widened to its measured text width, within a 1000-unit limit, plus
                // 15.
                double dWidth = 0;
                dWidth = TextUtils.GetTextSize(strRankingOrder, 1000, lblRanking.FontSize);
                lblRanking.WidthRequest = dWidth + 15;
                lblRanking.Text = strRankingOrder;

                dWidth = TextUtils.GetTextSize(strParticipation, 1000, lblRankingTotal.FontSize);
                lblRankingTotal.WidthRequest = dWidth + 15;
                lblRankingTotal.Text = strParticipation;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Rebuilds the ranking graph from the server's interval values. Missing model or graph
        /// data falls back to the empty graph.
        /// </summary>
        private void SetRankingGraph()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }
                if (m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo == null
                    || m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData == null)
                {
                    SetEmptyRankingGraph();
                    return;
                }
                gridRankingGraph.Children.Clear();

                // The graph always gets 16 buckets: the server values are used only when exactly
                // 16 arrive, otherwise every bucket is zero. For example, 15 values give an
                // all-zero graph.
                float[] aryIntervalValue = new float[16];
                for (int i = 0; i < 16; i++)
                {
                    if (m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData.IntervalValue != null && m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData.IntervalValue.Count == 16)
                    {
                        aryIntervalValue[i] = (float)m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData.IntervalValue[i];
                    }
                    else
                    {
                        aryIntervalValue[i] = 0f;
                    }
                }

                // -1 means no highlighted bucket. A non-null MyRankingIndex must parse as an
                // integer; otherwise the catch logs it and the grid stays empty after the clear
                // above.
                int iMyRankingIndex = -1;
                if (m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData.MyRankingIndex != null)
                {
                    iMyRankingIndex = int.Parse(m_clsOnlineWelveTraChallengeMainAPIModel.RankingInfo.GraphData.MyRankingIndex);
                }
                m_rankingGraph = new ClsRankingGraph1(iMyRankingIndex, aryIntervalValue, AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2, false, 720, "", "", "", "", "", "");
                m_rankingGraph.SetSelectedColor(Color.FromHex("#03a9f4"));
                gridRankingGraph.Children.Add(m_rankingGraph);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Draws the same graph control with 16 zero buckets and no highlighted bucket, using the
        /// same labels and size as SetRankingGraph.
        /// </summary>
        private void SetEmptyRankingGraph()
        {
            try
            {
                m_rankingGraph = new ClsRankingGraph1(-1, new float[16], AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2, false, 720, "", "", "", "", "", "");
                gridRankingGraph.Children.Add(m_rankingGraph);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Fills the eight week slots and the candidate checkbox. Each image is routed by its Week
        /// text, '1' to '8'; any other week text is skipped. BodyImageList is iterated without a
        /// null check, and nothing changes when BodyContestInfo is null.
        /// </summary>
        private void SetBodyContest()
        {
            if (m_clsOnlineWelveTraChallengeMainAPIModel != null
                && m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo != null)
            {
                foreach (BodyImage item in m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.BodyImageList)
                {
                    if (item.Week == "1")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek1, lblCancelWeek1, btnAddPhotoWeek1, lblPeriod1);
                    }
                    if (item.Week == "2")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek2, lblCancelWeek2, btnAddPhotoWeek2, lblPeriod2);
                    }
                    if (item.Week == "3")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek3, lblCancelWeek3, btnAddPhotoWeek3, lblPeriod3);
                    }
                    if (item.Week == "4")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek4, lblCancelWeek4, btnAddPhotoWeek4, lblPeriod4);
                    }
                    if (item.Week == "5")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek5, lblCancelWeek5, btnAddPhotoWeek5, lblPeriod5);
                    }
                    if (item.Week == "6")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek6, lblCancelWeek6, btnAddPhotoWeek6, lblPeriod6);
                    }
                    if (item.Week == "7")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek7, lblCancelWeek7, btnAddPhotoWeek7, lblPeriod7);
                    }
                    if (item.Week == "8")
                    {
                        SetBodyContestImage(item, ImgNoonBodyWeek8, lblCancelWeek8, btnAddPhotoWeek8, lblPeriod8);
                    }
                }

                // Candidate status sets the checkbox: empty or NONE shows it unchecked, APPLY
                // checked, and PASS or any other value hides it. IsChecked is changed between
                // raising and lowering m_bCandidateNotUpdate.
                if (string.IsNullOrEmpty(m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus) || m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus == "NONE")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_11;
                    chkCandidateStatus.ShowCheckBox = true;
                    m_bCandidateNotUpdate = true;
                    chkCandidateStatus.IsChecked = false;
                    m_bCandidateNotUpdate = false;
                }
                else if (m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus == "APPLY")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_12;
                    chkCandidateStatus.ShowCheckBox = true;
                    m_bCandidateNotUpdate = true;
                    chkCandidateStatus.IsChecked = true;
                    m_bCandidateNotUpdate = false;
                }
                else if (m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus == "PASS")
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_13;
                    chkCandidateStatus.ShowCheckBox = false;

                }
                else
                {
                    chkCandidateStatus.Text = AppResources.online_welvetra_challenge_14;
                    chkCandidateStatus.ShowCheckBox = false;
                }

                // START shows the explanation and END the result button. Any other status leaves
                // both as they were.
                if (m_clsOnlineWelveTraChallengeMainAPIModel.ChallengeStatus == "START")
                {
                    lblBodyContestExplain.IsVisible = true;
                    btnBodyContestResult.IsVisible = false;
                }
                else if (m_clsOnlineWelveTraChallengeMainAPIModel.ChallengeStatus == "END")
                {
                    lblBodyContestExplain.IsVisible = false;
                    btnBodyContestResult.IsVisible = true;
                }

                // The checkbox label width is the measured text width plus 20.
                double dWidth = 0;
                dWidth = TextUtils.GetTextSize(chkCandidateStatus.Text, 1000, chkCandidateStatus.FontSize);
                chkCandidateStatus.LabelWidth = dWidth + 20;

                gridCandidateStatus.IsVisible = true;
                layoutBodyContest.IsVisible = true;
            }
        }

        /// <summary>
        /// REGIST, DENY and APPROVAL load the uploaded photo when a URL is present, and only DENY
        /// shows the cancel label. OPEN shows the add icon, and any other status shows the lock
        /// icon.
        /// </summary>
        private void SetBodyContestImage(BodyImage item, Image imgNoonBodyWeek, Label lblCancelWeek, Button btnAddPhotoWeek, Label lblPeriod)
        {
            if (item.ImageStatus == "REGIST" || item.ImageStatus == "DENY" || item.ImageStatus == "APPROVAL")
            {
                if (!string.IsNullOrEmpty(item.ImageURL))
                {
                    SetUrlImage(imgNoonBodyWeek, item.ImageURL, CONTAINER_NAME_BODY);
                }
            }
            if (item.ImageStatus == "REGIST")
            {
                lblCancelWeek.IsVisible = false;
            }
            else if (item.ImageStatus == "DENY")
            {
                lblCancelWeek.IsVisible = true;
            }
            else if (item.ImageStatus == "APPROVAL")
            {
                lblCancelWeek.IsVisible = false;
            }
            else if (item.ImageStatus == "OPEN")
            {
                imgNoonBodyWeek.Source = ImageResources.ImageResourceSource("online_welvetra_challenge_add.png");
                lblCancelWeek.IsVisible = false;
            }
            else
            {
                imgNoonBodyWeek.Source = ImageResources.ImageResourceSource("online_welvetra_challenge_lock.png");
                lblCancelWeek.IsVisible = false;
            }
            // In a .NET custom format, '/' prints the culture's date separator, so a culture using
            // '-' would give '03-05'. The replacement below turns that into '03/05', with the week
            // number and a fixed suffix in front. A date that Convert.ToDateTime cannot parse
            // throws out of this method.
            DateTime dtStartDate = Convert.ToDateTime(item.StartDate);
            DateTime dtEndDate = Convert.ToDateTime(item.EndDate);
            lblPeriod.Text = item.Week + "주차" + " (" + dtStartDate.ToString("MM/dd") + "~" + dtEndDate.ToString("MM/dd") + ")";
            lblPeriod.Text = lblPeriod.Text.Replace("-", "/");
        }

        private async void SetUrlImage (Image imgNoonBodyWeek, string imageURL, string containerName)
        {
            System.Console.WriteLine("SetUrlImage");
            try
            {
                string strResImageUrl = imageURL;
                string[] aryImageFile = strResImageUrl.Split('/');
                string strFileName = string.Empty;
                if (aryImageFile != null && aryImageFile.Length > 0)
                {
                    strFileName = aryImageFile[aryImageFile.Length - 1];

                    if (await DownloadImageAsync(strResImageUrl, strFileName, containerName))
                    {
                        byte[] imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                        System.Console.WriteLine("Xamarin image Binding before" + imageURL);
                        if (imageBytes != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The stream factory opens a new MemoryStream over the same bytes
                                // on every call, so the source can be loaded more than once.
                                var stereamSource = new StreamImageSource
                                {
                                    Stream = (token) =>
                                    {
                                        return Task.FromResult((Stream)(new MemoryStream(imageBytes)));
                                    }
                                };
                                imgNoonBodyWeek.Source = stereamSource;
                                System.Console.WriteLine("Xamarin image Binding after" + imageURL);
                            });
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                System.Console.WriteLine("Xamarin image Binding ex" + ex.ToString());
            }

        }

        /// <summary>
        /// 'ddd' prints the abbreviated day name of the current culture. The D-day label is 'D-'
        /// followed by DDAY as sent, so 5 gives 'D-5'. The layoutJoin value set here is overridden
        /// by SetDisplay, which runs next.
        /// </summary>
        private void SetChallengeStatus()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel != null)
                {
                    DateTime dtStartDate = Convert.ToDateTime(m_clsOnlineWelveTraChallengeMainAPIModel.ChallengeStartDate);
                    lblChallengeStartDate.Text = dtStartDate.ToString("yyyy.MM.dd (ddd)");
                    lblDDay.Text = "D-" + m_clsOnlineWelveTraChallengeMainAPIModel.DDAY;

                    if (m_clsOnlineWelveTraChallengeMainAPIModel != null)
                    {
                        switch (m_clsOnlineWelveTraChallengeMainAPIModel.ChallengeStatus)
                        {
                            case "JOIN":
                                layoutJoin.IsVisible = true;
                                break;
                            default:
                                layoutJoin.IsVisible = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Draws the overall change gauge and grade, and sizes the muscle and fat change texts. It
        /// does nothing when the model or WelveTraChangeData is missing.
        /// </summary>
        private void SetMyChangeStatusView()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel == null)
                {
                    return;
                }
                if (m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData == null)
                {
                    return;
                }
                Color colorGradePoint = Color.Black;
                switch (m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.TotalColor)
                {
                    case 1:
                        colorGradePoint = COLOR_GRADE_1;
                        break;
                    case 2:
                        colorGradePoint = COLOR_GRADE_2;
                        break;
                    case 3:
                        colorGradePoint = COLOR_GRADE_3;
                        break;
                    case 4:
                        colorGradePoint = COLOR_GRADE_4;
                        break;
                    case 5:
                        colorGradePoint = COLOR_GRADE_5;
                        break;
                }
                //라인 그래프
                gridWelveTraGradeGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 152;
                // The gauge spans the display width minus 152 (360 gives 208) at the grid's
                // requested height. TotalChangeRatio is drawn on a scale of 100. The grid is
                // cleared before the new gauge is added.
                ClsLineGauge lineGauge = new ClsLineGauge(100
                    , m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.TotalChangeRatio
                    , colorGradePoint
                    , (int)gridWelveTraGradeGraph.WidthRequest
                    , (int)gridWelveTraGradeGraph.HeightRequest
                    );
                gridWelveTraGradeGraph.Children.Clear();
                gridWelveTraGradeGraph.Children.Add(lineGauge);
                SetGradeImage(m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.TotalGrade);

                // Each change text label is sized to its measured text plus 12.
                double dWidth = 0;
                dWidth = TextUtils.GetTextSize(m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.SMM_ChangeRatioText, 1000, lblSMM_ChangeRatioText.FontSize);
                lblSMM_ChangeRatioText.WidthRequest = dWidth + 12;
                dWidth = TextUtils.GetTextSize(m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.DiffSMMMent, 1000, lblDiffSMMMent.FontSize);
                lblDiffSMMMent.WidthRequest = dWidth + 12;

                dWidth = TextUtils.GetTextSize(m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.BFM_ChangeRatioText, 1000, lblBFM_ChangeRatioText.FontSize);
                lblBFM_ChangeRatioText.WidthRequest = dWidth + 12;
                dWidth = TextUtils.GetTextSize(m_clsOnlineWelveTraChallengeMainAPIModel.WelveTraChangeData.DiffBFMMent, 1000, lblDiffBFMMent.FontSize);
                lblDiffBFMMent.WidthRequest = dWidth + 12;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Maps the 13 grade codes to embedded images. The resource id is the prefix, a dot and the
        /// file name; 'BP' gives 'RenvoVio.X.Base.Resource.Images.imgGradeAlphabetBP.png', loaded
        /// from the assembly that holds ImageFileExtension. Any other code, including null, clears
        /// the image and shows '-' as text.
        /// </summary>
        private void SetGradeImage(string totalGrade)
        {
            try
            {
                string strresUri = PATH_IMAGE_RESOURCES;
                string strImageFile = "";
                lblWelveTraScore.IsVisible = false;
                sfGaugeValueGridImage.IsVisible = true;
                switch (totalGrade)
                {
                    case "AP":
                        strImageFile = IMAGE_GRADE_ALPHABET_AP;
                        ImageSource imgsourceAP = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceAP;
                        break;
                    case "A":
                        strImageFile = IMAGE_GRADE_ALPHABET_A;
                        ImageSource imgsourceA = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceA;
                        break;
                    case "AM":
                        strImageFile = IMAGE_GRADE_ALPHABET_AM;
                        ImageSource imgsourceAM = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceAM;
                        break;
                    case "BP":
                        strImageFile = IMAGE_GRADE_ALPHABET_BP;
                        ImageSource imgsourceBP = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceBP;
                        break;
                    case "B":
                        strImageFile = IMAGE_GRADE_ALPHABET_B;
                        ImageSource imgsourceB = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceB;
                        break;
                    case "BM":
                        strImageFile = IMAGE_GRADE_ALPHABET_BM;
                        ImageSource imgsourceBM = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceBM;
                        break;
                    case "CP":
                        strImageFile = IMAGE_GRADE_ALPHABET_CP;
                        ImageSource imgsourceCP = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceCP;
                        break;
                    case "C":
                        strImageFile = IMAGE_GRADE_ALPHABET_C;
                        ImageSource imgsourceC = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceC;
                        break;
                    case "CM":
                        strImageFile = IMAGE_GRADE_ALPHABET_CM;
                        ImageSource imgsourceCM = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceCM;
                        break;
                    case "DP":
                        strImageFile = IMAGE_GRADE_ALPHABET_DP;
                        ImageSource imgsourceDP = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceDP;
                        break;

                    case "D":
                        strImageFile = IMAGE_GRADE_ALPHABET_D;
                        ImageSource imgsourceD = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceD;
                        break;

                    case "DM":
                        strImageFile = IMAGE_GRADE_ALPHABET_DM;
                        ImageSource imgsourceDM = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceDM;
                        break;
                    case "F":
                        strImageFile = IMAGE_GRADE_ALPHABET_F;
                        ImageSource imgsourceF = ImageSource.FromResource(strresUri + "." + strImageFile,
                                typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = imgsourceF;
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        #endregion 메인 데이타 화면 바인딩
        #region 성능 개선을 위한 처리
        /// <summary>
        /// Sends a landing code and its data to the host as a two-item array. With no subscriber,
        /// the catch only logs.
        /// </summary>
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            try
            {
                evtTimeLineLanding(this, new string[] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// The single place loading changes are sent to the host. A null handler makes this a
        /// no-op.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                evtIsLoading?.Invoke(this, bStatus);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);

            }
        }

        #endregion
        /// <summary>
        /// The body runs only once; later calls do nothing. The mission, change and mission-detail
        /// pages are disposed; the rest are only released. Unlike View_EvtClose, nothing is handed
        /// to evtClose here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
                    if (m_BodyContestCameraMainPage != null)
                    {
                        m_BodyContestCameraMainPage = null;
                    }
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }
                    if (m_ApplyPage != null)
                    {
                        m_ApplyPage = null;
                    }
                    if(m_BodyContestVote != null)
                    {
                        m_BodyContestVote = null;
                    }
                    if (m_BodyContestResult != null)
                    {
                        m_BodyContestResult = null;
                    }
                    if (m_BodyContestInfoPage != null)
                    {
                        m_BodyContestInfoPage = null;
                    }

                    if (m_AdvertisePage != null)
                    {
                        m_AdvertisePage = null;
                    }
                    if(m_AdvertiseAllPage != null)
                    {
                        m_AdvertiseAllPage = null;
                    }
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Picks the permission name from what is missing: album only, camera only, or both each
        /// use a different resource string. For example, a missing camera with the album granted
        /// uses common_string_17. The name fills #PERMISSION_NAME# in the title and message, and
        /// the prompt goes out through evtMessageBox2 with two buttons. The task completes without
        /// waiting for an answer.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                string strName = "";
                if (!bIsONAlbum)
                {
                    strName = AppResources.common_string_16;
                }

                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strName = AppResources.common_string_18;
                    }
                    else
                    {
                        strName = AppResources.common_string_17;
                    }
                }

                string strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strName);
                string strMessage = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strName);

                this.evtMessageBox2(this, strTitle, strMessage, new string[] { AppResources.common_string_13, AppResources.common_string_1 });
                return;
            }
        }

        private void BtnViewDetail_Clicked(object sender, EventArgs e)
        {
            // Blocked while offline; otherwise opens the body contest info page.
            if (GetCheckOfflineView())
            {
                EvtShowOfflineMessage(this, null);
                return;
            }

            GoBodyContestInfoPage();
        }

        /// <summary>
        /// Starts a photo for the tapped week button. It stops while offline, while a previous tap
        /// is still running, or when fewer than eight week images are loaded.
        /// </summary>
        private void btnAddPhoto_Clicked(object sender, EventArgs e)
        {
            if(GetCheckOfflineView())
            {
                EvtShowOfflineMessage(this, null);
                return;
            }

            if (m_bUploadingPhoto)
            {
                return;
            }
            // At least eight images are required because the eight buttons index the list by
            // position.
            if (m_clsOnlineWelveTraChallengeMainAPIModel == null || m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo == null
                || m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.BodyImageList == null
                || m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.BodyImageList.Count < 8)
            {
                return;
            }

            m_bUploadingPhoto = true;

            // The sender must be one of the eight week buttons. List positions 0 to 7 are taken as
            // weeks 1 to 8, whereas SetBodyContest matches by the Week field, so the list is
            // expected in week order.
            int nIndex = -1;
            if (sender.Equals(btnAddPhotoWeek1))
            {
                nIndex = 0;
            }
            else if (sender.Equals(btnAddPhotoWeek2))
            {
                nIndex = 1;
            }
            else if (sender.Equals(btnAddPhotoWeek3))
            {
                nIndex = 2;
            }
            else if (sender.Equals(btnAddPhotoWeek4))
            {
                nIndex = 3;
            }
            else if (sender.Equals(btnAddPhotoWeek5))
            {
                nIndex = 4;
            }
            else if (sender.Equals(btnAddPhotoWeek6))
            {
                nIndex = 5;
            }
            else if (sender.Equals(btnAddPhotoWeek7))
            {
                nIndex = 6;
            }
            else if (sender.Equals(btnAddPhotoWeek8))
            {
                nIndex = 7;
            }

            BodyImage bodyImage = m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.BodyImageList[nIndex];
            m_nSelectedWeek = nIndex+1;

            System.Console.WriteLine("이미지 등록 가능 상태 : " + bodyImage.IsImageOpen.ToString());
            // Open week: on non-Android platforms, an existing photo (a status that is set and not
            // OPEN) first gets a confirmation prompt through evtMessageBox2. Android and fresh
            // slots go straight to the camera flow with the current status.
            if (bodyImage.IsImageOpen) // 등록 상태에서만
            {
                if (Device.RuntimePlatform != Device.Android && !string.IsNullOrEmpty(bodyImage.ImageStatus) && bodyImage.ImageStatus != "OPEN")
                {
                    evtMessageBox2(this, "", "다시 등록하면 기존 사진이 삭제됩니다. 다시 등록하시겠습니까?", new string[] { "예", "아니오" });
                }
                else
                {
                    GoBodyContestCameraMainPage(bodyImage.ImageStatus);
                }
            }
            else
            {
                System.Console.WriteLine("이미지 등록 시작날짜 : " + bodyImage.StartDate);
                DateTime dtStartDate = System.Convert.ToDateTime(bodyImage.StartDate);

                System.Console.WriteLine("이미지 등록 지났는지 여부 : " + (System.DateTime.Compare(dtStartDate, System.DateTime.Now)) + "/ 0보다 작으면 메시지");
                // Closed week: the expired message appears only if its start date has already
                // passed. A future week is ignored without a message.
                if (System.DateTime.Compare(dtStartDate, System.DateTime.Now) < 0)
                {
                    evtMessageBox("등록기간 지남", "기간이 지나 등록을 할 수 없습니다.", new string[] { AppResources.common_string_1 });
                }
            }
            // The flag drops as soon as this synchronous handler returns.
            // GoBodyContestCameraMainPage is async void, so the flag does not cover the rest of
            // the camera flow.
            m_bUploadingPhoto = false;
        }
        private void DetailWelveTraView_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                ShowWelveTraPage(1, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Opens the change page. Callers pass 0 from the no-goal button, 1 from details and 2 from
        /// ranking. The index reaches the page only through its constructor; Page is then set to 0
        /// in every case. Without both IDs it lowers loading and opens nothing.
        /// </summary>
        public void ShowWelveTraPage(int nPageIndex, ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) ||
                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID))
                {
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    System.Console.WriteLine("WELVETRA INFO : GetDashboardV2Data() => CUID : "
                        + ClsInterfaceSettings.getInstance().CUID
                        + ", OnlineWelveTraChallengeID : " + ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID
                        );
                    SetIsLoading(false);
                    return;
                }
                SetIsLoading(true);

                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_ChallengeWelveTraPage == null)
                {
                    DashBoard d = new DashBoard();
                    // The model must already be loaded here, because HasWelvetraGoal is read
                    // without a null check.
                    d.HasWelvetraGoal = m_clsOnlineWelveTraChallengeMainAPIModel.HasWelvetraGoal;
                    // The goal intro address is the country API base followed by a fixed
                    // ChargedChallenge path.
                    d.RequireGoalUrl = Settings.GeneralSettingsCountryAPI + "/ChargedChallenge/GetChallengeRecomendGoalIntro";
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(nPageIndex, d);
                    m_ChallengeWelveTraPage.evtClose += View_EvtClose;
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    m_ChallengeWelveTraPage.EvtChangedProfile += M_MyMissionPage_EvtChangedProfile;
                    m_ChallengeWelveTraPage.EvtCompleteGoal += M_ChallengeWelveTraPage_EvtCompleteGoal;
                }
                m_ChallengeWelveTraPage.Page = 0;
                evtShowPage(this, m_ChallengeWelveTraPage);
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    SetIsLoading(false);
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
                SetIsLoading(false);
            }
        }

        private void btnDetailWelveTraRankingView_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                ShowWelveTraPage(2, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Opens the info page with the current candidate status. Status changes made there come
        /// back through BodyContestInfoPage_evtCandidateStatusChanged. Each call builds a new page
        /// and replaces the field.
        /// </summary>
        public void GoBodyContestInfoPage()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel == null || m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo == null)
                {
                    return;
                }

                m_BodyContestInfoPage = new BodyContestInfoPage(m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus);
                m_BodyContestInfoPage.evtCandidateStatusChanged += BodyContestInfoPage_evtCandidateStatusChanged;
                m_BodyContestInfoPage.evtClose += View_EvtClose;
                evtShowPage(this, m_BodyContestInfoPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Mirrors a change made on the info page: true means APPLY and false NONE, in both the
        /// model and the checkbox text. The checkbox is set between raising and lowering
        /// m_bCandidateNotUpdate. BodyContestInfo is used without a null check because it existed
        /// when the page opened.
        /// </summary>
        private void BodyContestInfoPage_evtCandidateStatusChanged(object sender, bool status)
        {
            if (status)
            {
                m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus = "APPLY";
                chkCandidateStatus.Text = AppResources.online_welvetra_challenge_12;
            }
            else
            {
                m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus = "NONE";
                chkCandidateStatus.Text = AppResources.online_welvetra_challenge_11;
            }
            m_bCandidateNotUpdate = true;
            chkCandidateStatus.IsChecked = status;
            m_bCandidateNotUpdate = false;
        }

        private void OnCheckBoxChanged(object sender, bool e)
        {
            if (GetCheckOfflineView())
            {
                EvtShowOfflineMessage(this, null);
                return;
            }
            // Only a tap raises SelectedChanged, before the box copies its flipped IsSelected (e) to
            // IsChecked: this inversion brings IsChecked to the tapped value first, so the apply
            // answer below reads the new state. IsChecked set from code does not run this handler.
            if (chkCandidateStatus != null)
            {
                chkCandidateStatus.IsChecked = !chkCandidateStatus.IsChecked;
            }
            // Raised only around IsChecked set from code (a server result, a rebind) and lowered
            // right after it; as that does not run this handler, a tap finds it lowered.
            if (m_bCandidateNotUpdate)
            {
                m_bCandidateNotUpdate = false;
                return;
            }
            // A hidden checkbox (PASS or another final status) sends nothing.
            if (!chkCandidateStatus.ShowCheckBox)
            {
                return;
            }
            SetIsLoading(true);

            // e is the tapped value: true posts APPLY and false posts NONE.
            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID),
                new KeyValuePair<string, string>("CandidateStatus", e ? "APPLY" : "NONE")
            };

            HttpContent httpContent = new FormUrlEncodedContent(values);
            SetBodyContestApplyAsync(httpContent);
        }

        /// <summary>
        /// On success, the model status and text follow IsChecked, which OnCheckBoxChanged has
        /// already flipped. On failure, IsChecked is flipped back under the guard flag and the
        /// server's message is shown. Loading drops in every case through finally.
        /// </summary>
        private async void SetBodyContestApplyAsync(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network net = new RenvoVio.X.Base.Network.Network();

                var strURL = URL_SET_BODY_CONTEST_APPLY;

                var responseCode = await net.HttpRequestAPI(strURL, httpContent, URL_ONLINE_WELVETRA_CHALLENGE_PATH);

                if (responseCode.IsSuccess)
                {
                    if (chkCandidateStatus.IsChecked)
                    {
                        m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus = "APPLY";
                        chkCandidateStatus.Text = AppResources.online_welvetra_challenge_12;
                    }
                    else
                    {
                        m_clsOnlineWelveTraChallengeMainAPIModel.BodyContestInfo.CandidateStatus = "NONE";
                        chkCandidateStatus.Text = AppResources.online_welvetra_challenge_11;
                    }
                }
                else
                {
                    m_bCandidateNotUpdate = true;
                    chkCandidateStatus.IsChecked = !chkCandidateStatus.IsChecked;
                    m_bCandidateNotUpdate = false;
                    evtMessageBox("", responseCode.ErrorMsg, new string[] { AppResources.common_string_1 });
                }

            }
            catch (Exception ex)
            {
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            // Index -1 or 0 starts the camera flow for m_nSelectedWeek with an empty image status;
            // any other index does nothing.
            if (nButtonIndex == -1 || nButtonIndex == 0)
            {
                GoBodyContestCameraMainPage("");
            }
        }
        private void btnViewAll_Clicked(object sender, EventArgs e)
        {
            // Blocked while offline; otherwise opens the full ad list.
            if (GetCheckOfflineView())
            {
                EvtShowOfflineMessage(this, null);
                return;
            }
            GoAllAD();
        }
        /// <summary>
        /// Reports an ad view by its ID with a form post. It is fire-and-forget, so the caller does
        /// not wait and failures are only logged.
        /// </summary>
        private void RequestSetAdvertisingCount(string advertisingID)
        {
            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID),
                new KeyValuePair<string, string>("AdvertisingID", advertisingID)
            };

            HttpContent httpContent = new FormUrlEncodedContent(values);
            RequestSetAdvertisingCountAsync(httpContent);
        }
        private async void RequestSetAdvertisingCountAsync(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network net = new RenvoVio.X.Base.Network.Network();
                var strURL = "SetAdvertisingCount";
                var responseCode = await net.HttpRequestAPI(strURL, httpContent, URL_ONLINE_WELVETRA_CHALLENGE_PATH);
                if (responseCode.IsSuccess)
                {
                    string strResultData = JsonConvert.SerializeObject(responseCode.Data).ToString();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }
        /// <summary>
        /// Handles only ads without a RendingCode: the view count request goes out first. A missing
        /// WebURL then shows a fixed notice, and a present one opens on the main thread with open
        /// errors swallowed. Ads with a RendingCode do nothing here.
        /// </summary>
        private void GoDetailAD(Advertising advertising)
        {
            try
            {
                if (advertising == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(advertising.RendingCode))
                {
                    RequestSetAdvertisingCount(advertising.AdvertisingID);
                    if (string.IsNullOrEmpty(advertising.WebURL))
                    {
                        evtMessageBox("", "지금 진행되지 않는 이벤트입니다.", new string[] { AppResources.common_string_1 });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                Device.OpenUri(new Uri(advertising.WebURL));
                            }
                            catch { }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Callback from the web page: while that page is held, a non-empty JSON text is read as an
        /// Advertising and, if it has a RendingCode, landed in-app. Parse errors are ignored.
        /// </summary>
        private void M_CommonWebVewPage_EvtCallback(object sender, string e)
        {
            try
            {
                if (m_CommonWebVewPage == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(e))
                {
                    return;
                }

                try
                {
                    Advertising model = (Advertising)JsonConvert.DeserializeObject(e, typeof(Advertising));
                    if(!string.IsNullOrEmpty(model.RendingCode))
                    {
                        goTimeLineLanding(model.RendingCode, model.RendingData);
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Opens a page listing every ad of the current reply. It needs a loaded model with a
        /// non-null list and closes through View_EvtClose.
        /// </summary>
        private void GoAllAD()
        {
            try
            {
                if (m_clsOnlineWelveTraChallengeMainAPIModel==null || m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList == null)
                {
                    return;
                }

                m_AdvertiseAllPage = new OnlineWelveTraChallengeAdvertiseAllPage(m_clsOnlineWelveTraChallengeMainAPIModel.AdvertisingList);
                m_AdvertiseAllPage.evtClose += View_EvtClose;
                evtShowPage(this, m_AdvertiseAllPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// An ended challenge shows a message instead. The model is read here before any null
        /// check, so a reply must already be bound. Otherwise, unless offline, the change page
        /// opens at index 0.
        /// </summary>
        private void NotGoalButton_Clicked(object sender, EventArgs e)
        {
            if(m_clsOnlineWelveTraChallengeMainAPIModel.ChallengeStatus == "END")
            {
                evtMessageBox("챌린지 종료", "챌린지가 종료되었습니다.", new string[] { AppResources.common_string_1 });                
                return;
            }

            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                ShowWelveTraPage(0, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Blocked while offline; otherwise opens the apply page with a fixed argument, closing
        /// through View_EvtClose.
        /// </summary>
        private void btnTest_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }
                m_ApplyPage = new OnlineWelveTraChallengeApply("ㅐ");
                m_ApplyPage.evtClose += View_EvtClose;

                evtShowPage(this, m_ApplyPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        private void carouselView_ItemAppearing(CardsView view, PanCardView.EventArgs.ItemAppearingEventArgs args)
        {
        }

        /// <summary>
        /// Opens a new result page each time; it closes through View_EvtClose.
        /// </summary>
        private void btnBodyContestResult_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_BodyContestResult = new BodyContestResultPage();
                m_BodyContestResult.evtClose += View_EvtClose;
                evtShowPage(this, m_BodyContestResult);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// The vote page gets its own close handler instead of View_EvtClose, so its close can lead
        /// on to the result page.
        /// </summary>
        private void GoVotePopup()
        {
            try
            {
                m_BodyContestVote = new BodyContestVotePage();
                m_BodyContestVote.evtClose += M_BodyContestVote_evtClose;
                evtShowPage(this, m_BodyContestVote);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", AppInfo.Builder_TYPE);
            }
        }

        /// <summary>
        /// Hands the vote page to the host and clears it. On iOS a one-shot 1-second timer then
        /// opens the result page; other platforms stay on this view.
        /// </summary>
        private void M_BodyContestVote_evtClose(object sender, EventArgs e)
        {
            this.evtClose(sender, m_BodyContestVote);
            m_BodyContestVote = null;
            if(Device.RuntimePlatform == Device.iOS)
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    btnBodyContestResult_Clicked(null, null);
                    return false;
                });
            }
        }
    }
}
