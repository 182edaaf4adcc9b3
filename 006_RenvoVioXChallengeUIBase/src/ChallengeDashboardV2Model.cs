namespace RenvoVio.X.Challenge.UI.Base
{
    using System.Collections.Generic;

    /// <summary>
    /// 대쉬보드 API 1.2 버전 정보
    /// </summary>
    public class ChallengeDashboardV2Model
    {
        /// <summary>
        /// 회원ID
        /// </summary>
        public string CUID { get; set; }

        /// <summary>
        /// Nick Name
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { get; set; }

        /// <summary>
        /// Challenge Name
        /// </summary>
        public string ChallengeName { get; set; }

        /// <summary>
        /// Challenge Icon Image
        /// </summary>
        public string ChallengeIconImage { get; set; }

        /// <summary>
        /// Open Chat Url
        /// </summary>
        public string OpenChatUrl { get; set; }

        /// <summary>
        /// Challenge Start Date
        /// </summary>
        public string ChallengeStartDate { get; set; }

        /// <summary>
        /// Challenge End Date
        /// </summary>
        public string ChallengeEndDate { get; set; }

        /// <summary>
        /// 챌린지 안내 메시지 사용 
        /// </summary>
        public bool IsUseGuide { get; set; }

        /// <summary>
        /// 챌린지 안내 메시지 내용 
        /// </summary>
        public string GuideNoMessage { get; set; }

        /// <summary>
        /// Total Grade 0 : 노랑, 1 : 보라, 2 : 파랑
        /// </summary>
        public string TotalGrade { get; set; }

        /// <summary>
        /// Total Color 0 : 노랑, 1 : 보라, 2 : 파랑
        /// </summary>
        public string TotalColor { get; set; }

        /// <summary>
        /// Total Change Ratio %
        /// </summary>
        public string TotalChangeRatio { get; set; }

        /// <summary>
        /// 경과일
        /// </summary>
        public string ElapsedDay { get; set; }

        /// <summary>
        /// 근육 변화량
        /// </summary>
        public string DiffSMM_Start { get; set; }

        /// <summary>
        /// 근육 최신변화량
        /// </summary>
        public string DiffSMM_Recent { get; set; }

        /// <summary>
        /// 지방 변화량
        /// </summary>
        public string DiffBFM_Start { get; set; }

        /// <summary>
        /// 지방 최신변화량
        /// </summary>
        public string DiffBFM_Recent { get; set; }

        /// <summary>
        /// 측정 순위
        /// </summary>
        public string WelveTraRanking { get; set; }

        /// <summary>
        /// 측정 순위 총갯수
        /// </summary>
        public string WelveTraRankingTotalCount { get; set; }

        /// <summary>
        /// 미션 완료
        /// </summary>
        public string MissionComplete { get; set; }

        /// <summary>
        /// 미션 전체
        /// </summary>
        public string MissionTotal { get; set; }

        /// <summary>
        /// 미션 순위
        /// </summary>
        public string MissionRanking { get; set; }

        /// <summary>
        /// 미션 순위 총갯수
        /// </summary>
        public string MissionRankingTotalCount { get; set; }

        /// <summary>
        /// 오늘의 미션 완료
        /// </summary>
        public string MissionToday { get; set; }

        /// <summary>
        /// 오늘의 미션 전체
        /// </summary>
        public string MissionTodayTotal { get; set; }

        /// <summary>
        /// 미션 완료 %
        /// </summary>
        public string MissionCompleteRate { get; set; }

        /// <summary>
        /// 챌린지 D-Day
        /// </summary>
        public string ChallengeDDay { get; set; }

        /// <summary>
        /// 오늘 날짜 - 타임라인에서 오늘을 체크하기 위해...
        /// </summary>
        public string TodayDate { get; set; }

        /// <summary>
        /// 타임라인 정보
        /// </summary>
        public List<ChallengeDashboardV2_Timeline> TimelineData { get; set; }

        /// <summary>
        /// 팝업문구.
        /// </summary>
        public NotiViewModel MyPopupView { get; set; }

        /// <summary>
        /// 팝업문구 리스트
        /// </summary>
        public List<NotiViewModel> PopupListInfo { get; set; }

        /// <summary>
        /// 팝업문구 리스트에서 하나씩 꺼내는 부분.
        /// </summary>
        public void PopNotiChange()
        {
            // PopupListInfo is not created in the constructor. It stays null until it is set or
            // this method runs, and a null list becomes empty here.
            if (this.PopupListInfo == null)
            {
                this.PopupListInfo = new List<NotiViewModel>();
            }

            // Popups are taken oldest first. For example, with [A, B] this call shows A and leaves
            // [B]. Once the list is empty, the placeholder below is used.
            if (this.PopupListInfo.Count > 0)
            {
                this.MyPopupView = this.PopupListInfo[0];
                // Remove matches from the start of the list, so it removes the element at index 0
                // just read. A duplicate reference later in the list stays queued.
                this.PopupListInfo.Remove(this.PopupListInfo[0]);
            }
            else
            {
                // The hidden placeholder keeps MyPopupView non-null and stops the last popup from
                // showing again. Its link and button fields stay null and IsViewButton stays
                // false.
                NotiViewModel clsTempPopupView = new NotiViewModel()
                {
                    IsViewPopup = false,
                    IsViewClose = false,
                    PopupType = "",
                    Title = "",
                    Message = "",
                };

                this.MyPopupView = clsTempPopupView;
            }
        }

        /// <summary>
        /// 생성함수
        /// </summary>
        public ChallengeDashboardV2Model()
        {
            // TimelineData starts empty rather than null. The public setter can still assign null
            // later.
            this.TimelineData = new List<ChallengeDashboardV2_Timeline>();
        }
    }
}
