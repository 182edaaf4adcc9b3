/*
 * Shows before and after contest images in a full-page hybrid web view, with the page address
 * built from a JSON string given to the constructor. The constructor reads NickName, BeforeImage,
 * AfterImage and Type from the JSON and appends them as query parameters to the country API base.
 * If parsing fails, it logs the error and keeps the fallback address. Navigation events show and
 * hide a loading overlay. The back button raises evtClose so the owner can close the page.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BodyContestImageExtendPage : ContentPage
	{
        private const string COMMON_CALLBACK_NAME = "ImageWebViewCallBack";
        private RenvoVio.X.Base.UI.HybridWebView m_webView;
        public event EventHandler evtClose;
        private bool disposedValue = false;

        public BodyContestImageExtendPage (string data)
		{
			InitializeComponent ();

            // Fallback address, kept only when parsing the JSON or building the address throws.
            string strUrl = "http://www.naver.com";

            try
            {
                JObject model = JObject.Parse(data);
                // A key missing from the JSON adds nothing after its equals sign; for example,
                // NickName "kim" and Type "1" give
                // ...BodyContestImageView?NickName=kim&BeforeImageURL=...&Type=1.
                strUrl = Settings.GeneralSettingsCountryAPI + "/OnlineWelveTraChallenge/BodyContestImageView?" +
                                        "NickName=" + model["NickName"] +
                                        "&BeforeImageURL=" + model["BeforeImage"] +
                                        "&AfterImageURL=" + model["AfterImage"] +
                                        "&Type=" + model["Type"];
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

            m_webView = new RenvoVio.X.Base.UI.HybridWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0)
            };
            // The handlers are attached before Uri is set, so the first load also shows and then
            // hides the overlay.
            m_webView.Navigated += M_webView_Navigated;
            m_webView.Navigating += M_webView_Navigating;

            m_webView.Uri = strUrl;
            WebContent.Children.Add(m_webView);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Shows the overlay when a page load starts; M_webView_Navigated hides it again when the
        /// load finishes.
        /// </summary>
        private void M_webView_Navigating(object sender, WebNavigatingEventArgs e)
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

        private void M_webView_Navigated(object sender, WebNavigatedEventArgs e)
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

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void SetIsLoading(bool bStatus)
        {
            try
            {
                this.overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// disposedValue is set first, so later calls do nothing; the disposing argument is not
        /// read.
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

                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(gridMainView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Invokes evtClose directly, so an owner must subscribe before the back button can be
            // pressed.
            evtClose(sender, e);
        }
    }
}
