/*
 * Shows one day's missions for the current challenge user, lets the user step between days inside
 * the challenge period, and opens the library, detail and diary pages as modals. The constructor
 * fixes the start date, clamps it through SetDate, then builds a view model from a form-encoded
 * request. The view model's events hand back the mission list, which SetMissionUserList binds to
 * pnllistMission through a row template built in code. Day changes, check toggles and child-page
 * results all end in RequestUpdateDate, which reposts the same form fields for m_dtMissionDate.
 * EvtIsLoading is raised true before each request and false when the data or a reply arrives, and
 * EvtUpdate tells the host which mission changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;

using Xamarin.Forms;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission.Model;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MyMissionTodayMissionView_New : ContentView, IDisposable
    {
        /// <summary>
        /// Raised with true just before a request or navigation that waits on the server, and with
        /// false when the list, the close-loading signal or a completion reply comes back. The
        /// sender is always null.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler evtClose;
        /// <summary>
        /// Raises evtClose with this view as sender for any listener that closes the host.
        /// </summary>
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }
        public event EvtMessageBox evtMessageBox;
        /// <summary>
        /// Forwards a title, message and any number of button captions to evtMessageBox
        /// subscribers.
        /// </summary>
        protected virtual void OnEvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            evtMessageBox?.Invoke(strTitle, strMent, strButtonName);
        }
        /// <summary>
        /// Carries the mission library ID of the mission that changed, or an empty string when the
        /// whole list was refreshed without a specific mission.
        /// </summary>
        public event EventHandler<string> EvtUpdate;
        /// <summary>
        /// Raised with true once, on the first successful list load only; m_bFirstLanding enforces
        /// the once.
        /// </summary>
        public event EventHandler<bool> evtIsActivity;

        /// <summary>
        /// Host page, used for DisplayAlert calls and passed to the view model.
        /// </summary>
        private Page page;
        private MissionLibraryPage_New m_MissionLibraryPage;
        private MissionDetailPage_New m_MissionDetailPage;
        private MissionDiaryPage m_MissionDiaryPage;
        /// <summary>
        /// The row whose check button was tapped last; the completion callback reverts or reads
        /// this row, so only the most recent tap is tracked.
        /// </summary>
        private MissionInfoModel m_CheckMissionData;
        private MyMissionTodayMissionViewModel_New myMissionTodayMissionViewModel;
        /// <summary>
        /// Row factory built lazily on the first list load and reused for every later refresh.
        /// </summary>
        private Func<object> dataTemplateMission;
        private ChallengeLandingModel challengeLandingModel;
        /// <summary>
        /// When true, the mission library opens automatically after the first data or close-loading
        /// event, then the flag is cleared so it happens once.
        /// </summary>
        private bool m_bIsMissionLibraryPage = false;
        /// <summary>
        /// Last list received; MissionDetailPageLanding searches it, so it is null until
        /// SetMissionUserList has run.
        /// </summary>
        private List<MissionInfoModel> m_missionInfos;

        /// <summary>
        /// Day being shown. It starts as the current time including time of day and is moved in
        /// whole days, so its time part carries through clamping and comparisons.
        /// </summary>
        private DateTime m_dtMissionDate = DateTime.Now;
        /// <summary>
        /// Guards evtIsActivity so it fires only on the first list load.
        /// </summary>
        private bool m_bFirstLanding = true;

        public MyMissionTodayMissionView_New(Xamarin.Forms.Page page, ChallengeLandingModel challengeLandingModel, bool bIsMissionLibraryPage = false)
        {
            // The page must be stored before RequestGetMissionUserList runs, because the view
            // model receives it.
            this.page = page;
            m_bIsMissionLibraryPage = bIsMissionLibraryPage;
            // Controls such as btnDateTimeLeft and lblDateTime only exist after
            // InitializeComponent, and SetDate below writes to them.
            this.InitializeComponent();
            
            this.challengeLandingModel = challengeLandingModel;
            // A landing date opens the view on that day instead of today; null or empty keeps
            // DateTime.Now.
            if (this.challengeLandingModel != null && this.challengeLandingModel.strMissionDate != null && this.challengeLandingModel.strMissionDate != "")
            {
                // The landing date must be in yyyy-MM-dd form, or ParseExact throws a
                // FormatException out of the constructor. A valid value gives midnight of that
                // day.
                m_dtMissionDate = DateTime.ParseExact(this.challengeLandingModel.strMissionDate, "yyyy-MM-dd", null);
            }
            // SetDate runs before the request so that a date beyond the challenge end is clamped
            // before it is sent to the server.
            SetDate();
            RequestGetMissionUserList();
        }

        /// <summary>
        /// 오늘 미션 데이터 설정
        /// </summary>
        private void RequestGetMissionUserList()
        {
            // Builds the first request body: challenge and user identifiers, the day as
            // yyyy-MM-dd, page 1, the language and country settings, and app and device details.
            // The view model receives the body, and it is the only place the body is sent from.
            var interfaceSettings = ClsInterfaceSettings.getInstance();
            myMissionTodayMissionViewModel = new MyMissionTodayMissionViewModel_New(this.page, new FormUrlEncodedContent(new[]
                            {
                                    new KeyValuePair<string, string>("ChallengeID", interfaceSettings.ChallengeID),
                                    new KeyValuePair<string, string>("CUID", interfaceSettings.CUID),
                                    new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                                    new KeyValuePair<string, string>("PageNo", "1"),
                                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                            }));
            // Handlers are attached before the view becomes the binding target, so results the
            // view model raises are caught by this view.
            myMissionTodayMissionViewModel.EvtGetMissionDiaryData += MyMissionTodayMissionViewModel_EvtGetMissionDiaryData;
            myMissionTodayMissionViewModel.EvtCloseLoading += MyMissionTodayMissionViewModel_EvtCloseLoading;
            // Binding to the view model lets the XAML bindings read its properties for this view.
            this.BindingContext = myMissionTodayMissionViewModel;
            
        }

        /// <summary>
        /// Second way a load completes: hides the loading indicator and, if auto-opening was
        /// requested, opens the library once. Both this handler and the data handler clear
        /// m_bIsMissionLibraryPage, so whichever arrives first opens it and the other skips it.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            EvtIsLoading.Invoke(null, false);
            if(m_bIsMissionLibraryPage)
            {
                AddViewMission_Clicked(null, null);
                m_bIsMissionLibraryPage = false;
            }
        }
        /// <summary>
        /// Receives the day's mission list. A null list leaves the current rows in place, but the
        /// finally block still hides the loading indicator. Exceptions while building rows go to
        /// the console rather than out of the event.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtGetMissionDiaryData(object sender, List<MissionInfoModel> e)
        {
            try
            {
                if (e != null)
                {
                    // The rows are rendered before the library page is pushed, so the list sits
                    // behind the modal.
                    SetMissionUserList(e);
                    if (m_bIsMissionLibraryPage)
                    {
                        AddViewMission_Clicked(null, null);
                        m_bIsMissionLibraryPage = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                EvtIsLoading.Invoke(null, false);
            }
        }

        #region UI셋팅-----------------------------------------------------------
        /// <summary>
        /// Clamps m_dtMissionDate into the challenge period, enables or disables the day arrows,
        /// writes the date label, and hides the add-mission panel once the user's challenge has
        /// ended. Callers must change the date before calling it and send the request after,
        /// because RequestUpdateDate reads the clamped value.
        /// </summary>
        private void SetDate()
        {
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now;
            DateTime current = DateTime.Now;
            // Start is midnight of the challenge's first day and end is 23:59:59 of its last day.
            // TryParse's result is ignored; on a parse failure the out value becomes
            // DateTime.MinValue, not the DateTime.Now it was initialised with.
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeStartDate + " 00:00:00", out start);
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out end);

            // current is 23:59:59 of today, used as the upper limit for moving forward.
            DateTime.TryParse(DateTime.Today.Date.ToString("yyyy-MM-dd") + " 23:59:59", out current);

            // Dates after the challenge end are pulled back to the end itself (23:59:59 of the
            // last day), so the request then asks for the last day.
            if (m_dtMissionDate > end)
            {
                m_dtMissionDate = end;
            }

            // The left arrow is disabled when the previous day would fall before the start.
            // Example: start 2024-03-01 00:00:00 and date 2024-03-01 10:00 give a previous day of
            // 2024-02-29 10:00, which is before the start, so the arrow is disabled.
            if (m_dtMissionDate.AddDays(-1) < start)
            {
                this.btnDateTimeLeft.IsEnabled = false;
            }
            else
            {
                this.btnDateTimeLeft.IsEnabled = true;
            }

            // The right arrow is disabled when the next day would pass the challenge end.
            if (m_dtMissionDate.AddDays(1) > end)
            {
                this.btnDateTimeRight.IsEnabled = false;
            }
            else
            {
                this.btnDateTimeRight.IsEnabled = true;
            }

            // This check runs after the end check and can only disable the arrow, so days after
            // today are never reachable. Example: with today 2024-03-05, a date of 2024-03-05
            // 00:00 gives 2024-03-06 00:00, which is at or after 2024-03-05 23:59:59, so the arrow
            // is disabled; a date of 2024-03-04 gives 2024-03-05 00:00, which is earlier, so it
            // stays enabled.
            if (m_dtMissionDate.AddDays(1) >= current)
            {
                this.btnDateTimeRight.IsEnabled = false;
            }

            // The blank buttons copy the arrows' state so they accept taps only when the matching
            // arrow does.
            this.btnDateTimeLeftBlank.IsEnabled = this.btnDateTimeLeft.IsEnabled;
            this.btnDateTimeRightBlank.IsEnabled = this.btnDateTimeRight.IsEnabled;

            string strDateInfo = string.Empty;
            // The localized weekday name is appended after the formatted date, giving a label such
            // as "24.03.05 (Tue)".
            strDateInfo += m_dtMissionDate.ToString("yy.MM.dd") + " (" + GetDayOfWeek(m_dtMissionDate) + ")";
            this.lblDateTime.Text = strDateInfo;
            // Once the user's challenge has ended, the add-mission panel is hidden and disabled
            // and its button text is greyed. SetMissionUserList relies on this visibility when
            // choosing the empty-list panel.
            if(ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                pnlAddViewMission.IsVisible = false;
                pnlAddViewMission.IsEnabled = false;

                btnAddViewMission.TextColor = Color.FromRgb(217, 217, 217);
            }
        }

        /// <summary>
        /// 날짜가 과거인지 현재인지 미래인지 확인
        /// </summary>
        /// <param name="strDate"> yyyy-MM-dd </param>
        /// <returns> -1 = 과거, 0 = 현재, 1 = 미래 </returns>
        private int SetValidateCurrentDay(string strDate)
        {
            // Compares m_dtMissionDate with strDate, not today with strDate: -1 means the mission
            // day is earlier, 0 the same day, 1 later. Example: mission day 2024-03-04 with
            // "2024-03-05" gives -1. If strDate does not parse, TryParseExact sets today to
            // DateTime.MinValue and the result is 1.
            int nValue = 0;

            try
            {
                DateTime today = DateTime.Today;
                DateTime.TryParseExact(strDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out today);

                nValue = m_dtMissionDate.Date.CompareTo(today.Date);
            }
            catch (Exception ex)
            {
                // Failures are written to the server log and the method returns 0.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

            return nValue;
        }
        #endregion

        #region Event Handler
        private void DateTimeLeft_Clicked(object sender, EventArgs e)
        {
            // The loading indicator is shown first; it is cleared when the reply to
            // RequestUpdateDate arrives.
            EvtIsLoading.Invoke(null, true);

            // Moving back one day keeps the time of day; SetDate then recomputes both arrows for
            // the new date.
            m_dtMissionDate = m_dtMissionDate.AddDays(-1);                    
            SetDate();
            RequestUpdateDate();
        }

        private void DateTimeRight_Clicked(object sender, EventArgs e)
        {
            EvtIsLoading.Invoke(null, true);
            // The right arrow is disabled by SetDate whenever the next day is past today or the
            // challenge end, so this handler only runs for allowed days.
            m_dtMissionDate = m_dtMissionDate.AddDays(1);
            SetDate();
            RequestUpdateDate();
        }

        /// <summary>
        /// Public so the host and the auto-open path can open the mission library. A new library
        /// page is created on every call, wired to the shared close handler and the add handler,
        /// and pushed as a modal without animation.
        /// </summary>
        public void AddViewMission_Clicked(object sender, EventArgs e)
        {
            if (m_MissionLibraryPage != null)
            {                
                m_MissionLibraryPage = null;
            }

            m_MissionLibraryPage = new MissionLibraryPage_New();
            m_MissionLibraryPage.evtClose += View_EvtClose;
            m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_EvtAdd;
            Navigation.PushModalAsync(m_MissionLibraryPage, false);
        }

        /// <summary>
        /// A mission was added from the library: closes the library modal, shows loading, tells the
        /// host the new mission's ID, and reloads the day so the new row appears.
        /// </summary>
        private void M_MissionLibraryPage_EvtAdd(object sender, string e)
        {
            
            Navigation.PopModalAsync(false);
            EvtIsLoading.Invoke(null, true);
            EvtUpdate.Invoke(this, e);
            RequestUpdateDate();
            // GC.Collect with MaxGeneration forces a full blocking collection after the modal page
            // is released.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Resends the same fields as the first request, using the current m_dtMissionDate. The
        /// view model is expected to answer through EvtGetMissionDiaryData or EvtCloseLoading,
        /// which clear the loading indicator.
        /// </summary>
        private void RequestUpdateDate()
        {
            myMissionTodayMissionViewModel.UpdateDate(new FormUrlEncodedContent(new[]
                            {
                                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                                    new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                                    new KeyValuePair<string, string>("PageNo", "1"),
                                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                            }));

        }

        /// <summary>
        /// Public refresh for the host: shows loading, raises EvtUpdate with an empty ID, meaning
        /// no specific mission, and reloads the current day.
        /// </summary>
        public void UpdateMissionList()
        {
            EvtIsLoading.Invoke(null, true);
            EvtUpdate.Invoke(this, "");
            RequestUpdateDate();
        }

        /// <summary>
        /// Shared close handler for the library, detail and diary pages. Whichever of the three
        /// exist are disposed, the top modal is popped, and all three references are cleared, so
        /// opening any page later starts from a fresh instance.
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
            Navigation.PopModalAsync(false);

            m_MissionLibraryPage = null;
            m_MissionDetailPage = null;
            m_MissionDiaryPage = null;

            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Maps the weekday to its localized resource string for the date label. All seven days are
        /// covered: Sunday uses entry 47 and Monday through Saturday use 48 to 53.
        /// </summary>
        private string GetDayOfWeek(DateTime dateTime)
        {
            DayOfWeek dayOfWeek = dateTime.DayOfWeek;

            string strDayOfWeek = string.Empty;
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                strDayOfWeek = AppResources.challenge_mission_mymission_48;
                    break;

                case DayOfWeek.Tuesday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_49;
                    break;

                case DayOfWeek.Wednesday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_50;
                    break;

                case DayOfWeek.Thursday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_51;
                    break;

                case DayOfWeek.Friday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_52;
                    break;

                case DayOfWeek.Saturday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_53;
                    break;

                case DayOfWeek.Sunday:
                    strDayOfWeek = AppResources.challenge_mission_mymission_47;
                    break;
            }

            return strDayOfWeek;
        }

        /// <summary>
        /// Opens the diary for the row the button belongs to; the row's MissionInfoModel arrives as
        /// the button's BindingContext, and a missing sender or context does nothing.
        /// </summary>
        private void btnRecordMyMission_Clicked(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            MissionInfoModel info = button.BindingContext as MissionInfoModel;
            if (info == null)
            {
                return;
            }

            goMissionDiaryPage(info.MissionLibraryID);
        }

        /// <summary>
        /// The diary page gets the shown day as yyyy-MM-dd and the mission library ID, and it uses
        /// the shared close handler like the other child pages.
        /// </summary>
        private void goMissionDiaryPage(string strMissionLibraryID)
        {
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage = null;
            }

            m_MissionDiaryPage = new MissionDiaryPage(this.m_dtMissionDate.ToString("yyyy-MM-dd"),strMissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;
            Navigation.PushModalAsync(m_MissionDiaryPage, false);
        }

        /// <summary>
        /// The diary reported a change: loading is shown, the diary modal is popped, the host is
        /// told with an empty ID, and the day is reloaded. The list reloads whatever the value of
        /// bComplete.
        /// </summary>
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool bComplete)
        {
            EvtIsLoading.Invoke(null, true);
            Navigation.PopModalAsync(false);
            EvtUpdate.Invoke(this, "");
            RequestUpdateDate();
            GC.Collect(GC.MaxGeneration);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Toggles a mission's completed state from the row's check button. The row is kept in
        /// m_CheckMissionData so the server reply can undo or report it.
        /// </summary>
        private void BtnCheck_Clicked(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            m_CheckMissionData = button.BindingContext as MissionInfoModel;
            if (m_CheckMissionData == null)
                return;

            // Users whose challenge has ended see an alert and no request is sent.
            if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_60, AppResources.common_string_1);
                return;
            }

            // A past-day mission that is not checkable is refused with an alert. Rows that are
            // checkable, or whose DateKind is not "PAST", pass through.
            if (!m_CheckMissionData.IsCheckable&& m_CheckMissionData.DateKind == "PAST")
            {
                page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_7, AppResources.common_string_1);
                return;
            }

            EvtIsLoading.Invoke(null, true);
            // The flag is flipped before the request so the row shows the new state at once; a
            // null reply flips it back.
            m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
            RequestSetMissionComplete(m_CheckMissionData.IsCompleted, m_CheckMissionData.MissionLibraryID);
        }
        /// <summary>
        /// Sends the completion state for one mission on the shown day. A new ClsMissionComplete is
        /// created for each request, and its reply comes back through EvtCheckRadioButton.
        /// </summary>
        private void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID)
        {
            var interfaceSettings = ClsInterfaceSettings.getInstance();

            ClsMissionComplete clsMission = new ClsMissionComplete();
            clsMission.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
            clsMission.RequestSetMissionComplete(ClsInterfaceSettings.getInstance().ChallengeID, ClsInterfaceSettings.getInstance().CUID,
            m_dtMissionDate.ToString("yyyy-MM-dd"), bIsCompleted, strMissionLibraryID);
        }

        /// <summary>
        /// Handles the completion reply. A null model means failure, and the optimistic toggle on
        /// m_CheckMissionData is reversed.
        /// </summary>
        private async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel)
        {
            if (missionDetailModel == null)
            {
                m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
            }
            else
            {
                // Only an added mission that is now completed can trigger the prompt below.
                if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted)
                {
                    // A count that fails to parse stays 0, so no prompt is shown. Example: "10" or
                    // "12" prompts, "9" or "" does not.
                    int nMissionContinueCount = 0;
                    int.TryParse(missionDetailModel.MissionContinueCount, out nMissionContinueCount);

                    if (nMissionContinueCount >= 10)
                    {
                        // The mission name is substituted for #MISSION_NAME# in the message.
                        // DisplayAlert returns true for the accept button, and in that case the
                        // mission library opens.
                        bool bClose = await page.DisplayAlert(AppResources.challenge_mission_missionlibrary_10, AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName), AppResources.challenge_mission_missionlibrary_12, AppResources.common_string_10);

                        if (bClose)
                            AddViewMission_Clicked(null,null);
                    }
                }
                // On any non-null reply the host is told which mission changed, including when the
                // prompt was shown.
                EvtUpdate.Invoke(this, missionDetailModel.MissionLibraryID);
            }

            // Loading is cleared on both success and failure. Because the handler is async void,
            // this runs only after any prompt has been answered.
            EvtIsLoading.Invoke(null, false);
        }

        /// <summary>
        /// Row tap over the left column: opens the detail page for the row's mission.
        /// </summary>
        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            MissionInfoModel missionInfoModel = button.BindingContext as MissionInfoModel;
            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }
            m_MissionDetailPage = new MissionDetailPage_New();
            // Date, new flag and ID are all assigned before InitData is called.
            m_MissionDetailPage.MissionDate = this.m_dtMissionDate;
            m_MissionDetailPage.IsNewLoad = missionInfoModel.IsNew;
            m_MissionDetailPage.MissionLibraryID = missionInfoModel.MissionLibraryID;
            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
            m_MissionDetailPage.InitData();
            // IsNew is cleared only after its old value has been handed to the detail page, so the
            // page sees whether the mission was new while the row stops counting as new.
            missionInfoModel.IsNew = false;
            Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// Detail page changed something: the host gets the page's mission ID, or an empty string
        /// if the page reference is gone, and the day reloads. The detail modal stays open.
        /// </summary>
        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            string strMissionLibraryID = "";
            if (m_MissionDetailPage != null)
                strMissionLibraryID = m_MissionDetailPage.MissionLibraryID;
            EvtUpdate.Invoke(this, strMissionLibraryID);
            RequestUpdateDate();
        }

        /// <summary>
        /// Same path as btnRecordMyMission_Clicked: a Button sender with a MissionInfoModel context
        /// opens that mission's diary.
        /// </summary>
        private void TapGestureRecognizerMissionDiary_Tapped(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            MissionInfoModel info = button.BindingContext as MissionInfoModel;
            if (info == null)
            {
                return;
            }
            goMissionDiaryPage(info.MissionLibraryID);
        }
        #endregion

        #region Mission
        /// <summary>
        /// 미션 리스트 설정
        /// </summary>
        /// <param name="missionInfos"></param>
        private void SetMissionUserList(List<MissionInfoModel> missionInfos)
        {
            // Keeps the list for MissionDetailPageLanding.
            m_missionInfos = missionInfos;

            // The no-mission panel shows only for an empty list while the add panel is visible.
            // When SetDate has hidden the add panel for an ended challenge, an empty list shows
            // neither.
            if (missionInfos.Count == 0 && this.pnlAddViewMission.IsVisible)
            {
                pnlNoMisson.IsVisible = true;
            }
            else
            {
                pnlNoMisson.IsVisible = false;
            }

            if (dataTemplateMission == null)
            {
                // Each row is a grid with a disabled white rounded button as its background,
                // overlaid by a two-column grid. The left column, which takes the remaining width,
                // holds the category pill, the title and a tap target; the right 80-unit column
                // holds the check images and the toggle button.
                dataTemplateMission = () =>
                {
                    double nHeight = 0;
                    Grid grid = new Grid()
                    {
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(16, 4, 16, 4)
                    };

                    Xamarin.Forms.Button btnBacksound = new Xamarin.Forms.Button
                    {
                        BackgroundColor = Color.White,
                        HeightRequest = 100,
                        CornerRadius = 8,
                        IsEnabled = false
                    };

                    Xamarin.Forms.Grid gridTopContents = new Xamarin.Forms.Grid()
                    {
                        ColumnDefinitions =
						{
                            new ColumnDefinition{ Width = GridLength.Star},
                            new ColumnDefinition{ Width = 80 }
                        },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    StackLayout stackLayoutContents = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0, 0, 0, 0),
                        Spacing = 0,
                    };

                    Grid.SetColumn(stackLayoutContents, 0);

                    StackLayout stackLayouCategoryt = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(16, 12, 16, 0),
                        HeightRequest = 16,
                        Spacing = 4
                    };
                    Grid.SetColumn(stackLayouCategoryt, 0);

                    Grid gridCate = new Grid
                    {
                        ColumnDefinitions = { new ColumnDefinition { } },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    // The category column width, both pill buttons and the label all take their
                    // width from the same converter on MissionCategory, so the pill and its text
                    // line up.
                    gridCate.ColumnDefinitions[0].SetBinding(VisualElement.WidthProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryWidthConverter()));

                    Button btnCategory = new Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 16,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    // The coloured pill shows while the mission is not completed; the grey pill
                    // below shows when it is. Only one is visible at a time.
                    btnCategory.SetBinding(Button.BackgroundColorProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryColorTypeConverter()));
                    btnCategory.SetBinding(Button.WidthRequestProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryWidthConverter()));
                    btnCategory.SetBinding(Button.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionReverseBoolConverter()));

                    Button btnCategory_Completed = new Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        HeightRequest = 16,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    btnCategory_Completed.SetBinding(Button.WidthRequestProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryWidthConverter()));
                    btnCategory_Completed.SetBinding(Button.IsVisibleProperty, "IsCompleted");
                    // The label's height and width are copied from btnCategory when the label is
                    // created, before any binding has run, so these are the initial request
                    // values.
                    Label lblCategory = new Label
                    {
                        HeightRequest = btnCategory.HeightRequest,
                        WidthRequest = btnCategory.WidthRequest,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.White,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 10,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    lblCategory.SetBinding(Label.TextProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryNameConverter()));


                    gridCate.Children.Add(btnCategory);
                    gridCate.Children.Add(btnCategory_Completed);
                    gridCate.Children.Add(lblCategory);


                    // The count badge is visible only when this string is non-empty. Its width is
                    // the measured text width at font size 10 plus 16 units of padding, and the
                    // grid column and the border button both use it.
                    string strMissionContinueCount = "";
                    double nMissionCountWidth = 0;
                    if (!string.IsNullOrEmpty(strMissionContinueCount))
                    {
                        strMissionContinueCount = AppResources.challenge_main_mainview_New_9.Replace("#COUNT#", strMissionContinueCount);

                        nMissionCountWidth = TextUtils.GetTextSize(strMissionContinueCount, 40000, 10) + 16;
                    }

                    Grid girdMissionNewContinueCount = new Grid()
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = nMissionCountWidth}
                        },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0),
                        IsVisible = !string.IsNullOrEmpty(strMissionContinueCount)
                    };

                    Button btnMissionContinueCount = new Xamarin.Forms.Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = Color.Transparent,
                        HeightRequest = 16,
                        BorderWidth = 1,
                        WidthRequest = nMissionCountWidth,
                        CornerRadius = 8,
                        IsEnabled = false
                    };

                    btnMissionContinueCount.SetBinding(Xamarin.Forms.Button.BorderColorProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionContentTitleColorTypeConverter()));

                    Label lblMissionContinueCount = new Label
                    {
                        HeightRequest = btnCategory.HeightRequest,
                        WidthRequest = btnCategory.WidthRequest,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 10,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    lblMissionContinueCount.SetBinding(Label.TextColorProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionContentTitleColorTypeConverter()));
                    lblMissionContinueCount.Text = strMissionContinueCount;

                    girdMissionNewContinueCount.Children.Add(btnMissionContinueCount);
                    girdMissionNewContinueCount.Children.Add(lblMissionContinueCount);

                    stackLayouCategoryt.Children.Add(gridCate);
                    stackLayouCategoryt.Children.Add(girdMissionNewContinueCount);

                    // displayWidth is read here but the layout below does not use it.
                    double displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                    //두번째 라인
                    Grid gridMissionTitle = new Grid
                    {
                        HeightRequest = 30,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(16, 12, 24, 0)
                    };

                    Label lblMissionTitle = new Label
                    {
                        HeightRequest = 22,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Start,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 16
                    };
                    lblMissionTitle.SetBinding(Label.TextProperty, "MissionName");
                    lblMissionTitle.SetBinding(Label.TextColorProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionContentTitleColorTypeConverter()));

                    Label boxViewBar = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Start,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        HeightRequest = 1,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 12, 0, 0)
                    };
                    boxViewBar.SetBinding(Label.IsVisibleProperty, "IsCompleted");
                    boxViewBar.SetBinding(Label.WidthRequestProperty, new Binding("MissionName", BindingMode.OneWay, new MissionNameWidthConverter()));
                    gridMissionTitle.Children.Add(lblMissionTitle);
                    gridMissionTitle.Children.Add(boxViewBar);

                    stackLayoutContents.Children.Add(stackLayouCategoryt);
                    stackLayoutContents.Children.Add(gridMissionTitle);

                    Xamarin.Forms.Image imgRightButton = new Xamarin.Forms.Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    // Image sources are assigned through the main-thread dispatcher; this pattern
                    // repeats for each image in the row.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgRightButton.Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png");
                    });

                    // Transparent button added after the content and the arrow image, so it lies
                    // on top of the left column and catches taps anywhere there to open the detail
                    // page.
                    Button btnDairy = new Button
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.Transparent,
                        IsEnabled = true
                    };
                    btnDairy.Clicked += MissionDetailView_Clicked;

                    Xamarin.Forms.Label btnLine = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        WidthRequest = 1,
                        Margin = new Thickness(0, 10, 0, 10)
                    };

                    // A 1-unit vertical divider at the start of the right column, inset 10 units
                    // top and bottom.
                    Grid.SetColumn(btnLine, 1);

                    Xamarin.Forms.Image imgActionCheckd = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgActionCheckd.Source = ImageResources.ImageResourceSource("imgdashboardcheckon.png");
                    });
                    // The checked image shows when IsCompleted is true and the unchecked image
                    // when it is false, so the two swap as the row is toggled.
                    imgActionCheckd.SetBinding(Xamarin.Forms.Image.IsVisibleProperty, "IsCompleted");
                    Grid.SetColumn(imgActionCheckd, 1);
                    //실행
                    Xamarin.Forms.Image imgAction = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgAction.Source = ImageResources.ImageResourceSource("imgdashboardcheckoff.png");
                    });
                    imgAction.SetBinding(Xamarin.Forms.Image.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionReverseBoolConverter()));
                    Grid.SetColumn(imgAction, 1);

                    Xamarin.Forms.Image imgActionAuto = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.White,
                    };
                    // When IsCheckableWelveTra is true, the auto image shows with a white
                    // background over the check images. The toggle button is disabled so the user
                    // cannot change that row.
                    imgActionAuto.SetBinding(Xamarin.Forms.Image.IsVisibleProperty, "IsCheckableWelveTra");
                    imgActionAuto.Margin = new Thickness(0, 0, 0, 0);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        imgActionAuto.Source = ImageResources.ImageResourceSource("imgdashboardauto.png");
                    });
                    // The auto image is added after both check images, so it lies above them when
                    // visible.
                    Grid.SetColumn(imgActionAuto, 1);

                    Xamarin.Forms.Button btnAction = new Xamarin.Forms.Button
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.Transparent,
                        CornerRadius = 8,
                        Margin = new Thickness(0, 1, 0, 1),
                    };
                    // Added last, so this transparent button lies above every image in the right
                    // column and receives the check taps.
                    btnAction.SetBinding(Xamarin.Forms.Button.IsEnabledProperty, new Binding("IsCheckableWelveTra", BindingMode.OneWay, new MissionReverseBoolConverter()));
                    btnAction.Clicked += BtnCheck_Clicked;
                    Grid.SetColumn(btnAction, 1);

                    gridTopContents.Children.Add(stackLayoutContents);

                    gridTopContents.Children.Add(imgRightButton);
                    gridTopContents.Children.Add(btnDairy);
                    gridTopContents.Children.Add(btnLine);

                    gridTopContents.Children.Add(imgAction);
                    gridTopContents.Children.Add(imgActionCheckd);
                    gridTopContents.Children.Add(imgActionAuto);
                    gridTopContents.Children.Add(btnAction);

                    // Background height is fixed at 80, replacing the 100 set at creation.
                    nHeight = 80;


                    btnBacksound.HeightRequest = nHeight;
                    grid.Children.Add(btnBacksound);

                    if (gridTopContents.Children.Count > 0)
                    {
                        grid.Children.Add(gridTopContents);
                    }

                    return grid;
                };
                // The template is assigned only once; later refreshes only swap ItemsSource.
                pnllistMission.ItemTemplate = new DataTemplate(dataTemplateMission);
            }

            // IsAllData and ItemsSource are set on every load, including the first.
            pnllistMission.IsAllData = true;
            pnllistMission.ItemsSource = missionInfos;

            if (evtIsActivity != null && m_bFirstLanding)
            {
                m_bFirstLanding = false;
                evtIsActivity.Invoke(null, true);
            }

            // A one-shot timer: it hides the loading indicator one second after the list is bound,
            // and returning false stops it from repeating.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                EvtIsLoading.Invoke(null, false);
                return false;
            });
        }
        private void ImgAlert_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Opens the detail page from a tap on a StackLayout, Grid or Button. GetType is compared
        /// exactly, so subclasses of those types are ignored, and the tapped element's
        /// BindingContext must be a MissionInfoModel.
        /// </summary>
        private void TapGestureRecognizerContent_Tapped(object sender, EventArgs e)
        {
            MissionInfoModel missionInfoModel = null;

            if (sender.GetType() == typeof(StackLayout))
            {
                missionInfoModel = (sender as StackLayout).BindingContext as MissionInfoModel;

            }
            else if (sender.GetType() == typeof(Grid))
            {
                missionInfoModel = (sender as Grid).BindingContext as MissionInfoModel;
            }
            else if (sender.GetType() == typeof(Button))
            {
                missionInfoModel = (sender as Button).BindingContext as MissionInfoModel;
            }
            else
            {
                return;
            }

            if (missionInfoModel == null)
                return;

            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }
            m_MissionDetailPage = new MissionDetailPage_New();
            m_MissionDetailPage.MissionDate = this.m_dtMissionDate;
            m_MissionDetailPage.IsNewLoad = missionInfoModel.IsNew;
            m_MissionDetailPage.MissionLibraryID = missionInfoModel.MissionLibraryID;
            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
            m_MissionDetailPage.InitData();
            missionInfoModel.IsNew = false;
            Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// Opens the detail page for challengeLandingModel.strMissionID if that ID is in the last
        /// loaded list. It needs SetMissionUserList to have run and a landing model to exist. Only
        /// the first match opens; no match does nothing.
        /// </summary>
        public void MissionDetailPageLanding()
        {
            if (this.m_missionInfos.Count > 0)
            {
                for (int i = 0; i < m_missionInfos.Count; i++)
                {
                    if (m_missionInfos[i].MissionLibraryID == challengeLandingModel.strMissionID)
                    {
                        if (m_MissionDetailPage != null)
                        {
                            m_MissionDetailPage = null;
                        }
                        m_MissionDetailPage = new MissionDetailPage_New();
                        m_MissionDetailPage.MissionDate = this.m_dtMissionDate;
                        m_MissionDetailPage.IsNewLoad = m_missionInfos[i].IsNew;
                        m_MissionDetailPage.MissionLibraryID = challengeLandingModel.strMissionID;
                        m_MissionDetailPage.EvtClose += View_EvtClose;
                        m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
                        m_MissionDetailPage.InitData();
                        m_missionInfos[i].IsNew = false;
                        Navigation.PushModalAsync(m_MissionDetailPage, false);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set on the first Dispose so later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposes any open child page, clears the resource dictionary, removes the subviews of
        /// ScrollMainView, and drops the references to the model and the row being checked. The
        /// same cleanup runs whatever the value of disposing.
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

                if(resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;


                // 해제 가능한 관리 구성 요소는 삭제합니다.
                CommonUtils.RemoveSubview(ScrollMainView);

                m_CheckMissionData = null;
                myMissionTodayMissionViewModel = null;
                challengeLandingModel = null;
            }


        }
        
        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // Public entry point; it runs the full cleanup through Dispose(true).
            Dispose(true);
        }
    }
}
