/*
 * Grid cell for one day of the mission calendar, drawn from a ClsMyMissionCalendarItemVO. The
 * constructor that takes an item sets it as BindingContext and calls InitView. InitView reads the
 * item's Type code and sets the visibility of imgBack and imgCover and the label's font size and
 * text color; for some types it also loads an embedded image. Dispose removes the children of the
 * main absolute layout.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Mission
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMissionCalendarItemView : Grid, IDisposable {


        /// <summary>
        /// Type codes that InitView compares against ClsMyMissionCalendarItemVO.Type. A value that
        /// matches none of them leaves the cell as the XAML defines it, except for the 14-point
        /// font.
        /// </summary>
        public static readonly int TYPE_WEEKDAY_TITLE = 1000;
        public static readonly int TYPE_EMPTY_DAY = 1001;
        public static readonly int TYPE_NOT_CHALLENGE_DAY = 1003;
        public static readonly int TYPE_CHALLENGE_DAY = 1004;
        public static readonly int TYPE_CHALLENGE_DAY_WITH_MISSION = 1005;
        public static readonly int TYPE_CHALLENGE_DAY_WITH_MISSION_COMPLETE = 1006;
        public static readonly int TYPE_CHALLENGE_DAY_FUTURE = 1007;

        /// <summary>
        /// Image names are joined to this namespace to form the embedded resource name, for example
        /// "RenvoVio.X.Base.Resource.Images.imgXGray.png".
        /// </summary>
        private const string PATH_IMAGE_RESOURCES = "RenvoVio.X.Base.Resource.Images";
        /// <summary>
        /// File names that are joined to PATH_IMAGE_RESOURCES and loaded from the assembly
        /// containing ImageFileExtension.
        /// </summary>
        private const string IMAGE_CALENDAR_NOT_CHALLENGE_DAY = "imgXGray.png";
        private const string IMAGE_CALENDAR_CHALLENGE_MISSION_NOT_COMPLETE = "imgMissionNotComplete.png";
        private const string IMAGE_CALENDAR_CHALLENGE_MISSION_COMPLETE = "imgMissionComplete.png";

        /// <summary>
        /// Label text colors chosen by Type. Black is used for challenge days and for days with an
        /// incomplete mission. Gray is used for days outside the challenge and for future days.
        /// Light gray is used for weekday titles, and white for empty days and completed-mission
        /// days.
        /// </summary>
        readonly Color COLOR_CALENDER_NORMAL = Color.FromRgb(0, 0, 0);
        readonly Color COLOR_CALENDER_GRAY = Color.FromRgb(158, 158, 158);
        readonly Color COLOR_CALENDER_LIGHT_GRAY = Color.FromRgb(189, 189, 189);
        readonly Color COLOR_CALENDER_WHITE = Color.FromRgb(255, 255, 255);
       
        /// <summary>
        /// Weekday titles use 12. Every other cell gets 14, which is set before the Type checks.
        /// </summary>
        private const int SIZE_FONT_14 = 14;
        private const int SIZE_FONT_12 = 12;

        /// <summary>
        /// Builds the view without an item, so InitView does not run and no type styling is
        /// applied.
        /// </summary>
        public MyMissionCalendarItemView()
        {
                InitializeComponent();
        }

        /// <summary>
        /// item must be a ClsMyMissionCalendarItemVO, because any other type makes the cast in
        /// InitView throw an InvalidCastException.
        /// </summary>
        public MyMissionCalendarItemView(object item)
        {
            InitializeComponent();
            this.BindingContext = item;
            InitView(item);
        }

        private void InitView(object item)
        {
            ClsMyMissionCalendarItemVO model = (ClsMyMissionCalendarItemVO)item;

            // Reset to 14 first, so only the weekday-title branch changes the size.
            lbDateTitle.FontSize = SIZE_FONT_14;

            // 요일 영역 처리
            if (model.Type == TYPE_WEEKDAY_TITLE)
            {
                imgBack.IsVisible = false;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.FontSize = SIZE_FONT_12;
                lbDateTitle.TextColor = COLOR_CALENDER_LIGHT_GRAY;
            }
            else if (model.Type == TYPE_EMPTY_DAY)
            {
                imgBack.IsVisible = false;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.TextColor = COLOR_CALENDER_WHITE;
            }
            // Challenge 기간이 아닌 날.
            else if (model.Type == TYPE_NOT_CHALLENGE_DAY)
            {
                imgBack.IsVisible = false;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = true;
                lbDateTitle.TextColor = COLOR_CALENDER_GRAY;
                // Only days outside the challenge show imgCover, and their label is gray.
                imgCover.Source = ImageSource.FromResource(PATH_IMAGE_RESOURCES + "." + IMAGE_CALENDAR_NOT_CHALLENGE_DAY, typeof(ImageFileExtension).GetTypeInfo().Assembly);
            }
            // Challenge 기간이지만, 미션은 없는 날.
            else if (model.Type == TYPE_CHALLENGE_DAY)
            {
                imgBack.IsVisible = false;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.TextColor = COLOR_CALENDER_NORMAL;
            }
            // Challenge 기간이고, 미션이 있으나 미완료 된 날.
            else if (model.Type == TYPE_CHALLENGE_DAY_WITH_MISSION)
            {
                // Days with a mission show imgBack behind the label. The not-complete image keeps
                // black text, while the complete image gets white text.
                imgBack.IsVisible = true;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.TextColor = COLOR_CALENDER_NORMAL;
                imgBack.Source = ImageSource.FromResource(PATH_IMAGE_RESOURCES + "." + IMAGE_CALENDAR_CHALLENGE_MISSION_NOT_COMPLETE, typeof(ImageFileExtension).GetTypeInfo().Assembly);
            }
            // Challenge 기간이고, 미션이 있고 완료된 날.
            else if (model.Type == TYPE_CHALLENGE_DAY_WITH_MISSION_COMPLETE)
            {
                imgBack.IsVisible = true;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.TextColor = COLOR_CALENDER_WHITE;
                imgBack.Source = ImageSource.FromResource(PATH_IMAGE_RESOURCES + "." + IMAGE_CALENDAR_CHALLENGE_MISSION_COMPLETE, typeof(ImageFileExtension).GetTypeInfo().Assembly);
            }
            // 미래 날짜.
            else if(model.Type == TYPE_CHALLENGE_DAY_FUTURE)
            {
                imgBack.IsVisible = false;
                lbDateTitle.IsVisible = true;
                imgCover.IsVisible = false;
                lbDateTitle.TextColor = COLOR_CALENDER_GRAY;
            }
        }

        #region 자원 반환 처리
        private bool disposedValue;

        /// <summary>
        /// 자원 반환 처리.
        /// </summary>
        /// <param name="disposing">Releases Managed Resources When Dispose Method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first, so repeated Dispose calls do nothing.
            if (disposedValue == false)
            {
                disposedValue = true;
                // Layout에 자식 View가 남아 있을 수 있으므로 모두 제거하여 줍니다.
                AbsoluteLayoutMainView.RemoveSubview();
            }
        }

        /// <summary>
        /// Disposes The Form And All Of Its Sub View.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
