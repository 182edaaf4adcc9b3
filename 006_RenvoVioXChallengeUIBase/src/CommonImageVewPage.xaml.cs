/*
 * Modal page that shows an image described by CommonImageVewModel, bound to gridMainView, with an
 * overlay that serves as a loading indicator. The close button either raises EvtClose, leaving
 * navigation to the subscriber, or pops the modal itself. Each handler catches its own exceptions
 * and sends them to ServerLog with the appdebug tag instead of throwing. Dispose detaches the grid
 * and the overlay once.
 */
using System;

using Xamarin.Forms;

using RenvoVio.X.Base.Network;

using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Base
{		
	public partial class CommonImageVewPage : ContentPage , IDisposable
    {
        CommonImageVewModel m_CommonImageVewModel = null;

        public event EventHandler EvtClose;

        /// <summary>
        /// Guards Dispose so the views are detached only on the first call.
        /// </summary>
        private bool disposedValue;

        #region Constructor
        public CommonImageVewPage(CommonImageVewModel commonWebVewModel)
        {
            try
            {
                m_CommonImageVewModel = commonWebVewModel;

                InitializeComponent();

                // Only gridMainView and its children receive the model as binding context.
                gridMainView.BindingContext = m_CommonImageVewModel;
               
                // The page starts with the loading overlay hidden.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion
        
        #region OnAppearing
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();                
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                
                SetIsLoading(false);
            }
        }
        #endregion

        #region OnDisappearing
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
        
        #region InitData
        public void InitData()
        {

        }
        #endregion

        #region 이미지 Close Button Click
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The overlay is shown before closing and is not hidden again here, so the page
                // stays busy-looking while the subscriber or the modal pop runs.
                SetIsLoading(true);

                // With a subscriber the page does not pop itself, so that subscriber must close
                // it; without one the page assumes it was pushed modally.
                if (EvtClose != null)
                {
                    EvtClose(sender, e);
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
        #endregion 이미지 Close Button Click

        #region WebView Page Loading 완료 후
        private void EvtIsLoading(object sender, bool e)
        {
            try
            {
                // Forwards the loading flag raised by the view straight to the overlay.
                SetIsLoading(e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void Handle_OnNavigationCompleted(object sender, string e)
        {
            // Hides the overlay once navigation completes, whatever the string argument holds.
            SetIsLoading(false);
        }

        #endregion WebView Page Loading 완료 후

        #region WebView에서 Javascript Callback

        /// <summary>
        /// WebView에서 Javascript Callback
        /// </summary>
        /// <param name="strJson"></param>
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                int nResultCode = 0;
                // TryParse leaves 0 when the callback text is not an integer or is null, without
                // throwing.
                int.TryParse(strJson, out nResultCode);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion WebView에서 Javascript Callback

        #region IsLoading 설정
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // Only the overlay's visibility changes; errors are logged, not rethrown.
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }            
        }
        #endregion //IsLoading 설정

        protected virtual void Dispose(bool disposing)
        {
            // Removes the grid and the overlay through CommonUtils.RemoveSubview on the first
            // call, whatever disposing is; later calls do nothing.
            if (!disposedValue)
            {
                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
