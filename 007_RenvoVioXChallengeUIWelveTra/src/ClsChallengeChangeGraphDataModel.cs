/*
 * Groups three point series of ClsChallengeChangeGraphDataDetailModel (history, goal and
 * prediction) with explanation texts for SMM and BFM. None of the lists has an initializer, so
 * each stays null until assigned.
 */
using System.Collections.Generic;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class ClsChallengeChangeGraphDataModel
    {
        public List<ClsChallengeChangeGraphDataDetailModel> HistoryData { get; set; }

        public List<ClsChallengeChangeGraphDataDetailModel> GoalData { get; set; }

        public List<ClsChallengeChangeGraphDataDetailModel> PredictionData { get; set; }

        public string ExplainSMM { get; set; }

        public string ExplainBFM { get; set; }
    }
}
