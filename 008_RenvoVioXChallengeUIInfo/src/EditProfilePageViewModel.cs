/*
 * Validates a profile edit and sends it, or a new profile photo, to the challenge server as
 * URL-encoded forms. Results come back through events, not return values.
 * EditProfilePageViewModelSave runs the two nickname checks. When both pass, it hands the form to
 * SetChallengeUserInfo without awaiting it. When either fails, it raises EvtRequestFinish and
 * shows an alert on the page given to the constructor. RequestSetProfilePhoto passes its form to
 * SetProfilePhoto in the same way, and both network methods set IsBusy before the request and
 * clear it on the main thread when the result arrives.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;

using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Info
{
    public class EditProfilePageViewModel : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber that detaches between the
            // null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<ClsRadioOption> ChallengeJobListView { get; private set; }
        public event EventHandler<String> EvtProfileSaveResult;
        public event EventHandler EvtRequestFinish;
        public event EventHandler<String> EvtSetProfilePhotoResult;
        public bool IsBusy { get; private set; }

        private const string URL_SET_CHALLENGE_USER_INFO = "SetChallengeUserInfo";
        private const string URL_SET_PROFILE_PHOTO = "SetProfilePhoto";
        private ChallengeJobModel _selectedItem;

        public ChallengeJobModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            // Null assignments are ignored, so once an item is set it can be replaced but never
            // cleared back to null.
            set
            {
                if (value == null)
                    return;

                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        readonly Page page;

        public EditProfilePageViewModel(Page page)
        {
            this.page = page;

            ChallengeJobListView = new ObservableCollection<ClsRadioOption>();
        }

        /// <summary>
        /// The request is started but not awaited, so this method returns before the server
        /// answers; the outcome arrives later through EvtProfileSaveResult. An empty nickname and a
        /// nickname that breaks the rules show different alert messages, and in both cases
        /// EvtRequestFinish fires before the alert so listeners can end their waiting state.
        /// </summary>
        public async void EditProfilePageViewModelSave(ChallengeUserInfoModel challengeUserProfile)
        {
            if (CheckValidationNickName(challengeUserProfile.NickName))
            {
                if (CheckAllowNickName(challengeUserProfile.NickName))
                {
                    HttpContent httpContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("CUID", challengeUserProfile.CUID),
                        new KeyValuePair<string, string>("UID", challengeUserProfile.UID),
                        new KeyValuePair<string, string>("JobCode", challengeUserProfile.JobCode),
                        new KeyValuePair<string, string>("Promise", challengeUserProfile.Promise),
                        new KeyValuePair<string, string>("NickName", challengeUserProfile.NickName),
                        new KeyValuePair<string, string>("IsShareWelveTraMap", challengeUserProfile.IsShareWelveTraMap.ToString()),

                        new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)

                    });

                    SetChallengeUserInfo(httpContent);
                }
                else
                {
                    EvtRequestFinish?.Invoke(null, null);

                    await page.DisplayAlert(AppResources.challenge_main_entrychallengepage_25,
                                            AppResources.challenge_main_entrychallengepage_27,
                                            AppResources.challenge_main_mainview_4);
                }
            }
            else
            {
                EvtRequestFinish?.Invoke(null, null);

                await page.DisplayAlert(AppResources.challenge_main_entrychallengepage_25,
                                        AppResources.challenge_main_entrychallengepage_41,
                                        AppResources.challenge_main_mainview_4);
            }
        }

        /// <summary>
        /// Sends the photo as a base64 string together with the user's CUID and the language and
        /// country settings. The send is not awaited, so the result is reported only through
        /// EvtSetProfilePhotoResult.
        /// </summary>
        public void RequestSetProfilePhoto(string strCUID, string strFileBase64)
        {
            HttpContent httpContent = new AppFormUrlEncodedContent(new[]
            {
                            new KeyValuePair<string, string>("CUID", strCUID),
                            new KeyValuePair<string, string>("FileBase64", strFileBase64),
                            new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                            new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode)
            });

            SetProfilePhoto(httpContent);
        }

        /// <summary>
        /// Always returns 0; callers learn the outcome from EvtProfileSaveResult, which receives an
        /// empty string on success and the server's ErrorMsg on failure.
        /// </summary>
        public async Task<int> SetChallengeUserInfo(HttpContent httpContent)
        {
            // IsBusy is a plain auto-property, so this assignment raises no change notification of
            // its own.
            IsBusy = true;

            Network nw = new Network();
            ResponseCode rc = await nw.HttpRequestAPI(URL_SET_CHALLENGE_USER_INFO, httpContent, "challenge_v3", 10000);

            if (rc.IsSuccess)
            {
                // Work is posted to the main thread because the event subscribers and bound views
                // update the UI, and the await may resume on another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    EvtProfileSaveResult.Invoke(null, "");

                    // An empty property name tells bindings that every property may have changed,
                    // which refreshes IsBusy along with the rest; the failure branch skips this
                    // step.
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    EvtProfileSaveResult.Invoke(null, rc.ErrorMsg);
                });
            }

            return 0;
        }

        /// <summary>
        /// Same flow as SetChallengeUserInfo, but on the photo endpoint, and here the result event
        /// is raised before IsBusy is cleared.
        /// </summary>
        async Task<int> SetProfilePhoto(HttpContent httpContent)
        {
            IsBusy = true;

            Network nw = new Network();
            ResponseCode rc = await nw.HttpRequestAPI(URL_SET_PROFILE_PHOTO, httpContent, "challenge_v3", 10000);

            if (rc.IsSuccess)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EvtSetProfilePhotoResult.Invoke(null, "");

                    IsBusy = false;

                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EvtSetProfilePhotoResult.Invoke(null, rc.ErrorMsg); 
                    IsBusy = false;
                });
            }

            return 0;
        }



        //닉네임 체크 - 필수사항
        public bool CheckValidationNickName(string strCompareName)
        {
            string strNickName = "";
            if (strCompareName != null)
                strNickName = strCompareName.ToString();
            if (strNickName.Length > 0)
            {
                return true;
            }

            return false;
        }

        //닉네임 체크 - 닉네임 규칙
        public bool CheckAllowNickName(string strCompareName)
        {
            string strNickName = "";
            if (strCompareName != null)
                strNickName = strCompareName.ToString();
            if (strNickName.Length < 2  || strNickName.Length > 10)
            {
                return false;
            }

            // Underscores become dots before matching; both characters are in the allowed class,
            // so a name containing either one still passes.
            strNickName = strNickName.Replace("_", ".");
            if (Regex.Matches(strNickName, @"[^0-9a-zA-Zㄱ-ㅎㅏ-ㅣ가-힣\._]").Count > 0)
            {
                return false;
            }

            return true;
        }
    }
}
