/*
 * Shows a web page from a URL given at construction, with an overlay covering it until navigation
 * finishes. Each time the page appears, the overlay is shown and the web view loads the stored
 * URL; the navigated handler then hides the overlay. The back button raises evtClose so that the
 * subscriber decides how to close the page. Dispose clears the resource dictionary and detaches
 * the main grid.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using PlatformConfiguration = Xamarin.Forms.PlatformConfiguration;

using PanCardView;
using RenvoVio.X.Base.Network;

using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineWelveTraChallengeAdvertisePage : ContentPage
    {
        private string m_strAdvertiseURL;

        #region IDispoable

        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set first, so any later call skips the cleanup.
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                CommonUtils.RemoveSubview(gridMainView);
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력합니다.
            Dispose(true);
        }

        #endregion

        public OnlineWelveTraChallengeAdvertisePage(string url)
        {
            InitializeComponent();
            m_strAdvertiseURL = url;
        }

        public event EventHandler evtClose;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            overlay.IsVisible = true;
            // Because the source is set on every appearance, the page reloads and the overlay
            // shows again whenever the page returns.
            webview.Source = this.m_strAdvertiseURL;
        }
        
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The button's sender and arguments are passed on unchanged, and the page does not
            // close itself.
            this.evtClose(sender, e);
        }

        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            overlay.IsVisible = false;
        }
    }
}
