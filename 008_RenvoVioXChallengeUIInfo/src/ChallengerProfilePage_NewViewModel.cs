/*
 * Loads a challenger's profile and challenge list from the "challenge_v3" web service and exposes
 * them as bindable properties for a Xamarin.Forms page. ChallengerProfilePageWebService builds two
 * form-encoded requests and starts GetMyChallenge and GetChallengeUserInfo without awaiting them.
 * Each request method turns the response into models and posts its UI updates to the main thread.
 * The shared counter m_nWebServiceCount is reset to 2 for each load and decremented by every
 * completion, successful or not; the completion that brings it to zero clears xamlIsBusy and
 * raises evtIsActivity. On failure, the request methods show the server's error message in an
 * alert on the owning page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Info
{
    /// <summary>
    /// Implements INotifyPropertyChanged so XAML bindings re-read the xaml* properties after each
    /// request callback raises a change notification.
    /// </summary>
    public class ChallengerProfilePage_NewViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Endpoint names passed as the first argument to Network.HttpRequestAPI, always together
        /// with the "challenge_v3" argument.
        /// </summary>
        private const string URL_GET_CHALLENGE_USER_INFO = "GetChallengeUserInfo";
        private const string URL_GET_MY_CHALLENGE = "GetMyChallenge";
        private const string URL_GET_BADGE_LIST = "GetBadgeList";

        /// <summary>
        /// Used only to show DisplayAlert when a request fails.
        /// </summary>
        readonly Page m_Page;
        /// <summary>
        /// Holds the last deserialized profile and is replaced on each successful
        /// GetChallengeUserInfo; the main-thread callback reads it after the await.
        /// </summary>
        public ChallengeUserInfoModel m_ChallengeUserProfile;
        /// <summary>
        /// Only ever set to true, in ChallengerProfilePageWebService, so once a load passes
        /// bVisitCountFlag true it stays true for later loads on the same instance.
        /// </summary>
        bool m_bOtherChallenger;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying the delegate to a local means a subscriber removed between the null check and
        /// the call cannot cause a null invocation; an empty name signals that every property
        /// changed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Rebuilt in full by each successful GetChallengeUserInfo, and announced by name from the
        /// main thread.
        /// </summary>
        public ClsChallengeProfile xamlGridProfileUserInfo { get; private set; }

        /// <summary>
        /// Replaced by an empty collection at the start of each load, so rows from an earlier load
        /// are dropped; GetMyChallenge appends rows to it on the main thread.
        /// </summary>
        public ObservableCollection<ChallengeListModel> xamlChallengeListView { get; private set;}

        /// <summary>
        /// Has no notification of its own; bindings see its changes through the
        /// OnPropertyChanged("") calls that follow each request.
        /// </summary>
        public bool xamlIsBusy { get; private set; }
        public string MyResolution { get; set; }

        /// <summary>
        /// Raised by GetBadgeList with a null sender and the deserialized badge list.
        /// </summary>
        public event EventHandler<List<BadgeListModel>> EvtRefreshBadgeList;
        public event EventHandler<bool> evtIsActivity;
        /// <summary>
        /// Count of outstanding requests. For one load it goes 2 to 1 at the first completion and 1
        /// to 0 at the second, and only that second completion ends the busy state.
        /// </summary>
        public int m_nWebServiceCount = 2;
        public ChallengerProfilePage_NewViewModel(Page page)
        {
            m_Page = page;
        }

        /// <summary>
        /// Does nothing when the stored CUID or strUID is empty, except for the counter reset and
        /// the flag; in that case the list is not cleared and no request is sent.
        /// </summary>
        public void ChallengerProfilePageWebService(string strUID, bool bVisitCountFlag)
        {
            m_nWebServiceCount = 2;
            if(bVisitCountFlag == true) m_bOtherChallenger = true;
            if(!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) && !string.IsNullOrEmpty(strUID))
            {
                xamlChallengeListView = new ObservableCollection<ChallengeListModel>();

                // Body for GetMyChallenge: the viewed user's id as CUID, plus the language,
                // country, app and device fields.
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("CUID", strUID),
                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
                });

                // Body for GetChallengeUserInfo, which adds IsNeedBadge and IsView. bool.ToString
                // gives "True" or "False" here.
                var r2 = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("CUID", strUID),
                    new KeyValuePair<string, string>("IsNeedBadge", "true"),
                    new KeyValuePair<string, string>("IsView", bVisitCountFlag.ToString()),
                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
                });

                // Both calls return tasks that are not awaited, so the requests run concurrently
                // and may finish in either order; the counter, not call order, decides when
                // loading is done.
                GetMyChallenge(content);

                GetChallengeUserInfo(r2);
            }
        }

        /// <summary>
        /// Always returns 0; the outcome is reported through properties, events and alerts, not
        /// through the result.
        /// </summary>
        public async Task<int> GetChallengeUserInfo(HttpContent httpContent)
        {
            xamlIsBusy = true;

            ResponseCode r = await new Network().HttpRequestAPI(URL_GET_CHALLENGE_USER_INFO, httpContent, "challenge_v3");

            if (r.IsSuccess)
            {
                // Re-serializes the untyped Data to JSON and deserializes it into the typed model,
                // which converts whatever shape Data has into ChallengeUserInfoModel.
                string strData = JsonConvert.SerializeObject(r.Data);
                m_ChallengeUserProfile = JsonConvert.DeserializeObject(strData, typeof(ChallengeUserInfoModel)) as ChallengeUserInfoModel;

                // Property updates and notifications run on the main thread, because the bound UI
                // is updated from them.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(r.IsSuccess)
                    { 
                        ImageSource photo;
                        // With no photo path, the bundled default image is resized to 48 by 48;
                        // otherwise the image is loaded from the URL.
                        if (string.IsNullOrEmpty(m_ChallengeUserProfile.PhotoFilePath))
                        {
                            photo = ImageResize.ResizeImageOfStreamImageSource((StreamImageSource)ImageResources.ImageResourceSource("imgProfileDefaultImage.png"), 48, 48);
                        }                        
                        else
                        {
                            photo = new CommonUtils().GetImageByURL(m_ChallengeUserProfile.PhotoFilePath);
                        }

                        // Collects the ranking, SMM and BFM badges in that order and skips empty
                        // ones. For example, with only RankingBadge and BFM_Badge set, the list
                        // has two entries in that order.
                        List<string> m_lstMyResolutionBadgeName = new List<string>();

                        if(!string.IsNullOrEmpty(m_ChallengeUserProfile.RankingBadge))
                        {
                            m_lstMyResolutionBadgeName.Add(m_ChallengeUserProfile.RankingBadge);
                        }
                        if (!string.IsNullOrEmpty(m_ChallengeUserProfile.SMM_Badge))
                        {
                            m_lstMyResolutionBadgeName.Add(m_ChallengeUserProfile.SMM_Badge);
                        }
                        if (!string.IsNullOrEmpty(m_ChallengeUserProfile.BFM_Badge))
                        {
                            m_lstMyResolutionBadgeName.Add(m_ChallengeUserProfile.BFM_Badge);
                        }

                        // Both branches pass the same constructor arguments; only the
                        // non-other-challenger branch also copies ViewCount into VisitCount.
                        if(m_bOtherChallenger == true)
                        { 
                            xamlGridProfileUserInfo = new ClsChallengeProfile
                            (
                                "0",
                                Color.Black,
                                photo,
                                m_ChallengeUserProfile.NickName,
                                m_ChallengeUserProfile.Gender,
                                m_lstMyResolutionBadgeName,
                                "",                                                         //Resolution Badge
                                "",
                                false,
                                false,
                                true
                            );
                        }
                        else
                        { 
                            xamlGridProfileUserInfo = new ClsChallengeProfile
                            (
                                "0",
                                Color.Black,
                                photo,
                                m_ChallengeUserProfile.NickName,
                                m_ChallengeUserProfile.Gender,
                                m_lstMyResolutionBadgeName,
                                "",                                                         //Resolution Badge
                                "",
                                false,
                                false,
                                true
                            );
                            xamlGridProfileUserInfo.VisitCount = m_ChallengeUserProfile.ViewCount;
                        }

                        // MyResolution takes the profile's Promise text and is refreshed in the UI
                        // by the empty-name notification below.
                        MyResolution = m_ChallengeUserProfile.Promise;

                    }

                    // Runs whether or not the success block ran, so a completed request is always
                    // counted.
                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetChallengeUserInfo: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("xamlGridProfileUserInfo");
                    // The empty name makes bindings re-read every property, including xamlIsBusy
                    // and MyResolution, which are not announced individually.
                    OnPropertyChanged("");
                });
            }
            else
            {
                // Even a failed request must decrement the counter; otherwise the other request
                // could never bring it to zero.
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_nWebServiceCount--;
                    if(m_nWebServiceCount == 0)
                    { 
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetChallengeUserInfo: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("");
                });
                    
                // The counter update is only queued to the main thread before the alert is
                // awaited, so the alert and the busy reset do not wait for each other.
                await m_Page.DisplayAlert("", r.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }


        /// <summary>
        /// Always returns 0. Converts each ChallengeInfoModel into a display row and appends it to
        /// xamlChallengeListView.
        /// </summary>
        public async Task<int> GetMyChallenge(HttpContent httpContent)
        {
            xamlIsBusy = true;

            ResponseCode r = await new Network().HttpRequestAPI(URL_GET_MY_CHALLENGE, httpContent, "challenge_v3");
            if (r.IsSuccess)
            {
                string strData = JsonConvert.SerializeObject(r.Data);
                List<ChallengeInfoModel> listChallengeList = JsonConvert.DeserializeObject(strData, typeof(List<ChallengeInfoModel>)) as List<ChallengeInfoModel>;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if(r.IsSuccess)
                    { 
                        // Label templates whose #VALUE# placeholder is later replaced by the
                        // achievement rate, so a rate of 80 renders as "<label> 80%".
                        string strState = AppResources.challenge_main_selectchallengepage_8 + " #VALUE#%";
                        String strStateVisit = AppResources.challenge_main_selectchallengepage_7 + " #VALUE#%";

                        for (int i = 0; i < listChallengeList.Count; i++)
                        {
                            // The dates must match yyyy-MM-dd exactly, or ParseExact throws a
                            // FormatException inside the main-thread callback; the null provider
                            // means the current culture is used. The dates are re-formatted as
                            // yy.MM.dd and joined with " ~ " as the period text.
                            DateTime dtChallengeS = DateTime.ParseExact(listChallengeList[i].ChallengeStartDate, "yyyy-MM-dd", null);
                            DateTime dtChallengeE = DateTime.ParseExact(listChallengeList[i].ChallengeEndDate, "yyyy-MM-dd", null);
                            string strChallengeS = dtChallengeS.ToString("yy.MM.dd");
                            string strChallengeE = dtChallengeE.ToString("yy.MM.dd");

                            ChallengeInfoModel challengeInfoListModel = listChallengeList[i];

                            // A challenge counts as running when IsEnd is false, and only the
                            // first row (i == 0) gets the last flag set to true.
                            var challengeListModel = new ChallengeListModel(
                                                            challengeInfoListModel,
                                                            listChallengeList[i].ChallengeName,
                                                            strChallengeS + " ~ " + strChallengeE,
                                                            listChallengeList[i].AchieveRate,
                                                            listChallengeList[i].D_Day,
                                                            (listChallengeList[i].IsEnd == false ? true : false),
                                                            ((i == 0) ? true : false)
                                                        );


                            // Running rows show the countdown and the visit-style achievement. For
                            // example, D_DAY 5 and achievement 80 give "<label6> D-5 / <label7>
                            // 80%". Ended rows show the period followed by the other achievement
                            // label.
                            if (challengeListModel.IsRunning == true)
                            {
                                challengeListModel.RunningText = AppResources.challenge_main_selectchallengepage_5;
                                challengeListModel.State = AppResources.challenge_main_selectchallengepage_6 + " D-" + challengeListModel.D_DAY + " / " + strStateVisit.Replace("#VALUE#", challengeListModel.ChallengeAchievement.ToString());
                            }
                            else
                            {
                                challengeListModel.RunningText = AppResources.challenge_main_selectchallengepage_6;
                                challengeListModel.State = challengeListModel.ChallengePeorid + " / " + strState.Replace("#VALUE#", challengeListModel.ChallengeAchievement.ToString());
                            }

                            // Appends to the collection created in
                            // ChallengerProfilePageWebService; as an ObservableCollection it
                            // notifies the list view for each row added.
                            xamlChallengeListView.Add(challengeListModel);
                        }
                    }

                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetMyChallenge: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("xamlChallengeListView");
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetMyChallenge: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("");
                });
                await m_Page.DisplayAlert("", r.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        /// <summary>
        /// Always returns 0. It shares m_nWebServiceCount with the other requests, but the counter
        /// is reset only by ChallengerProfilePageWebService, so this call decrements whatever count
        /// is current.
        /// </summary>
        public async Task<int> GetBadgeList(HttpContent httpContent)
        {
            xamlIsBusy = true;

            ResponseCode r = await new Network().HttpRequestAPI(URL_GET_BADGE_LIST, httpContent, "challenge_v3");
            if (r.IsSuccess)
            {
                string strData = JsonConvert.SerializeObject(r.Data);
                List<BadgeListModel> listMissionInfoList = JsonConvert.DeserializeObject(strData, typeof(List<BadgeListModel>)) as List<BadgeListModel>;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The null-conditional call skips the event when no handler is attached; the
                    // list can still be null if Data did not deserialize to a list.
                    EvtRefreshBadgeList?.Invoke(null, listMissionInfoList);

                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetBadgeList: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                    {
                        xamlIsBusy = false;
                        evtIsActivity(null, true);
                    }
                    System.Console.WriteLine("GetBadgeList: " + m_nWebServiceCount.ToString());
                    OnPropertyChanged("");
                });
                await m_Page.DisplayAlert("", r.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }
    }
}
