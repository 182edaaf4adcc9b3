/*
 * Builds a zoom-style column chart that highlights one ranking entry. The constructor styles the
 * axes and wraps the caller's data with a zero-valued column at each end. It then hands the padded
 * list to SetRankingGraphDatas with the selected index shifted by one. That method adds one grey
 * column series, with the chosen column drawn black, and a pin-image annotation at the chosen
 * column and value. Dispose clears the series and releases the chart.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfChart.XForms;

using RenvoVio.X.Base.Resource;

using SkiaSharp;

namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class ClsRankingGraph : ContentView, IDisposable
    {
        private const String PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        private const String IMAGE_GRAPH_SELECTED = "imgPin.png";

        private readonly Color COLOR_GRAPH_NORMAL = Color.FromRgb(195, 195, 195);
        private readonly Color COLOR_GRAPH_SELECTED = Color.FromRgb(0, 0, 0);

        public ClsRankingGraph(List<RankingGraphData> rankingGraphDatas,
                               Int32 selectedDataIndex,
                               Int32 selectedDataValue)
        {
            InitializeComponent();

            // Both axis lines are dashed, drawing 4 units and leaving a gap of 5.
            Chart.PrimaryAxis.AxisLineStyle.StrokeDashArray = new Double[] {4, 5 };
            Chart.SecondaryAxis.AxisLineStyle.StrokeDashArray = new Double[] {4, 5 };

            List<RankingGraphData> graphDatas = new List<RankingGraphData>();

            // One zero-valued column goes before the caller's data and one after it. Because of
            // the leading one, every caller index moves up by one, which is why selectedDataIndex
            // + 1 is passed below: caller index 2 becomes column 3.
            graphDatas.Add(new RankingGraphData() { Index = "0", Value = 0 });
            graphDatas.AddRange(rankingGraphDatas);
            graphDatas.Add(new RankingGraphData() { Index = "0", Value = 0 });

            // 내 데이터 위치로 그래프 X축 값 조정
            SetRankingGraphDatas(graphDatas, selectedDataIndex + 1, selectedDataValue);
        }

        /// <summary>
        /// 돋보기 그래프 값 설정
        /// </summary>
        /// <param name="rankingGraphDatas">Datas</param>
        /// <param name="selectedDataIndex">선택된 데이터의 Index</param>
        private void SetRankingGraphDatas(List<RankingGraphData> rankingGraphDatas, Int32 selectedDataIndex, Int32 selectedDataValue)
        {
            ChartSeriesCollection series = Chart.Series;

            // Each column is placed by its Index string and sized by its Value.
            // SelectedDataPointIndex receives the already shifted position, so the caller's chosen
            // entry is drawn in the selected colour.
            ColumnSeries series1 = new ColumnSeries()
            {
                ItemsSource = rankingGraphDatas,
                XBindingPath = "Index",
                YBindingPath = "Value",
                Color = COLOR_GRAPH_NORMAL,
                Width = 0.57,
                EnableDataPointSelection = true,
                SelectedDataPointIndex = selectedDataIndex,
                SelectedDataPointColor = COLOR_GRAPH_SELECTED
            };

            series.Add(series1);

            // 어노테이션 설정
            ViewAnnotation recommandAnnotation = new ViewAnnotation()
            {
                X1 = selectedDataIndex,
                Y1 = selectedDataValue,
                VerticalAlignment = ChartAnnotationAlignment.Start
            };

            StackLayout stackLayout = new StackLayout();

            // 어노테이션 이미지 설정
            Xamarin.Forms.Image image = new Xamarin.Forms.Image();
            // The pin is an embedded resource looked up in the assembly that defines
            // ImageFileExtension. It must be compiled there under the namespace path plus file
            // name given above.
            image.Source = ImageSource.FromResource($"{ PATH_IMAGE_RESOURCES }.{ IMAGE_GRAPH_SELECTED }", typeof(ImageFileExtension).GetTypeInfo().Assembly);
            image.HeightRequest = 24;
            image.WidthRequest = 24;

            stackLayout.Children.Add(image);
            recommandAnnotation.View = stackLayout;

            Chart.ChartAnnotations.Add(recommandAnnotation);
        }

        #region IDisposable
        /// <summary>
        /// After the first Dispose call, this flag makes later calls do nothing.
        /// </summary>
        private Boolean disposedValue = false;

        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                Chart.Series.Clear();
                // Once disposed, Chart is null, so this view must not be used again.
                Chart = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
