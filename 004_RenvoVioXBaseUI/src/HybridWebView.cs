using System;

using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
	/// <summary>
	/// HybridWebView 정의
	/// </summary>
	public class HybridWebView : WebView
    {
        /// <summary>
        /// WebView CallbackName
        /// </summary>
        public static readonly BindableProperty CallbackNameProperty =
            BindableProperty.Create("CallbackName", typeof(string), typeof(HybridWebView), null);

        /// <summary>
        /// WebView Uri
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create("Uri", typeof(string), typeof(HybridWebView), null);

        /// <summary>
        /// 콜백 이름
        /// </summary>
        public string CallbackName
        {
            get { return (string)GetValue(CallbackNameProperty); }
            set { SetValue(CallbackNameProperty, value); }
        }

        /// <summary>
        /// 로드 Uri
        /// </summary>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// 액션 등록
        /// </summary>
        Action<string> m_Action;

        /// <summary>
        /// 액션 등록
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="callback"></param>
        public void RegisterAction(string strKey, Action<string> callback)
        {
            CallbackName = strKey;
            m_Action = callback;
        }

        /// <summary>
        /// 액션 종료
        /// </summary>
        public void Cleanup()
        {
            m_Action = null;
        }

        /// <summary>
        /// 액션 발동
        /// </summary>
        /// <param name="data"></param>
        public void InvokeAction(string data)
        {
            // Messages are ignored until RegisterAction has set a non-empty callback name.
            if (string.IsNullOrEmpty(CallbackName))
            {
                return;
            }

            // A null payload is dropped rather than passed on.
            if (m_Action == null || data == null)
            {
                return;
            }

            m_Action.Invoke(data);
        }
    }
}
