namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 직업군 Model
    /// </summary>
    public class ChallengeJobModel
    {
        /// <summary>
        /// 직업군 코드
        /// </summary>
        public string JobCode { get; set; }
        /// <summary>
        /// 직업군 한국어
        /// </summary>
        public string JobNameKor { get; set; }
        /// <summary>
        /// 직업군 영어
        /// </summary>
        public string JobNameEng { get; set; }
        /// <summary>
        /// 직업군 간체
        /// </summary>
        public string JobNameChn { get; set; }
        /// <summary>
        /// 직업군 일본어
        /// </summary>
        public string JobNameJpn { get; set; }
    }
}
