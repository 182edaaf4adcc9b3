/*
 * Fetches certificate-mission image data for one feed item from the server and hands it to the
 * page through events. The constructor defaults the mission type and sends the request
 * immediately. RequestGetMissionImage builds a JSON body from the settings singleton's ChallengeID
 * and CUID plus the feed index, the all-feed flag and the type, and GetMissionImage posts it to
 * the "GetMissionImage" API under the "ChargedChallenge" path. On success the data becomes a
 * CertificateMission with a display size and point text filled in, and EvtGetMissionImage is
 * raised. Failures raise EvtCloseLoading instead.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using System.Net.Http;
using System.Text;

namespace RenvoVio.X.Challenge.UI.Mission
{

	/// <summary>
	/// 미션완료 상세 인증사진용 ViewModel
	/// </summary>
	public class MissionDetailCertificatePageViewModel:INotifyPropertyChanged
	{

		#region URL
		/// <summary>
		/// Path and API name are passed separately to Network.HttpRequestAPI.
		/// </summary>
		private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
		private const string URL_GET_CHARGED_MISSIONIMAGE = "GetMissionImage";
		#endregion

		#region INotifyPropertyChanged implementation

		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
		/// Variable
		private Page m_page;
		private CertificateMission 			m_CertificateMissionModel = null;
        private ChallengeLandingModel       m_ChallengeLandingModel = null;
		private string m_strMissionType = null;

		public event EventHandler EvtCloseLoading;
		//M_MissionDetailCertificatePageViewModel_EvtGetMissionImage
		public event EventHandler<CertificateMission> EvtGetMissionImage;

		#region View용

		#region view용 속성
		public bool IsBusy { get; private set; }
		#endregion view용 속성

		#endregion view용
		/// <summary>
		/// The request starts from the constructor, so the caller receives results only through
		/// EvtGetMissionImage and EvtCloseLoading.
		/// </summary>
		public MissionDetailCertificatePageViewModel(Page page, ChallengeLandingModel challengeLandingModel, string strMissionType, int nFeedIndex, bool bIsAllFeed)
		{
			m_page = page;
            m_ChallengeLandingModel = challengeLandingModel;
			// A null or empty type falls back to "WelveTraDiary".
			if (string.IsNullOrEmpty(strMissionType)) strMissionType = "WelveTraDiary";
			m_strMissionType = strMissionType;

			RequestGetMissionImage(strMissionType, nFeedIndex, bIsAllFeed);
		}


		/// <summary>
		/// 데이터를 요청
		/// </summary>
		private void RequestGetMissionImage( string strMissionType, int nFeedIndex, bool bIsAllFeed)
		{
			try
			{
				ClsVariableSettings clsInterfaceSettings = ClsInterfaceSettings.getInstance();
				var getChargedMissionImageReq = new
				{
					ChallengeID = clsInterfaceSettings.ChallengeID,
					CUID = clsInterfaceSettings.CUID,
					Feed_idx = nFeedIndex,
					IsAllFeed = bIsAllFeed,	// 0:사용자 게시글 리스팅, 1:보상신청한 전체 유저들의 게시글 리스팅
					MissionType = strMissionType
				};

				// The anonymous object's property names become the JSON keys exactly as spelled,
				// e.g. Feed_idx and IsAllFeed.
				var reqJson = JsonConvert.SerializeObject(getChargedMissionImageReq);
				var httpContentJson = new StringContent(reqJson, Encoding.UTF8, "Application/json");

				GetMissionImage(httpContentJson);
			}
			catch (Exception ex)
			{
				// An exception while building the body is only logged; no event is raised from
				// here.
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Because this is async void, callers cannot await it, so every outcome is reported
		/// through the events.
		/// </summary>
		public async void GetMissionImage(HttpContent httpContent)
		{
			try {
				IsBusy = true;

				ResponseCode response = await new RenvoVio.X.Base.Network.Network().HttpRequestAPI(URL_GET_CHARGED_MISSIONIMAGE, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);

				if (response.IsSuccess) {

					// response.Data is serialized and deserialized again, turning whatever object
					// the network layer returned into a typed CertificateMission.
					string json = JsonConvert.SerializeObject(response.Data);
					m_CertificateMissionModel = (CertificateMission)JsonConvert.DeserializeObject(json, typeof(CertificateMission));

					// The image is sized as a square of display width minus 32; a width of 360
					// gives 328 by 328.
					float fCalcImageWH = ClsInterfaceSettings.getInstance().DisplayWidth - 32;		// 건강관리 자랑하기 사진게시에 대해 ImageSize 계산할 때 사용하는 것과 같이 동일하게 수정, 카드형으로 변경시에 표시로 인해 수정공수 큼.

					if (m_CertificateMissionModel != null) {
						m_CertificateMissionModel.FeedWidthLarge = fCalcImageWH;
						m_CertificateMissionModel.FeedHeightLarge = fCalcImageWH;
						// The check is case-insensitive through ToUpper. Curriculum gets empty
						// point text, and other types get the point in current-culture "0.#"
						// format inside parentheses: 1.5 shows as "1.5" and 2 as "2".
						if (!string.IsNullOrEmpty(m_strMissionType) && m_strMissionType.ToUpper().Equals("CURRICULUM")) {
							m_CertificateMissionModel.CertificateMissionPointText = "";
						} else {
							//포인트 텍스트 세팅
							m_CertificateMissionModel.CertificateMissionPointText = $" ({m_CertificateMissionModel.CertificateMissionPoint.ToString("0.#", System.Globalization.CultureInfo.CurrentCulture)}{AppResources.common_string_23})";
							// A fractional WelveTraDiary award below 1 point, e.g. 0.5, is
							// switched to its own code.
							if (m_CertificateMissionModel.CertificateMissionPoint %1 != 0 && m_CertificateMissionModel.CertificateMissionPoint < 1 && m_CertificateMissionModel.CertificateMissionCode == RenvoVio.X.Challenge.UI.Base.CertificateMissionCode.WelveTraDiary) {
								m_CertificateMissionModel.CertificateMissionCode = RenvoVio.X.Challenge.UI.Base.CertificateMissionCode.WelveTraDiaryLT1Point;
							}
						}

						// Raised on the main thread because the handler changes bindings and the
						// overlay.
						Device.BeginInvokeOnMainThread(() =>
						{
							EvtGetMissionImage?.Invoke(null, m_CertificateMissionModel);
						});
					} else {
						// A null model after a successful call closes loading on the current
						// thread, with no alert.
						EvtCloseLoading?.Invoke(null, null);
					}
				} else {
					// On a server-reported failure, loading is closed and the server's error
					// message is shown, with AppResources.common_string_1 as the button text.
					Device.BeginInvokeOnMainThread(() => {
						EvtCloseLoading?.Invoke(null, null);
						m_page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
					});
				}
			} catch(Exception e) {
				// Exceptions during the call or parsing close loading from the catching thread and
				// are logged, with no alert.
				EvtCloseLoading?.Invoke(null, null);
				ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
			}
		}
	}
}
