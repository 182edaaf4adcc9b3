/*
 * Carries one body-composition record for a challenge user. Every value, including WT, SMM, BFM,
 * PBF and the timestamp, is held as a string along with a DataType tag.
 */
namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class ClsChallengeWelveTraDataModel
    {
        public string ChallengeID { get; set; }

        public string CUID { get; set; }

        /// <summary>
        /// Kept as text, so sorting records or doing date math requires parsing this first.
        /// </summary>
        public string Datetimes { get; set; }

        public string WT { get; set; }

        public string FFM { get; set; }

        public string SMM { get; set; }

        public string BFM { get; set; }

        public string BMI { get; set; }

        public string PBF { get; set; }

        public string WED { get; set; }

        public string PWT { get; set; }
        public string PSMM { get; set; }
        public string PFATNEW { get; set; }
        public string CustomerName { get; set; }

        public string DataType { get; set; }
    }
}
