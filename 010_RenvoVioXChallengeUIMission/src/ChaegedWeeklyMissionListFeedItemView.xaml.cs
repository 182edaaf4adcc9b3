/*
 * Builds one row of the weekly mission feed: the item constructor binds a WeeklyMission and draws
 * a black line gauge of its success count against its total count, sized to the display width, and
 * Dispose tears down the main grid once.
 */
using System;

using Xamarin.Forms;


using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using System.Net.Http;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class ChaegedWeeklyMissionListFeedItemView : Grid, IDisposable
    {
        private bool disposedValue = false; // 중복 호출을 검색하려면

        public ChaegedWeeklyMissionListFeedItemView()
        {
            InitializeComponent();
        }

        public ChaegedWeeklyMissionListFeedItemView(object item)
        {
            InitializeComponent();
            BindingContext = item;

            // The gauge takes its size from this request, so the width must be set before the
            // gauge is built; the height comes from the XAML HeightRequest.
            gridMyMissionGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

            // A null item passes the cast and skips the gauge; any other type throws
            // InvalidCastException here.
            WeeklyMission weekData = (WeeklyMission)item;

            if (weekData != null)
            {
                ClsLineGauge gaugeView = new ClsLineGauge((float)weekData.TotalCount, (float)weekData.SuccessCount,
                 Color.Black, (int)gridMyMissionGraph.WidthRequest, (int)gridMyMissionGraph.HeightRequest);

                // Clearing before adding keeps exactly one gauge in the grid.
                gridMyMissionGraph.Children.Clear();
                gridMyMissionGraph.Children.Add(gaugeView);
            }
        }

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            // Setting the flag on the first call makes later Dispose calls do nothing.
            if (!disposedValue)
            {
                disposedValue = true;

                CommonUtils.RemoveSubview(gridMainView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
