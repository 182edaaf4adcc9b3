/*
 * JSON-shaped data classes for the mission ranking response. ClsMissionRankingResponseModel pairs
 * ranking data with graph data, and ClsMissionRankingModel holds the user's totals plus a list of
 * per-user ranking rows.
 */
using System.Collections.Generic;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;

using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class ClsMissionRankingDetailModel
    {
        public string ChallengeID { get; set; }
        /// <summary>
        /// Ranking, totals and rates are strings, so sorting or arithmetic on them needs parsing
        /// first.
        /// </summary>
        public string Ranking { get; set; }
        public string CUID { get; set; }
        public string ProfileImage { get; set; }
        public string NickName { get; set; }
        public string TotalMissionComplete { get; set; }
        public string TotalMissionRate { get; set; }
        /// <summary>
        /// This is text rather than a bool, so checks must compare against the value the server
        /// sends.
        /// </summary>
        public string IsMyRanking { get; set; }
        public string RankingBadge { get; set; }
        public string SMM_Badge { get; set; }
        public string BFM_Badge { get; set; }
        public string LogCode { get; set; }
        public ClsMissionRankingDetailModel()
        {

        }
    }

    public class ClsMissionRankingModel
    {
        public string MissionComplete { get; set; }
        public string MissionCompleteAVG { get; set; }
        public string Ranking { get; set; }
        public string ChallengeUserCount { get; set; }
        public bool IsFirstDay { get; set; }
        /// <summary>
        /// The constructor leaves this list null, so check for null before iterating it.
        /// </summary>
        public List<ClsMissionRankingDetailModel> RankingList { get; set; }

        public ClsMissionRankingModel()
        {

        }
    }

    public class ClsMissionRankingResponseModel
    {
        public ClsMissionRankingModel RankingData { get; set; }
        public ClsRankingStandardDataModel GraphData { get; set; }

        public ClsMissionRankingResponseModel()
        {

        }
    }
}
