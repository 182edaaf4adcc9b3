using System.Collections.Generic;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 유료 챌린지 인바디 변화 Model
    /// </summary>
    public class ChargedWelveTraChangedAPIModel
    {
        /// <summary>
        /// 인바디 변화 대쉬보드
        /// </summary>
        public WelveTraChangeDashBoard TotalWelveTraChangeDashBoard { get; set; }
        /// <summary>
        /// 인바디 변화 그래프
        /// </summary>
        public WelveTraChangeData WelveTraChangeData { get; set; }
        /// <summary>
        /// 종합 인바디 변화 설명
        /// </summary>
        public string TotalWelveTraChangeExplain { get; set; }
        /// <summary>
        /// 체지방량 인바디 변화 설명
        /// </summary>
        public string BFMChangeExplain { get; set; }
        /// <summary>
        /// 골격근량 인바디 변화 설명
        /// </summary>
        public string SMMChangeExplain { get; set; }

    }

    /// <summary>
    /// 인바디 변화 그래프
    /// </summary>
    public class WelveTraChangeData
    {
        /// <summary>
        /// 실측 데이터
        /// </summary>
        public List<WelveTra.ClsChallengeChangeGraphDataDetailModel> HistoryData { get; set; }
        /// <summary>
        /// 목표 데이터
        /// </summary>
        public List<WelveTra.ClsChallengeChangeGraphDataDetailModel> GoalData { get; set; }
        /// <summary>
        /// 예측 데이터
        /// </summary>
        public List<WelveTra.ClsChallengeChangeGraphDataDetailModel> PredictionData { get; set; }
    }

}
