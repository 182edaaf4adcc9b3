/*
 * Pairs a ClsAchieveRateRankingModel with a ClsRankingStandardDataModel as a single response
 * object.
 */
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class ClsChallengeWelveTraRankingResponseModel
    {
        public ClsAchieveRateRankingModel RankingData { get; set; }

        public ClsRankingStandardDataModel GraphData { get; set; }
    }
}
