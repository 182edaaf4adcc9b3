/*
 * Hosts the goal-setting screen. Half a second after construction it builds one
 * SetChallengeGoalView and hands it the current goal model plus two callbacks. Saving runs from
 * the page to the view to the view model, and completion comes back through EvtSaveComplete, which
 * the page re-raises as EvtCompleteGoal. The page keeps its own goal-model reference, replaces it
 * whenever the view reports an update, and shows or hides the overlay when the view asks. Each
 * handler logs exceptions through ServerLog instead of letting them escape.
 */
using System;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class SetChallengeGoalPage : ContentPage,IDisposable
    {
        /// <summary>
        /// Read when the delayed setup runs, so a model assigned to this public field before then
        /// is the one passed to the view. After that, each model the view reports replaces it.
        /// </summary>
        public WelveTraRecommandGoalDataModel challengeGoalModel;

        /// <summary>
        /// Created once by SetGoalView and reused on later calls. It is null until the timer fires,
        /// which is why btnSave_Clicked checks it.
        /// </summary>
        SetChallengeGoalView m_SetChallengeGoalView;

        #region Dispose 선언
        private bool disposedValue = false;
        #endregion

        #region EventHandler 선언
        /// <summary>
        /// 이벤트 : 닫기 버튼 선택 시
        /// </summary>
        public event EventHandler EvtClose;
        /// <summary>
        /// 이벤트 : 목표 설정완료 버튼 선택 시
        /// </summary>
        public event EventHandler EvtCompleteGoal;
        #endregion

        #region Initialize 관련
        /// <summary>
        /// 초기화
        /// </summary>
        public SetChallengeGoalPage()
        {
            try
            {
                InitializeComponent();
                // The callback returns false, so it runs only once, 500 ms after construction, and
                // the view is built then rather than here.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    inItData();
                    return false;
                });

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(),"","","appdebug");
            }

        }
        /// <summary>
        /// 화면 사라짐 Override
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 화면초기화
        /// </summary>
        private void inItData()
        {
              try
            {

                // With no model there is nothing to stamp, and the view is still built with a null
                // model.
                if (challengeGoalModel != null)
                {
                    // Overwrites the model's ChallengeID with the one held by the shared interface
                    // settings instance.
                    challengeGoalModel.ChallengeID = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID;
                }
                SetGoalView();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region Event 관련
        /// <summary>
        /// Event : 로딩 표시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EvtIsLoading(object sender, bool e)
        {
           try
            {
                SetIsLoading(e);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Event : 뒤로가기 버튼 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
           try
            {
                // Raises the page's close event with the button as sender; the page itself does
                // not navigate away.
                EvtClose?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Event : 목표 설정정보 업데이트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EvtUpdateChallengeGoal(object sender, WelveTraRecommandGoalDataModel e)
        {
           try
            {
                // Only stores the reported model in the public field; nothing else on the page
                // reacts to the change.
                challengeGoalModel = e;

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Event : 목표 설정완료 버튼 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            
           // Does nothing if tapped before the delayed setup has created the view.
           try
            {   if (m_SetChallengeGoalView != null)
                    m_SetChallengeGoalView.SaveChallengeGoal();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Event : 목표 설정완료 버튼 선택 Complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void M_SetChallengeGoalView_EvtSaveComplete(object sender, bool e)
        {
            try
            {
                // The view's bool result is dropped: subscribers always get null event args and
                // the sender passed up from the view.
                EvtCompleteGoal?.Invoke(sender, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 로딩화면
        /// <summary>
        /// 로딩화면 보이거나 숨기기
        /// </summary>
        /// <param name="bStatus"></param>
        public void SetIsLoading(bool bStatus)
        {
           try
            {
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 위젯매핑
        void SetGoalView()
        {
              try
            {
                // The overlay is shown before the first build, and on that path hiding it is left
                // to the view's EvtIsLoading callback. The reuse path below hides it at once.
                SetIsLoading(true);
                if (m_SetChallengeGoalView == null)
                {
                    // The page passes null for the challenge info model and supplies its own
                    // EvtUpdateChallengeGoal and EvtIsLoading methods as the view's callbacks.
                    m_SetChallengeGoalView = new SetChallengeGoalView(this, null, challengeGoalModel, EvtUpdateChallengeGoal, EvtIsLoading);                        
                    m_SetChallengeGoalView.EvtSaveComplete += M_SetChallengeGoalView_EvtSaveComplete;
                    // Adding the view to gridContent puts it on screen; this happens once, because
                    // later calls skip this branch.
                    gridContent.Children.Add(m_SetChallengeGoalView);
                }
                else
                    SetIsLoading(false);

                // Runs on both paths. MoveScrollTop is async void, so this line does not wait for
                // the scroll to finish.
                m_SetChallengeGoalView.MoveScrollTop();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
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
                // The flag is set before cleanup, so any later Dispose call skips it.
                disposedValue = true;

                if (resourceDictionary != null)
                    resourceDictionary.Clear();
                resourceDictionary = null;

                // Hands the outer grid to CommonUtils.RemoveSubview with a null second argument.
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
