/*
 * Shows the intro screen of the nutrition and exercise guide. The screen is bound to a
 * ChallengeGuideLandingData object, and its intro image is scaled to the display width while
 * keeping the image's proportions. The start button checks HasWelvetraGoal: when it is true the
 * survey page opens modally, and otherwise an alert is shown. When the survey completes, the modal
 * is popped and EvtChangeGuide tells the owner to move on, while closing the survey only pops the
 * modal. Back raises EvtClose if the owner subscribed and otherwise pops this page itself. Dispose
 * removes the main grid and overlay subviews.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NutritionExerciseGuideIntroPage : ContentPage, IDisposable
    {
        #region Property

        /// <summary>
        /// If nothing subscribes to EvtClose, the back button pops this page itself.
        /// </summary>
        public event EventHandler EvtClose;
        /// <summary>
        /// Raised after the survey completes, carrying the survey page as the sender.
        /// </summary>
        public event EventHandler EvtChangeGuide;

        private bool disposedValue = false;

        private ChallengeGuideLandingData m_ChallengeGuideLandingData;

        private PreServeyPage m_PreQuestionnairePage;
        #endregion

        #region Constructor
        public NutritionExerciseGuideIntroPage(ChallengeGuideLandingData challengeGuideLandingData)
        {
            try
            {
                m_ChallengeGuideLandingData = challengeGuideLandingData;

                // UI 초기화
                InitializeComponent();

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Runs only on Android when DisplayWidth is not yet positive, before that
                    // width is read for image sizing below.
                    if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0)
                    {
                        TextUtils.GetTextSize("", 0, 0);
                    }
                }

                // 데이터 바인딩
                gridMainView.BindingContext = m_ChallengeGuideLandingData;

                // 이미지 리사이즈

                double doriginalContentWidth = 1029;
                // The height keeps the 1029:1503 ratio; for a width of 360, the height is 360 /
                // 1029 × 1503 ≈ 525.8, and a width of 0 gives a height of 0.
                double doriginalContentHeight = 1503;

                double dCanvasWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                double dCanvasHeight = ((dCanvasWidth / doriginalContentWidth) * doriginalContentHeight);

                imgvContent.WidthRequest = dCanvasWidth;
                imgvContent.HeightRequest = dCanvasHeight;

                // Hides the overlay once setup finishes; if the constructor throws, only the log
                // entry is written.
                SetIsLoading(false);
            }
            catch (Exception ex) 
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                // Hides the overlay so a failure in the base call does not leave the loading layer
                // visible.
                SetIsLoading(false);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }
        #endregion

        #region Events

        public void InitData() 
        {
            
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The overlay is shown before closing and is not hidden again on this path.
                SetIsLoading(true);

                if (EvtClose != null)
                {
                    EvtClose?.Invoke(sender, e);
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private async void btnStart_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only users whose goal is set may start the survey; everyone else sees an alert
                // built from resource strings.
                if(m_ChallengeGuideLandingData.HasWelvetraGoal == true)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Any earlier survey page is dropped, and a new instance with fresh
                        // handlers is pushed.
                        if (m_PreQuestionnairePage != null)
                        {
                            m_PreQuestionnairePage = null;
                        }

                        m_PreQuestionnairePage = new PreServeyPage(false);
                        m_PreQuestionnairePage.evtComplete += M_PreQuestionnairePage_EvtComplete;
                        m_PreQuestionnairePage.evtClose += M_PreQuestionnairePage_EvtClose;

                        // Pushed without animation, and the returned task is not awaited.
                        Navigation.PushModalAsync(m_PreQuestionnairePage, false);
                    });                    
                }
                else
                {
                    await DisplayAlert(AppResources.challenge_main_NutritionExerciseGuide_3, AppResources.challenge_main_NutritionExerciseGuide_4, AppResources.common_string_1);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void EvtIsLoading(object sender, bool e)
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

        private void Handle_OnNavigationCompleted(object sender, string e)
        {
            
        }

        /// <summary>
        /// Hides the overlay once content has loaded.
        /// </summary>
        private void Handle_OnContentLoaded(object sender, EventArgs e)
        {
            try
            {
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private async void M_PreQuestionnairePage_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                // The pop is awaited so the survey modal is gone before the owner reacts to
                // EvtChangeGuide.
                await Navigation.PopModalAsync(false);

                SetIsLoading(false);

                EvtChangeGuide?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private  void M_PreQuestionnairePage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                // This pop is not awaited, so the overlay is hidden at once.
                Navigation.PopModalAsync(false);

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region Method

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

        protected virtual void Dispose(bool disposing)
        {
            // Subviews are removed and a collection is forced only on the first call; the flag set
            // afterward makes later calls skip this block.
            if (!disposedValue)
            {
                // inview 해제
                CommonUtils.RemoveSubview(this.gridMainView, null);

                //  overlay 해제
                CommonUtils.RemoveSubview(this.overlay, null);

                GC.Collect();
            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
