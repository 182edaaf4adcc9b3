/*
 * Runs a modal sign-up flow for an online challenge: a terms step in view 1, then a nickname,
 * promise and photo step in view 3, then a chain of server calls that ends in joining the
 * challenge. The caller supplies the three public models, which are first read by the deferred
 * initialisation. Next and Prev dispatch on m_nCurViewIndex. From step 3 the chain is ProfileSave,
 * then CheckUserNickName, then either the photo upload or the survey page or a confirmation
 * dialog, and finally JoinChallenge; each stage hides the loading overlay wherever it stops. A
 * successful join stores the returned CUID in the shared settings, pops the modal and raises
 * evtCompleteEntryChallenge.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class EntryOnlineChallengePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Endpoint names handed to Network.HttpRequestAPI together with a service name; the apply
        /// check, nickname check and photo upload use challenge_v3, while the join request uses a
        /// different service.
        /// </summary>
        private const string URL_CHECK_APPLY_CHALLENGE = "CheckApplyChallenge";
        private const string URL_JOIN_CHALLENGE = "JoinChallenge";
        private const string URL_CHECK_USER_NICKNAME = "GetChallengeUserNickNameCheck";
        private const string URL_SET_PROFILE_PHOTO = "SetProfilePhoto";

        /// <summary>
        /// challengeInfoModel supplies the ChallengeID and the IsDoApplySurvey flag that picks the
        /// survey path; challengeGoalModel is replaced wholesale in JoinChallenge;
        /// challengeUserInfoModel is filled by view 3's callback and by the step 3 Next handler.
        /// </summary>
        public ChallengeInfoModel challengeInfoModel;
        public ChallengeGoalModel challengeGoalModel;
        public ChallengeUserInfoModel challengeUserInfoModel;

        private GuideSurveyDataModel[] SurveyHistorys;

        /// <summary>
        /// Raised by CloseButton_Clicked only after the user confirms and the modal has been
        /// popped, with the close button as sender.
        /// </summary>
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }

        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        /// <summary>
        /// Raised with null arguments after a successful join, once the modal is already popped.
        /// </summary>
        public event EventHandler evtCompleteEntryChallenge;
        protected virtual void OnEvtCompleteEntryChallenge(EventArgs e)
        {
            evtCompleteEntryChallenge?.Invoke(this, e);
        }

        private PreServeyPage m_PreQuestionnairePage;

        private EntryChallengeView1 m_entryChallengeView1;
        private EntryChallengeView2 m_entryChallengeView2;
        private EntryOnlineChallengeView3 m_entryChallengeView3;

        /// <summary>
        /// The alert is not awaited, so the caller carries on at once. With two or more names the
        /// first is the accept button and the second the cancel button, and any further names are
        /// ignored. With one name it becomes the only button. With none, nothing is shown.
        /// </summary>
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            if (strButtonName.Length >= 2)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            }
            else if (strButtonName.Length == 1)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0]);
            }
        }

        /// <summary>
        /// After initialisation this holds 1 or 3, matching the visible step; setStep1 overwrites
        /// the constructor value.
        /// </summary>
        private int m_nCurViewIndex;
        /// <summary>
        /// Bytes of the chosen profile photo; null means the default image was picked or nothing
        /// was loaded. The upload runs only when these bytes exist and m_bChangedProfileImage is
        /// set.
        /// </summary>
        private byte[] m_byteProfileImage;
        private bool m_bChangedProfileImage;
        /// <summary>
        /// Set when the page starts with index 1. It switches the close confirmation text and makes
        /// inItData copy the ChallengeID into the goal model.
        /// </summary>
        private bool m_bIsPayment = false;
        /// <summary>
        /// nStartIndex 1 turns on payment mode; any other value is only stored, and the first
        /// visible step is always step 1.
        /// </summary>
        public EntryOnlineChallengePage(int nStartIndex = 0)
        {
            m_nCurViewIndex = nStartIndex;

            if (nStartIndex == 1)
                m_bIsPayment = true;

            InitializeComponent();

            // Initialisation waits one 500 ms tick so the caller can assign the public models
            // after the constructor returns; returning false makes the timer run only once.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                inItData();
                return false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // One second after the page disappears, a single full garbage collection is requested;
            // returning false stops the timer from repeating.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }
        /// <summary>
        /// In payment mode the goal takes the ChallengeID of the info model, so challengeInfoModel
        /// must be set whenever a goal model is. Both modes then show step 1.
        /// </summary>
        private void inItData()
        {
            if (m_bIsPayment)
            {
                if (challengeGoalModel != null)
                    challengeGoalModel.ChallengeID = challengeInfoModel.ChallengeID;
            }

            setStep1();
        }

        /// <summary>
        /// The confirmation text depends on payment mode; only on accept is the modal popped
        /// without animation and evtClose raised with the original sender and arguments.
        /// </summary>
        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            string ChallengeMsg;
            if (m_bIsPayment)
            {
                ChallengeMsg = AppResources.challenge_main_entrychallengepage_52;
            }
            else
            {
                ChallengeMsg = AppResources.challenge_main_entrychallengepage_43;
            }

            if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_49, ChallengeMsg, AppResources.common_string_10, AppResources.common_string_2))
            {
                await Navigation.PopModalAsync(false);
                evtClose(sender, e);
            }
        }

        public void SetIsLoading(bool bStatus)
        {
            overlay.IsVisible = bStatus;
        }

        private void EvtIsLoading(object sender, bool e)
        {
            SetIsLoading(e);
        }

        /// <summary>
        /// Only step 3 has a previous step, and it goes back to step 1; on step 1 the button does
        /// nothing.
        /// </summary>
        private void Prev_Clicked(object sender, EventArgs e)
        {
            switch (m_nCurViewIndex)
            {
                case 3:
                    {
                        if (m_entryChallengeView3 != null)
                        {
                            setStep1();
                        }

                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// The overlay goes up before dispatch, and NextClickActionAsync is not awaited; each
        /// branch that stops the flow hides the overlay itself.
        /// </summary>
        private void Next_Clicked(object sender, EventArgs e)
        {
            SetIsLoading(true);

            NextClickActionAsync();
        }

        /// <summary>
        /// Step 1 advances straight to step 3 once every item in view 1 is checked. Step 3 runs two
        /// separate nickname checks, each with its own message, before starting the server chain.
        /// </summary>
        private async Task NextClickActionAsync()
        {

            switch (m_nCurViewIndex)
            {
                case 1:
                    {
                        if (m_entryChallengeView1 != null)
                        {
                            bool bIsViewCheck = m_entryChallengeView1.getAllChecked();

                            if (bIsViewCheck)
                            {
                                setStep3();
                            }
                            else
                            {
                                SetIsLoading(false);
                                EvtMessageBox(AppResources.challenge_main_entrychallengepage_38, AppResources.challenge_main_entrychallengepage_39, AppResources.common_string_1);
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        if (m_entryChallengeView2 != null)
                        {
                            setStep3();
                        }
                    }
                    break;
                case 3:
                    {
                        if (m_entryChallengeView3 != null)
                        {
                            // CheckValidationNickName is tested first and CheckAllowNickName
                            // second, so an entry failing both shows only the first check's
                            // message.
                            if (m_entryChallengeView3.CheckValidationNickName())
                            {
                                if (m_entryChallengeView3.CheckAllowNickName())
                                {
                                    string strNickName = m_entryChallengeView3.GetInputNickName();
                                    string strPromise = m_entryChallengeView3.GetInputPromise();

                                    // Writes into the model that view 3 delivered through
                                    // EvtUpdateChallengeUserInfo, which swaps a null model for a
                                    // new empty one.
                                    challengeUserInfoModel.NickName = strNickName;
                                    challengeUserInfoModel.Promise = strPromise;
                                    ProfileSave();
                                }
                                else
                                {
                                    SetIsLoading(false);
                                    EvtMessageBox(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_27, AppResources.challenge_main_mainview_4);
                                }
                            }
                            else
                            {
                                SetIsLoading(false);
                                EvtMessageBox(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_41, AppResources.challenge_main_mainview_4);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a form-encoded body for the nickname check from the user model's CUID and the new
        /// nickname, plus locale and device fields from the shared settings.
        /// </summary>
        public void ProfileSave()
        {
            var postData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", challengeUserInfoModel.CUID),
                new KeyValuePair<string, string>("NickName", challengeUserInfoModel.NickName),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            };
            HttpContent httpContent = new FormUrlEncodedContent(postData);
            CheckUserNickName(httpContent);
        }

        /// <summary>
        /// The server decides whether the nickname is usable. On success the flow continues to the
        /// photo upload, the survey or the join confirmation; on failure the overlay is hidden and
        /// an error is shown.
        /// </summary>
        public async void CheckUserNickName(HttpContent httpContent)
        {
            var network = new Network();
            string URL = URL_CHECK_USER_NICKNAME;

            ResponseCode res = await network.HttpRequestAPI(URL, httpContent, "challenge_v3", 10000);

            if (res.IsSuccess)
            {
                // For example, choosing the default image sets the flag but clears the bytes, so
                // the upload is skipped and the flow goes straight to the survey or the
                // confirmation.
                if (m_byteProfileImage != null && m_bChangedProfileImage)
                {
                    RequestSetProfilePhoto();
                }
                else
                {
                    if (challengeInfoModel.IsDoApplySurvey)
                    {
                        showSurveyPage();
                    }
                    else
                    {
                        // On accept, JoinChallenge hides the overlay itself once it finishes; on
                        // decline the overlay is hidden here and the user stays on step 3.
                        if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.online_welvetra_challenge_16,
                                       AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30))
                        {
                            JoinChallenge();
                        }
                        else
                        {
                            SetIsLoading(false);
                        }
                    }
                }
            }
            else
            {
                SetIsLoading(false);

                // The server error text ExistsNickName gets a localised duplicate-nickname
                // message; any other error text is shown as it is.
                if (res.ErrorMsg == "ExistsNickName")
                {
                    await DisplayAlert(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_26, AppResources.common_string_1);
                }
                else
                {
                    await DisplayAlert("", res.ErrorMsg, AppResources.common_string_1);
                }
            }
        }

        /// <summary>
        /// View 1 is created once and reused on later visits, with its close event wired to
        /// View_EvtClose.
        /// </summary>
        private void setStep1()
        {
            SetIsLoading(true);

            lblHeaderTitle.Text = AppResources.challenge_main_entrychallengepage_1;
            if (m_entryChallengeView1 == null)
            {
                m_entryChallengeView1 = new EntryChallengeView1(challengeInfoModel);
                m_entryChallengeView1.evtClose += View_EvtClose;
                gridContent1.Children.Add(m_entryChallengeView1);
            }

            gridContent1.IsVisible = true;
            gridContent2.IsVisible = false;
            gridContent3.IsVisible = false;

            btnNext.IsEnabled = true;
            btnNextImage.IsEnabled = true;
            // Next fills both columns on step 1; setStep3 moves it into column 1 alone, leaving
            // column 0 free.
            Grid.SetColumn(btnNext, 0);
            Grid.SetColumnSpan(btnNext, 2);

            m_nCurViewIndex = 1;

            SetIsLoading(false);
        }

        /// <summary>
        /// View 3 is built once and reused. On first creation the overlay stays up here and is
        /// hidden only by EvtUpdateChallengeUserInfo, which is passed to the view as its callback.
        /// On later visits the overlay is hidden at once.
        /// </summary>
        private void setStep3()
        {
            SetIsLoading(true);

            lblHeaderTitle.Text = AppResources.challenge_main_entrychallengepage_8;

            if (m_entryChallengeView3 == null)
            {
                m_entryChallengeView3 = new EntryOnlineChallengeView3(this, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeUserInfo);
                m_entryChallengeView3.EvtEditPhoto += M_EntryChallengeView3_EvtEditPhoto;
                m_entryChallengeView3.EvteditlResolution_Focused += M_EntryChallengeView3_EvteditlResolution_Focused;
                m_entryChallengeView3.EvteditlResolution_Unfocused += M_EntryChallengeView3_EvteditlResolution_Unfocused;
                gridContent3.Children.Add(m_entryChallengeView3);
            }
            else
            {
                SetIsLoading(false);
            }
            m_entryChallengeView3.MoveScrollTop();

            gridContent1.IsVisible = false;
            gridContent2.IsVisible = false;
            gridContent3.IsVisible = true;

            // Next is enabled only when both nickname and promise are non-empty. For example,
            // nickname "abc" with an empty promise leaves Next disabled. A missing model disables
            // it as well, which is the same rule EvtUpdateChallengeUserInfo applies.
            if (challengeUserInfoModel != null)
            {
                if (challengeUserInfoModel.NickName != null && challengeUserInfoModel.NickName.Length > 0
                    && challengeUserInfoModel.Promise != null && challengeUserInfoModel.Promise.Length > 0)
                {
                    btnNext.IsEnabled = true;
                    btnNextImage.IsEnabled = true;
                }
                else
                {
                    btnNext.IsEnabled = false;
                    btnNextImage.IsEnabled = false;
                }

            }
            else
            {
                btnNext.IsEnabled = false;
                btnNextImage.IsEnabled = false;
            }


            Grid.SetColumn(btnNext, 1);
            Grid.SetColumnSpan(btnNext, 1);

            m_nCurViewIndex = 3;
        }

        /// <summary>
        /// The bottom button row comes back when the view's resolution editor loses focus; the
        /// Focused handler below hides it.
        /// </summary>
        private void M_EntryChallengeView3_EvteditlResolution_Unfocused(object sender, EventArgs e)
        {
            gridBottomButton.IsVisible = true;
        }

        private void M_EntryChallengeView3_EvteditlResolution_Focused(object sender, EventArgs e)
        {
            gridBottomButton.IsVisible = false;
        }

        private void EvtUpdateChallengeGoal(object sender, ChallengeGoalModel e)
        {
            challengeGoalModel = e;
        }

        /// <summary>
        /// View 3's callback. While step 3 is showing it re-applies the rule that enables Next when
        /// both fields are non-empty, then stores the model. A null model is replaced with an empty
        /// one, so later writes at step 3 have an object to work on. The overlay is hidden in every
        /// case.
        /// </summary>
        private void EvtUpdateChallengeUserInfo(object sender, ChallengeUserInfoModel e)
        {
            if (e != null)
            {
                if (m_nCurViewIndex == 3)
                {
                    if (e.NickName != null && e.NickName.Length > 0
                        && e.Promise != null && e.Promise.Length > 0)
                    {
                        btnNext.IsEnabled = true;
                        btnNextImage.IsEnabled = true;
                    }
                    else
                    {
                        btnNext.IsEnabled = false;
                        btnNextImage.IsEnabled = false;
                    }
                }


                challengeUserInfoModel = e;
            }
            else { challengeUserInfoModel = new ChallengeUserInfoModel(); }

            SetIsLoading(false);
        }

        /// <summary>
        /// Closing view 1 pops this modal without raising evtClose and requests a full collection.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        #region 온라인 챌린지
        /// <summary>
        /// 온라인 챌린지 신청 가능한지 확인.
        /// </summary>
        public void CheckChallengeApplyPossible()
        {
            // Uses the CUID from the shared settings, whereas ProfileSave takes it from the user
            // model.
            var postData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", challengeInfoModel.ChallengeID),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            };
            HttpContent httpContent = new FormUrlEncodedContent(postData);
            CheckApplyChallenge(httpContent);
        }

        /// <summary>
        /// 온라인 챌린지 신청 가능 확인 요청
        /// </summary>
        /// <param name="httpContent"></param>
        public async void CheckApplyChallenge(HttpContent httpContent)
        {
            var network = new Network();
            string URL = URL_CHECK_APPLY_CHALLENGE;

            ResponseCode res = await network.HttpRequestAPI(URL, httpContent, "challenge_v3", 10000);

            // On success the Next logic runs again for the current step. The error text Timeout
            // shows a message and pops the modal; any other error only shows its text.
            if (res.IsSuccess)
            {
                await NextClickActionAsync();
            }
            else
            {
                SetIsLoading(false);
                if ("Timeout".Equals(res.ErrorMsg))
                {
                    await DisplayAlert(AppResources.challenge_main_entrychallengepage_50, AppResources.challenge_main_entrychallengepage_51, AppResources.common_string_1);

                    await Navigation.PopModalAsync(false);
                }
                else
                {
                    await DisplayAlert("", res.ErrorMsg, AppResources.common_string_1);
                }
            }
        }

        /// <summary>
        /// 온라인 챌린지 참여하기 고고
        /// </summary>
        public void JoinChallenge()
        {
            // Without a UID in the shared settings, the join stops silently with only the overlay
            // hidden.
            if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().UID))
            {
                SetIsLoading(false);
                return;
            }

            // The goal sent to the server is a new model that carries only the ChallengeID from
            // the shared settings, so any goal passed in earlier is discarded. The UID is copied
            // onto the user model.
            challengeGoalModel = new ChallengeGoalModel();
            challengeGoalModel.ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
            challengeUserInfoModel.UID = ClsInterfaceSettings.getInstance().UID;

            string Info = JsonConvert.SerializeObject(challengeUserInfoModel);
            string Goal = JsonConvert.SerializeObject(challengeGoalModel);

            // The body is built by string concatenation into an object whose keys are
            // ChallengeUserInfo and ChallengeGoal, each holding one serialized model, for example
            // {"ChallengeUserInfo":{...},"ChallengeGoal":{"ChallengeID":...}}.
            HttpContent httpContent = new StringContent("{\"ChallengeUserInfo\":" + Info + ",\"ChallengeGoal\":" + Goal + "}", System.Text.UTF8Encoding.UTF8, "Application/json");
            JoinChallenge(httpContent);
        }

        /// <summary>
        /// 온라인 챌린지 참여하기 서버요청
        /// </summary>
        /// <param name="httpContent"></param>
        public async void JoinChallenge(HttpContent httpContent)
        {
            var network = new Network();
            string URL = URL_JOIN_CHALLENGE;

            // This request goes to the "OnlineWelveTraChallenge" service, while the other requests
            // use "challenge_v3".
            ResponseCode res = await network.HttpRequestAPI(URL, httpContent, "OnlineWelveTraChallenge", 10000);

            // The overlay is hidden before the result is examined, so every outcome below leaves
            // it off.
            SetIsLoading(false);

            if (res.IsSuccess)
            {
                // res.Data is cast to string as the new CUID and stored in the shared settings,
                // together with the challenge-user flag, before the modal closes.
                string strCUID = (string)res.Data;
                ClsInterfaceSettings.getInstance().CUID = strCUID;
                ClsInterfaceSettings.getInstance().IsChallengeUser = true;

                await Navigation.PopModalAsync(false);
                evtCompleteEntryChallenge?.Invoke(this, null);
            }
            else if ("ExistsNickName".Equals(res.ErrorMsg))
            {
                await DisplayAlert(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_26, AppResources.common_string_1);
            }
            else
            {
                await DisplayAlert("", res.ErrorMsg, AppResources.common_string_1);
            }
        }
        #endregion

        private void M_EntryChallengeView3_EvtEditPhoto(object sender, EventArgs e)
        {
            EditPhoto_Clicked(sender, e);
        }

        /// <summary>
        /// The action sheet offers cancel and three choices: default image, take photo or pick
        /// photo. Each choice either updates view 3's preview directly or loads a media file whose
        /// bytes become the new profile image.
        /// </summary>
        private async void EditPhoto_Clicked(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet(AppResources.challenge_main_editprofile_9, AppResources.challenge_main_entrychallengepage_30, AppResources.challenge_main_editprofile_10, AppResources.challenge_main_editprofile_11, AppResources.challenge_main_editprofile_12);

            try
            {
                MediaFile file = null;

                if (action == AppResources.challenge_main_editprofile_10)
                {
                    // The default image clears the stored bytes, so the later upload step is
                    // skipped.
                    ImageSource imgSource = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                    m_entryChallengeView3.SetEditPhoto(imgSource);
                    m_byteProfileImage = null;
                }
                else if (action == AppResources.challenge_main_editprofile_11) //Take Photo
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }

                    var IIMobilePermission = DependencyService.Get<IMobilePermission>();

                    // Both the album and camera permissions are required here, because the photo
                    // is also saved to the album.
                    bool isPermissionAlbum = IIMobilePermission.CheckPermissionAlbum();
                    bool isPermissionCamera = IIMobilePermission.CheckPermissionCamera();

                    if (!(isPermissionAlbum && isPermissionCamera))
                    {
                        await ShowPermissionPopup(isPermissionAlbum, isPermissionCamera);
                        return;
                    }

                    try
                    {
                        // Any exception thrown while taking the photo is shown in an alert, and
                        // file stays null.
                        file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "WelveTra", SaveToAlbum = true, CompressionQuality = 100, CustomPhotoSize = 50, PhotoSize = PhotoSize.Medium, MaxWidthHeight = 100, DefaultCamera = CameraDevice.Rear });
                    }
                    catch (Exception a)
                    {
                        await DisplayAlert("ERR", a.ToString(), "OK");
                    }
                }
                else if (action == AppResources.challenge_main_editprofile_12) //Select Photo
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        return;
                    }

                    var IIMobilePermission = DependencyService.Get<IMobilePermission>();

                    bool isPermission = IIMobilePermission.CheckPermissionAlbum();
                    if (!isPermission)
                    {
                        // Passing true for the camera makes the popup name only the album
                        // permission.
                        await ShowPermissionPopup(isPermission, true);
                        return;
                    }

                    try
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                        {
                            PhotoSize = PhotoSize.Medium,
                        });
                    }
                    catch (Exception)
                    {

                    }
                }
                // The flag is set for every choice that reaches this point, including cancel and a
                // dismissed picker; when no file was loaded the method returns right after.
                m_bChangedProfileImage = true;

                if (file == null)
                    return;

                SetIsLoading(true);

                // The whole stream is read into a new array sized to its length, and the media
                // file is disposed afterwards.
                var stream = file.GetStream();
                m_byteProfileImage = new byte[stream.Length];
                await stream.ReadAsync(m_byteProfileImage, 0, (int)stream.Length);
                file.Dispose();


                SetIsLoading(false);

                // The source builds a fresh MemoryStream over the stored bytes on each request, so
                // the image can be loaded more than once.
                ImageSource imgSource0 = ImageSource.FromStream(() => { return new System.IO.MemoryStream(m_byteProfileImage); });

                m_entryChallengeView3.SetEditPhoto(imgSource0);
            }
            catch (Exception)
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Picks the label of the missing permission: album off alone uses common_string_16, camera
        /// off alone uses common_string_17, and both off uses common_string_18. The label fills the
        /// #PERMISSION_NAME# placeholder in the title and message, and accepting the dialog opens
        /// the app settings.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                string OffPermission = "";

                if (!bIsONAlbum)
                {
                    OffPermission = AppResources.common_string_16;
                }

                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                        OffPermission = AppResources.common_string_18;
                    else
                        OffPermission = AppResources.common_string_17;
                }

                string strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", OffPermission);
                string strMent = AppResources.common_string_15.Replace("#PERMISSION_NAME#", OffPermission);

                var result = await DisplayAlert(strTitle, strMent, AppResources.common_string_13, AppResources.common_string_1);

                if (result)
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
            }
        }

        /// <summary>
        /// 프로필 사진 저장하기
        /// </summary>
        private void RequestSetProfilePhoto()
        {
            // Missing bytes produce an empty FileBase64 field. The request is sent only when the
            // changed flag is set; otherwise the overlay is hidden here.
            string strImageStringBase64 = string.Empty;
            if (m_byteProfileImage != null)
            {
                strImageStringBase64 = Convert.ToBase64String(m_byteProfileImage);
            }

            if (m_bChangedProfileImage)
            {
                var postData = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("CUID", challengeUserInfoModel.CUID),
                    new KeyValuePair<string, string>("FileBase64", strImageStringBase64),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode)

                };
                var httpContent = new AppFormUrlEncodedContent(postData);
                SetProfilePhoto(httpContent);
            }
            else
            {
                SetIsLoading(false);
            }
        }
        /// <summary>
        /// Whatever the upload result, the flow continues to the survey or the join confirmation on
        /// the main thread; only success also raises a property change with an empty name. IsBusy
        /// is reset in both branches, and the returned value is always 0.
        /// </summary>
        private async Task<int> SetProfilePhoto(HttpContent httpContent)
        {
            IsBusy = true;

            var network = new Network();
            string URL = URL_SET_PROFILE_PHOTO;

            var response = await network.HttpRequestAPI(URL, httpContent, "challenge_v3", 10000);


            if (response.IsSuccess)
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (challengeInfoModel.IsDoApplySurvey)
                    {
                        showSurveyPage();
                    }
                    else
                    {
                        if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.online_welvetra_challenge_16,
                                       AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30))
                        {
                            JoinChallenge();
                        }
                        else
                        {
                            SetIsLoading(false);
                        }
                    }

                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (challengeInfoModel.IsDoApplySurvey)
                    {
                        showSurveyPage();
                    }
                    else
                    {
                        if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.online_welvetra_challenge_16,
                                       AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30))
                        {
                            JoinChallenge();
                        }
                        else
                        {
                            SetIsLoading(false);
                        }
                    }

                    IsBusy = false;
                });
            }

            return 0;
        }



        private void RequestEditProfilePageViewModelSave()
        {

        }

        /// <summary>
        /// Every call creates a fresh survey page with the current goal model, wires its three
        /// events back to this page and pushes it as a modal without animation.
        /// </summary>
        private void showSurveyPage()
        {
            if (m_PreQuestionnairePage != null)
            {
                m_PreQuestionnairePage = null;
            }
            m_PreQuestionnairePage = new PreServeyPage(true, challengeGoalModel);
            m_PreQuestionnairePage.evtClose += M_PreQuestionnairePage_EvtClose;
            m_PreQuestionnairePage.evtSetSurveyHistory += M_PreQuestionnairePage_EvtSetSurveyHistory;
            m_PreQuestionnairePage.evtComplete += M_PreQuestionnairePage_EvtComplete;
            Navigation.PushModalAsync(m_PreQuestionnairePage, false);
        }
        /// <summary>
        /// On accept, starts the join and pops the top modal without awaiting either call, then
        /// requests a full collection; on decline, only the overlay is hidden.
        /// </summary>
        async Task GoJoinChallenge()
        {
            if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.online_welvetra_challenge_16,
                                          AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30))
            {
                JoinChallenge();
                Navigation.PopModalAsync(false);
                GC.Collect(GC.MaxGeneration);
            }
            else
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Stores the survey answers the survey page reports, then asks for the join confirmation.
        /// </summary>
        private void M_PreQuestionnairePage_EvtSetSurveyHistory(object sender, GuideSurveyDataModel[] e)
        {
            SurveyHistorys = e;
            GoJoinChallenge();
        }
        /// <summary>
        /// Hides the overlay, then asks for the join confirmation.
        /// </summary>
        private void M_PreQuestionnairePage_EvtComplete(object sender, EventArgs e)
        {
            SetIsLoading(false);
            GoJoinChallenge();
        }

        /// <summary>
        /// Leaving the survey pops the top modal and hides the overlay without joining.
        /// </summary>
        private void M_PreQuestionnairePage_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
            SetIsLoading(false);
        }
        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Runs the same way whichever value disposing has. It drops the view references, clears
        /// the resource dictionary, removes the main grid and the overlay through CommonUtils and
        /// nulls the models. disposedValue makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (m_entryChallengeView1 != null)
                {               
                    m_entryChallengeView1 = null;
                }

                if (m_entryChallengeView2 != null)
                {
                    m_entryChallengeView2 = null;
                }

                if (m_entryChallengeView3 != null)
                {
                    m_entryChallengeView3 = null;
                }

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                    resourceDictionary = null;
                }

                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);
                challengeInfoModel = null;
                challengeGoalModel = null;
                challengeUserInfoModel = null;
                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs the cleanup once through Dispose(true); this class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
