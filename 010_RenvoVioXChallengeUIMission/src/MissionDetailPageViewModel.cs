/*
 * Fetches a user's mission detail entries from the challenge API and exposes them as a bindable
 * collection for a Xamarin.Forms page. Assigning a non-null HttpPostContent stores it and starts
 * GetMissionLibrary with it. On success the response data becomes MissionDetailModel items, each
 * given a badge list, and they are appended on the main thread. On failure an alert with the
 * response's ErrorMsg is shown on the page. IsBusy is cleared in both outcomes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

#region Alias
using WelveTraResource = RenvoVio.X.Base.Resource.Resx.AppResources;
using WelveTraNetworkModel = RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Challenge.UI.Mission.Model;
using RenvoVio.X.Challenge.UI.Base;
#endregion Alias

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionDetailPageViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region URL
        private const string URL_GET_MISSION_MISSIONUSERDETAIL = "GetMissionUserDetail";

        #endregion URL
        /// <summary>
        /// This class only appends to the collection, so each successful request adds its entries
        /// after those of earlier requests.
        /// </summary>
        public ObservableCollection<MissionDetailModel> MissionUserDetailListView { get; private set; }

        private Page page;

        public MissionLibraryModel MissionLibraryModel { get; set; }
        public bool IsBusy { get; private set; }
        #region HttpPostContent
        private HttpContent _httpPostContent;
        public HttpContent HttpPostContent
        {
            get
            {
                return _httpPostContent;
            }
            set
            {
                // A null assignment is ignored: the stored content is kept and no request is sent.
                if (value == null)
                    return;

                _httpPostContent = value;
                // The returned task is not awaited, so the setter returns while the request is
                // still running.
                GetMissionLibrary(HttpPostContent);
            }
        }
        #endregion HttpPostContent

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler onPropertyChanged = PropertyChanged;
            if (onPropertyChanged != null)
            {
                onPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public MissionDetailPageViewModel(Page page)
        {
            this.page = page;

            MissionUserDetailListView = new ObservableCollection<MissionDetailModel>();
            OnPropertyChanged("");
        }

        /// <summary>
        /// Every path completes with 0; the outcome shows only through the collection, IsBusy and
        /// the alert.
        /// </summary>
        public async Task<int> GetMissionLibrary(HttpContent httpContent)
        {
            IsBusy = true;

            #region SendWeb
            RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
            WelveTraNetworkModel.ResponseCode responseCode
                = await network.HttpRequestAPI(URL_GET_MISSION_MISSIONUSERDETAIL, httpContent, "challenge_v3", 10000d);
            #endregion SendWeb

            if (responseCode.IsSuccess)
            {
                // Data is serialized back to JSON so it can be deserialized into the typed list,
                // whatever object form the network layer returned.
                string body = JsonConvert.SerializeObject(responseCode.Data);

                List<MissionDetailModel> missionDetailList = JsonConvert.DeserializeObject(body, typeof(List<MissionDetailModel>)) as List<MissionDetailModel>;

                // IsBusy is cleared inside the posted callback, so it stays true until that work
                // runs on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCode.IsSuccess && missionDetailList != null)
                    {
                        foreach (MissionDetailModel missionDetail in missionDetailList)
                        {
                            // Badges are collected in the order ranking, SMM, BFM, skipping null
                            // or empty values; for example "a", "", "b" gives ["a", "b"].
                            List<string> missionlistStr = new List<string>();
                            if (!string.IsNullOrEmpty(missionDetail.RankingBadge))
                                missionlistStr.Add(missionDetail.RankingBadge);
                            if (!string.IsNullOrEmpty(missionDetail.SMM_Badge))
                                missionlistStr.Add(missionDetail.SMM_Badge);
                            if (!string.IsNullOrEmpty(missionDetail.BFM_Badge))
                                missionlistStr.Add(missionDetail.BFM_Badge);

                            missionDetail.BadgeList = missionlistStr;
                            MissionUserDetailListView.Add(missionDetail);
                        }
                    }

                    IsBusy = false;
                    OnPropertyChanged("IsBusy");
                    OnPropertyChanged("MissionUserDetailListView");
                });
            }
            else
            {
                // On failure nothing is added, and the method finishes only after the alert, with
                // common_string_1 as its cancel button text, is dismissed.
                IsBusy = false;
                OnPropertyChanged("");
                await page.DisplayAlert("", responseCode.ErrorMsg, WelveTraResource.common_string_1);
            }
            return await Task.FromResult(0);
        }
    }
}
