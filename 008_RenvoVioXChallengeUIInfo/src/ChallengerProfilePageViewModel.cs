/*
 * View model for a challenger's profile page. ChallengerProfilePageWebService sends two
 * form-encoded requests, one for the user's challenges and one for the profile, without awaiting
 * them. Each response is handled on the main thread, where it fills bound state and decrements the
 * shared m_nWebServiceCount. When the count reaches zero, xamlIsBusy is cleared and evtIsActivity
 * is raised with true. GetBadgeList follows the same pattern and decrements the same counter, so
 * any extra call changes when that zero point is reached.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenvoVio.X.Base.Network.Models;

namespace RenvoVio.X.Challenge.UI.Info
{
    public class ChallengerProfilePageViewModel : INotifyPropertyChanged
    {
        #region Field

        private const string URL_GET_CHALLENGE_USER_INFO = "GetChallengeUserInfo";
        private const string URL_GET_MY_CHALLENGE = "GetMyChallenge";
        private const string URL_GET_BADGE_LIST = "GetBadgeList";

        /// <summary>
        /// Used only to show error alerts when a request fails.
        /// </summary>
        private readonly Page m_Page;

        /// <summary>
        /// Holds the most recent profile deserialized by GetChallengeUserInfo and is overwritten on
        /// each successful response.
        /// </summary>
        public ChallengeUserInfoModel m_ChallengeUserProfile;
        /// <summary>
        /// Set to true when a visit is being counted and never reset in this class, so later
        /// profile loads on the same instance also skip VisitCount.
        /// </summary>
        private bool m_bOtherChallenger = false;
        
        #endregion
        
        #region Event

        /// <summary>
        /// The attribute targets the compiler-generated delegate field behind the event, so
        /// subscribers are left out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised on the main thread with a null sender and the badge list deserialized by
        /// GetBadgeList.
        /// </summary>
        public event EventHandler<List<BadgeListModel>> EvtRefreshBadgeList;
        /// <summary>
        /// Raised with true once every pending request counted in m_nWebServiceCount has finished,
        /// whether it succeeded or failed.
        /// </summary>
        public event EventHandler<bool> evtIsActivity;

        #endregion

        #region Xaml 바인딩 1. Property

        /// <summary>
        /// Set only from GetChallengeUserInfo's success callback; it stays null until then.
        /// </summary>
        public ClsChallengeProfile xamlGridProfileUserInfo { get; private set; }
        public ObservableCollection<ChallengeListModel> xamlChallengeListView { get; private set; }

        /// <summary>
        /// Has no change notification of its own; bindings see it update through the
        /// OnPropertyChanged("") calls in the callbacks.
        /// </summary>
        public bool xamlIsBusy { get; private set; }

        #endregion

        public ChallengerProfilePageViewModel(Page page)
        {
            m_Page = page;
        }

        #region Method

        /// <summary>
        /// Counts outstanding requests. Each callback decrements it on the main thread, and the one
        /// that brings it to zero ends the busy state.
        /// </summary>
        public int m_nWebServiceCount = 3;
        public void ChallengerProfilePageWebService(string strUID, bool bVisitCountFlag)
        {
            // Two requests are sent below, so the countdown starts at 2, regardless of any value
            // left from earlier calls.
            m_nWebServiceCount = 2;

            if (bVisitCountFlag)
            {
                m_bOtherChallenger = true;
            }

            // When either the signed-in CUID or the target UID is empty, no request is sent and
            // the counter stays at 2, so evtIsActivity is not raised.
            if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || string.IsNullOrEmpty(strUID))
            {
                return;
            }

            // A new collection is created before the request is sent, because GetMyChallenge's
            // callback appends into it directly.
            xamlChallengeListView = new ObservableCollection<ChallengeListModel>();

            HttpContent hcMyChallengeContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("CUID", strUID),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });
            // The task is discarded, so both requests run at the same time and their callbacks can
            // finish in either order.
            _ = GetMyChallenge(hcMyChallengeContent);

            HttpContent hcInfoContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("CUID", strUID),
                new KeyValuePair<string, string>("IsNeedBadge", "true"),
                new KeyValuePair<string, string>("IsView", bVisitCountFlag.ToString()),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });
            _ = GetChallengeUserInfo(hcInfoContent);
        }

        public async Task<int> GetChallengeUserInfo(HttpContent httpContent)
        {
            // Both request methods set this flag, so it stays true until the shared counter
            // reaches zero.
            xamlIsBusy = true;

            Network network = new Network();
            ResponseCode response = await network.HttpRequestAPI(URL_GET_CHALLENGE_USER_INFO, httpContent, "challenge_v3", 10000d);
            if (response.IsSuccess)
            {
                // The untyped Data is turned back into JSON and then deserialized, which maps it
                // onto the typed model.
                string sJsonString = JsonConvert.SerializeObject(response.Data);
                
                m_ChallengeUserProfile = (ChallengeUserInfoModel)JsonConvert.DeserializeObject(sJsonString, typeof(ChallengeUserInfoModel));

                Device.BeginInvokeOnMainThread(() => {

                    if (response.IsSuccess)
                    {
                        // An empty photo path falls back to the bundled default image, resized to
                        // 48 by 48. Any other path is loaded from its URL.
                        object objUserImage = m_ChallengeUserProfile.PhotoFilePath;
                        if (string.IsNullOrEmpty((string)objUserImage))
                        {
                            objUserImage = ImageResize.ResizeImageOfStreamImageSource((StreamImageSource)ImageResources.ImageResourceSource("imgProfileDefaultImage.png"), 48, 48);
                        }
                        else
                        {
                            CommonUtils commonUtils = new CommonUtils();
                            objUserImage = commonUtils.GetImageByURL((string)objUserImage);
                        }

                        // Badges are collected in a fixed order: ranking, then SMM, then BFM.
                        // Empty values are skipped, so the list can hold zero to three entries.
                        List<string> listBadgeImageList = new List<string>();

                        if (string.IsNullOrEmpty(m_ChallengeUserProfile.RankingBadge) == false)
                        {
                            listBadgeImageList.Add(m_ChallengeUserProfile.RankingBadge);
                        }

                        if (string.IsNullOrEmpty(m_ChallengeUserProfile.SMM_Badge) == false)
                        {
                            listBadgeImageList.Add(m_ChallengeUserProfile.SMM_Badge);
                        }

                        if (string.IsNullOrEmpty(m_ChallengeUserProfile.BFM_Badge) == false)
                        {
                            listBadgeImageList.Add(m_ChallengeUserProfile.BFM_Badge);
                        }

                        // A visited profile is built without VisitCount. The user's own profile
                        // gets VisitCount from the server's ViewCount.
                        if (m_bOtherChallenger)
                        {
                            xamlGridProfileUserInfo = new ClsChallengeProfile("0", Color.Black, objUserImage, m_ChallengeUserProfile.NickName, m_ChallengeUserProfile.Gender, listBadgeImageList, "", "", false, false, true);
                        }
                        else
                        {
                            xamlGridProfileUserInfo = new ClsChallengeProfile("0", Color.Black, objUserImage, m_ChallengeUserProfile.NickName, m_ChallengeUserProfile.Gender, listBadgeImageList, "", "", false, false, true)
                            {
                                VisitCount = m_ChallengeUserProfile.ViewCount
                            };
                        }
                    }

                    // This decrement runs after the profile is built. If it brings the count to
                    // zero, the busy state ends here.
                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetChallengeUserInfo: " + m_nWebServiceCount);

                    OnPropertyChanged("xamlGridProfileUserInfo");
                    // An empty property name tells bindings that every property may have changed.
                    OnPropertyChanged("");
                });
            }
            else
            {
                // A failed request still decrements the counter. Otherwise the count would never
                // reach zero and the busy state would never end.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetChallengeUserInfo: " + m_nWebServiceCount);

                    OnPropertyChanged("");
                });

                // The error alert is awaited only after the counter update has been queued, so the
                // alert does not delay it.
                await m_Page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
            }

            // The result is always 0; callers learn the outcome only through the bound properties
            // and events.
            return 0;
        }

        /// <summary>
        /// Turns the server's list of challenges into ChallengeListModel rows and appends them to
        /// xamlChallengeListView.
        /// </summary>
        public async Task<int> GetMyChallenge(HttpContent httpContent)
        {
            xamlIsBusy = true;

            Network network = new Network();
            ResponseCode response = await network.HttpRequestAPI(URL_GET_MY_CHALLENGE, httpContent, "challenge_v3", 10000d);
            if (response.IsSuccess)
            {
                string sJsonString = JsonConvert.SerializeObject(response.Data);
                List<ChallengeInfoModel> listChallengeList = (List<ChallengeInfoModel>)JsonConvert.DeserializeObject(sJsonString, typeof(List<ChallengeInfoModel>));

                Device.BeginInvokeOnMainThread(() => {

                    if (response.IsSuccess)
                    {
                        // "#VALUE#" is a placeholder that is replaced below with the challenge's
                        // achievement, followed by a percent sign.
                        string strResultFormat = AppResources.challenge_main_selectchallengepage_8 + " #VALUE#%";
                        string strRateFormat = AppResources.challenge_main_selectchallengepage_7 + " #VALUE#%";
                        for (int i = 0; i < listChallengeList.Count; i++)
                        {
                            // Start and end dates must be in year-month-day form with dashes. A
                            // value in any other form throws here, and the rest of this callback,
                            // including the counter decrement, does not run.
                            DateTime dtime = DateTime.ParseExact((listChallengeList[i]).ChallengeStartDate, "yyyy-MM-dd", null);
                            DateTime dtime1 = DateTime.ParseExact((listChallengeList[i]).ChallengeEndDate, "yyyy-MM-dd", null);
                            // Dates are reformatted as two-digit year, month and day separated by
                            // dots, and joined with " ~ " to form the period text.
                            var startDate = dtime.ToString("yy.MM.dd");
                            var endDate = dtime1.ToString("yy.MM.dd");

                            ChallengeInfoModel challengeInfoModel = listChallengeList[i];
                            string challengeName = (listChallengeList[i]).ChallengeName;
                            string challengePeriod = startDate + " ~ " + endDate;
                            string achieveRate = (listChallengeList[i]).AchieveRate;
                            string dDay = (listChallengeList[i]).D_Day;
                            // IsEnd true gives 0, which Convert.ToBoolean turns into false. A
                            // finished challenge is therefore not running.
                            int isRunning = (listChallengeList[i]).IsEnd == true ? 0 : 1;
                            // Only the first row in the list starts out selected.
                            int isSelect = i == 0 ? 1 : 0;

                            ChallengeListModel data = new ChallengeListModel(challengeInfoModel, challengeName, challengePeriod, achieveRate, dDay, Convert.ToBoolean(isRunning), Convert.ToBoolean(isSelect));

                            if (data.IsRunning == true)
                            {
                                data.RunningText = AppResources.challenge_main_selectchallengepage_5;
                                // For a running challenge with D_DAY "3" and achievement 40, the
                                // state reads the label, then " D-3 / ", then the rate label and
                                // "40%".
                                data.State = AppResources.challenge_main_selectchallengepage_6 + " D-" + data.D_DAY + " / " + strRateFormat.Replace("#VALUE#", data.ChallengeAchievement.ToString());
                            }
                            else
                            {
                                data.RunningText = AppResources.challenge_main_selectchallengepage_6;
                                // A finished challenge shows its period and the result label with
                                // the achievement percentage instead of a D-day count.
                                data.State = data.ChallengePeorid + " / " + strResultFormat.Replace("#VALUE#", data.ChallengeAchievement.ToString());
                            }

                            xamlChallengeListView.Add(data);
                        }
                    }
                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0) {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetMyChallenge: " + m_nWebServiceCount);

                    OnPropertyChanged("xamlChallengeListView");
                    OnPropertyChanged("");
                });
            }
            else
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0) {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetMyChallenge: " + m_nWebServiceCount);

                    OnPropertyChanged("");
                });

                await m_Page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        /// <summary>
        /// Fetches the badge list and passes it to EvtRefreshBadgeList. It does not set xamlIsBusy
        /// itself, but it still decrements the shared counter.
        /// </summary>
        public async Task<int> GetBadgeList(HttpContent httpContent)
        {
            Network network = new Network();
            ResponseCode response = await network.HttpRequestAPI(URL_GET_BADGE_LIST, httpContent, "challenge_v3", 10000d);
            if (response.IsSuccess)
            {
                string sJsonString = JsonConvert.SerializeObject(response.Data);
                List<BadgeListModel> listMissionInfoList = (List<BadgeListModel>)JsonConvert.DeserializeObject(sJsonString, typeof(List<BadgeListModel>));

                Device.BeginInvokeOnMainThread(() => {

                    // The null-conditional call means the list is dropped when no subscriber is
                    // attached.
                    EvtRefreshBadgeList?.Invoke(null, listMissionInfoList);

                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0) {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetBadgeList: " + m_nWebServiceCount);

                    OnPropertyChanged("");
                });
            }
            else
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    m_nWebServiceCount--;

                    if (m_nWebServiceCount == 0) {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }

                    Console.WriteLine("GetBadgeList: " + m_nWebServiceCount);

                    OnPropertyChanged("");
                });

                await m_Page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        #endregion
    }
}
