/*
 * Declares the state that the normal dashboard's methods share. This covers the events that pass
 * work to the host, the API and landing-code names, the grade images and colours, the loaded
 * dashboard models, the timeline and scroll flags, and the child pages the view opens. The
 * constructor only builds the XAML content. If that fails, the exception goes to the server log
 * instead of being thrown, and the named elements stay unset.
 */
using System;
using System.Collections.ObjectModel;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Declaration piece of the normal challenge dashboard: constructor, events, constants and
    /// fields that the method pieces (InChallengeView_New.*.cs) use. The named elements come from
    /// InChallengeView_New.xaml.
    /// </summary>
    public partial class InChallengeView_New : ContentView, IDisposable
    {
        /// <summary>
        /// Each event lets the subscriber do what needs the host. evtShowPage and evtClose carry
        /// the ContentPage concerned, the two message-box events use their own delegate types,
        /// evtIsLoading and EvtSetVisibleTabBlank carry a bool, and evtChallengeInfoUpdate carries
        /// the dashboard model.
        /// </summary>
        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;
        public event EventHandler<string[]> evtTimeLineLanding;
        public event EventHandler<string[]> evtCameraActionSheet;
        public event EventHandler<string> evtGoOpenChatting_Clicked;
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        public event EvtMessageBox evtMessageBox;
        public event EvtMessageBox2 evtMessageBox2;
        public event EvtMessageBox evtCheckMissionContinue;
        public event EventHandler<bool> evtIsLoading;
        public event EventHandler<ChallengeDashboardV2Model> evtChallengeInfoUpdate;
        public event EventHandler<bool> EvtSetVisibleTabBlank;

        #region Url
        /// <summary>
        /// These are API names given to the network layer as plain strings, so each must match the
        /// server's name exactly. The two landing codes identify the mission-card and
        /// mission-library landings.
        /// </summary>
        private const string URL_GET_DASHBOARD_DATA = "GetDashboardData";
        private const string URL_Set_MISSION_MISSIONCREAT = "SetMissionCreate";
        private const string URL_GET_MISSION_LIBRARY_INFO = "GetMissionLibraryInfo";
        private const string URL_SET_CLOSE_TIMELINE = "SetCloseTimeline";
        private const string URL_SET_MRRKETING_GOODS_LOG = "SetMarketingGoodsLog";

        const string LANDING_CODE_CHALLENGE_MISSION_CARD = "CHALL_MS_CARD";
        const string LANDING_CODE_CHALLENGE_MISSION_LIBRARY = "CHALL_MS_LIBRARY";
        #endregion

        #region grade images and colours
        /// <summary>
        /// Thirteen grade image file names, kept under the resource namespace held in
        /// PATH_IMAGE_RESOURCES.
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
        /// Five grade colours, from red for grade 1 through orange and amber to green for grade 5.
        /// They are readonly instance fields because Color values cannot be const.
        /// </summary>
        private readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        private readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        private readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        private readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        private readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);
        #endregion

        /// <summary>
        /// Both dashboard models are ChallengeDashboardV2Model, the same type that
        /// evtChallengeInfoUpdate hands to its subscriber.
        /// </summary>
        ChallengeDashboardV2Model clsChallengeDashboardModel;
        ChallengeDashboardV2Model clsSeveralChallengeDashboardModel;
        ChallengeLandingModel challengeLandingModel = null;

        /// <summary>
        /// The dashboard day starts as today when the view is built. The time and group-code
        /// strings start empty rather than null.
        /// </summary>
        DateTime dtCurrentDay = DateTime.Today;
        string m_strCurTime = "";
        string m_strCurrentGroupCode = "";
        int m_nTimeGroupIndex = 0;

        /// <summary>
        /// Timeline scroll and load state: every flag starts false, every counter and offset starts
        /// at zero, and the template factory and group-title collection start unset.
        /// </summary>
        Func<object> m_DataTemplateMission;
        ObservableCollection<bool> m_MissionIsGroupTitleInfos;
        bool m_IsTimeLineAllData = false;
        bool m_IsLoadedNow = false;
        bool m_bIdMoveToNow = false;
        bool m_bIsAddMission = false;
        bool m_bIsScrolling = false;
        double m_dScRolledY = 0;
        int m_nScrollLoadItemsCount = 0;
        int m_nTestScrolledEventCount1 = 0;
        int m_nTestScrolledEventCount2 = 0;

        /// <summary>
        /// Each child page is held in a field, so the instance that was opened can be reached again
        /// when it closes or is refreshed.
        /// </summary>
        MissionDiaryGetMissionUserDetailModel m_missionDiaryData = null;
        string m_strMissionDate;
        string m_strMissionLibraryID;

        ChallengeInfoPage m_ChallengeInfoPage;
        AddMyMissionPage m_AddMyMissionPage;
        MissionDetailPage_New m_MissionDetailPage = null;
        MissionDiaryPage m_MissionDiaryPage = null;
        MissionLibraryPage_New m_MissionLibraryPage = null;
        MyMissionPage m_MyMissionPage = null;
        BadgeDetailPage badgeDetailPage = null;

        private bool disposedValue;

        /// <summary>
        /// InitializeComponent creates the named XAML elements. If it throws, the exception is
        /// logged with ServerLog and the view is left without them.
        /// </summary>
        public InChallengeView_New()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
