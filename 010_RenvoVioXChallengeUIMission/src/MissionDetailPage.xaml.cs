/*
 * Shows one mission's detail for a given date. InitData posts the challenge, mission and device
 * fields through MissionDetailPageViewModel, and SetUserDetailMissionView then loads the first
 * returned MissionUserDetailListView entry into the card, category badge, diary panel, achievement
 * graph and repeat-day and repeat-time labels. Checking the mission, deleting or editing the
 * diary, and saving repeat days or times each send a request; their callbacks refresh the view and
 * raise EvtChanged so the owner can reload. Child pages are pushed modally and popped from their
 * close or save handlers, and the overlay covers the page while a request is pending. Dispose
 * releases child pages, the graph, the lists and the content, and runs only once.
 */
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Mission.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Style;
using static RenvoVio.X.Base.Interface.ClsVariableSettings;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Info;
using System.Runtime;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Mission {
  public partial class MissionDetailPage : ContentPage, IDisposable {
    /// <summary>
    /// True from RequestSetMissionComplete until the finally block of its callback; SetIsLoading
    /// reads it to choose between showing and hiding the overlay.
    /// </summary>
    bool m_bRequestSetMissionComplete = false;
    /// <summary>
    /// Replaced by a new instance on every InitData call; SetUserDetailMissionView and
    /// SetTime_Clicked both read its MissionLibraryModel.
    /// </summary>
    MissionDetailPageViewModel missionDetailPageViewModel;
    /// <summary>
    /// BtnCheck_Clicked flips IsCompleted on this model before the request is sent, and the
    /// completion callback flips it back when no model is returned.
    /// </summary>
    MissionDetailModel m_CheckMissionDetailData;    // 체크된 데이터
    MissionDiaryPage m_MissionDiaryPage;
    /// <summary>
    /// Kept so that the next refresh can remove the previous graph from gridAchieveGraph before
    /// adding a new one.
    /// </summary>
    ClsAchieveGraph m_achieveGraph = null;
    /// <summary>
    /// Set by the first Dispose call so that later calls do nothing.
    /// </summary>
    bool disposedValue;

    /// <summary>
    /// Two or more names give an accept/cancel alert built from the first two. One name gives a
    /// single-button alert, and no names show nothing. The alert is not awaited.
    /// </summary>
    void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName) {
      if (strButtonName.Length >= 2) {
        DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
        return;
      }
      if (strButtonName.Length == 1) {
        DisplayAlert(strTitle, strMent, strButtonName[0]);
      }
    }

    public event EventHandler EvtClose;
    public event EventHandler EvtChanged;

    #region PROPERTY
    public string MissionLibraryID { get; set; }
    public DateTime MissionDate { get; set; }
    public bool IsNewLoad { get; set; }

    private bool isCompleted { get; set; }
    /// <summary>
    /// Raises PropertyChanged only when the value actually changes, so assigning the same value
    /// twice notifies bindings once.
    /// </summary>
    public bool IsCompleted { get { return this.isCompleted; } set { if (value != this.isCompleted) { this.isCompleted = value; OnPropertyChanged(nameof(IsCompleted)); } } }
    #endregion

    public MissionDetailPage() {
      InitializeComponent();

      this.IsCompleted = false;
    }
     
    protected override void OnAppearing() {
      base.OnAppearing();
    }

    protected override void OnDisappearing() {
      base.OnDisappearing();

      // Schedules a single full garbage collection one second after the page leaves view;
      // returning false from the callback stops the timer after that run.
      Device.StartTimer(TimeSpan.FromSeconds(1), () => {
        GC.Collect(GC.MaxGeneration);

        return false;
      });
    }

    /// <summary>
    /// MissionLibraryID and MissionDate must be set before this call. The date is sent in
    /// year-month-day form, together with the shared interface settings. The call is repeated after
    /// diary changes to reload the page.
    /// </summary>
    public void InitData() {
      var postData = new KeyValuePair<string, string>[]{
        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
        new KeyValuePair<string, string>("MissionLibraryID", this.MissionLibraryID),
        new KeyValuePair<string, string>("MissionDate", this.MissionDate.ToString("yyyy-MM-dd")),
        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
      };
      HttpContent param = new FormUrlEncodedContent(postData);
      // A fresh view model is created on every call and carries the form body; the page reacts
      // only when its MissionUserDetailListView changes.
      this.missionDetailPageViewModel = new MissionDetailPageViewModel(this);
      this.missionDetailPageViewModel.HttpPostContent = param;
      this.missionDetailPageViewModel.PropertyChanged += MissionDetailPageViewModel_PropertyChanged;
    }

    void BackButton_Clicked(object sender, EventArgs e) {
      this.EvtClose.Invoke(sender, e);
    }

    void AddMissionDiary_Clicked(object sender, EventArgs e) {
      GoMissionDiary();
    }

    /// <summary>
    /// A new diary page is built for the current date and mission each time. Its close handler
    /// disposes and pops it, and its update handler notifies the owner and reloads.
    /// </summary>
    void GoMissionDiary() {
      if (this.m_MissionDiaryPage != null) {
        this.m_MissionDiaryPage = null;
      }

      this.m_MissionDiaryPage = new MissionDiaryPage(this.MissionDate.ToString("yyyy-MM-dd"), this.MissionLibraryID);
      this.m_MissionDiaryPage.evtClose += View_EvtClose;
      this.m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;

      Navigation.PushModalAsync(this.m_MissionDiaryPage, false);
    }

    /// <summary>
    /// After the diary page reports an update, the owner is told that the data changed and this
    /// page fetches its detail again.
    /// </summary>
    private void M_MissionDiaryPage_EvtUpdate(object sender, bool e) {
      this.EvtChanged.Invoke(this, null);
      this.InitData();
    }

    /// <summary>
    /// The diary page is disposed before the pop, and the reference is then cleared so this page's
    /// own Dispose does not dispose it a second time.
    /// </summary>
    void View_EvtClose(object sender, EventArgs e) {
      if (this.m_MissionDiaryPage != null) {
        this.m_MissionDiaryPage.Dispose();
      }
      Navigation.PopModalAsync(false);
      this.m_MissionDiaryPage = null;
    }

    /// <summary>
    /// Only the arrival of the detail list matters here. The first entry drives the whole view, and
    /// the overlay is hidden even when the list is empty so the page does not stay blocked.
    /// </summary>
    void MissionDetailPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      if (e.PropertyName == "MissionUserDetailListView") {
        if (this.missionDetailPageViewModel.MissionUserDetailListView.Count > 0) {
          this.SetUserDetailMissionView(this.missionDetailPageViewModel.MissionUserDetailListView[0]);
        }
        this.overlay.IsVisible = false;
      }
    }

    /// <summary>
    /// The check is refused with an alert when the challenge has ended for the user, or when the
    /// day is PAST and not checkable. Otherwise the state is toggled optimistically before the
    /// server answers.
    /// </summary>
    void BtnCheck_Clicked(object sender, EventArgs e) {
      var btn = (Button)sender;
      if (btn == null) return;

      m_CheckMissionDetailData = (MissionDetailModel)btn.BindingContext;
      if (m_CheckMissionDetailData == null) return;

      if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd) {
        DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_60, AppResources.common_string_1);
        return;
      }
      if (m_CheckMissionDetailData.IsCheckable == false && m_CheckMissionDetailData.DateKind == "PAST") {
        DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_7, AppResources.common_string_1);
        return;
      }

      // 현재 체크하려는값으로 일단 바꿔준다
      m_CheckMissionDetailData.IsCompleted = !m_CheckMissionDetailData.IsCompleted;
      // The strike-through is updated at once to match the toggled state, so the label reflects
      // the tap while the request runs.
      LineThroughEffect.SetCancelline(this.lblMissionName, m_CheckMissionDetailData.IsCompleted);

      // 미션 완료 상태를 변경시킨.,,
      RequestSetMissionComplete(m_CheckMissionDetailData.IsCompleted, m_CheckMissionDetailData.MissionLibraryID);
    }

    /// <summary>
    /// On Android there is no destructive button and both options are plain buttons; on other
    /// platforms the delete option is passed as the destructive button. Cancel or dismissal matches
    /// neither resource text, so nothing happens.
    /// </summary>
    async void EditMissionDiary_Clicked(object sender, EventArgs e) {
      string action = String.Empty;
      if (Device.RuntimePlatform == Device.Android) {
        action = await DisplayActionSheet(AppResources.challenge_mission_myreport_18, AppResources.common_string_2, null, AppResources.common_string_3, AppResources.common_string_4);
      }
      else {
        action = await DisplayActionSheet(AppResources.challenge_mission_myreport_18, AppResources.common_string_2, AppResources.common_string_4, AppResources.common_string_3);
      }

      if (action == AppResources.common_string_4) {
        // Returns true only when the confirming delete button is chosen, and only then is the
        // delete request sent.
        bool result = await DisplayAlert(AppResources.challenge_mission_detail_1, AppResources.challenge_mission_detail_2, AppResources.common_string_4, AppResources.common_string_2);
        if (result) {
          RequestDeleteMissionDiary();
        }
      }
      else if (action == AppResources.common_string_3) {
        GoMissionDiary();
      }
    }

    /// <summary>
    /// Deleting is expressed as saving this date's diary for this mission with empty contents and
    /// empty image and thumbnail fields. The outcome arrives through EvtUploadComplete.
    /// </summary>
    void RequestDeleteMissionDiary() {
      var pSetting = ClsInterfaceSettings.getInstance();
      var viewModel = new MissionDiarySetMissionDiaryViewModel(
        new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
          new KeyValuePair<string, string>("ChallengeID", pSetting.ChallengeID),
          new KeyValuePair<string, string>("CUID", pSetting.CUID),
          new KeyValuePair<string, string>("MissionDate", this.MissionDate.ToString("yyyy-MM-dd")),
          new KeyValuePair<string, string>("MissionLibraryID", this.MissionLibraryID),
          new KeyValuePair<string, string>("DiaryContents", String.Empty),
          new KeyValuePair<string, string>("DiaryImage1", String.Empty),
          new KeyValuePair<string, string>("DiaryImage2", String.Empty),
          new KeyValuePair<string, string>("DiaryImage1_Thumbnail", String.Empty),
          new KeyValuePair<string, string>("DiaryImage2_Thumbnail", String.Empty),
          new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
          new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
          new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
          new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
          new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
          new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
        })
      );
      viewModel.EvtUploadComplete += SetMissionDiaryViewModel_EvtUploadComplete;
    }

    /// <summary>
    /// The result string is not inspected; any completion notifies the owner and reloads the
    /// detail.
    /// </summary>
    void SetMissionDiaryViewModel_EvtUploadComplete(object sender, string result) {
      // 다이어리 데이터 갱신 등록
      this.EvtChanged.Invoke(this, null);
      this.InitData();
    }

    /// <summary>
    /// Copies the returned model into the shared MissionLibraryModel shown by the card, binds the
    /// mission grid to the raw model and sets panel visibility from DateKind. It then builds the
    /// category badge, diary area, achievement graph, streak text and the repeat-week and
    /// repeat-time lists.
    /// </summary>
    void SetUserDetailMissionView(MissionDetailModel missionDetailModel) {
      object defaultImage = missionDetailModel.ProfileImage;
      var isRealImage = true;

      // An empty profile image falls back to the bundled default image. The flag then chooses
      // which image view the card shows.
      if (String.IsNullOrEmpty((string)defaultImage)) {
        defaultImage = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
        isRealImage = false;
      }

      // With IsNewLoad set, the owner is notified every time detail data is displayed.
      if (this.IsNewLoad && missionDetailModel != null) {
        this.EvtChanged.Invoke(this, null);
      }

      // The previous IsFullMissionDescription value is carried over so a refresh does not collapse
      // a description the user already expanded.
      bool isAlreadyFullmissionDescription = false;

      if (missionDetailPageViewModel.MissionLibraryModel != null) {
        isAlreadyFullmissionDescription = missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription;
      }

      // An existing MissionLibraryModel is reused so the card's binding context survives
      // refreshes.
      if (missionDetailPageViewModel.MissionLibraryModel == null) missionDetailPageViewModel.MissionLibraryModel = new MissionLibraryModel();

      missionDetailPageViewModel.MissionLibraryModel.ChallengeID = missionDetailModel.ChallengeID;
      missionDetailPageViewModel.MissionLibraryModel.MissionLibraryID = missionDetailModel.MissionLibraryID;
      missionDetailPageViewModel.MissionLibraryModel.MissionName = missionDetailModel.MissionName;
      missionDetailPageViewModel.MissionLibraryModel.RecommendationReason = String.Empty;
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
      missionDetailPageViewModel.MissionLibraryModel.IsFullMissionDescription = isAlreadyFullmissionDescription;
      missionDetailPageViewModel.MissionLibraryModel.IsFullMissionStoryContents = true;
      missionDetailPageViewModel.MissionLibraryModel.IsNew = missionDetailModel.IsNew;
      missionDetailPageViewModel.MissionLibraryModel.LogCode = missionDetailModel.LogCode;
      missionDetailPageViewModel.MissionLibraryModel.ProfilePhotoFilePath = defaultImage;
      missionDetailPageViewModel.MissionLibraryModel.IsShowImage = isRealImage;
      missionDetailPageViewModel.MissionLibraryModel.IsShowDefaultImage = !isRealImage;
      missionDetailPageViewModel.MissionLibraryModel.DefaultMissionTime = missionDetailModel.DefaultMissionTime;

      gridMission.BindingContext = missionDetailModel;
      pnlMissionCardView.BindingContext = missionDetailPageViewModel.MissionLibraryModel;
      LineThroughEffect.SetCancelline(this.lblMissionName, missionDetailModel.IsCompleted);

      // 미션 카테고리
      gridCategory.Children.Clear();
      // A FUTURE mission puts the card in future mode and hides the state panel, the diary panel
      // and the explanation line. Any other DateKind shows them.
      if (missionDetailModel.DateKind == "FUTURE") {
        pnlMissionCardView.IsFutureView = true;
        pnlState.IsVisible = false;
        pnlMissionDiary.IsVisible = false;
        lblExplainLine.IsVisible = false;
      }
      else {
        pnlMissionCardView.IsFutureView = false;
        pnlState.IsVisible = true;
        pnlMissionDiary.IsVisible = true;
        lblExplainLine.IsVisible = true;
      }

      pnlMissionCardView.IsVisible = true;

      gridCheck.IsVisible = true;

      // The badge text and colour come from the category converters applied to MissionCategory.
      // Because gridCategory is cleared above, only one badge is present at a time.
      var label = new BaseBorderLabel();
      label.TextColor = Color.White;
      label.TextColorHex = "FFFFFF";
      label.FontSize = 10;

      var MissionCategoryNameConverter = new MissionCategoryNameConverter();
      var strMissionCategoryName = (string)MissionCategoryNameConverter.Convert(missionDetailModel.MissionCategory, typeof(string), null, CultureInfo.CurrentCulture);
      var MissionCategoryColorConverter = new MissionCategoryColorConverter();
      var strMissionCategoryColor = (string)MissionCategoryColorConverter.Convert(missionDetailModel.MissionCategory, typeof(string), null, CultureInfo.CurrentCulture);

      label.Text = strMissionCategoryName;
      label.BorderColorHex = strMissionCategoryColor; // Color마샬링     
      label.BorderFillColorHex = strMissionCategoryColor; // Color마샬링      

      gridCategory.Children.Add(label);

      // 미션일기
      gridAddMissionDiary.IsVisible = missionDetailModel.IsExistDiary == false;
      layoutMissionDiary.IsVisible = missionDetailModel.IsExistDiary;
      btnEditMissionDiary.IsVisible = missionDetailModel.IsExistDiary;

      this.lblDiaryContent.IsVisible = String.IsNullOrEmpty(missionDetailModel.DiaryContents) == false;
      this.lblDiaryContent.Text = missionDetailModel.DiaryContents;

      this.imgFood1.IsVisible = String.IsNullOrEmpty(missionDetailModel.DiaryImage1) == false;
      if (String.IsNullOrEmpty(missionDetailModel.DiaryImage1) == false) {
        // Caching is disabled with zero validity, so every refresh loads the current image from
        // its URI rather than a stored copy.
        this.imgFood1.Source = new UriImageSource {
          Uri = new Uri(missionDetailModel.DiaryImage1),
          CachingEnabled = false,
          CacheValidity = new TimeSpan(0, 0, 0, 0)
        };
      }

      this.imgFood2.IsVisible = String.IsNullOrEmpty(missionDetailModel.DiaryImage2) == false;
      if (String.IsNullOrEmpty(missionDetailModel.DiaryImage2) == false) {
        this.imgFood2.Source = new UriImageSource {
          Uri = new Uri(missionDetailModel.DiaryImage2),
          CachingEnabled = false,
          CacheValidity = new TimeSpan(0, 0, 0, 0)
        };
      }

      // With these constants the width is always 150: 328/3.85 ≈ 85.19, times 1.85 ≈ 157.6,
      // clamped to 150 and truncated to 150.
      var MAX_GRAPH_SIZE = 150;
      var fWidth = (float)(328 / 3.85f);
      fWidth = fWidth * (1.85f);
      fWidth = fWidth > MAX_GRAPH_SIZE ? MAX_GRAPH_SIZE : fWidth;
      fWidth = (int)fWidth;

      // MissionRate is parsed and truncated, then mapped to a colour level. Above 80 keeps level
      // 5, 61–80 gives 4, 41–60 gives 3, 21–40 gives 2, and 20 or below gives 1. For example,
      // "55.7" becomes 55 and level 3; an unparsable rate becomes 0 and level 1.
      var nLevelCount = 1;         // 20% 마다 색상 변경                   
      // Completed and total counts shown on the graph as a "completed/total" label, for example
      // 3/7.
      var strResult = missionDetailModel.MissionCompleteCount + "/" + missionDetailModel.MissionTotalCount;
      float fResult = 0; // n / totalmissioncount ==> 100% 기준    
      float.TryParse(missionDetailModel.MissionRate, out fResult);
      int nResut = (int)fResult;
      // Each while loop here ends in break and runs at most once, so each loop acts as an if.
      while (nResut <= 80) {
        nResut = nResut;
        break;
      }
      // 100%
      nLevelCount = 5;
      while (nResut > 60 && nResut <= 80) {
        nResut = nResut;
        // 80%
        nLevelCount = 4;
        break;
      }

      while (nResut > 40 && nResut <= 60) {
        nResut = nResut;
        nLevelCount = 3;
        break;
      }

      while (nResut > 20 && nResut <= 40) {
        nResut = nResut;
        nLevelCount = 2;
        break;
      }

      while (nResut <= 20) {
        nLevelCount = 1;
        break;
      }

      var strUpdatedInfo = String.Empty;
      int nCntChallenged = 0;
      // An unparsable MissionContinueCount stays 0 and falls through to the default text below.
      int.TryParse(missionDetailModel.MissionContinueCount, out nCntChallenged);

      // A count of 10 or more uses one template and 1–9 uses another, with #COUNT# replaced in
      // both; for example, 4 fills the second template with "4". Zero or a negative count keeps
      // the empty string, so the fallback resource applies.
      while (nCntChallenged >= 10) {
        nCntChallenged = nCntChallenged;
        strUpdatedInfo = AppResources.challenge_mission_mymission_59;
        strUpdatedInfo = strUpdatedInfo.Replace("#COUNT#", nCntChallenged.ToString());
        break;
      }

      while (nCntChallenged > 0 && nCntChallenged < 10) {
        nCntChallenged = nCntChallenged;
        strUpdatedInfo = AppResources.challenge_mission_mymission_43;
        strUpdatedInfo = strUpdatedInfo.Replace("#COUNT#", nCntChallenged.ToString());
        break;
      }

      if (String.IsNullOrEmpty(strUpdatedInfo)) strUpdatedInfo = AppResources.challenge_mission_mymission_42;

      // Without this removal each refresh would add another graph into column 1.
      if (m_achieveGraph != null) {
        gridAchieveGraph.Children.Remove(m_achieveGraph);
      }
      // The graph receives the width, the size cap, the raw rate, the truncated rate text with a
      // "%" unit, the count label, the title and the colour level.
      m_achieveGraph = new ClsAchieveGraph(fWidth, MAX_GRAPH_SIZE, fResult, ((int)fResult).ToString(), "%", strResult, AppResources.challenge_mission_mymission_41, false, nLevelCount);
      gridAchieveGraph.Children.Add(m_achieveGraph);
      Grid.SetColumn(m_achieveGraph, 1);

      achievementCountView.ResultMent = strUpdatedInfo;
      // The scale is fixed at 10, while the parsed count is passed as is even when it is above 10.
      achievementCountView.TotalCount = 10;
      achievementCountView.AchievementCount = nCntChallenged;

      // 미션 설정 영역
      layoutSetup.IsVisible = true;

      // 반복 요일 설정
      m_EditWeeItems = new List<ClsEditWeek>{
        new ClsEditWeek{WeekIndex = 0, WeekTitle = AppResources.challenge_mission_mymission_33, WeekShortTitle = AppResources.challenge_mission_mymission_47, IsWeekChecked = missionDetailModel.MissionWeek.Contains("SU")},
        new ClsEditWeek{WeekIndex = 1, WeekTitle = AppResources.challenge_mission_mymission_34, WeekShortTitle = AppResources.challenge_mission_mymission_48, IsWeekChecked = missionDetailModel.MissionWeek.Contains("MO")},
        new ClsEditWeek{WeekIndex = 2, WeekTitle = AppResources.challenge_mission_mymission_35, WeekShortTitle = AppResources.challenge_mission_mymission_49, IsWeekChecked = missionDetailModel.MissionWeek.Contains("TU")},
        new ClsEditWeek{WeekIndex = 3, WeekTitle = AppResources.challenge_mission_mymission_36, WeekShortTitle = AppResources.challenge_mission_mymission_50, IsWeekChecked = missionDetailModel.MissionWeek.Contains("WE")},
        new ClsEditWeek{WeekIndex = 4, WeekTitle = AppResources.challenge_mission_mymission_37, WeekShortTitle = AppResources.challenge_mission_mymission_51, IsWeekChecked = missionDetailModel.MissionWeek.Contains("TH")},
        new ClsEditWeek{WeekIndex = 5, WeekTitle = AppResources.challenge_mission_mymission_38, WeekShortTitle = AppResources.challenge_mission_mymission_52, IsWeekChecked = missionDetailModel.MissionWeek.Contains("FR")},
        new ClsEditWeek{WeekIndex = 6, WeekTitle = AppResources.challenge_mission_mymission_39, WeekShortTitle = AppResources.challenge_mission_mymission_53, IsWeekChecked = missionDetailModel.MissionWeek.Contains("SA")}
      };
      this.setRepeatWeeks();

      // 반복 시간 설정
      this.m_MyMissionTimes = new List<ClsEditTime>();
      // MissionTime is a comma-separated list of time codes, and each code becomes a checked entry
      // with a display name. An empty string leaves the list empty, so SetAlarmTime shows the
      // fallback text.
      if (String.IsNullOrEmpty(missionDetailModel.MissionTime) == false) {
        var arrTemptTimes = missionDetailModel.MissionTime.Split(',');
        for (int i = 0; i < arrTemptTimes.Length; i++) {
          this.m_MyMissionTimes.Add(new ClsEditTime {
            TimeIndex = i,
            TimeCode = arrTemptTimes[i],
            TimeName = this.SetAlarmText(arrTemptTimes[i]),
            IsTimeChecked = true
          }); ;
        }
      }
      this.SetAlarmTime();
    }

    /// <summary>
    /// A fixed date is prefixed so a time-only code can be parsed. The time is then formatted with
    /// en-US "tt h:mm", and AM and PM are replaced by localized resources; "19:05" becomes PM 7:05
    /// before localization. If parsing fails, the code is returned unchanged.
    /// </summary>
    string SetAlarmText(string strTime) {
      string retVal = strTime;
      try {
        retVal = DateTime.Parse("2018-01-01 " + retVal).ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US"))
          .Replace("AM", AppResources.common_string_6)
          .Replace("PM", AppResources.common_string_7);
      }
      catch (Exception) {
      }
      return retVal;
    }

    /// <summary>
    /// The pending flag is set and the overlay shown before sending. A new ClsMissionComplete is
    /// created for each request, and its EvtCheckRadioButton delivers the updated model or null.
    /// </summary>
    void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID) {
      m_bRequestSetMissionComplete = true;
      this.SetIsLoading();

      var pSetting = ClsInterfaceSettings.getInstance();

      var missionComplete = new ClsMissionComplete();
      missionComplete.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
      missionComplete.RequestSetMissionComplete(ClsInterfaceSettings.getInstance().ChallengeID, ClsInterfaceSettings.getInstance().CUID, this.MissionDate.ToString("yyyy-MM-dd"), bIsCompleted, strMissionLibraryID);
    }

    /// <summary>
    /// A null model is treated as failure, and the optimistic toggle is reverted on the stored row.
    /// A returned model redraws the view and notifies the owner.
    /// </summary>
    async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel) {
      try {
        // 갱신 등록
        if (missionDetailModel == null) {
          m_CheckMissionDetailData.IsCompleted = !m_CheckMissionDetailData.IsCompleted;
          return;
        }
        // When an added mission is completed with a streak of 10 or more, the user is offered a
        // jump to the mission library before the view is redrawn.
        if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted) {
          int intContinueCount = 0;
          int.TryParse(missionDetailModel.MissionContinueCount, out intContinueCount);
          if (intContinueCount >= 10) {
            bool bGoMissionLibrary = await this.DisplayAlert(AppResources.challenge_mission_missionlibrary_10, AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName), AppResources.challenge_mission_missionlibrary_12, AppResources.common_string_10);
            if (bGoMissionLibrary) {
              this.goMissionLibrary();
            }
          }
         }
        SetUserDetailMissionView(missionDetailModel);

        this.EvtChanged.Invoke(this, null);
      }
      catch (Exception ex) {
        Console.WriteLine(ex.ToString());
      }
      finally {
        m_bRequestSetMissionComplete = false;
        this.SetIsLoading();
      }
    }

    /// <summary>
    /// Opens the mission library modally. Adding from it pops the library and notifies the owner,
    /// while closing only pops it.
    /// </summary>
    void goMissionLibrary() {
      MissionLibraryPage_New missionLibraryPage_New = new MissionLibraryPage_New();
      missionLibraryPage_New.evtClose += M_MissionLibraryPage_evtClose;
      missionLibraryPage_New.evtAdd += M_MissionLibraryPage_evtAdd;
      Navigation.PushModalAsync(missionLibraryPage_New, false);
    }

    private void M_MissionLibraryPage_evtAdd(object sender, string e) {
      Navigation.PopModalAsync(false);

      // 갱신 등록
      this.EvtChanged.Invoke(this, null);
    }

    private void M_MissionLibraryPage_evtClose(object sender, EventArgs e) {
      Navigation.PopModalAsync(false);
    }

    /// <summary>
    /// While a completion request is pending, the overlay is shown immediately. Otherwise a
    /// one-shot timer hides it after one second.
    /// </summary>
    public void SetIsLoading() {
      if (m_bRequestSetMissionComplete) {
        this.overlay.IsVisible = true;
      }
      else {
        Device.StartTimer(TimeSpan.FromSeconds(1), () => {
          this.overlay.IsVisible = false;
          return false;
        });
      }
    }

    /// <summary>
    /// The disposedValue guard makes repeated calls do nothing. Child pages and the graph are
    /// disposed, the resource dictionary is cleared, subviews are detached, the lists are cleared,
    /// references are nulled and Content is removed.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      // 중복 호출을 검색하려면
      if (!this.disposedValue) {
        this.disposedValue = true;

        if (this.m_MissionDiaryPage != null) {
          this.m_MissionDiaryPage.Dispose();
        }
        if (this.m_achieveGraph != null) {
          this.m_achieveGraph.Dispose();
        }
        if (this.m_EditMyMissionWeekPage != null) {
          this.m_EditMyMissionWeekPage.Dispose();
        }
        if (this.m_EditMyMissionTimesPage != null) {
          m_EditMyMissionTimesPage.Dispose();
        }
        if (this.resourceDictionary != null) {
          this.resourceDictionary.Clear();
        }
        this.resourceDictionary = null;

        this.gridMainView.RemoveSubview();
        this.overlay.RemoveSubview();

        if (this.m_EditWeeItems != null) {
          this.m_EditWeeItems.Clear();
        }
        if (this.m_MyMissionTimes != null) {
          this.m_MyMissionTimes.Clear();
        }

        this.missionDetailPageViewModel = null;
        this.m_CheckMissionDetailData = null;    // 체크된 데이터
        this.m_MissionDiaryPage = null;
        this.m_achieveGraph = null;
        this.m_EditMyMissionWeekPage = null;
        this.m_EditMyMissionTimesPage = null;

        this.Content = null;
      }
    }

    public void Dispose() {
      this.Dispose(true);
    }

    #region 반복 요일 설정
    /// <summary>
    /// A new week editor page is created for each edit and kept so Dispose can release it.
    /// </summary>
    EditMyMissionWeekPage m_EditMyMissionWeekPage;
    public List<ClsEditWeek> m_EditWeeItems; // 반복 요일
    /// <summary>
    /// The editor receives the current m_EditWeeItems, which SetUserDetailMissionView must have
    /// filled first, and hands the edited list back through evtSave.
    /// </summary>
    private void SetTimeRepeat_Clicked(object sender, EventArgs e) {
      if (this.m_EditMyMissionWeekPage != null) {
        this.m_EditMyMissionWeekPage = null;
      }
      this.m_EditMyMissionWeekPage = new EditMyMissionWeekPage();
      this.m_EditMyMissionWeekPage.evtSave += M_EditMyMissionWeekPage_evtSave;
      this.m_EditMyMissionWeekPage.InitData(this.m_EditWeeItems);

      // 수정하기 페이지 추가
      Navigation.PushModalAsync(this.m_EditMyMissionWeekPage, false);
    }

    /// <summary>
    /// The edited list is stored before the request because RequestSetMissionAlarm builds the week
    /// codes from m_EditWeeItems.
    /// </summary>
    private void M_EditMyMissionWeekPage_evtSave(object sender, List<ClsEditWeek> e) {
      this.m_EditWeeItems = e;

      this.RequestSetMissionAlarm();
      // 수정페이지 제거
      Navigation.PopModalAsync(false);
    }

    /// <summary>
    /// Both the current week settings and the current time settings are sent together, so saving
    /// either editor resubmits the other one unchanged. The overlay stays up until the result
    /// arrives.
    /// </summary>
    private void RequestSetMissionAlarm() {
      this.overlay.IsVisible = true;

      string strMissionWeek = GetMissionWeekData();
      string strMissionTime = GetMissionTimeData();

      var pSetting = ClsInterfaceSettings.getInstance();
      var viewModel = new MyMissionReportCardViewModel();
      viewModel.RequestSetMissionAlarm(new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
              new KeyValuePair<string, string>("ChallengeID", pSetting.ChallengeID),
              new KeyValuePair<string, string>("CUID", pSetting.CUID),
              new KeyValuePair<string, string>("MissionLibraryID", this.MissionLibraryID),
              new KeyValuePair<string, string>("MissionWeek", strMissionWeek),
              new KeyValuePair<string, string>("MissionTime", strMissionTime),
              new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
              new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
              new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
              new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
              new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
              new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            })
      );
      viewModel.EvtSetMissionAlarmResult += MyMissionReportCardViewModel_EvtSetMissionAlarmResult;
    }

    /// <summary>
    /// An empty result means success: the labels are rebuilt from the lists and the owner is
    /// notified. A non-empty result is shown as the alert text, and the labels are left as they
    /// were.
    /// </summary>
    void MyMissionReportCardViewModel_EvtSetMissionAlarmResult(object sender, string result) {
      this.overlay.IsVisible = false;

      if (String.IsNullOrEmpty(result)) {
        this.setRepeatWeeks();
        this.SetAlarmTime();

        // 갱신 등록
        this.EvtChanged?.Invoke(this, null);
      }
      else {
        DisplayAlert("", result, AppResources.common_string_1);
      }
    }

    /// <summary>
    /// Joins the short titles of checked days with ", " in list order. All seven checked show a
    /// single resource text instead, and none checked leaves the label unchanged.
    /// </summary>
    private void setRepeatWeeks() {
      string strWeek = string.Empty;
      int cnt = 0;
      for (int i = 0; i < this.m_EditWeeItems.Count; i++) {
        if ((bool)this.m_EditWeeItems[i].IsWeekChecked) {
          if (cnt > 0)
            strWeek += ", ";
          strWeek += this.m_EditWeeItems[i].WeekShortTitle;
          cnt++;
        }
      }

      if (strWeek != null && strWeek.Length > 0) {
        if (cnt >= 7) {
          this.lblRepeatWeeks.Text = AppResources.challenge_mission_mymission_30;
        }
        else {
          this.lblRepeatWeeks.Text = strWeek;
        }
      }
    }
    #endregion

    #region 반복 시간 설정
    private EditMyMissionTimesPage_New m_EditMyMissionTimesPage;
    public List<ClsEditTime> m_MyMissionTimes; // 반복 시간
    /// <summary>
    /// Joins the display names of checked times with ", ". When none are checked, the fallback
    /// resource is shown.
    /// </summary>
    private void SetAlarmTime() {
      string strTime = string.Empty;
      int cnt = 0;
      for (int i = 0; i < this.m_MyMissionTimes.Count; i++) {
        if ((bool)this.m_MyMissionTimes[i].IsTimeChecked) {
          if (cnt > 0)
            strTime += ", ";
          strTime += this.m_MyMissionTimes[i].TimeName;
          cnt++;
        }
      }

      if (strTime != null && strTime.Length > 0) {
        this.lblRepeatTimes.Text = strTime;
      }
      else {
        this.lblRepeatTimes.Text = AppResources.challenge_mission_mymission_40;
      }
    }

    /// <summary>
    /// Codes are chosen by WeekIndex, not by list position, and the trailing comma is trimmed. For
    /// example, MO and FR checked give "MO,FR," and then "MO,FR"; nothing checked gives an empty
    /// string.
    /// </summary>
    private string GetMissionWeekData() {
      string strMissionWeek = string.Empty;
      for (int i = 0; i < this.m_EditWeeItems.Count; i++) {
        switch (this.m_EditWeeItems[i].WeekIndex) {
          case 0:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "SU," : "";
            break;
          case 1:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "MO," : "";
            break;
          case 2:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "TU," : "";
            break;
          case 3:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "WE," : "";
            break;
          case 4:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "TH," : "";
            break;
          case 5:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "FR," : "";
            break;
          case 6:
            strMissionWeek += (bool)this.m_EditWeeItems[i].IsWeekChecked ? "SA," : "";
            break;
        }
      }
      if (strMissionWeek.Length > 0)
        strMissionWeek = strMissionWeek.Substring(0, strMissionWeek.Length - 1);
      return strMissionWeek;
    }

    /// <summary>
    /// Joins the checked TimeCode values with bare commas, for example A and B give "A,B", matching
    /// the format that SetUserDetailMissionView splits.
    /// </summary>
    private string GetMissionTimeData() {
      string strMissionTime = string.Empty;
      for (int i = 0; i < this.m_MyMissionTimes.Count; i++) {
        if ((bool)this.m_MyMissionTimes[i].IsTimeChecked) {
          if (!string.IsNullOrEmpty(strMissionTime)) {
            strMissionTime += ",";
          }
          strMissionTime += this.m_MyMissionTimes[i].TimeCode;
        }
      }
      return strMissionTime;
    }

    /// <summary>
    /// Reads DefaultMissionTime from MissionLibraryModel, so the detail data must already have been
    /// shown once.
    /// </summary>
    private void SetTime_Clicked(object sender, EventArgs e) {
      if (this.m_EditMyMissionTimesPage != null) {
        this.m_EditMyMissionTimesPage = null;
      }
      this.m_EditMyMissionTimesPage = new EditMyMissionTimesPage_New();
      this.m_EditMyMissionTimesPage.evtSave += M_EditMyMissionTimesPage_evtSave;
      this.m_EditMyMissionTimesPage.DefaultMissionTime = this.missionDetailPageViewModel.MissionLibraryModel.DefaultMissionTime;
      this.m_EditMyMissionTimesPage.InitData(this.m_MyMissionTimes);

      // 수정하기 페이지 추가
      Navigation.PushModalAsync(this.m_EditMyMissionTimesPage, false);
    }

    /// <summary>
    /// The edited list is stored first because RequestSetMissionAlarm builds the time codes from
    /// m_MyMissionTimes.
    /// </summary>
    private void M_EditMyMissionTimesPage_evtSave(object sender, List<ClsEditTime> e) {
      this.m_MyMissionTimes = e;
      this.RequestSetMissionAlarm();
    }
    #endregion
  }
}
