/*
 * Web view that carries a callback name, a URI string and one stored string callback;
 * RegisterAction stores the name and callback together, InvokeAction forwards data to that
 * callback, and Cleanup drops the callback.
 */
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class ChromeWebView : WebView
    {
        public static readonly BindableProperty CallbackNameProperty =
        BindableProperty.Create("CallbackName", typeof(string), typeof(ChromeWebView), null);


        public string CallbackName
        {
            get { return (string)GetValue(CallbackNameProperty); }
            set { SetValue(CallbackNameProperty, value); }
        }

        public static readonly BindableProperty UriProperty =
        BindableProperty.Create("Uri", typeof(string), typeof(ChromeWebView), null);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        Action<string> m_Action;
        public void RegisterAction(string strKey, Action<string> callback)
        {
            CallbackName = strKey;
            m_Action = callback;
        }
        public void Cleanup()
        {
            m_Action = null;
        }

        /// <summary>
        /// Does nothing unless a non-empty callback name, a stored callback and non-null data are
        /// all present; after Cleanup the name stays, but calls stop here.
        /// </summary>
        public void InvokeAction(string data)
        {
            if (string.IsNullOrEmpty(CallbackName))
            {
                return;
            }

            if (m_Action == null || data == null)
            {
                return;
            }
            m_Action(data);
        }
    }
}
