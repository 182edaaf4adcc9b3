using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Challenge details shared by list models; ChallengeWeek, AchieveRate and D_Day are strings,
    /// so they are shown as received rather than computed.
    /// </summary>
    public class ChallengeInfoModel
    {
        /// <summary>
        /// 챌린지 아이디
        /// </summary>
        public string ChallengeID { get; set; }
        /// <summary>
        /// 챌린지 명
        /// </summary>
        public string ChallengeName { get; set; }
        /// <summary>
        /// 챌린지 신청 시작일
        /// </summary>
        public string ApplyStartDate { get; set; }
        /// <summary>
        /// 챌린지 신청 종료일
        /// </summary>
        public string ApplyEndDate { get; set; }
        /// <summary>
        /// 챌린지 진행 시작일
        /// </summary>
        public string ChallengeStartDate { get; set; }
        /// <summary>
        /// 챌린지 진행 종료일
        /// </summary>
        public string ChallengeEndDate { get; set; }
        /// <summary>
        /// 챌린지 진행 주차
        /// </summary>
        public string ChallengeWeek { get; set; }
        /// <summary>
        /// 챌린지 달성률
        /// </summary>
        public string AchieveRate { get; set; }
        /// <summary>
        /// 챌린지 신청 - 시작 D-Day
        /// </summary>
        public string D_Day { get; set; }
        /// <summary>
        /// 챌린지 B2B 코드
        /// </summary>
        public string B2BCode { get; set; }
        /// <summary>
        /// 챌린지 종료 여부
        /// </summary>
        public bool IsEnd { get; set; }
        /// <summary>
        /// 챌린지 아이콘 Url
        /// </summary>
        public string ChallengeIconImage { get; set; }
        /// <summary>
        /// 챌린지 개인 정보 동의 Url
        /// </summary>
        public string PrivacyAgreeUrl { get; set; }
        /// <summary>
        /// 챌린지 서비스 약관 동의 Url
        /// </summary>
        public string ServiceAgreeUrl { get; set; }
        /// <summary>
        /// 챌린지 민감정보 약관 동의 Url
        /// </summary>
        public string SensitiveAgreeUrl { get; set; }
        /// <summary>
        /// 챌린지 설문 참여 여부
        /// </summary>
        public bool IsDoApplySurvey { get; set; }
        /// <summary>
        /// 유료 챌린지 여부
        /// </summary>
        public bool IsCharged { get; set; }
        /// <summary>
        /// 챌린지 타입 확인 코드
        /// </summary>
        public CHALLENGE_TYPE ChallengeTypeCode { get; set; }
        /// <summary>
        /// 챌린지 사용자 아이디
        /// </summary>
        public string CUID { get; set; }
    }
}
