namespace RenvoVio.X.Challenge.UI.Info
{
    using RenvoVio.X.Base.Network;
    using RenvoVio.X.Base.UI;

    /// <summary>
    /// 측정 데이터 Model 객체
    /// </summary>
    public class ClsChallengeWelveTraDataModel
    {
        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { get; set; }

        /// <summary>
        /// 회원 ID
        /// </summary>
        public string CUID { get; set; }

        /// <summary>
        /// 측정 날짜
        /// </summary>
        public string Datetimes { get; set; }

        /// <summary>
        ///체중
        /// </summary>
        public string WT { get; set; }

        /// <summary>
        /// 제지방량
        /// </summary>
        public string FFM { get; set; }

        /// <summary>
        /// 골격근량
        /// </summary>
        public string SMM { get; set; }

        /// <summary>
        /// 체지방량
        /// </summary>
        public string BFM { get; set; }

        /// <summary>
        /// BMI
        /// </summary>
        public string BMI { get; set; }

        /// <summary>
        /// 체지방률
        /// </summary>
        public string PBF { get; set; }

        /// <summary>
        /// 적정체중
        /// </summary>
        public string WED { get; set; }

        /// <summary>
        /// 체중조절량
        /// </summary>
        public string PWT { get; set; }

        /// <summary>
        /// 골격근조절량
        /// </summary>
        public string PSMM { get; set; }

        /// <summary>
        /// 지방조절량
        /// </summary>
        public string PFATNEW { get; set; }

        /// <summary>
        /// 이름
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 데이터 구분 : I, IP, IB
        /// </summary>
        public string DataType { get; set; }
    }
}
