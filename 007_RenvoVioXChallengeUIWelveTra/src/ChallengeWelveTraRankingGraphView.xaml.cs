/*
 * Places a ranking graph, built from the given data list with a selected index and value, into a
 * grid and fills two labels from localized resource strings. Disposal hands the main stack layout
 * to a shared cleanup helper once.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
	public partial class ChallengeWelveTraRankingGraphView : ContentView, IDisposable
	{
		bool disposedValue = false;

		public ChallengeWelveTraRankingGraphView (List<RankingGraphData> rankingGraphDatas, int selectedDataIndex, int selectedDataValue)
		{
			InitializeComponent ();

            // The graph is built after InitializeComponent so that gridRankingGraph already exists
            // when it is added.
            ClsRankingGraph graphView = new ClsRankingGraph(rankingGraphDatas, selectedDataIndex, selectedDataValue);
            gridRankingGraph.Children.Add(graphView);

            lbLow.Text = AppResources.challenge_main_challengeinbodyrankinggraph_1;
            lbHigh.Text = AppResources.challenge_main_challengeinbodyrankinggraph_2;
		}

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The flag means every Dispose call after the first does nothing.
            if (!disposedValue)
            {
                disposedValue = true;
                CommonUtils.RemoveSubview(StackLayoutMainView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
