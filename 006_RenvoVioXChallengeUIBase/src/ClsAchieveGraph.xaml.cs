/*
 * Draws a circular achievement gauge as a Xamarin.Forms view built on Syncfusion SfGauge layers
 * defined in XAML. The parameterized constructor first sizes every layer from the requested width
 * through AdjustLayout. It then fills in the pointer value, texts and grade styling through
 * SetLayoutValue. Both steps need InitializeComponent to have run first so the named controls
 * exist. All sizes are scaled from a design drawn at 150 units wide, and disposing clears the
 * inner grid and drops the references to the gauge layers.
 */
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reflection;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using System;

namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class ClsAchieveGraph : ContentView, IDisposable
    {
        private const string KEY_LICENSE_SYNCFUSION = "YOUR_SYNCFUSION_LICENSE_KEY";

        // Unit Value
        private const float ORIGINAL_WIDTH = 150f;
        /// <summary>
        /// Thickness and image size are the values at the 150-unit design width; GetResizeWidth
        /// scales them, e.g. at width 300 the ring becomes 20 thick and the grade image 70 wide.
        /// </summary>
        private const float ORIGINAL_CIRCLE_THICKNESS = 10f;
        private const float ORIGINAL_CIRCLE_IMAGE_WIDTH = 35f;

        // Image Value
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        /// <summary>
        /// Each file name is joined to PATH_IMAGE_RESOURCES with a dot to form an embedded resource
        /// name, e.g. RenvoVio.X.Base.Resource.Images.imgAchieveGrade1.png.
        /// </summary>
        private const string IMAGE_GRADE_1 = "imgAchieveGrade1.png";
        private const string IMAGE_GRADE_2 = "imgAchieveGrade2.png";
        private const string IMAGE_GRADE_3 = "imgAchieveGrade3.png";
        private const string IMAGE_GRADE_4 = "imgAchieveGrade4.png";
        private const string IMAGE_GRADE_5 = "imgAchieveGrade5.png";

        // Color Value
        private readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        private readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        private readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        private readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        private readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);

        // IDisposable
        private bool disposedValue = false;

        #region Constructor

        // 기본 생성자
        public ClsAchieveGraph()
        {
            InitializeComponent();
        }

        // Gauge + 텍스트 추가된 생성자
        public ClsAchieveGraph(float width, float height, float gauge, string value, string unit, string desc, string title, bool showImage, int grade)
        {
            InitializeComponent();

            // Layout runs before values; all layers are sized square from width alone, so the
            // height argument does not change the drawn size.
            this.AdjustLayout(width, height, showImage);
            this.SetLayoutValue(gauge, value, unit, desc, title, showImage, grade);
        }

        #endregion

        #region Control 관련 함수

        /// <summary>
        /// Sizes the background ring, text layer, value ring and inner grid as width-by-width
        /// squares so the gauge stays circular, scales ring thickness and the grade image from the
        /// 150-unit design, and picks which inner labels are visible.
        /// </summary>
        private void AdjustLayout(float width, float height, bool showImage)
        {
            // 원 Size 지정
            this.sfGaugeBack.WidthRequest = width;
            this.sfGaugeBack.HeightRequest = width;

            // 텍스트 Layer Size 지정
            this.sfGaugeTextLayer.WidthRequest = width;
            this.sfGaugeTextLayer.HeightRequest = width;

            // 값 원 Size 지정
            this.sfGaugeValue.WidthRequest = width;
            this.sfGaugeValue.HeightRequest = width;

            // 내부 텍스트 영역 Size 지정
            this.sfGaugeValueGrid.WidthRequest = width;
            this.sfGaugeValueGrid.HeightRequest = width;

            // 원 Pointer 위치 재조정
            this.sfGaugeBackPointer.Thickness = GetResizeWidth(width, ORIGINAL_CIRCLE_THICKNESS);
            this.sfGaugeValuePointer.Thickness = GetResizeWidth(width, ORIGINAL_CIRCLE_THICKNESS);

            // 내부 영역 재조정
            this.sfGaugeValueGridImage.WidthRequest = GetResizeWidth(width, ORIGINAL_CIRCLE_IMAGE_WIDTH);
            this.sfGaugeValueGridImage.HeightRequest = GetResizeWidth(width, ORIGINAL_CIRCLE_IMAGE_WIDTH);

            // With an image, the percentage and description are hidden and the grade image is
            // shown; without one, the reverse applies. The title stays visible in both layouts.
            if (showImage)
            {
                this.sfGaugeValueGridPercent.IsVisible = false;
                this.sfGaugeValueGridDesc.IsVisible = false;
                this.sfGaugeValueGridImage.IsVisible = true;
                this.sfGaugeValueGridTitle.IsVisible = true;
            }
            else
            {
                this.sfGaugeValueGridPercent.IsVisible = true;
                this.sfGaugeValueGridDesc.IsVisible = true;
                this.sfGaugeValueGridImage.IsVisible = false;
                this.sfGaugeValueGridTitle.IsVisible = true;
            }
        }

        /// <summary>
        /// Sets the pointer value and the four texts, then uses grade to choose the pointer color
        /// and, when showImage is true, the grade image, which is loaded as an embedded resource
        /// from the assembly of the named type.
        /// </summary>
        private void SetLayoutValue(float gauge, string value, string unit, string desc, string title, bool showImage, int grade)
        {
            // 측정된 값 표시
            this.sfGaugeValuePointer.Value = gauge;
            this.sfGaugeValueGridPercentValue.Text = value;
            this.sfGaugeValueGridPercentUnit.Text = unit;
            this.sfGaugeValueGridDesc.Text = desc;
            this.sfGaugeValueGridTitle.Text = title;

            // 등급에 따른 이미지 표시
            string path = PATH_IMAGE_RESOURCES;
            string image = IMAGE_GRADE_1;

            // Only grades 1 to 5 are handled; any other number matches no case, so the pointer
            // color and image keep whatever the XAML set.
            switch (grade)
            {
                case 1:
                    if (showImage)
                    {
                        image = IMAGE_GRADE_1;
                        var resource = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        this.sfGaugeValueGridImage.Source = resource;
                    }
                    this.sfGaugeValuePointer.Color = COLOR_GRADE_1;
                    break;
                case 2:
                    if (showImage)
                    {
                        image = IMAGE_GRADE_2;
                        var resource = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        this.sfGaugeValueGridImage.Source = resource;
                    }
                    this.sfGaugeValuePointer.Color = COLOR_GRADE_2;
                    break;
                case 3:
                    if (showImage)
                    {
                        image = IMAGE_GRADE_3;
                        var resource = ImageSource.FromResource(path + "." + image, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        this.sfGaugeValueGridImage.Source = resource;
                    }
                    this.sfGaugeValuePointer.Color = COLOR_GRADE_3;
                    break;
                case 4:
                    if (showImage)
                    {
                        image = IMAGE_GRADE_4;
                        var resource = ImageSource.FromResource(path + "." + image, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
                        this.sfGaugeValueGridImage.Source = resource;
                    }
                    this.sfGaugeValuePointer.Color = COLOR_GRADE_4;
                    break;
                case 5:
                    if (showImage)
                    {
                        image = IMAGE_GRADE_5;
                        var resource = ImageSource.FromResource(path + "." + image, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
                        this.sfGaugeValueGridImage.Source = resource;
                    }
                    this.sfGaugeValuePointer.Color = COLOR_GRADE_5;
                    break;

            }
        }

        /// <summary>
        /// Scales a design-time size linearly with the actual width, e.g. width 75 with origin 10
        /// gives 75 / 150 * 10 = 5; a width of 0 yields 0.
        /// </summary>
        private float GetResizeWidth(float width, float originValue)
        {
            return width / ORIGINAL_WIDTH * originValue;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// The flag is set before cleanup so a second call does nothing; afterwards the named gauge
        /// fields are null, so the control must not be laid out or updated again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                this.sfGaugeValueGrid.Children.Clear();
                CommonUtils.RemoveSubview(this.absolutelayoutMainView, null);
                this.sfGaugeBack = null;
                this.sfGaugeValue = null;
                this.sfGaugeValueGrid = null;
                this.sfGaugeTextLayer = null;
            }
        }

        /// <summary>
        /// Always passes true, so the cleanup in Dispose(bool) runs on the first call only.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
