/*
 * Builds a hybrid web view in code, places it in the page's WebContent host and routes the strings
 * its script sends back. The constructor parses the model's WebViewData JSON into header settings
 * for the back icon and the title. It then sets the web view's address and registers
 * WebViewAlertCallback under either a fixed name or the model's name. WebViewAlertCallback handles
 * three plain commands: a URL, EXIT and COMPLETE. Anything else is read as landing JSON whose view
 * code picks one action: open a link, push a nested instance of this page, rebuild the web view in
 * place, share text, or forward the message. Nested pages pass their callbacks upward and are
 * popped when they report completion, while navigation events attached during visibility drive the
 * loading overlay.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class CommonWebVewPageNew : ContentPage, IDisposable
    {
        #region Const
        /// <summary>
        /// The name the script must call when UseCommonWebViewCallBack is true; the constructor
        /// registers the same literal, so the two must stay equal.
        /// </summary>
        const string COMMON_CALLBACK_NAME = "CommonWebVewCallBack";
        #endregion Const

        #region Const - Challenge, Landing Code
        /// <summary>
        /// Written into RendingCode of a sharing message forwarded on Android, so the EvtCallback
        /// subscriber can tell it apart from other landing messages.
        /// </summary>
        const string LANDING_CODE_SHARING_TEXT = "CHALL_SHARING_TEXT";
        #endregion Const - Challenge, Landing Code

        #region Share
        private CommonWebVewModel m_CommonWebVewModel;
        /// <summary>
        /// Header settings parsed from WebViewData; the field stays null when that JSON is absent
        /// or unreadable, and the header controls then keep their layout values.
        /// </summary>
        private WebViewDataModel m_WebViewDataModel;
        private JsonSerializer m_serializer;
        /// <summary>
        /// The web view currently shown in WebContent; a WebViewRecycle message replaces it with a
        /// new instance.
        /// </summary>
        private HybridWebView m_webView;
        /// <summary>
        /// Reference to the latest nested page pushed for a WebView view code; each new push
        /// overwrites it.
        /// </summary>
        private CommonWebVewPageNew m_CommonWebVewSubPage;

        public event EventHandler EvtClose;
        /// <summary>
        /// Raised with false when the script sends COMPLETE; a parent instance of this page
        /// responds by popping the modal.
        /// </summary>
        public event EventHandler<bool> EvtComplete;
        public event EventHandler<string> EvtCallback;
        #endregion Share

        #region Remove Event
        private bool disposedValue = false;
        #endregion Remove Event

        public CommonWebVewPageNew(CommonWebVewModel commonWebVewModel)
        {
            try
            {
                m_CommonWebVewModel = commonWebVewModel;

                #region Webview Data Parsing;

                if(commonWebVewModel != null)
                {
                    if(!string.IsNullOrEmpty(commonWebVewModel.WebViewData))
                    {
                        try
                        {
                            // A parse error is swallowed and a JSON literal null yields null, so
                            // either case leaves m_WebViewDataModel unset and the page still
                            // builds.
                            WebViewDataModel dtInfo = (WebViewDataModel)JsonConvert.DeserializeObject(commonWebVewModel.WebViewData, typeof(WebViewDataModel));
                            if(dtInfo != null)
                            {
                                m_WebViewDataModel = dtInfo;
                            }
                        }
                        catch
                        { }
                    }
                }
                #endregion Webview Data Parsing;

                // Creates the named controls, so it has to come before the header block that
                // writes imgHeaderLeft and lblHeaderTitle.
                InitializeComponent();

                #region Set Header Data;
                if (this.m_WebViewDataModel != null)
                {
                    // Close shows the close icon and any other BackButton value shows the back
                    // arrow; an empty Title leaves the label unchanged.
                    if (m_WebViewDataModel.BackButton == HeaderButtonType.Close)
                    {
                        imgHeaderLeft.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("btnClose.png");
                    }
                    else
                    {
                        imgHeaderLeft.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgbtnBack.png");
                    }
                    if (!string.IsNullOrEmpty(m_WebViewDataModel.Title))
                    {
                        lblHeaderTitle.Text = m_WebViewDataModel.Title;
                    }
                }
                #endregion Set Header Data;

                gridMainView.BindingContext = m_CommonWebVewModel;
                this.m_serializer = new JsonSerializer();

                #region WebView Control
                m_webView = new RenvoVio.X.Base.UI.HybridWebView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(0, 0)
                };

                try
                {
                    Uri uriResult;
                    if (Uri.TryCreate(m_CommonWebVewModel.PageURL, UriKind.RelativeOrAbsolute, out uriResult))
                    {
                        m_webView.Uri = m_CommonWebVewModel.PageURL;
                    }
                }
                catch
                {

                }


                // The callback mode fixes the name the script must call: COMMON_CALLBACK_NAME, or
                // WebViewCallBackName when that is set. With neither, no action is registered and
                // script messages never reach the handler.
                if (commonWebVewModel.UseCommonWebViewCallBack)
                {
                    #region Add WebView CallBack Function;
                    m_webView.RegisterAction("CommonWebVewCallBack", WebViewAlertCallback);
                    #endregion Add WebView CallBack Function;
                }
                else
                {
                    #region Add WebView CallBack Function;
                    if (commonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                    {
                        m_webView.RegisterAction(m_CommonWebVewModel.WebViewCallBackName, WebViewAlertCallback);
                    }
                    #endregion Add WebView CallBack Function;
                }

                // WebContent works as a host whose Content is swapped, and WebViewRecycle relies
                // on this to replace the view without rebuilding the page.
                WebContent.Content = m_webView;
                #endregion WebView Control
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        public void InitData()
        {

        }
        #region Post Event
        /// <summary>
        /// Handlers are attached on each appearance and detached on each disappearance, so the two
        /// calls must stay paired to avoid double subscription. Only the view held in m_webView at
        /// that moment is subscribed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            #region Add Event;
            if (m_webView != null)
            {
                m_webView.Navigated += WebView_Navigated;
                m_webView.Navigating += WebView_Navigating;
            }
            #endregion Add Event;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            #region Remove Event;
            if (m_webView != null)
            {
                m_webView.Navigated -= WebView_Navigated;
                m_webView.Navigating -= WebView_Navigating;
            }
            #endregion Remove Event;
        }
        private void WebView_Navigated(object sender, EventArgs e)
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
        /// Navigating shows the overlay and Navigated hides it, so each load inside the view stays
        /// covered until it finishes.
        /// </summary>
        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                SetIsLoading(true);
                
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion Post Event

        #region Event
        /// <summary>
        /// When the header settings carry an alert title or alert text, the user must confirm
        /// first. DisplayAlert returns true for the first button, which closes the page, while the
        /// second button just returns and keeps the page open. Without such text the page closes at
        /// once.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_WebViewDataModel != null)
                {
                    if(
                          !string.IsNullOrEmpty(m_WebViewDataModel.BackButtonAlertTitle)
                        ||
                          !string.IsNullOrEmpty(m_WebViewDataModel.BackButtonAlert)
                      )
                    {
                        if (await this.DisplayAlert(m_WebViewDataModel.BackButtonAlertTitle, m_WebViewDataModel.BackButtonAlert, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_2))
                        {
                            if (EvtClose != null)
                            {
                                EvtClose?.Invoke(sender, e);
                            }
                            else
                            {
                                await Navigation.PopModalAsync();
                            }
                        }
                        return;
                    }

                }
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

        /// <summary>
        /// Dispatches on the string the script sends, and the order of the checks matters. A string
        /// starting with "http" is treated as a URL before any JSON parsing. EXIT and COMPLETE are
        /// matched case-insensitively through ToUpper, so "exit" also closes. Everything else is
        /// tried as ChallengeLandingDataModel JSON.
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
                    else if(strJson.ToUpper().Equals("EXIT"))
                    {
                        try
                        {
                            // Close Modal, etc
                            if (EvtClose != null)
                            {
                                // Subscribers receive null for both the sender and the arguments
                                // here, unlike on the back button path.
                                EvtClose?.Invoke(null, null);
                            }
                            else
                            {
                                // PopModalAsync is started without being awaited, so this callback
                                // returns before the modal has closed.
                                Navigation.PopModalAsync();
                            }
                        }
                        catch
                        {

                        }
                    }
                    else if (strJson.ToUpper().Equals("COMPLETE"))
                    {
                        try
                        {
                            // Page Complete, not Event Close
                            EvtComplete?.Invoke(this, false);
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        ChallengeLandingDataModel rInfo = null;
                        // Rending Parsing;
                        try
                        {
                            // JSON that cannot be parsed leaves rInfo null, and the raw string is
                            // then forwarded unchanged through EvtCallback.
                            rInfo = (ChallengeLandingDataModel)JsonConvert.DeserializeObject(strJson, typeof(ChallengeLandingDataModel));
                        }
                        catch
                        {

                        }

                        if (rInfo != null)
                        {
                            // ViewCode is cast to ChallengeViewCode, and values without a case of
                            // their own fall through to default, which forwards the original
                            // string.
                            switch((ChallengeViewCode)rInfo.ViewCode)
                            {
                                case ChallengeViewCode.OutLink:
                                    // Only links starting with "http" are opened; any other
                                    // OutLinkURL is ignored.
                                    if (rInfo.OutLinkURL.IndexOf("http") == 0)
                                    {
                                        try
                                        {
                                            Device.OpenUri(new Uri(rInfo.OutLinkURL));
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    break;

                                case ChallengeViewCode.WebView:
                                    {
                                        // The nested page is built and pushed inside a queued
                                        // main-thread action, so the push can happen after
                                        // WebViewAlertCallback has returned.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            #region Call Webview SubPage

                                            if (m_CommonWebVewSubPage != null)
                                            {
                                                m_CommonWebVewSubPage = null;
                                            }
                                            // A JSON round trip copies the current model. The
                                            // nested page inherits settings such as the callback
                                            // mode and name, while its title, WebViewData and URL
                                            // come from the message, and this page's own model is
                                            // left untouched.
                                            CommonWebVewModel wModel = (CommonWebVewModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(m_CommonWebVewModel), typeof(CommonWebVewModel));
                                                wModel.HeaderTitle = rInfo.Title;
                                                wModel.WebViewData = rInfo.WebViewData;
                                                wModel.PageURL = rInfo.WebViewUrl;

                                            m_CommonWebVewSubPage = new CommonWebVewPageNew(wModel);
                                            // The nested page's messages are re-raised from this
                                            // page and its COMPLETE pops it, so a chain of nested
                                            // pages passes every forwarded message up to the
                                            // outermost subscriber.
                                            m_CommonWebVewSubPage.EvtCallback += M_CommonWebVewSubPage_EvtCallback;
                                            m_CommonWebVewSubPage.EvtComplete += M_CommonWebVewSubPage_EvtComplete;

                                            await Navigation.PushModalAsync(m_CommonWebVewSubPage, false);
                                            #endregion Call Webview SubPage
                                        });
                                    }
                                    break;

                                case ChallengeViewCode.WebViewRecycle:
                                    {
                                        #region Webview Recycle ;

                                        // Rebuilds the current page in place instead of pushing a
                                        // new one. A JSON null in WebViewData keeps the previous
                                        // header settings and applies them again, while a parse
                                        // error skips the header update entirely.
                                        WebViewDataModel dtInfo = null;
                                        try
                                        {
                                            dtInfo = (WebViewDataModel)JsonConvert.DeserializeObject(rInfo.WebViewData, typeof(WebViewDataModel));
                                            if (dtInfo != null)
                                            {
                                                m_WebViewDataModel = dtInfo;
                                            }
                                            #region Set Header Data;
                                            if (this.m_WebViewDataModel != null)
                                            {
                                                if (m_WebViewDataModel.BackButton == HeaderButtonType.Close)
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        imgHeaderLeft.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("btnClose.png");
                                                    });
                                                }
                                                else
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        imgHeaderLeft.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgbtnBack.png");
                                                    });
                                                }
                                                if (!string.IsNullOrEmpty(m_WebViewDataModel.Title))
                                                {
                                                    lblHeaderTitle.Text = m_WebViewDataModel.Title;
                                                }
                                            }
                                            #endregion Set Header Data;
                                        }
                                        catch
                                        { }

                                        // On iOS the old view is detached immediately; on other
                                        // platforms it stays visible until the queued block below
                                        // swaps in the new one.
                                        if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                                        {
                                            m_webView = null;
                                            WebContent.Content = m_webView;
                                        }

                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // The replacement view loads the message's WebViewUrl
                                            // and repeats the constructor's callback registration,
                                            // so script in the new page reaches the same handler.
                                            m_webView = new RenvoVio.X.Base.UI.HybridWebView
                                            {
                                                VerticalOptions = LayoutOptions.FillAndExpand,
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                BackgroundColor = Color.White,
                                                Margin = new Thickness(0, 0)
                                            };

                                            m_webView.Uri = rInfo.WebViewUrl;

                                            if (m_CommonWebVewModel.UseCommonWebViewCallBack)
                                            {
                                                #region Add WebView CallBack Function;
                                                m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);
                                                #endregion Add WebView CallBack Function;
                                            }
                                            else
                                            {
                                                #region Add WebView CallBack Function;
                                                if (m_CommonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                                                {
                                                    m_webView.RegisterAction(m_CommonWebVewModel.WebViewCallBackName, WebViewAlertCallback);
                                                }
                                                #endregion Add WebView CallBack Function;
                                            }

                                            WebContent.Content = m_webView;
                                        });
                                        #endregion Webview Recycle ;

                                    }
                                    break;
                                case ChallengeViewCode.SharingText:
                                    {
                                        #region SharingText - android 에서 처리하지 않아서, 공통부 Callback으로 처리;
                                        // On Android the message is relabeled and forwarded
                                        // through EvtCallback for the outer handler to share;
                                        // other platforms show the share sheet directly.
                                        if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                                        {
                                            string sendData = null;
                                            // dataModel is the same object as rInfo, so setting
                                            // RendingCode changes rInfo before it is serialized.
                                            ChallengeLandingDataModel dataModel = rInfo;
                                            {
                                                dataModel.RendingCode = LANDING_CODE_SHARING_TEXT;
                                                dataModel.RendingData = dataModel.RendingData;
                                            }
                                            sendData = JsonConvert.SerializeObject(dataModel);
                                            EvtCallback?.Invoke(this, sendData);

                                        }

                                        else
                                        {
                                            // Empty RendingData or a JSON null ends handling
                                            // without sharing, while unreadable JSON throws and is
                                            // logged by the outer catch.
                                            if(string.IsNullOrEmpty(rInfo.RendingData))
                                            {
                                                return;
                                            }
                                            SharingDataModel sdInfo = (SharingDataModel)JsonConvert.DeserializeObject(rInfo.RendingData, typeof(SharingDataModel));
                                            if (sdInfo == null)
                                            {
                                                return;
                                            }

                                            // Ment and URL are passed to the platform's IShare
                                            // implementation, resolved through DependencyService.
                                            DependencyService.Get<IShare>().Show(sdInfo.Ment, sdInfo.URL);
                                        }
                                        #endregion SharingText
                                    }
                                    break;

                                #region Challenge Rending;
                                // Rending and every code not listed above pass the original,
                                // unmodified string on through EvtCallback.
                                case ChallengeViewCode.Rending:
                                #endregion Challenge Rending;
                                default:
                                    {
                                        EvtCallback?.Invoke(this, strJson);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Pass Data to subPage
                            EvtCallback?.Invoke(this, strJson);
                        }
                    }


                    
                }
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Runs when a nested page sends COMPLETE and pops the topmost modal from this page's
        /// navigation without awaiting it.
        /// </summary>
        private void M_CommonWebVewSubPage_EvtComplete(object sender, bool e)
        {
            try
            {
                Navigation?.PopModalAsync();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Re-raises a nested page's message with this page as the sender, so the message keeps
        /// moving up the chain.
        /// </summary>
        private void M_CommonWebVewSubPage_EvtCallback(object sender, string e)
        {
            try
            {
                EvtCallback?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes a loading flag on to SetIsLoading and logs any failure.
        /// </summary>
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
        
        /// <summary>
        /// Loading 처리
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
        #endregion Event
        #region Clear

        #region IDisposable Support
        /// <summary>
        /// Only records that disposal has happened; repeated calls change nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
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
