/*
 * A XAML content view that shows an achievement count as a row of checkbox images in
 * gridAchievement and a result message in lblResultMent. Each bindable property pushes its new
 * value straight into the named XAML elements from its property-changed callback.
 * InitializeComponent must therefore have created those elements before any value is set. Dispose
 * runs its cleanup only once: it clears the resource dictionary and hands the main stack layout to
 * CommonUtils.RemoveSubview.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;


namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class AchievementCountView : ContentView, IDisposable
    {
        #region 1. Logic
        private bool disposedValue;
        #endregion


        #region 2. Event
        #endregion

        #region 3 Bind
        /// <summary>
        /// TotalCount is stored and can be read back, but its change callback leaves the view
        /// untouched; the checkbox images depend only on AchievementCount.
        /// </summary>
        public static readonly BindableProperty TotalCountProperty = BindableProperty.Create("TotalCount", typeof(int), typeof(AchievementCountView), 0, BindingMode.OneWay, null,
        (bindable, oldValue, newValue) => {
            return;
        },
            null,
            null,
            null
        );
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }


        public static readonly BindableProperty AchievementCountProperty = BindableProperty.Create("AchievementCount", typeof(int), typeof(AchievementCountView), 0, BindingMode.OneWay, null,
        (bindable, oldValue, newValue) => {

            // Children before index newValue get the On image and the rest get Off; with five
            // children and a value of 3, children 0–2 are On and 3–4 are Off. A value of 0 or
            // below turns all Off, and a value above the child count turns all On. Each child is
            // cast to Image, so a child of any other type throws.
            for (int i = 0; i < ((AchievementCountView)bindable).gridAchievement.Children.Count; i++)
            {
                if( i<(int)newValue )
                {
                    ((Image)((AchievementCountView)bindable).gridAchievement.Children[i]).Source = ImageResources.ImageResourceSource("iccheckbox3On.png");
                }
                else
                {
                    ((Image)((AchievementCountView)bindable).gridAchievement.Children[i]).Source = ImageResources.ImageResourceSource("iccheckbox3Off.png");
                }
            }

            return;
        },
            null,
            null,
            null
        );
        public int AchievementCount
        {
            get { return (int)GetValue(AchievementCountProperty); }
            set { SetValue(AchievementCountProperty, value); }
        }


        public static readonly BindableProperty ResultMentProperty = BindableProperty.Create("ResultMent", typeof(string), typeof(AchievementCountView), null, BindingMode.OneWay, null,
        (bindable, oldValue, newValue) => {

            ((AchievementCountView)bindable).lblResultMent.Text = (string)newValue;

            return;
        },
            null,
            null,
            null
        );
        public string ResultMent
        {
            get { return (string)GetValue(ResultMentProperty); }
            set { SetValue(ResultMentProperty, value); }
        }
        #endregion

        #region 4. Constructor

        public AchievementCountView()
        {
            InitializeComponent();
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue is set before the cleanup runs, so a second Dispose call returns
            // without doing anything; the disposing argument is not consulted.
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                #region 2. 영역별 객체 화면영역에서 제거
                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(this.StackLayoutMainView, null);
                #endregion

            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

    }
}
