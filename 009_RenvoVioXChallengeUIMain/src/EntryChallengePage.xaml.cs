/*
 * Runs a modal, three-step flow for joining a challenge: an agreement step, a goal step, and a
 * nickname, promise and photo step. It then registers the user with the server. Each step view is
 * built on its first visit and kept, and the page shows one of three content grids at a time.
 * m_nCurViewIndex records which step is showing. Every Next press first asks the server whether
 * the challenge can still be applied to, and only a success runs the step logic. On the last step
 * the chain is: nickname check, optional photo upload, optional survey page, a confirm dialog,
 * then the join request. The overlay spinner is switched on at the start of each chain and off at
 * every end of it. The step views report back through callbacks that replace the goal and
 * user-info models, and a successful join raises evtChallengeStart.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Challenge.UI.Base;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class EntryChallengePage : ContentPage, IDisposable
    {
        /// <summary>
        /// These public model fields are assigned by the caller, not the constructor. inItData and
        /// the step views read them once the 500 ms start-up timer fires. challengeUserInfoModel
        /// may later be replaced by EvtUpdateChallengeUserInfo, and challengeGoalModel by
        /// EvtUpdateChallengeGoal.
        /// </summary>
        public ChallengeInfoModel challengeInfoModel;
        public ChallengeGoalModel challengeGoalModel;
        public ChallengeUserInfoModel challengeUserInfoModel;
        /// <summary>
        /// This field is filled only by the survey page's history event. When it is non-null,
        /// JoinChallenge adds it to the request body under the key "SurveyHistory".
        /// </summary>
        GuideSurveyDataModel[] SurveyHistorys = null;

        /// <summary>
        /// These endpoint names go to Network.HttpRequestAPI, together with the "challenge_v3"
        /// argument and a 10000 timeout value, as every request in this page does.
        /// </summary>
        private const string URL_CHECK_APPLY_CHALLENGE = "CheckApplyChallenge";
        private const string URL_JOIN_CHALLENGE = "JoinChallenge";
        private const string URL_CHECK_USER_NICKNAME = "GetChallengeUserNickNameCheck";
        private const string URL_SET_PROFILE_PHOTO = "SetProfilePhoto";

        /// <summary>
        /// Each survey page is created anew by showSurveyPage, and this field holds the latest one.
        /// </summary>
        PreServeyPage m_PreQuestionnairePage = null;
        /// <summary>
        /// The step views are created lazily by setStep1, setStep2 and setStep3. They are reused on
        /// later visits and dropped only in Dispose.
        /// </summary>
        EntryChallengeView1 m_entryChallengeView1 = null;
        EntryChallengeView2 m_entryChallengeView2 = null;
        EntryChallengeView3_New m_entryChallengeView3 = null;
        /// <summary>
        /// This holds an EntryType value cast to int. The Prev and Next switches branch on it, and
        /// each setStepN assigns it at the end.
        /// </summary>
        int m_nCurViewIndex = 0;

        /// <summary>
        /// This buffer holds the raw bytes read from the taken or picked photo. Choosing the
        /// default image resets it to null, which makes CheckUserNickName skip the photo upload.
        /// </summary>
        byte[] m_byteProfileImage = null;
        /// <summary>
        /// The photo handler sets this once the photo action sheet has been handled without an
        /// early return. A photo is uploaded only when this flag is set and the byte buffer is
        /// non-null.
        /// </summary>
        bool m_bChangedProfileImage = false;

        /// <summary>
        /// This is true only when the page is constructed with start index 1. It changes the close
        /// prompt text and makes Prev on step 2 close the page instead of going to step 1. It also
        /// makes inItData copy the ChallengeID into the goal model.
        /// </summary>
        bool m_bIsPayment = false;

        /// <summary>
        /// Shows an alert with two buttons when two or more names are given; names past the second
        /// are ignored. With one name it shows a single-button alert, and with none it shows
        /// nothing. The alert is not awaited, so callers continue at once.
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
        /// A close event subscribers can attach to; OnEvtClose raises it when there are listeners.
        /// </summary>
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }

        /// <summary>
        /// evtChallengeStart fires with the challenge info after a successful join, once the page
        /// has been popped. evtCompleteEntryChallenge is raised only through
        /// OnEvtCompleteEntryChallenge.
        /// </summary>
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        public event EventHandler evtCompleteEntryChallenge;
        protected virtual void OnEvtCompleteEntryChallenge(EventArgs e)
        {
            evtCompleteEntryChallenge?.Invoke(this, e);
        }

        // 초기화
        public EntryChallengePage(int nStartIndex = 0)
        {
            // Example: new EntryChallengePage(1) sets the index to 1 and turns on payment mode, so
            // inItData opens step 2 directly. Any other value starts in normal mode, and inItData
            // opens step 1.
            m_nCurViewIndex = nStartIndex;

            if (nStartIndex == 1)
            {
                // 바로 결제해야되니까 결제진행하는 스타일시트만
                m_bIsPayment = true;
            }

            InitializeComponent();
            // This is a one-shot timer, because the callback returns false. The data setup
            // therefore runs once, 500 ms after construction, on the UI thread. By then the public
            // model fields must have been set.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                inItData();
                return false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // After the page disappears, a single full garbage collection is scheduled one second
            // later.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }

        /// <summary>
        /// Prepares the models and opens the starting step. Step 2 is opened only for index 1;
        /// every other index falls back to step 1.
        /// </summary>
        private void inItData()
        {
            if (m_bIsPayment)
            {
                // 바로 결제해야되는 상황이니까 넘겨준데이터중 챌린지id 만 세팅해서 결제 진행해야 된다.
                // 무조건 첫챌린지가 아닌화면에서 싸인을 한거니까 json데이터들은 없음

                if (challengeGoalModel != null)
                {
                    // In payment mode a supplied goal model gets the challenge's ID copied in, so
                    // the goal is tied to this challenge before step 2 reads it.
                    challengeGoalModel.ChallengeID = challengeInfoModel.ChallengeID;
                }
            }

            if (m_nCurViewIndex == 1)
            {
                setStep2();
            }
            else
            {
                setStep1();
            }
        }


        #region 버튼
        /// <summary>
        /// Asks for confirmation before closing; payment mode and normal mode show different
        /// messages. Only the first button (a true result) pops the page. The second button leaves
        /// the flow where it was.
        /// </summary>
        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            string title = AppResources.challenge_main_entrychallengepage_52;

            if (m_bIsPayment == false)
            {
                // 바로 결제하는상황 아님
                title = AppResources.challenge_main_entrychallengepage_43;
            }

            // 입력을 중단하시겠습니까? 
            if (await DisplayAlert(AppResources.challenge_main_entrychallengepage_49, title, AppResources.common_string_10, AppResources.common_string_2) == false) return;

            await Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Shows or hides the overlay that covers the page while requests run. The null check lets
        /// callers invoke it without knowing whether the overlay exists.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            if (overlay != null)
            {
                overlay.IsVisible = bStatus;
            }
        }

        /// <summary>
        /// This callback is handed to EntryChallengeView2 so that view can switch the page's
        /// overlay on and off.
        /// </summary>
        private void EvtIsLoading(object sender, bool e)
        {
            SetIsLoading(e);
        }

        /// <summary>
        /// Prev does nothing on step 1. On step 2 it closes the page in payment mode and otherwise
        /// returns to step 1. On step 3 it returns to step 2. Each move needs the current step's
        /// view to exist, and the modal pop is not awaited.
        /// </summary>
        private void Prev_Clicked(object sender, EventArgs e)
        {
            switch (m_nCurViewIndex)
            {
                case (int)EntryType.Step1:

                    break;

                case (int)EntryType.Step2:

                    if (m_entryChallengeView2 != null)
                    {
                        if (m_bIsPayment == true)
                        {
                            // 결제시작인 경우에 이전으로 가면 바로 팝업닫는다.
                            Navigation.PopModalAsync(false);
                        }
                        else
                        {
                            setStep1();
                        }
                    }

                    break;

                case (int)EntryType.Step3:

                    if (m_entryChallengeView3 != null)
                    {
                        setStep2();
                    }

                    break;
            }
        }

        /// <summary>
        /// The step change does not happen here. The overlay goes on, the apply check is posted,
        /// and only a successful response reaches NextClickActionAsync. So every Next press makes
        /// one server round trip before any validation.
        /// </summary>
        private void Next_Clicked(object sender, EventArgs e)
        {
            SetIsLoading(true);

            CheckChallengeApplyPossible();
        }

        /// <summary>
        /// This runs after the apply check succeeds. Step 1 advances only when every item in view 1
        /// is checked, and step 2 always advances. Step 3 validates the nickname and starts the
        /// save chain. Each rejection clears the overlay itself, because the server chain that
        /// turned it on ends here.
        /// </summary>
        private async Task NextClickActionAsync()
        {
            switch (m_nCurViewIndex)
            {
                case (int)EntryType.Step1:

                    if (m_entryChallengeView1 != null)
                    {
                        if (m_entryChallengeView1.getAllChecked() == true)
                        {
                            setStep2();
                        }
                        else
                        {
                            SetIsLoading(false);
                            EvtMessageBox(AppResources.challenge_main_entrychallengepage_38, AppResources.challenge_main_entrychallengepage_39, AppResources.common_string_1);
                        }
                    }

                    break;

                case (int)EntryType.Step2:

                    if (m_entryChallengeView2 != null)
                    {
                        setStep3();
                    }

                    break;

                case (int)EntryType.Step3:

                    if (m_entryChallengeView3 != null)
                    {
                        // Two checks run in order: first the nickname's format, then whether it is
                        // allowed. Each failure shows its own message, and both end with the
                        // overlay cleared.
                        if (m_entryChallengeView3.CheckValidationNickName())
                        {
                            if (m_entryChallengeView3.CheckAllowNickName())
                            {
                                string strNickName = m_entryChallengeView3.GetInputNickName();
                                string strPromise = m_entryChallengeView3.GetInputPromise();

                                // The entered values are written into the current user-info model.
                                // ProfileSave and later JoinChallenge send that model.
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

                    break;
            }
        }
        #endregion

        #region 딜리게이트
        /// <summary>
        /// Builds a form body with the model's CUID, the nickname, the server language, the
        /// country, and app and device details, and hands it to CheckUserNickName. The server call
        /// itself is not awaited here.
        /// </summary>
        public void ProfileSave()
        {
            HttpContent httpContent = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string,string>("CUID", challengeUserInfoModel.CUID),           // CUID 밸류에 값을 담으면 OwnerUserNickName 는 헤더에 CUID를 보낸다. 
                new KeyValuePair<string,string>("NickName", challengeUserInfoModel.NickName),
                new KeyValuePair<string,string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string,string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string,string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string,string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string,string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string,string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)});

            CheckUserNickName(httpContent);
        }

        /// <summary>
        /// This is async void, so the caller returns immediately and every follow-up happens
        /// inside. On success the flow continues in one of three ways: a photo upload if a new
        /// image exists, the survey page if the challenge requires one, or a confirm dialog. On
        /// failure the overlay is cleared and a duplicate-nickname message or the server's message
        /// is shown.
        /// </summary>
        public async void CheckUserNickName(HttpContent httpContent)
        {
            Network network = new Network();

            string sUrl = URL_CHECK_USER_NICKNAME;

            // Request
            ResponseCode responseCode = await network.HttpRequestAPI(sUrl, httpContent, "challenge_v3", 10000);

            // RequestSetProfilePhoto continues to the survey or join step after its own response,
            // so this path waits for the upload result before joining.
            if (responseCode.IsSuccess == true)
            {
                // 사진등록한게 있으면 사진 업로드 하기
                if (m_byteProfileImage != null && m_bChangedProfileImage == true)
                {
                    // 사진 있음
                    RequestSetProfilePhoto();
                }
                else
                {
                    // 사진 없음

                    // 하려는 챌린지가 설문조사 받은 챌린지인지 체크
                    if (challengeInfoModel.IsDoApplySurvey == true)
                    {

                        // 설문조사 챌린지 진입시 나오가도 되는지 팝업하고 진입
                        showSurveyPage();
                    }
                    else
                    {
                        // The first button returns true and starts the join request. Any other
                        // answer just clears the overlay and leaves the user on step 3.
                        bool btnOk = await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.challenge_main_entrychallengepage_29, AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30);

                        if (btnOk == true)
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

                // The server's error text "ExistsNickName" is the only error mapped to a localized
                // message; every other error text is shown as sent.
                if (responseCode.ErrorMsg == "ExistsNickName")
                {
                    // 닉네임 중복
                    await DisplayAlert(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_26, AppResources.common_string_1);
                }
                else
                {
                    // 실패
                    await DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
        }

        /// <summary>
        /// Creates view 1 on the first visit and wires its close request to close the whole page.
        /// It then shows only the first grid and clears the overlay itself, since view 1 gets no
        /// loading callback.
        /// </summary>
        private void setStep1()
        {
            SetIsLoading(true);

            lblHeaderTitle.Text = AppResources.challenge_main_entrychallengepage_1;

            // The null check keeps handlers from being attached twice when the user comes back to
            // step 1.
            if (m_entryChallengeView1 == null)
            {
                m_entryChallengeView1 = new EntryChallengeView1(challengeInfoModel);
                m_entryChallengeView1.evtClose += View_EvtClose;
                this.gridContent1.Children.Add(m_entryChallengeView1);
            }

            gridContent1.IsVisible = true;
            gridContent2.IsVisible = false;
            gridContent3.IsVisible = false;

            btnNext.IsEnabled = true;
            btnNextImage.IsEnabled = true;

            // On step 1, Next spans columns 0 and 1. Steps 2 and 3 put it back into column 1 only.
            Grid.SetColumn(btnNext, 0);
            Grid.SetColumnSpan(btnNext, 2);

            m_nCurViewIndex = (int)EntryType.Step1;

            SetIsLoading(false);
        }

        /// <summary>
        /// The overlay goes on here. If view 2 is newly created, the overlay is not cleared here;
        /// the new view receives EvtIsLoading, the callback that can clear it. When the view
        /// already exists, the overlay is cleared at once.
        /// </summary>
        private void setStep2()
        {
            SetIsLoading(true);

            lblHeaderTitle.Text = AppResources.challenge_main_entrychallengepage_7;

            if (m_entryChallengeView2 == null)
            {
                m_entryChallengeView2 = new EntryChallengeView2(this, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeGoal, EvtIsLoading);
                this.gridContent2.Children.Add(m_entryChallengeView2);
            }
            else
            {
                SetIsLoading(false);
            }

            // Each visit scrolls view 2 back to the top, so returning from step 3 does not keep
            // the old scroll position.
            m_entryChallengeView2.MoveScrollTop();

            gridContent1.IsVisible = false;
            gridContent2.IsVisible = true;
            gridContent3.IsVisible = false;

            btnNext.IsEnabled = true;
            btnNextImage.IsEnabled = true;

            Grid.SetColumn(btnNext, 1);
            Grid.SetColumnSpan(btnNext, 1);

            m_nCurViewIndex = (int)EntryType.Step2;
        }

        /// <summary>
        /// This follows the same pattern as setStep2. For a newly created view 3, the overlay is
        /// cleared when the view reports through EvtUpdateChallengeUserInfo. Next is enabled only
        /// when both the nickname and the promise are non-empty.
        /// </summary>
        private void setStep3()
        {
            SetIsLoading(true);

            lblHeaderTitle.Text = AppResources.challenge_main_entrychallengepage_8;

            if (m_entryChallengeView3 == null)
            {
                m_entryChallengeView3 = new EntryChallengeView3_New(this, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeUserInfo);
                m_entryChallengeView3.EvtEditPhoto += M_EntryChallengeView3_EvtEditPhoto;
                m_entryChallengeView3.EvteditlResolution_Focused += M_EntryChallengeView3_EvteditlResolution_Focused;
                m_entryChallengeView3.EvteditlResolution_Unfocused += M_EntryChallengeView3_EvteditlResolution_Unfocused;
                this.gridContent3.Children.Add(m_entryChallengeView3);
            }
            else
            {
                SetIsLoading(false);
            }

            m_entryChallengeView3.MoveScrollTop();

            gridContent1.IsVisible = false;
            gridContent2.IsVisible = false;
            gridContent3.IsVisible = true;

            // Example: a nickname of "abc" with an empty promise disables both Next controls. Once
            // both fields have text, they are enabled again.
            if (challengeUserInfoModel != null && string.IsNullOrEmpty(challengeUserInfoModel.NickName) == false
                && challengeUserInfoModel.NickName.Length>0
                && string.IsNullOrEmpty(challengeUserInfoModel.Promise) == false
                && challengeUserInfoModel.Promise.Length>0)
            {
                btnNext.IsEnabled = true;
                btnNextImage.IsEnabled = true;
            }
            else
            {
                btnNext.IsEnabled = false;
                btnNextImage.IsEnabled = false;
            }

            Grid.SetColumn(btnNext, 1);
            Grid.SetColumnSpan(btnNext, 1);

            m_nCurViewIndex = (int)EntryType.Step3;
        }

        /// <summary>
        /// The bottom button row returns once the view's resolution editor loses focus.
        /// </summary>
        private void M_EntryChallengeView3_EvteditlResolution_Unfocused(object sender, EventArgs e)
        {
            // 내려갔다.
            gridBottomButton.IsVisible = true;
        }

        /// <summary>
        /// The bottom button row is hidden while the view's resolution editor has focus.
        /// </summary>
        private void M_EntryChallengeView3_EvteditlResolution_Focused(object sender, EventArgs e)
        {
            // 올라왔다.
            gridBottomButton.IsVisible = false;
        }

        /// <summary>
        /// This replaces the page's goal model with the instance supplied by view 2. JoinChallenge
        /// later serializes whatever this field holds.
        /// </summary>
        private void EvtUpdateChallengeGoal(object sender, ChallengeGoalModel e)
        {
            challengeGoalModel = e;
        }

        /// <summary>
        /// Applies the same enable rule as setStep3, but only while step 3 is showing. The model is
        /// stored and the overlay cleared on every call, whatever the step.
        /// </summary>
        private void EvtUpdateChallengeUserInfo(object sender, ChallengeUserInfoModel e)
        {
            if (m_nCurViewIndex == (int)EntryType.Step3)
            {
                if (string.IsNullOrEmpty(e.NickName) == false
                && e.NickName.Length > 0
                && string.IsNullOrEmpty(e.Promise) == false
                && e.Promise.Length > 0)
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
            SetIsLoading(false);
        }

        /// <summary>
        /// Handles view 1's close request. The pop is not awaited, so the full collection runs
        /// while the navigation is still in progress.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Sends the global CUID from ClsInterfaceSettings, not the model's CUID that ProfileSave
        /// uses. The global value is the one JoinChallenge updates after a successful join.
        /// </summary>
        public void CheckChallengeApplyPossible()
        {
            // Param
            HttpContent httpContent = new FormUrlEncodedContent(new[] {
                            new KeyValuePair<string,string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                            new KeyValuePair<string,string>("ChallengeID", challengeInfoModel.ChallengeID),
                            new KeyValuePair<string,string>("LanguageCode", Settings.GeneralServerLanguage),
                            new KeyValuePair<string,string>("CountryCode", Settings.GeneralSettingsCountryCode),
                            new KeyValuePair<string,string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                            new KeyValuePair<string,string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                            new KeyValuePair<string,string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                            new KeyValuePair<string,string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)});

            CheckApplyChallenge(httpContent);
        }

        /// <summary>
        /// On success the current step's Next logic runs. A "Timeout" error shows an alert and then
        /// closes the page. Any other error shows the server's message and keeps the user on the
        /// same step.
        /// </summary>
        public async void CheckApplyChallenge(HttpContent httpContent)
        {
            Network network = new Network();

            string sUrl = URL_CHECK_APPLY_CHALLENGE;

            // Request
            ResponseCode responseCode = await network.HttpRequestAPI(sUrl, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess == true)
            {
                await NextClickActionAsync();
            }
            else
            {
                // 실패

                SetIsLoading(false);

                if ("Timeout".Equals(responseCode.ErrorMsg))
                {
                    // 타임아웃 
                    await DisplayAlert(AppResources.challenge_main_entrychallengepage_50, AppResources.challenge_main_entrychallengepage_51, AppResources.common_string_1);
                    await Navigation.PopModalAsync(false);
                }
                else
                {
                    // 기타에러
                    await DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
        }


        /// <summary>
        /// Without a UID the method only clears the overlay and returns, with no message. Otherwise
        /// it stamps the challenge ID into the goal and the UID into the user info before
        /// serializing both.
        /// </summary>
        public void JoinChallenge()
        {
            if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().UID) == true)
            {
                SetIsLoading(false);
                return;
            }

            challengeGoalModel.ChallengeID = challengeInfoModel.ChallengeID;
            challengeUserInfoModel.UID = ClsInterfaceSettings.getInstance().UID;

            // ++ 1월11일 1.2.9버젼 작업
            if (SurveyHistorys != null)
            {
                // The body is assembled by hand around the serialized objects, giving
                // {"ChallengeUserInfo":{...},"ChallengeGoal":{...},"SurveyHistory":[...]}. It is
                // sent as UTF-8 with the media type "Application/json".
                HttpContent httpContent = new StringContent("{\"ChallengeUserInfo\":" + Newtonsoft.Json.JsonConvert.SerializeObject(this.challengeUserInfoModel) + ",\"ChallengeGoal\":" + Newtonsoft.Json.JsonConvert.SerializeObject(this.challengeGoalModel) + ",\"SurveyHistory\":" + Newtonsoft.Json.JsonConvert.SerializeObject(SurveyHistorys) + "}", System.Text.Encoding.UTF8, "Application/json");
                JoinChallenge(httpContent);
            }
            else
            {
                // With no survey answers stored, the body has only the two keys
                // {"ChallengeUserInfo":...,"ChallengeGoal":...}.
                HttpContent httpContent = new StringContent("{\"ChallengeUserInfo\":" + Newtonsoft.Json.JsonConvert.SerializeObject(this.challengeUserInfoModel) + ",\"ChallengeGoal\":" + Newtonsoft.Json.JsonConvert.SerializeObject(this.challengeGoalModel) + "}", System.Text.Encoding.UTF8, "Application/json");
                JoinChallenge(httpContent);
            }

        }

        /// <summary>
        /// The overlay is cleared as soon as the response arrives, before the result is checked.
        /// Errors are handled like the nickname check: a duplicate-nickname message for
        /// "ExistsNickName", and the raw server message otherwise.
        /// </summary>
        public async void JoinChallenge(HttpContent httpContent)
        {
            Network network = new Network();

            string sUrl = URL_JOIN_CHALLENGE;

            // Request
            ResponseCode responseCode = await network.HttpRequestAPI(sUrl, httpContent, "challenge_v3", 10000);

            SetIsLoading(false);

            if (responseCode.IsSuccess == true)
            {
                // The response data is read as the CUID string and stored globally, so later
                // requests such as CheckChallengeApplyPossible send it.
                string strCUID = (string)responseCode.Data;

                // ClsInterfaceSettings 에 CUID 값을 채워줘야 함.
                ClsInterfaceSettings.getInstance().CUID = strCUID;
                ClsInterfaceSettings.getInstance().IsChallengeUser = true;


                // 성공
                if (m_bIsPayment == false)
                {
                    // In both payment and normal mode, the page is popped first and then
                    // evtChallengeStart fires with the challenge info.
                    await Navigation.PopModalAsync(false);
                    evtChallengeStart?.Invoke(this, challengeInfoModel);
                }
                else
                {
                    await Navigation.PopModalAsync(false);
                    evtChallengeStart?.Invoke(this, challengeInfoModel);
                }
            }
            else
            {
                if ("ExistsNickName".Equals(responseCode.ErrorMsg))
                {
                    // 닉네임 중복
                    await DisplayAlert(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_26, AppResources.common_string_1);
                }
                else
                {
                    // 실패
                    await DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
        }
        #endregion

        #region 사진편집

        // 사진편집
        private void M_EntryChallengeView3_EvtEditPhoto(object sender, EventArgs e)
        {
            // View 3's photo button is routed to the same handler the page uses.
            EditPhoto_Clicked(sender, e);
        }

        /// <summary>
        /// Offers three choices plus cancel: the default image, taking a photo, or picking one from
        /// the album. Taking a photo needs both album and camera permission, while picking needs
        /// only album permission. A missing permission shows the settings prompt and returns
        /// without touching the stored image.
        /// </summary>
        private async void EditPhoto_Clicked(object sender, EventArgs e)
        {
            // 기본 이미지로 설정, 사진촬영 카메라 앤딩 , 사진선택 앨범
            var action = await DisplayActionSheet(AppResources.challenge_main_editprofile_9, AppResources.challenge_main_entrychallengepage_30, AppResources.challenge_main_editprofile_10, AppResources.challenge_main_editprofile_11, AppResources.challenge_main_editprofile_12);

            try
            {
                MediaFile file = null;

                if (action == AppResources.challenge_main_editprofile_10)
                {
                    ImageSource imageSource = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                    // The default image is shown and the buffer is cleared, so no upload happens
                    // for this choice.
                    m_entryChallengeView3.SetEditPhoto(imageSource);

                    m_byteProfileImage = null;
                }
                else if (action == AppResources.challenge_main_editprofile_11)  // 사진촬영
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }
                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    bool bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();


                    if (!bIsONAlbum || !bIsONCamera)
                    {
                        await ShowPermissionPopup(bIsONAlbum, bIsONCamera);
                        return;
                    }

                    try
                    {
                        // Any exception from the camera is shown in an alert, and the file stays
                        // null.
                        file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            Directory = "WelveTra",
                            SaveToAlbum = true,
                            CompressionQuality = 100,
                            CustomPhotoSize = 50,
                            PhotoSize = PhotoSize.Medium,
                            MaxWidthHeight = 100,
                            DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                        });
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("ERR", ex.ToString(), "OK");
                    }
                }
                else if (action == AppResources.challenge_main_editprofile_12)  // 사진선택
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        return;
                    }

                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    if (!bIsONAlbum)
                    {
                        await ShowPermissionPopup(bIsONAlbum, true);
                        return;
                    }

                    try
                    {
                        // Any exception from the picker is ignored, and the file stays null.
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                        {
                            PhotoSize = PhotoSize.Medium,
                        });
                    }
                    catch (Exception)
                    {

                    }
                }

                // 사진등록버튼 값 수정
                m_bChangedProfileImage = true;

                // This is reached for every choice that does not return early, including the
                // default image and a dismissed sheet. With no file nothing more changes, but the
                // changed flag stays set.
                if (file == null)
                    return;

                SetIsLoading(true);

                // The whole photo stream is read into a buffer sized to its length with a single
                // ReadAsync call, and the media file is disposed afterwards.
                var stream = file.GetStream();
                m_byteProfileImage = new byte[stream.Length];
                await stream.ReadAsync(m_byteProfileImage, 0, (int)stream.Length);
                file.Dispose();

                SetIsLoading(false);

                // The factory opens a new MemoryStream over the stored bytes each time the image
                // source is loaded.
                ImageSource item = ImageSource.FromStream(() => { return new MemoryStream(m_byteProfileImage); });

                m_entryChallengeView3.SetEditPhoto(item);
            }
            catch (Exception ex)
            {
                // Any failure while reading or displaying the photo only clears the overlay.
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Picks a permission label and puts it in place of "#PERMISSION_NAME#" in the title and
        /// the message. Example: album on and camera off uses common_string_17, album off and
        /// camera on uses common_string_16, and both off uses common_string_18. Confirming opens
        /// the app settings.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (bIsONAlbum == false || bIsONCamera == false)
            {
                // 앨범, 카메라 권한
                string strPermissionNames = "";

                if (bIsONAlbum == false)
                {
                    strPermissionNames = AppResources.common_string_16;
                }

                if (bIsONCamera == false)
                {
                    if (bIsONAlbum == false)
                    {
                        strPermissionNames = AppResources.common_string_18;
                    }
                    else
                    {
                        strPermissionNames = AppResources.common_string_17;
                    }
                }

                string strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strPermissionNames);
                string strMent = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strPermissionNames);
                bool btnOk = await DisplayAlert(strTitle, strMent, AppResources.common_string_13, AppResources.common_string_1);

                if (btnOk == true)
                {
                    // 세팅으로 이동
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
        }

        /// <summary>
        /// The photo is sent as a Base64 string, which is empty when no bytes exist. Its only
        /// caller already requires both the bytes and the changed flag, so the else branch just
        /// clears the overlay.
        /// </summary>
        private void RequestSetProfilePhoto()
        {
            // 원본 쏴주거나 압축해서 쏴주거나 지정된 사이즈로 조절해서 쏴주거나 상관없이 쏴주기만하면 알아서 하기때문에
            string strProfilePhoto = string.Empty;

            if (m_byteProfileImage != null)
            {
                strProfilePhoto = System.Convert.ToBase64String(m_byteProfileImage);
            }

            if (m_bChangedProfileImage == true)
            {
                // Param
                HttpContent httpContent = new AppFormUrlEncodedContent(new[] {
                    new KeyValuePair<string,string>("CUID", challengeUserInfoModel.CUID),         // CUID로 오너 시험자 확인함.
                    new KeyValuePair<string,string>("FileBase64", strProfilePhoto),
                    new KeyValuePair<string,string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string,string>("CountryCode", Settings.GeneralSettingsCountryCode)
                });

                SetProfilePhoto(httpContent);
            }
            else
            {
                SetIsLoading(false);
            }
        }


        // 사진등록 api 별도로 있음 호 출해서 saveprofile 나누기      
        private async Task<int> SetProfilePhoto(HttpContent httpContent)
        {
            // IsBusy is reset inside the UI-thread callbacks below. The method always returns 0,
            // and its caller does not await it.
            IsBusy = true;

            Network network = new Network();

            string sUrl = URL_SET_PROFILE_PHOTO;

            // Request
            ResponseCode responseCode = await network.HttpRequestAPI(sUrl, httpContent, "challenge_v3", 10000);

            if (responseCode.IsSuccess == true)
            {
                // Dialogs and navigation run on the main thread. On success the flow goes on to
                // the survey page or the join confirmation, then raises a change notification with
                // an empty property name, which Xamarin.Forms treats as all properties changed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // 하려는 챌린지가 설문조사 받은 챌린지인지 체크
                    if (challengeInfoModel.IsDoApplySurvey == true)
                    {
                        // 설문조사 챌린지 진입시 나오가도 되는지 팝업하고 진입
                        showSurveyPage();
                    }
                    else
                    {
                        bool btnOk = await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.challenge_main_entrychallengepage_29, AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30);

                        if (btnOk == true)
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
                // A failed upload leads to the same survey or join steps as a success, so joining
                // does not depend on the photo being saved. This branch only skips the change
                // notification.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // 하려는 챌린지가 설문조사 받은 챌린지인지 체크
                    if (challengeInfoModel.IsDoApplySurvey == true)
                    {
                        // 설문조사 챌린지 진입시 나오가도 되는지 팝업하고 진입
                        showSurveyPage();
                    }
                    else
                    {
                        bool btnOk = await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.challenge_main_entrychallengepage_29, AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30);

                        if (btnOk == true)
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
        #endregion
        #region 이건 언제 사용했니 판단 불능
        private void RequestEditProfilePageViewModelSave()
        {
        }
        #endregion

        // 설문조사 페이지 시작
        private void showSurveyPage()
        {
            // A new survey page is built on every call, and the previous reference is dropped
            // first. Its three events drive the rest of the flow: history or completion leads to
            // the join confirmation, and close aborts.
            if (m_PreQuestionnairePage != null)
            {
                m_PreQuestionnairePage = null;
            }


            m_PreQuestionnairePage = new PreServeyPage(true, challengeGoalModel);
            m_PreQuestionnairePage.evtClose += M_PreQuestionnairePage_EvtClose;
            m_PreQuestionnairePage.evtSetSurveyHistory += M_PreQuestionnairePage_EvtSetSurveyHistory;
            m_PreQuestionnairePage.evtComplete += M_PreQuestionnairePage_EvtComplete;

            // Not awaited. The flow continues through the page's evtComplete or evtClose
            // handlers.
            Navigation.PushModalAsync(m_PreQuestionnairePage, false);
        }
        /// <summary>
        /// When confirmed, JoinChallenge posts the join without waiting and the top modal page is
        /// popped right away. JoinChallenge(HttpContent) pops again when its response succeeds.
        /// Declining only clears the overlay.
        /// </summary>
        private async Task GoJoinChallenge()
        {

            // 액션
            bool btnOk = await DisplayAlert(AppResources.challenge_main_entrychallengepage_28, AppResources.challenge_main_entrychallengepage_29, AppResources.challenge_main_mainview_4, AppResources.challenge_main_entrychallengepage_30);

            if (btnOk == true)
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
        /// Stores the survey answers so JoinChallenge adds them to the request body, then starts
        /// the confirmation without awaiting it.
        /// </summary>
        private void M_PreQuestionnairePage_EvtSetSurveyHistory(object sender, GuideSurveyDataModel[] e)
        {
            // 기존엔 설문 페이지에서 참여한 도전과제 JOB까지 성공해야 했으나
            // 1.2.9버젼에서 도전 참여하고 설문조사 데이터는 값 저장해 놓은뒤 welcome 딜리게이터 실행 후 정보전송하는틈에 JOB 진행하면됨
            this.SurveyHistorys = e;
            GoJoinChallenge();

        }

        /// <summary>
        /// Completion goes to the same confirmation, but stores no survey answers. SurveyHistorys
        /// keeps whatever value it already had.
        /// </summary>
        private void M_PreQuestionnairePage_EvtComplete(object sender, EventArgs e)
        {
            SetIsLoading(false);

            // 설문페이지 작마무리되면 job 이벤트 날림
            GoJoinChallenge();
        }

        /// <summary>
        /// Closing the survey page aborts the join: the page is popped, a full collection is
        /// forced, and the overlay is cleared.
        /// </summary>
        private void M_PreQuestionnairePage_EvtClose(object sender, EventArgs e)
        {

            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);

            SetIsLoading(false);
        }
        #region IDisposable Support
        /// <summary>
        /// This flag makes Dispose(bool) do its work only on the first call.
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Drops the references to the step views and models, clears and releases the resource
        /// dictionary, and passes gridMainView and overlay to CommonUtils.RemoveSubview. The
        /// disposing argument does not change what happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposedValue != true)
            {
                disposedValue = true;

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
                }

                resourceDictionary = null;
                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                challengeInfoModel = null;
                challengeGoalModel = null;
                challengeUserInfoModel = null;
            }
        }

        // 이 코드는 삭제 가능한 패턴을 올바르게 구현하기 위해 추가되었습니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 clean-up 코드를 입력합니다.
            Dispose(true);
        }
        #endregion

    }
}
