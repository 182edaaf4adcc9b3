/*
 * Builds a challenge summary panel. On construction it inflates its XAML, switches two section
 * titles to US resource strings when the country code is "1", then creates a
 * ChallengeWelveTraSummaryViewModelV2 from a form-encoded request body and listens to its events.
 * When the view model delivers a ChargedWelveTraChangedAPIModelV2, the view draws a coloured line
 * gauge, tints four "recent" labels, rebinds the scroll view and picks a grade badge image.
 * Loading and empty-goal notifications are passed on through this view's own events, so a host
 * page subscribes here rather than to the view model. The constructor and the view-model handlers
 * write exceptions to ServerLog instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraSummaryViewV2 : ContentView, IDisposable
    {
        #region 챌린지 요약 정보

        private const string URL_GET_WELVETRA_GOAL_RATIO = "GetWelveTraGoalRatio";
        private const string URL_GOAL_DATA = "GetGoalData";

        /// <summary>
        /// Resource namespace prefix. SetGradeImage joins it with a dot and one of the file names
        /// below to form the embedded resource name.
        /// </summary>
        const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";

        /// <summary>
        /// Badge file names, one for each grade code SetGradeImage matches (AP, A, AM through DM,
        /// then F). A new grade needs both a constant here and a case there.
        /// </summary>
        const string IMAGE_GRADE_ALPHABET_AP = "imgGradeAlphabetAP.png";
        const string IMAGE_GRADE_ALPHABET_A = "imgGradeAlphabetA.png";
        const string IMAGE_GRADE_ALPHABET_AM = "imgGradeAlphabetAM.png";
        const string IMAGE_GRADE_ALPHABET_BP = "imgGradeAlphabetBP.png";
        const string IMAGE_GRADE_ALPHABET_B = "imgGradeAlphabetB.png";
        const string IMAGE_GRADE_ALPHABET_BM = "imgGradeAlphabetBM.png";
        const string IMAGE_GRADE_ALPHABET_CP = "imgGradeAlphabetCP.png";
        const string IMAGE_GRADE_ALPHABET_C = "imgGradeAlphabetC.png";
        const string IMAGE_GRADE_ALPHABET_CM = "imgGradeAlphabetCM.png";
        const string IMAGE_GRADE_ALPHABET_DP = "imgGradeAlphabetDP.png";
        const string IMAGE_GRADE_ALPHABET_D = "imgGradeAlphabetD.png";
        const string IMAGE_GRADE_ALPHABET_DM = "imgGradeAlphabetDM.png";
        const string IMAGE_GRADE_ALPHABET_F = "imgGradeAlphabetF.png";

        /// <summary>
        /// Gauge colours picked by TotalColor values 1 to 5 in the context-data handler. Any other
        /// value leaves the gauge black.
        /// </summary>
        readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);


        /// <summary>
        /// Page given by the host and passed on unchanged to the view model.
        /// </summary>
        Page m_Page;

        ChallengeWelveTraSummaryViewModelV2 m_ChallengeWelveTraSummaryViewModel;

        /// <summary>
        /// Last payload from the view model. It is replaced on every EvtSetContextData, even when
        /// the new value is null.
        /// </summary>
        ChargedWelveTraChangedAPIModelV2 m_ChargedWelveTraChangedAPIModel;

        PaceGraph m_SMMPaceGraph;

        PaceGraph m_BFMPaceGraph;

        /// <summary>
        /// Raised with true or false as loading starts and stops. A close-loading signal from the
        /// view model arrives here as false with a null sender.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Carries the view model's empty-goal message outward unchanged.
        /// </summary>
        public event EventHandler<string> EvtEmptyGoal;

        public ChallengeWelveTraSummaryViewV2(Page page)
        {
            try
            {
                m_Page = page;


                // Must run before any named element such as lblTitleSMM is touched, because it
                // creates those elements.
                InitializeComponent();

                


                // Country code "1" selects the _US variants of the SMM and BFM titles. Other codes
                // keep the titles set during InitializeComponent.
                if (Settings.GeneralSettingsCountryCode.Equals("1"))
                {
                    lblTitleSMM.Text = AppResources.challenge_main_entrychallengepage_53_US;
                    lblTitleBFM.Text = AppResources.challenge_main_entrychallengepage_54_US;
                }

                InitData();

                // Runs after the labels exist, so data events from the view model can update them.
                RequestGetChargedWelveTraChange();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void InitData()
        {

        }

        private void ShareSNS_Clicked(object sender, EventArgs e)
        {
        }

        private void RequestGetChargedWelveTraChange()
        {
            try
            {
                ClsInterfaceSettings.getInstance();
                // Form body with eight fields: challenge and user IDs from ClsInterfaceSettings,
                // language and country from Settings, plus app type, app version, OS version and
                // phone model.
                FormUrlEncodedContent tempFormUrlEncodedContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(  "ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)

                });

                // Handlers are attached right after the view model is constructed, so only the
                // events it raises after that point reach this view.
                m_ChallengeWelveTraSummaryViewModel = new ChallengeWelveTraSummaryViewModelV2(m_Page, tempFormUrlEncodedContent);
                m_ChallengeWelveTraSummaryViewModel.EvtIsLoading += M_ChallengeWelveTraSummaryViewModel_EvtIsLoading;
                m_ChallengeWelveTraSummaryViewModel.EvtCloseLoading += M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading;

                m_ChallengeWelveTraSummaryViewModel.EvtSetContextData += M_ChallengeWelveTraSummaryViewModel_EvtSetContextData;
                m_ChallengeWelveTraSummaryViewModel.EvtEmptyGoal += M_ChallengeWelveTraSummaryViewModel_EvtEmptyGoal;

                // The view model becomes the binding context of the whole view. ScrollMainView is
                // later rebound to the response model, so bindings inside it resolve against that
                // model instead.
                BindingContext = m_ChallengeWelveTraSummaryViewModel;

               

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtEmptyGoal(object sender, string e)
        {
            try
            {
                // Keeps the original sender and message, and does nothing when no one has
                // subscribed.
                EvtEmptyGoal?.Invoke(sender,e);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "",exception.ToString());
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtSetContextData(object sender, ChargedWelveTraChangedAPIModelV2 e)
        {
            try
            {
                // Stored before the null check, so a null payload clears the previous model and
                // skips every UI update below.
                m_ChargedWelveTraChangedAPIModel = e;
                if (null != m_ChargedWelveTraChangedAPIModel)
                {
                    if (null != m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard)
                    {

                        var tempGradeColor = Color.Black;

                        // Example: TotalColor 4 picks RGB 139,195,74, while 0 or 6 keeps
                        // Color.Black.
                        switch (m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard.TotalColor)
                        {
                            case 1:
                                tempGradeColor = COLOR_GRADE_1;
                                break;
                            case 2:
                                tempGradeColor = COLOR_GRADE_2;
                                break;
                            case 3:
                                tempGradeColor = COLOR_GRADE_3;
                                break;
                            case 4:
                                tempGradeColor = COLOR_GRADE_4;
                                break;
                            case 5:
                                tempGradeColor = COLOR_GRADE_5;
                                break;
                        }

                        // Width is the display width minus 120. With DisplayWidth 400 the grid
                        // requests 280, and that value (cast to int) goes to the gauge together
                        // with the grid's HeightRequest.
                        gridWelveTraGradeGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 120f;

                        // The gauge receives 100 as its first argument and the total change ratio
                        // cast to float as its second, along with the colour picked above.
                        var tempLineGauge = new ClsLineGauge(100, (float)m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard.TotalChangeRatio, tempGradeColor, (int)gridWelveTraGradeGraph.WidthRequest, (int)gridWelveTraGradeGraph.HeightRequest);

                        // Clearing first means each new payload replaces the gauge rather than
                        // adding a second one beside it.
                        gridWelveTraGradeGraph.Children.Clear();
                        gridWelveTraGradeGraph.Children.Add(tempLineGauge);
                    }

                    if (null != m_ChargedWelveTraChangedAPIModel.WelveTraChangeData)
                    {
                       

                        // A recent value that is present gets the COLOR_RANKING_123 colour, and a
                        // null one gets COLOR_TEXT_BLACK2. If a key is missing from
                        // DefaultResource or holds no Color, the exception is logged and the rest
                        // of this handler is skipped.
                        if (m_ChargedWelveTraChangedAPIModel.WelveTraChangeData.RecentWT != null)
                            lblRecentWTText.TextColor = (Color)DefaultResource["COLOR_RANKING_123"];
                        else
                            lblRecentWTText.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK2"];

                        if (m_ChargedWelveTraChangedAPIModel.WelveTraChangeData.RecentSMM != null)
                            lblRecentSMMText.TextColor = (Color)DefaultResource["COLOR_RANKING_123"];
                        else
                            lblRecentSMMText.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK2"];

                        if (m_ChargedWelveTraChangedAPIModel.WelveTraChangeData.RecentBFM != null)
                            lblRecentBFMText.TextColor = (Color)DefaultResource["COLOR_RANKING_123"];
                        else
                            lblRecentBFMText.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK2"];

                        if (m_ChargedWelveTraChangedAPIModel.WelveTraChangeData.RecentPBF != null)
                            lblRecentPBFText.TextColor = (Color)DefaultResource["COLOR_RANKING_123"];
                        else
                            lblRecentPBFText.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK2"];


                    }

                    // Rebinds only the scroll view. The view model stays the context for the rest
                    // of the view.
                    ScrollMainView.BindingContext = m_ChargedWelveTraChangedAPIModel;

                    // The null-conditional turns a missing dashboard into null, which sends
                    // SetGradeImage to its "-" branch.
                    SetGradeImage(m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard?.TotalGrade);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                // Passes the view model's sender and flag on unchanged.
                if (EvtIsLoading != null)
                    EvtIsLoading(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            try
            {
                // A close is reported as loading false with a null sender, unlike EvtIsLoading,
                // which keeps the original sender.
                EvtIsLoading?.Invoke(null, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Shows the badge image for a grade code, loading it as an embedded resource from the
        /// assembly holding ImageFileExtension. The name is the path, a dot and the file name, so
        /// "A" loads RenvoVio.X.Base.Resource.Images.imgGradeAlphabetA.png.
        /// </summary>
        private void SetGradeImage(string value)
        {
            try
            {
                var tempImagePath = PATH_IMAGE_RESOURCES;
                var tempImageName = "";

                // The image is shown and the score label hidden up front. Only the default branch
                // reverses this.
                lblWelveTraScore.IsVisible = false;
                sfGaugeValueGridImage.IsVisible = true;

                // Matching is exact and case-sensitive, so "a", " A" or null all fall through to
                // default.
                switch (value)
                {
                    case "AP":
                        tempImageName = IMAGE_GRADE_ALPHABET_AP;
                        ImageSource tempImageSourceAP = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceAP; 
                        break;
                    case "A":
                        tempImageName = IMAGE_GRADE_ALPHABET_A;
                        ImageSource tempImageSourceA = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceA; 
                        break;
                    case "AM":
                        tempImageName = IMAGE_GRADE_ALPHABET_AM;
                        ImageSource tempImageSourceAM = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceAM; 
                        break;
                    case "BP":
                        tempImageName = IMAGE_GRADE_ALPHABET_BP;
                        ImageSource tempImageSourceBP = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceBP; 
                        break;
                    case "B":
                        tempImageName = IMAGE_GRADE_ALPHABET_B;
                        ImageSource tempImageSourceB = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceB; 
                        break;
                    case "BM":
                        tempImageName = IMAGE_GRADE_ALPHABET_BM;
                        ImageSource tempImageSourceBM = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceBM; 
                        break;
                    case "CP":
                        tempImageName = IMAGE_GRADE_ALPHABET_CP;
                        ImageSource tempImageSourceCP = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceCP; 
                        break;
                    case "C":
                        tempImageName = IMAGE_GRADE_ALPHABET_C;
                        ImageSource tempImageSourceC = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceC; 
                        break;
                    case "CM":
                        tempImageName = IMAGE_GRADE_ALPHABET_CM;
                        ImageSource tempImageSourceCM = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceCM; 
                        break;
                    case "DP":
                        tempImageName = IMAGE_GRADE_ALPHABET_DP;
                        ImageSource tempImageSourceDP = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceDP; 
                        break;
                    case "D":
                        tempImageName = IMAGE_GRADE_ALPHABET_D;
                        ImageSource tempImageSourceD = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceD; 
                        break;
                    case "DM":
                        tempImageName = IMAGE_GRADE_ALPHABET_DM;
                        ImageSource tempImageSourceDM = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempImageSourceDM;
                        break;
                    case "F":
                        tempImageName = IMAGE_GRADE_ALPHABET_F;
                        ImageSource tempSourceF = ImageSource.FromResource(tempImagePath + "." + tempImageName, IntrospectionExtensions.GetTypeInfo(typeof(ImageFileExtension)).Assembly);
                        sfGaugeValueGridImage.Source = tempSourceF; 
                        break;
                    // An unknown or null code shows "-" in the score label and clears the image
                    // source.
                    default:
                        lblWelveTraScore.IsVisible = true;
                        lblWelveTraScore.Text = "-";
                        sfGaugeValueGridImage.Source = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region 해제(dispose) 관련

        /// <summary>
        /// Guard that makes every Dispose call after the first do nothing.
        /// </summary>
        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not checked here. Both paths release the same objects.
            if (!disposedValue)
            {
                // Set before cleanup, so if a step below throws, a repeated call does not retry
                // the remaining steps.
                disposedValue = true;
                if (m_SMMPaceGraph != null)
                {
                    m_SMMPaceGraph.Dispose();
                }
                m_SMMPaceGraph = null;

                if (m_BFMPaceGraph != null)
                {
                    m_BFMPaceGraph.Dispose();
                }
                m_BFMPaceGraph = null;

                // Empties the dictionary before dropping the reference.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                // Runs after the graphs and resources are released. ScrollMainView is nulled last.
                CommonUtils.RemoveSubview(stacklayoutMainView);
                ScrollMainView = null;
            }
        }

        /// <summary>
        /// Public entry point. This class has no finalizer that calls Dispose(false).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
        #endregion
    }
}
