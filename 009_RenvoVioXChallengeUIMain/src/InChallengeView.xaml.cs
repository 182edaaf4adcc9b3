/*
 * Shows the in-challenge dashboard: it posts the CUID and ChallengeID from the shared settings
 * singleton to the GetDashboardData endpoint, turns the reply into a ChallengeDashboardModel,
 * copies some of it back into the singleton and fills the grade, measurement, mission and notice
 * panels on the main thread. After each successful load the mission rows are rebuilt in code,
 * bound to each MissionInfoModel. Mission, detail, diary, badge and library pages are created here
 * and handed to the host through evtShowPage, and View_EvtClose closes them all through evtClose.
 * Their update events and mission check replies call GetDashboardData again, so any change reloads
 * the whole screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Mission.Model;
using Newtonsoft.Json;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView : ContentView, IDisposable
    {
        /// <summary>
        /// Landing codes that make AddMissionPageCreate subscribe to the new MyMissionPage's
        /// evtIsActivity.
        /// </summary>
        const String LANDING_CODE_CHALLENGE_MISSION_LIBRARY = "CHALL_MS_LIBRARY";
        const String LANDING_CODE_CHALLENGE_MISSION_CARD = "CHALL_MS_CARD";

        /// <summary>
        /// Endpoint names passed to Network.HttpRequestAPI, each with the same "challenge_v3" and
        /// 10000 arguments.
        /// </summary>
        private const string URL_GET_DASHBOARD_DATA = "GetDashboardData";
        private const string URL_SET_ABNORMALDATA_CLOSE = "SetAbnormalDataClose";

        /// <summary>
        /// Namespace prefix of the embedded grade images; SetGradeImage joins it to a file name
        /// with a dot.
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";

        /// <summary>
        /// Image file names, one for each grade code matched in SetGradeImage's switch.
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
        /// The last dashboard received. Each successful GetDashboardData reply replaces it, the
        /// Set* methods and several click handlers read it, and Dispose sets it to null.
        /// </summary>
        ChallengeDashboardModel clsChallengeDashboardModel;

        /// <summary>
        /// References to the child pages opened from this view. Each is non-null while its page is
        /// open. View_EvtClose disposes and clears them, and the badge methods check them so a
        /// badge page is not shown over another page.
        /// </summary>
        MissionDiaryPage m_MissionDiaryPage = null;

        /// <summary>
        /// Mission whose checkbox was tapped last. BtnCheck_Clicked sets it, and the completion
        /// callback flips its IsCompleted back when the server returns no detail.
        /// </summary>
        MissionInfoModel m_CheckMissionInfoModel = null;

        MyMissionPage m_MyMissionPage = null;

        MissionLibraryPage_New m_MissionLibraryPage = null;

        MissionDetailPage m_MissionDetailPage = null;

        BadgeDetailPage badgeDetailPage = null;

        /// <summary>
        /// Landing data stored by MainView_AddMission_Clicked and read half a second later by
        /// AddMissionPageCreate on the main thread.
        /// </summary>
        ChallengeLandingModel challengeLandingModel = null;

        #region 이벤트 정의
        /// <summary>
        /// Events the host reacts to. evtIsLoading, evtShowPage, evtClose, evtChallengeInfoUpdate,
        /// evtViewReport_Clicked, evtAddViewWelveTra_Clicked and evtMessageBox are raised without a
        /// null check, which throws when no handler is attached, so the host must subscribe to them
        /// before the matching action happens.
        /// </summary>
        public event EventHandler evtViewReport_Clicked;
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        public event EventHandler evtAddViewMission_Clicked;
        protected virtual void OnEvtAddViewMission_Clicked(EventArgs e)
        {
            evtAddViewMission_Clicked?.Invoke(this, e);
        }
        public event EventHandler<String> evtGoOpenChatting_Clicked;
        /// <summary>
        /// evtShowPage hands a newly created page to the host for display. evtClose hands back a
        /// page that View_EvtClose is releasing.
        /// </summary>
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        /// <summary>
        /// Raised with a title, a message and an array of button captions, as BtnCheck_Clicked does
        /// when it refuses a check.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        /// <summary>
        /// Raised by the completion callback when a mission just marked done has a continue count
        /// of 10 or more; it offers two button captions.
        /// </summary>
        public event EvtMessageBox evtCheckMissionContinue;
        /// <summary>
        /// Carries true when a request or page opening starts and false when it ends; SetIsLoading
        /// is the only place that raises it.
        /// </summary>
        public event EventHandler<bool> evtIsLoading;
        /// <summary>
        /// Raised on the main thread with the new model before any panel is refreshed.
        /// </summary>
        public event EventHandler<ChallengeDashboardModel> evtChallengeInfoUpdate;
        #endregion

        #region Dispose 함수 관련 변수

        /// <summary>
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposedValue;

        ObservableCollection<RenvoVio.X.Base.UI.ClsGrouping<string, ClsMyMissionCard>> RadioOptionsList = new ObservableCollection<RenvoVio.X.Base.UI.ClsGrouping<string, ClsMyMissionCard>>();

        #endregion

        public InChallengeView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Resets the score and mission labels to placeholders and shows the no-mission panel, then
        /// starts a reload. The placeholders stay if the reload is skipped or fails.
        /// </summary>
        public void InitData()
        {
            lblGoalPER_WelveTra.Text = "-";
            lblGoalPER_WelveTraSub.Text = "";
            lblGoalRank_WelveTra.Text = "-";
            lblGoalRank_WelveTraSub.Text = "";

            lblResultSMM.Text = "";
            lblDiffSMM.Text = "";
            lblGoalSMM.Text = "";

            lblResultBFM.Text = "";
            lblDiffBFM.Text = "";
            lblGoalBFM.Text = "";

            pnllistMission.IsVisible = false;
            pnlAddViewMission.IsVisible = false;
            pnlNoMisson.IsVisible = true;
            lblGoalPER_Mission.Text = "-";
            lblGoalPER_MissionSub.Text = "";
            lblGoalRank_Mission.Text = "-";
            lblGoalRank_MissionSub.Text = "";

            GetDashboardData();
        }

        /// <summary>
        /// Forwards the loading flag to the host through evtIsLoading.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            evtIsLoading.Invoke(this, bStatus);

            
        }

        /// <summary>
        /// Builds the form body from the settings singleton and the general settings, then passes
        /// it to the overload below. If CUID or ChallengeID is missing, it only logs both values
        /// and clears the loading flag, so no request is sent and the current panels stay as they
        /// are.
        /// </summary>
        public void GetDashboardData()
        {
            if (String.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID) ||
                String.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID))
            {
                Console.WriteLine("WELVETRA INFO : GetDashboardData() => CUID : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID + ", ChallengeID : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID);
                SetIsLoading(false);
                return;
            }
                
            SetIsLoading(true);
            // FormUrlEncodedContent sends these as application/x-www-form-urlencoded.
            // CloseNotiViewButton_Clicked sends the same set plus a Code field.
            var httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion",RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().PhoneModel)
            });
            GetDashboardData(httpContent);
        }

        /// <summary>
        /// Posts the body. On success it replaces clsChallengeDashboardModel and refreshes the
        /// screen; on failure it only clears the loading flag and keeps the previous model. As an
        /// async void method it cannot be awaited, so callers return before the reply arrives.
        /// </summary>
        public async void GetDashboardData(HttpContent httpContent)
        {
            
            var network = new Network();

            var url = URL_GET_DASHBOARD_DATA;
            // Only IsSuccess and Data are used from the reply.
            var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess)
            {
                // Data is written back to JSON and read again as ChallengeDashboardModel, which
                // turns Data into the typed model whatever type it was parsed as.
                var json = JsonConvert.SerializeObject(responseCode.Data);

                clsChallengeDashboardModel = (ChallengeDashboardModel)JsonConvert.DeserializeObject(json, typeof(ChallengeDashboardModel));

                // Runs on the fresh model before the UI work. SetNotiViewClose makes the same call
                // after the server accepts a notice close.
                clsChallengeDashboardModel.PopNotiChange();

                // Moves the view updates to the main thread, because Xamarin.Forms views must be
                // changed there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    evtChallengeInfoUpdate.Invoke(this, clsChallengeDashboardModel);

                    // SetSettings must run before SetMissionData, because SetMissionData reads
                    // IsChallengeUserEnd from the singleton, which SetSettings has just copied
                    // from this reply.
                    SetSettings();
                    
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUseGuide = clsChallengeDashboardModel.IsUseGuide;
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().GuideNoMessage = clsChallengeDashboardModel.GuideNoMessage;

                    SetNotiHelperView();
                    SetViewReportButton();
                    SetWelveTraData();
                    SetMissionData();

                    SetIsLoading(false);

                    // Raising this name makes the OnPropertyChanged override rebuild the mission
                    // rows. It comes last, after the panel visibility above has been set.
                    OnPropertyChanged("SetMissionUserList");
                });

                
            }
            else
            {
                // A failed request only clears the loading flag; the previous model and panels
                // stay.
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Copies the challenge dates, end flags and nickname from the current model into the
        /// shared settings singleton. SetMissionData and BtnCheck_Clicked read IsChallengeUserEnd
        /// from there.
        /// </summary>
        private void SetSettings()
        {
            RenvoVio.X.Base.Interface.ClsVariableSettings cls = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance();

            cls.ChallengeStartDate = clsChallengeDashboardModel.ChallengeStartDate;
            cls.ChallengeEndDate = clsChallengeDashboardModel.ChallengeEndDate;
            cls.IsChallengeLastWeek = clsChallengeDashboardModel.IsChallengeLastWeek;
            cls.IsChallengeEnd = clsChallengeDashboardModel.IsChallengeEnd;
            cls.IsChallengeUserEnd = clsChallengeDashboardModel.IsChallengeUserEnd;
            cls.NickName = clsChallengeDashboardModel.NickName;
        }

        /// <summary>
        /// Creates a new library page on each call, replacing any earlier reference, and hands it
        /// to the host. Closing it closes every open child page through View_EvtClose. Adding a
        /// mission from it reloads the dashboard first.
        /// </summary>
        internal void goMissionLibrary()
        {
            if (m_MissionLibraryPage != null)
            {
                m_MissionLibraryPage = null;
            }

            m_MissionLibraryPage = new MissionLibraryPage_New();
            m_MissionLibraryPage.evtClose += M_MissionLibraryPage_evtClose;
            m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_EvtAdd;

            evtShowPage.Invoke(this, m_MissionLibraryPage);
        }

        private void M_MissionLibraryPage_evtClose(object sender, EventArgs e)
        {
            View_EvtClose(null, null);
        }

        /// <summary>
        /// Starts the reload before the close. Because the reload is async void, the pages close
        /// while the request is still pending.
        /// </summary>
        private void M_MissionLibraryPage_EvtAdd(object sender, String e)
        {
            GetDashboardData();
            
            View_EvtClose(null, null);
        }


        /// <summary>
        /// Does nothing while a mission, detail, diary or badge page is open. Otherwise it creates
        /// a CheckNewBadgeViewModel for the dashboard and subscribes to its result, which leads to
        /// ShowBadgeDetail.
        /// </summary>
        private void RequestCheckNewBadge()
        {
            if (m_MyMissionPage != null || m_MissionDetailPage != null || m_MissionDiaryPage != null || badgeDetailPage != null)
                return;

            CheckNewBadgeViewModel cls = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.DASHBOARD);
            cls.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
           
        }

        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> listBadgeInfo)
        {
            ShowBadgeDetail(listBadgeInfo);
        }

        /// <summary>
        /// Opens a badge page only for a non-empty list and only when no mission, detail, diary,
        /// badge or library page is open. An empty list does nothing.
        /// </summary>
        private void ShowBadgeDetail(List<BadgeListModel> m_listBadgeInfo)
        {
            if (m_listBadgeInfo.Count > 0)
            {
                if (m_MyMissionPage != null || m_MissionDetailPage != null || m_MissionDiaryPage != null || badgeDetailPage != null || m_MissionLibraryPage != null)
                    return;

                badgeDetailPage = new BadgeDetailPage(m_listBadgeInfo, true);
                badgeDetailPage.evtClose += BadgeDetailPage_evtClose;

                evtShowPage.Invoke(this, badgeDetailPage);
            }
        }

        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            View_EvtClose(this, null);
        }

        /// <summary>
        /// Calls the base first so that bindings and listeners still get the notification. The name
        /// "SetMissionUserList" is then treated as a command to rebuild the mission rows; any other
        /// name only goes to the base.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "SetMissionUserList")
            {
                SetMissionUserList();
            }
        }

        /// <summary>
        /// Binds the notice panel to the model's popup and sizes it from an estimate of the wrapped
        /// text height. When there is no popup, the panel is left as it was.
        /// </summary>
        private void SetNotiHelperView()
        {
            if (clsChallengeDashboardModel.MyPopupView != null)
            {
                pnlNotiView.BindingContext = clsChallengeDashboardModel.MyPopupView;

                // Uses the stored display width, or this view's own width when the stored value is
                // under 100.
                float fWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;
                if (fWidth < 100)
                    fWidth = (float)Width;

                // The text area is the display width less 32, so a 360-wide display gives 328.
                double viewwidth = fWidth - 32;

                double textwidth = 0;
                if (!String.IsNullOrEmpty(lblNotiViewContent.Text))
                    textwidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(lblNotiViewContent.Text, 2000, 12, null);

                // Estimates the line count from the single-line text width. With a 328 text area
                // and a measured width of 700, 700/328 truncates to 2 and one is added, giving 3
                // lines. Any width up to 328 stays at 1 line. Each line is counted as 17 high.
                int line = 1;
                if (textwidth > viewwidth)
                    line = (int)(textwidth / viewwidth) + 1;

                // With a button, the button grid's top margin is 12 below the estimated text
                // bottom and the blank strip's top margin is 40 below that. The panel height adds
                // the button height and the blank height. For Y = 40 and 3 lines, the button's top
                // margin is 40 + 51 + 12 = 103 and the blank's is 143.
                if (clsChallengeDashboardModel.MyPopupView.IsViewButton)
                {
                    gridViewButton.Margin = new Thickness(gridViewButton.Margin.Left, lblNotiViewContent.Y + line * 17 + 12, gridViewButton.Margin.Right, pnlNotiViewBlank.HeightRequest);
                    pnlNotiViewBlank.Margin = new Thickness(0, gridViewButton.Margin.Top + 40, 0, 0);
                    pnlNotiView.HeightRequest = lblNotiViewContent.Y + line * 17 + 12 + gridViewButton.HeightRequest + pnlNotiViewBlank.HeightRequest;
                }
                else
                {
                    // Without a button, the panel ends 24 below the text: Y = 40 with 3 lines
                    // gives 40 + 51 + 24 = 115.
                    pnlNotiView.HeightRequest = lblNotiViewContent.Y + line * 17 + 24;
                }
            }
        }


        /// <summary>
        /// Handles the notice button. It reads the NotiViewModel from the button's binding context
        /// and opens its link with Device.OpenUri. An empty link, or one that does not start with
        /// "http", is ignored.
        /// </summary>
        private void NotiHelperView_Click(object sender, EventArgs e)
        {
            var button = (Button)sender;

            if (button == null)
            {
                return;
            }

            var talkBubbleModel = (NotiViewModel)button.BindingContext;


            if (talkBubbleModel == null)
            {
                return;
            }

            if (!String.IsNullOrEmpty(talkBubbleModel.ButtonLinkUrl))
            {
                // Only links that begin with "http" are accepted, which covers https. Opening runs
                // on the main thread, and any exception, such as a malformed URI rejected by the
                // Uri constructor, is swallowed so the tap does nothing.
                if (talkBubbleModel.ButtonLinkUrl.IndexOf("http") == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Device.OpenUri(new Uri(talkBubbleModel.ButtonLinkUrl));
                        }
                        catch { }
                    });

                }
            }
        }


        /// <summary>
        /// Sets the report label's width to its measured text width (font 14, measured against 400)
        /// and places the new-report marker after the label's right end. It then shows or hides the
        /// button and the marker from the model's flags.
        /// </summary>
        private void SetViewReportButton()
        {
            double textwidth = 0;

            if (!String.IsNullOrEmpty(lblViewReportButton.Text))
                textwidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(lblViewReportButton.Text, 400, 14, null);

            lblViewReportButton.WidthRequest = textwidth;

            float fWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;
            if (fWidth < 100)
                fWidth = (float)Width;

            // The left margin is half the screen plus half the label, which is where a label of
            // that width centred on the screen would end. A 360 display and a 120 text give 180 +
            // 60 = 240.
            imgNewReport.Margin = new Thickness(fWidth/2 + textwidth/2, 0, 0, 0);

            gridViewReportButton.IsVisible = clsChallengeDashboardModel.IsViewReportButton;
            imgNewReport.IsVisible = clsChallengeDashboardModel.IsNewReport;
        }

        /// <summary>
        /// Fills the WelveTra block: the grade image, the change percentage, the ranking, and the
        /// start, recent and difference values for SMM and BFM. Each of its three stages has its
        /// own try/catch, so an exception in one stage is logged and the later stages still run.
        /// </summary>
        private void SetWelveTraData()
        {
            string tempstr = "";

            try
            {
                Int32 ranking = 0;
                Int32 rankingtotalcount = 0;

                // TryParse leaves 0 on failure, so a missing or non-numeric ranking shows as rank
                // 0 instead of throwing.
                Int32.TryParse(clsChallengeDashboardModel.Ranking, out ranking);
                Int32.TryParse(clsChallengeDashboardModel.RankingTotalCount, out rankingtotalcount);
                                      
                SetGradeImage(clsChallengeDashboardModel.TotalGrade);
                

                tempstr = AppResources.challenge_main_challengeachievement_4;
                // An empty or "-" ratio is set to "-" on the model, and every "%" is removed from
                // the template. A template such as "#PERCENT#%" then reads "-" rather than "-%".
                if (String.IsNullOrEmpty(clsChallengeDashboardModel.TotalChangeRatio) ||
                    clsChallengeDashboardModel.TotalChangeRatio == "-")
                {
                    clsChallengeDashboardModel.TotalChangeRatio = "-";
                    lblGoalPER_WelveTraSub.Text = tempstr.Replace("#PERCENT#", clsChallengeDashboardModel.TotalChangeRatio).Replace("%", "");
                }
                else
                    lblGoalPER_WelveTraSub.Text = tempstr.Replace("#PERCENT#", clsChallengeDashboardModel.TotalChangeRatio);


                // Both ranking labels are filled from templates by replacing #RANK# and #TOTAL#.
                // For example, Ranking "12" and RankingTotalCount "300" put 12 and 300 into them.
                tempstr = AppResources.challenge_mission_myreport_13;
                lblGoalRank_WelveTra.Text = tempstr.Replace("#RANK#", ranking.ToString());

                tempstr = AppResources.challenge_mission_myreport_14;
                lblGoalRank_WelveTraSub.Text = tempstr.Replace("#TOTAL#",rankingtotalcount.ToString());
            }
            catch(Exception e)
            {
                Console.WriteLine("ERROR : " + e.ToString());
            }

            // Each parsed number stays 0 when its text is empty, "-" or unparsable, and the sign
            // rules below then treat it as zero.
            float diffsmm = 0;
            float diffsmmori = 0;
            float diffbfm = 0;
            float diffbfmori = 0;
            float goalsmm = 0;
            float goalsmmori = 0;
            float goalbfm = 0;
            float goalbfmori = 0;


            string requestdiffsmm = string.Empty;
            string requestdiffsmmori = string.Empty;
            string requestdiffbfm = string.Empty;
            string requestdiffbfmori = string.Empty;
            string requestgoalsmm = string.Empty;
            string requestgoalsmmori = string.Empty;
            string requestgoalbfm = string.Empty;
            string requestgoalbfmori = string.Empty;

            try
            {
                diffsmm = 0;
                float.TryParse(clsChallengeDashboardModel.DiffSMM_Recent, out diffsmm);
                diffsmmori = 0;
                float.TryParse(clsChallengeDashboardModel.DiffSMM_Start, out diffsmmori);

                diffbfm = 0;
                float.TryParse(clsChallengeDashboardModel.DiffBFM_Recent, out diffbfm);
                diffbfmori = 0;
                float.TryParse(clsChallengeDashboardModel.DiffBFM_Start, out diffbfmori);

                goalsmm = 0;
                float.TryParse(clsChallengeDashboardModel.SMM_Recent, out goalsmm);
                goalsmmori = 0;
                float.TryParse(clsChallengeDashboardModel.SMM_Start, out goalsmmori);

                goalbfm = 0;
                float.TryParse(clsChallengeDashboardModel.BFM_Recent, out goalbfm);
                goalbfmori = 0;
                float.TryParse(clsChallengeDashboardModel.BFM_Start, out goalbfmori);
                


                requestdiffsmm = string.Format("{0:0.0}", diffsmm);
                requestdiffsmmori = string.Format("{0:0.0}", diffsmmori);

                requestdiffbfm = string.Format("{0:0.0}", diffbfm);
                requestdiffbfmori = string.Format("{0:0.0}", diffbfmori);

                requestgoalsmm = string.Format("{0:0.0}", goalsmm);
                requestgoalsmmori = string.Format("{0:0.0}", goalsmmori);

                requestgoalbfm = string.Format("{0:0.0}", goalbfm);
                requestgoalbfmori = string.Format("{0:0.0}", goalbfmori);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR : " + e.ToString());
            }

            try
            {
                // Difference texts get an explicit sign. Zero is written as "+0.0" plus UnitKg, a
                // positive value as "+" plus the converted number, and a negative value as the
                // converted number with nothing added. For example, diffsmm 1.25 gives "+" +
                // ConvertKgToFloat(1.25, "0.0") + UnitKg.
                requestdiffsmm = diffsmm == 0 ? "+0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (diffsmm > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffsmm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffsmm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);
                requestdiffsmmori = diffsmmori == 0 ? "+0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (diffsmmori > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffsmmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffsmmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);

                // For the BFM differences, zero is written as "-0.0" instead of "+0.0"; positive
                // and negative values follow the same rule as SMM.
                requestdiffbfm = diffbfm == 0 ? "-0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (diffbfm > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffbfm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffbfm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);
                requestdiffbfmori = diffbfmori == 0 ? "-0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (diffbfmori > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffbfmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffbfmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);

                // Start and recent values get no added sign when nonzero, and both branches of the
                // inner condition give the same text. Zero is written as "+0.0" for SMM and "-0.0"
                // for BFM.
                requestgoalsmm = goalsmm == 0 ? "+0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (goalsmm > 0 ? new CommonUtils().ConvertKgToFloat(goalsmm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(goalsmm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);
                requestgoalsmmori = goalsmmori == 0 ? "+0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (goalsmmori > 0 ? new CommonUtils().ConvertKgToFloat(goalsmmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(goalsmmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);

                requestgoalbfm = goalbfm == 0 ? "-0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (goalbfm > 0 ? new CommonUtils().ConvertKgToFloat(goalbfm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(goalbfm, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);
                requestgoalbfmori = goalbfmori == 0 ? "-0.0" + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : (goalbfmori > 0 ? new CommonUtils().ConvertKgToFloat(goalbfmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(goalbfmori, "0.0") + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg);

                
                // An empty or "-" recent value picks template 19 and shows "-" as the difference.
                // Otherwise template 15 is used with the signed difference. Either template is
                // then filled with the start and recent texts.
                if (String.IsNullOrEmpty(clsChallengeDashboardModel.SMM_Recent) || clsChallengeDashboardModel.SMM_Recent == "-")
                {
                    tempstr = AppResources.challenge_main_inchallengepage_19;
                    lblDiffSMM.Text = "-";
                }
                else
                {
                    tempstr = AppResources.challenge_main_inchallengepage_15;
                    lblDiffSMM.Text = requestdiffsmm;
                }

                lblResultSMM.Text = tempstr.Replace("#START#", requestgoalsmmori).Replace("#RECENT#", requestgoalsmm);


                // The goal label is filled from the text built from DiffSMM_Start.
                tempstr = AppResources.challenge_main_inchallengepage_16;
                lblGoalSMM.Text = tempstr.Replace("#GOAL#", requestdiffsmmori);

                // BFM follows the same choice, driven by BFM_Recent, and its goal label uses the
                // text built from DiffBFM_Start.
                if (String.IsNullOrEmpty(clsChallengeDashboardModel.BFM_Recent) || clsChallengeDashboardModel.BFM_Recent == "-")
                {
                    tempstr = AppResources.challenge_main_inchallengepage_19;
                    lblDiffBFM.Text = "-";
                }
                else
                {
                    tempstr = AppResources.challenge_main_inchallengepage_15;
                    lblDiffBFM.Text = requestdiffbfm;
                }
                lblResultBFM.Text = tempstr.Replace("#START#", requestgoalbfmori).Replace("#RECENT#", requestgoalbfm);


                tempstr = AppResources.challenge_main_inchallengepage_16;
                lblGoalBFM.Text = tempstr.Replace("#GOAL#", requestdiffbfmori);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR : " + e.ToString());
            }

        }


        /// <summary>
        /// Sets the mission summary: panel visibility from whether the mission list has items, the
        /// completion count and average, and the rank among challenge users. A null model or a null
        /// MissionDashboard shows the no-mission panel. The last step overrides visibility for
        /// users whose challenge has ended.
        /// </summary>
        private void SetMissionData()
        {
            string tempstr = "";

            if (clsChallengeDashboardModel != null && clsChallengeDashboardModel.MissionDashboard != null)
            {

                if (clsChallengeDashboardModel.MissionDashboard.MissionList != null &&
                clsChallengeDashboardModel.MissionDashboard.MissionList.Count > 0)
                {
                    pnllistMission.IsVisible = true;
                    pnlAddViewMission.IsVisible = true;
                    pnlNoMisson.IsVisible = false;
                }
                else
                {
                    pnllistMission.IsVisible = false;
                    pnlAddViewMission.IsVisible = false;
                    pnlNoMisson.IsVisible = true;
                    lblGoalPER_Mission.Text = "-";
                    lblGoalPER_MissionSub.Text = "";
                }
                   
                Int32 mission = 0;
                Int32 missionavg = 0;

                // The count and average are filled only when MissionComplete is present. The
                // average is parsed even if its text is empty, which gives 0.
                if (!String.IsNullOrEmpty(clsChallengeDashboardModel.MissionDashboard.MissionComplete))
                {
                    Int32.TryParse(clsChallengeDashboardModel.MissionDashboard.MissionComplete, out mission);
                    Int32.TryParse(clsChallengeDashboardModel.MissionDashboard.MissionCompleteAVG, out missionavg);

                    tempstr = AppResources.challenge_main_inchallengepage_17;
                    lblGoalPER_Mission.Text = tempstr.Replace("#NUM#", mission.ToString());

                    tempstr = AppResources.challenge_mission_mymission_19;
                    lblGoalPER_MissionSub.Text = tempstr.Replace("#PERCENT#", missionavg.ToString());
                }
                else
                {
                    lblGoalPER_Mission.Text = "-";
                    lblGoalPER_MissionSub.Text = "";
                }
                   
                // Rank and user count are shown whether or not the list is empty; text that cannot
                // be parsed becomes 0.
                Int32 ranking = 0;
                Int32 total = 0;
                Int32.TryParse(clsChallengeDashboardModel.MissionDashboard.Ranking, out ranking);
                Int32.TryParse(clsChallengeDashboardModel.MissionDashboard.ChallengeUserCount, out total);

                tempstr = AppResources.challenge_mission_myreport_13;
                lblGoalRank_Mission.Text = tempstr.Replace("#RANK#", ranking.ToString());

                tempstr = AppResources.challenge_main_inchallengepage_18;
                lblGoalRank_MissionSub.Text = tempstr.Replace("#NUM#", total.ToString());
            }
            else
            {
                pnllistMission.IsVisible = false;
                pnlAddViewMission.IsVisible = false;
                pnlNoMisson.IsVisible = true;
                lblGoalPER_Mission.Text = "-";
                lblGoalPER_MissionSub.Text = "";
            }

            try
            {
                // For a user whose challenge has ended, the no-mission panel is hidden and the
                // add/view panel is shown even when there are no missions. This reads the
                // singleton value that SetSettings wrote earlier in the same refresh.
                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
                {
                    pnlNoMisson.IsVisible = false;
                    pnlAddViewMission.IsVisible = true;
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
                       

        }

        /// <summary>
        /// Rebuilds the mission rows in code from the current model. Each row gets its
        /// MissionInfoModel as binding context, so the check marks, strike line, alert icons, diary
        /// preview and write button follow that model's properties. Rows are built for the first 10
        /// missions at most.
        /// </summary>
        private void SetMissionUserList()
        {
            // Existing rows are removed first, so a reload replaces the rows instead of adding to
            // them. A null MissionDashboard or MissionList leaves the list empty.
            pnllistMission.Children.Clear();

            int iCount = 0;

            double dblDisplayWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;
            if (dblDisplayWidth <= 0)
                TextUtils.GetTextSize("", 0, 0, null);


            if (clsChallengeDashboardModel.MissionDashboard == null ||
                clsChallengeDashboardModel.MissionDashboard.MissionList == null)
                return;


            foreach (MissionInfoModel missionData in clsChallengeDashboardModel.MissionDashboard.MissionList)
            {
                // The counter is raised before the test, so missions 1 to 10 are built and the
                // 11th ends the loop.
                iCount += 1;
                if (iCount > 10)
                    break;

                var mainStackLayout = new StackLayout();
                mainStackLayout.Orientation = StackOrientation.Vertical;
                mainStackLayout.Spacing = 0;
                mainStackLayout.BackgroundColor = (Color)this.DefaultResource["COLOR_BACKGROUND_ACTIVE"];
                // Bindings on the child views below inherit this context. The buttons and the tap
                // recognizer also get it set directly, because their handlers read it from the
                // sender.
                mainStackLayout.BindingContext = missionData;


                StackLayout mainContentStackLayout = new StackLayout();
                mainContentStackLayout.Orientation = StackOrientation.Horizontal;
                mainContentStackLayout.Spacing = 0;
                mainContentStackLayout.BackgroundColor = (Color)this.DefaultResource["COLOR_BACKGROUND_ACTIVE"];
                mainContentStackLayout.HeightRequest = 56;
                mainContentStackLayout.Margin = new Thickness(16,0,16,0);



                // Checkbox cell: the off and on images share one grid cell, and a transparent 24
                // by 24 button is added last so it lies on top and takes the tap.
                Grid contentCheckBoxOff = new Grid();
                contentCheckBoxOff.HorizontalOptions = LayoutOptions.Start;
                contentCheckBoxOff.VerticalOptions = LayoutOptions.Center;
                contentCheckBoxOff.BackgroundColor = (Color)this.DefaultResource["COLOR_BACKGROUND_ACTIVE"];
                contentCheckBoxOff.Margin = new Thickness(0,0,8,0);

                var imgCheckBoxOff = new Image();
                imgCheckBoxOff.WidthRequest = 24;
                imgCheckBoxOff.HeightRequest = 24;


                // Image sources are posted to the main-thread queue rather than assigned inline.
                Device.BeginInvokeOnMainThread(() =>
                {

                    imgCheckBoxOff.Source = ImageResources.ImageResourceSource("iccheckboxOff.png");
                });
                imgCheckBoxOff.Style = STYLE_CHECKOFF_BUTTONIMAGE;
                imgCheckBoxOff.SetBinding(Image.IsEnabledProperty, "IsCheckable");

                var imgCheckBoxOn = new Image();
                imgCheckBoxOn.WidthRequest = 24;
                imgCheckBoxOn.HeightRequest = 24;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgCheckBoxOn.Source = ImageResources.ImageResourceSource("iccheckboxOn.png");
                });
                imgCheckBoxOn.Style = STYLE_CHECKON_BUTTONIMAGE;
                // The on image, added after the off image, covers it only while IsCompleted is
                // true. Both images take IsEnabled from IsCheckable.
                imgCheckBoxOn.SetBinding(Image.IsVisibleProperty, "IsCompleted");

                imgCheckBoxOn.SetBinding(Image.IsEnabledProperty, "IsCheckable");

                Button btnCheck = new Button();
                btnCheck.BackgroundColor = Color.Transparent;
                btnCheck.WidthRequest = 24;
                btnCheck.HeightRequest = 24;
                btnCheck.BindingContext = missionData;

                // BtnCheck_Clicked toggles completion for this row's mission.
                btnCheck.Clicked += BtnCheck_Clicked;



                contentCheckBoxOff.Children.Add(imgCheckBoxOff);
                contentCheckBoxOff.Children.Add(imgCheckBoxOn);
                contentCheckBoxOff.Children.Add(btnCheck);


                // One recognizer instance is attached to the name column and both right-hand
                // cells, so a tap on any of them opens the mission detail. The handler finds the
                // mission from the tapped view's binding context.
                var tapGestureRecognizerContent = new TapGestureRecognizer();
                tapGestureRecognizerContent.BindingContext = missionData;
                tapGestureRecognizerContent.Tapped += TapGestureRecognizerContent_Tapped;

                StackLayout contentMissionName = new StackLayout();
                contentMissionName.Orientation = StackOrientation.Vertical;
                contentMissionName.Spacing = 0;
                contentMissionName.HorizontalOptions = LayoutOptions.FillAndExpand;
                contentMissionName.VerticalOptions = LayoutOptions.Center;
                contentMissionName.GestureRecognizers.Add(tapGestureRecognizerContent);

                var mainFlexLayout = new Grid();
                mainFlexLayout.HeightRequest = 25;
                mainFlexLayout.HorizontalOptions = LayoutOptions.Fill;
                mainFlexLayout.VerticalOptions = LayoutOptions.Start;



                // The name is measured against the display width less 100; a 360 display gives
                // 260.
                double fWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;
                double assignedWith = fWidth-100;


                double fWidthTmp = 0;

                // fWidthTmp is the measured name width and becomes the strike line's width. It
                // stays 0 for an empty name, so no line is drawn.
                if (!String.IsNullOrEmpty(missionData.MissionName))
                {
                    fWidthTmp = TextUtils.GetTextSize(missionData.MissionName, assignedWith, 14, null);
                }

                var missionNameLabel = new MultiLineLabel();
                missionNameLabel.Lines = 1;
                missionNameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                missionNameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                missionNameLabel.TextColor = (Color)this.DefaultResource["COLOR_TEXT_BLACK"];
                missionNameLabel.HorizontalTextAlignment = TextAlignment.Start;
                missionNameLabel.VerticalTextAlignment = TextAlignment.End;
                missionNameLabel.FontSize = 14;

                // The text comes from MissionName, and the colour comes from IsCompleted through
                // MissionNameColorConverter.
                missionNameLabel.SetBinding(Label.TextProperty, "MissionName");

                missionNameLabel.SetBinding(Label.TextProperty, new Binding("MissionName", BindingMode.OneWay));
                missionNameLabel.SetBinding(Label.TextColorProperty, new Binding("IsCompleted", BindingMode.OneWay, converter: new MissionNameColorConverter()));


                // A label one unit high with the COLOR_TEXT_GRAY2 background acts as a
                // strike-through line over the name. It shares the 25-high grid with the name,
                // sits 12 down and is shown only while IsCompleted is true.
                var boxView = new Label();
                boxView.HorizontalTextAlignment = TextAlignment.Start;
                boxView.HorizontalOptions = LayoutOptions.StartAndExpand;
                boxView.BackgroundColor = (Color)this.DefaultResource["COLOR_TEXT_GRAY2"];
                boxView.HeightRequest = 1;
                boxView.VerticalOptions = LayoutOptions.Center;
                boxView.Margin = new Thickness(0,12,0,0);
                boxView.SetBinding(Grid.IsVisibleProperty, "IsCompleted");
                boxView.WidthRequest = fWidthTmp;

                mainFlexLayout.Children.Add(missionNameLabel);
                mainFlexLayout.Children.Add(boxView);


                var notiFlexLayout = new Grid() { };
                notiFlexLayout.HeightRequest = 12;
                notiFlexLayout.HorizontalOptions = LayoutOptions.Fill;
                notiFlexLayout.VerticalOptions = LayoutOptions.Center;


                // Alert icon cell: three 12 by 12 images share one grid cell, each with its own
                // visibility rule. The on icon uses MissionAlertCompletedConverter on IsCompleted,
                // the first off icon shows while IsCompleted is true, and the second off icon uses
                // MissionAlertNoneTimeConverter on MissionTime.
                var alertStackLayout = new Grid() { };
                alertStackLayout.WidthRequest = 12;
                alertStackLayout.HeightRequest = 12;
                alertStackLayout.ColumnSpacing = 0;
                alertStackLayout.RowSpacing = 0;
                alertStackLayout.HorizontalOptions = LayoutOptions.Start;


                var imgAlert = new Image();
                imgAlert.WidthRequest = 12;
                imgAlert.HeightRequest = 12;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgAlert.Source = ImageResources.ImageResourceSource("btnNotiOnGray.png");

                });
                imgAlert.SetBinding(Image.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay, converter: new MissionAlertCompletedConverter()));

                var imgAlertCompleted = new Image();
                imgAlertCompleted.WidthRequest = 12;
                imgAlertCompleted.HeightRequest = 12;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgAlertCompleted.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
                });
                imgAlertCompleted.SetBinding(Image.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay));


                var imgAlertNoneTime = new Image();
                imgAlertNoneTime.WidthRequest = 12;
                imgAlertNoneTime.HeightRequest = 12;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgAlertNoneTime.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
                });
                imgAlertNoneTime.SetBinding(Image.IsVisibleProperty, new Binding("MissionTime", BindingMode.OneWay, converter: new MissionAlertNoneTimeConverter()));


                alertStackLayout.Children.Add(imgAlert);
                alertStackLayout.Children.Add(imgAlertCompleted);
                alertStackLayout.Children.Add(imgAlertNoneTime);


                var notiLabel = new Label() { };
                notiLabel.HeightRequest = 20;
                notiLabel.Margin = new Thickness(12, 0, 0, 0);
                notiLabel.HorizontalTextAlignment = TextAlignment.Start;
                notiLabel.HorizontalOptions = LayoutOptions.Fill;
                notiLabel.VerticalOptions = LayoutOptions.Center;
                notiLabel.FontSize = 10;
                notiLabel.LineBreakMode = LineBreakMode.TailTruncation;
                notiLabel.FontAttributes = FontAttributes.None;
                notiLabel.TextColor = (Color)this.DefaultResource["COLOR_TEXT_GRAY2"];

                // The reminder text next to the icon comes from MissionTime through
                // MissionTimeConverter.
                notiLabel.SetBinding(Label.TextProperty, new Binding("MissionTime", BindingMode.OneWay, converter: new MissionTimeConverter()));


                notiFlexLayout.Children.Add(alertStackLayout);
                notiFlexLayout.Children.Add(notiLabel);



                contentMissionName.Children.Add(mainFlexLayout);
                contentMissionName.Children.Add(notiFlexLayout);



                // Narrow cell that shows the new marker while IsNew is true; tapping it opens the
                // detail, like the name column.
                var contentBtnNext = new Grid();
                contentBtnNext.WidthRequest = 24;
                contentBtnNext.VerticalOptions = LayoutOptions.Fill;
                contentBtnNext.GestureRecognizers.Add(tapGestureRecognizerContent);

                var imgNext = new Image();
                imgNext.WidthRequest = 24;
                imgNext.HeightRequest = 24;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgNext.Source = ImageResources.ImageResourceSource("imgnewstory.png");
                });

                imgNext.SetBinding(Image.IsVisibleProperty,"IsNew");

                contentBtnNext.Children.Add(imgNext);


                // End-aligned arrow cell, also wired to the shared recognizer.
                var contentBtnLog = new Grid();
                contentBtnLog.HorizontalOptions = LayoutOptions.End;
                contentBtnLog.GestureRecognizers.Add(tapGestureRecognizerContent);

                var imgLog = new Image();
                imgLog.WidthRequest = 24;
                imgLog.HeightRequest = 24;
                imgLog.VerticalOptions = LayoutOptions.Center;
                imgLog.HorizontalOptions = LayoutOptions.End;

                Device.BeginInvokeOnMainThread(() =>
                {
                    imgLog.Source = ImageResources.ImageResourceSource("btnPaginationNext.png");
                });

                contentBtnLog.Children.Add(imgLog);



                // Diary preview, shown while IsExistDiary is true. It holds an arrow, a 64 by 64
                // thumbnail and up to three lines of diary text, with a transparent button laid
                // over them that opens the diary page.
                var contentDiarySmall = new Grid();

                contentDiarySmall.SetBinding(IsVisibleProperty, "IsExistDiary");

                var footerMainStackLayout = new StackLayout();
                footerMainStackLayout.Orientation = StackOrientation.Horizontal;
                footerMainStackLayout.Spacing = 0;
                footerMainStackLayout.HeightRequest = 64;
                footerMainStackLayout.Padding = new Thickness(24, 0, 16, 0);

                var imgSubdirectoryArrowRight = new Image();
                imgSubdirectoryArrowRight.WidthRequest = 16;
                imgSubdirectoryArrowRight.HeightRequest = 16;
                imgSubdirectoryArrowRight.Margin = new Thickness(0, 0, 8, 0);
                imgSubdirectoryArrowRight.VerticalOptions = LayoutOptions.Start;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgSubdirectoryArrowRight.Source = ImageResources.ImageResourceSource("icSubdirectoryArrowRight.png");
                });


                var thumbnailStackLayout = new Grid();
                thumbnailStackLayout.RowDefinitions.Add(new RowDefinition { Height = 64 });
                thumbnailStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 64 });
                thumbnailStackLayout.Margin = new Thickness(0, 0, 8, 0);
                thumbnailStackLayout.VerticalOptions = LayoutOptions.Start;

                var imgThumbnail = new Image();
                imgThumbnail.WidthRequest = 64;
                imgThumbnail.HeightRequest = 64;
                imgThumbnail.Aspect = Aspect.AspectFill;
                imgThumbnail.BackgroundColor = Color.FromHex("F4F4F4");

                // The remote thumbnail is loaded only when a URL exists. The two converters on
                // DiaryImage1_Thumbnail decide whether it or the built-in default image is
                // visible.
                if (!String.IsNullOrEmpty(missionData.DiaryImage1_Thumbnail))
                {
                    imgThumbnail.Source = new CommonUtils().GetImageByURLResize(missionData.DiaryImage1_Thumbnail, 64, 64);
                }
               
                imgThumbnail.SetBinding(IsVisibleProperty, new Binding("DiaryImage1_Thumbnail", BindingMode.OneWay, converter: new ThumbnailIsVisibleConverter()));


                var imgThumbnailDefault = new Image();
                imgThumbnailDefault.WidthRequest = 64;
                imgThumbnailDefault.HeightRequest = 64;
                imgThumbnailDefault.Aspect = Aspect.AspectFill;
                imgThumbnailDefault.BackgroundColor = Color.FromHex("F4F4F4");

                Device.BeginInvokeOnMainThread(() =>
                {
                    imgThumbnailDefault.Source = ImageResources.ImageResourceSource("imageOffTextOn.png");
                });


                imgThumbnailDefault.SetBinding(IsVisibleProperty, new Binding("DiaryImage1_Thumbnail", BindingMode.OneWay, converter: new ThumbnailDefaultIsVisibleConverter()));


                var diaryLabel = new MultiLineLabel();
                
                diaryLabel.Margin = new Thickness(0, 8, 0, 8);
                diaryLabel.FontSize = 12;
                // The text width is this view's width less the footer's 24 and 16 padding, the
                // arrow's 16 width and 8 margin, and the 64 thumbnail. A Width of 360 gives 360 -
                // 128 = 232.
                diaryLabel.WidthRequest = Width - footerMainStackLayout.Padding.Left - footerMainStackLayout.Padding.Right - imgSubdirectoryArrowRight.WidthRequest - imgSubdirectoryArrowRight.Margin.Right - imgThumbnail.WidthRequest;
                diaryLabel.TextColor = (Color)this.DefaultResource["COLOR_TEXT_GRAY"];
                diaryLabel.Lines = 3;
                diaryLabel.LineBreakMode = LineBreakMode.TailTruncation;
                diaryLabel.SetBinding(Label.TextProperty, "DiaryContents");


                

                // Added after the preview content in the same grid, so this transparent button
                // covers it and receives the taps. Its handler opens the diary for this mission.
                Button btnDiary = new Button();
                btnDiary.BackgroundColor = Color.Transparent;
                btnDiary.HorizontalOptions = LayoutOptions.Fill;
                btnDiary.VerticalOptions = LayoutOptions.Fill;
                btnDiary.BindingContext = missionData;

                btnDiary.Clicked += TapGestureRecognizerMissionDiary_Tapped;



                thumbnailStackLayout.Children.Add(imgThumbnail);
                thumbnailStackLayout.Children.Add(imgThumbnailDefault);

                footerMainStackLayout.Children.Add(imgSubdirectoryArrowRight);
                footerMainStackLayout.Children.Add(thumbnailStackLayout);
                footerMainStackLayout.Children.Add(diaryLabel);

                contentDiarySmall.Children.Add(footerMainStackLayout);
                contentDiarySmall.Children.Add(btnDiary);

                
                // Write-diary footer, visible only while IsCompleted is true. Inside it,
                // IsExistDiaryConverter on IsExistDiary also decides whether the prompt shows.
                var footerEmptyStackLayout = new Grid();
                footerEmptyStackLayout.RowSpacing = 0;
                footerEmptyStackLayout.Margin = 0;
                footerEmptyStackLayout.Padding = 0;
                footerEmptyStackLayout.SetBinding(IsVisibleProperty, "IsCompleted");


                var footerStackLayout = new StackLayout();
                
                footerStackLayout.Orientation = StackOrientation.Vertical;
               
                footerStackLayout.Spacing = 0;

                footerStackLayout.SetBinding(IsVisibleProperty, new Binding("IsExistDiary", BindingMode.TwoWay, converter: new IsExistDiaryConverter()));

                var imgWriteDiaryTop = new Image();
                imgWriteDiaryTop.WidthRequest = 8;
                imgWriteDiaryTop.HeightRequest = 4;
                imgWriteDiaryTop.VerticalOptions = LayoutOptions.Center;
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgWriteDiaryTop.Source = ImageResources.ImageResourceSource("imgWriteDiaryTop.png");
                });



                Grid footerInButtonStackLayout = new Grid();
                footerInButtonStackLayout.RowSpacing = 0;
                footerInButtonStackLayout.Padding = new Thickness(0, 0, 0, 12);


                // Opens today's diary page for this mission through btnRecordMyMission_Clicked.
                var btnDiaryNew = new Button();
                btnDiaryNew.WidthRequest = 240;
                btnDiaryNew.HeightRequest = 36;
                btnDiaryNew.CornerRadius = 4;
                btnDiaryNew.BackgroundColor = Color.FromHex("2196F3");
                btnDiaryNew.HorizontalOptions = LayoutOptions.Center;
                btnDiaryNew.VerticalOptions = LayoutOptions.Center;
                btnDiaryNew.BindingContext = missionData;
                btnDiaryNew.TextColor = Color.White;
                btnDiaryNew.FontSize = 12;
                btnDiaryNew.FontAttributes = FontAttributes.Bold;
                btnDiaryNew.Text = AppResources.challenge_mission_mymission_today_6;
                btnDiaryNew.Clicked += btnRecordMyMission_Clicked;
                footerInButtonStackLayout.Children.Add(btnDiaryNew);
                

                footerStackLayout.Children.Add(imgWriteDiaryTop);
                footerStackLayout.Children.Add(footerInButtonStackLayout);
                footerEmptyStackLayout.Children.Add(footerStackLayout);

                // Row order is checkbox, name column, new marker, then arrow. The row, the diary
                // preview and the write footer are then stacked vertically and added to the list.
                mainContentStackLayout.Children.Add(contentCheckBoxOff);
                mainContentStackLayout.Children.Add(contentMissionName);
                mainContentStackLayout.Children.Add(contentBtnNext);
                mainContentStackLayout.Children.Add(contentBtnLog);

                mainStackLayout.Children.Add(mainContentStackLayout);
                mainStackLayout.Children.Add(contentDiarySmall);
                mainStackLayout.Children.Add(footerEmptyStackLayout);

                pnllistMission.Children.Add(mainStackLayout);
            }
        }

        /// <summary>
        /// Gets the mission from the tapped view's binding context. Because GetType is compared,
        /// only exact StackLayout, Grid and Button types match; a subclass of those falls through
        /// and nothing opens.
        /// </summary>
        private void TapGestureRecognizerContent_Tapped(object sender, EventArgs e)
        {
            MissionInfoModel missionInfoModel = null;
            if (sender.GetType() == typeof(StackLayout))
            {
                missionInfoModel = (MissionInfoModel)((StackLayout)sender).BindingContext;
            }
            else if (sender.GetType() == typeof(Grid))
            {
               missionInfoModel = (MissionInfoModel)((Grid)sender).BindingContext;
            }
            else if (sender.GetType() == typeof(Button))
            {
                missionInfoModel = (MissionInfoModel)((Button)sender).BindingContext;
            }

            if (missionInfoModel == null)
            {
                if (missionInfoModel == null)
                    return;
            }

            goMissionDetailPage(sender, missionInfoModel);
        }

        /// <summary>
        /// Write-diary button: opens the diary page for the bound mission. A null sender or binding
        /// context does nothing.
        /// </summary>
        private void btnRecordMyMission_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;

            if (button == null)
            {
                return;
            }

            var missionInfoModel = (MissionInfoModel)button.BindingContext;
            if (missionInfoModel == null)
                return;



            goMissionDiaryPage(missionInfoModel.MissionLibraryID);
        }


        /// <summary>
        /// Diary preview overlay: takes the same path as the write button and opens the diary page
        /// for the bound mission's library ID.
        /// </summary>
        private void TapGestureRecognizerMissionDiary_Tapped(object sender, EventArgs e)
        {
            var button = (Button)sender;

            if (button == null)
            {
                return;
            }

            var missionInfoModel = (MissionInfoModel)button.BindingContext;
            if (missionInfoModel == null)
                return;

            goMissionDiaryPage(missionInfoModel.MissionLibraryID);
        }

        /// <summary>
        /// Creates a diary page for today's local date, formatted yyyy-MM-dd, and the given mission
        /// library ID, replacing any earlier reference. Closing it closes all open child pages. Its
        /// EvtUpdate reloads the dashboard whatever its bool value is.
        /// </summary>
        private void goMissionDiaryPage(string strMissionLibraryID)
        {
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage = null;
            }

            DateTime now = DateTime.Now;

            m_MissionDiaryPage = new MissionDiaryPage(now.ToString("yyyy-MM-dd"), strMissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;

            evtShowPage.Invoke(this, m_MissionDiaryPage);
        }

        private void M_MissionDiaryPage_EvtUpdate(object sender, bool bComplete)
        {
            GetDashboardData();
        }

        /// <summary>
        /// For a known grade code, shows that grade's image and hides the percentage label. An
        /// unknown, empty or null code leaves the label visible and clears the image source.
        /// </summary>
        private void SetGradeImage(string value)
        {
            string path = PATH_IMAGE_RESOURCES;
            string image = "";

            lblGoalPER_WelveTra.IsVisible = false;
            sfGaugeValueGridImage.IsVisible = true;

            switch (value)
            {
                case "AP":
                    image = IMAGE_GRADE_ALPHABET_AP;
                    // A resource name is the namespace prefix, a dot and the file name, looked up
                    // in the assembly that holds ImageFileExtension. For example, "B" loads
                    // "RenvoVio.X.Base.Resource.Images.imgGradeAlphabetB.png".
                    var imageSourceAP = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceAP;
                    
                    break;
                case "A":
                    image = IMAGE_GRADE_ALPHABET_A;
                    var imageSourceA = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceA;
                    
                    break;
                case "AM":
                    image = IMAGE_GRADE_ALPHABET_AM;
                    var imageSourceAM = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceAM;
                    
                    break;
                case "BP":
                    image = IMAGE_GRADE_ALPHABET_BP;
                    var imageSourceBP = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceBP;
                    
                    break;
                case "B":
                    image = IMAGE_GRADE_ALPHABET_B;
                    var imageSourceB = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceB;
                    
                    break;
                case "BM":
                    image = IMAGE_GRADE_ALPHABET_BM;
                    var imageSourceBM = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceBM;
                    
                    break;
                case "CP":
                    image = IMAGE_GRADE_ALPHABET_CP;
                    var imageSourceCP = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceCP;
                    
                    break;
                case "C":
                    image = IMAGE_GRADE_ALPHABET_C;
                    var imageSourceC = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceC;
                    
                    break;
                case "CM":
                    image = IMAGE_GRADE_ALPHABET_CM;
                    var imageSourceCM = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceCM;
                    
                    break;
                case "DP":
                    image = IMAGE_GRADE_ALPHABET_DP;
                    var imageSourceDP = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceDP;
                    
                    break;
                case "D":
                    image = IMAGE_GRADE_ALPHABET_D;
                    var imageSourceD = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceD;
                   
                    break;
                case "DM":
                    image = IMAGE_GRADE_ALPHABET_DM;
                    var imageSourceDM = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceDM;
                    
                    break;
                case "F":
                    image = IMAGE_GRADE_ALPHABET_F;
                    var imageSourceF = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    sfGaugeValueGridImage.Source = imageSourceF;
                    
                    break;
                // String cases match case-sensitively, so "b" also ends up here.
                default:
                    lblGoalPER_WelveTra.IsVisible = true;
                    sfGaugeValueGridImage.Source = "";
                    break;
            }
        }

        /// <summary>
        /// Forwards the report button click with the original sender and arguments.
        /// </summary>
        private void ViewReport_Clicked(object sender, EventArgs e)
        {
            evtViewReport_Clicked.Invoke(sender, e);
        }

        /// <summary>
        /// Shows loading, tells the host which entry type the tapped button stands for, and clears
        /// loading two seconds later whatever the host did.
        /// </summary>
        private void AddViewWelveTra_Clicked(object sender, EventArgs e)
        {
            SetIsLoading(true);

            int entertype = 0;

            // Matching uses each button's Id. Buttons 1 to 4 map to 0, 2, 1 and 1; a sender that
            // matches none keeps 0.
            if (((Button)sender).Id == btnAddViewWelveTra1.Id)
            {
                entertype = 0;
            }
            else if (((Button)sender).Id == btnAddViewWelveTra2.Id)
            {
                entertype = 2;
            }
            else if (((Button)sender).Id == btnAddViewWelveTra3.Id)
            {
                entertype = 1;
            }
            else if (((Button)sender).Id == btnAddViewWelveTra4.Id)
            {
                entertype = 1;
            }

            evtAddViewWelveTra_Clicked.Invoke(sender, entertype);

            // The timer callback returns false, so it runs once.
            Device.StartTimer(TimeSpan.FromSeconds(2.0), () =>
            {
                SetIsLoading(false);

                return false;
            });
        }


        /// <summary>
        /// Opens the my-mission page with an entry number chosen by the tapped button, passing the
        /// number both to the constructor and to the Page property. Loading is cleared by a
        /// one-shot two-second timer.
        /// </summary>
        private void AddViewMission_Clicked(object sender, EventArgs e)
        {
            SetIsLoading(true);

            int iEntry = 0;

            // btnAddViewMission1 gives 1, btnAddViewMission2 gives 2 and btnAddViewMission gives
            // 0; any other sender keeps 0.
            if (((Button)sender).Id == btnAddViewMission1.Id)
            {
                iEntry = 1;
            }
            else if (((Button)sender).Id == btnAddViewMission2.Id)
            {
                iEntry = 2;
            }
            else if (((Button)sender).Id == btnAddViewMission.Id)
            {
                iEntry = 0;
            }

            if (m_MyMissionPage != null)
            {
                m_MyMissionPage = null;
            }

            m_MyMissionPage = new MyMissionPage((ChallengeLandingModel)null, iEntry);
            m_MyMissionPage.evtClose += View_EvtClose;
            m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;
            m_MyMissionPage.Page = iEntry;

            evtShowPage.Invoke(sender, m_MyMissionPage);


            Device.StartTimer(TimeSpan.FromSeconds(2.0), () =>
            {
                SetIsLoading(false);

                return false;
            });
        }

        private void M_MyMissionPage_EvtUpdate(object sender, string e)
        {
            GetDashboardData();
        }

        /// <summary>
        /// Opens the my-mission page with entry 0 and no landing data. Unlike
        /// AddViewMission_Clicked, it does not change the loading flag.
        /// </summary>
        private void AddMission_Clicked(object sender, EventArgs e)
        {
            if (m_MyMissionPage != null)
            {
                m_MyMissionPage = null;
            }

            m_MyMissionPage = new MyMissionPage((ChallengeLandingModel)null, 0);
            m_MyMissionPage.evtClose += View_EvtClose;
            m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;

            evtShowPage.Invoke(sender, m_MyMissionPage);
        }

        /// <summary>
        /// Called by the host: it stores the landing data and builds the page on a background task,
        /// so the call returns at once.
        /// </summary>
        public void MainView_AddMission_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            this.challengeLandingModel = challengeLandingModel;

            Task.Run(AddMissionPageCreate);
        }

        /// <summary>
        /// Waits 500 ms on the pool thread, then builds and shows the page on the main thread. The
        /// page gets the stored landing model and is shown with btnAddMission as the sender.
        /// </summary>
        private void AddMissionPageCreate()
        {
            System.Threading.Thread.Sleep(500);
            Device.BeginInvokeOnMainThread(() =>
            {
                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage = null;
                }

                m_MyMissionPage = new MyMissionPage(challengeLandingModel, 0);
                m_MyMissionPage.evtClose += View_EvtClose;
                m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;


                // Only the two mission landing codes subscribe to evtIsActivity. A null model or
                // any other code opens the page without that subscription.
                if (challengeLandingModel != null)
                {
                    if (challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_LIBRARY ||
                        challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_CARD)
                    {
                        m_MyMissionPage.evtIsActivity += M_MyMissionPage_EvtIsActivity;
                    }
                }

                evtShowPage.Invoke(btnAddMission, m_MyMissionPage);
            });
        }

        /// <summary>
        /// When the page reports true and is still open, calls its MyMissionTodayMissionViewPlus;
        /// false does nothing.
        /// </summary>
        private void M_MyMissionPage_EvtIsActivity(object sender, bool e)
        {
            if (e && m_MyMissionPage != null)
            {
                m_MyMissionPage.MyMissionTodayMissionViewPlus();
            }
        }
        /// <summary>
        /// Opens the detail page for the mission bound to the tapped button.
        /// </summary>
        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            var missionInfoModel = (MissionInfoModel)((Button)sender).BindingContext;

            goMissionDetailPage(sender, missionInfoModel);
        }

        /// <summary>
        /// Creates a detail page for the mission, using the current local time as its date and the
        /// mission's IsNew flag. The page is set up and its handlers attached before InitData is
        /// called and before it is handed to the host. Its EvtChanged reloads the dashboard.
        /// </summary>
        private void goMissionDetailPage(object sender, MissionInfoModel missionInfoModel)
        {
            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }

            DateTime now = DateTime.Now;


            m_MissionDetailPage = new MissionDetailPage();
            m_MissionDetailPage.MissionDate = now;
            m_MissionDetailPage.IsNewLoad = missionInfoModel.IsNew;
            m_MissionDetailPage.MissionLibraryID = missionInfoModel.MissionLibraryID;
            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
            m_MissionDetailPage.InitData();

            evtShowPage.Invoke(sender, m_MissionDetailPage);
        }

        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            GetDashboardData();
        }

        /// <summary>
        /// Toggles a mission's completion for today. The change is applied to the model first and
        /// then sent to the server, and the reply handler undoes it if the server returns nothing.
        /// </summary>
        private void BtnCheck_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;

            if (button == null)
            {
                return;
            }

   
            m_CheckMissionInfoModel = (MissionInfoModel)button.BindingContext;

            if (m_CheckMissionInfoModel == null)
            {
                return;
            }

            // 챌린지를 끝난 SP의 경우 실천여부가 FALSE
            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                // A user whose challenge has ended cannot change completion. A message with one
                // button is shown and the model is left unchanged.
                evtMessageBox(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_60, new string[] { AppResources.common_string_1 });
                return;
            }


            // A past mission that is not checkable is refused the same way. A non-checkable
            // mission with any other DateKind still goes through.
            if (!m_CheckMissionInfoModel.IsCheckable && m_CheckMissionInfoModel.DateKind == "PAST")
            {
                evtMessageBox(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_7, new string[] { AppResources.common_string_1 });
                return;
            }

            // The toggle happens before the request, so the value sent below is the new state.
            m_CheckMissionInfoModel.IsCompleted = !m_CheckMissionInfoModel.IsCompleted;

            var now = DateTime.Now;

            ClsMissionComplete missionCompleteViewModel = new ClsMissionComplete();
            missionCompleteViewModel.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButton;
            // Sends the new state with today's local date (yyyy-MM-dd) and the IDs from the
            // singleton. The result arrives in SetMissionCompleteViewModel_EvtCheckRadioButton.
            missionCompleteViewModel.RequestSetMissionComplete(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID, now.ToString("yyyy-MM-dd"), m_CheckMissionInfoModel.IsCompleted, m_CheckMissionInfoModel.MissionLibraryID);
        }

        /// <summary>
        /// Handles the completion reply. A null detail counts as failure and flips the stored
        /// mission back without a reload. Otherwise the dashboard is reloaded, after an optional
        /// prompt.
        /// </summary>
        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, Mission.Model.MissionDetailModel missionDetailModel)
        {
            if (missionDetailModel == null)
            {
                m_CheckMissionInfoModel.IsCompleted = !m_CheckMissionInfoModel.IsCompleted;

                return;
            }


            // The prompt is raised only for an added mission that is now completed with a
            // MissionContinueCount of at least 10. "10" prompts, while "9" or a non-numeric count
            // does not. The mission name replaces #MISSION_NAME# in the message.
            if (missionDetailModel.IsAddMission)
            {
                if (missionDetailModel.IsCompleted)
                {
                    // 완료 탭 N개 카운트
                    Int32 todayCount = 0;
                    Int32.TryParse(missionDetailModel.MissionContinueCount, out todayCount);
                    if (todayCount >= 10)
                    {
                        if (evtCheckMissionContinue != null)
                            evtCheckMissionContinue(AppResources.challenge_mission_missionlibrary_10, AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName), new string[] { AppResources.challenge_mission_missionlibrary_12, AppResources.common_string_10 });
                    }
                }
            }

            // The reload runs for every non-null reply, whether or not the prompt was raised.
            GetDashboardData();
        }

        /// <summary>
        /// Forwards the open-chat URL to the host only when a dashboard is loaded and the URL is
        /// not empty.
        /// </summary>
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            if (clsChallengeDashboardModel != null && !String.IsNullOrEmpty(clsChallengeDashboardModel.OpenChatUrl))
            {

                evtGoOpenChatting_Clicked?.Invoke(sender, clsChallengeDashboardModel.OpenChatUrl);
            }

        }

        /// <summary>
        /// Toggles IsSelected on a tapped ClsMyMissionCard; items of any other type are ignored.
        /// </summary>
        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsMyMissionCard selectedItem = e.Item as ClsMyMissionCard;

            if (selectedItem == null)
                return;

           

            selectedItem.IsSelected = !selectedItem.IsSelected;
        }

        /// <summary>
        /// Closes every open child page, whichever one raised the close. It goes through
        /// my-mission, detail, diary, badge and library in that order, and for each non-null page
        /// disposes it, raises evtClose with it and clears the field. A second call finds every
        /// field null and does nothing.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MyMissionPage != null)
            {
                m_MyMissionPage.Dispose();
                evtClose.Invoke(sender, m_MyMissionPage);
                m_MyMissionPage = null;

            }

            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage.Dispose();
                evtClose.Invoke(sender, m_MissionDetailPage);
                m_MissionDetailPage = null;
            }

            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage.Dispose();
                evtClose.Invoke(sender, m_MissionDiaryPage);
                m_MissionDiaryPage = null;
            }

            if (badgeDetailPage != null)
            {
                badgeDetailPage.Dispose();
                evtClose.Invoke(sender, badgeDetailPage);
                badgeDetailPage = null;
            }

            // The library page is only passed to evtClose and cleared.
            if (m_MissionLibraryPage != null)
            {
                evtClose.Invoke(sender, m_MissionLibraryPage);
                m_MissionLibraryPage = null;
            }
        }

        /// <summary>
        /// Asks the server to close the current notice. Without IDs it only clears loading; without
        /// a popup or a PopupType it does nothing at all. The popup type is sent as Code.
        /// </summary>
        private void CloseNotiViewButton_Clicked(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID) ||
                String.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID))
            {
                SetIsLoading(false);
                return;
            }

            if (clsChallengeDashboardModel != null && clsChallengeDashboardModel.MyPopupView != null)
            {
                if (!String.IsNullOrEmpty(clsChallengeDashboardModel.MyPopupView.PopupType))
                {
                    var httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("CUID", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("ChallengeID", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("Code", clsChallengeDashboardModel.MyPopupView.PopupType),
                        new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion",RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().PhoneModel)
                    });
                    SetIsLoading(true);
                    SetNotiViewClose(httpContent);
                }
            }
        }

        /// <summary>
        /// Posts the close request. On success it runs PopNotiChange on the current model and lays
        /// out the notice panel again.
        /// </summary>
        public async void SetNotiViewClose(HttpContent httpContent)
        {
            var network = new Network();

            var url = URL_SET_ABNORMALDATA_CLOSE;
            var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess)
            {
                if (clsChallengeDashboardModel != null)
                {
                    clsChallengeDashboardModel.PopNotiChange();

                    SetNotiHelperView();
                }
            }

            // Loading is cleared whether the request succeeded or failed.
            SetIsLoading(false);
        }

      


        #region IDisposable Support

        /// <summary>
        /// Releases the child pages, clears the resource dictionary, passes ScrollMainView to
        /// CommonUtils.RemoveSubview and drops the models. The flag is set first, so a repeated
        /// call returns at once. The disposing argument is not checked.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                // 하위 클래스를 폐기합니다.

                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage.Dispose();
                }
                m_MissionDiaryPage = null;

                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage.Dispose();
                }
                m_MyMissionPage = null;

                if (m_MissionDetailPage != null)
                {
                    m_MissionDetailPage.Dispose();
                }
                m_MissionDetailPage = null;

                if (badgeDetailPage != null)
                {
                    badgeDetailPage.Dispose();
                    badgeDetailPage = null;
                }

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                CommonUtils.RemoveSubview(ScrollMainView);
                clsChallengeDashboardModel = null;
                m_CheckMissionInfoModel = null;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // Runs the release logic above with disposing set to true.
            Dispose(true);
        }
        #endregion

        
    }
}
