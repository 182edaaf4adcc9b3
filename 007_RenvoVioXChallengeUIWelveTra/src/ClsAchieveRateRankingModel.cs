/*
 * Holds a user's achievement-rate ranking: summary figures for the current user and challenge,
 * plus one detail row per ranked user. Rate, ranking and count are kept as strings, so callers
 * must parse them before doing arithmetic.
 */
using System.Collections.Generic;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class ClsAchieveRateRankingModel
    {
        public string AchieveRate { get; set; }

        public string AchieveRateAVG { get; set; }

        public string Ranking { get; set; }

        public string ChallengeUserCount { get; set; }

        public bool IsFirstDay { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<ClsAchieveRateRankingDetailModel> RankingList { get; set; }
    }

    /// <summary>
    /// Every field except IsMyRanking is a string with no default, so any field left unset is null.
    /// </summary>
    public class ClsAchieveRateRankingDetailModel
    {
        public string ChallengeID { get; set; }

        public string Ranking { get; set; }

        public string CUID { get; set; }

        public string ProfileImage { get; set; }

        public string NickName { get; set; }

        public string AchieveRate { get; set; }

        public string AchieveRateDay { get; set; }

        public bool IsMyRanking { get; set; }

        public string RankingBadge { get; set; }

        public string SMM_Badge { get; set; }

        public string BFM_Badge { get; set; }

        public string LogCode { get; set; }
    }
}
