/*
 * Loads a user's mission detail entries from the challenge API into a bindable collection for a
 * Xamarin.Forms page. Assigning a non-null HttpPostContent stores it and starts GetMissionLibrary
 * with it. Each returned entry receives two badge lists, one from its plain badge fields and one
 * from its _My fields, and its diary text is blanked when it carries the empty-data marker.
 * Entries are appended on the main thread. On failure the response's ErrorMsg is shown as an alert
 * on the page.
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
    public class MissionDetailPageViewModel_New : System.ComponentModel.INotifyPropertyChanged
    {
        #region URL
        private const string URL_GET_MISSION_MISSIONUSERDETAIL = "GetMissionUserDetail";

        #endregion URL
        /// <summary>
        /// Items are only appended here, so repeated successful requests accumulate entries rather
        /// than replacing them.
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
                // Null is ignored, leaving the previous content in place and sending no request.
                if (value == null)
                    return;

                _httpPostContent = value;
                // The request task is not awaited; the setter returns before any entries arrive.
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

        public MissionDetailPageViewModel_New(Page page)
        {
            this.page = page;

            MissionUserDetailListView = new ObservableCollection<MissionDetailModel>();
            OnPropertyChanged("");
        }

        /// <summary>
        /// Always completes with 0; results are delivered through the collection, IsBusy and the
        /// alert instead.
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
                // The data is round-tripped through JSON so it can be read back as a typed
                // MissionDetailModel list.
                string body = JsonConvert.SerializeObject(responseCode.Data);

                // DeserializeObject returns null for a JSON null; the list is then skipped
                // inside the main-thread callback.
                List<MissionDetailModel> missionDetailList = JsonConvert.DeserializeObject(body, typeof(List<MissionDetailModel>)) as List<MissionDetailModel>;

                // Collection changes are posted to the main thread, and IsBusy stays true until
                // this callback has run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCode.IsSuccess && missionDetailList != null)
                    {
                        foreach (MissionDetailModel missionDetail in missionDetailList)
                        {
                            // Badges go in the order ranking, SMM, BFM, with null or empty ones
                            // skipped; "a", null, "c" gives ["a", "c"].
                            List<string> missionlistStr = new List<string>();
                            if (!string.IsNullOrEmpty(missionDetail.RankingBadge))
                                missionlistStr.Add(missionDetail.RankingBadge);
                            if (!string.IsNullOrEmpty(missionDetail.SMM_Badge))
                                missionlistStr.Add(missionDetail.SMM_Badge);
                            if (!string.IsNullOrEmpty(missionDetail.BFM_Badge))
                                missionlistStr.Add(missionDetail.BFM_Badge);

                            missionDetail.BadgeList = missionlistStr;

                            // The _My badge fields are gathered the same way, in the same order,
                            // into a separate list.
                            List<string> missionlistStr_My = new List<string>();
                            if (!string.IsNullOrEmpty(missionDetail.RankingBadge_My))
                                missionlistStr_My.Add(missionDetail.RankingBadge_My);
                            if (!string.IsNullOrEmpty(missionDetail.SMM_Badge_My))
                                missionlistStr_My.Add(missionDetail.SMM_Badge_My);
                            if (!string.IsNullOrEmpty(missionDetail.BFM_Badge_My))
                                missionlistStr_My.Add(missionDetail.BFM_Badge_My);

                            missionDetail.BadgeList_My = missionlistStr_My;
                            missionDetail.ProfileImage_My = missionDetail.ProfileImage_My;

                            string diaryContents = missionDetail.DiaryContents;

                            // Any text containing the marker anywhere becomes an empty string, for
                            // example "x#EmptyData#" gives ""; a null value stays null.
                            if (diaryContents != null && diaryContents.Contains("#EmptyData#"))
                                diaryContents = "";

                            missionDetail.DiaryContents = diaryContents;

                            MissionUserDetailListView.Add(missionDetail);
                        }
                    }

                    // Only the collection's change is announced here, after all entries have been
                    // added.
                    IsBusy = false;
                    OnPropertyChanged("MissionUserDetailListView");
                });
            }
            else
            {
                // No entries are added on failure; notifications are raised before the alert,
                // whose cancel button text is common_string_1, and the method finishes once it is
                // dismissed.
                IsBusy = false;
                OnPropertyChanged("");
                OnPropertyChanged("MissionUserDetailListView");
                await page.DisplayAlert("", responseCode.ErrorMsg, WelveTraResource.common_string_1);
            }
            // The 0 carries no status; success and failure return the same value.
            return await Task.FromResult(0);
        }
    }
}
