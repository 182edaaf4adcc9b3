using System;
using System.Linq;
using System.Net.Http;
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using RenvoVio.X.Challenge;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Base.Network;

using Syncfusion.SfPicker.XForms;

using RenvoVio.X.Challenge.UI;

namespace RenvoVio.X.Challenge.UI.Mission
{
	/// <summary>
	/// Challenge Mission Info Page
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionCertificateRulePage : ContentPage, IDisposable
	{
		/// <summary>
		/// Selects the popup variant: 0 shows the "don't show again" button, 1 and 2 hide it; 2
		/// also always closes through evtClose after that button.
		/// </summary>
		private int m_nGubun; //0:미션 장려서 팝업, 1:첼린지 참가시 팝업, 2: 측정결과 입력을 통한 팝업
		private MissionDetailLandingData m_MissionDetailLandingData = null;
		private bool disposedValue = false;

		/// <summary>
		/// Event to request close this page
		/// </summary>
		public event EventHandler evtClose;

		/// <summary>
		/// Event 이벤트 발생시, 이미지를 보지않겠다는 신호.
		/// </summary>
		public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;

		/// <summary>
		/// .MissionCertificateRulePage
		/// </summary>
		public MissionCertificateRulePage(int nGubun, MissionDetailLandingData missionDetailLandingData)
		{
			m_nGubun = nGubun;
			m_MissionDetailLandingData = missionDetailLandingData;
			// Stored before InitializeComponent so the fields are set before any XAML-triggered
			// handler can read them.
			InitializeComponent();

			if (m_nGubun == 1 
				|| m_nGubun == 2
				) {
				//측정 기록을 통한 팝업 또는 첼린지 참가팝업에서는 "다시 보지않기" 버튼이 없음.
				//다시보지 않기 버튼을 안보이게 하고, 닫기버튼을 길게함
				btnForeverClose.IsVisible = false;
				// With the second button hidden, the close button takes column 0 and spans both
				// columns so it fills the row.
				Grid.SetColumn(btnClose, 0);
				Grid.SetColumnSpan(btnClose, 2);
			}
		}


		/// <summary>
		/// OnAppearing
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			overlay.IsVisible = true;
			InitData();
			lblHeaderTitle.Text = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_16; //인증방법 안내
			//이미지 링크의 경우
			//모델값이 있는 경우.
			if (m_MissionDetailLandingData != null) {
				// Every guide image is drawn at full display width and its height keeps the
				// artwork's aspect ratio against a 750-unit-wide source.
				double width = ClsInterfaceSettings.getInstance().DisplayWidth;
				double height = 0;

				//미션별 인증방법 안내 페이지 노출
				switch (m_MissionDetailLandingData.MissionCategoryCode) {
				case ChargedMissionCategoryCode.Meal: //챌린지 미션 "식단"
					// Example: on a 375-wide display, 6130 / 750 * 375 = 3065 high.
					height = (6130f / 750f) * width;
					imgLinkImage.WidthRequest = width;
					imgLinkImage.HeightRequest = height;
					break;
				case ChargedMissionCategoryCode.Exercise: //챌린지 미션 "운동"
					height = (2728f / 750f) * width;
					imgLinkImage.WidthRequest = width;
					imgLinkImage.HeightRequest = height;
					break;
				case ChargedMissionCategoryCode.WelveTra: //챌린지 미션 "측정 분석"
					height = (1096f / 750f) * width;
					imgLinkImage.WidthRequest = width;
					imgLinkImage.HeightRequest = height;
					break;
				case ChargedMissionCategoryCode.EyeBody:	//점심 말고 누운체지방 측정
					height = (2494f / 750f) * width;
					imgLinkImage.WidthRequest = width;
					imgLinkImage.HeightRequest = height;
					break;
				// Unknown categories reuse the NoonBody ratio (2494 / 750), so a new category
				// still gets a sized image.
				default:
					height = (2494f / 750f) * width;
					imgLinkImage.WidthRequest = width;
					imgLinkImage.HeightRequest = height;

					break;
				}

				// With no URL the image keeps its requested size but shows nothing; a string that
				// does not parse as a URI is skipped the same way.
				if (!string.IsNullOrEmpty(m_MissionDetailLandingData.CertificateMissionImageURL)) {
					try {
						if (Uri.TryCreate(m_MissionDetailLandingData.CertificateMissionImageURL, UriKind.RelativeOrAbsolute, out Uri outUri)) {
							imgLinkImage.Source = outUri;
						}
					}
					catch {

					}
				}
			}
			// The overlay is shown and hidden inside this one synchronous call, so it covers no
			// asynchronous image load.
			overlay.IsVisible = false;
		}


		/// <summary>
		/// OnDisappearing
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// GC.Collect
			Device.StartTimer(TimeSpan.FromSeconds(1), () => {
				GC.Collect(GC.MaxGeneration);
				return false; // run it once only
			});
		}


		/// <summary>
		/// InitData
		/// </summary>
		private void InitData()
		{

		}

		/// <summary>
		/// OnNavigate
		/// </summary>
		protected void OnNavigated(object sender, WebNavigatedEventArgs e)
		{
			overlay.IsVisible = false;
		}

		/// <summary>
		/// 아니오버튼 클릭시
		/// </summary>
		private void btnForeverClose_Clicked(object sender, EventArgs e)
		{
			// Throws if the page was built with null landing data; categories outside the four
			// leave every flag unchanged.
			switch (m_MissionDetailLandingData.MissionCategoryCode) {
			case ChargedMissionCategoryCode.Meal: //챌린지 미션 "식단"
				ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Meal = true;
				break;
			case ChargedMissionCategoryCode.Exercise: //챌린지 미션 "운동"
				ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Exercise = true;
				break;
			case ChargedMissionCategoryCode.WelveTra: //챌린지 미션 "측정 분석"
				ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_WelveTra = true;
				break;
			case ChargedMissionCategoryCode.EyeBody: //챌린지 미션 "누운 체지방 측정"
				ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_EyeBody = true;
				break;
			}

			// The event string is four "0"/"1" flags in fixed order Meal, Exercise, WelveTra,
			// NoonBody (EyeBody setting); e.g. "0100" means only Exercise is hidden. Listeners
			// depend on this order.
			var sb = new StringBuilder();

			sb.Append(ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Meal == true ? "1" : "0");
			sb.Append(ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Exercise == true ? "1" : "0");
			sb.Append(ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_WelveTra == true ? "1" : "0");
			sb.Append(ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_EyeBody == true ? "1" : "0");

			EvtChangeIsNotViewMissionCertificateRule?.Invoke(this, sb.ToString());

			// Variant 2 never pops itself here, so the host must handle evtClose.
			if (m_nGubun == 2) {
				evtClose?.Invoke(sender, e);
				return;
			}

			// Without a subscriber the page assumes it was pushed modally and pops itself.
			if (evtClose != null) {
				evtClose?.Invoke(sender, e);
			} else {
				Navigation.PopModalAsync(false);
			}
		}

		/// <summary>
		/// 확인버튼 클릭시
		/// </summary>
		private void btnClose_Clicked(object sender, EventArgs e)
		{
			if (evtClose != null) {
				evtClose?.Invoke(sender, e);
			} else {
				Navigation.PopModalAsync(false);
			}
		}


		/// <summary>
		/// Dispose
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Guarded so repeated Dispose calls unapply bindings only once.
			if (!disposedValue) {
				this.UnapplyBindings();
				disposedValue = true;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
	}
}
