/*
 * Shows the user's missions for one selected day, lets them step the day back and forward, toggle
 * each mission's completion, and open modal pages for the mission library, mission detail and
 * mission diary. The constructor reads an optional landing date and clamps it to the challenge
 * period in SetDate. RequestGetMissionUserList then builds the view model, whose list event feeds
 * SetMissionUserList, which builds a code-made row template once and binds the list. Later date
 * changes and child-page callbacks reload through RequestUpdateDate on that same view model.
 * m_dtMissionDate, the three child-page fields and m_CheckMissionData are shared across handlers,
 * and EvtIsLoading tells the owner when to show or hide a loading indicator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    // 미션 홈 화면의 <내 미션> -> <오늘> 클래스 입니다.
    // 오늘 내가 등록한 미션을 확인 할 수 있습니다.
    public partial class MyMissionTodayMissionView : ContentView, IDisposable
    {
        /// <summary>
        /// Host page used to show alerts and handed to the view model; every DisplayAlert in this
        /// view goes through it.
        /// </summary>
        private Page page;

        //미션 라이브러리 선택 화면        
        private MissionLibraryPage_New m_MissionLibraryPage;
        //미션 상세 화면
        private MissionDetailPage m_MissionDetailPage;
        //미션 다이어리
        private MissionDiaryPage m_MissionDiaryPage;

        // 미션 체크 데이터
        private MissionInfoModel m_CheckMissionData;

        // 미션 날짜
        private DateTime m_dtMissionDate = DateTime.Now;

        // 뷰모델 클래스
        private MyMissionTodayMissionViewModel myMissionTodayMissionViewModel;

        // 홈 -> 오늘 미션 -> 미션 상세 랜딩 정보
        private ChallengeLandingModel challengeLandingModel;

        // 미션 리스트 객체
        private List<MissionInfoModel> m_missionInfos;

        /// <summary>
        /// Row factory for the mission list, created on the first list load and reused so the
        /// ItemTemplate is assigned only once.
        /// </summary>
        private Func<object> dataTemplateMission;

        /// <summary>
        /// The landing model may be null or carry no date, in which case the view opens on the
        /// current date and time.
        /// </summary>
        public MyMissionTodayMissionView(Page page, ChallengeLandingModel challengeLandingModel)
        {
            this.page = page;
            // InitializeComponent must run before SetDate, because SetDate writes to the named
            // XAML controls (arrow buttons, date label, add panel).
            InitializeComponent();

            this.challengeLandingModel = challengeLandingModel;

            if (this.challengeLandingModel != null)
            {
                // A null or empty string keeps DateTime.Now; any other value must match yyyy-MM-dd
                // exactly or ParseExact throws FormatException out of the constructor.
                if (this.challengeLandingModel.strMissionDate != null && this.challengeLandingModel.strMissionDate != "")
                {
                    // The parsed value has a time of midnight, unlike the DateTime.Now default,
                    // which keeps the current time of day.
                    m_dtMissionDate = DateTime.ParseExact(this.challengeLandingModel.strMissionDate, "yyyy-MM-dd", null);
                }
            }

            // SetDate runs before the first request so the date sent to the server is already
            // clamped to the challenge end.
            SetDate();
            RequestGetMissionUserList();
        }

        // 오늘 미션 리스트 요청
        private void RequestGetMissionUserList()
        {
            ClsVariableSettings clsInterfaceSettingss = ClsInterfaceSettings.getInstance();

            // Builds the first list request as form fields; PageNo is always "1", and MissionDate
            // uses the same yyyy-MM-dd format as RequestUpdateDate so both requests agree.
            myMissionTodayMissionViewModel = new MyMissionTodayMissionViewModel(page, new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                    new KeyValuePair<string, string>("PageNo", "1"),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),                    // 국가코드
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            }));

            // Handlers are attached before the view model becomes the BindingContext, so a list
            // that arrives afterwards still reaches SetMissionUserList.
            myMissionTodayMissionViewModel.EvtGetMissionDiaryData += MyMissionTodayMissionViewModel_EvtGetMissionDiaryData;

            myMissionTodayMissionViewModel.EvtCloseLoading += MyMissionTodayMissionViewModel_EvtCloseLoading;

            // From here on RequestUpdateDate reuses this view model instance rather than creating
            // another.
            this.BindingContext = myMissionTodayMissionViewModel;
        }
        /// <summary>
        /// The view model raises this to end loading without a list, for example when it has
        /// nothing to hand over.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtCloseLoading(object sender, System.EventArgs e)
        {
            EvtIsLoading.Invoke(null, false);
        }
        /// <summary>
        /// Receives the mission list from the view model; a null list leaves the current rows
        /// unchanged.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtGetMissionDiaryData(object sender, System.Collections.Generic.List<MissionInfoModel> e)
        {
            try
            {
                if (e != null)
                {
                    SetMissionUserList(e);
                }
            }
            catch (Exception ex)
            {
                // Any exception while building rows is written to the console only, so the view
                // keeps its previous contents.
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs on success, null and failure alike, so the loading indicator is always
                // asked to close after a list callback.
                EvtIsLoading.Invoke(null, false);
            }
        }

        // 화면에 보여지는 Date 텍스트를 변경        
        private void SetDate()
        {
            // These defaults are overwritten: TryParse assigns DateTime.MinValue to the out value
            // when parsing fails.
            DateTime dtChallengeStart = DateTime.Now;
            DateTime dtChallengeEnd = DateTime.Now;

            // The start bound is midnight of the first day and the end bound 23:59:59 of the last
            // day, so both days count as inside the challenge.
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeStartDate + " 00:00:00", out dtChallengeStart);
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtChallengeEnd);

            // Only the upper bound is clamped; a date before the start is left as is, and only the
            // left arrow is disabled.
            if (m_dtMissionDate > dtChallengeEnd)
            {
                m_dtMissionDate = dtChallengeEnd;
            }
            // Example: with the selected date on the start day at 10:00, one day earlier is the
            // previous day at 10:00, which is before start midnight, so the left arrow is
            // disabled; on the second day it stays enabled.
            if (m_dtMissionDate.AddDays(-1) < dtChallengeStart)
            {
                btnDateTimeLeft.IsEnabled = false;
            }
            else
            {
                btnDateTimeLeft.IsEnabled = true;
            }
            // Example: with the selected date on the last day, one day later passes the 23:59:59
            // end bound, so the right arrow is disabled; these disabled arrows are what stop the
            // click handlers from stepping outside the period.
            if (m_dtMissionDate.AddDays(1) > dtChallengeEnd)
            {
                btnDateTimeRight.IsEnabled = false;
            }
            else
            {
                btnDateTimeRight.IsEnabled = true;
            }

            string s = string.Empty;
            // The weekday name is appended after formatting, so its resource text is shown as it
            // is.
            s += m_dtMissionDate.ToString("yy.MM.dd") + " (" + GetDayOfWeek(m_dtMissionDate) + ")";
            // The label shows a two-digit year, month and day, then the weekday in parentheses.
            lblDateTime.Text = s;

            // Once the user's challenge has ended the add panel is hidden and disabled; nothing in
            // this view shows it again, and SetMissionUserList reads its visibility to decide
            // whether to show the empty-list panel.
            if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd == true)
            {
                pnlAddViewMission.IsVisible = false;
                pnlAddViewMission.IsEnabled = false;
                btnAddViewMission.TextColor = Xamarin.Forms.Color.FromRgb(217, 217, 217);
            }
        }
        // 날짜 이동 버튼 클릭 시 -1Day
        private void DateTimeLeft_Clicked(object sender, System.EventArgs e)
        {
            EvtIsLoading.Invoke(null, true);
            m_dtMissionDate = m_dtMissionDate.AddDays(-1);
            SetDate();
            RequestUpdateDate();
        }

        // 날정 이동 버튼 클릭 시 +1Day
        private void DateTimeRight_Clicked(object sender, System.EventArgs e)
        {
            EvtIsLoading.Invoke(null, true);
            m_dtMissionDate = m_dtMissionDate.AddDays(1);
            SetDate();
            RequestUpdateDate();
        }

        // 내 미션 추가하기
        public void AddViewMission_Clicked(object sender, System.EventArgs e)
        {
            if (m_MissionLibraryPage != null)
            {
                m_MissionLibraryPage = null;
            }

            m_MissionLibraryPage = new MissionLibraryPage_New();
            // Closing uses the shared View_EvtClose, which disposes and clears every child-page
            // field.
            m_MissionLibraryPage.evtClose += View_EvtClose;
            m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_EvtAdd;
            this.Navigation.PushModalAsync(m_MissionLibraryPage, false);
        }

        /// <summary>
        /// Called when a mission was added in the library: the library page is popped, loading is
        /// shown and the list for the current date is reloaded.
        /// </summary>
        private void M_MissionLibraryPage_EvtAdd(object sender, string e)
        {
            //기존 미션 라이브러리 선택 화면 닫기
            this.Navigation.PopModalAsync(false);
            EvtIsLoading.Invoke(null, true);
            RequestUpdateDate();

            // A full collection across all generations runs after each modal page is dismissed
            // here and in the other close handlers.
            GC.Collect(GC.MaxGeneration);
        }
        // 미션 리스트 요청
        private void RequestUpdateDate()
        {
            myMissionTodayMissionViewModel.UpdateDate(new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                    new KeyValuePair<string, string>("PageNo", "1"),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),                    // 국가코드
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            }));
        }

        /// <summary>
        /// Public refresh: shows loading, raises EvtUpdate with true so the owner can refresh too,
        /// then reloads the list.
        /// </summary>
        public void UpdateMissionList()
        {
            EvtIsLoading.Invoke(null, true);
            EvtUpdate.Invoke(this, true);
            RequestUpdateDate();
        }

        /// <summary>
        /// true asks the owner to show loading, false to hide it; the sender is always null. It is
        /// invoked without a null check, so the owner must subscribe before any data callback or
        /// button press reaches this view, or the call throws NullReferenceException.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }
        /// <summary>
        /// Forwards a title, message and any number of button captions to the subscriber.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        protected virtual void OnEvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            evtMessageBox?.Invoke(strTitle, strMent, strButtonName);
        }
        /// <summary>
        /// Raised with true after list-affecting actions, and with the diary page's completion flag
        /// after a diary save; also invoked without a null check, so a subscriber is required.
        /// </summary>
        public event EventHandler<bool> EvtUpdate;
        // 오늘 미션 상세 미션 정보 랜딩
        public event EventHandler<bool> evtIsActivity;
        /// <summary>
        /// Makes evtIsActivity fire only once per view; the flag is cleared only when a subscriber
        /// was present at the time of a list load.
        /// </summary>
        private bool m_bFirstLanding = true;
        /// <summary>
        /// Shared close handler for the library, detail and diary pages: it disposes whichever of
        /// the three fields are set, pops the top modal page once, and clears all three references.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MissionLibraryPage != null)
            {
                m_MissionLibraryPage.Dispose();
            }
            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage.Dispose();
            }
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage.Dispose();
            }

            this.Navigation.PopModalAsync(false);

            m_MissionLibraryPage = null;
            m_MissionDetailPage = null;
            m_MissionDiaryPage = null;

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Maps the weekday to its resource string; Sunday uses entry 47 and Monday to Saturday use
        /// 48 to 53 in order. All seven DayOfWeek values are handled, so the empty default is
        /// returned only for an out-of-range value.
        /// </summary>
        private string GetDayOfWeek(DateTime dateTime)
        {
            DayOfWeek dayOfWeek = dateTime.DayOfWeek;

            string str = string.Empty;
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    str = AppResources.challenge_mission_mymission_48;
                    break;

                case DayOfWeek.Tuesday:
                    str = AppResources.challenge_mission_mymission_49;
                    break;

                case DayOfWeek.Wednesday:
                    str = AppResources.challenge_mission_mymission_50;
                    break;

                case DayOfWeek.Thursday:
                    str = AppResources.challenge_mission_mymission_51;
                    break;

                case DayOfWeek.Friday:
                    str = AppResources.challenge_mission_mymission_52;
                    break;

                case DayOfWeek.Saturday:
                    str = AppResources.challenge_mission_mymission_53;
                    break;

                case DayOfWeek.Sunday:
                    str = AppResources.challenge_mission_mymission_47;
                    break;
            }

            return str;
        }

        // 오늘 미션 화면, 기록하기 버튼 클릭 시
        private void btnRecordMyMission_Clicked(object sender, System.EventArgs e)
        {
            // The hard cast throws InvalidCastException for a sender that is not a Button, so the
            // null check below only covers a null sender.
            Button btnSender = (Button)sender;
            if (btnSender == null)
            {
                return;
            }
            // Each row built by the template is bound to its MissionInfoModel item, so the
            // button's BindingContext is the mission of that row.
            MissionInfoModel missionInfoModel = (MissionInfoModel)btnSender.BindingContext;
            if (missionInfoModel == null)
            {
                return;
            }

            goMissionDiaryPage(missionInfoModel.MissionLibraryID);
        }
        
        // 오늘 미션 화면, 미션다이어리 진입
        private void goMissionDiaryPage(string strMissionLibraryID)
        {
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage = null;
            }

            m_MissionDiaryPage = new MissionDiaryPage(m_dtMissionDate.ToString("yyyy-MM-dd"), strMissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;
            this.Navigation.PushModalAsync(m_MissionDiaryPage, false);
        }
        // 오늘 미션 화면, 미션다이어리 저장 후 닫기
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool bComplete)
        {
            EvtIsLoading.Invoke(null, true);

            this.Navigation.PopModalAsync(false);
            EvtUpdate.Invoke(this, bComplete);
            RequestUpdateDate();

            GC.Collect(GC.MaxGeneration);
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
        }

        // 오늘 미션에서 이전화면에 같은 미션이 등록되지 않았을 경우 체크
        private void BtnCheck_Clicked(object sender, System.EventArgs e)
        {
            // Row checkbox handler; the transparent button sits on top of the checkbox images and
            // its BindingContext is the row's mission.
            Button btnSender = (Button)sender;

            if (btnSender == null)
            {
                return;
            }

            // Kept in a field so the asynchronous server callback can undo the toggle; it always
            // refers to the most recently tapped row.
            m_CheckMissionData = (MissionInfoModel)btnSender.BindingContext;

            if (m_CheckMissionData == null)
            {
                return;
            }
            // With the user's challenge ended, an alert is shown and nothing changes.
            if(ClsInterfaceSettings.getInstance().IsChallengeUserEnd == true)
            {
                page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_60, AppResources.common_string_1);
                return;
            }
            // A non-checkable mission is blocked only when DateKind is "PAST"; a non-checkable
            // mission with any other DateKind still goes on to toggle.
            if (!m_CheckMissionData.IsCheckable)
            {
                if(m_CheckMissionData.DateKind == "PAST")
                {
                    page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_7, AppResources.common_string_1);
                    return;
                }
                
            }
                

            EvtIsLoading.Invoke(null, true);
            // The row is toggled before the server answers;
            // SetMissionCompleteViewModel_EvtCheckRadioButtonAsync reverts it if the reply is
            // null.
            m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
            RequestSetMissionComplete(m_CheckMissionData.IsCompleted, m_CheckMissionData.MissionLibraryID);
        }

        // 오늘 미션, 수행하기
        private void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID)
        {
            ClsVariableSettings clsInterfaceSettings = ClsInterfaceSettings.getInstance();

            ClsMissionComplete setMissionCompleteViewModel = new ClsMissionComplete();
            setMissionCompleteViewModel.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
            setMissionCompleteViewModel.RequestSetMissionComplete(ClsInterfaceSettings.getInstance().ChallengeID, ClsInterfaceSettings.getInstance().CUID, m_dtMissionDate.ToString("yyyy-MM-dd"), bIsCompleted, strMissionLibraryID);

        }
        /// <summary>
        /// Handles the completion reply. A null reply flips m_CheckMissionData back and raises no
        /// EvtUpdate; any reply ends by hiding loading, which waits until the user has answered the
        /// dialog below.
        /// </summary>
        private async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel)
        {
            if (missionDetailModel == null)
            {
                m_CheckMissionData.IsCompleted=!m_CheckMissionData.IsCompleted;                    
            }
            else
            {
                // The follow-up offer is only considered when the server marks the mission as
                // eligible for adding another and as completed.
                if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted)
                {
                    int count = 0;

                    // An unparsable or missing count leaves 0. Example: "12" gives 12, which
                    // reaches the threshold below, while "9" or "abc" shows no dialog.
                    int.TryParse(missionDetailModel.MissionContinueCount, out count);

                    // 같은 미션을 10회 이상 수행 했을 경우 추가 미션 등록하기
                    if (count >= 10)
                    {
                        // The #MISSION_NAME# placeholder in the message is replaced with the
                        // mission name; choosing the confirm button opens the mission library as
                        // if the add button were pressed.
                        if (await page.DisplayAlert(AppResources.challenge_mission_missionlibrary_10, AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName), AppResources.challenge_mission_missionlibrary_12, AppResources.common_string_10))
                        {
                            AddViewMission_Clicked(null, null);
                        }
                    }
                }

                // Raised only for a non-null reply, so the owner refreshes only after the server
                // accepted the change.
                EvtUpdate.Invoke(this, true);
            }

            EvtIsLoading.Invoke(null, false);
        }

        // 오늘 미션 상세 화면 진입        
        private void MissionDetailView_Clicked(object sender, System.EventArgs e)
        {
            // Opens the detail page for the row's mission, built the same way as in
            // TapGestureRecognizerContent_Tapped.
            Button btnSender = (Button)sender;
            if (btnSender == null)
            {
                return;
            }

            MissionInfoModel missionInfoModel = (MissionInfoModel)btnSender.BindingContext;

            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }
            m_MissionDetailPage = new MissionDetailPage();

            m_MissionDetailPage.MissionDate = m_dtMissionDate;
            // IsNewLoad takes the row's IsNew before it is cleared below, so the detail page still
            // learns the mission was new on this visit.
            m_MissionDetailPage.IsNewLoad = missionInfoModel.IsNew;

            m_MissionDetailPage.MissionLibraryID = missionInfoModel.MissionLibraryID;

            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;

            // InitData runs after MissionDate, IsNewLoad and MissionLibraryID are set, and before
            // the page is pushed.
            m_MissionDetailPage.InitData();
            // The row's IsNew is cleared once the detail page is opened, which drives the NEW
            // image bound to IsNew.
            missionInfoModel.IsNew = false;
            this.Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// The detail page reports a change: the owner is told and the list reloaded, while the
        /// detail page itself stays open and no loading is shown.
        /// </summary>
        private void M_MissionDetailPage_EvtChanged(object sender, System.EventArgs e)
        {
            EvtUpdate.Invoke(this, true);
            RequestUpdateDate();
        }

        // 미션 다이어리 진입
        private void TapGestureRecognizerMissionDiary_Tapped(object sender, EventArgs e)
        {
            // Attached to the transparent button laid over each row's diary preview, so the sender
            // is a Button despite the handler's name.
            Button button = (Button)sender;
            if (button == null)
            {
                return;
            }

            MissionInfoModel tapModel = (MissionInfoModel)button.BindingContext;

            if (tapModel == null)
            {
                return;
            }


            goMissionDiaryPage(tapModel.MissionLibraryID);
        }

        // 오늘의 미션 리스트 세팅 처리
        private void SetMissionUserList(List<MissionInfoModel> missionInfos)
        {
            // The list is kept for MissionDetailPageLanding, which searches it by mission ID.
            m_missionInfos = missionInfos;

            // The empty-list panel appears only when the list is empty and the add panel is still
            // visible, so a user whose challenge has ended sees an empty list without it.
            if (missionInfos.Count == 0 && pnlAddViewMission.IsVisible == true)
            {
                pnlNoMisson.IsVisible = true;
            }
            else
            {
                pnlNoMisson.IsVisible = false;
            }

            if (dataTemplateMission == null)
            {
                // Called by the DataTemplate once per row; every row gets its own controls, but
                // all rows share the handlers of this view.
                dataTemplateMission = () =>
                {
                    // Each row stacks three parts vertically: the mission line, the diary preview
                    // and the write-diary prompt.
                    var container = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                        Spacing = 0
                    };

                    var contentLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                        Spacing = 0,
                        HeightRequest = 60,
                        Margin = new Thickness(16, 8, 16, 8)
                    };

                    var rdbLayout = new Grid()
                    {
                        MinimumWidthRequest = 24,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
                        Margin = new Thickness(0, 0, 8, 0)
                    };

                    var imgCheckBoxOff = new Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24
                    };

                    // The image source is posted to the main thread, so it is set after the
                    // template has returned the row.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgCheckBoxOff.Source = ImageResources.ImageResourceSource("iccheckboxOff.png");
                    });

                    // Checkbox layering: the off image always shows, the on image shows only when
                    // IsCompleted, and the transparent button added last lies on top to catch
                    // taps; both images are disabled when IsCheckable is false.
                    imgCheckBoxOff.Style = STYLE_CHECKOFF_BUTTONIMAGE;
                    imgCheckBoxOff.SetBinding(IsEnabledProperty, "IsCheckable");

                    var imgCheckBoxOn = new Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgCheckBoxOn.Source = ImageResources.ImageResourceSource("iccheckboxOn.png");
                    });

                    imgCheckBoxOn.Style = STYLE_CHECKON_BUTTONIMAGE;
                    imgCheckBoxOn.SetBinding(IsVisibleProperty, "IsCompleted");
                    imgCheckBoxOn.SetBinding(IsEnabledProperty, "IsCheckable");


                    Button btnClick = new Button
                    {
                        BackgroundColor = Color.Transparent,
                        WidthRequest = 24,
                        HeightRequest = 24
                    };

                    btnClick.Clicked += BtnCheck_Clicked;

                    rdbLayout.Children.Add(imgCheckBoxOff);
                    rdbLayout.Children.Add(imgCheckBoxOn);
                    rdbLayout.Children.Add(btnClick);


                    // One tap recognizer is shared by the text column, the NEW badge and the
                    // arrow, so its sender can be a StackLayout or a Grid.
                    var missionContainTapGesture = new TapGestureRecognizer();

                    missionContainTapGesture.Tapped += TapGestureRecognizerContent_Tapped;

                    var contentContainer = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        GestureRecognizers = { missionContainTapGesture }
                    };

                    BaseBorderLabel lblMissionCategory = new BaseBorderLabel()
                    {
                        TextColor = Color.White,
                        TextColorHex = "FFFFFF",
                        FontSize = 10
                    };

                    // The category text, border colour and fill colour are all derived from the
                    // same MissionCategory value through converters.
                    lblMissionCategory.SetBinding(BaseBorderLabel.TextProperty, 
                        new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryNameConverter()));

                    lblMissionCategory.SetBinding(BaseBorderLabel.BorderColorHexProperty, 
                        new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryColorConverter()));

                    lblMissionCategory.SetBinding(BaseBorderLabel.BorderFillColorHexProperty,
                        new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryColorConverter()));

                    var centerContainer = new Grid()
                    {
                        Margin = new Thickness(0, 1, 0, 1),
                        RowDefinitions =
                            {
                                new RowDefinition {Height= GridLength.Auto}
                            },
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                    };

                    var missionNameContainer = new Grid()
                    {
                        RowDefinitions =
                            {
                                new RowDefinition {Height= GridLength.Auto}
                            },
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                            }
                    };

                    MultiLineLabel lblMissionName = new MultiLineLabel
                    {
                        Lines = 1,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = 14
                    };

                    // The name is limited to one line and cut at the end; its colour follows
                    // IsCompleted through a converter.
                    lblMissionName.SetBinding(Label.TextProperty, "MissionName");
                    // 미션 완료 여부에 따라 색상 변경
                    lblMissionName.SetBinding(Label.TextColorProperty, 
                        new Binding("IsCompleted", BindingMode.OneWay, new MissionNameColorConverter()));

                    // A 1-unit gray line in the same grid cell as the name, shown only when the
                    // mission is completed, so it is drawn across the name.
                    var lblLine = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Start,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                        HeightRequest = 1,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 5, 0, 0),
                    };

                    lblLine.SetBinding(IsVisibleProperty, "IsCompleted");

                    missionNameContainer.Children.Add(lblMissionName);
                    missionNameContainer.Children.Add(lblLine);
                    centerContainer.Children.Add(missionNameContainer);

                    var alertTimeContainer = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,                        
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // Three 12x12 alert icons share one grid cell; the first is shown through a
                    // converter on IsCompleted, the second when IsCompleted is true, the third
                    // through a converter on MissionTime.
                    var imgAlerContainer = new Grid
                    {
                        WidthRequest = 12,
                        HeightRequest = 12,
                        ColumnSpacing = 0,
                        RowSpacing = 0                        
                    };

                    var imgAlert = new Image()
                    {
                        WidthRequest = 12,
                        HeightRequest = 12,
                    };

                    //미션 완료되지 않음, 시간이 있을 때 이미지 변경
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgAlert.Source = ImageResources.ImageResourceSource("btnNotiOnGray.png");
                    });

                    imgAlert.SetBinding(IsVisibleProperty, 
                        new Binding("IsCompleted", BindingMode.OneWay, new MissionAlertCompletedConverter()));

                    var imgAlertCompleted = new Image()
                    {
                        WidthRequest = 12,
                        HeightRequest = 12,
                    };

                    //미션 완료됨, 시간이 있을 때 이미지 변경
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgAlertCompleted.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
                    });

                    imgAlertCompleted.SetBinding(IsVisibleProperty, "IsCompleted");

                    var imgAlertNoneTime = new Image()
                    {
                        WidthRequest = 12,
                        HeightRequest = 12,
                    };
                    //예정
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgAlertNoneTime.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
                    });

                    imgAlertNoneTime.SetBinding(IsVisibleProperty,
                        new Binding("MissionTime", BindingMode.OneWay, new MissionAlertNoneTimeConverter()));

                    imgAlerContainer.Children.Add(imgAlert);
                    imgAlerContainer.Children.Add(imgAlertCompleted);
                    imgAlerContainer.Children.Add(imgAlertNoneTime);
                    
                    MultiLineLabel lblAlertContent = new MultiLineLabel
                    {
                        Lines = 1,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = 10,
                        FontAttributes = FontAttributes.None,
                        TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],

                    };
                    
                    // The alert text is MissionTime shown through a converter.
                    lblAlertContent.SetBinding(Label.TextProperty, 
                        new Binding("MissionTime", BindingMode.TwoWay, new MissionTimeConverter()));


                    alertTimeContainer.Children.Add(imgAlerContainer);
                    alertTimeContainer.Children.Add(lblAlertContent);


                    contentContainer.Children.Add(lblMissionCategory);
                    contentContainer.Children.Add(centerContainer);
                    contentContainer.Children.Add(alertTimeContainer);

                    //NEW 미션 이미지 추가
                    Grid gridNewMission = new Grid
                    {
                        MinimumWidthRequest = 24,
                        VerticalOptions = LayoutOptions.Fill,
                        GestureRecognizers = { missionContainTapGesture }
                    };

                    var imgNew = new Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24

                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgNew.Source = ImageResources.ImageResourceSource("imgnewstory.png");
                    });
                    imgNew.SetBinding(IsVisibleProperty, "IsNew");

                    gridNewMission.Children.Add(imgNew);

                    // Trailing arrow column, right-aligned, also opening the detail page on tap.
                    Grid gridNext = new Grid
                    {
                        MinimumWidthRequest = 24,
                        HorizontalOptions = LayoutOptions.End,
                        GestureRecognizers = { missionContainTapGesture }
                    };

                    var imgNext = new Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.End,
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgNext.Source = ImageResources.ImageResourceSource("btnPaginationNext.png");
                    });

                    gridNext.Children.Add(imgNext);

                    // 미션 완료했을경우
                    Grid gridMission = new Grid
                    {
                    };

                    // The diary preview row appears only when the mission has a diary
                    // (IsExistDiary).
                    gridMission.SetBinding(IsVisibleProperty, "IsExistDiary");

                    var diaryLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        HeightRequest = 64,
                        Padding = new Thickness(24, 0, 16, 0)
                    };

                    var imgSubdirectoryArrowRight = new Image
                    {
                        WidthRequest = 16,
                        HeightRequest = 16,
                        Margin = new Thickness(0, 0, 8, 0),
                        VerticalOptions = LayoutOptions.Start,
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgSubdirectoryArrowRight.Source = ImageResources.ImageResourceSource("icSubdirectoryArrowRight.png");
                    });

                    // A fixed 64x64 cell holding the diary thumbnail and a default image on top of
                    // each other, each shown through its own converter on DiaryImage1_Thumbnail.
                    var imgDiaryContainer = new Grid()
                    {
                        RowDefinitions =
                            {
                                new RowDefinition {Height= 64}
                            },
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = 64 }
                            },
                        Margin = new Thickness(0, 0, 8, 0),
                        VerticalOptions = LayoutOptions.Start
                    };

                    var imgMyMissionSmall = new Image
                    {
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.FromHex("F4F4F4"),
                        WidthRequest = 64,
                        HeightRequest = 64
                    };

                    imgMyMissionSmall.SetBinding(Image.SourceProperty, "DiaryImage1_Thumbnail");
                    imgMyMissionSmall.SetBinding(IsVisibleProperty,
                        new Binding("DiaryImage1_Thumbnail", BindingMode.TwoWay, new ThumbnailIsVisibleConverter()));

                    var imgThumbnailDefault = new Image
                    {
                        WidthRequest = 64,
                        HeightRequest = 64,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.FromHex("F4F4F4")
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgThumbnailDefault.Source = ImageResources.ImageResourceSource("imageOffTextOn.png");
                    });

                    imgThumbnailDefault.SetBinding(IsVisibleProperty,
                        new Binding("DiaryImage1_Thumbnail", BindingMode.OneWay, new ThumbnailDefaultIsVisibleConverter()));

                    // Diary text preview, cut after three lines.
                    MultiLineLabel diaryContentLabel = new MultiLineLabel()
                    {
                        Margin = new Thickness(0, 8, 0, 8),
                        FontSize = 12,
                        TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY"],
                        Lines = 3,
                        LineBreakMode = LineBreakMode.TailTruncation
                    };

                    diaryContentLabel.SetBinding(Label.TextProperty, "DiaryContents");

                    // Transparent button added last to the preview grid so it covers the whole
                    // preview and opens the diary.
                    var diaryGestureContainer = new Button
                    {
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                    };

                    diaryGestureContainer.Clicked+= TapGestureRecognizerMissionDiary_Tapped;

                    imgDiaryContainer.Children.Add(imgMyMissionSmall);
                    imgDiaryContainer.Children.Add(imgThumbnailDefault);

                    diaryLayout.Children.Add(imgSubdirectoryArrowRight);
                    diaryLayout.Children.Add(imgDiaryContainer);
                    diaryLayout.Children.Add(diaryContentLabel);

                    gridMission.Children.Add(diaryLayout);
                    gridMission.Children.Add(diaryGestureContainer);

                    Grid gridWriteDiary = new Grid()
                    {
                        RowSpacing = 0,
                        Padding = new Thickness(0, 0, 0, 0),
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    // The write-diary prompt shows only for completed missions, and its inner
                    // stack is further gated by a converter on IsExistDiary.
                    gridWriteDiary.SetBinding(IsVisibleProperty, "IsCompleted");

                    var stackLayoutWriteDiary = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 0
                    };

                    stackLayoutWriteDiary.SetBinding(IsVisibleProperty,
                        new Binding("IsExistDiary", BindingMode.TwoWay, new IsExistDiaryConverter()));

                    var imgWriteDiaryDirectoryRightTop = new Image
                    {
                        WidthRequest = 8,
                        HeightRequest = 4,
                        VerticalOptions = LayoutOptions.Center
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgWriteDiaryDirectoryRightTop.Source = ImageResources.ImageResourceSource("imgWriteDiaryTop.png");
                    });

                    Grid gridWriteDiaryParent = new Grid()
                    {
                        RowSpacing = 0,
                        Margin = new Thickness(0, 0, 0, 12)
                    };

                    Button btnWriteDiary = new Button
                    {
                        WidthRequest = 240,
                        HeightRequest = 36,
                        CornerRadius = 4,
                        BackgroundColor = Color.FromHex("2196F3"),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        TextColor = Color.White,
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        Text = AppResources.challenge_mission_mymission_today_6
                    };

                    // Opens the diary for the row's mission on the selected date.
                    btnWriteDiary.Clicked += btnRecordMyMission_Clicked;

                    gridWriteDiaryParent.Children.Add(btnWriteDiary);

                    stackLayoutWriteDiary.Children.Add(imgWriteDiaryDirectoryRightTop);
                    stackLayoutWriteDiary.Children.Add(gridWriteDiaryParent);

                    gridWriteDiary.Children.Add(stackLayoutWriteDiary);

                    contentLayout.Children.Add(rdbLayout);
                    contentLayout.Children.Add(contentContainer);
                    contentLayout.Children.Add(gridNewMission);
                    contentLayout.Children.Add(gridNext);

                    container.Children.Add(contentLayout);
                    container.Children.Add(gridMission);
                    container.Children.Add(gridWriteDiary);

                    return container;
                };

                // Assigned only the first time, since the factory is created only when the field
                // is still null.
                pnllistMission.ItemTemplate = new DataTemplate(dataTemplateMission);
            }
            // Each load replaces the whole ItemsSource with the new list.
            pnllistMission.IsAllData = true;
            pnllistMission.ItemsSource = missionInfos;

            // Fires at most once per view, and only if a subscriber is already attached at this
            // list load; without one, the next load tries again.
            if (evtIsActivity != null && m_bFirstLanding == true)
            {
                m_bFirstLanding = false;
                evtIsActivity.Invoke(null, true);
            }


            // 표시되는 이미지 변경으로 인한 읽을 데이터가 늘어나기 때문에 로딩을 끝까지 표시
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                EvtIsLoading.Invoke(null, false);
                return false;
            });

        }

        private void ImgAlert_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Source")
            {
                
            }
            
        }

        // 미션 상세 진입
        private void TapGestureRecognizerContent_Tapped(object sender, EventArgs e)
        {
            // Detail-page handler for the row's tap recognizer; only exact StackLayout, Grid or
            // Button senders are matched, so any other type leaves the model null and returns.
            MissionInfoModel missionInfoModel = null;
            if (sender.GetType() == typeof(StackLayout))
            {
                StackLayout layout = (StackLayout)sender;

                missionInfoModel = (MissionInfoModel)layout.BindingContext;
            }
            else if (sender.GetType() == typeof(Grid))
            {
                Grid grid = (Grid)sender;

                missionInfoModel = (MissionInfoModel)grid.BindingContext;
            }
            else if (sender.GetType() == typeof(Button))
            {
                Button btn = (Button)sender;

                missionInfoModel = (MissionInfoModel)btn.BindingContext;
            }

            if (missionInfoModel == null)
            {
                return;
            }

            // From here the steps match MissionDetailView_Clicked: set date, new flag and mission
            // ID, attach close and change handlers, InitData, clear IsNew, then push.
            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }
            m_MissionDetailPage = new MissionDetailPage();

            m_MissionDetailPage.MissionDate = m_dtMissionDate;
            m_MissionDetailPage.IsNewLoad = missionInfoModel.IsNew;

            m_MissionDetailPage.MissionLibraryID = missionInfoModel.MissionLibraryID;

            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;

            m_MissionDetailPage.InitData();
            missionInfoModel.IsNew = false;
            this.Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// 홈 -> 오늘 미션수행 -> 미션 상세 진입 시 미션 정보 가져오기
        /// </summary>
        public void MissionDetailPageLanding()
        {
            if(m_missionInfos.Count > 0)
            {
                for (int i = 0; i < m_missionInfos.Count; i++)
                {
                    // The first row whose MissionLibraryID equals the landing ID is opened, then
                    // the loop stops, so duplicates open only once.
                    if (m_missionInfos[i].MissionLibraryID == challengeLandingModel.strMissionID)
                    {
                        if (m_MissionDetailPage != null)
                        {
                            m_MissionDetailPage = null;
                        }
                        m_MissionDetailPage = new MissionDetailPage();

                        m_MissionDetailPage.MissionDate = m_dtMissionDate;
                        m_MissionDetailPage.IsNewLoad = m_missionInfos[i].IsNew;

                        m_MissionDetailPage.MissionLibraryID = challengeLandingModel.strMissionID;

                        m_MissionDetailPage.EvtClose += View_EvtClose;
                        m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;

                        m_MissionDetailPage.InitData();
                        m_missionInfos[i].IsNew = false;
                        this.Navigation.PushModalAsync(m_MissionDetailPage, false);
                        break;
                    }
                }
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Makes Dispose run its cleanup only once; later calls do nothing.
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// The disposing flag is not read: every call before the first cleanup disposes and clears
        /// the child pages, the resource dictionary, the scroll view's subviews and the view model,
        /// after which no refresh can run.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;


                if (m_MissionLibraryPage != null)
                {
                    m_MissionLibraryPage.Dispose();
                }
                m_MissionLibraryPage = null;

                if (m_MissionDetailPage != null)
                {
                    m_MissionDetailPage.Dispose();
                }
                m_MissionDetailPage = null;

                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage.Dispose();
                }
                m_MissionDiaryPage = null;


                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(ScrollMainView);
                m_CheckMissionData = null;
                myMissionTodayMissionViewModel = null;
                challengeLandingModel = null;

            }
        }

        /// <summary>
        /// Public entry point; it always passes true to the cleanup method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
