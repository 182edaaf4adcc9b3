/*
 * Requests the user's mission list from the server and reports the outcome to the owning page
 * through two events. A request is sent once when the object is built and again on each UpdateDate
 * call. Handlers run on the main thread through Device.BeginInvokeOnMainThread. They receive the
 * parsed MissionInfoModel list on success, or the loading-close signal followed by an error alert
 * on the stored page when the call fails.
 */
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    internal class MyMissionTodayMissionViewModel_New : INotifyPropertyChanged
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
        public MyMissionTodayMissionViewModel_New(Page page, HttpContent httpContent)
        {
            m_page = page;

            // The returned task is discarded, so subscribe to the events right after construction,
            // because results arrive later on the main thread.
            GetMissionUserList(httpContent);
        }
        #endregion

        #region NotifyPropertyChange
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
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
            // Each call sends a new request, and its outcome is reported through the same events
            // as the first request.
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
                string jsonDataString = JsonConvert.SerializeObject(response.Data);

                // DeserializeObject already returns this type, so the as-cast yields null only
                // when the JSON text is "null".
                List<MissionInfoModel> listMissionInfoList = JsonConvert.DeserializeObject(jsonDataString, typeof(List<MissionInfoModel>)) as List<MissionInfoModel>;

                //UI 데이터 셋팅
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The sender is null, so handlers cannot use it to identify this view model.
                    EvtGetMissionDiaryData?.Invoke(null, listMissionInfoList);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Loading is closed first, then an alert is shown with an empty title, the
                    // server's message and a button label from the app resources.
                    EvtCloseLoading?.Invoke(null, null);
                    m_page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
                });
            }
            // The constant return carries no status, and success or failure is signalled only by
            // which event fires.
            return 0;
        }
        #endregion
    }
}
