/*
 * Binding model for a web view page: the URL to load, a header title and settings for how a page
 * callback is handled. Only PageURL raises PropertyChanged, and only on an actual change.
 */
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class CommonWebVewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string m_PageURL;

        public string HeaderTitle { get; set; }

        public bool UseCommonWebViewCallBack { get; set; }

        public string WebViewCallBackName { get; set; }

        public string WebViewData { get; set; }

        public CallbackType WebViewCallbackType { get; set; }

        public string PageURL
        {
            get => m_PageURL;
            set
            {
                if (m_PageURL != value)
                {
                    m_PageURL = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PageURL)));
                }

            }
        }
    }

    /// <summary>
    /// What a page does with a web page's callback.
    /// </summary>
    public enum CallbackType
    {
        /// <summary>
        /// NORMAL is pinned to 0, the default of an unset WebViewCallbackType; the other values
        /// follow as 1 to 6.
        /// </summary>
        NORMAL = 0,
        SHARE,
        LANDING,
        CAMERA1,
        CAMERA2,
        BADGE,
        SHARING,
    }
}
