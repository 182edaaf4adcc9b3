/*
 * Shows the job choices loaded by SelectJobPageViewModel as a list of tappable radio-style rows
 * and reports the user's pick through evtSave. The profile constructor creates the view model,
 * which starts the job request itself. The page then listens for its "ChallengeJobList"
 * notification and builds one row per option in pnllistJob. Tapping a row records that option and
 * updates IsSelected on every option, and the back button passes the recorded option to evtSave
 * subscribers. Dispose clears the resources and references the page holds.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Info
{
    public partial class SelectJobPage : ContentPage, IDisposable
	{
        /// <summary>
        /// Set on the first Dispose call so later calls do nothing.
        /// </summary>
        bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Raised from BackButton_Clicked with selectedRadioOption, which is still null if no row
        /// was tapped.
        /// </summary>
        public event EventHandler<ClsRadioOption> evtSave;

        public SelectJobPageViewModel selectJobPageViewModel
        {
            get; set;
        }

        public ChallengeUserInfoModel challengeUserProfile
        {
            get; set;
        }

        public ClsRadioOption selectedRadioOption
        {
            get;set;
        }

        /// <summary>
        /// This constructor creates no view model and sets no BindingContext, so no job rows are
        /// ever built on a page created this way.
        /// </summary>
        public SelectJobPage()
        {
            this.InitializeComponent();
        }

        public SelectJobPage(ChallengeUserInfoModel challengeUserProfile)
        {
            this.InitializeComponent();

            this.challengeUserProfile = challengeUserProfile;
            // The view model sends the job-list request from its own constructor, and this
            // subscription is what lets the page draw the rows once the list arrives.
            this.selectJobPageViewModel = new SelectJobPageViewModel(this, challengeUserProfile);
            selectJobPageViewModel.PropertyChanged += SelectJobPageViewModel_PropertyChanged;
            this.BindingContext = selectJobPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            InitData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Forces a full collection of every generation each time the page leaves the screen.
            GC.Collect(GC.MaxGeneration);
        }

        void InitData()
        {
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            evtSave.Invoke(sender, selectedRadioOption);
        }

        /// <summary>
        /// Only the "ChallengeJobList" notification rebuilds the rows; the empty-name notifications
        /// the view model also raises are ignored here.
        /// </summary>
        private void SelectJobPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ChallengeJobList"))
            {
                SelChallengeJobListView();
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch. The container is cleared first, so a repeated
        /// notification does not duplicate rows, and a single TapGestureRecognizer is shared by all
        /// rows, with the tapped row arriving as the sender.
        /// </summary>
        void SelChallengeJobListView() 
        {
            pnllistJob.Children.Clear();

            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += BtnJob_Clicked;

            foreach (var item in selectJobPageViewModel.ChallengeJobListView)
            {
                StackLayout panel = new StackLayout();
                panel.Orientation = StackOrientation.Horizontal;
                panel.HeightRequest = 48;
                panel.Spacing = 0;
                panel.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];
                // Setting the option as the row's BindingContext lets the "IsSelected" and "Title"
                // bindings below resolve against that option, and lets BtnJob_Clicked find the
                // option again.
                panel.BindingContext = item;

                Grid subGrid = new Grid()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                    Margin = new Thickness(0, 0, 8, 0)
                };

                Image offimg = new Image
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    Margin = new Thickness(16, 0, 0, 0),
                    Source = ImageResources.ImageResourceSource("icradiobuttonOff.png")
                };

                Image onimg = new Image
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    Margin = new Thickness(16, 0, 0, 0),
                    Source = ImageResources.ImageResourceSource("icradiobuttonOn.png")
                };
                // Both icons sit in the same grid cell, so the off icon is always drawn and the on
                // icon, added later, covers it only while the option is selected.
                onimg.SetBinding(Image.IsVisibleProperty, "IsSelected");
                

                MultiLineLabel content = new MultiLineLabel()
                {
                    Lines = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14
                };
                content.SetBinding(Label.TextProperty, "Title");
         
                subGrid.Children.Add(offimg);
                subGrid.Children.Add(onimg);


                panel.Children.Add(subGrid);
                panel.Children.Add(content);

                panel.GestureRecognizers.Add(tap);

                pnllistJob.Children.Add(panel);
            }
        }

        /// <summary>
        /// The sender is the tapped row, and its BindingContext gives the option placed on it in
        /// SelChallengeJobListView.
        /// </summary>
        void BtnJob_Clicked(object sender, EventArgs e)
        {
            StackLayout tmpPanel = (StackLayout)sender;

            if (tmpPanel == null)
                return;

            this.selectedRadioOption = (ClsRadioOption)tmpPanel.BindingContext;
            if (this.selectedRadioOption == null)
                return;

            // Options are matched by Title rather than by reference, so two options with the same
            // title would both be marked selected.
            foreach (var item in selectJobPageViewModel.ChallengeJobListView)
            {
                if (item.Title == this.selectedRadioOption.Title)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }

            // This raises an empty-name notification, which SelectJobPageViewModel_PropertyChanged
            // ignores, so the rows are not rebuilt by it.
            selectJobPageViewModel.OnPropertyChanged("");
        }
        /// <summary>
        /// The flag is set before cleanup so that even a failure partway through cannot cause the
        /// cleanup to run a second time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                this.selectJobPageViewModel = null;
                this.challengeUserProfile = null;
                this.selectedRadioOption = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
