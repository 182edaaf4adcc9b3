/*
 * Plain data holder with four settable properties, all null until assigned: three strings and a
 * list of doubles.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsRankingStandardDataModel
    {
        public string Code { get; set; } = null;
        public string MeanValue { get; set; } = null;
        public string MyRankingIndex { get; set; } = null;
        public List<double> IntervalValue { get; set; } = null;
    }
}
