/*
 * Holds one record of a date, BFM and SMM values and a type tag, all as strings.
 */
using System;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    using System;

    public class ClsChallengeChangeGraphDataDetailModel
    {
        public string Date { get; set; }
        public string BFM { get; set; }
        public string SMM { get; set; }
        public string Type { get; set; }
    }
}
