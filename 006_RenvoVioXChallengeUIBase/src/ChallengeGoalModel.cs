namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 인바디 챌린지 추천 목표 저장 Model
    /// </summary>
    public class ChallengeGoalModel
    {
        /// <summary>
        /// 챌린지 아이디
        /// </summary>
        public string ChallengeID { get; set; }
        /// <summary>
        /// 챌린지 유저 아이디
        /// </summary>
        public string CUID { get; set; }
        /// <summary>
        /// 인바디 체크 ID
        /// </summary>
        public string UID_DATETIMES { get; set; }
        /// <summary>
        /// 챌린지 시작일
        /// </summary>
        public string ChallengeStartDate { get; set; }
        /// <summary>
        /// 챌린지 종료일
        /// </summary>
        public string ChallengeEndDate { get; set; }
        /// <summary>
        /// 목표 코드
        /// </summary>
        public string GoalCode { get; set; }
        /// <summary>
        /// 챌린지 진행 주차
        /// </summary>
        public string ChallengeWeek { get; set; }
        /// <summary>
        /// 인바디 측정일
        /// </summary>
        public string Datetimes { get; set; }
        /// <summary>
        /// 성별
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 나이
        /// </summary>
        public string Age { get; set; }
        /// <summary>
        /// 키 
        /// </summary>
        public string Height { get; set; }
        /// <summary>
        /// 체중
        /// </summary>
        public string WT { get; set; }
        /// <summary>
        /// 체중 목표
        /// </summary>
        public string WT_Goal { get; set; }
        /// <summary>
        /// 제지방량 
        /// </summary>
        public string FFM { get; set; }
        /// <summary>
        /// 골격근
        /// </summary>
        public string SMM { get; set; }
        /// <summary>
        /// 골격근 목표
        /// </summary>
        public string SMM_Goal { get; set; }
        /// <summary>
        /// Measurements and goals stay strings, matching the request model; ChallengeWeek here is a
        /// string, whereas WelveTraRecommandGoalDataModel holds it as an int, so copying between
        /// them needs a conversion.
        /// </summary>
        public string BFM { get; set; }
        public string BFM_Goal { get; set; }
        public string BMI { get; set; }
        public string BMI_Goal { get; set; }
        public string PBF { get; set; }
        public string PBF_Goal { get; set; }
        public string WED { get; set; }
        public string PWT { get; set; }
        public string PWT_Goal { get; set; }
        public string PSMM { get; set; }
        public string PSMM_Goal { get; set; }
        public string PFATNEW { get; set; }
        public string PFATNEW_Goal { get; set; }
        public string DiffWT { get; set; }
        public string DiffSMM { get; set; }
        public string DiffBFM { get; set; }
        public string DiffPBF { get; set; }
        public string DiffFFM { get; set; }
        /// <summary>
        /// 로그 코드
        /// </summary>
        public string LogCode { get; set; }
        /// <summary>
        /// 리뉴얼 방식
        /// </summary>
        public string RecommendMent { get; set; }
        /// <summary>
        /// Stored as text like the other measurements.
        /// </summary>
        public string VFA { get; set; }
        public string VFALevel { get; set; }
        /// <summary>
        /// 고객 아이디 
        /// </summary>
        public string CustomerID { get; set; }
        public string Equip { get; set; }
        public string BMR { get; set; }
    }
}
