/*
 * Code-behind for the survey intro page. It binds the landing data to the layout and scales the
 * header image to the screen width. It reports the user's choices upward through EvtStartSurvey
 * and EvtClose instead of navigating on its own, except for the back button when nothing is
 * subscribed. An overlay element acts as the loading indicator; SetIsLoading toggles it from the
 * button, lifecycle and content-load handlers.
 */
using System;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using Command = Xamarin.Forms.Command;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class PreServeyIntroPage : ContentPage
    {
        public event EventHandler EvtClose;
        public event EventHandler EvtStartSurvey;
        
        private ChallengeGuideLandingData m_ChallengeGuideLandingData;
        private PreServeyPage m_PreServeyPage;
        private bool disposedValue;

        /// <summary>
        /// The landing data becomes the binding context of gridMainView, so XAML bindings inside
        /// that grid read its properties.
        /// </summary>
        public PreServeyIntroPage(ChallengeGuideLandingData challengeGuideLandingData)
        {
            try
            {
                m_ChallengeGuideLandingData = challengeGuideLandingData;
                InitializeComponent();

                gridMainView.BindingContext = m_ChallengeGuideLandingData;

                // The image height keeps the 1029×1503 aspect ratio at full display width. For
                // example, a width of 360 gives a height of 1503 / 1029 × 360 ≈ 525.8, and a width
                // of 0 gives a height of 0.
                double originImageWidth = 1029; 
                double originImageHeight = 1503; 
                
                double fixedWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                double newHeight = (originImageHeight / originImageWidth) * fixedWidth;

                imgvContent.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                imgvContent.HeightRequest = newHeight;


                // The overlay starts hidden once the layout is ready.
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
            catch (Exception ex)
            {
                // On a lifecycle failure the overlay is hidden so it cannot stay stuck over the
                // page.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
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

        public void InitData()
        {
        }

        /// <summary>
        /// When an owner is subscribed, the overlay stays visible and the owner is left to close
        /// the page. Only without subscribers does this page hide the overlay and pop itself from
        /// the modal stack.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetIsLoading(true);

                if (EvtClose != null)
                {
                    EvtClose?.Invoke(sender, e);
                    return;
                }
                SetIsLoading(false);
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Starting the survey is left entirely to the subscriber; with none, the tap does nothing.
        /// </summary>
        private void btnStart_Clicked(object sender, EventArgs e)
        {
            try
            {
                EvtStartSurvey?.Invoke(sender, e);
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

        /// <summary>
        /// Both survey-page handlers pop the top modal page without animation and then hide the
        /// overlay.
        /// </summary>
        private async void M_PreServeyPage_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync(false);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_PreServeyPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopModalAsync(false);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Single switch for the loading overlay. Failures are logged rather than thrown, so
        /// callers inside catch blocks can use it without risking a second exception.
        /// </summary>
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
            return;
        }



        /// <summary>
        /// Guarded by disposedValue, so removing the subviews and forcing a garbage collection
        /// happen at most once per page.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);


                GC.Collect();
                disposedValue = true;
            }
        }

        // 변경하지 마세요.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose(true);
        }
    }
}
