using System.Collections.Generic;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 입장, 참여안한 챌린지 모델
    /// </summary>
    public class MyChallengeAPIModel
    {
        /// <summary>
        /// 참여할 수 있는 챌린지 리스트
        /// </summary>
        public List<ApplicableChallengeModel> ApplicableChallengeList { get;set; }
        /// <summary>
        /// 내가 참여중인 챌린지 리스트
        /// </summary>
        public List<MyChallengeInfo> MyChallengeInfoList { get; set; }
    }

    /// <summary>
    /// 참여할 수 있는 챌린지 데이터 리스트 모델
    /// </summary>
    public class ApplicableChallengeModel
    {
        /// <summary>
        /// 챌린지 D_DAY
        /// </summary>
        public int D_Day { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 시작 일자
        /// </summary>
        public string ApplyStartDate { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 종료 일자
        /// </summary>
        public string ApplyEndDate { set; get; }
        /// <summary>
        /// 챌린지 진행 시작일자
        /// </summary>
        public string ChallengeStartDate { set; get; }
        /// <summary>
        /// 챌린지 진행 종료일자
        /// </summary>
        public string ChallengeEndDate { set; get; }
        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { set; get; }
        /// <summary>
        /// 챌린지 이름
        /// </summary>
        public string ChallengeName { set; get; }
        /// <summary>
        /// B2B 코드
        /// </summary>
        public string B2BCode { set; get; }
        /// <summary>
        /// B2B 챌린지 인증코드
        /// </summary>
        public string B2BAuthCode { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 시작일자(UTC)
        /// </summary>
        public string ApplyStartDateUTC { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 종료일자(UTC)
        /// </summary>
        public string ApplyEndDateUTC { set; get; }
        /// <summary>
        /// 챌린지 UTC Offset
        /// </summary>
        public string UTC_Offset { set; get; }
        /// <summary>
        /// 챌린지 진행 시작일자(UTC)
        /// </summary>
        public string ChallengeStartDateUTC { set; get; }
        /// <summary>
        /// 챌린지 진행 종료일자(UTC)
        /// </summary>
        public string ChallengeEndDateUTC { set; get; }
        /// <summary>
        /// 챌린지 진행 주차
        /// </summary>
        public string ChallengeWeek { set; get; }
        /// <summary>
        /// 챌린지 종료 여부
        /// </summary>
        public bool IsEnd { set; get; }
        /// <summary>
        /// 사용자별 약관 동의
        /// </summary>
        public string IsCustomAgree { set; get; }
        /// <summary>
        /// 리뉴얼 > 설문참여여부
        /// </summary>
        public bool IsDoApplySurvey { set; get; }
        /// <summary>
        /// 챌린지 아이콘 이미지
        /// </summary>
        public string ChallengeIconImage { set; get; }
        /// <summary>
        /// 챌린지 광고 시작 일자
        /// </summary>
        public string ADStartDate { set; get; }
        /// <summary>
        /// 관리자 챌린지 여부
        /// </summary>
        public bool IsAdminLevel { set; get; }
        /// <summary>
        /// 참가 여부
        /// </summary>
        public bool IsApply { set; get; }
        /// <summary>
        /// 챌린지 배너 Url
        /// </summary>
        public string ChallengeBannerURL { set; get; }
        /// <summary>
        /// WelveTra 챌린지 - 0 / B2B를 통해 참여 - 1 / 아웃링크 - 2
        /// </summary>
        public ChallengeViewCode ViewCode { set; get; }
        /// <summary>
        /// rendingCode
        /// </summary>
        public string RendingCode { set; get; }
        /// <summary>
        /// rendingData
        /// </summary>
        public string RendingData { set; get; }
        /// <summary>
        /// WEB VIEW URL
        /// </summary>
        public string WebViewUrl { set; get; }
        /// <summary>
        /// WEB VIEW DATA
        /// </summary>
        public string WebViewData { set; get; }
        /// <summary>
        /// 아웃링크 주소
        /// </summary>
        public string OutLinkURL { set; get; }
        /// <summary>
        /// 챌린지 진행 기간
        /// </summary>
        public string ChallengePeorid { set; get; }
    }

    /// <summary>
    /// 참여중인 챌린지 데이터 리스트 모델
    /// </summary>
    public class MyChallengeInfo
    {
        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { set; get; }
        /// <summary>
        /// 챌린지 이름
        /// </summary>
        public string ChallengeName { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 시작일자
        /// </summary>
        public string ApplyStartDate { set; get; }
        /// <summary>
        /// 챌린지 신청 기간 종료일자
        /// </summary>
        public string ApplyEndDate { set; get; }
        /// <summary>
        /// 챌린지 진행 시작일자
        /// </summary>
        public string ChallengeStartDate { set; get; }
        /// <summary>
        /// 챌린지 진행 종료일자
        /// </summary>
        public string ChallengeEndDate { set; get; }
        /// <summary>
        /// 챌린지 진행 주차
        /// </summary>
        public string ChallengeWeek { set; get; }
        /// <summary>
        /// 챌린지 목표 달성률
        /// </summary>
        public string AchieveRateString { set; get; }
        /// <summary>
        /// 신청 날짜 - 시작 날짜
        /// </summary>
        public string D_Day { set; get; }
        /// <summary>
        /// B2B 용
        /// </summary>
        public string B2BCode { set; get; }
        /// <summary>
        /// 챌린지 종료 여부
        /// </summary>
        public bool IsEnd { set; get; }
        /// <summary>
        /// 챌린지 아이콘 Url
        /// </summary>
        public string ChallengeIconImage { set; get; }
        /// <summary>
        /// 설문 참여 여부
        /// </summary>
        public bool IsDoApplySurvey { set; get; }
        /// <summary>
        /// 유료 챌린지 여부
        /// </summary>
        public bool IsCharged { set; get; }
        /// <summary>
        /// 챌린지 타입 코드 구분 값
        /// </summary>
        public CHALLENGE_TYPE ChallengeTypeCode { set; get; }
        /// <summary>
        /// 챌린지 진행 기간
        /// </summary>
        public string ChallengePeorid { set; get; }
    }
}
