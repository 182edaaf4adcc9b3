using System.ComponentModel;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 리스트 Model 입니다.
    /// </summary>
    public class ChallengeListApplyModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { get; set; }
        /// <summary>
        /// 챌린지 명
        /// </summary>
        public string ChallengeName { get; set; }
        /// <summary>
        /// 챌린지 기간
        /// </summary>
        public string ChallengePeorid { get; set; }
        /// <summary>
        /// 현재 챌린지 주차
        /// </summary>
        public string ChallengeWeek { get; set; }
        /// <summary>
        /// 챌린지 아이콘 url
        /// </summary>
        public string ChallengIconUrl { get; set; }
        /// <summary>
        /// 시작 예정 : TODAY
        /// 참여 종료 : END
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// D-Day: 챌린지 종료 날짜 - 현재 날짜
        /// </summary>
        public string D_DAY { get; set; }
        /// <summary>
        /// 챌린지 모델
        /// </summary>
        public ChallengeInfoModel ChallengeInfo { get; set; }
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="ChallengeID"></param>
        /// <param name="ChallengeName"></param>
        /// <param name="ChallengePeorid"></param>
        /// <param name="ChallengeWeek"></param>
        /// <param name="ChallengIconUrl"></param>
        /// <param name="D_Day"></param>
        /// <param name="ChallengeInfo"></param>
        public ChallengeListApplyModel(string ChallengeID, string ChallengeName, string ChallengePeorid, string ChallengeWeek, string ChallengIconUrl, string D_Day, ChallengeInfoModel ChallengeInfo)
        {
            // The constructor sets every property except State, which stays null until assigned
            // separately.
            this.ChallengeID = ChallengeID;
            this.ChallengeName = ChallengeName;
            this.ChallengePeorid = ChallengePeorid;
            this.ChallengeWeek = ChallengeWeek;
            this.ChallengIconUrl = ChallengIconUrl;
            this.D_DAY = D_Day;
            this.ChallengeInfo = ChallengeInfo;
        }

        /// <summary>
        /// No property of this class raises this event, so bound views do not see later changes to
        /// these fields.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is passed.
        /// </summary>
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 유료챌린지참여화면 이동시 받는 Model
    /// </summary>
    public class ApplyWelveTraChallengeModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Declared for binding, but no property here raises it, so the values are effectively read
        /// once.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CUID
        /// </summary>
        public string CUID { get; set; }
        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { get; set; }
        /// <summary>
        /// 챌린지 명
        /// </summary>
        public string ChallengeName { get; set; }
        /// <summary>
        /// 챌린지 아이콘 Url
        /// </summary>
        public string ChallengeIconImage { get; set; }
        /// <summary>
        /// 챌린지 타입 확인 코드
        /// </summary>
        public CHALLENGE_TYPE ChallengeTypeCode { get; set; }
        /// <summary>
        /// WebView Url
        /// </summary>
        public string WebViewUrl { get; set; }
        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }
    }
}
