using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 리스트 Model 입니다.
    /// </summary>
    public class ChallengeListModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 챌린지 Model
        /// </summary>
        public ChallengeInfoModel ChallengeInfo { get; set; }
        /// <summary>
        /// 챌린지 명
        /// </summary>
        public string ChallengeName { get; set; }
        /// <summary>
        /// 진행중 여부
        /// </summary>
        public bool IsRunning { get; set; }
        /// <summary>
        /// 참여중 / 신청중 / 무료체험
        /// </summary>
        public string RunningText { get; set; }
        /// <summary>
        /// 챌린지 기간
        /// </summary>
        public string ChallengePeorid { get; set; }
        /// <summary>
        /// 챌린지 달성율
        /// </summary>
        public string ChallengeAchievement { get; set; }
        /// <summary>
        /// 상태
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// D-Day
        /// </summary>
        public string D_DAY { get; set; }
        /// <summary>
        /// 챌린지 아이콘 Url
        /// </summary>
        public string ChallengeIconImageUrl { get; set; }
        /// <summary>
        /// 선택 상태 Get/Set
        /// </summary>
        bool isSelected { get; set; }
        /// <summary>
        /// 선택 상태 Get/Set
        /// </summary>
        public bool IsSelected
        {
            // isSelected is a private auto-property, not a field; the setter compares against it
            // before notifying.
            get { return isSelected; }
            set
            {
                // Notifying only on a real change stops selection toggles from looping through
                // two-way bindings.
                if (value != isSelected)
                {
                    isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// 챌린지 리스트 뷰 필수 생성자
        /// </summary>
        /// <param name="challengeInfo"></param>
        /// <param name="ChallengeName"></param>
        /// <param name="ChallengePeorid"></param>
        /// <param name="ChallengeAchievement"></param>
        /// <param name="D_DAY"></param>
        /// <param name="IsRunning"></param>
        /// <param name="IsSelected"></param>
        public ChallengeListModel(ChallengeInfoModel challengeInfo, string ChallengeName, string ChallengePeorid, string ChallengeAchievement, string D_DAY, bool IsRunning = true,bool IsSelected= false)
        {
            // IsSelected is assigned through the property, so construction raises PropertyChanged,
            // though normally nothing has subscribed yet; State and ChallengeIconImageUrl are not
            // set here.
            this.ChallengeInfo = challengeInfo;
            this.ChallengeName = ChallengeName;
            this.ChallengePeorid = ChallengePeorid;
            this.ChallengeAchievement = ChallengeAchievement;
            this.D_DAY = D_DAY;
            this.IsRunning = IsRunning;
            this.IsSelected = IsSelected;
        }

        /// <summary>
        /// Only IsSelected raises this event; the other properties do not notify.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
