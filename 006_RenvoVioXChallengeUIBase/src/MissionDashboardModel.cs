namespace RenvoVio.X.Challenge.UI.Base
{
    using System.Collections.Generic;

    /// <summary>
    /// 챌린지 정보 및 랭킹 정보
    /// </summary>
    public class MissionDashboardModel
    {
        /// <summary>
        /// 미션 완료 %
        /// </summary>
        public string MissionComplete { get; set; }

        /// <summary>
        /// 평균 미션 완료 %
        /// </summary>
        public string MissionCompleteAVG { get; set; }

        /// <summary>
        /// 랭킹
        /// </summary>
        public string Ranking { get; set; }

        /// <summary>
        /// 챌린지 참여자 수
        /// </summary>
        public string ChallengeUserCount { get; set; }

        /// <summary>
        /// 미션 리스트
        /// </summary>
        public List<MissionInfoModel> MissionList { get; set; }
    }
}
