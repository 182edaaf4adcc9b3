// Stand-in for the WebViewRenderer of Xamarin.Forms.Platform.Android (an Android WebView behind a
// Forms WebView): loading the Source raises Navigating (a handler may cancel), then the page is
// fetched (http/https with HttpClient, file: from disk) and Navigated follows with Success, or with
// Failure when no page came; an HTML source is shown at once.
using System;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace HeadlessAndroid
{
    sealed class HeadlessWebView : IWebViewDelegate
    {
        static readonly HttpClient http = new HttpClient();
        static readonly ConditionalWeakTable<WebView, HeadlessWebView> attached = new ConditionalWeakTable<WebView, HeadlessWebView>();

        readonly WebView view;
        CancellationTokenSource loading;

        HeadlessWebView(WebView view)
        {
            this.view = view;
        }

        /// <summary>What the renderer does for a web view it shows: loads its Source, now and whenever it changes.</summary>
        public static void Attach(WebView view)
        {
            if (attached.TryGetValue(view, out _))
                return;
            var renderer = new HeadlessWebView(view);
            attached.Add(view, renderer);
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    renderer.Load();
            };
            renderer.Load();
        }

        void Load()
        {
            loading?.Cancel();
            loading = null;
            view.Source?.Load(this);
        }

        public void LoadUrl(string url)
        {
            var source = view.Source;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            ((IWebViewController)view).SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            var cancel = loading = new CancellationTokenSource();
            FetchAsync(url, cancel.Token).ContinueWith(fetch => UiThread.Post(() =>
            {
                if (cancel.IsCancellationRequested)
                    return;
                var result = fetch.Status == TaskStatus.RanToCompletion && fetch.Result ? WebNavigationResult.Success : WebNavigationResult.Failure;
                ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
            }));
        }

        public void LoadHtml(string html, string baseUrl)
        {
            var source = view.Source;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, baseUrl);
            ((IWebViewController)view).SendNavigating(navigating);
            if (!navigating.Cancel)
                ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, baseUrl, WebNavigationResult.Success));
        }

        // Whether a page came: an HTTP success status, or a file that exists.
        static async Task<bool> FetchAsync(string url, CancellationToken cancel)
        {
            var uri = new Uri(url, UriKind.Absolute);
            if (uri.IsFile)
                return File.Exists(uri.LocalPath);
            using (var response = await http.GetAsync(uri, cancel))
            {
                await response.Content.ReadAsByteArrayAsync(cancel);
                return response.IsSuccessStatusCode;
            }
        }
    }
}
