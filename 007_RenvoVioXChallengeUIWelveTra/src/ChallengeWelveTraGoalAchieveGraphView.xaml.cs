/*
 * Builds a row of three achievement graphs from rate strings: two equal side graphs and a wider
 * middle one for the total, each a Base.ClsAchieveGraphNewSNS placed in gridAchieveGraph. Both
 * constructors run the same steps: reserve a horizontal margin, split the width, turn each rate
 * string into a float with "-" meaning no value, fill the total label template, then create and
 * place the graphs. They differ only in which field set holds the graphs. Dispose releases
 * whichever set was filled and empties the grid.
 */
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraGoalAchieveGraphView : ContentView, IDisposable
    {
        /// <summary>
        /// Rates arrive as strings, where "-" marks a missing rate and anything else is parsed as a
        /// float. The three colors are passed through to the graphs unchanged. Any failure is
        /// logged and swallowed, so the view may come out with fewer than three graphs or none.
        /// </summary>
        public ChallengeWelveTraGoalAchieveGraphView(
            float width, float height, string totalGrade, string totalAttainRate, string smmAttainRate, string bfmAttainRate
            , int totalColor, int smmColor, int bfmColor)
        {
            try
            {
                InitializeComponent();

                // The 16-unit margin on each side is why 32 is taken off width before it is split.
                gridAchieveGraph.Margin = new Thickness(16, 0, 16, 0);
                width = width - 32;

                // 3.85 is 1 + 1.85 + 1, so two side parts plus one total part of 1.85 sides fill
                // the width. For example, width 400 leaves 368, which gives PartWidth about 95.58
                // and TotalWidth about 176.83.
                float PartWidth = (float)width / 3.85f;
                float TotalWidth = (float)PartWidth * 1.85f;

                // The middle graph is capped at the height. With height 150, the 176.83 above
                // becomes 150, and the row is then narrower than the space it has.
                TotalWidth = TotalWidth > height ? height : TotalWidth;

                // Truncation to whole units happens after the cap, and TotalWidth was computed
                // from the untruncated PartWidth. The example ends at 95 and 150.
                PartWidth = (int)PartWidth;
                TotalWidth = (int)TotalWidth;

                // A failed parse, including a null string, leaves the value at 0, because TryParse
                // writes 0 on failure. Parsing follows the current culture's number format.
                float smm_value = 0.0f;
                if ("-" == smmAttainRate)
                {
                    smm_value = 0.0f;
                }
                else
                {
                    float.TryParse(smmAttainRate, out smm_value);
                }

                float total_value = 0.0f;
                if ("-" == totalAttainRate)
                {
                    total_value = 0.0f;
                }
                else
                {
                    float.TryParse(totalAttainRate, out total_value);
                }

                float bfm_value = 0.0f;
                if ("-" == bfmAttainRate)
                {
                    bfm_value = 0.0f;
                }
                else
                {
                    float.TryParse(bfmAttainRate, out bfm_value);
                }

                // These flags are true when the rate is "-". They and their negations are passed
                // as the graph constructors' boolean arguments.
                bool bAchieveSmm = "-" == smmAttainRate;
                bool bAchieveTotal = "-" == totalAttainRate;
                bool bAchieveBfm = "-" == bfmAttainRate;

                // The resource text holds a #PERCENT# placeholder. It receives the raw total rate
                // string, not the parsed value, so the label shows exactly what the caller sent.
                string strTotalAttainRate = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_4;
                if (bAchieveTotal)
                {
                    // "- %"로 표시하기 위해 %를 삭제한다.
                    strTotalAttainRate = strTotalAttainRate.Replace("#PERCENT#", "-").Replace("%", "");
                }
                else
                {
                    strTotalAttainRate = strTotalAttainRate.Replace("#PERCENT#", totalAttainRate);
                }

                // Side graphs get empty grade and rate text and only a title resource. The total
                // graph alone gets totalGrade and the filled rate text.
                m_achieveGraph = new Base.ClsAchieveGraphNewSNS(PartWidth, height, smm_value, "", "",
                    "", RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_3, !bAchieveSmm, smmColor, bAchieveSmm, false);
                m_achieveGraph2 = new Base.ClsAchieveGraphNewSNS(TotalWidth, height, total_value, totalGrade, "",
                    strTotalAttainRate, RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_1, false
                    , totalColor, bAchieveTotal, !bAchieveTotal);
                m_achieveGraph3 = new Base.ClsAchieveGraphNewSNS(PartWidth, height, bfm_value, "", "",
                    "", RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_2, !bAchieveBfm, bfmColor, bAchieveBfm, false);

                // Children are added before their columns are set. The smm graph goes in column 0,
                // the total graph in 1 and the bfm graph in 2, matching the side, wide, side width
                // split.
                this.gridAchieveGraph.Children.Add(m_achieveGraph);
                this.gridAchieveGraph.Children.Add(m_achieveGraph2);
                this.gridAchieveGraph.Children.Add(m_achieveGraph3);

                Grid.SetColumn(m_achieveGraph, 0);
                Grid.SetColumn(m_achieveGraph2, 1);
                Grid.SetColumn(m_achieveGraph3, 2);
            }
            catch(Exception ex)
            {
                // The full exception text goes to the server log under appdebug. Nothing is
                // rethrown, so callers cannot tell that construction failed.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// This is the sharing layout. It does the same width and rate handling but keeps its
        /// graphs in the m_SNS fields, and bSNS itself is never read, so which constructor is
        /// called decides the layout.
        /// </summary>
        public ChallengeWelveTraGoalAchieveGraphView(
          float width, float height, string totalGrade, string totalAttainRate, string smmAttainRate, string bfmAttainRate
          , int totalColor, int smmColor, int bfmColor, bool bSNS)
        {
            // Every step up to the field assignments repeats the first constructor, so a change to
            // widths, parsing or label text has to be made in both.
            try
            {
                InitializeComponent();

                gridAchieveGraph.Margin = new Thickness(16, 0, 16, 0);
                width = width - 32;

                float PartWidth = (float)width / 3.85f;
                float TotalWidth = (float)PartWidth * 1.85f;

                TotalWidth = TotalWidth > height ? height : TotalWidth;

                PartWidth = (int)PartWidth;
                TotalWidth = (int)TotalWidth;

                float smm_value = 0.0f;
                if ("-" == smmAttainRate)
                {
                    smm_value = 0.0f;
                }
                else
                {
                    float.TryParse(smmAttainRate, out smm_value);
                }

                float total_value = 0.0f;
                if ("-" == totalAttainRate)
                {
                    total_value = 0.0f;
                }
                else
                {
                    float.TryParse(totalAttainRate, out total_value);
                }

                float bfm_value = 0.0f;
                if ("-" == bfmAttainRate)
                {
                    bfm_value = 0.0f;
                }
                else
                {
                    float.TryParse(bfmAttainRate, out bfm_value);
                }

                bool bAchieveSmm = "-" == smmAttainRate;
                bool bAchieveTotal = "-" == totalAttainRate;
                bool bAchieveBfm = "-" == bfmAttainRate;
                string strTotalAttainRate = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_4;
                if (bAchieveTotal)
                {
                    // "- %"로 표시하기 위해 %를 삭제한다.
                    strTotalAttainRate = strTotalAttainRate.Replace("#PERCENT#", "-").Replace("%", "");
                }
                else
                {
                    strTotalAttainRate = strTotalAttainRate.Replace("#PERCENT#", totalAttainRate);
                }


                // Only the m_SNS fields are set here, which leaves the first three fields null.
                m_SNSachieveGraph = new Base.ClsAchieveGraphNewSNS(PartWidth, height, smm_value, "", "",
                    "", RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_3, !bAchieveSmm, smmColor, bAchieveSmm, false);
                m_SNSachieveGraph2 = new Base.ClsAchieveGraphNewSNS(TotalWidth, height, total_value, totalGrade, "",
                    strTotalAttainRate, RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_1, false
                    , totalColor, bAchieveTotal, !bAchieveTotal);
                m_SNSachieveGraph3 = new Base.ClsAchieveGraphNewSNS(PartWidth, height, bfm_value, "", "",
                    "", RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_challengeachievement_2, !bAchieveBfm, bfmColor, bAchieveBfm, false);

                this.gridAchieveGraph.Children.Add(m_SNSachieveGraph);
                this.gridAchieveGraph.Children.Add(m_SNSachieveGraph2);
                this.gridAchieveGraph.Children.Add(m_SNSachieveGraph3);

                Grid.SetColumn(m_SNSachieveGraph, 0);
                Grid.SetColumn(m_SNSachieveGraph2, 1);
                Grid.SetColumn(m_SNSachieveGraph3, 2);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Assigned only by the constructor without bSNS.
        /// </summary>
        private Base.ClsAchieveGraphNewSNS m_achieveGraph;
        private Base.ClsAchieveGraphNewSNS m_achieveGraph2;
        private Base.ClsAchieveGraphNewSNS m_achieveGraph3;

        /// <summary>
        /// Assigned only by the constructor that takes bSNS. Because each constructor fills just
        /// its own set, at most one set is non-null per instance, and it may be partly filled if
        /// construction threw.
        /// </summary>
        private Base.ClsAchieveGraphNewSNS m_SNSachieveGraph;
        private Base.ClsAchieveGraphNewSNS m_SNSachieveGraph2;
        private Base.ClsAchieveGraphNewSNS m_SNSachieveGraph3;

        #region IDisposable Support
        /// <summary>
        /// 중복 호출을 검색하려면
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// The disposing argument is not read, so the graphs are released on the first call either
        /// way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set before any cleanup, so a second call does nothing, even if an
                // earlier call threw partway through.
                disposedValue = true;

                // The null checks cover the set the other constructor never filled, and a
                // constructor that threw before assigning.
                if (null != m_achieveGraph)
                {
                    m_achieveGraph.Dispose();
                }
                m_achieveGraph = null;
                if (null != m_achieveGraph2)
                {
                    m_achieveGraph2.Dispose();
                }
                m_achieveGraph2 = null;
                if (null != m_achieveGraph3)
                {
                    m_achieveGraph3.Dispose();
                }
                m_achieveGraph3 = null;
                if (null != m_SNSachieveGraph)
                {
                    m_SNSachieveGraph.Dispose();
                }
                m_SNSachieveGraph = null;
                if (null != m_SNSachieveGraph2)
                {
                    m_SNSachieveGraph2.Dispose();
                }
                m_SNSachieveGraph2 = null;
                if (null != m_SNSachieveGraph3)
                {
                    m_SNSachieveGraph3.Dispose();
                }
                m_SNSachieveGraph3 = null;

                // Clearing the grid detaches the disposed graphs. The field is then nulled, so
                // nothing may use gridAchieveGraph after Dispose.
                this.gridAchieveGraph.Children.Clear();
                this.gridAchieveGraph = null;
            }
        }

        /// <summary>
        /// Public entry point that always passes true. The disposedValue flag makes repeated calls
        /// harmless.
        /// </summary>
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. {Dispose(bool disposing)}에 리소스를 정리하는 코드를 입력합니다.
            Dispose(true);
        }


        #endregion
    }
}
