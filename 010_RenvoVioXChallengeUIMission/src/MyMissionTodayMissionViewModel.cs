/*
 * Fetches the mission list from the server through the Network helper and passes the result to the
 * page through events, not return values. Construction and UpdateDate both start the same request.
 * On success the response payload is converted into MissionInfoModel objects and
 * EvtGetMissionDiaryData is raised on the main thread. On failure EvtCloseLoading is raised, and
 * an alert on the page given to the constructor shows the server's error message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    internal class MyMissionTodayMissionViewModel : INotifyPropertyChanged
    {
		#region 멤버 변수
		private Page m_page;
		#endregion

		#region 이벤트
		public event EventHandler<List<MissionInfoModel>> EvtGetMissionDiaryData;
		public event EventHandler EvtCloseLoading;
		#endregion

		#region 프로퍼티
		public bool IsBusy { get; private set; }
		#endregion

		#region 생성자,소멸자
		public MyMissionTodayMissionViewModel(Page page, HttpContent httpContent)
		{
			m_page = page;

			// The request is started but not awaited, so the constructor returns before either
			// event fires.
			GetMissionUserList(httpContent);
		}
		#endregion

        #region NotifyPropertyChange
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so that a handler removed between the null check
            // and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

		#region 함수
		/// <summary>
		/// 업데이트 갱신
		/// </summary>
		/// <param name="httpContent"></param>
		public void UpdateDate(HttpContent httpContent)
		{
			GetMissionUserList(httpContent);
		}

		/// <summary>
		/// 미션 유저 리스트 데이터 요청
		/// </summary>
		/// <param name="httpContent"></param>
		/// <returns></returns>
		public async Task<int> GetMissionUserList(HttpContent httpContent)
		{
			IsBusy = true;

			// 서버통신시작
			Network network = new Network();
			var response = await network.HttpRequestAPI("GetMissionUserList", httpContent, "challenge_v3", 10000);

			// 서버통신 끝
			if (response.IsSuccess)
			{
				// The untyped payload is round-tripped through JSON to bind it to
				// MissionInfoModel, so a null payload reaches listeners as a null list.
				string jsonDataString = JsonConvert.SerializeObject(response.Data);

				List<MissionInfoModel> listMissionInfoList = JsonConvert.DeserializeObject(jsonDataString, typeof(List<MissionInfoModel>)) as List<MissionInfoModel>;
				
				//UI 데이터 셋팅
                Device.BeginInvokeOnMainThread(() =>
                {
					EvtGetMissionDiaryData?.Invoke(null, listMissionInfoList);
                });
			}
			else
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					EvtCloseLoading?.Invoke(null, null);
					m_page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
				});

			}
			// The result is always 0, and callers get the data only through the events.
			return 0;
		}
        #endregion
    }
}
