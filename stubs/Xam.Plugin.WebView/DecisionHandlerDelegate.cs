// Stand-in for DecisionHandlerDelegate of the Xam.Plugin.WebView package: the argument of
// FormsWebView.OnNavigationStarted, the address about to load; a handler that sets Cancel stops it.
namespace Xam.Plugin.WebView.Abstractions.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }

        public bool Cancel { get; set; }
    }
}
