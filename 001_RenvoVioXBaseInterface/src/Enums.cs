using System.ComponentModel;

namespace RenvoVio.X.Base.Interface
{
    /// <summary>
    /// Numeric values may be stored or sent elsewhere, so keep existing numbers when adding
    /// members.
    /// </summary>
    public enum CHALLENGE_TYPE : int
    {
        [Description("Normal")]
        Normal = 0,

        [Description("Premium")]
        Premium = 1,

        /// <summary>
        /// The description text differs from the member name; code reading DescriptionAttribute
        /// gets "Foreign", not "Overseas".
        /// </summary>
        [Description("Foreign")]
        Overseas = 2,
        [Description("OnlineWelveTraChallenge")]
        OnlineWelveTraChallenge = 3,
        [Description("Standard")]
        Standard = 4,
        [Description("Sleep")]
        SLEEP = 5,
        [Description("Compete")]
        COMPETE = 6,
        [Description("Family")]
        FAMILY = 7,
        [Description("Contest")]
        CONTEST = 8,
        /// <summary>
        /// The type whose screens the host shows through MainView (getOnlineWelveTraChallengeView);
        /// every other type goes through MainPage. It is the online WelveTra challenge (MyClass's
        /// spelling of OnlineWelveTraChallenge), whose dashboard and apply page are MainView's.
        /// </summary>
        [Description("OnlineInBodyChallenge")]
        ONLINEINBODY_CHALLENGE = OnlineWelveTraChallenge,
    }

    /// <summary>
    /// NONE (0) is the default set in ClsVariableSettings and means no external page is pending.
    /// </summary>
    public enum EXTPAGE_TYPE : int
    {
        [Description("None")]
        NONE = 0,

        [Description("WebViewPage")]
        WebView = 1,

        [Description("Survey")]
        Survey = 2,

        [Description("WelveTraPage")]
        WelveTraPage = 3,

        [Description("NutritionExerciseGuidePage")]
        NutritionExerciseGuidePage = 4,

        [Description("Circle")]
        CIRCLE = 5,

        [Description("Share")]
        Share = 6,

        [Description("BodyStoryLanding")]
        BODY_STORY_LANDING = 7,

    }
}
