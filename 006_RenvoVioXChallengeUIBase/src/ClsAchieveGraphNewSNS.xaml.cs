/*
 * Builds a circular achievement gauge view from its XAML layout. The parameterized constructor
 * first runs InitializeComponent through this(), which creates the named gauge controls.
 * AdjustLayout then sizes the gauge layers and chooses which text blocks are visible, and
 * SetLayoutValue fills in the pointer value, the texts and the grade colour. Pointer thickness
 * scales linearly from a 150-unit design width. Dispose runs its teardown once: it empties the
 * value grid, passes the main layout to CommonUtils.RemoveSubview and drops the references to the
 * gauge layers.
 */
using System;
using Syncfusion.SfGauge.XForms;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Achieve Component
    /// </summary>
    public partial class ClsAchieveGraphNewSNS : ContentView, IDisposable
    {
        private const string KEY_LICENSE_SYNCFUSION = "YOUR_SYNCFUSION_LICENSE_KEY";
        /// <summary>
        /// GetResizeWidth divides the requested width by this value, so the constants below are
        /// sizes at a 150-unit-wide gauge.
        /// </summary>
        private const float ORIGINAL_WIDTH = 150; // to control resizing.
        private const float ORIGINAL_CIRCLE_THICKNESS = 10f; // to control resizing.
        private const float ORIGINAL_CIRCLE_IMAGE_WIDTH = 50f; // to control resizing.
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images"; // if you want to change resources path, change value.

        /// <summary>
        /// SetLayoutValue picks one of these pointer colours for grades 1 to 5; any other grade
        /// leaves the pointer's current colour in place.
        /// </summary>
        private readonly Color COLOR_GRADE_1 = Color.FromRgb(213, 0, 0);
        private readonly Color COLOR_GRADE_2 = Color.FromRgb(255, 87, 34);
        private readonly Color COLOR_GRADE_3 = Color.FromRgb(255, 193, 7);
        private readonly Color COLOR_GRADE_4 = Color.FromRgb(139, 195, 74);
        private readonly Color COLOR_GRADE_5 = Color.FromRgb(76, 175, 80);

        //Solve Memory Leak, Dispose
        private bool disposedValue;

        /// <summary>
        /// InitializeComponent must run before any member touches sfGauge* fields, because it
        /// creates them from the XAML.
        /// </summary>
        public ClsAchieveGraphNewSNS()
        {
            InitializeComponent();
        }

        public ClsAchieveGraphNewSNS(
            float width,
            float height,
            float gauge,
            string value,
            string unit,
            string desc,
            string title,
            bool showImage,
            int grade,
            bool isEmpty,
            bool isGrade)
            : this()
        {
            // Both steps need the controls that this() created. Sizing and visibility are set
            // before the values are written.
            AdjustLayout(width, height, showImage, isEmpty, isGrade);
            SetLayoutValue(gauge, value, unit, desc, title, showImage, grade, isEmpty, isGrade);
        }

        private void AdjustLayout(float width, float height, bool showImage, bool isEmpty, bool isGrade)
        {
            // Every layer gets width for both dimensions, so the gauge stays square and the height
            // argument does not change these sizes.
            sfGaugeBack.WidthRequest = width;
            sfGaugeBack.HeightRequest = width;
            sfGaugeTextLayer.WidthRequest = width;
            sfGaugeTextLayer.HeightRequest = width;
            sfGaugeValue.WidthRequest = width;
            sfGaugeValue.HeightRequest = width;
            sfGaugeValueGrid.WidthRequest = width;
            sfGaugeValueGrid.HeightRequest = width;

            // Both pointers get the same scaled thickness. For example, a width of 300 gives (300
            // / 150) * 10 = 20, and a width of 75 gives 5.
            sfGaugeBackPointer.Thickness = GetResizeWidth(width, ORIGINAL_CIRCLE_THICKNESS);
            sfGaugeValuePointer.Thickness = GetResizeWidth(width, ORIGINAL_CIRCLE_THICKNESS);

            // With an image, both the percent and the description blocks are hidden. Without one,
            // the description always shows and the percent block shows unless isGrade is set.
            if (showImage)
            {
                sfGaugeValueGridPercent.IsVisible = false;
                sfGaugeValueGridDesc.IsVisible = false;
            }
            else
            {
                // 급수일때,
                if (isGrade)
                {
                    sfGaugeValueGridPercent.IsVisible = false;
                    sfGaugeValueGridDesc.IsVisible = true;
                }
                else
                {
                    // 정보 Empty 일때,
                    if (isEmpty)
                    {
                        sfGaugeValueGridPercent.IsVisible = true;
                        sfGaugeValueGridDesc.IsVisible = true;
                    }
                    else { 
                        sfGaugeValueGridPercent.IsVisible = true;
                        sfGaugeValueGridDesc.IsVisible = true;
                    }
                }
            }
        }

        private void SetLayoutValue(
            float gauge,
            string value,
            string unit,
            string desc,
            string title,
            bool showImage,
            int grade,
            bool isEmpty,
            bool isgrade)
        {
            // The pointer position and the displayed value text come from separate arguments, so
            // the caller must keep them consistent.
            sfGaugeValuePointer.Value = gauge;
            sfGaugeValueGridPercentValue.Text = value;
            sfGaugeValueGridPercentUnit.Text = unit;
            sfGaugeValueGridDesc.Text = desc;

            // For empty data the value text is overwritten with a dash after it is set; unit and
            // description keep the strings that were passed in.
            if(isEmpty)
            {
                sfGaugeValueGridPercentValue.Text = "-";
            } 

            switch (grade)
            {
                case 1:
                    sfGaugeValuePointer.Color = COLOR_GRADE_1;
                    break;
                case 2:
                    sfGaugeValuePointer.Color = COLOR_GRADE_2;
                    break;
                case 3:
                    sfGaugeValuePointer.Color = COLOR_GRADE_3;
                    break;
                case 4:
                    sfGaugeValuePointer.Color = COLOR_GRADE_4;
                    break;
                case 5:
                    sfGaugeValuePointer.Color = COLOR_GRADE_5;
                    break;
            }
        }

        /// <summary>
        /// Scales linearly: width 300 with originValue 10 returns 20. A zero width returns zero.
        /// </summary>
        private float GetResizeWidth(float width, float originValue)
        {
            float resizeWidth = (width / ORIGINAL_WIDTH) * originValue;
            return resizeWidth;
        }

        #region IDispose
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Flagged before the teardown, so a repeated call does nothing even if the
                // teardown below throws.
                disposedValue = true;
                
                //구성 요소 삭제
                sfGaugeValueGrid.Children.Clear();
                CommonUtils.RemoveSubview(absolutelayoutMainView);
                // After these assignments the layers can no longer be reached, so a disposed view
                // must not be laid out or filled again.
                sfGaugeBack = null;
                sfGaugeValue = null;
                sfGaugeValueGrid = null;
                sfGaugeTextLayer = null;
            }
        }

        /// <summary>
        /// Safe to call repeatedly, because disposedValue turns later calls into no-ops.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }


        #endregion

    }
}
