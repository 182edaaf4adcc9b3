/*
 * Wraps the goal-setting form. It takes the goal model and two callbacks from its host, builds a
 * SetChallengeGoalViewModel as its binding context, and passes saving through to it. The update
 * and loading callbacks are wired both to this view's events and directly to the view model. The
 * view model's save completion is re-raised as EvtSaveComplete. Each catch logs the exception and
 * raises EvtIsLoading with false so the loading overlay does not stay up.
 */
using System;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class SetChallengeGoalView : ContentView, IDisposable
    {
        /// <summary>
        /// Stored in the constructor and cleared only in Dispose; the page passes null here.
        /// </summary>
        ChallengeInfoModel challengeInfoModel;
        WelveTraRecommandGoalDataModel challengeGoalModel;

        SetChallengeGoalViewModel m_SetChallengeGoalViewModel;

        #region Dispose 선언
        private bool disposedValue = false;
        #endregion

        #region EventHandler 선언
        /// <summary>
        /// 이벤트 : 로딩 표시
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// 이벤트 : 목표 설정완료 버튼 선택
        /// </summary>
        public event EventHandler<bool> EvtSaveComplete;
        /// <summary>
        /// 이벤트 : 목표 설정정보 업데이트
        /// </summary>
        public event EventHandler<WelveTraRecommandGoalDataModel> EvtUpdateChallengeGoal;
        #endregion

        #region Initialize 관련
        /// <summary>
        /// 초기화
        /// </summary>
        public SetChallengeGoalView(Page page, ChallengeInfoModel challengeInfoModel, WelveTraRecommandGoalDataModel challengeGoalModel, EventHandler<WelveTraRecommandGoalDataModel> EvtUpdateChallengeGoal, EventHandler<bool> EvtIsLoading)
        {
            try
            {
                this.challengeInfoModel = challengeInfoModel;
                this.challengeGoalModel = challengeGoalModel;

                // Attaches the host's callbacks to this view's events. The same delegates are also
                // given to the view model below.
                this.EvtUpdateChallengeGoal += EvtUpdateChallengeGoal;
                this.EvtIsLoading += EvtIsLoading;

                InitializeComponent();

                // Passes the EvtIsLoading parameter directly, so the view model reaches the host's
                // loading handler without going through this view's event.
                m_SetChallengeGoalViewModel = new SetChallengeGoalViewModel(page, challengeInfoModel, challengeGoalModel, EvtIsLoading);

                // Here EvtUpdateChallengeGoal names the constructor parameter, not the event, so
                // updates from the view model reach the host directly.
                m_SetChallengeGoalViewModel.EvtUpdateChallengeGoal += EvtUpdateChallengeGoal;
                // Save completion is the only result relayed through this view, via the handler
                // below.
                m_SetChallengeGoalViewModel.EvtSaveComplete += M_SetChallengeGoalViewModel_EvtSaveComplete;

                BindingContext = m_SetChallengeGoalViewModel;

                // For country code "1", the two title labels get the resource strings whose names
                // end in _US; other codes keep the labels' existing text.
                if (RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode.Equals("1"))
                {
                    lblTitleSMM.Text = AppResources.challenge_main_entrychallengepage_53_US;
                    lblTitleBFM.Text = AppResources.challenge_main_entrychallengepage_54_US;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                // Invokes the parameter delegate, so the host's overlay is still hidden if the
                // failure came before the event was subscribed.
                EvtIsLoading?.Invoke(null, false);
            }
        }
        /// <summary>
        /// Event : 목표 설정완료 버튼 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void M_SetChallengeGoalViewModel_EvtSaveComplete(object sender, bool e)
        {
            try
            {
                // Passes the view model's sender and bool result on unchanged.
                EvtSaveComplete?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(null, false);
            }
        }
        /// <summary>
        /// 스크롤 화면 상단 이동
        /// </summary>
        public async void MoveScrollTop()
        {
            try
            {
                // Scrolls the content to x 0, y 0 with animation. Errors from the await are caught
                // here because callers of an async void method cannot observe them.
                await pnlScrollView.ScrollToAsync(0, 0, true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(null, false);
            }
        }
        #endregion

        #region 목표셋팅
        /// <summary>
        /// 목표셋팅
        /// </summary>
        public void SaveChallengeGoal()
        {
            try
            {
                // This is null only after Dispose, or if the constructor failed before creating
                // the view model.
                if (m_SetChallengeGoalViewModel != null)
                {
                    m_SetChallengeGoalViewModel.SaveChallengeGoal();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(null, false);
            }
        }
        #endregion

        #region Clear/Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        /// <summary>
        /// Remove meaningless memory
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                    resourceDictionary.Clear();
                resourceDictionary = null;

                // Hands the scroll view to CommonUtils.RemoveSubview before the model references
                // are dropped.
                CommonUtils.RemoveSubview(pnlScrollView, null);

                // After these references are dropped, later SaveChallengeGoal calls find no view
                // model and do nothing.
                challengeInfoModel = null;
                challengeGoalModel = null;
                m_SetChallengeGoalViewModel = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
