/*
 * Loads mission library entries from the "GetMissionLibrary" API of the "challenge_v3" service and
 * collects every loaded page in one ObservableCollection. Assigning a non-null HttpPostContent
 * starts a fetch. The results are appended on the main thread, each turned into a display model
 * with a badge list and a profile image fallback. Then PropertyChanged is raised for
 * MissionLibraryListView, which the owning page listens for to build cards. On failure, the error
 * message is shown as an alert on the page passed to the constructor.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionLibraryPageViewModel : INotifyPropertyChanged
    {

        #region PropertyChanged 이벤트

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

        #region 데이터 선언

        // API
        private const string URL_GET_MISSION_MISSIONLIBRARY = "GetMissionLibrary";

        /// <summary>
        /// Used only to show the failure alert.
        /// </summary>
        private Page page;

        private HttpContent _httpPostContent;

        #endregion

        #region 프로퍼티

        public ObservableCollection<MissionLibraryModel> MissionLibraryListView { get; private set; }

        public bool IsBusy { get; private set; }

        public bool IsVisibleHelperView { get; set; }

        public HttpContent HttpPostContent
        {
            get
            {
                return _httpPostContent;
            }
            set
            {
                // A null value is ignored. Any non-null assignment, even of equal content, starts
                // another fetch whose items are appended.
                if (value == null)
                {
                    return;
                }
                _httpPostContent = value;
                // Not awaited, so the setter returns before the data arrives.
                GetMissionLibrary(HttpPostContent);
            }
        }
        #endregion

        #region 생성자
        public MissionLibraryPageViewModel(Page page)
        {
            this.page = page;
            MissionLibraryListView = new ObservableCollection<MissionLibraryModel>();

            // The guide view is shown unless the stored setting equals "1", which the page writes
            // when the guide is closed.
            IsVisibleHelperView = RenvoVio.X.Base.Interface.Settings.GeneralSettingsHiddenHelperMissionLibrary.Equals("1")? false : true;

            OnPropertyChanged("");
        }

        #endregion

        #region 미션보관소 리스트
        public async Task<int> GetMissionLibrary(HttpContent httpContent)
        {
            IsBusy = true;
            Network network = new Network();

            ResponseCode result = await network.HttpRequestAPI(URL_GET_MISSION_MISSIONLIBRARY, httpContent, "challenge_v3", 10000);
            if (result.IsSuccess)
            {
                MissionLibraryModel missionLibraryListModel;
                // Serializing result.Data and deserializing it again turns the network layer's
                // object into a typed list.
                String Json = JsonConvert.SerializeObject(result.Data);
                List<MissionLibraryModel> missionLibraryList = (List<MissionLibraryModel>)JsonConvert.DeserializeObject(Json, typeof(List<MissionLibraryModel>));
                // The collection is bound to the UI, so items are added and notifications raised
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (result.IsSuccess)
                    {
                        foreach (var item in missionLibraryList)
                        {
                            // Typed as object so it can hold either the server's path string or
                            // the default image source.
                            object FilePath = item.PhotoFilePath;
                            bool ShowImage = true;
                            List<string> badgeList = new List<string>();
                            // An empty or null photo path falls back to the bundled default image.
                            // ShowImage becomes false, which flips IsShowImage and
                            // IsShowDefaultImage.
                            if (string.IsNullOrEmpty((string)FilePath))
                            {
                                FilePath = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                                ShowImage = false;
                            }
                            // Badges are gathered in the order ranking, SMM and BFM, skipping
                            // empty ones. For example, an item with only SMM_Badge set gets a
                            // one-entry list.
                            if (!string.IsNullOrEmpty(item.RankingBadge))
                            {
                                badgeList.Add(item.RankingBadge);
                            }

                            if (!string.IsNullOrEmpty(item.SMM_Badge))
                            {
                                badgeList.Add(item.SMM_Badge);
                            }

                            if (!string.IsNullOrEmpty(item.BFM_Badge))
                            {
                                badgeList.Add(item.BFM_Badge);
                            }
                            // PhotoFilePath keeps the raw server value, while ProfilePhotoFilePath
                            // gets the fallback. Both full-text flags start false, so the texts
                            // open collapsed.
                            missionLibraryListModel = new MissionLibraryModel
                            {
                                ChallengeID = item.ChallengeID,
                                MissionLibraryID = item.MissionLibraryID,
                                MissionName = item.MissionName,
                                RecommendationReason = item.RecommendationReason,
                                MissionCategory = item.MissionCategory,
                                MissionDescription = item.MissionDescription,
                                IsRecommendation = item.IsRecommendation,
                                PhotoFilePath = item.PhotoFilePath,
                                StoryCUID = item.StoryCUID,
                                NickName = item.NickName,
                                MissionStoryContents = item.MissionStoryContents,
                                IsMyMission = item.IsMyMission,
                                IsExistNext = item.IsExistNext,
                                BadgeList = badgeList,
                                IsFullMissionDescription = false,
                                IsFullMissionStoryContents = false,
                                LogCode = item.LogCode,
                                ProfilePhotoFilePath = FilePath,
                                IsShowImage = ShowImage,
                                IsShowDefaultImage = !ShowImage,
                                DefaultMissionWeek = item.DefaultMissionWeek,
                                DefaultMissionTime = item.DefaultMissionTime
                            };
                            // The collection is only ever appended to, never cleared. The page's
                            // index arithmetic relies on each page landing after the previous
                            // ones.
                            MissionLibraryListView.Add(missionLibraryListModel);
                        }
                    }
                    IsBusy = false;
                    // This named notification is what makes the page render the new cards and hide
                    // its overlay.
                    OnPropertyChanged("MissionLibraryListView");
                });

            }
            else
            {
                // On failure, busy is cleared, bindings are refreshed, and the server's error
                // message is shown with a single button whose label comes from the resources.
                IsBusy = false;
                OnPropertyChanged("");
                await this.page.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);
            }

            // The result is always 0. The outcome reaches the page through PropertyChanged or the
            // alert.
            return 0;
        }
        #endregion


    }
}
