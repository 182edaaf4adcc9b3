/*
 * Loads the list of selectable jobs from the challenge server and turns it into radio options for
 * SelectJobPage. The constructor records the profile's current job code and starts the request
 * without awaiting it. On success, each returned job becomes a ClsRadioOption titled with its
 * JobNameKor, and the one whose JobCode matches the recorded code is preselected. It then raises
 * an empty-name change and "ChallengeJobList", the name the page waits for before building its
 * rows. On failure it clears the busy flag and shows the server's error message.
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
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Info
{
    public class SelectJobPageViewModel : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<ClsRadioOption> ChallengeJobListView { get; private set; }
        public bool xamlIsBusy { get; private set; }

        private const string URL_GET_CHALLENGE_JOB_LIST = "GetChallengeJobList";
        private ChallengeJobModel _selectedItem;
        /// <summary>
        /// Holds the profile's job code from construction, and GetChallengeJobList compares it with
        /// each returned job to decide which option starts selected.
        /// </summary>
        private string m_strSelectedJobCode;
                
        public ChallengeJobModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                if (value == null)
                    return;

                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        readonly Page page;

        public SelectJobPageViewModel(Page page, ChallengeUserInfoModel challengeUserProfile)
        {
            this.page = page;
            // Reads JobCode from the profile before anything else, so the constructor needs a
            // non-null profile.
            m_strSelectedJobCode = challengeUserProfile.JobCode;

            ChallengeJobListView = new ObservableCollection<ClsRadioOption>();
            

            HttpContent httpContent = new FormUrlEncodedContent(new[]
    {
                    new KeyValuePair<string, string>("B2BCode", challengeUserProfile.B2BCode),
                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            // Not awaited: the constructor returns at once, and the list is filled later on the
            // main thread.
            GetChallengeJobList(httpContent);
        } 

        public async Task<int> GetChallengeJobList(HttpContent httpContent)
        {
            xamlIsBusy = true;

            Network nw = new Network();
            ResponseCode rc = await nw.HttpRequestAPI(URL_GET_CHALLENGE_JOB_LIST, httpContent, "challenge_v3", 10000);
            
            if (rc.IsSuccess)
            {
                // Data is serialized back to JSON and read again as a typed
                // List<ChallengeJobModel>, which converts the untyped response into job models.
                string strResult = JsonConvert.SerializeObject(rc.Data);
                List<ChallengeJobModel> ChallengeJobList = (List<ChallengeJobModel>)JsonConvert.DeserializeObject(strResult, typeof(List<ChallengeJobModel>));

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (rc.IsSuccess)
                    {
                        // Options are appended to whatever the collection already holds. For
                        // example, with a stored code of "J02" and jobs J01 and J02 returned, only
                        // the second option is created selected.
                        for (int i = 0; i < ChallengeJobList.Count; i++)
                        {
                            bool bIsSelect = false;
                            if (m_strSelectedJobCode == ChallengeJobList[i].JobCode)
                            {
                                bIsSelect = true;
                            }
                            else
                            {
                                bIsSelect = false;
                            }

                            ClsRadioOption radioOption = new ClsRadioOption(RadioCategory.Job, ChallengeJobList[i].JobNameKor, ChallengeJobList[i], bIsSelect);
                            ChallengeJobListView.Add(radioOption);
                        }
                    }

                    xamlIsBusy = false;

                    OnPropertyChanged("");
                    // SelectJobPage reacts only to this name; the empty-name notification before
                    // it refreshes bindings such as xamlIsBusy.
                    OnPropertyChanged("ChallengeJobList");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    xamlIsBusy = false;
                    OnPropertyChanged("");
                });

                // The alert has an empty title and shows the server's ErrorMsg as its message.
                await page.DisplayAlert("", rc.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }
    }
}
