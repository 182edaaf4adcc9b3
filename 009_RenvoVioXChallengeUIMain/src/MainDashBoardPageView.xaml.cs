/*
 * Fills a challenge dashboard with two panels, one for a grade, change ratio, two progress figures
 * and ranking, and one for mission achievement and ranking, and passes its button taps to the
 * hosting page through events. The host assigns clsChallengeDashboardModel, can call InitData to
 * reset every label to a placeholder, then calls SetDashboardData, which runs SetWelveTraData and
 * then SetMissionData. Numeric fields arrive as strings and are parsed leniently, so values that
 * do not parse show as zero instead of raising errors. Mission buttons build a MyMissionPage and
 * hand it to the host through evtShowPage. The view keeps that page in m_MyMissionPage until a
 * close event disposes it and reports it through evtClose.
 */
using System;
using System.Reflection;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class MainDashBoardPageView : ContentView
    {
        /// <summary>
        /// Source for both fill methods. It must be assigned before SetDashboardData runs.
        /// SetWelveTraData can also write back to it, normalising an empty TotalChangeRatio to "-".
        /// </summary>
        public ChallengeDashboardModel clsChallengeDashboardModel { get; set; }
       
        /// <summary>
        /// Raised after the current mission page has been disposed. The host is expected to remove
        /// that page here.
        /// </summary>
        public event EventHandler<ContentPage> evtClose;
        /// <summary>
        /// Carries a newly built MyMissionPage for the host to display. It is invoked without a
        /// null check, so the mission buttons need a subscriber.
        /// </summary>
        public event EventHandler<ContentPage> evtShowPage;
        /// <summary>
        /// Carries the index chosen by AddViewWelveTra_Clicked. It is invoked without a null check.
        /// </summary>
        public event EventHandler<int> evtAddViewWelveTra_Clicked;
        /// <summary>
        /// Carries the model's OpenChatUrl, and is raised only when that URL is non-empty.
        /// </summary>
        public event EventHandler<string> evtGoOpenChatting_Clicked;
        public event EventHandler evtViewReport_Clicked;
        /// <summary>
        /// Relays the string array raised by the current mission page's EvtTakePhoto.
        /// </summary>
        public event EventHandler<string[]> EvtTakePhoto;

        /// <summary>
        /// Each grade image is loaded as an embedded resource named by this prefix, a dot and one
        /// of the file names below. For example, "A" resolves to
        /// RenvoVio.X.Base.Resource.Images.imgGradeAlphabetA.png.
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
        /// The mission page currently handed to the host, or null. The mission buttons replace it,
        /// and View_EvtClose clears it.
        /// </summary>
        private MyMissionPage m_MyMissionPage;

        public MainDashBoardPageView()
        {
            InitializeComponent();

            // Both panels are sized to the full display width, so each takes one screen width of
            // the page.
            this.gridPageviewWelveTra.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
            this.gridPageviewMission.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
        }

        /// <summary>
        /// Restores the placeholders, "-" for main values and empty text for sub labels, and shows
        /// the no-mission panel. Use it before data arrives, because the fill methods leave a label
        /// unchanged when its block fails.
        /// </summary>
        public void InitData()
        {
            this.lblGoalPER_WelveTra.Text = "-";
            this.lblGoalPER_WelveTraSub.Text = "";

            this.lblGoalRank_WelveTra.Text = "-";
            this.lblGoalRank_WelveTraSub.Text = "";

            this.lblDiffSMM.Text = "";
            this.lblGoalSMM.Text = "";

            this.lblDiffBFM.Text = "";
            this.lblGoalBFM.Text = "";

            this.pnlNoMisson.IsVisible = true;
            this.lblGoalPER_Mission.Text = "-";
            this.lblGoalPER_MissionSub.Text = "";

            this.lblGoalRank_Mission.Text = "-";
            this.lblGoalRank_MissionSub.Text = "";
        }

        /// <summary>
        /// Order matters only in that both methods write to separate labels. The mission part runs
        /// even when the first part logged an error.
        /// </summary>
        public void SetDashboardData()
        {
            SetWelveTraData();
            SetMissionData();
        }

        /// <summary>
        /// If the model is null, each try block below throws on its first access and only logs the
        /// error. The labels then keep whatever InitData last wrote.
        /// </summary>
        private void SetWelveTraData()
        {
            string strText = "";

            try
            {
                this.SetGradeImage(this.clsChallengeDashboardModel.TotalGrade);

                strText = AppResources.challenge_main_challengeachievement_4;

                // An empty or "-" ratio is stored back as "-". The template is also stripped of
                // "%" so the text does not read as "-%". A ratio of "12" simply replaces #PERCENT#
                // and keeps the template's own percent sign.
                if (string.IsNullOrEmpty(this.clsChallengeDashboardModel.TotalChangeRatio) || this.clsChallengeDashboardModel.TotalChangeRatio == "-")
                {
                    this.clsChallengeDashboardModel.TotalChangeRatio = "-";
                    this.lblGoalPER_WelveTraSub.Text = strText.Replace("#PERCENT#", this.clsChallengeDashboardModel.TotalChangeRatio).Replace("%", "");
                }
                else
                {
                    this.lblGoalPER_WelveTraSub.Text = strText.Replace("#PERCENT#", this.clsChallengeDashboardModel.TotalChangeRatio);
                }

                
            }
            catch (Exception exc)
            {
                System.Console.WriteLine("ERROR : " + exc.ToString());
            }

            float DiffSMM_Recent = 0;
            float DiffSMM_Start = 0;
            float DiffBFM_Recent = 0;
            float DiffBFM_Start = 0;

            float SMM_Recent = 0;
            float SMM_Start = 0;
            float BFM_Recent = 0;
            float BFM_Start = 0;

            int Ranking = 0;
            int RankingTotalCount = 0;

            string strDiffSMM_Recent = string.Empty;
            string strDiffSMM_Start = string.Empty;
            string strDiffBFM_Recent = string.Empty;
            string strDiffBFM_Start = string.Empty;

            string strSMM_Recent = string.Empty;
            string strSMM_Start = string.Empty;
            string strBFM_Recent = string.Empty;
            string strBFM_Start = string.Empty;

            string strRanking = string.Empty;
            string strRankingTotalCount = string.Empty;

            // float.TryParse and int.TryParse leave 0 when a string is null, "-" or not a number
            // in the current culture. Such values are then treated exactly like a real zero below.
            try
            {
                DiffSMM_Recent = 0;
                float.TryParse(this.clsChallengeDashboardModel.DiffSMM_Recent, out DiffSMM_Recent);

                DiffSMM_Start = 0;
                float.TryParse(this.clsChallengeDashboardModel.DiffSMM_Start, out DiffSMM_Start);

                DiffBFM_Recent = 0;
                float.TryParse(this.clsChallengeDashboardModel.DiffBFM_Recent, out DiffBFM_Recent);

                DiffBFM_Start = 0;
                float.TryParse(this.clsChallengeDashboardModel.DiffBFM_Start, out DiffBFM_Start);

                SMM_Recent = 0;
                float.TryParse(this.clsChallengeDashboardModel.SMM_Recent, out SMM_Recent);

                SMM_Start = 0;
                float.TryParse(this.clsChallengeDashboardModel.SMM_Start, out SMM_Start);

                BFM_Recent = 0;
                float.TryParse(this.clsChallengeDashboardModel.BFM_Recent, out BFM_Recent);

                BFM_Start = 0;
                float.TryParse(this.clsChallengeDashboardModel.BFM_Start, out BFM_Start);

                int.TryParse(this.clsChallengeDashboardModel.Ranking, out Ranking);

                int.TryParse(this.clsChallengeDashboardModel.RankingTotalCount, out RankingTotalCount);

                // One decimal place. For example, a parsed 2.34 becomes "2.3" and -1.5 stays
                // "-1.5", with the minus sign supplied by the formatting.
                strDiffSMM_Recent = string.Format("{0:0.0}", DiffSMM_Recent);
                strDiffSMM_Start = string.Format("{0:0.0}", DiffSMM_Start);
                strDiffBFM_Recent = string.Format("{0:0.0}", DiffBFM_Recent);
                strDiffBFM_Start = string.Format("{0:0.0}", DiffBFM_Start);

                strSMM_Recent = string.Format("{0:0.0}", SMM_Recent);
                strSMM_Start = string.Format("{0:0.0}", SMM_Start);
                strBFM_Recent = string.Format("{0:0.0}", BFM_Recent);
                strBFM_Start = string.Format("{0:0.0}", BFM_Start);

                strRanking = Ranking.ToString();
                strRankingTotalCount = RankingTotalCount.ToString();
            }
            catch (Exception exc)
            {
                System.Console.WriteLine("ERROR : " + exc.ToString());
            }

            try
            {
                // Sign rules for differences: a positive value gets a leading "+", a negative one
                // keeps its own "-", and an exact zero is shown as "+0.0". A small non-zero value
                // such as 0.04 formats as "0.0" and so becomes "+0.0" through the positive branch.
                if (DiffSMM_Recent != 0)
                {
                    if (DiffSMM_Recent > 0)
                        strDiffSMM_Recent = "+" + strDiffSMM_Recent;
                }
                else
                    strDiffSMM_Recent = "+0.0";

                if (DiffSMM_Start != 0)
                {
                    if (DiffSMM_Start > 0)
                        strDiffSMM_Start = "+" + strDiffSMM_Start;
                }
                else
                    strDiffSMM_Start = "+0.0";

                // The BFM differences use the same rules, but an exact zero is shown as "-0.0"
                // instead of "+0.0".
                if (DiffBFM_Recent != 0)
                {
                    if (DiffBFM_Recent > 0)
                        strDiffBFM_Recent = "+" + strDiffBFM_Recent;
                }
                else
                    strDiffBFM_Recent = "-0.0";

                if (DiffBFM_Start != 0)
                {
                    if (DiffBFM_Start > 0)
                        strDiffBFM_Start = "+" + strDiffBFM_Start;
                }
                else
                    strDiffBFM_Start = "-0.0";

                // Absolute values get no sign when non-zero; only a zero is replaced, with "+0.0"
                // for SMM and "-0.0" for BFM. For example, a parsed 30.2 shows as "30.2".
                if (SMM_Recent == 0)
                    strSMM_Recent = "+0.0";

                if (SMM_Start == 0)
                    strSMM_Start = "+0.0";

                if (BFM_Recent == 0)
                    strBFM_Recent = "-0.0";

                if (BFM_Start == 0)
                    strBFM_Start = "-0.0";

                // The "-" decision looks at the raw model string rather than the parsed number. A
                // missing or "-" SMM_Recent therefore shows "-" even though its parsed difference
                // would have shown "+0.0".
                if (string.IsNullOrEmpty(this.clsChallengeDashboardModel.SMM_Recent) || this.clsChallengeDashboardModel.SMM_Recent == "-")
                {
                    strText = AppResources.challenge_main_inchallengepage_19;
                    this.lblDiffSMM.Text = "-";
                }
                else
                {
                    strText = AppResources.challenge_main_inchallengepage_15;
                    this.lblDiffSMM.Text = strDiffSMM_Recent;
                }

                strText = AppResources.challenge_main_inchallengepage_16;
                // strSMM_Start is empty only when the parsing block threw before formatting it.
                // Otherwise it always holds a value and the goal label is filled.
                if (!string.IsNullOrEmpty(strSMM_Start))
                {

                    // The left margin of the goal label is set to the measured width of the
                    // difference text, so "/start" is drawn right after the difference. This is
                    // why the difference label must be written first.
                    double nWidth = TextUtils.GetTextSize(this.lblDiffSMM.Text, 400, this.lblDiffSMM.FontSize);
                    this.lblGoalSMM.Margin = new Thickness(nWidth, this.lblGoalSMM.Margin.Top, this.lblGoalSMM.Margin.Right, this.lblGoalSMM.Margin.Bottom);
                    this.lblGoalSMM.Text = "/" + strSMM_Start;
                }

                // Same rule as SMM: the raw BFM_Recent string decides whether "-" or the signed
                // difference is shown.
                if (string.IsNullOrEmpty(this.clsChallengeDashboardModel.BFM_Recent) || this.clsChallengeDashboardModel.BFM_Recent == "-")
                {
                    strText = AppResources.challenge_main_inchallengepage_19;
                    this.lblDiffBFM.Text = "-";
                }
                else
                {
                    strText = AppResources.challenge_main_inchallengepage_15;
                    this.lblDiffBFM.Text = strDiffBFM_Recent;
                }

                strText = AppResources.challenge_main_inchallengepage_16;
                if (!string.IsNullOrEmpty(strBFM_Start))
                {
                    double nWidth = TextUtils.GetTextSize(this.lblDiffBFM.Text, 400, this.lblDiffBFM.FontSize);
                    this.lblGoalBFM.Margin = new Thickness(nWidth, this.lblGoalBFM.Margin.Top, this.lblGoalBFM.Margin.Right, this.lblGoalBFM.Margin.Bottom);
                    this.lblGoalBFM.Text = "/" + strBFM_Start;
                }

                // Ranking is shown as a bare number; an unparsable value shows "0". For example,
                // Ranking "12" and RankingTotalCount "300" give "12" followed by "/300", offset by
                // the width of "12".
                this.lblGoalRank_WelveTra.Text = strRanking;
                
                if (!string.IsNullOrEmpty(strRankingTotalCount))
                {
                    double nWidth = TextUtils.GetTextSize(this.lblGoalRank_WelveTra.Text, 400, this.lblGoalRank_WelveTra.FontSize);
                    this.lblGoalRank_WelveTraSub.Margin = new Thickness(nWidth, this.lblGoalRank_WelveTraSub.Margin.Top, this.lblGoalRank_WelveTraSub.Margin.Right, this.lblGoalRank_WelveTraSub.Margin.Bottom);
                    this.lblGoalRank_WelveTraSub.Text = "/" + strRankingTotalCount;
                }
            }
            catch(Exception exc)
            {
                System.Console.WriteLine("ERROR : " + exc.ToString());
            }
        }

        /// <summary>
        /// Every failure path leaves the no-mission panel visible with "-" and an empty sub label.
        /// The end-date check at the bottom can still hide the panel afterwards, because it runs
        /// last and overrides the earlier choice.
        /// </summary>
        private void SetMissionData()
        {
            string strText = "";

            if (this.clsChallengeDashboardModel != null)
            {
                if (this.clsChallengeDashboardModel.MissionDashboard != null)
                {
                    // The panel is shown when the mission list is null or empty. Ranking labels
                    // are still filled below in that case.
                    if (this.clsChallengeDashboardModel.MissionDashboard.MissionList != null && this.clsChallengeDashboardModel.MissionDashboard.MissionList.Count > 0)
                    {
                        this.pnlNoMisson.IsVisible = false;
                    }
                    else
                    {
                        this.pnlNoMisson.IsVisible = true;
                        this.lblGoalPER_Mission.Text = "-";
                        this.lblGoalPER_MissionSub.Text = "";
                    }

                    int nAchievement = 0;
                    int nAchievementRate = 0;

                    // Achievement text needs both a list and a MissionComplete string. For
                    // example, MissionComplete "3" and MissionCompleteAVG "75" put 3 into #NUM#
                    // and 75 into #PERCENT#. An unparsable average shows 0.
                    if (this.clsChallengeDashboardModel.MissionDashboard.MissionList != null && !string.IsNullOrEmpty(this.clsChallengeDashboardModel.MissionDashboard.MissionComplete))
                    {
                        int.TryParse(this.clsChallengeDashboardModel.MissionDashboard.MissionComplete, out nAchievement);
                        int.TryParse(this.clsChallengeDashboardModel.MissionDashboard.MissionCompleteAVG, out nAchievementRate);

                        strText = AppResources.challenge_main_inchallengepage_17;
                        this.lblGoalPER_Mission.Text = strText.Replace("#NUM#", nAchievement.ToString());

                        strText = AppResources.challenge_mission_mymission_19;
                        this.lblGoalPER_MissionSub.Text = strText.Replace("#PERCENT#", nAchievementRate.ToString());
                    }
                    else
                    {
                        this.lblGoalPER_Mission.Text = "-";
                        this.lblGoalPER_MissionSub.Text = "";
                    }

                    int nRank = 0;
                    int nRankTotalCount = 0;

                    // Unparsable or missing rank and user count fall back to 0, so these labels
                    // always show a number whenever MissionDashboard exists.
                    int.TryParse(this.clsChallengeDashboardModel.MissionDashboard.Ranking, out nRank);
                    int.TryParse(this.clsChallengeDashboardModel.MissionDashboard.ChallengeUserCount, out nRankTotalCount);

                    strText = AppResources.challenge_mission_myreport_13;
                    this.lblGoalRank_Mission.Text = strText.Replace("#RANK#", nRank.ToString());

                    strText = AppResources.challenge_main_inchallengepage_18;
                    this.lblGoalRank_MissionSub.Text = strText.Replace("#NUM#", nRankTotalCount.ToString());


                }
                else
                {
                    this.pnlNoMisson.IsVisible = true;
                    this.lblGoalPER_Mission.Text = "-";
                    this.lblGoalPER_MissionSub.Text = "";
                }                
            }
            else
            {
                this.pnlNoMisson.IsVisible = true;
                this.lblGoalPER_Mission.Text = "-";
                this.lblGoalPER_MissionSub.Text = "";
            }
            

            try
            {
                #region [챌린지 종료 후 일일 미션 숨김 처리]

                // The configured end date gets the last second of the day appended, so missions
                // stay as set until that whole day has passed. If parsing fails, DateTime.TryParse
                // sets endDate to DateTime.MinValue, so the comparison is true and the panel is
                // hidden.
                DateTime endDate = DateTime.Now;
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out endDate);

                if (DateTime.Now > endDate)
                {
                    this.pnlNoMisson.IsVisible = false;
                }

                #endregion
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Grade codes are a letter plus an optional P or M suffix, mapped one-to-one to embedded
        /// image names. Any other value, including null, hides the image source and shows
        /// lblGoalPER_WelveTra instead.
        /// </summary>
        private void SetGradeImage(string value)
        {

            string strPath = PATH_IMAGE_RESOURCES;
            string strName = "";
            // Each call starts from the image shown and the label hidden. This makes a later
            // unknown grade the only case that swaps them back.
            this.lblGoalPER_WelveTra.IsVisible = false;
            this.sfGaugeValueGridImage.IsVisible = true;

            switch (value)
            {
                case "AP":
                    strName = IMAGE_GRADE_ALPHABET_AP;

                    // The resource is read from the assembly that contains ImageFileExtension, so
                    // the images must be embedded there under PATH_IMAGE_RESOURCES.
                    ImageSource AP = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = AP;
                    break;
                case "A":
                    strName = IMAGE_GRADE_ALPHABET_A;

                    ImageSource A = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = A;
                    break;
                case "AM":
                    strName = IMAGE_GRADE_ALPHABET_AM;

                    ImageSource AM = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = AM;
                    break;
                case "BP":
                    strName = IMAGE_GRADE_ALPHABET_BP;

                    ImageSource BP = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = BP;
                    break;
                case "B":
                    strName = IMAGE_GRADE_ALPHABET_B;

                    ImageSource B = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = B;
                    break;
                case "BM":
                    strName = IMAGE_GRADE_ALPHABET_BM;

                    ImageSource BM = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = BM;
                    break;
                case "CP":
                    strName = IMAGE_GRADE_ALPHABET_CP;

                    ImageSource CP = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = CP;
                    break;
                case "C":
                    strName = IMAGE_GRADE_ALPHABET_C;

                    ImageSource C = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = C;
                    break;
                case "CM":
                    strName = IMAGE_GRADE_ALPHABET_CM;

                    ImageSource CM = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = CM;
                    break;
                case "DP":
                    strName = IMAGE_GRADE_ALPHABET_DP;

                    ImageSource DP = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = DP;
                    break;
                case "D":
                    strName = IMAGE_GRADE_ALPHABET_D;

                    ImageSource D = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = D;
                    break;
                case "DM":
                    strName = IMAGE_GRADE_ALPHABET_DM;

                    ImageSource DM = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = DM;
                    break;
                case "F":
                    strName = IMAGE_GRADE_ALPHABET_F;

                    ImageSource F = ImageSource.FromResource(strPath + "." + strName, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                    this.sfGaugeValueGridImage.Source = F;
                    break;
                default:
                    this.lblGoalPER_WelveTra.IsVisible = true;
                    // The empty string converts implicitly to an ImageSource, which clears any
                    // grade image left by an earlier call.
                    this.sfGaugeValueGridImage.Source = "";
                   break;
            }
        }

        /// <summary>
        /// Maps the tapped button to an index by comparing element Ids: button 1 gives 0, button 2
        /// gives 2, and buttons 3 and 4 both give 1. Any other sender keeps 0, and a sender that is
        /// not a Button makes the cast throw.
        /// </summary>
        private void AddViewWelveTra_Clicked(object sender, EventArgs e)
        {
            int nParam = 0;

            if (((Button)sender).Id == this.btnAddViewWelveTra1.Id)
            {
                nParam = 0;
            }
            else if (((Button)sender).Id == this.btnAddViewWelveTra2.Id)
            {
                nParam = 2;
            }
            else if (((Button)sender).Id == this.btnAddViewWelveTra3.Id)
            {
                nParam = 1;
            }
            else if (((Button)sender).Id == this.btnAddViewWelveTra4.Id)
            {
                nParam = 1;
            }

            this.evtAddViewWelveTra_Clicked(sender, nParam);

            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                return false;
            });
        }

        /// <summary>
        /// Maps the tapped button to a page index: button 1 gives 1, button 2 gives 2, and the
        /// plain button and buttons 3 and 4 give 0. An unmatched Button also falls back to 0.
        /// </summary>
        private void AddViewMission_Clicked(object sender, EventArgs e)
        {
            int nParam = 0;

            if (((Button)sender).Id == this.btnAddViewMission1.Id)
            {
                nParam = 1;
            }
            else if (((Button)sender).Id == this.btnAddViewMission2.Id)
            {
                nParam = 2;
            }
            else if (((Button)sender).Id == this.btnAddViewMission.Id || ((Button)sender).Id == this.btnAddViewMission3.Id ||
                      ((Button)sender).Id == this.btnAddViewMission4.Id)
            {
                nParam = 0;
            }

            // Before replacing a page, its handlers are removed and View_EvtClose is called while
            // m_MyMissionPage still points to it. That call disposes the old page and raises
            // evtClose for it. Doing this after the new page is created would dispose the new page
            // instead.
            if (this.m_MyMissionPage != null)
            {
                MyMissionPage oldPage = this.m_MyMissionPage;
                oldPage.evtClose -= View_EvtClose;
                oldPage.EvtUpdate -= M_MyMissionPage_EvtUpdate;
                oldPage.EvtTakePhoto -= M_MyMissionPage_EvtTakePhoto;
                View_EvtClose(oldPage, EventArgs.Empty);
                this.m_MyMissionPage = null;
            }

            // The index is passed both to the constructor and through the Page property. The
            // handlers are attached before the host receives the page, so events raised during
            // display reach this view.
            this.m_MyMissionPage = new MyMissionPage(null, nParam);

            this.m_MyMissionPage.evtClose += View_EvtClose;

            this.m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;

            this.m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

            this.m_MyMissionPage.Page = nParam;

            this.evtShowPage(sender, this.m_MyMissionPage);

            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                return false;
            });
            
        }

        /// <summary>
        /// Exceptions thrown by subscribers are caught and sent to ServerLog, so they do not
        /// propagate back into the mission page.
        /// </summary>
        private void M_MyMissionPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                EvtTakePhoto?.Invoke(sender, e);
            }
            catch (Exception exc)
            {
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Always opens the mission page at index 0. Unlike AddViewMission_Clicked, it does not
        /// detach or close a page already held; it only drops the reference.
        /// </summary>
        private void AddMission_Clicked(object sender, EventArgs e)
        {
            if (this.m_MyMissionPage != null)
            {
                this.m_MyMissionPage = null;
            }

            this.m_MyMissionPage = new MyMissionPage(null, 0);

            this.m_MyMissionPage.evtClose += View_EvtClose;

            this.m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;

            this.m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

            this.evtShowPage(sender, this.m_MyMissionPage);
        }

        /// <summary>
        /// Does nothing when the model is null or has no OpenChatUrl, and the null-conditional
        /// invoke also tolerates a missing subscriber.
        /// </summary>
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            if (this.clsChallengeDashboardModel != null)
            {
                if (!string.IsNullOrEmpty(this.clsChallengeDashboardModel.OpenChatUrl))
                {
                    evtGoOpenChatting_Clicked?.Invoke(sender, this.clsChallengeDashboardModel.OpenChatUrl);
                }
            }
        }

        private void ViewReport_Clicked(object sender, EventArgs e)
        {
            this.evtViewReport_Clicked(sender, e);
        }

        private void M_MyMissionPage_EvtUpdate(object sender, string e)
        {
            
        }

        /// <summary>
        /// Acts on the page held in m_MyMissionPage rather than on sender: it disposes that page,
        /// then passes it to evtClose with the original sender. The null guard makes repeated close
        /// events do nothing after the first one.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (this.m_MyMissionPage != null)
            {
                this.m_MyMissionPage.Dispose();

                this.evtClose(sender, this.m_MyMissionPage);

                this.m_MyMissionPage = null;
            }
        }

        private void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            var scrollLayout = sender as ScrollView;

            // The content width minus the viewport width gives the furthest horizontal offset the
            // scroll view can reach. ScrollX runs from 0 up to that value.
            var rightLimit = scrollLayout.ContentSize.Width - scrollLayout.Width;
            var xPosition = e.ScrollX;
        }
    }
}
