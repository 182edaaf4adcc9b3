namespace RenvoVio.X.Challenge.UI.Base
{
    using System.Collections.Generic;

    /// <summary>
    /// 챌린지 정보 및 랭킹 정보
    /// </summary>
    public class ChallengeDashboardModel
    {
        /// <summary>
        /// 회원ID
        /// </summary>
        public string CUID { get; set; }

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
        /// Total Grade
        /// </summary>
        public string TotalGrade { get; set; }

        /// <summary>
        /// Total Color
        /// </summary>
        public string TotalColor { get; set; }

        /// <summary>
        /// Total Change Ratio
        /// </summary>
        public string TotalChangeRatio { get; set; }

        /// <summary>
        /// Map Ranking
        /// </summary>
        public string Ranking { get; set; }

        /// <summary>
        /// Map Ranking Count
        /// </summary>
        public string RankingTotalCount { get; set; }

        /// <summary>
        /// SMM Start
        /// </summary>
        public string SMM_Start { get; set; }

        /// <summary>
        /// SMM Recent
        /// </summary>
        public string SMM_Recent { get; set; }

        /// <summary>
        /// SMM DiffStart
        /// </summary>
        public string DiffSMM_Start { get; set; }

        /// <summary>
        /// SMM DiffRecent
        /// </summary>
        public string DiffSMM_Recent { get; set; }

        /// <summary>
        /// BFM Start
        /// </summary>
        public string BFM_Start { get; set; }

        /// <summary>
        /// BFM Recent
        /// </summary>
        public string BFM_Recent { get; set; }

        /// <summary>
        /// BFM DiffStart
        /// </summary>
        public string DiffBFM_Start { get; set; }

        /// <summary>
        /// BFM DiffRecent
        /// </summary>
        public string DiffBFM_Recent { get; set; }

        /// <summary>
        /// Challenge Start Date
        /// </summary>
        public string ChallengeStartDate { get; set; }

        /// <summary>
        /// Challenge End Date
        /// </summary>
        public string ChallengeEndDate { get; set; }

        /// <summary>
        /// Challenge - Last Week Check
        /// </summary>
        public bool IsChallengeLastWeek { get; set; }

        /// <summary>
        /// Challenge - Overall End Check
        /// </summary>
        public bool IsChallengeEnd { get; set; }

        /// <summary>
        /// Challenge - Membership End Check
        /// </summary>
        public bool IsChallengeUserEnd { get; set; }

        /// <summary>
        /// Open Chat Url
        /// </summary>
        public string OpenChatUrl { get; set; }

        /// <summary>
        /// Nick Name
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 측정 이상치 데이터 체크
        /// </summary>
        public bool IsAbnormalData { get; set; }

        /// <summary>
        /// 측정 이상치 데이터 타이틀 내용
        /// </summary>
        public string AbnormalDataTitle { get; set; }

        /// <summary>
        /// 측정 이상치 데이터 메세지 내용
        /// </summary>
        public string AbnormalDataMessage { get; set; }

        /// <summary>
        /// 미스미션 이상치 데이터 체크
        /// </summary>
        public bool IsOutlier { get; set; }

        /// <summary>
        /// 미스미션 이상치 데이터 타이틀 내용
        /// </summary>
        public string OutlierTitle { get; set; }

        /// <summary>
        /// 미스미션 이상치 데이터 메세지 내용
        /// </summary>
        public string OutlierMessage { get; set; }

        /// <summary>
        /// 챌린지 리포트 보기 버튼 보이기
        /// </summary>
        public bool IsViewReportButton { get; set; }

        /// <summary>
        /// 챌린지 리포트 보기 버튼 New Mark 보이기
        /// </summary>
        public bool IsNewReport { get; set; }

        /// <summary>
        /// 챌린지 안내 메시지 사용 
        /// </summary>
        public bool IsUseGuide { get; set; }

        /// <summary>
        /// 챌린지 안내 메시지 내용 
        /// </summary>
        public string GuideNoMessage { get; set; }

        /// <summary>
        /// 미션 대쉬보드 
        /// </summary>
        public MissionDashboardModel MissionDashboard { get; set; }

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
            // A null list is replaced with an empty one, so PopupListInfo is never null after this
            // call.
            if (this.PopupListInfo == null)
            {
                this.PopupListInfo = new List<NotiViewModel>();
            }

            // The list works as a first-in, first-out queue. For example, with [A, B] the first
            // call shows A and leaves [B]. The next call shows B and leaves an empty list. A third
            // call shows the hidden placeholder.
            if (this.PopupListInfo.Count > 0)
            {
                this.MyPopupView = this.PopupListInfo[0];
                // Remove finds the first equal item from the start. Here that is index 0 itself,
                // so this acts like RemoveAt(0). If the same instance sits in the list twice, only
                // the first copy is removed.
                this.PopupListInfo.Remove(this.PopupListInfo[0]);
            }
            else
            {
                // With nothing queued, a hidden placeholder replaces MyPopupView, so the previous
                // popup is not shown again and MyPopupView is never null afterwards. The
                // placeholder leaves LinkUrl, ButtonText and ButtonLinkUrl null and IsViewButton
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
    }
}
