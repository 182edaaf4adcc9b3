/*
 * Shows a web page with a loading overlay on top and passes on the messages that the page's script
 * sends back. The constructor binds the model to the layout. It then registers
 * WebViewAlertCallback in one of two ways: as a local callback on the WebContent view under a
 * fixed name, or as a global FormsWebView callback under the model's name. Dispose removes
 * whichever kind was registered. Strings that start with "http" are opened through Device.OpenUri,
 * and all other strings are raised through EvtCallback. The back button raises EvtClose, or pops
 * the modal when nothing is subscribed, and every handler logs exceptions to ServerLog instead of
 * letting them escape.
 */
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using System;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class CommonWebVewPage : ContentPage, IDisposable
    {
        #region Share
        /// <summary>
        /// The model's UseCommonWebViewCallBack flag decides how the callback is registered in the
        /// constructor and how it is removed in Dispose, so the flag must not change between the
        /// two.
        /// </summary>
        private CommonWebVewModel m_CommonWebVewModel;
        public event EventHandler EvtClose;
        public event EventHandler<string> EvtCallback;
        #endregion Share

        #region Remove Event
        /// <summary>
        /// Set at the end of the first Dispose call so that later calls skip the cleanup.
        /// </summary>
        private bool disposedValue = false;
        #endregion Remove Event
        public CommonWebVewPage(CommonWebVewModel commonWebVewModel)
        {
            try
            {
                m_CommonWebVewModel = commonWebVewModel;
                InitializeComponent();
                gridMainView.BindingContext = m_CommonWebVewModel;

                if (commonWebVewModel.UseCommonWebViewCallBack)
                {
                    #region Add WebView CallBack Function;
                    // Local callbacks belong to this WebContent instance, so clearing them first
                    // leaves the fixed name pointing only at this page's handler.
                    WebContent.RemoveAllLocalCallbacks();
                    WebContent.AddLocalCallback("CommonWebVewCallBack", WebViewAlertCallback);
                    #endregion Add WebView CallBack Function;
                }
                else
                {
                    #region Add WebView CallBack Function;
                    if (commonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                    {
                        // Global callbacks are shared by every FormsWebView, so clearing them all
                        // first leaves only this page's name registered, and it also drops any
                        // names that other pages added.
                        FormsWebView.RemoveAllGlobalCallbacks();
                        FormsWebView.AddGlobalCallback(m_CommonWebVewModel.WebViewCallBackName, WebViewAlertCallback);
                    }
                    #endregion Add WebView CallBack Function;
                }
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
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {


                // The overlay is shown while the page closes so that further taps are blocked;
                // this path never hides it again when it succeeds.
                SetIsLoading(true);
                if (EvtClose != null)
                {
                    EvtClose?.Invoke(sender, e);
                }
                else
                {
                    // With no EvtClose subscriber, the page closes itself as the top modal.
                    await Navigation.PopModalAsync();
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
        void Handle_OnNavigationCompleted(object sender, string e)
        {
            try
            {
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }
        void Handle_OnNavigationError(object sender, int e)
        {
            try
            {
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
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
                SetIsLoading(false);
            }
        }
        /// <summary>
        /// Receives the string that page script sends under the registered name; null or empty
        /// strings are ignored.
        /// </summary>
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                if (!string.IsNullOrEmpty(strJson))
                {
                    if (strJson.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new Uri(strJson));
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        EvtCallback?.Invoke(this, strJson);
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Shows or hides the overlay that covers the page while content loads; the
        /// navigation-completed, navigation-error and content-loaded handlers all hide it.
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
        }
        #region Clear

        #region IDisposable Support
        /// <summary>
        /// Reverses the constructor's callback registration, using the same model flag, and
        /// detaches the overlay from gridMainView; the disposing argument does not change what
        /// runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (m_CommonWebVewModel.UseCommonWebViewCallBack)
                {
                    GC.Collect(0);
                    #region Remove WebView CallBack Function;
                    WebContent.RemoveAllLocalCallbacks();
                    #endregion Remove WebView CallBack Function;

                    #region Remove Overay Control
                    CommonUtils.RemoveSubview(gridMainView, overlay);
                    #endregion Remove Overay Control
                }
                else
                {
                    // In the global branch all the work is queued to the main thread, and clearing
                    // the global callbacks is queued once more, so both run after Dispose has
                    // returned.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        #region Remove Overay Control
                        CommonUtils.RemoveSubview(gridMainView, overlay);
                        #endregion Remove Overay Control

                        #region Remove WebView CallBack Function;
                        if (m_CommonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                        {
                            GC.Collect();
                            Device.BeginInvokeOnMainThread(FormsWebView.RemoveAllGlobalCallbacks);
                        }
                        #endregion Remove WebView CallBack Function;
                    });
                }
                
                disposedValue = true;
            }

        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable Support

        #endregion Clear
    }
}
