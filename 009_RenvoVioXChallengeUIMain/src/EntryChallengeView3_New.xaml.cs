/*
 * Builds the third challenge-entry step, where the user sets a nickname, a resolution ("promise")
 * and a job chosen from a radio list, and sends every change to the caller as a
 * ChallengeUserInfoModel. The view model fetches the user's saved info first and then the job
 * list, in that order, because the job request picks its default from the job code the first
 * request stored. The view forwards nickname and resolution text to the view model's shared
 * challengeUserInfoModel. The view model pushes loaded values back into the view through the two
 * string callbacks passed to its constructor.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Binding source for the view; raising PropertyChanged with an empty name is the
    /// INotifyPropertyChanged convention for "all properties changed", which is how most updates
    /// here refresh the UI.
    /// </summary>
    public class EntryChallengeView3ViewModel_New : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds one radio option per job from the server, wrapping each ChallengeJobModel in its
        /// Object; it is filled on the main thread by GetChallengeJobList.
        /// </summary>
        public ObservableCollection<ClsRadioOption> ChallengeJobListView { get; private set; }

        ClsRadioOption _selectedItem;
        public ClsRadioOption SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // A null selection is ignored, so the current choice and the job code stay as they
                // were.
                if (value == null)
                {
                    return;
                }

                // Clears every option before marking the new one, so at most one option is
                // selected after the setter runs.
                foreach (var item in ChallengeJobListView)
                {
                    item.IsSelected = false;
                }

                value.IsSelected = true;

                // The option's Object must be a ChallengeJobModel, as GetChallengeJobList builds
                // it, or this cast throws.
                var radio = (ChallengeJobModel)value.Object;
                m_strSelectedJobCode = radio.JobCode;
                // Stores the chosen code in the shared model and in m_strSelectedJobCode, so later
                // job list loads keep it checked, and then tells the caller.
                challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
                OnPropertyChanged("");
            }
        }

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Job count times 40, for example 5 jobs give 200.
        /// </summary>
        public int JobTotalHeight { get; private set; }

        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;
        public event EventHandler<string> EvtUpdateChallengeUserNickName;
        public event EventHandler<string> EvtUpdateChallengeUserResolution;

        const string URL_GET_CHALLENGE_USER_INFO = "GetChallengeUserInfo";
        const string URL_GET_CHALLENGE_JOB_LIST = "GetChallengeJobList";

        Page page;
        ChallengeInfoModel challengeInfoModel;
        ChallengeGoalModel challengeGoalModel;
        public ChallengeUserInfoModel challengeUserInfoModel;
        /// <summary>
        /// Job code shared by the info response, the job list load and SelectedItem; an empty value
        /// makes the job list fall back to its first entry.
        /// </summary>
        string m_strSelectedJobCode;

        /// <summary>
        /// Stores the page for error alerts and the two view callbacks, then starts the info
        /// request that also chains into the job list request.
        /// </summary>
        public EntryChallengeView3ViewModel_New(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<string> EvtUpdateChallengeUserNickName, EventHandler<string> EvtUpdateChallengeUserResolution)
        {
            this.page = page;
            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;
            this.EvtUpdateChallengeUserNickName = EvtUpdateChallengeUserNickName;
            this.EvtUpdateChallengeUserResolution = EvtUpdateChallengeUserResolution;

            ChallengeJobListView = new ObservableCollection<ClsRadioOption>();

            GetChallengeUserInfo();
            OnPropertyChanged("");
        }

        /// <summary>
        /// Overwrites all three fields at once, so callers changing one field pass the current
        /// values of the other two, as the resolution editor does.
        /// </summary>
        public void UpdateChallengeUserInfo(string strJobCode, string strJobName, string strPromise)
        {
            challengeUserInfoModel.JobCode = strJobCode;
            challengeUserInfoModel.JobName = strJobName;
            challengeUserInfoModel.Promise = strPromise;
            EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
        }

        public void GetChallengeUserInfo()
        {
            // Form fields for the info request come from the settings singleton; IsView is always
            // sent as "false" here.
            var tmpData = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                            new KeyValuePair<string, string>("IsView", "false"),
                            new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                            new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                            new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                            new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                            new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                            new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                        };
            var content = new FormUrlEncodedContent(tmpData);

            GetChallengeUserInfo(content);
        }

        /// <summary>
        /// Runs as async void, so the caller is not told when it completes; results arrive only
        /// through the events and the stored model.
        /// </summary>
        public async void GetChallengeUserInfo(HttpContent httpContent)
        {
            Network network = new Network();

            var response = await network.HttpRequestAPI(URL_GET_CHALLENGE_USER_INFO, httpContent, "challenge_v3", 10000);
            if (true == response.IsSuccess)
            {
                // Round-trips response.Data through JSON to turn the untyped payload into a
                // ChallengeUserInfoModel, which replaces any earlier model.
                var tmpData = JsonConvert.SerializeObject(response.Data);
                challengeUserInfoModel = (ChallengeUserInfoModel)JsonConvert.DeserializeObject(tmpData, typeof(ChallengeUserInfoModel));

                // JobCode 갱신
                m_strSelectedJobCode = challengeUserInfoModel.JobCode;

                // 포부 갱신
                var promise = challengeUserInfoModel.Promise;
                // Empty values are not sent to the view, so existing text in the editor or
                // nickname box stays as it is.
                if (!string.IsNullOrEmpty(promise))
                {
                    EvtUpdateChallengeUserResolution(null, promise);
                }

                // 닉네임 갱신
                var nickName = challengeUserInfoModel.NickName;
                if (!string.IsNullOrEmpty(nickName))
                {
                    EvtUpdateChallengeUserNickName(null, nickName);
                    // The caller gets the full model here only when a nickname exists; otherwise
                    // its first copy comes from the job list load.
                    EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
                }

                // Runs only after a successful info response, so the job list always sees the
                // freshly loaded job code.
                GetChallengeJobList();
            }
            else
            {
                // Any failed response shows the server's error message in an alert, and no job
                // list is requested.
                await page.DisplayAlert("", response.ErrorMsg, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
            }
        }

        public void GetChallengeJobList()
        {
            // B2BCode is always sent empty; the other fields match the info request except that
            // CUID and IsView are not sent.
            var tmpData = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("B2BCode", ""),
                            new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                            new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                            new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                            new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                            new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                            new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                        };
            var content = new FormUrlEncodedContent(tmpData);

            GetChallengeJobList(content);
        }

        public async void GetChallengeJobList(HttpContent httpContent)
        {
            Network network = new Network();

            var response = await network.HttpRequestAPI(URL_GET_CHALLENGE_JOB_LIST, httpContent, "challenge_v3", 10000);
            if (true == response.IsSuccess)
            {
                var tmpData = JsonConvert.SerializeObject(response.Data);
                // The loop below reads ChallengeJobList[0] in two cases, so this path expects at
                // least one job in the response.
                var ChallengeJobList = (List<ChallengeJobModel>)JsonConvert.DeserializeObject(tmpData, typeof(List<ChallengeJobModel>));

                // 라디오 리스트 그리기
                Device.BeginInvokeOnMainThread(() =>
                {
                    // 체크데이터 없으면 특정 데이터 지정
                    if (string.IsNullOrEmpty(m_strSelectedJobCode))
                    {
                        // With no saved code, the first job becomes the default and is written
                        // into the shared model as well.
                        m_strSelectedJobCode = ChallengeJobList[0].JobCode;
                        challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                    }
                    else
                    {
                        // 체크된 JobCode로 리스트 검색
                        bool _bExist = false;
                        // Checks every job for the saved code; for example, a saved "B" with jobs
                        // A, B, C keeps B, while a saved "Z" falls back to A below.
                        foreach (var item in ChallengeJobList)
                        {
                            if (m_strSelectedJobCode == item.JobCode)
                            {
                                _bExist = true;
                            }
                        }

                        // 체크된 JobCode를 찾지 못하면 디폴트 체크
                        if (false == _bExist)
                        {
                            m_strSelectedJobCode = ChallengeJobList[0].JobCode;
                            challengeUserInfoModel.JobCode = m_strSelectedJobCode;
                        }
                    }

                    // Sets the list height before the items are added, one 40-unit row per job.
                    JobTotalHeight = ChallengeJobList.Count * 40;
                    for (int i = 0; i < ChallengeJobList.Count; i++)
                    {
                        bool _bCheck = false;
                        // Marks only the option whose code matches the chosen one, so exactly one
                        // radio starts checked after the fallback above.
                        if (m_strSelectedJobCode == ChallengeJobList[i].JobCode)
                        {
                            _bCheck = true;
                        }

                        // The option's title is JobNameKor, and the job model rides along as its
                        // Object for SelectedItem to read back.
                        var _Radio = new ClsRadioOption(RadioCategory.Normal, ChallengeJobList[i].JobNameKor, ChallengeJobList[i], _bCheck);

                        ChallengeJobListView.Add(_Radio);
                    }

                    // Sends the model with the final job code, then refreshes all bindings and
                    // raises "ChallengeJobList", the name the view's PropertyChanged handler
                    // compares against.
                    EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
                    OnPropertyChanged("");
                    OnPropertyChanged("ChallengeJobList");
                });
            }
            else
            {
                await page.DisplayAlert("", response.ErrorMsg, RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
            }
        }
    }

    public partial class EntryChallengeView3_New : ContentView, IDisposable
    {
        /// <summary>
        /// Caller's handler from the constructor; it is also subscribed to the view model, so
        /// nickname, resolution and job updates all reach the same handler.
        /// </summary>
        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;
        public event EventHandler EvtEditPhoto;

        public event EventHandler EvteditlResolution_Focused;
        public event EventHandler EvteditlResolution_Unfocused;
        /// <summary>
        /// Callback given to the view model; it fills the nickname box with the loaded nickname.
        /// </summary>
        private void EvtUpdateChallengeUserNickName(object sender, string e)
        {
            try
            {
                txtlNickName.Text = e;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Callback given to the view model; non-empty text swaps the placeholder label for the
        /// editor, so a loaded resolution is visible and editable.
        /// </summary>
        private void EvtUpdateChallengeUserResolution(object sender, string e)
        {
            try
            {
                editlResolution.Text = e;
                if (!string.IsNullOrEmpty(e))
                {
                    txtlResolution.IsVisible = false;
                    editlResolution.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposedValue flag turns a second Dispose call into a no-op.
            if (!disposedValue)
            {
                disposedValue = true;
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                // Passes the scroll panel to CommonUtils.RemoveSubview and drops the model
                // references, so the view cannot be used after this.
                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(pnlScrollView);
                challengeInfoModel = null;
                challengeGoalModel = null;
                entryChallengeView3ViewModel = null;
            }
        }


        ObservableCollection<RenvoVio.X.Base.UI.ClsGrouping<string, ClsRadioOption>> RadioOptionsList = new ObservableCollection<RenvoVio.X.Base.UI.ClsGrouping<string, ClsRadioOption>>();


        ChallengeInfoModel challengeInfoModel;

        ChallengeGoalModel challengeGoalModel;

        EntryChallengeView3ViewModel_New entryChallengeView3ViewModel;
        bool disposedValue;

        public EntryChallengeView3_New(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo)
        {
            try
            {
                this.challengeInfoModel = challengeInfoModel;

                this.challengeGoalModel = challengeGoalModel;

                this.EvtUpdateChallengeUserInfo = EvtUpdateChallengeUserInfo;


                // The controls must exist before the view model is created, because its callbacks
                // write into txtlNickName and editlResolution.
                InitializeComponent();

                entryChallengeView3ViewModel = new EntryChallengeView3ViewModel_New(page, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeUserNickName, EvtUpdateChallengeUserResolution);
                // Subscribes before BindingContext is set, so notifications raised from then on
                // also reach this view.
                entryChallengeView3ViewModel.PropertyChanged += new PropertyChangedEventHandler(EntryChallengeView3ViewModel_PropertyChanged);
                entryChallengeView3ViewModel.EvtUpdateChallengeUserInfo += EvtUpdateChallengeUserInfo;

                BindingContext = entryChallengeView3ViewModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// True only for a non-empty nickname; null text counts as empty.
        /// </summary>
        public bool CheckValidationNickName()
        {
            var _nickName = "";
            if (null != txtlNickName.Text)
            {
                _nickName = txtlNickName.Text.ToString();
            }

            if (_nickName.Length > 0)
                return true;

            return false;
        }

        public bool CheckAllowNickName()
        {
            var _nickName = "";
            if (null != txtlNickName.Text)
            {
                _nickName = txtlNickName.Text.ToString();
            }

            // Length must be between 2 and 10 inclusive: "ab" passes, "a" or an 11-character name
            // fails.
            if (2 > _nickName.Length || 10 < _nickName.Length)
            {
                return false;
            }

            // Turning underscores into periods does not change the outcome, since the pattern
            // accepts both.
            _nickName = _nickName.Replace("_", ".");

            // Any character outside ASCII digits and letters, Hangul jamo and syllables, period or
            // underscore rejects the name, so "kim_1" passes and "kim!" fails.
            if (Regex.Matches(_nickName, @"[^0-9a-zA-Zㄱ-ㅎㅏ-ㅣ가-힣\._]").Count > 0)
            {
                return false;
            }
            return true;
        }
        private void NickName_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            try
            {

                // Cuts typed values to 10 characters, the same upper bound CheckAllowNickName
                // enforces.
                if (e.Value.Length > 10)
                {
                    txtlNickName.Text = e.Value.Substring(0, 10);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when nothing is typed.
        /// </summary>
        public string GetInputNickName()
        {
            string name = string.Empty;

            if (string.IsNullOrEmpty(txtlNickName.Text) == false)
            {
                name = txtlNickName.Text.ToString();
            }

            return name;
        }

        /// <summary>
        /// Returns an empty string, never null, when the editor is empty.
        /// </summary>
        public string GetInputPromise()
        {
            var promise = string.Empty;
            if (string.IsNullOrEmpty(editlResolution.Text) == false)
            {
                promise = editlResolution.Text.ToString();
            }
            return promise;
        }

        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (null != e.NewTextValue)
                {
                    // Cuts the text to 10 characters before it is copied, so the model never holds
                    // a longer nickname from this path.
                    if (e.NewTextValue.Length > 10)
                    {
                        txtlNickName.Text = e.NewTextValue.Substring(0, 10);
                    }
                }
                // Each nickname change is written into the view model's shared model and sent
                // straight to the caller, along with the current job and promise.
                entryChallengeView3ViewModel.challengeUserInfoModel.NickName = txtlNickName.Text;
                // Throws and is logged if it runs before the info response has created
                // challengeUserInfoModel.
                EvtUpdateChallengeUserInfo(sender, entryChallengeView3ViewModel.challengeUserInfoModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

        }

        private void EntryChallengeView3ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ChallengeJobList"))
            {

            }
        }
        private void imgProfile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {
            }

        }

        public void SetEditPhoto(ImageSource imageSource)
        {
            try
            {
                imgProfile.Source = imageSource;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private void EditPhoto_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                EvtEditPhoto(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Handles a tap on a job row whose sender is a StackLayout bound to a ClsRadioOption.
        /// </summary>
        private void BtnJob_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var stacklayout = (StackLayout)sender; //sender -> StackLayout
                if (null == stacklayout)
                {
                    return;
                }

                var _Radio = (ClsRadioOption)stacklayout.BindingContext;
                if (null == _Radio)
                {
                    return;
                }

                // Matches by Title, so every option sharing the tapped title is marked selected
                // and all others are cleared.
                foreach (var item in entryChallengeView3ViewModel.ChallengeJobListView)
                {
                    if (item.Title == _Radio.Title) 
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }

                // A full refresh is needed because IsSelected changes on the options alone are not
                // announced by the view model here.
                entryChallengeView3ViewModel.OnPropertyChanged("");
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }


        /// <summary>
        /// Scrolls the form back to its top with animation; it runs as async void, so callers
        /// cannot await it.
        /// </summary>
        public async void MoveScrollTop()
        {
            await pnlScrollView.ScrollToAsync(0, 0, true);
        }

        private void editlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Passes the job code and job name that are set, so only the resolution changes.
                var userInfo = entryChallengeView3ViewModel.challengeUserInfoModel;
                // Keeps the job fields from the shared model and replaces only the promise, then
                // the view model notifies the caller.
                entryChallengeView3ViewModel.UpdateChallengeUserInfo(userInfo.JobCode, userInfo.JobName, editlResolution.Text);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

        }
        private void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Tapping the placeholder label shows the editor instead and runs a focus, unfocus, focus
        /// sequence through nested main-thread calls.
        /// </summary>
        private void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;
                // 포커스 포커스 해제 -> 한턴 씩 넘겨서 포커스 잡히게
                Device.BeginInvokeOnMainThread(() =>
                {
                    editlResolution.Focus();

                    Device.BeginInvokeOnMainThread(() => {
                        editlResolution.Unfocus();

                        // Returning false stops the timer, so this last show-and-focus step runs
                        // only once, 10 ms after the unfocus.
                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () => {

                            txtlResolution.IsVisible = false;
                            editlResolution.IsVisible = true;
                            editlResolution.Focus();
                            return false;
                        });
                    });
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        private void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // On leaving the editor, the editor stays visible if it has text; an empty editor
                // swaps back to the placeholder label.
                if (editlResolution.Text.Length > 0)
                {
                    txtlResolution.IsVisible = false;
                    editlResolution.IsVisible = true;
                }
                else
                {

                    txtlResolution.IsVisible = true;
                    editlResolution.IsVisible = false;                    
                }

                // The unfocus event is raised to listeners only on Android; other platforms get
                // only the visibility swap above.
                if (Device.RuntimePlatform == Device.Android)
                {

                    EvteditlResolution_Unfocused(sender, e);
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

        }

        private void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Like the unfocus handler, this raises the focus event only on Android.
                if (Device.RuntimePlatform == Device.Android)
                {
                    EvteditlResolution_Focused(sender, e);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        /// <summary>
        /// Runs the guarded Dispose(true), so repeated calls do nothing after the first.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
