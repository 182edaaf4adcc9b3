/*
 * Requests a user's mission diary detail from the GetMissionUserDetail API as soon as the view
 * model is constructed. The result reaches subscribers only through EvtGetMissionDiaryData. On
 * success, the first entry is raised on the main thread. On failure, null is raised on the thread
 * that resumed after the await.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    class MissionDiaryGetMissionUserDetailViewModel :  INotifyPropertyChanged
    {
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Always raised with a null sender.
        /// </summary>
        public event EventHandler<MissionDiaryGetMissionUserDetailModel> EvtGetMissionDiaryData;
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public MissionDiaryGetMissionUserDetailViewModel(HttpContent httpContent)
        {
            GetMissionUserDetail(httpContent);
        }

        /// <summary>
        /// Always returns 0, so callers must subscribe to the event to get the data.
        /// </summary>
        public async Task<int> GetMissionUserDetail(HttpContent httpContent)
        {
            IsBusy = true;
            var responseMsg = await new Network().HttpRequestAPI("GetMissionUserDetail", httpContent, "challenge_v3", 10000);
            ResponseCode responseCode = responseMsg;
            if (responseCode.IsSuccess)
            {
                // Re-serializing Data and deserializing it again turns whatever object Data holds
                // into a typed list.
                var jsonObj = Newtonsoft.Json.JsonConvert.SerializeObject(responseCode.Data);
                List<MissionDiaryGetMissionUserDetailModel> listMissionInfoList = (List<MissionDiaryGetMissionUserDetailModel>)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonObj, typeof(List<MissionDiaryGetMissionUserDetailModel>));

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCode.IsSuccess == true)
                    {
                        // Only the first list element is passed on, so any further entries are
                        // dropped.
                        EvtGetMissionDiaryData?.Invoke(null, listMissionInfoList[0]);
                    }
                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }
            else
            {
                // Handlers must accept a null model, which means the request failed.
                EvtGetMissionDiaryData?.Invoke(null, null);
            }
            // On success this usually runs before the queued main-thread callback, so IsBusy is
            // already false when the event fires.
            IsBusy = false;
            return 0;
        }
    }
}
