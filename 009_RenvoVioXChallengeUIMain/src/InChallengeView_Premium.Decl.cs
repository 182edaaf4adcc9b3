/*
 * Declares the shared state of the premium dashboard and the entry points that start and repeat
 * its loading. The constructor keeps the parent page, builds the named elements, hooks the
 * completion events of the daily-mission and banner lists, and copies the current ChallengeID.
 * InitData sizes the mission title rows to the display width, resets the day to today and requests
 * the dashboard. RefreshChallenge and SetCertificateMissionDelete request it again. Each entry
 * point catches its own exceptions, logs them through ServerLog and raises EvtSetVisibleTabBlank
 * with false.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.WelveTra;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Declaration piece of the premium (charged) challenge dashboard: constructor, events,
    /// constants and fields that the method pieces (InChallengeView_Premium.*.cs) use. The named
    /// elements are looked up by InitializeComponent in InChallengeView_Premium.InitializeComponent.cs.
    /// </summary>
    public partial class InChallengeView_Premium : ContentView, IDisposable
    {
        /// <summary>
        /// Each event hands a step that needs the host to its subscriber. These steps include
        /// showing or closing a ContentPage, message boxes, loading, offline and blank-tab flags,
        /// landings and action sheets given as string arrays, app update and profile change.
        /// </summary>
        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;
        public event EventHandler EvtShowChallengeInfoPage;
        public event EventHandler<string[]> evtTimeLineLanding;
        public event EventHandler<string> evtGoOpenChatting_Clicked;
        public event EventHandler<string> evtGoQnA_Clicked;
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        public event EvtMessageBox evtMessageBox;
        public event EvtMessageBox2 evtMessageBox2;
        public event EvtMessageBox evtCheckMissionContinue;
        public event EventHandler<bool> evtIsLoading;
        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<string[]> EvtDeletePhotoActionSheet;
        public event EventHandler<bool> EvtSetVisibleTabBlank;
        public event EventHandler<bool> EvtNativeLoadingMainView;
        public event EventHandler<bool> EvtSetOfflineMode;
        public event EventHandler EvtShowOfflineMessage;
        public event EventHandler<string> EvtWeeksToday;
        public event EventHandler EvtAppUpdate;
        public event EventHandler<bool> EvtChangedProfile;

        public bool IsOfflineMode { get; set; }

        #region Url
        /// <summary>
        /// These are API names sent as plain strings. The two *_PATH constants are path values
        /// passed next to an API name, as SetCertificateMissionDelete does with the
        /// charged-challenge path.
        /// </summary>
        const string URL_GET_DASHBOARD_DATA = "GetMainData";
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        const string URL_SET_BANNER_CLOSE = "SetBannerClose";
        const string URL_SET_COMMON_LOG = "SetCommonLog";
        const string URL_SET_MARKETING_LOG = "SetMarketingLog";
        const string URL_SET_CHARGEDMISSION_DELETE = "SetChargedMissionDelete";
        const string URL_SET_CERTIFICATEMISSION_DELETE = "SetCertificateMissionDelete";
        const string URL_GET_CHARGED_MISSIONIMAGE_WELVETRA = "GetMissionImageWelveTra";
        const string URL_GET_BANNER_PATH = "banner";
        const string URL_SET_CONTENTBANNER_CLICK_LOG = "SetContentBannerClick";

        const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        const string LANDING_CODE_SHARING_TEXT = "CHALL_SHARING_TEXT";
        const string LANDING_CODE_CURRICULUM_WEBVIEW = "CHALL_CURRICULUM_WEBVIEW";
        const string LANDING_CODE_CURRICULUM_TAKEPHOTO = "CHALL_CURRICULUM_TAKEPHOTO";
        const string LANDING_CODE_CURRICULUM_SHARING = "CHALL_CURRICULUM_SHARING";
        const string TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";
        #endregion

        /// <summary>
        /// Fixed heights of the backdrop parts. m_dBACKDROPVIEW_DEFAULT_HEIGHT below starts from
        /// BACKDROPVIEW_NEWCONTENT_HEIGHT (60), but as a field it can change later, unlike these
        /// constants.
        /// </summary>
        private const double BACKDROPVIEW_TOPBUTTON_HEIGHT = 28;
        private const double BACKDROPVIEW_NEWCONTENT_HEIGHT = 60;
        private const double ADDITIONINFOVIEW_ITEM_HEIGHT = 44;

        // the parent page for action sheets and alerts (null when hosted in MainView)
        Page page;

        ChargedMainAPIModel m_clsChargedMainAPIModel;
        ChallengeLandingModel m_challengeLandingModel;

        /// <summary>
        /// dtToDay is the reference day and dtCurrentDay the selected day. Both start as today, and
        /// InitDate sets both back to it. dtCertificateDateTimeLately is nullable, so it can hold
        /// no date at all.
        /// </summary>
        DateTime dtToDay = DateTime.Today;
        DateTime dtCurrentDay = DateTime.Today;
        DateTime? dtCertificateDateTimeLately;
        Calendar m_MoveCalendar = null;
        int m_nSelectedChallengeID;
        int m_nSelectedDayCount;
        int m_nSelectedWeekNum;
        string m_strChallengeID = "";

        Func<object> m_DataTemplateCalender;
        Func<object> m_DataTemplateCurriculumMissionCategory;
        Func<object> m_DataTemplateBehaviorMission;
        Func<object> m_DataTemplateDailyMission;
        Func<object> m_DataTemplateWeeklyMission;
        Func<object> m_DataTemplateBanner;
        Func<object> m_DataTemplateMarketingInfo;
        Func<object> m_DataTemplateAdditionInfo;

        ChargedMissionCard m_SelectedChargedMissionCardContextData;
        CurriculumMissionCard m_SelectedCurriculumMissionCardContextData;
        Banner m_SelectedBanner;

        /// <summary>
        /// Child pages are held in fields, so the instance that was opened can be reached again
        /// when it closes.
        /// </summary>
        ChallengeWelveTraPage m_ChallengeWelveTraPage;
        MyMissionPage m_MyMissionPage;
        AddMyMissionPage m_AddMyMissionPage;
        MissionDetailListPage m_MissionDetailListPage;
        MissionDetailCertificatePage m_MissionDetailCertificatePage;
        MissionWelveTraDetailCertificatePage m_MissionWelveTraDetailCertificatePage;
        MissionCertificateRulePage m_MissionCertificateRulePage;
        MissionCurriculumWebviewPage m_MissionCurriculumWebviewPage;
        CameraMainPage m_CameraMainPage;
        CameraViewPageEdit m_CameraViewPageEdit;
        CommonWebVewPageNew m_CommonWebVewPage;

        /// <summary>
        /// Backdrop and reload state: the flags start false and the measured heights start at zero.
        /// </summary>
        bool m_bIsReload = false;
        bool m_bIsChangedDay = false;
        bool m_bIsOpenBackDrop = false;
        bool m_bIsFixedBackDropBottom = false;
        double m_fBackdropViewHeight = 0;
        double m_dMarketingViewHeight = 0;
        double m_dBACKDROPVIEW_DEFAULT_HEIGHT = BACKDROPVIEW_NEWCONTENT_HEIGHT;

        /// <summary>
        /// Stopwatches for the main API call and the UI build. Both start null.
        /// </summary>
        Stopwatch m_swGetMainAPI = null;
        Stopwatch m_swSetMainUI = null;

        bool disposedValue = false;

        #region named elements (set by InitializeComponent in .8)
        /// <summary>
        /// These are filled only by InitializeComponent and are null until it has run. So no code
        /// may touch them before the constructor's InitializeComponent call.
        /// </summary>
        ResourceDictionary resourceDictionary;
        DefaultStyle DefaultResource;
        Style STYLE_GROUP_HEADER;
        ScrollView ScrollMainView;
        ScrollView scrollCalendarView;
        StackLayoutList_New StackLayoutCalendarView;
        Grid GridNewCertificateResultDate;
        StackLayoutList_New StackLayoutBannerView;
        Grid pnlStartView;
        Button btnLayoutStartDateViewBorder;
        StackLayout stackLayoutStartDateView;
        Label lblStartDate;
        Image imgvStartView;
        Label lblStartView2;
        Label lblNickName;
        Grid pnlStartViewNew;
        Image imgvStartViewNew;
        Grid gridStartDateNew;
        Label lblStartDateNew;
        Grid GridStartViewNewSubTitle;
        Label lblStartViewNewSubTitle;
        Grid pnlStartViewNewSub;
        Image imgvStartViewNewSub;
        StackLayoutList_New StackLayoutCurriculumMissionCategoryCardList;
        Grid GridDailyMissionTitle;
        Label lblDailyMissionTitle;
        StackLayoutList_New StackLayoutBehaviorMissionList;
        StackLayoutList_New StackLayoutDailyMissionList;
        Grid GridWeeklyMissionTitle;
        Label lblWeeklyMissionTitle;
        Label lblWeeklyMissionSubTitle;
        StackLayoutList_New StackLayoutWeeklyMissionList;
        Grid GridStateBoard;
        Grid GridStateBoardTitle;
        Label lblStateBoardTitle;
        Button btnRounderStateBoard;
        Button btnRounderStateBoardCover;
        StackLayout StackLayoutGridStateBoard;
        Grid GridTotalMissionChange;
        Label lblTotalMissionChangeTitle;
        Label lblTotalMissionChange;
        Button btnTotalMissionChange;
        Label LineTotalMissionChange;
        Grid GridTotalWelveTraChange;
        Label lblTotalWelveTraChangeTitle;
        Label lblTotalWelveTraChange;
        Button btnTotalWelveTraChange;
        Label LineTotalWelveTraChange;
        Grid GridCouponInfo;
        Label lblCouponInfoTitle;
        Image imgvCouponInfoNew;
        Button btnTotalCoupon;
        Label LineCouponInfo;
        Grid gridBackDrop;
        Grid gridBackDropBlank;
        Grid gridBackDropTopBlank;
        Label LineBackDropTop;
        Button btnBackDropTop;
        ScrollView scrollBackDropView;
        AbsoluteLayout LayoutMarketingView;
        ScrollView scrollMarketingView;
        StackLayoutList_New StackLayoutMarketingList;
        Grid gridAddMarketingView;
        StackLayoutList_New StackLayoutAdditionInfoList;
        Grid gridBackDropBackground;
        Button btnBackDropBackground;
        Grid gridBackDropClone;
        AbsoluteLayout LayoutMarketingViewClone;
        ScrollView scrollMarketingViewClone;
        StackLayoutList_New StackLayoutMarketingListClone;
        Grid gridAddMarketingViewClone;
        Label LineBackDropTopClone;
        StackLayoutList_New StackLayoutAdditionInfoListClone;
        Image imgBtnBackDropTopClone;
        Image imgBtnBackDropTopCloneUp;
        Button btnBackDropTopClone;
        Grid gridNotAppUpdate;
        Image imgvNotAppUpdateView;
        Label lblNotAppUpdateMent;
        Grid gridNetworkError;
        Label lblRefreshMent;
        #endregion

        public InChallengeView_Premium(Page page)
        {
            try
            {
                // The page is stored before anything that can throw, so it is kept even if
                // building the view fails.
                this.page = page;
                InitializeComponent();
                // These lists exist only after InitializeComponent, so the hooks must follow it.
                // If building threw, the hooks and the ChallengeID read are both skipped.
                StackLayoutDailyMissionList.evtComplete += StackLayoutMissionList_EvtComplete;
                StackLayoutBannerView.evtComplete += StackLayoutBannerView_EvtComplete;
                // The challenge ID is copied once, at construction.
                m_strChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// First load: sizes the title rows to the display and requests the dashboard of today.
        /// </summary>
        public void InitData()
        {
            try
            {
                // Only on Android, and only while the stored DisplayWidth is not positive,
                // TextUtils.GetTextSize is called with empty text before the next lines read
                // DisplayWidth.
                if (Device.RuntimePlatform == Device.Android && ClsInterfaceSettings.getInstance().DisplayWidth <= 0f)
                {
                    TextUtils.GetTextSize("", 0, 0);
                }
                // Both mission title rows get the full display width.
                GridDailyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                GridWeeklyMissionTitle.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;

                // InitDate runs before GetDashboardData, so the request follows the reset to
                // today.
                InitDate();
                GetDashboardData();
            }
            catch (Exception ex)
            {
                // On failure, EvtSetVisibleTabBlank is raised with false and the exception is
                // logged, not thrown.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Back to today: both the reference day and the selected day become today.
        /// </summary>
        public void InitDate()
        {
            dtToDay = DateTime.Today;
            dtCurrentDay = DateTime.Today;
        }

        /// <summary>
        /// After the challenge info changed: reloads the dashboard of the selected day.
        /// </summary>
        public void RefreshChallenge()
        {
            try
            {
                // Without a CUID or a challenge ID, both the native and the view loading displays
                // are switched off and no reload is requested.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    EvtNativeLoadingMainView?.Invoke(this, false);
                    SetIsLoading(false);
                    return;
                }
                // Unlike InitData, this path does not reset the day, and it passes true to
                // GetDashboardData.
                GetDashboardData(true);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Undoes the certification of a curriculum mission card, then reloads the dashboard.
        /// </summary>
        public async void SetCertificateMissionDelete(HttpContent httpContent)
        {
            // This is async void, so the caller cannot await it or catch its errors. Every
            // exception is therefore caught here, and the catch also switches the loading display
            // off.
            try
            {
                // The call is awaited, so the reload below starts only after HttpRequestAPI
                // returns.
                ResponseCode responseCode = await new Network().HttpRequestAPI(URL_SET_CERTIFICATEMISSION_DELETE, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);
                // A failed response is logged with its ErrorMsg and EvtSetVisibleTabBlank is
                // raised with false. The dashboard reload below runs whether the delete succeeded
                // or not.
                if (!responseCode.IsSuccess)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "SetCertificateMissionDelete", responseCode.ErrorMsg, "", "", "appdebug");
                }
                GetDashboardData();
            }
            catch (Exception ex)
            {
                SetIsLoading(false);
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
