namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 랜딩하는 페이지의 Model
    /// </summary>
    public class ChallengeLandingModel
    {
        /// <summary>
        /// 유저 아이디
        /// </summary>
        public string strCUID { get; set; }
        /// <summary>
        /// B2B 코드
        /// </summary>
        public string strB2BCode { get; set; }
        /// <summary>
        /// 챌린지 아이디
        /// </summary>
        public string strChallengeID { get; set; }
        /// <summary>
        /// 랜딩 코드
        /// </summary>
        public string strLandingCode { get; set; }
        /// <summary>
        /// 미션 ID
        /// </summary>
        public string strMissionID { get; set; }
        /// <summary>
        /// 미션 날짜
        /// </summary>
        public string strMissionDate { get; set; }
        /// <summary>
        /// 뱃지 ID
        /// </summary>
        public string strBadgeID { get; set; }
        /// <summary>
        /// 리포트 주차
        /// </summary>
        public string strReportWeek { get; set; }
        /// <summary>
        /// 챌린지 명
        /// </summary>
        public string strChallengeName { get; set; }
        /// <summary>
        /// 상세 정보Data
        /// </summary>
        public string strData { get; set; }
    }
    /// <summary>
    /// 페이지 이동시 받는 데이터
    /// </summary>
    public class ChallengeLandingDataModel
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// WeCom Code
        /// </summary>
        public int ViewCode { get; set; }
        /// <summary>
        /// WebView 타이틀
        /// </summary>
        public string WebViewTitle { get; set; }
        /// <summary>
        /// WebView Url
        /// </summary>
        public string WebViewUrl { get; set; }
        /// <summary>
        /// WebView Data
        /// </summary>
        public string WebViewData { get; set; }
        /// <summary>
        /// 웹뷰에서 쓰이는 아웃링크 Url
        /// </summary>
        public string OutLinkURL { get; set; }
        /// <summary>
        /// RendingCode
        /// </summary>
        public string RendingCode { get; set; }
        /// <summary>
        /// RendingData
        /// </summary>
        public string RendingData { get; set; }
    }
    /// <summary>
    /// WebView에서 던져주는 Data
    /// </summary>
    public class WebViewDataModel
    {
        /// <summary>
        /// BackButton 방식
        /// </summary>
        public HeaderButtonType BackButton { get; set; }
        /// <summary>
        /// BackButton 누를시 출력할 알릴(챌린지 용 true로 고정해서 받음)
        /// </summary>
        public string BackButtonAlertTitle { get; set; }
        /// <summary>
        /// BackButton 누를시 출력할 알림 메세지
        /// </summary>
        public string BackButtonAlert { get; set; }
        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }
    }
}
