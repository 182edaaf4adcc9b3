namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 참여자 정보
    /// </summary>
    public class ChallengeUserInfoModel
    {
        /// <summary>
        /// CUID
        /// </summary>
        public string CUID { get; set; }
        /// <summary>
        /// RenvoVio User ID
        /// </summary>
        public string UID { get; set; }
        /// <summary>
        /// NickName
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 직업 코드
        /// </summary>
        public string JobCode { get; set; }
        /// <summary>
        /// 직업 명
        /// </summary>
        public string JobName { get; set; }
        /// <summary>
        /// 인바디 맵에 공유 중인지 여부
        /// </summary>
        public bool IsShareWelveTraMap { get; set; }
        /// <summary>
        /// 프로필 이미지 파일 위치
        /// </summary>
        public string PhotoFilePath { get; set; }
        /// <summary>
        /// B2B 코드
        /// </summary>
        public string B2BCode { get; set; }
        /// <summary>
        /// 조회 카운트
        /// </summary>
        public string ViewCount { get; set; }
        /// <summary>
        /// 등록된 성별
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 랭킹 뱃지
        /// </summary>
        public string RankingBadge { get; set; }
        /// <summary>
        /// 골격근 뱃지
        /// </summary>
        public string SMM_Badge { get; set; }
        /// <summary>
        /// 체지방 뱃지
        /// </summary>
        public string BFM_Badge { get; set; }
        /// <summary>
        /// 뱃지를 가지는지 유무
        /// </summary>
        public bool IsNeedBadge { get; set; }
        /// <summary>
        /// 로그 코드
        /// </summary>
        public string LogCode { get; set; }
        /// <summary>
        /// Kept as a string with no format enforced here.
        /// </summary>
        public string PhotoFileUploadDate { get; set; }
        /// <summary>
        /// 고객의 약속
        /// </summary>
        public string Promise { get; set; }
    }
}
