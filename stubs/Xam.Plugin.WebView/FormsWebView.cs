// Stand-in for FormsWebView of the Xam.Plugin.WebView package, which no registry here serves
// (XAML names it as assembly Xam.Plugin.WebView, namespace Xam.Plugin.WebView.Abstractions).
// A view with no page renderer: setting Source navigates for real, with the events the callers
// handle: OnNavigationStarted (a handler may cancel), then the page is fetched (http/https with
// HttpClient, file: from disk) and OnNavigationCompleted with the address and OnContentLoaded
// follow, or OnNavigationError with the HTTP status (0 when no answer came). The JavaScript bridge:
// callbacks are kept by name, local to a view or global to all, and InvokeCallback(name, data)
// runs one as the page's script would (the host stand-in calls it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        static readonly Dictionary<string, Action<string>> globalCallbacks = new Dictionary<string, Action<string>>();

        readonly Dictionary<string, Action<string>> localCallbacks = new Dictionary<string, Action<string>>();
        CancellationTokenSource navigation;

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((FormsWebView)bindable).Navigate((string)newValue));

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;
        public event EventHandler<string> OnNavigationCompleted;
        public event EventHandler<int> OnNavigationError;
        public event EventHandler OnContentLoaded;

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public static void AddGlobalCallback(string name, Action<string> callback)
        {
            lock (globalCallbacks)
                globalCallbacks[name] = callback;
        }

        public static void RemoveAllGlobalCallbacks()
        {
            lock (globalCallbacks)
                globalCallbacks.Clear();
        }

        public void AddLocalCallback(string name, Action<string> callback)
        {
            lock (localCallbacks)
                localCallbacks[name] = callback;
        }

        public void RemoveAllLocalCallbacks()
        {
            lock (localCallbacks)
                localCallbacks.Clear();
        }

        // What the page's script does when it calls a callback by name: this view's own callback
        // first, else the global one. False when neither is registered.
        public bool InvokeCallback(string name, string data)
        {
            Action<string> callback;
            bool found;
            lock (localCallbacks)
                found = localCallbacks.TryGetValue(name, out callback);
            if (!found)
                lock (globalCallbacks)
                    found = globalCallbacks.TryGetValue(name, out callback);
            if (found)
                callback?.Invoke(data);
            return found;
        }

        public void Dispose()
        {
            navigation?.Cancel();
            navigation = null;
            RemoveAllLocalCallbacks();
        }

        void Navigate(string address)
        {
            navigation?.Cancel();
            navigation = null;
            if (string.IsNullOrEmpty(address))
                return;

            var decision = new DecisionHandlerDelegate { Uri = address };
            OnNavigationStarted?.Invoke(this, decision);
            if (decision.Cancel)
                return;

            var cancel = navigation = new CancellationTokenSource();
            _ = LoadAsync(address, cancel.Token);
        }

        async Task LoadAsync(string address, CancellationToken cancel)
        {
            int status;
            try
            {
                status = await FetchAsync(address, cancel);
            }
            catch (Exception) when (!cancel.IsCancellationRequested)
            {
                status = 0;
            }
            catch (Exception)
            {
                return;
            }

            OnMainThread(() =>
            {
                if (cancel.IsCancellationRequested)
                    return;
                if (status >= 200 && status < 300)
                {
                    OnNavigationCompleted?.Invoke(this, address);
                    OnContentLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnNavigationError?.Invoke(this, status);
                }
            });
        }

        // The HTTP status of the page, 200 for a file that exists and 404 for one that doesn't.
        static async Task<int> FetchAsync(string address, CancellationToken cancel)
        {
            var uri = new Uri(address, UriKind.Absolute);
            if (uri.IsFile)
                return File.Exists(uri.LocalPath) ? 200 : 404;
            using (var response = await http.GetAsync(uri, cancel))
            {
                await response.Content.ReadAsByteArrayAsync(cancel);
                return (int)response.StatusCode;
            }
        }

        static void OnMainThread(Action action)
        {
            bool ran = false;
            try
            {
                Device.BeginInvokeOnMainThread(() => { ran = true; action(); });
            }
            catch (InvalidOperationException) when (!ran)
            {
                // Forms is not initialised: there is no UI thread to post to.
                action();
            }
        }
    }
}
