/*
 * Holds goal-progress figures for the total, SMM and BFM: change ratios, colour codes, periods,
 * message and explanation texts, and timing fields such as elapsed days and start date. Every
 * property is a string, including TotalColor and TotalGrade, so numeric comparisons need parsing
 * first.
 */
namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class ClsWelveTraGoalRatioModel
    {
        public string BFM_ChangeRatio { get; set; }

        public string BFM_Color { get; set; }

        public string BFM_Period { get; set; }

        public string SMM_ChangeRatio { get; set; }

        public string SMM_Color { get; set; }

        public string SMM_Period { get; set; }

        public string TotalChangeRatio { get; set; }

        public string TotalColor { get; set; }

        /// <summary>
        /// A grade code held as text. The codes the summary view's SetGradeImage recognizes are AP,
        /// A, AM through DM, and F.
        /// </summary>
        public string TotalGrade { get; set; }

        public string TotalPeriod { get; set; }

        public string PeriodRatio { get; set; }

        public string GradeMessage1 { get; set; }

        public string GradeMessage2 { get; set; }

        public string GradeMessage3 { get; set; }

        public string SMM_Message1 { get; set; }

        public string SMM_Message2 { get; set; }

        public string BFM_Message1 { get; set; }

        public string BFM_Message2 { get; set; }

        public string ExplainTotal { get; set; }

        public string ExplainSMM { get; set; }

        public string ExplainBFM { get; set; }

        public string ElapsedDay { get; set; }

        public string ChallengeStartDate { get; set; }

        public string D_Day { get; set; }
    }
}
