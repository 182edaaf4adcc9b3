/*
 * Drives a short page sequence for a challenge guide and holds the JSON data shapes used around
 * it. InitData parses a ChallengeGuideLandingData string. When that data has a non-empty ImageUrl
 * it hands an intro page to the owner through EvtShowPage; otherwise it shows the
 * nutrition-and-exercise guide page directly. Starting the survey on the intro closes the intro
 * and, after a 0.1 s timer, shows a PreServeyPage; completing that page closes it and, after 0.5
 * s, shows the guide page. Every close request from these pages goes to MainView_EvtClose, which
 * raises EvtClose for each page still held; the class never pushes or pops pages itself, so the
 * owner must handle both events.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Binding converter that turns a string into a visibility flag: null or "" give false, any
    /// other string gives true. A value that is not a string makes the cast throw an
    /// InvalidCastException.
    /// </summary>
    public class PreQuestionnaireIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return !string.IsNullOrEmpty((string)value);
        }

        /// <summary>
        /// Works one way only; converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Groups the answered survey questions with the goal data they belong to.
    /// </summary>
    public class GuideSurveyContainerModel
    {
        public List<GuideSurveyDataModel> SurveyHistory { get; set; }
        public QuestionGoalModel GoalData { get; set; }
    }

    /// <summary>
    /// One answered question: its number, the chosen answer and that answer's display text, all
    /// kept as strings.
    /// </summary>
    public class GuideSurveyDataModel
    {
        public string QuestionNumber { get; set; }
        public string Answer { get; set; }
        public string AnswerText { get; set; }
    }

    /// <summary>
    /// Survey record with identifiers, date and week as strings, body measurements as nullable
    /// floats so any of them can be left unset, and the list of answers.
    /// </summary>
    public class GuideSurveyData
    {
        public string UID { get; set; }
        public string Datetimes { get; set; }
        public string GoalCode { get; set; }
        public string Week { get; set; }
        public float? DiffBFM { get; set; }
        public float? DiffFFM { get; set; }
        public float? RecentWT { get; set; }
        public float? RecentSMM { get; set; }
        public float? RecentBFM { get; set; }
        public float? RecentPBF { get; set; }
        public float? GoalWT { get; set; }
        public float? GoalSMM { get; set; }
        public float? GoalBFM { get; set; }
        public float? GoalPBF { get; set; }
        public List<GuideSurveyDataModel> SurveyHistory { get; set; }
        public string LogCode { get; set; }
    }

    /// <summary>
    /// Wraps GuideData together with the answers, held here as an array rather than a list.
    /// </summary>
    public class GuideDataModel
    {
        public GuideData Data { get; set; }
        public GuideSurveyDataModel[] SurveyHistory { get; set; }
    }

    public class GuideData
    {
        public string Datetimes { get; set; }
        public int CUID { get; set; }
        public int ChallengeID { get; set; }
        public string LogCode { get; set; }
    }

    /// <summary>
    /// Flat record of body-composition figures with their goal counterparts (the _Goal fields) and
    /// differences (the Diff fields). Every field, numeric ones included, is a string, so callers
    /// must parse values before doing arithmetic.
    /// </summary>
    public class GuideSurveyGoalDataModel
    {
        public string UID { get; set; }
        public string Datetimes { get; set; }
        public string GoalCode { get; set; }
        public string Week { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Height { get; set; }
        public string WT { get; set; }
        public string WT_Goal { get; set; }
        public string FFM { get; set; }
        public string SMM { get; set; }
        public string SMM_Goal { get; set; }
        public string BFM { get; set; }
        public string BFM_Goal { get; set; }
        public string BMI { get; set; }
        public string BMI_Goal { get; set; }
        public string PBF { get; set; }
        public string PBF_Goal { get; set; }
        public string WED { get; set; }
        public string PWT { get; set; }
        public string PWT_Goal { get; set; }
        public string PSMM { get; set; }
        public string PSMM_Goal { get; set; }
        public string PFATNEW { get; set; }
        public string PFATNEW_Goal { get; set; }
        public string DiffWT { get; set; }
        public string DiffSMM { get; set; }
        public string DiffBFM { get; set; }
        public string DiffPBF { get; set; }
        public string DiffFFM { get; set; }
        public string LogCode { get; set; }
        public string RecommendMent { get; set; }
        public string VFA { get; set; }
        public string VFALevel { get; set; }
        public string CustomerID { get; set; }
        public string Equip { get; set; }
        public string BMR { get; set; }
    }

    /// <summary>
    /// Holds one reference per page kind and exposes pages only through its two events; it never
    /// displays anything by itself.
    /// </summary>
    public class PreServey : IDisposable
    {
        /// <summary>
        /// Raised with each page to show and with each page to remove. Both are invoked without a
        /// null check, so subscribe before calling InitData; otherwise the first Invoke throws, the
        /// exception is only logged, and no page appears.
        /// </summary>
        public event EventHandler<ContentPage> EvtShowPage;
        public event EventHandler<ContentPage> EvtClose;

        /// <summary>
        /// Current page of each kind; null means that page is not open, which MainView_EvtClose
        /// relies on to decide which close events to raise.
        /// </summary>
        private PreServeyIntroPage m_PreServeyIntroPage;
        private PreServeyPage m_PreServeyPage;
        private NutritionExerciseGuideExtPage m_NutritionExerciseGuideExtPage;
        private bool m_bIsFirst = false;
        private ChallengeLandingModel m_challengeLandingModel;
        private ChallengeGuideLandingData m_ChallengeGuideLandingData;
        private bool disposedValue;

        public PreServey()
        {

        }

        /// <summary>
        /// Chooses the first page from the landing JSON. Empty input, or JSON that deserializes to
        /// null, returns without showing anything; malformed JSON throws inside the try and is only
        /// logged.
        /// </summary>
        public void InitData(string strDataModel)
        {
            try
            {
                if (string.IsNullOrEmpty(strDataModel))
                {
                    return;
                }

                ChallengeGuideLandingData challengeGuideLandingData = (ChallengeGuideLandingData)JsonConvert.DeserializeObject(strDataModel, typeof(ChallengeGuideLandingData));
                if (challengeGuideLandingData == null)
                {
                    return;
                }

                // Runs before either page is built. The intro page sizes its image from
                // DisplayWidth, and a width that is not yet positive would give it a zero height.
                if (Device.RuntimePlatform == Device.Android && ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                {
                    TextUtils.GetTextSize("", 0, 0, null);
                }

                // Landing data with an image starts the intro-then-survey path. Without an image,
                // the code goes straight to the guide page, and no survey page is shown on this
                // path.
                if (challengeGuideLandingData.ImageUrl != null && !string.IsNullOrEmpty(challengeGuideLandingData.ImageUrl.ToString()))
                {
                    m_bIsFirst = true;

                    if (m_PreServeyIntroPage != null)
                    {
                        m_PreServeyIntroPage = null;
                    }

                    m_PreServeyIntroPage = new PreServeyIntroPage(challengeGuideLandingData);
                    // Both handlers belong to this class, so the intro page's buttons drive the
                    // rest of the sequence from here.
                    m_PreServeyIntroPage.EvtStartSurvey += M_PreServeyIntroPage_EvtStartSurvey;
                    m_PreServeyIntroPage.EvtClose += MainView_EvtClose;

                    EvtShowPage.Invoke(this, m_PreServeyIntroPage);
                }
                else
                {
                    m_NutritionExerciseGuideExtPage = new NutritionExerciseGuideExtPage();
                    m_NutritionExerciseGuideExtPage.EvtClose += MainView_EvtClose;
                    EvtShowPage.Invoke(this, m_NutritionExerciseGuideExtPage);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the survey page immediately, without the delay used after the intro, and wires
        /// completion and close the same way the intro path does.
        /// </summary>
        private void M_NutritionExerciseGuideExtPage_EvtPreServeyPage(object sender, EventArgs e)
        {
            try
            {
                if (m_PreServeyPage != null)
                {
                    m_PreServeyPage = null;
                }

                m_PreServeyPage = new PreServeyPage(true);
                m_PreServeyPage.evtComplete += M_PreServeyPage_EvtComplete;
                m_PreServeyPage.evtClose += MainView_EvtClose;

                EvtShowPage.Invoke(this, m_PreServeyPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Removes the intro first, then shows the survey page from a one-shot timer. Returning
        /// false stops the timer after its first tick, so the page appears once, 0.1 s after the
        /// intro's close was raised.
        /// </summary>
        private void M_PreServeyIntroPage_EvtStartSurvey(object sender, EventArgs e)
        {
            try
            {
                if (m_PreServeyIntroPage != null)
                {
                    // sender is the intro page's start button, forwarded unchanged to the owner.
                    EvtClose.Invoke(sender, m_PreServeyIntroPage);
                    m_PreServeyIntroPage = null;
                }

                Device.StartTimer(TimeSpan.FromSeconds(0.1), () =>
                {
                    if (m_PreServeyPage != null)
                    {
                        m_PreServeyPage = null;
                    }

                    m_PreServeyPage = new PreServeyPage(true);
                    m_PreServeyPage.evtComplete += M_PreServeyPage_EvtComplete;
                    m_PreServeyPage.evtClose += MainView_EvtClose;

                    EvtShowPage.Invoke(this, m_PreServeyPage);

                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Closes the survey page and, through a one-shot timer, shows the guide page 0.5 s later.
        /// </summary>
        private void M_PreServeyPage_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                if (m_PreServeyPage != null)
                {
                    EvtClose.Invoke(sender, m_PreServeyPage);
                    m_PreServeyPage = null;
                }

                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    // Skips creation while a guide page is already held, so a second completion
                    // within the delay cannot stack two guide pages.
                    if (m_NutritionExerciseGuideExtPage == null)
                    {
                        m_NutritionExerciseGuideExtPage = new NutritionExerciseGuideExtPage();
                        m_NutritionExerciseGuideExtPage.EvtClose += MainView_EvtClose;
                        EvtShowPage.Invoke(this, m_NutritionExerciseGuideExtPage);
                    }
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Shared close handler for all three pages. Whichever page asked to close, every page
        /// still referenced gets its own EvtClose, in the order intro, survey, guide. Each
        /// reference is then cleared, so a repeated call raises nothing.
        /// </summary>
        private void MainView_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_PreServeyIntroPage != null)
                {
                    EvtClose.Invoke(sender, m_PreServeyIntroPage);
                    m_PreServeyIntroPage = null;
                }

                if (m_PreServeyPage != null)
                {
                    EvtClose.Invoke(sender, m_PreServeyPage);
                    m_PreServeyPage = null;
                }

                if (m_NutritionExerciseGuideExtPage != null)
                {
                    EvtClose.Invoke(sender, m_NutritionExerciseGuideExtPage);
                    m_NutritionExerciseGuideExtPage = null;
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Only sets the disposed flag; page references and event subscriptions are left as they
        /// are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose(true);
        }
    }
}
