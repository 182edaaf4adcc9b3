using System;

using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
	/// <summary>
	/// 하이퍼링크 레이블 정의
	/// </summary>
	public class HyperlinkLabel : Label
	{
		public event EventHandler<string> EvtLink_Clicked;

		/// <summary>
		/// URL 바인딩 프로퍼티
		/// </summary>
		public static readonly BindableProperty UrlProperty =
			BindableProperty.Create("Url", typeof(string), typeof(HyperlinkLabel), default(string));

		/// <summary>
		/// URL 입니다
		/// </summary>
		public string Url
		{
			get { return (string)GetValue(UrlProperty); }
			set { SetValue(UrlProperty, value); }
		}

		/// <summary>
		/// 생성자 입니다
		/// </summary>
		public HyperlinkLabel()
		{
			// 텍스트 스타일을 하이퍼링크와 비슷하게 바꾸고 클릭해서 열수 있게 합니다
			this.TextColor = Color.FromHex("#FF64C3E0");

			this.GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new Command(() => {
						//웹주소 링크인 경우
						if (!string.IsNullOrEmpty(this.Url) && this.Url.IndexOf("http") == 0)
						{
							try
							{
								// An address that Uri cannot parse is ignored without raising the
								// link event.
								Device.OpenUri(new Uri(this.Url));
							}
							catch (Exception)
							{
							}
						}
						//그 외 링크는 이벤트로 전달
						else
						{
							// Any other value, including null or empty, is handed to subscribers
							// to handle.
							EvtLink_Clicked?.Invoke(this, this.Url);
						}
					}),
				});
		}
	}
}
