/*
 * Shows one user mission on one date and lets the user tick it complete, write or delete a diary
 * entry, and edit its repeat weekdays and alarm times. InitData posts a form of challenge, user,
 * mission and device fields into a new view model; when that model publishes its detail list, the
 * first entry goes through SetUserDetailMissionView, which binds the card, draws the achievement
 * graph and streak, and rebuilds the weekday and time lists. Each action sends its own request
 * and, on success, re-renders or calls InitData again, raising EvtChanged so the host can refresh.
 * A shared overlay covers the page while requests run. Child pages are pushed and popped modally,
 * and Dispose releases them. MissionLibraryID and MissionDate must be set before InitData.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using RenvoVio.X.Base.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Challenge.UI.Mission.Model;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MissionDetailPage_New : ContentPage, IDisposable
    {
        /// <summary>
        /// Set while a completion request is in flight. SetIsLoading reads it to decide whether to
        /// show the overlay now or hide it after a delay.
        /// </summary>
        bool m_bRequestSetMissionComplete = false;

        /// <summary>
        /// When the landing model carries this code on first load, SetUserDetailMissionView scrolls
        /// the page to its bottom.
        /// </summary>
        const string LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM = "CHALL_MS_CARD_BOTTOM";

        /// <summary>
        /// Read into every request form built here, so it must be set before InitData or any action
        /// runs.
        /// </summary>
        public string MissionLibraryID { get; set; }
        /// <summary>
        /// Sent to the server as yyyy-MM-dd and also passed in that form to the diary page.
        /// </summary>
        public DateTime MissionDate { get; set; }
        /// <summary>
        /// When true, every detail render raises EvtChanged so the host can update its own view.
        /// </summary>
        public bool IsNewLoad { get; set; }

        MissionDetailPageViewModel_New missionDetailPageViewModel;
        /// <summary>
        /// Model bound to the last tapped check button. The completion callback flips its
        /// IsCompleted back when the server returns no model, so the field must stay set until that
        /// callback runs.
        /// </summary>
        MissionDetailModel m_CheckMissionDetailData = null;
        MissionDiaryPage m_MissionDiaryPage;

        ClsAchieveGraph m_achieveGraph;

        /// <summary>
        /// EvtClose asks the host to close this page. EvtChanged tells the host that mission data
        /// changed and it may need to reload.
        /// </summary>
        public event EventHandler EvtClose;
        public event EventHandler EvtChanged;

        /// <summary>
        /// Landing context from the second constructor. It stays null when the parameterless
        /// constructor is used, which turns off the auto scroll.
        /// </summary>
        ChallengeLandingModel m_challengeLandingModel;


        /// <summary>
        /// Picks the alert overload by button count: two or more names give an accept/cancel alert
        /// from the first two, one name gives a single-button alert, and none shows nothing. Names
        /// after the second are ignored.
        /// </summary>
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            if (strButtonName.Length >= 2)
                DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            else if (strButtonName.Length == 1)
                DisplayAlert(strTitle, strMent, strButtonName[0]);

        }

        bool isCompleted;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so setting the same value
        /// again notifies nobody.
        /// </summary>
        public bool IsCompleted
        {
            get { return isCompleted; }
            set
            {
                if (value != isCompleted)
                {
                    isCompleted = value;
                    OnPropertyChanged(nameof(IsCompleted));
                }
            }
        }

        /// <summary>
        /// Stays true until SetUserDetailMissionView reaches its end once. If the challenge end
        /// date has passed, that method returns early and the flag stays true.
        /// </summary>
        bool m_bIsFirstLoad = true;

        public MissionDetailPage_New()
        {
            m_bIsFirstLoad = true;
            InitializeComponent();         
            // The field already defaults to false, so this assignment raises no notification.
            IsCompleted = false;
        }

        /// <summary>
        /// Same as the parameterless constructor, but it keeps the landing model so the first
        /// render can check its landing code.
        /// </summary>
        public MissionDetailPage_New(ChallengeLandingModel challengeLandingModel)
        {
            m_bIsFirstLoad = true;
            m_challengeLandingModel = challengeLandingModel;
            InitializeComponent();
            IsCompleted = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Builds the detail request form and hands it to a fresh view model. The page renders when
        /// that model raises PropertyChanged for its detail list, not when this method returns. The
        /// diary and delete flows call it again to reload after a change.
        /// </summary>
        public void InitData()
        {
            var httpContent = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("MissionLibraryID", MissionLibraryID),
                new KeyValuePair<string, string>("MissionDate", MissionDate.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });

            // A new view model replaces the reference on every call. Its constructor receives this
            // page.
            missionDetailPageViewModel = new MissionDetailPageViewModel_New(this);
            missionDetailPageViewModel.HttpPostContent = httpContent;

            missionDetailPageViewModel.PropertyChanged += MissionDetailPageViewModel_PropertyChanged;
            // The message label width is the display width minus 64, so a width of 360 gives 296.
            lblMessage.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 64;

        }

        /// <summary>
        /// Forces a full garbage collection, then asks the host to close the page through EvtClose.
        /// </summary>
        void BackButton_Clicked(object sender, EventArgs e)
        {
            GC.Collect(GC.MaxGeneration);
            EvtClose.Invoke(sender, e);
        }

        void AddMissionDiary_Clicked(object sender, EventArgs e)
        {
            GoMissionDiary();
        }

        /// <summary>
        /// Drops any earlier diary page and opens a new one for this mission and date, formatted
        /// yyyy-MM-dd. Saving raises EvtUpdate, which triggers a reload. Closing raises evtClose,
        /// which disposes the page and pops it.
        /// </summary>
        private void GoMissionDiary()
        {
            if (m_MissionDiaryPage != null)
                m_MissionDiaryPage = null;

            m_MissionDiaryPage = new MissionDiaryPage(MissionDate.ToString("yyyy-MM-dd"), MissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;
            Navigation.PushModalAsync(m_MissionDiaryPage, false);
        }

        /// <summary>
        /// The diary changed, so this tells the host and reloads the detail through InitData.
        /// </summary>
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool e)
        {
            EvtChanged.Invoke(this, null);
            InitData();
        }

        /// <summary>
        /// Disposes the diary page before popping it, then clears the field so the next
        /// GoMissionDiary starts fresh.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MissionDiaryPage != null)
                m_MissionDiaryPage.Dispose();
            Navigation.PopModalAsync(false);
            m_MissionDiaryPage = null;
        }

        void MissionDetailPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change resets the description to truncated and shows the expand button,
            // even before the property name is checked.
            lblExplain.LineBreakMode = LineBreakMode.TailTruncation;
            gridAddButton.IsVisible = true;
            if (e.PropertyName == "MissionUserDetailListView")
            {
                // Only the first list entry is rendered. An empty list renders nothing, but the
                // overlay is still hidden.
                if (missionDetailPageViewModel.MissionUserDetailListView.Count > 0)
                    SetUserDetailMissionView(missionDetailPageViewModel.MissionUserDetailListView[0]);

                overlay.IsVisible = false;
            }
        }

        /// <summary>
        /// Handles the completion check button. The button's BindingContext must be a
        /// MissionDetailModel; otherwise the tap is ignored.
        /// </summary>
        void BtnCheck_Clicked(object sender, EventArgs e)
        {
            Button btnCheck = sender as Button;
            if (btnCheck == null)
                return;

            m_CheckMissionDetailData = btnCheck.BindingContext as MissionDetailModel;
            if (m_CheckMissionDetailData == null)
                return;

            // A mission that is not checkable never reaches the server. Only DateKind PAST shows
            // an alert, and it has two texts: one for after the challenge end date and one for
            // before it. Any other kind returns silently.
            if (!m_CheckMissionDetailData.IsCheckable)
            {
                if (m_CheckMissionDetailData.DateKind == "PAST")
                {
                    // The end date is taken as the last second of the stored day. If parsing
                    // fails, TryParse yields DateTime.MinValue, so Now is later and the ended
                    // message is shown.
                    DateTime dtChallengeEndDate = DateTime.Now;
                    DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtChallengeEndDate);

                    if (DateTime.Now > dtChallengeEndDate)
                        DisplayAlert(AppResources.challenge_mission_mymission_6,
                                     AppResources.challenge_mission_mymission_60,
                                     AppResources.common_string_1);
                    else
                        DisplayAlert(AppResources.challenge_mission_mymission_6,
                                     AppResources.challenge_mission_mymission_7,
                                     AppResources.common_string_1);
                }

                return;
            }

            // Flips the state locally before the request so the strike-through updates at once.
            // The completion callback flips it back if no model comes back.
            m_CheckMissionDetailData.IsCompleted = !m_CheckMissionDetailData.IsCompleted;
            LineThroughEffect.SetCancelline(lblMissionName, m_CheckMissionDetailData.IsCompleted);

            RequestSetMissionComplete(m_CheckMissionDetailData.IsCompleted, m_CheckMissionDetailData.MissionLibraryID);
        }

        /// <summary>
        /// Offers edit and delete for an existing diary entry through an action sheet.
        /// </summary>
        async void EditMissionDiary_Clicked(object sender, System.EventArgs e)
        {
            string action = string.Empty;

            // On Android the sheet gets no destruction button and lists common_string_3 and
            // common_string_4 as plain buttons. Elsewhere common_string_4 becomes the destruction
            // button. Either way the chosen text is returned.
            if (Device.RuntimePlatform == "Android")
            {
                action = await DisplayActionSheet(AppResources.challenge_mission_myreport_18,
                                                  AppResources.common_string_2,
                                                  null,
                                                  AppResources.common_string_3,
                                                  AppResources.common_string_4);
            }
            else
            {
                action = await DisplayActionSheet(AppResources.challenge_mission_myreport_18,
                                                  AppResources.common_string_2,
                                                  AppResources.common_string_4,
                                                  AppResources.common_string_3);
            }

            // The result is matched against the localized button texts. Cancel, or dismissing the
            // sheet, matches neither branch and does nothing.
            if (action == AppResources.common_string_4)
            {
                // Deletes only when the accept button (common_string_4) is pressed in the
                // confirmation.
                if (await DisplayAlert(AppResources.challenge_mission_detail_1,
                    AppResources.challenge_mission_detail_2,
                    AppResources.common_string_4, AppResources.common_string_2))
                {
                    RequestDeleteMissionDiary();
                }
            }
            else if (action == AppResources.common_string_3)
            {
                GoMissionDiary();
            }

        }

        /// <summary>
        /// Deletes the diary by saving it with empty contents and empty image and thumbnail fields
        /// for this mission and date. Completion is reported through EvtUploadComplete.
        /// </summary>
        void RequestDeleteMissionDiary()
        {
            var param = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance();

            var httpContent = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("ChallengeID", param.ChallengeID),
                new KeyValuePair<string, string>("CUID", param.CUID),
                new KeyValuePair<string, string>("MissionDate", MissionDate.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("MissionLibraryID", MissionLibraryID),
                new KeyValuePair<string, string>("DiaryContents", string.Empty),
                new KeyValuePair<string, string>("DiaryImage1", string.Empty),
                new KeyValuePair<string, string>("DiaryImage2", string.Empty),
                new KeyValuePair<string, string>("DiaryImage1_Thumbnail", string.Empty),
                new KeyValuePair<string, string>("DiaryImage2_Thumbnail", string.Empty),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });

            var requestModel = new MissionDiarySetMissionDiaryViewModel(httpContent);
            requestModel.EvtUploadComplete += SetMissionDiaryViewModel_EvtUploadComplete;
        }

        /// <summary>
        /// Any completion result, whatever its string, tells the host and reloads the detail.
        /// </summary>
        void SetMissionDiaryViewModel_EvtUploadComplete(object sender, string result)
        {
            EvtChanged.Invoke(this, null);
            InitData();
        }

        /// <summary>
        /// Renders one mission detail. It fills the view model's MissionLibraryModel, binds the
        /// card and controls, and redraws the category label, the diary area, the achievement graph
        /// and the streak count. Unless the challenge has ended, it also rebuilds the weekday and
        /// alarm lists, and on first load it may auto scroll. It runs after InitData and after each
        /// completion response.
        /// </summary>
        void SetUserDetailMissionView(MissionDetailModel missionDetailModel)
        {
            object objProfileImage;
            bool bIsShowImage = true;

            // An empty profile image falls back to a bundled default and marks the real image as
            // hidden, so the IsShowImage and IsShowDefaultImage flags below are always opposite.
            if (string.IsNullOrEmpty((string)missionDetailModel.ProfileImage))
            {
                objProfileImage = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                bIsShowImage = false;
            }
            else
            {
                objProfileImage = missionDetailModel.ProfileImage;
            }

            if (IsNewLoad && missionDetailModel != null)
            {
                EvtChanged.Invoke(this, null);
            }

            // Keeps the user's expanded or collapsed description state across re-renders, because
            // the library model fields are overwritten below.
            bool bIsFullMissionDescription = false;
            if (missionDetailPageViewModel.MissionLibraryModel != null)
            {
                bIsFullMissionDescription = missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription;
            }

            // The library model is reused once created, so its bindings keep the same object and
            // only the values change.
            if (missionDetailPageViewModel.MissionLibraryModel == null)
            {
                missionDetailPageViewModel.MissionLibraryModel = new MissionLibraryModel();
            }
            missionDetailPageViewModel.MissionLibraryModel.ChallengeID = missionDetailModel.ChallengeID;
            missionDetailPageViewModel.MissionLibraryModel.MissionLibraryID = missionDetailModel.MissionLibraryID;
            missionDetailPageViewModel.MissionLibraryModel.MissionName = missionDetailModel.MissionName;
            missionDetailPageViewModel.MissionLibraryModel.RecommendationReason = string.Empty;
            missionDetailPageViewModel.MissionLibraryModel.MissionCategory = missionDetailModel.MissionCategory;
            missionDetailPageViewModel.MissionLibraryModel.MissionDescription = missionDetailModel.MissionDescription;
            missionDetailPageViewModel.MissionLibraryModel.IsRecommendation = false;
            missionDetailPageViewModel.MissionLibraryModel.PhotoFilePath = missionDetailModel.ProfileImage;
            missionDetailPageViewModel.MissionLibraryModel.StoryCUID = missionDetailModel.StoryCUID;
            missionDetailPageViewModel.MissionLibraryModel.NickName = missionDetailModel.NickName;
            missionDetailPageViewModel.MissionLibraryModel.MissionStoryContents = missionDetailModel.MissionStoryContents;
            missionDetailPageViewModel.MissionLibraryModel.IsMyMission = true;
            missionDetailPageViewModel.MissionLibraryModel.IsExistNext = missionDetailModel.IsExistNext;
            missionDetailPageViewModel.MissionLibraryModel.BadgeList = missionDetailModel.BadgeList;
            missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription = bIsFullMissionDescription;
            missionDetailPageViewModel.MissionLibraryModel.IsFullMissionStoryContents = true;
            missionDetailPageViewModel.MissionLibraryModel.IsNew = missionDetailModel.IsNew;
            missionDetailPageViewModel.MissionLibraryModel.LogCode = missionDetailModel.LogCode;
            missionDetailPageViewModel.MissionLibraryModel.ProfilePhotoFilePath = objProfileImage;
            missionDetailPageViewModel.MissionLibraryModel.IsShowImage = bIsShowImage;
            missionDetailPageViewModel.MissionLibraryModel.IsShowDefaultImage = !bIsShowImage;
            missionDetailPageViewModel.MissionLibraryModel.DefaultMissionTime = missionDetailModel.DefaultMissionTime;

            // The card and grids bind to the raw detail, while the mission card view and expand
            // button bind to the library model filled above.
            StackMissionCard.BindingContext = missionDetailModel;
            gridMission.BindingContext = missionDetailModel;
            pnlMissionCardView.BindingContext = missionDetailPageViewModel.MissionLibraryModel;
            gridAddButton.BindingContext = missionDetailPageViewModel.MissionLibraryModel;

            LineThroughEffect.SetCancelline(lblMissionName, missionDetailModel.IsCompleted);

            // The category grid is cleared before one new label is added, so re-renders never
            // stack labels.
            gridCategory.Children.Clear();


            // A FUTURE mission hides the state, diary and explain-line panels and switches the
            // card to its future view. Every other DateKind shows them.
            if (missionDetailModel.DateKind == "FUTURE")
            {
                pnlMissionCardView.IsFutureView = true;
                pnlState.IsVisible = false;
                pnlMissionDiary.IsVisible = false;
                lblExplainLine.IsVisible = false;
            }
            else
            {
                pnlMissionCardView.IsFutureView = false;
                pnlState.IsVisible = true;
                pnlMissionDiary.IsVisible = true;
                lblExplainLine.IsVisible = true;
            }

            pnlMissionCardView.IsVisible = true;
            gridCheck.IsVisible = true;

            BaseBorderLabel lblCategory = new BaseBorderLabel();
            lblCategory.TextColor = Color.White;
            lblCategory.TextColorHex = "FFFFFF";
            lblCategory.FontSize = 10;
            MissionCategoryNameConverter objNameConverter = new MissionCategoryNameConverter();
            // The converters are called directly to get the category's display name and color hex
            // for the border label, which is built in code rather than bound.
            string strName = (string)objNameConverter.Convert(missionDetailModel.MissionCategory, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
            MissionCategoryColorConverter objColorConverter = new MissionCategoryColorConverter();
            string strColor = (string)objColorConverter.Convert(missionDetailModel.MissionCategory, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);

            lblCategory.Text = strName;
            lblCategory.BorderColorHex = strColor;
            lblCategory.BorderFillColorHex = strColor;

            gridCategory.Children.Add(lblCategory);

            // Whether a diary exists switches between the add-diary prompt and the diary view with
            // its edit button.
            gridAddMissionDiary.IsVisible = !missionDetailModel.IsExistDiary;
            gridDiaryImage.IsVisible = missionDetailModel.IsExistDiary;
            MyMissionDiary.IsVisible = missionDetailModel.IsExistDiary;
            btnEditMissionDiary.IsVisible = missionDetailModel.IsExistDiary;

            imgFood1.IsVisible = !string.IsNullOrEmpty(missionDetailModel.DiaryImage1);

            if (!string.IsNullOrEmpty(missionDetailModel.DiaryImage1))
            {
                gridFood1.IsVisible = true;

                // Caching is off and validity is zero, so the diary image is fetched again on each
                // render and shows a replaced image.
                imgFood1.Source = new UriImageSource()
                {
                    Uri = new Uri(missionDetailModel.DiaryImage1),
                    CachingEnabled = false,
                    CacheValidity = new TimeSpan(0, 0, 0, 0)
                };
            }
            
            // Worked: 328 / 3.85 * 1.85 is about 157.6, which is above the 150 cap, so the width
            // becomes 150 and stays 150 after truncation.
            int nGraphMaxHeight = 150;
            float fGraphMaxWidth = (328 / 3.85f) * 1.85f;
            fGraphMaxWidth = fGraphMaxWidth > nGraphMaxHeight ? nGraphMaxHeight : fGraphMaxWidth;

            fGraphMaxWidth = (int)fGraphMaxWidth;

            // The graph step follows the integer rate in bands of 20. For example, 65.5 becomes 65
            // and gives step 4, and exactly 20 gives step 1. An unparsable rate stays 0 and gives
            // step 1.
            int nGraphStep = 1;
            // The caption reads completed over total, for example 3/10.
            string strComplete = missionDetailModel.MissionCompleteCount + "/" + missionDetailModel.MissionTotalCount;
            float fRate = 0.0f;
            float.TryParse(missionDetailModel.MissionRate, out fRate);

            int nRate = (int)fRate;
            if (nRate > 80) nGraphStep = 5;
            else if (nRate > 60 && nRate <= 80) nGraphStep = 4;
            else if (nRate > 40 && nRate <= 60) nGraphStep = 3;
            else if (nRate > 20 && nRate <= 40) nGraphStep = 2;
            else nGraphStep = 1;

            // The streak message has three cases. Ten or more uses mymission_59, and 1 to 9 uses
            // mymission_43, both with #COUNT# replaced by the number. Zero, a negative value or
            // unparsable text uses mymission_42.
            string strSecondMent = string.Empty;
            int nContinueCount = 0;
            int.TryParse(missionDetailModel.MissionContinueCount, out nContinueCount);
            if (nContinueCount >= 10)
            {
                strSecondMent = AppResources.challenge_mission_mymission_59;
                strSecondMent = strSecondMent.Replace("#COUNT#", nContinueCount.ToString());
            }
            else if (nContinueCount > 0 && nContinueCount < 10)
            {
                strSecondMent = AppResources.challenge_mission_mymission_43;
                strSecondMent = strSecondMent.Replace("#COUNT#", nContinueCount.ToString());
            }
            else
            {
                strSecondMent = AppResources.challenge_mission_mymission_42;
            }

            if (m_achieveGraph != null)
            {
                gridAchieveGraph.Children.Remove(m_achieveGraph);
                m_achieveGraph.Dispose();
            }
            m_achieveGraph = new ClsAchieveGraph(fGraphMaxWidth, (float)nGraphMaxHeight, fRate, ((int)fRate).ToString(), "%", strComplete, AppResources.challenge_mission_mymission_41, false, nGraphStep);
            // A new graph is added on every refresh after the previous one is removed from
            // gridAchieveGraph and disposed. The current one is kept in m_achieveGraph for Dispose.
            gridAchieveGraph.Children.Add(m_achieveGraph);
            Grid.SetColumn(m_achieveGraph, 1);

            achievementCountView.ResultMent = strSecondMent;
            // The streak view is always scaled to 10, so a count of 12 is passed as 12 against a
            // total of 10.
            achievementCountView.TotalCount = 10;
            achievementCountView.AchievementCount = nContinueCount;

            // Once the challenge end date has passed, the repeat and alarm setup is hidden and the
            // method returns here. That skips the list rebuild, the auto scroll and the clearing
            // of m_bIsFirstLoad.
            DateTime dtChallengeEndDate = DateTime.Now;
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtChallengeEndDate);
            if (DateTime.Now > dtChallengeEndDate)
            {
                layoutSetup.IsVisible = false;
                return;
            }

            layoutSetup.IsVisible = true;

            // Rebuilds the weekday list from Sunday (index 0) to Saturday (index 6). Each day is
            // checked when its two-letter code appears anywhere in MissionWeek, for example SU,WE.
            m_EditWeeItems = new List<ClsEditWeek> {
                new ClsEditWeek(){WeekIndex = 0, WeekTitle = AppResources.challenge_mission_mymission_33, WeekShortTitle = AppResources.challenge_mission_mymission_47, IsWeekChecked = missionDetailModel.MissionWeek.Contains("SU") },
                new ClsEditWeek(){WeekIndex = 1, WeekTitle = AppResources.challenge_mission_mymission_34, WeekShortTitle = AppResources.challenge_mission_mymission_48, IsWeekChecked = missionDetailModel.MissionWeek.Contains("MO") },
                new ClsEditWeek(){WeekIndex = 2, WeekTitle = AppResources.challenge_mission_mymission_35, WeekShortTitle = AppResources.challenge_mission_mymission_49, IsWeekChecked = missionDetailModel.MissionWeek.Contains("TU") },
                new ClsEditWeek(){WeekIndex = 3, WeekTitle = AppResources.challenge_mission_mymission_36, WeekShortTitle = AppResources.challenge_mission_mymission_50, IsWeekChecked = missionDetailModel.MissionWeek.Contains("WE") },
                new ClsEditWeek(){WeekIndex = 4, WeekTitle = AppResources.challenge_mission_mymission_37, WeekShortTitle = AppResources.challenge_mission_mymission_51, IsWeekChecked = missionDetailModel.MissionWeek.Contains("TH") },
                new ClsEditWeek(){WeekIndex = 5, WeekTitle = AppResources.challenge_mission_mymission_38, WeekShortTitle = AppResources.challenge_mission_mymission_52, IsWeekChecked = missionDetailModel.MissionWeek.Contains("FR") },
                new ClsEditWeek(){WeekIndex = 6, WeekTitle = AppResources.challenge_mission_mymission_39, WeekShortTitle = AppResources.challenge_mission_mymission_53, IsWeekChecked = missionDetailModel.MissionWeek.Contains("SA") }
            };

            setRepeatWeeks();

            // MissionTime is split on commas into checked entries in order. For example,
            // 08:00,20:30 gives indexes 0 and 1, each labelled by SetAlarmText. An empty value
            // leaves the list empty.
            m_MyMissionTimes = new List<ClsEditTime>();
            if (!string.IsNullOrEmpty(missionDetailModel.MissionTime))
            {
                string[] strTimeList = missionDetailModel.MissionTime.Split(new Char[] { ',' });

                for (int i = 0; i < strTimeList.Length; i++)
                {
                    m_MyMissionTimes.Add(
                        new ClsEditTime()
                        {
                            TimeIndex = i,
                            TimeCode = strTimeList[i],
                            TimeName = SetAlarmText(strTimeList[i]),
                            IsTimeChecked = true,
                        });
                }
            }

            SetAlarmTime();

            // Only the first render for the card-bottom landing code schedules this. It is a
            // one-shot timer, since the callback returns false. After half a second it scrolls to
            // the bottom, but only when the content is taller than the view.
            if (m_bIsFirstLoad &&
                m_challengeLandingModel != null &&
                !string.IsNullOrEmpty(m_challengeLandingModel.strLandingCode) &&
                m_challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM))
            {
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    if (ScrollMainView.ContentSize.Height > ScrollMainView.Height)
                    {
                        ScrollMainView.ScrollToAsync(0, ScrollMainView.ContentSize.Height - ScrollMainView.Height, true);
                    }
                    return false;
                });
            }

            m_bIsFirstLoad = false;
        }

        /// <summary>
        /// Turns a time code into a localized label. For example, 13:30 becomes PM 1:30 with PM
        /// swapped for common_string_7, and AM uses common_string_6. The fixed date only lets the
        /// time parse. If parsing fails, the input is returned unchanged.
        /// </summary>
        string SetAlarmText(string strTime)
        {
            string returnStrTime = strTime;
            try
            {
                returnStrTime = DateTime.Parse("2018-01-01 " + returnStrTime).ToString("tt h:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"))
                                                                             .Replace("AM", RenvoVio.X.Base.Resource.Resx.AppResources.common_string_6)
                                                                             .Replace("PM", RenvoVio.X.Base.Resource.Resx.AppResources.common_string_7);
            }
            catch (Exception) { }
            return returnStrTime;
        }

        /// <summary>
        /// Marks a request as in flight and shows the overlay, then asks ClsMissionComplete to set
        /// the state for this date and mission. The result comes back through EvtCheckRadioButton.
        /// </summary>
        void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID)
        {
            m_bRequestSetMissionComplete = true;
            SetIsLoading();
            ClsVariableSettings objClsVariableSettings = ClsInterfaceSettings.getInstance();
            ClsMissionComplete clsMissionComplete = new ClsMissionComplete();
            clsMissionComplete.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
            clsMissionComplete.RequestSetMissionComplete(ClsInterfaceSettings.getInstance().ChallengeID,
                                  ClsInterfaceSettings.getInstance().CUID,
                                  MissionDate.ToString("yyyy-MM-dd"),
                                  bIsCompleted,
                                  strMissionLibraryID);
        }

        /// <summary>
        /// Handles the completion result. A null model means failure, so the local toggle made in
        /// BtnCheck_Clicked is reverted. Otherwise the page re-renders from the returned model and
        /// tells the host. Exceptions are written to the console, and finally the flag is cleared
        /// and the overlay hidden after a delay.
        /// </summary>
        async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel)
        {
            try
            {
                if (missionDetailModel == null)
                {
                    m_CheckMissionDetailData.IsCompleted = !m_CheckMissionDetailData.IsCompleted;
                    return;
                }

                // When an added mission is completed with a streak of ten or more, the user is
                // offered a jump to the mission library. Declining leaves the page as it is.
                if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted)
                {
                    int nIDataLibraryCount = 0;
                    int.TryParse(missionDetailModel.MissionContinueCount, out nIDataLibraryCount);

                    if (nIDataLibraryCount >= 10)
                    {
                        if (await DisplayAlert(AppResources.challenge_mission_missionlibrary_10,
                            AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName),
                            AppResources.challenge_mission_missionlibrary_12,
                            AppResources.common_string_10))
                        {
                            goMissionLibrary();
                        }
                    }
                }

                SetUserDetailMissionView(missionDetailModel);
                EvtChanged.Invoke(this, null);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            finally
            {
                m_bRequestSetMissionComplete = false;
                SetIsLoading();
            }
        }

        /// <summary>
        /// Opens the mission library modally. Adding a mission pops it and raises EvtChanged.
        /// Closing only pops it.
        /// </summary>
        void goMissionLibrary()
        {
            var missionLibraryPage = new MissionLibraryPage_New();
            missionLibraryPage.evtClose += M_MissionLibraryPage_evtClose;            
            missionLibraryPage.evtAdd += M_MissionLibraryPage_evtAdd;

            Navigation.PushModalAsync(missionLibraryPage, false);
        }

        private void M_MissionLibraryPage_evtAdd(object sender, string e)
        {
            Navigation.PopModalAsync(false);
            EvtChanged.Invoke(this, null);
        }

        private void M_MissionLibraryPage_evtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// With a request in flight the overlay shows at once. Otherwise it is hidden after one
        /// second by a one-shot timer.
        /// </summary>
        public void SetIsLoading()
        {
            if (m_bRequestSetMissionComplete)
            {
                overlay.IsVisible = true;
            }
            else
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    overlay.IsVisible = false;

                    return false;
                });
            }
        }

        #region IDisposable Support

        bool disposedValue = false;

        /// <summary>
        /// Runs once: the flag is set first, so a second call does nothing. It disposes the child
        /// pages and the graph, clears the resources, lists and subviews, drops references, and
        /// empties Content, so the page cannot be shown again afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage.Dispose();
                }

                if (m_achieveGraph != null)
                {
                    m_achieveGraph.Dispose();
                }

                if (m_EditMyMissionWeekPage != null)
                {
                    m_EditMyMissionWeekPage.Dispose();
                }

                if (m_EditMyMissionTimesPage != null)
                {
                    m_EditMyMissionTimesPage.Dispose();
                }

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                if (m_EditWeeItems != null)
                {
                    m_EditWeeItems.Clear();
                }

                if (m_MyMissionTimes != null)
                {
                    m_MyMissionTimes.Clear();
                }

                missionDetailPageViewModel = null;
                m_CheckMissionDetailData = null;
                m_MissionDiaryPage = null;
                m_achieveGraph = null;
                m_EditMyMissionWeekPage = null;
                m_EditMyMissionTimesPage = null;

                Content = null;
            }
        }

        /// <summary>
        /// Public entry point. It always passes true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Weekday editor page. A new one is created on each open, and Dispose releases the last
        /// one.
        /// </summary>
        EditMyMissionWeekPage m_EditMyMissionWeekPage;

        /// <summary>
        /// Weekday selections, Sunday to Saturday, with WeekIndex 0 to 6. They are set by the
        /// render or by the weekday editor's save, and read to build labels and request data.
        /// </summary>
        public List<ClsEditWeek> m_EditWeeItems;

        /// <summary>
        /// Opens a new weekday editor seeded with the current list. The list must already exist
        /// from a render, which does not happen once the challenge has ended.
        /// </summary>
        void SetTimeRepeat_Clicked(object sender, EventArgs e)
        {
            if (m_EditMyMissionWeekPage != null)
                m_EditMyMissionWeekPage = null;

            m_EditMyMissionWeekPage = new EditMyMissionWeekPage();
            m_EditMyMissionWeekPage.evtSave += M_EditMyMissionWeekPage_evtSave;
            m_EditMyMissionWeekPage.InitData(m_EditWeeItems);
            Navigation.PushModalAsync(m_EditMyMissionWeekPage, false);
        }

        /// <summary>
        /// Takes the edited list as the new state, sends the alarm request, and closes the editor.
        /// </summary>
        private void M_EditMyMissionWeekPage_evtSave(object sender, List<ClsEditWeek> e)
        {
            m_EditWeeItems = e;

            RequestSetMissionAlarm();

            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Shows the overlay and posts the current weekday and time selections for this mission.
        /// The outcome arrives through EvtSetMissionAlarmResult.
        /// </summary>
        void RequestSetMissionAlarm()
        {
            overlay.IsVisible = true;

            string strMissionWeekData = GetMissionWeekData();
            string strMissionTimeData = GetMissionTimeData();

            ClsVariableSettings param = ClsInterfaceSettings.getInstance();

            var httpContent = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("ChallengeID", param.ChallengeID),
                new KeyValuePair<string, string>("CUID", param.CUID),
                new KeyValuePair<string, string>("MissionLibraryID", MissionLibraryID),
                new KeyValuePair<string, string>("MissionWeek", strMissionWeekData),
                new KeyValuePair<string, string>("MissionTime", strMissionTimeData),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });

            MyMissionReportCardViewModel myMissionReportCardViewModel = new MyMissionReportCardViewModel();
            myMissionReportCardViewModel.RequestSetMissionAlarm(httpContent);
            myMissionReportCardViewModel.EvtSetMissionAlarmResult += MyMissionReportCardViewModel_EvtSetMissionAlarmResult;

            param = null;            
        }

        /// <summary>
        /// An empty result means success: the repeat and time labels are refreshed from the current
        /// lists and the host is told. Any other string is shown as the error text. The overlay is
        /// hidden in both cases.
        /// </summary>
        void MyMissionReportCardViewModel_EvtSetMissionAlarmResult(object sender, string result)
        {
            overlay.IsVisible = false;

            if (string.IsNullOrEmpty(result))
            {
                setRepeatWeeks();
                SetAlarmTime();
                EvtChanged?.Invoke(this, null);
            }
            else
            {
                DisplayAlert("", result, AppResources.common_string_1);
            }
        }

        /// <summary>
        /// Joins the short titles of the checked days with commas in list order, for example Sun,
        /// Wed. When all seven are checked it shows the single every-day text instead. With none
        /// checked, the label keeps its previous text.
        /// </summary>
        void setRepeatWeeks()
        {
            string strText = string.Empty;

            int nWeekChecked = 0;
            for (int i = 0; i < m_EditWeeItems.Count; i++)
            {
                if (m_EditWeeItems[i].IsWeekChecked)
                {
                    if (nWeekChecked > 0)
                    {
                        strText = strText + ", ";
                    }
                    strText = strText + m_EditWeeItems[i].WeekShortTitle;

                    nWeekChecked++;
                }
            }
            if (strText != null && strText.Length > 0)
            {
                if (nWeekChecked >= 7)
                    lblRepeatWeeks.Text = AppResources.challenge_mission_mymission_30;
                else
                    lblRepeatWeeks.Text = strText;
            }
        }

        /// <summary>
        /// Joins the labels of the checked times with commas. With none checked, it shows the
        /// mymission_40 text.
        /// </summary>
        void SetAlarmTime()
        {
            string strText = string.Empty;

            int nTimeChecked = 0;
            for (int i = 0; i < m_MyMissionTimes.Count; i++)
            {
                if (m_MyMissionTimes[i].IsTimeChecked)
                {
                    if (nTimeChecked > 0)
                    {
                        strText += ", ";
                    }
                    strText += m_MyMissionTimes[i].TimeName;

                    nTimeChecked++;
                }
            }
            if (strText != null && strText.Length > 0)
            {
                lblRepeatTimes.Text = strText;
            }
            else
            {
                lblRepeatTimes.Text = AppResources.challenge_mission_mymission_40;
            }

        }

        /// <summary>
        /// Builds the server weekday string from WeekIndex, so list order decides the output order.
        /// For example, Sunday and Wednesday give SU,WE. Indexes outside 0 to 6 are skipped.
        /// </summary>
        string GetMissionWeekData()
        {
            string strWeekData = string.Empty;

            for (int i = 0; i < m_EditWeeItems.Count; i++)
            {
                switch (m_EditWeeItems[i].WeekIndex)
                {
                    case 0:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "SU," : "";
                        break;
                    case 1:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "MO," : "";
                        break;
                    case 2:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "TU," : "";
                        break;
                    case 3:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "WE," : "";
                        break;
                    case 4:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "TH," : "";
                        break;
                    case 5:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "FR," : "";
                        break;
                    case 6:
                        strWeekData += m_EditWeeItems[i].IsWeekChecked ? "SA," : "";
                        break;
                }
            }

            // Removes the trailing comma left by the last appended code. With no day checked, the
            // result is empty.
            if (strWeekData.Length > 0)
            {
                strWeekData = strWeekData.Substring(0, strWeekData.Length - 1);
            }

            return strWeekData;
        }

        /// <summary>
        /// Joins the codes of the checked times with commas and no trailing comma, for example
        /// 08:00,20:30. It returns empty when none are checked.
        /// </summary>
        string GetMissionTimeData()
        {
            string strTimes = string.Empty;

            for (int i = 0; i < m_MyMissionTimes.Count; i++)
            {
                if (m_MyMissionTimes[i].IsTimeChecked)
                {
                    if (!string.IsNullOrEmpty(strTimes))
                    {
                        strTimes += ",";
                    }
                    strTimes += m_MyMissionTimes[i].TimeCode;
                }
            }

            return strTimes;
        }

        EditMyMissionTimesPage_New m_EditMyMissionTimesPage;
        /// <summary>
        /// Alarm times, rebuilt on each render and replaced by the time editor's save.
        /// </summary>
        public List<ClsEditTime> m_MyMissionTimes;

        /// <summary>
        /// Opens a new time editor seeded with the current times and the mission's default time.
        /// MissionLibraryModel must already exist from a render.
        /// </summary>
        void SetTime_Clicked(object sender, EventArgs e)
        {
            if (m_EditMyMissionTimesPage != null)
                m_EditMyMissionTimesPage = null;

            m_EditMyMissionTimesPage = new EditMyMissionTimesPage_New();
            m_EditMyMissionTimesPage.evtSave += M_EditMyMissionTimesPage_evtSave;

            string strDefaultMissionTime = missionDetailPageViewModel.MissionLibraryModel.DefaultMissionTime;            
            m_EditMyMissionTimesPage.DefaultMissionTime = strDefaultMissionTime;

            m_EditMyMissionTimesPage.InitData(m_MyMissionTimes);
            Navigation.PushModalAsync(m_EditMyMissionTimesPage, false);
        }

        /// <summary>
        /// Takes the edited times as the new state and sends the alarm request.
        /// </summary>
        private void M_EditMyMissionTimesPage_evtSave(object sender, List<ClsEditTime> e)
        {
            m_MyMissionTimes = e;

            RequestSetMissionAlarm();
        }

        /// <summary>
        /// Toggles the description between truncated and fully wrapped, and records the choice in
        /// the library model so the next render keeps it. Expanding also hides the expand button.
        /// </summary>
        void AddView_Clicked(object sender, EventArgs e)
        {
            if (lblExplain.LineBreakMode == LineBreakMode.TailTruncation)
            {
                lblExplain.LineBreakMode = LineBreakMode.WordWrap;
                gridAddButton.IsVisible = false;
                missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription = true;
            }
            else
            {
                lblExplain.LineBreakMode = LineBreakMode.TailTruncation;
                missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription = false;
            }
        }
    }
}
