/*
 * Shows one mission card whose inner panel takes its binding context from the card, unwrapping a
 * MissionDetailPageViewModel to its MissionLibraryModel when given one. The constructor queues
 * InitData on the main thread, which subscribes to the card's own property changes so later
 * BindingContext changes run ChangeBindingContext. That method applies the model's
 * IsFullMissionDescription flag to the explanation label, and the click handlers write the flags
 * back to the model so a rebound card keeps its expanded state. IsHiddenTitleView and IsFutureView
 * hide groups of elements, and the title flag also turns off the description toggling.
 */
using System;
using System.ComponentModel;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MissionCardView : ContentView, IDisposable
    {
        private bool isHiddenTitleView = false;
        /// <summary>
        /// Setting true hides the seven title and explanation elements and false shows them again;
        /// while true, AddView_Clicked and ChangeBindingContext leave the explanation's line
        /// breaking alone.
        /// </summary>
        public bool IsHiddenTitleView
        {
            get { return isHiddenTitleView; }
            set
            {
                isHiddenTitleView = value;
                if (isHiddenTitleView)
                {
                    gridcategory.IsVisible = false;
                    lblMissionName.IsVisible = false;
                    lblRecommendationReason.IsVisible = false;
                    lblgridcategoryline.IsVisible = false;
                    lblExplainTitle.IsVisible = false;
                    lblExplain.IsVisible = false;
                    gridAddButton.IsVisible = false;
                }
                else
                {
                    gridcategory.IsVisible = true;
                    lblMissionName.IsVisible = true;
                    lblRecommendationReason.IsVisible = true;
                    lblgridcategoryline.IsVisible = true;
                    lblExplainTitle.IsVisible = true;
                    lblExplain.IsVisible = true;
                    gridAddButton.IsVisible = true;
                }
            }
        }

        private bool isFutureView = false;
        /// <summary>
        /// Setting true hides the story panel, its data panel and the line under the explanation;
        /// false shows all three.
        /// </summary>
        public bool IsFutureView
        {
            get { return isFutureView; }
            set
            {
                isFutureView = value;
                if (isFutureView)
                {
                    stackLayoutMissionStory.IsVisible = false;
                    stackLayoutMissionStoryData.IsVisible = false;
                    lblExplainLine.IsVisible = false;
                }
                else
                {
                    stackLayoutMissionStory.IsVisible = true;
                    stackLayoutMissionStoryData.IsVisible = true;
                    lblExplainLine.IsVisible = true;
                }
            }
        }

        public MissionCardView()
        {
            InitializeComponent();

            // Queued rather than run directly, so InitData runs after the constructor returns and
            // can see a BindingContext set by whoever created the card.
            Device.BeginInvokeOnMainThread(() => { InitData(); });
        }

        public void InitData()
        {

            // From here on, BindingContext changes reach ChangeBindingContext through
            // Handle_PropertyChanged.
            this.PropertyChanged += Handle_PropertyChanged;

            if (BindingContext != null)
            {
                // The panel gets the raw context first; ChangeBindingContext then replaces it with
                // the unwrapped MissionLibraryModel when there is one.
                pnlMissionCard.BindingContext = this.BindingContext;
                ChangeBindingContext();
            }
        }

        void AddView_Clicked(object sender, System.EventArgs e)
        {
            // Does nothing if the context is not a MissionLibraryModel, for example
            // a MissionDetailPageViewModel that had no inner model.
            MissionLibraryModel missionLibraryModel = BindingContext as MissionLibraryModel;
            if (missionLibraryModel == null) { return; }

            if (!isHiddenTitleView)
            {
                // Toggles: truncated text is expanded and the expand button hidden, while expanded
                // text goes back to truncation; the model flag records the choice so
                // ChangeBindingContext restores it on rebinding.
                if (lblExplain.LineBreakMode == Xamarin.Forms.LineBreakMode.TailTruncation)
                {
                    lblExplain.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
                    gridAddButton.IsVisible = false;

                    missionLibraryModel.IsFullMissionDescription = true;
                }
                else
                {
                    lblExplain.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                    missionLibraryModel.IsFullMissionDescription = false;
                }
            }
        }

        void StoryMessage_Clicked(object sender, System.EventArgs e)
        {
            // Expands only; once the story label word-wraps, further clicks do nothing and the
            // model flag stays true.
            if (lblMessage.LineBreakMode == Xamarin.Forms.LineBreakMode.TailTruncation)
            {
                MissionLibraryModel missionLibraryModel = (MissionLibraryModel)BindingContext;

                lblMessage.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
                missionLibraryModel.IsFullMissionStoryContents = true;
            }
        }

        void ChangeBindingContext()
        {
            if (BindingContext == null) { return; }

            // Compares exact runtime types, so subclasses of either model are not matched and
            // leave the card unchanged.
            if (BindingContext.GetType() != typeof(MissionLibraryModel))
            {
                if (BindingContext.GetType() == typeof(MissionDetailPageViewModel))
                {
                    MissionDetailPageViewModel missionDetailPageViewModel = (MissionDetailPageViewModel)BindingContext;

                    if (missionDetailPageViewModel.MissionLibraryModel == null) { return; }

                    // Replacing the card's context raises a BindingContext property change, which,
                    // once InitData has subscribed, re-enters this method with the inner model.
                    this.BindingContext = missionDetailPageViewModel.MissionLibraryModel;
                }
                else
                {
                    return;
                }
            }

            // The cast inside reads BindingContext when the queued action runs on the main thread,
            // not when it is queued.
            Device.BeginInvokeOnMainThread(() =>
            {

                MissionLibraryModel missionLibraryModel = (MissionLibraryModel)BindingContext;

                pnlMissionCard.BindingContext = missionLibraryModel;

                if (!isHiddenTitleView)
                {
                    if (missionLibraryModel.IsFullMissionDescription)
                    {
                        lblExplain.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
                        // Zero removes the line limit so the whole description shows.
                        lblExplain.Lines = 0;
                        gridAddButton.IsVisible = false;
                    }
                    else
                    {
                        lblExplain.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                        gridAddButton.IsVisible = true;
                    }
                }
            });

        }

        void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("BindingContext"))
            {
                ChangeBindingContext();
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!disposedValue)
            {
                disposedValue = true;
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;
                CommonUtils.RemoveSubview(pnlMissionCard, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
