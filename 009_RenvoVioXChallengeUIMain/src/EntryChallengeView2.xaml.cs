/*
 * Hosts the goal-setting step of challenge entry as a view whose bindings come from an
 * EntryChallengeView2ViewModel. The constructor passes the page, both models and the loading
 * callback to that view model, attaches the caller's goal-update handler to its event and makes it
 * the BindingContext. The owner can scroll the content back to the top, and Dispose releases
 * resources and references once.
 */
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 3. 목표 체중 설정 화면
    /// </summary>
    public partial class EntryChallengeView2 : ContentView, IDisposable
    {
        private ChallengeInfoModel challengeInfoModel;

        private ChallengeGoalModel challengeGoalModel;

        private EntryChallengeView2ViewModel entryChallengeView2ViewModel;

        public EntryChallengeView2(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<ChallengeGoalModel> EvtUpdateChallengeGoal, EventHandler<Boolean> EvtIsLoading)
        {
            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;

            this.InitializeComponent();

            entryChallengeView2ViewModel = new EntryChallengeView2ViewModel(page, challengeInfoModel, challengeGoalModel, EvtIsLoading);

            // Goal updates from the view model reach the caller's handler directly; this view does
            // not inspect them.
            entryChallengeView2ViewModel.EvtUpdateChallengeGoal += EvtUpdateChallengeGoal;

            base.BindingContext = entryChallengeView2ViewModel;
        }

        /// <summary>
        /// Declared async void, so callers cannot await the animated scroll or observe its errors.
        /// </summary>
        public async void MoveScrollTop()
        {
            await this.pnlScrollView.ScrollToAsync(0, 0, true);
        }


        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출 검색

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

                CommonUtils.RemoveSubview(this.pnlScrollView, null);

                challengeInfoModel = null;

                challengeGoalModel = null;

                entryChallengeView2ViewModel = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
