using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// 지도 데이터
    /// </summary>
    public class WelveTraMapData
    {
        /// <summary>
        /// 등록 이전 데이터
        /// </summary>
        /// <value>The bcd.</value>
        public BeforeChallengeData[] BCD { get; set; }

        /// <summary>
        /// 챌린지 기간 자동 측정 데이터
        /// </summary>
        /// <value>The cd.</value>
        public ChallengeData[] CD { get; set; }

        /// <summary>
        /// 챌린지 목표 데이터
        /// </summary>
        /// <value>The gd.</value>
        public GoalData GD { get; set; }
    }

    /// <summary>
    /// 챌린지 등록 이전 데이터
    /// </summary>
    public class BeforeChallengeData
    {
        /// <summary>
        /// 등록 이전 근육량 kg ClsUserMeasureInDashBoard.MuscleMass
        /// </summary>
        /// <value>The smm.</value>
        public float SMM { get; set; }

        /// <summary>
        /// 등록 이전 체지방량 kg ClsUserMeasureInDashBoard.FatMass
        /// </summary>
        /// <value>The bfm.</value>
        public float BFM { get; set; }
        /// <summary>
        /// 등록 이전 체중 kg ClsUserMeasureInDashBoard.Weight
        /// </summary>
        /// <value>The psmm.</value>
        public float PSMM { get; set; }

        /// <summary>
        /// 등록 이전 체지방울 (%) ClsUserMeasureInDashBoard.PBF
        /// </summary>
        /// <value>The pbfm.</value>
        public float PBFM { get; set; }

        /// <summary>
        /// 측정 날짜 ClsUserMeasureInDashBoard.WelvetraDateTime
        /// </summary>
        /// <value>The datetimes.</value>
        public string Datetimes { get; set; }
    }

    /// <summary>
    /// 챌린지 데이터
    /// </summary>
    public class ChallengeData
    {
        /// <summary>
        /// 근육량 kg ClsUserMeasureInDashBoard.MuscleMass
        /// </summary>
        /// <value>The smm.</value>
        public float SMM { get; set; }

        /// <summary>
        /// 체지방량 kg ClsUserMeasureInDashBoard.FatMass
        /// </summary>
        /// <value>The bfm.</value>
        public float BFM { get; set; }
        /// <summary>
        /// 체중 kg ClsUserMeasureInDashBoard.Weight
        /// </summary>
        /// <value>The psmm.</value>
        public float PSMM { get; set; }

        /// <summary>
        /// 체지방울 (%) ClsUserMeasureInDashBoard.PBF
        /// </summary>
        /// <value>The pbfm.</value>
        public float PBFM { get; set; }

        /// <summary>
        /// Defaults to false when never set.
        /// </summary>
        public bool MARK { get; set; }

        /// <summary>
        /// 측정 날짜 ClsUserMeasureInDashBoard.WelvetraDateTime
        /// </summary>
        /// <value>The datetimes.</value>
        public string Datetimes { get; set; }
    }

    /// <summary>
    /// 챌린지 목표 데이터
    /// </summary>
    public class GoalData
    {
        /// <summary>
        /// 근육량 kg Challenge.GameTargetMuscleMass
        /// </summary>
        /// <value>The smm.</value>
        public float SMM { get; set; }

        /// <summary>
        /// 체지방량 kg Challenge.GameTargetFatMass
        /// </summary>
        /// <value>The bfm.</value>
        public float BFM { get; set; }
        /// <summary>
        /// 체중 kg (-1이면 목표 없음) Challenge.GameTargetWeight
        /// </summary>
        /// <value>The psmm.</value>
        public float PSMM { get; set; }

        /// <summary>
        /// 체지방울 (%) Challenge.GameTargetPBF
        /// </summary>
        /// <value>The pbfm.</value>
        public float PBFM { get; set; }
    }
}
