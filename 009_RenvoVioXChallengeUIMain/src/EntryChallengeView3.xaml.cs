/*
 * Shows a nickname field and a single-choice job list, backed by a view model that loads the
 * user's challenge info and then the job list from the server. Constructing the view model sends
 * the user-info request. On success it pushes the nickname back to the view through a callback,
 * then requests the job list, picks the selected job, fills ChallengeJobListView on the main
 * thread and raises "ChallengeJobList", which makes the view rebuild its rows. Tapping a row or
 * setting SelectedItem marks one option selected and reports the updated ChallengeUserInfoModel
 * through EvtUpdateChallengeUserInfo. Nickname checks and the 10-character cap live in the view,
 * and Dispose detaches the view model's PropertyChanged handler and drops references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Syncfusion.SfAutoComplete.XForms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class EntryChallengeView3 : ContentView, IDisposable
    {
        /// <summary>
        /// Models passed in by the caller and handed on to the view model; both are set to null in
        /// Dispose.
        /// </summary>
        private ChallengeInfoModel challengeInfoModel;
        private ChallengeGoalModel challengeGoalModel;

        /// <summary>
        /// Holds the delegate given to the constructor; the same delegate is also subscribed to the
        /// view model's event, which is where user-info updates are raised.
        /// </summary>
        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;

        private EntryChallengeView3ViewModel entryChallengeView3ViewModel;

        /// <summary>
        /// Given to the view model as its nickname callback, so a nickname loaded from the server
        /// is written into the input field.
        /// </summary>
        private void EvtUpdateChallengeUserNickName(object sender, string e)
        {
            txtlNickName.Text = e;
        }

        ObservableCollection<ClsGrouping<string, ClsRadioOption>> RadioOptionsList = new ObservableCollection<ClsGrouping<string, ClsRadioOption>>();

        /// <summary>
        /// InitializeComponent runs before the view model is created, so txtlNickName and
        /// pnllistJob exist before the view model's server requests start.
        /// </summary>
        public EntryChallengeView3(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo)
        {
            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;
            this.EvtUpdateChallengeUserInfo = EvtUpdateChallengeUserInfo;
            InitializeComponent();

            entryChallengeView3ViewModel = new EntryChallengeView3ViewModel(page, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeUserNickName);
            entryChallengeView3ViewModel.PropertyChanged += EntryChallengeView3ViewModel_PropertyChanged;
            entryChallengeView3ViewModel.EvtUpdateChallengeUserInfo += EvtUpdateChallengeUserInfo;
            BindingContext = entryChallengeView3ViewModel;
        }


        /// <summary>
        /// True when the field holds at least one character; a null Text counts as empty.
        /// </summary>
        public bool CheckValidationNickName()
        {
            string strNickName = "";
            if (txtlNickName.Text != null)
            {
                strNickName = txtlNickName.Text.ToString();
            }

            if (strNickName.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts 2 to 10 characters made only of digits, Latin letters, Hangul jamo and
        /// syllables, periods and underscores. For example, "ab_c" becomes "ab.c" and passes, "a"
        /// fails on length, and "ab c" fails on the space.
        /// </summary>
        public bool CheckAllowNickName()
        {
            string strNickName = "";
            if (txtlNickName.Text != null)
            {
                strNickName = txtlNickName.Text.ToString();
            }

            if (strNickName.Length < 2 || strNickName.Length > 10)
            {
                return false;
            }
            strNickName = strNickName.Replace("_", ".");

            // The pattern matches any disallowed character, so a single match rejects the name.
            var result = Regex.Matches(strNickName, @"[^0-9a-zA-Zㄱ-ㅎㅏ-ㅣ가-힣\._]");
            if (result.Count > 0)
            {
                return false;
            }

            return true;
        }
         
        /// <summary>
        /// Caps the text at 10 characters by writing back a trimmed value. Typing "abcdefghijk"
        /// leaves "abcdefghij"; the write raises the change again, but the length is then 10, so it
        /// stops.
        /// </summary>
        private void NickName_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            if (e.Value.Length > 10)
            {
                txtlNickName.Text = e.Value.Substring(0, 10);
            }
        }

        /// <summary>
        /// Expects the field to have text, so call it after CheckValidationNickName returns true.
        /// </summary>
        public string GetInputNickName()
        {
            return txtlNickName.Text.ToString();
        }

        /// <summary>
        /// Same 10-character cap for the plain TextChanged event, with a null check on the new
        /// text.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.Length > 10)
            {
                txtlNickName.Text = e.NewTextValue.Substring(0, 10);
            }
        }

        /// <summary>
        /// Only the "ChallengeJobList" notification rebuilds the rows. The empty-name notifications
        /// the view model also raises only refresh bindings.
        /// </summary>
        private void EntryChallengeView3ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ChallengeJobList"))
            {
                SelChallengeJobListView();
            }
            
        }

        /// <summary>
        /// Clears the panel and adds one row per option. Each row's BindingContext is its
        /// ClsRadioOption, so the bindings read Title and IsSelected from that option.
        /// </summary>
        private void SelChallengeJobListView()
        {
            pnllistJob.Children.Clear();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += BtnJob_Clicked;

            foreach (ClsRadioOption clsRadioOption in entryChallengeView3ViewModel.ChallengeJobListView)
            {
                StackLayout sl = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 48,
                    Spacing = 0,
                    BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                    BindingContext = clsRadioOption
                };

                Grid grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                    Margin = new Thickness(0, 0, 8, 0)
                };

                Image imgNon = new Image
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    Margin = new Thickness(16, 0, 0, 0),
                    Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("icradiobuttonOff.png"),
                };

                Image img = new Image
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    Margin = new Thickness(16, 0, 0, 0),
                    Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("icradiobuttonOn.png"),
                };
                // The "on" icon sits over the "off" icon in the same grid cell and is shown only
                // while IsSelected is true, which makes the pair act as a radio button.
                img.SetBinding(Image.IsVisibleProperty, "IsSelected");

                MultiLineLabel multiLineLabel = new MultiLineLabel
                {
                    Lines = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14
                };
                multiLineLabel.SetBinding(Label.TextProperty, "Title");


                grid.Children.Add(imgNon);
                grid.Children.Add(img);

                sl.Children.Add(grid);
                sl.Children.Add(multiLineLabel);
                // Every row shares this one recognizer; BtnJob_Clicked tells rows apart by the
                // sender.
                sl.GestureRecognizers.Add(tapGestureRecognizer);

                pnllistJob.Children.Add(sl);
            }
        }

        /// <summary>
        /// The sender is the tapped row, and its BindingContext is the option built in
        /// SelChallengeJobListView. Selection matches by Title, so every option whose title matches
        /// the tapped one becomes selected.
        /// </summary>
        private void BtnJob_Clicked(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            if (stackLayout == null)
            {
                return;
            }

            ClsRadioOption clsRadioOption = (ClsRadioOption)stackLayout.BindingContext;
            if (clsRadioOption == null)
            {
                return;
            }

            foreach (ClsRadioOption item in entryChallengeView3ViewModel.ChallengeJobListView)
            {
                if (item.Title == clsRadioOption.Title)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            // An empty property name tells bindings that all properties changed.
            entryChallengeView3ViewModel.OnPropertyChanged("");

            // Object holds the ChallengeJobModel stored when the option was created in
            // GetChallengeJobList.
            ChallengeJobModel cModel = (ChallengeJobModel)clsRadioOption.Object;
            entryChallengeView3ViewModel.UpdateChallengeUserInfo(cModel.JobCode, clsRadioOption.Title);
        }

        /// <summary>
        /// async void, so callers cannot await it; scrolls to the top with animation.
        /// </summary>
        public async void MoveScrollTop()
        {
            await pnlScrollView.ScrollToAsync(0, 0, true);
        }

        public void Dispose()
        { 
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes every call after the first do nothing.
            if (disposedValue == false)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(pnlScrollView, null);

                challengeInfoModel = null;
                challengeGoalModel = null;
                if (entryChallengeView3ViewModel != null)
                {
                    entryChallengeView3ViewModel.PropertyChanged -= EntryChallengeView3ViewModel_PropertyChanged;
                }
                entryChallengeView3ViewModel = null;
            }
        }
        bool disposedValue = false;
    }
    /// <summary>
    /// Loads user info and the job list from the server and holds the selection state that the view
    /// displays.
    /// </summary>
    public class EntryChallengeView3ViewModel : INotifyPropertyChanged
    {
        ClsRadioOption _selectedItem;

        private const string URL_GET_CHALLENGE_USER_INFO = "GetChallengeUserInfo";
        private const string URL_GET_CHALLENGE_JOB_LIST = "GetChallengeJobList";

        private Page page;
        private ChallengeInfoModel challengeInfoModel;
        private ChallengeGoalModel challengeGoalModel;
        private ChallengeUserInfoModel challengeUserInfoModel;
        /// <summary>
        /// Job code of the current selection. It is seeded from the user info and replaced by the
        /// first job when it is empty or not in the loaded list.
        /// </summary>
        private string m_strSelectedJobCode;


        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Options shown by the view; items are added in GetChallengeJobList.
        /// </summary>
        public ObservableCollection<ClsRadioOption> ChallengeJobListView { get; private set; }

        /// <summary>
        /// Setting null is ignored. Otherwise the setter clears every option, selects the value,
        /// copies its job code into the user info, raises EvtUpdateChallengeUserInfo and then
        /// notifies all properties.
        /// </summary>
        public ClsRadioOption SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (ClsRadioOption clsRadioOption in ChallengeJobListView)
                {
                    clsRadioOption.IsSelected = false;
                }

                value.IsSelected = true;

                m_strSelectedJobCode = ((ChallengeJobModel)value.Object).JobCode;

                challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);

                OnPropertyChanged("");
            }
        }

        public bool IsBusy { get; private set; }

        /// <summary>
        /// 40 per job, so 5 jobs give 200.
        /// </summary>
        public int JobTotalHeight { get; private set; }
        
        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;

        public event EventHandler<string> EvtUpdateChallengeUserNickName;

        /// <summary>
        /// The user-info request starts here, and because it is awaited inside an async void
        /// method, the constructor returns before the response arrives.
        /// </summary>
        public EntryChallengeView3ViewModel(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<string> EvtUpdateChallengeUserNickName)
        {
            this.page = page;
            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;
            this.EvtUpdateChallengeUserNickName = EvtUpdateChallengeUserNickName;

            ChallengeJobListView = new ObservableCollection<ClsRadioOption>();
            GetChallengeUserInfo();

            OnPropertyChanged("");
        }


        /// <summary>
        /// Called by the view on a tap; it records the code and name and reports the model.
        /// challengeUserInfoModel is set only after a successful user-info response.
        /// </summary>
        public void UpdateChallengeUserInfo(string strJobCode, string strJobName)
        {
            challengeUserInfoModel.JobCode = strJobCode;
            challengeUserInfoModel.JobName = strJobName;

            EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
        }

        #region GetChallengeUserInfo
        /// <summary>
        /// Builds the form body from the interface settings and general settings, then sends it.
        /// </summary>
        public void GetChallengeUserInfo()
        {
            HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("IsView", "false"),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });
            GetChallengeUserInfo(content);
        }

        /// <summary>
        /// On success it stores the user info, forwards a non-empty nickname, then requests the job
        /// list. The job list runs only after challengeUserInfoModel is set, because its handler
        /// writes to that model. On failure it shows the server's error message in an alert.
        /// </summary>
        public async void GetChallengeUserInfo(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
            string url = URL_GET_CHALLENGE_USER_INFO;
            var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess)
            {
                // Serializes the untyped response data and deserializes it to convert it into a
                // ChallengeUserInfoModel.
                string IsEncriptJson = JsonConvert.SerializeObject(responseCode.Data);
                challengeUserInfoModel = (ChallengeUserInfoModel)JsonConvert.DeserializeObject(IsEncriptJson, typeof(ChallengeUserInfoModel));
                m_strSelectedJobCode = challengeUserInfoModel.JobCode;

                string strNickName = challengeUserInfoModel.NickName;
                if (!string.IsNullOrEmpty(strNickName))
                {
                    EvtUpdateChallengeUserNickName(null, strNickName);
                }
                GetChallengeJobList();
            }
            else
            {
                await page.DisplayAlert("", responseCode.ErrorMsg, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
            }
        }

        #endregion GetChallengeUserInfo


        #region GetChallengeJobList
        /// <summary>
        /// Builds the form body for the job-list request and sends it.
        /// </summary>
        public void GetChallengeJobList()
        {
            HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("B2BCode", ""),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });
            GetChallengeJobList(content);
        }

        /// <summary>
        /// Uses the same request and typed-conversion steps as GetChallengeUserInfo, but for a list
        /// of ChallengeJobModel.
        /// </summary>
        public async void GetChallengeJobList(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
            string url = URL_GET_CHALLENGE_JOB_LIST;
            var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess)
            {
                string IsEncriptJson = JsonConvert.SerializeObject(responseCode.Data);
                List <ChallengeJobModel> ChallengeJobList = (List<ChallengeJobModel>)JsonConvert.DeserializeObject(IsEncriptJson, typeof(List<ChallengeJobModel>));

                // Runs on the main thread because it changes the bound collection and triggers the
                // view's row rebuild.
                Device.BeginInvokeOnMainThread(() => {

                    // Selection rule: with the list [J1, J2], a saved code J2 stays selected,
                    // while an empty or unknown code such as J9 switches to J1. An empty list
                    // leaves the code unchanged.
                    if (string.IsNullOrEmpty(m_strSelectedJobCode) && ChallengeJobList.Count > 0){
                        m_strSelectedJobCode = ChallengeJobList[0].JobCode;
                        challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                    } else
                    {
                        bool isContinue = false;
                        foreach (ChallengeJobModel cModel in ChallengeJobList)
                        {
                            if (m_strSelectedJobCode == cModel.JobCode)
                            {
                                isContinue = true;
                            }
                        }
                        if (! isContinue && ChallengeJobList.Count > 0)
                        {
                            m_strSelectedJobCode = ChallengeJobList[0].JobCode;
                            challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                        }
                    }


                    JobTotalHeight = ChallengeJobList.Count * 40;
                    for (int i = 0; i < ChallengeJobList.Count; i++)
                    {
                        bool IsSelected = false;
                        if (m_strSelectedJobCode == ChallengeJobList[i].JobCode)
                        {
                            IsSelected = true;
                        }

                        // The option shows JobNameKor as its title and keeps the whole
                        // ChallengeJobModel in Object for later lookups.
                        ClsRadioOption clsRadioOption = new ClsRadioOption(RadioCategory.JobName, ChallengeJobList[i].JobNameKor, ChallengeJobList[i], IsSelected);
                        ChallengeJobListView.Add(clsRadioOption);
                    }

                    // Reports the user info, including any job code chosen above, once the list is
                    // built.
                    EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);

                    // The empty name refreshes all bindings; "ChallengeJobList" is the name the
                    // view listens for to rebuild its rows.
                    OnPropertyChanged("");
                    OnPropertyChanged("ChallengeJobList");
                });
            }
            else
            {
                await page.DisplayAlert("", responseCode.ErrorMsg, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
            }
        }


        #endregion GetChallengeJobList
    }
}
