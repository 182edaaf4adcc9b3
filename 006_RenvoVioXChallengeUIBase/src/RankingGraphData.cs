/*
 * One chart column: Index is the X-axis label and Value its height.
 */
using System;
namespace RenvoVio.X.Challenge.UI.Base
{
    public class RankingGraphData
    {
        public String Index { get; set; }

        public Double Value { get; set; }

        public RankingGraphData()
        {
        }
    }
}
