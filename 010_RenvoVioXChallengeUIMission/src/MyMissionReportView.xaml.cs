/*
 * Shows a month calendar of mission days, completion statistics with an achievement graph, and a
 * paged list of mission cards for the current challenge. Two separate view-model instances send
 * the month report request (calendar and statistics) and the mission-list request. Each request
 * sets its own pending flag before sending and clears it in its success or failure handler, and
 * SetIsLoading merges both flags into one loading event. m_dtSelectedDate is kept inside the
 * challenge months and drives the report request and the month label. m_nPageNo and m_bIsPageAll
 * drive the list request and decide whether cards are appended or rebuilt, and Initialize must run
 * after construction to load anything.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XX = RenvoVio.X.Base.Resource.Resx;
using XU = RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MyMissionReportView : ContentView, IDisposable
    {
        #region [Constant Field]
        // Various constant Fields
        private const string CALENDAR_TYPE_X = "X";             //챌린지 기간 아님
        /// <summary>
        /// Together with CALENDAR_TYPE_X, these strings are matched against
        /// MissionDayListModel.DayType in SetMissionCalendar. Any DayType not listed falls through
        /// to TYPE_EMPTY_DAY.
        /// </summary>
        private const string CALENDAR_TYPE_DONE = "DONE";       //미션완료
        private const string CALENDAR_TYPE_FAIL = "FAIL";       //미션진행
        private const string CALENDAR_TYPE_NONE = "NONE";       //미션없음
        private const string CALENDAR_TYPE_NOTYET = "NOTYET";   //미래(이후 일자)
        #endregion

        #region [Variables]
        /// <summary>
        /// Calendar grid that is created anew on every report response and added to
        /// gridCalenderView; the previous one is only removed, never reused.
        /// </summary>
        private XU.GridClickableView GrdView;

        /// <summary>
        /// Kept so the open detail page can be disposed before another one is created, when it
        /// closes, and in Dispose.
        /// </summary>
        private MyMissionCalendarDetailPage m_MyMissionCalendarDetailPage;
        private MissionLibraryPage_New m_MissionLibraryPage;
        /// <summary>
        /// Receives only mission-list results (SetMissionList). It is a separate instance from the
        /// one below, so each has its own handlers subscribed exactly once and its own
        /// MissionReportMissionListView to clear.
        /// </summary>
        private MyMissionReportViewModel myMissionReportListViewModel;
        /// <summary>
        /// Receives only month report results, which feed the calendar and the statistics.
        /// </summary>
        private MyMissionReportViewModel myMissionReportViewModel;
        /// <summary>
        /// Grid items in display order: seven weekday headers, then blank cells up to the month's
        /// first weekday, then one cell per server day.
        /// </summary>
        private List<ClsMyMissionCalendarItemVO> listCalendarData;
        /// <summary>
        /// The constructor fixes the day at 2, and only the year and month are read afterwards. Day
        /// 2 exists in every month, so AddMonths never has to clamp it (2 Jan + 1 month = 2 Feb).
        /// </summary>
        private DateTime m_dtSelectedDate = DateTime.Now;

        /// <summary>
        /// Passed to each view model's constructor.
        /// </summary>
        private Page page;

        /// <summary>
        /// One-based list page. In append mode SetMissionList starts at index (m_nPageNo - 1) * 10,
        /// so page 3 starts at index 20.
        /// </summary>
        private int m_nPageNo;
        /// <summary>
        /// True asks the server for all pages, and SetMissionList rebuilds every card. False
        /// appends only the current page's cards.
        /// </summary>
        private bool m_bIsPageAll;

        /// <summary>
        /// One pending flag per request. Loading is reported as finished only when both are false.
        /// </summary>
        private bool m_bRequestMissionReport;
        private bool m_bRequestMissionReport_MissionList;
        #endregion

        #region [EventHandler]
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }
        /// <summary>
        /// Raised with a null sender. True is sent at once; false is sent after a one-second timer.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Invoked directly for every card message, and the subscriber's Task is returned to the
        /// card. A subscriber must therefore be attached before cards can raise it.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        /// <summary>
        /// Forwards the card as sender, which SetMissionStop later casts back to a card.
        /// </summary>
        public event EventHandler evtStopMission;
        /// <summary>
        /// Forwards updates raised by the calendar detail page.
        /// </summary>
        public event EventHandler<bool> EvtUpdate;

        #endregion
        public MyMissionReportView(Page page)
        {
            this.page = page;
            InitializeComponent();
            m_nPageNo = 1;
            m_bIsPageAll = false;
            // Start at day 2 of the current month; see m_dtSelectedDate.
            m_dtSelectedDate = new DateTime(m_dtSelectedDate.Year, m_dtSelectedDate.Month, 2);
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            // On a parse failure TryParse leaves DateTime.MinValue in the out value, not the
            // DateTime.Now assigned above.
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeStartDate + " 00:00:00", out dtStart);
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtEnd);
            // Year * 12 + Month turns a date into a month index, so months compare without days
            // (2024-03 gives 24291, 2024-04 gives 24292). Example: today is 2024-05 and the
            // challenge runs 2024-01 to 2024-03, so the selection becomes 2024-03-02.
            if (m_dtSelectedDate.Year * 12 + m_dtSelectedDate.Month
                < dtStart.Year * 12 + dtStart.Month)
            {
                m_dtSelectedDate = new DateTime(dtStart.Year, dtStart.Month, 2);
            }
            if (m_dtSelectedDate.Year * 12 + m_dtSelectedDate.Month
                > dtEnd.Year * 12 + dtEnd.Month)
            {
                m_dtSelectedDate = new DateTime(dtEnd.Year, dtEnd.Month, 2);
            }

            // Here the load-more button is disabled; Initialize disables the add-mission button
            // under the same condition.
            if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                btnAddViewMission.IsEnabled = false;
            }
        }

        #region [API]
        /// <summary>
        /// Switches to append mode without resetting m_nPageNo, refreshes the month label and
        /// arrows, and then sends both requests.
        /// </summary>
        public void Initialize()
        {
            m_bIsPageAll = false;
            if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                btnAddMission.IsEnabled = false;
            }

            // Runs before the request so the arrows and label match the month being requested.
            SetSelectedDate();
            RequestGetMissionReport();
            RequestGetMissionReport_MissionList();
        }

        /// <summary>
        /// Full reload: with m_bIsPageAll true the list request asks for every page, and
        /// SetMissionList replaces all cards.
        /// </summary>
        public void UpdateData()
        {
            m_bIsPageAll = true;
            RequestGetMissionReport();
            RequestGetMissionReport_MissionList();
        }
        #endregion
        #region [Function]
        /// <summary>
        /// Builds mission cards into pnlMissionCardList and wires each card's events back to this
        /// view, then updates the count and panel visibility.
        /// </summary>
        private void SetMissionList(ObservableCollection<MissionReportMissionListModel> data)
        {
            try
            {
                // Rebuild mode: existing cards are disposed before the children are cleared. The
                // exact type check skips subclasses and other child views.
                if (m_bIsPageAll)
                {
                    if (pnlMissionCardList != null)
                    {
                        for (int i = 0; i < pnlMissionCardList.Children.Count; i++)
                        {
                            if (pnlMissionCardList.Children[i].GetType() == typeof(MyMissionReportCardView))
                            {
                                ((MyMissionReportCardView)pnlMissionCardList.Children[i]).Dispose();
                            }
                        }
                    }
                    pnlMissionCardList.Children.Clear();
                    // Each card gets the same seven handlers in both branches. Loading, update,
                    // stop-complete, page and close events route back through this view.
                    for (int i = 0; i < data.Count; i++)
                    {
                        MyMissionReportCardView myMissionReportView = new MyMissionReportCardView();
                        myMissionReportView.SetMissionData(data[i]);
                        myMissionReportView.evtMessageBox += PnlMyMissionReportCardView_EvtMessageBox;
                        myMissionReportView.evtShowPage += PnlMyMissionReportCardView_EvtShowPage;
                        myMissionReportView.evtClose += PnlMyMissionReportCardView_EvtClose;
                        myMissionReportView.evtStopMission += PnlMyMissionReportCardView_EvtStopMission;
                        myMissionReportView.EvtIsLoading += MyMissionReportCardView_EvtIsLoading;
                        myMissionReportView.evtUpdate += MyMissionReportCardView_EvtUpdate;
                        myMissionReportView.evtCompleteMissionStop += MyMissionReportCardView_EvtCompleteMissionStop;
                        pnlMissionCardList.Children.Add(myMissionReportView);
                    }
                }
                else
                {
                    // Append mode skips items already shown on earlier pages. Example: m_nPageNo 2
                    // with 25 items adds cards for indexes 10 to 24; with fewer items than the
                    // offset, nothing is added.
                    for (int i = ((m_nPageNo - 1) * 10); i < data.Count; i++)
                    {
                        MyMissionReportCardView myMissionReportView = new MyMissionReportCardView();
                        myMissionReportView.SetMissionData(data[i]);
                        myMissionReportView.evtMessageBox += PnlMyMissionReportCardView_EvtMessageBox;
                        myMissionReportView.evtShowPage += PnlMyMissionReportCardView_EvtShowPage;
                        myMissionReportView.evtClose += PnlMyMissionReportCardView_EvtClose;
                        myMissionReportView.evtStopMission += PnlMyMissionReportCardView_EvtStopMission;
                        myMissionReportView.EvtIsLoading += MyMissionReportCardView_EvtIsLoading;
                        myMissionReportView.evtUpdate += MyMissionReportCardView_EvtUpdate;
                        myMissionReportView.evtCompleteMissionStop += MyMissionReportCardView_EvtCompleteMissionStop;
                        pnlMissionCardList.Children.Add(myMissionReportView);
                    }
                }
            }
            catch (Exception ex)
            { Console.WriteLine(ex.ToString()); }

            // Runs even when building cards threw, because the catch above writes the exception to
            // the console and continues.
            SetTotalMissionCount(data);
        }
        //임시로 넣어 놓은 Total Cnt
        private void SetTotalMissionCount(ObservableCollection<MissionReportMissionListModel> data)
        {
            if (data != null && data.Count > 0)
            {
                int nCount = 0;
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].MissionStatus == "ING")
                    {
                        nCount++;
                    }
                }
                lblMissionCount.Text = XX.AppResources.challenge_mission_myreport_7.Replace("#COUNT#", nCount.ToString());
                pnlMissionCardList.IsVisible = true;

                // Only the last item's IsExistNext decides whether the load-more panel is shown.
                if (!data[data.Count - 1].IsExistNext)
                {
                    pnlAddViewMission.IsVisible = false;
                }
                else
                {
                    pnlAddViewMission.IsVisible = true;
                }
                pnlNoMisson.IsVisible = false;
            }
            else
            {
                lblMissionCount.Text = string.Empty;
                pnlMissionCardList.IsVisible = false;
                pnlAddViewMission.IsVisible = false;
                pnlNoMisson.IsVisible = true;
            }
        }

        /// <summary>
        /// A card update triggers a full reload of the report and every loaded list page.
        /// </summary>
        private void MyMissionReportCardView_EvtUpdate(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Reports a card's loading state with the same one-second delayed hide as SetIsLoading,
        /// without checking this view's request flags.
        /// </summary>
        private void MyMissionReportCardView_EvtIsLoading(object sender, bool isLoading)
        {
            if (isLoading)
            {
                EvtIsLoading?.Invoke(null, true);
            }
            else
            {
                // The callback returns false, so the timer fires once; it clears loading and then
                // forces a collection.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading?.Invoke(null, false);
                    GC.Collect();
                    return false;
                });
            }
        }

        #region [Service]

        /// <summary>
        /// Marks the report request pending, creates its view model on first use, clears that
        /// model's list collection, and posts the form for the selected month.
        /// </summary>
        private void RequestGetMissionReport()
        {
            m_bRequestMissionReport = true;
            SetIsLoading();

            ClsVariableSettings csIsetings = ClsInterfaceSettings.getInstance();

            if (myMissionReportViewModel == null)
            {
                myMissionReportViewModel = new MyMissionReportViewModel(page);
                myMissionReportViewModel.evtFail += MyMissionReportViewModel_EvtFail;
                myMissionReportViewModel.EvtGetMissionReportData += MyMissionReportViewModel_EvtGetMissionReportData;
            }
            if (myMissionReportViewModel.MissionReportMissionListView != null)
            {
                myMissionReportViewModel.MissionReportMissionListView.Clear();
            }
            // ReportDate is the selected month with day 02, for example "2024-03-02".
            myMissionReportViewModel.RequestGetMissionReport(new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ReportDate", m_dtSelectedDate.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            }));
        }

        /// <summary>
        /// Only the pending flag is cleared, so the calendar and statistics from the previous
        /// response stay on screen.
        /// </summary>
        private void MyMissionReportViewModel_EvtFail(object sender, EventArgs e)
        {
            m_bRequestMissionReport = false;
            SetIsLoading();
        }
        /// <summary>
        /// Any exception while building the calendar or statistics is swallowed. The finally block
        /// still clears the flag so loading can end.
        /// </summary>
        private void MyMissionReportViewModel_EvtGetMissionReportData(object sender, MissionReportModel data)
        {
            try
            {
                SetMissionCalendar(data.MissionDayList);
                SetTotalState(data);
            }
            catch (Exception) { }
            finally
            {
                m_bRequestMissionReport = false;
                SetIsLoading();
            }

        }

        /// <summary>
        /// Marks the list request pending, creates its view model on first use, clears its
        /// collection, and asks for page m_nPageNo, or for all pages when m_bIsPageAll is set.
        /// </summary>
        private void RequestGetMissionReport_MissionList()
        {
            m_bRequestMissionReport_MissionList = true;
            SetIsLoading();
            if (myMissionReportListViewModel == null)
            {
                myMissionReportListViewModel = new MyMissionReportViewModel(page);
                myMissionReportListViewModel.EvtGetMissionReportMissionListData += MyMissionReportViewModel_EvtGetMissionReportMissionListData;
                myMissionReportListViewModel.evtFail += MyMissionReportListViewModel_EvtFail;
            }
            // The server receives the flag as lowercase "true" or "false".
            string strIsPageAll = m_bIsPageAll ? "true" : "false";
            myMissionReportListViewModel.MissionReportMissionListView.Clear();
            myMissionReportListViewModel.RequestGetMissionReport_MissionList(new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                new KeyValuePair<string, string>("IsPageAll", strIsPageAll),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
    }));
        }

        /// <summary>
        /// A failed list request is passed on as an empty list. Rebuild mode then removes all
        /// cards, and SetTotalMissionCount shows the no-mission panel.
        /// </summary>
        private void MyMissionReportListViewModel_EvtFail(object sender, EventArgs e)
        {
            ObservableCollection<MissionReportMissionListModel> data = new ObservableCollection<MissionReportMissionListModel>();
            SetMissionList(data);
            m_bRequestMissionReport_MissionList = false;
            SetIsLoading();
        }

        /// <summary>
        /// The list is applied before the flag is cleared, so loading ends after the cards are
        /// built.
        /// </summary>
        private void MyMissionReportViewModel_EvtGetMissionReportMissionListData(object sender, ObservableCollection<MissionReportMissionListModel> data)
        {
            SetMissionList(data);
            m_bRequestMissionReport_MissionList = false;
            SetIsLoading();
        }

        /// <summary>
        /// Fills the finished and unfinished day labels and replaces the achievement graph, using
        /// dashes when the total mission count is zero or missing.
        /// </summary>
        private void SetTotalState(MissionReportModel data)
        {
            int nTotal = 0;
            int nAchieveCnt = 0;
            // A missing or non-numeric value parses to 0, and a total of 0 switches every display
            // to dashes.
            int.TryParse(data.MissionTotalCount, out nTotal);
            int.TryParse(data.MissionCompleteCount, out nAchieveCnt);

            //미션 통계

            if (nTotal <= 0)
            {
                lblFinished.Text = "-";
                lblUnFinished.Text = "-";
            }
            else
            {
                // Both labels use the same resource template, with #DAY# replaced by the completed
                // and the failed day counts.
                lblFinished.Text = XX.AppResources.challenge_mission_myreport_3.Replace("#DAY#", data.CompleteDayCount);
                lblUnFinished.Text = XX.AppResources.challenge_mission_myreport_3.Replace("#DAY#", data.FailDayCount);
            }

            lblFinished.HorizontalTextAlignment = TextAlignment.Center;
            lblUnFinished.HorizontalTextAlignment = TextAlignment.Center;

            //미션 달성도
            int nMissionGraphLayoutWidth = 328;
            // 328 / 3.85 * 1.85 is about 157.6. The cap below lowers it to 150 and the cast keeps
            // 150, so with these constants the width is always 150.
            float fMissionGraphStrokeWidth = nMissionGraphLayoutWidth / 3.85f * 1.85f;

            int nMissionGraphStrokeWidthMax = 150;
            fMissionGraphStrokeWidth = 
                fMissionGraphStrokeWidth > nMissionGraphStrokeWidthMax 
                ? nMissionGraphStrokeWidthMax 
                : fMissionGraphStrokeWidth;

            fMissionGraphStrokeWidth = (int)fMissionGraphStrokeWidth;

            float fPercent = 0;
            // The rate is truncated, so "73.9" gives 73. The buckets are: above 80 gives 5, above
            // 60 gives 4, above 40 gives 3, above 20 gives 2, otherwise 1. 73 gives 4, and exactly
            // 80 also gives 4.
            float.TryParse(data.MissionRate, out fPercent);
            int nPercent = (int)(fPercent);
            int nData = 1;

            if (nPercent > 80)
                nData = 5;
            else if (nPercent > 60)
                nData = 4;
            else if (nPercent > 40)
                nData = 3;
            else if (nPercent > 20)
                nData = 2;

            string strPercent = nPercent.ToString();
            string strSuffix = "%";
            string strAchieveCnt = nAchieveCnt.ToString();
            string strTotal = nTotal.ToString();
            // With no missions, the percent, suffix and count texts all become dashes or empty.
            if (nTotal <= 0)
            {
                strPercent = "-";
                strSuffix = "";
                strAchieveCnt = "-";
                strTotal = "-";
            }
            // The graph receives the stroke width and its cap, the numeric percent and its text,
            // "achieved / total" as the count line, a resource caption, false, and the bucket from
            // 1 to 5.
            Challenge.UI.Base.ClsAchieveGraph achieveGraph = new Challenge.UI.Base.ClsAchieveGraph(
                    fMissionGraphStrokeWidth
                    , nMissionGraphStrokeWidthMax
                    , nPercent
                    , strPercent
                    , strSuffix
                    , strAchieveCnt + " / " + strTotal
                    , XX.AppResources.challenge_mission_mymission_55
                    , false
                    , nData);

            // Each call replaces the graph in column 1 of gridAchieveGraph.
            for (int i = gridAchieveGraph.Children.Count - 1; i >= 0; i--)
            {
                // Iterating from the end means RemoveAt never shifts an index that has not been
                // visited yet.
                if (gridAchieveGraph.Children[i] is Challenge.UI.Base.ClsAchieveGraph)
                {
                    gridAchieveGraph.Children.RemoveAt(i);
                }
            }
            gridAchieveGraph.Children.Add(achieveGraph);
            Grid.SetColumn(achieveGraph, 1);
        }

        /// <summary>
        /// Sends loading true while either request is pending. Otherwise it sends false after one
        /// second through a single-shot timer that also forces a collection.
        /// </summary>
        private void SetIsLoading()
        {
            if (m_bRequestMissionReport
                || m_bRequestMissionReport_MissionList)
            {
                EvtIsLoading?.Invoke(null, true);
            }
            else
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading?.Invoke(null, false);
                    GC.Collect();
                    return false;
                });
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the month calendar from the server's day list, starting from the weekday
        /// headers and then the leading blanks for the selected month.
        /// </summary>
        private void SetMissionCalendar(List<MissionDayListModel> missionDayList)
        {
            // The old grid is removed before the new one is built, so an exception later in this
            // method leaves the calendar empty.
            GrdView?.Children.Clear();
            gridCalenderView?.Children.Clear();

            if (listCalendarData != null)
            {
                listCalendarData.Clear();
            }
            listCalendarData = null;
            listCalendarData = new List<ClsMyMissionCalendarItemVO>()
            {
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_47, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_48, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_49, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_50, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_51, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_52, Datetime = ""},
                new ClsMyMissionCalendarItemVO(){Type = MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, DateTitle = XX.AppResources.challenge_mission_mymission_53, Datetime = ""}
            };

            // The first day of the selected month sets how many blank cells come before day 1.
            DateTime firstDate = new DateTime(m_dtSelectedDate.Year, m_dtSelectedDate.Month, 1);

            // The enum name does not depend on culture. Sunday is not matched and stays at 0,
            // which fits a Sunday-first header row; a month starting on Wednesday gets 3 blanks.
            string firstWeekday = firstDate.DayOfWeek.ToString();
            int weekdayPos = 0;
            switch (firstWeekday)
            {
                case "Monday": weekdayPos = 1; break;
                case "Tuesday": weekdayPos = 2; break;
                case "Wednesday": weekdayPos = 3; break;
                case "Thursday": weekdayPos = 4; break;
                case "Friday": weekdayPos = 5; break;
                case "Saturday": weekdayPos = 6; break;
            }
            for (int i = 0; i < weekdayPos; i++)
            {
                listCalendarData.Add(new ClsMyMissionCalendarItemVO { Type = MyMissionCalendarItemView.TYPE_EMPTY_DAY, DateTitle = " ", Datetime = "" });
            }

            // Cells follow the order the server returns, with no sorting or filling of gaps here.
            for (int i = 0; i < missionDayList.Count; i++)
            {
                int itemType = MyMissionCalendarItemView.TYPE_EMPTY_DAY;
                switch (missionDayList[i].DayType)
                {
                    case CALENDAR_TYPE_X: itemType = MyMissionCalendarItemView.TYPE_NOT_CHALLENGE_DAY; break;
                    case CALENDAR_TYPE_DONE: itemType = MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION_COMPLETE; break;
                    case CALENDAR_TYPE_FAIL: itemType = MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION; break;
                    case CALENDAR_TYPE_NONE: itemType = MyMissionCalendarItemView.TYPE_CHALLENGE_DAY; break;
                    case CALENDAR_TYPE_NOTYET: itemType = MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_FUTURE; break;
                }
                // DateTime.Parse throws on an unreadable date. The caller's empty catch swallows
                // it, and no grid is added for that response.
                DateTime ConvMissionDate = DateTime.Parse(missionDayList[i].MissionDate);
                // Datetime is stored as "yyyyMMdd" so ClickedGridItem can parse it back with
                // ParseExact.
                listCalendarData.Add(new ClsMyMissionCalendarItemVO { Type = itemType, DateTitle = ConvMissionDate.Day.ToString(), Datetime = ConvMissionDate.ToString("yyyyMMdd") });
            }

            // Seven columns, so the header row and each week line up. The command passes the
            // tapped item to ClickedGridItem.
            GrdView = new XU.GridClickableView(typeof(MyMissionCalendarItemView), 7, 32f)
            {
                ItemsSource = listCalendarData,
                Command = new Command(ClickedGridItem),
                Margin = new Thickness(16, 0, 16, 0)
            };
            gridCalenderView.Children.Add(GrdView);
        }

        /// <summary>
        /// Enables each month arrow only when a further challenge month exists in that direction,
        /// mirrors the arrows onto the blank buttons, and sets the label to "yyyy.MM" (for example
        /// 2024.03). When the start date equals the selected month, the left arrow is disabled.
        /// </summary>
        private void SetSelectedDate()
        {
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeStartDate + " 00:00:00", out dtStart);
            DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtEnd);

            if (m_dtSelectedDate.Year * 12 + m_dtSelectedDate.Month
                <= dtStart.Year * 12 + dtStart.Month)
            {
                btnDateTimeLeft.IsEnabled = false;
            }
            else
            {
                btnDateTimeLeft.IsEnabled = true;
            }
            if (m_dtSelectedDate.Year * 12 + m_dtSelectedDate.Month
                >= dtEnd.Year * 12 + dtEnd.Month)
            {
                btnDateTimeRight.IsEnabled = false;
            }
            else
            {
                btnDateTimeRight.IsEnabled = true;
            }
            btnDateTimeLeftBlank.IsEnabled = btnDateTimeLeft.IsEnabled;
            btnDateTimeRightBlank.IsEnabled = btnDateTimeRight.IsEnabled;
            lblDateTime.Text = m_dtSelectedDate.ToString("yyyy.MM");
        }
        #endregion

        /// <summary>
        /// Opens a fresh detail page for the tapped day.
        /// </summary>
        private void ClickedGridItem(object item)
        {
            ClsMyMissionCalendarItemVO item_data = (ClsMyMissionCalendarItemVO)item;

            // Only DONE and FAIL days are clickable; headers, blanks, non-challenge, no-mission
            // and future days are ignored.
            if (item_data.Type != MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION_COMPLETE
                && item_data.Type != MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION)
            {
                //클릭 방지
                return;
            }

            DateTime selectedDay = DateTime.ParseExact(item_data.Datetime, "yyyyMMdd", null);

            // An earlier detail page is disposed before a new one replaces it.
            if (m_MyMissionCalendarDetailPage != null)
            {
                m_MyMissionCalendarDetailPage.Dispose();
                m_MyMissionCalendarDetailPage = null;
            }

            m_MyMissionCalendarDetailPage = new MyMissionCalendarDetailPage();
            m_MyMissionCalendarDetailPage.evtClose += M_MyMissionCalendarDetailPage_evtClose;
            m_MyMissionCalendarDetailPage.EvtUpdate += M_MyMissionCalendarDetailPage_EvtUpdate;
            // The day is set before the page is pushed, so it opens on that date.
            m_MyMissionCalendarDetailPage.InitData(selectedDay);
            this.Navigation.PushModalAsync(m_MyMissionCalendarDetailPage, false);
        }

        /// <summary>
        /// Reloads everything first when the detail page asks for a refresh, then disposes it, pops
        /// the modal and forces a full collection.
        /// </summary>
        private void M_MyMissionCalendarDetailPage_evtClose(object sender, bool bRefresh)
        {
            if (bRefresh)
            {
                UpdateData();
            }

            if (m_MyMissionCalendarDetailPage != null)
            {
                m_MyMissionCalendarDetailPage.Dispose();
            }
            m_MyMissionCalendarDetailPage = null;
            this.Navigation.PopModalAsync(false);
            //버튼을 눌러서 열었을때
            GC.Collect(GC.MaxGeneration);
        }

        private void M_MyMissionCalendarDetailPage_EvtUpdate(object sender, bool e)
        {
            // Passes the detail page's sender and flag straight to this view's subscribers.
            EvtUpdate.Invoke(sender, e);
        }

        /// <summary>
        /// Only the month report is re-requested, because the mission list does not depend on the
        /// selected month.
        /// </summary>
        private void DateTimeLeft_Clicked(object sender, EventArgs e)
        {
            m_dtSelectedDate = m_dtSelectedDate.AddMonths(-1);
            SetSelectedDate();
            RequestGetMissionReport();
        }

        /// <summary>
        /// The same flow one month later. SetSelectedDate disables this arrow at the last challenge
        /// month.
        /// </summary>
        private void DateTimeRight_Clicked(object sender, EventArgs e)
        {
            m_dtSelectedDate = m_dtSelectedDate.AddMonths(1);
            SetSelectedDate();
            RequestGetMissionReport();
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            e.PropertyName.Equals("Height");
        }

        /// <summary>
        /// Returns the subscriber's Task so the card can await the button choice.
        /// </summary>
        private Task PnlMyMissionReportCardView_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            return evtMessageBox(strTitle, strMent, strButtonName);
        }
        /// <summary>
        /// Shows whatever page the card built as a modal over this view's navigation.
        /// </summary>
        private void PnlMyMissionReportCardView_EvtShowPage(object sender, ContentPage e)
        {
            this.Navigation.PushModalAsync(e, false);
        }
        /// <summary>
        /// Closes the modal a card opened and forces a full collection.
        /// </summary>
        private void PnlMyMissionReportCardView_EvtClose(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Forwards the card as sender so the handler can later pass it to SetMissionStop.
        /// </summary>
        private void PnlMyMissionReportCardView_EvtStopMission(object sender, EventArgs e)
        {
            evtStopMission(sender, e);
        }

        /// <summary>
        /// After a card finishes stopping a mission, every loaded page is reloaded.
        /// </summary>
        private void MyMissionReportCardView_EvtCompleteMissionStop(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// The sender must be a MyMissionReportCardView, such as the sender from evtStopMission;
        /// otherwise the cast throws.
        /// </summary>
        public void SetMissionStop(object sender)
        {
            MyMissionReportCardView myMissionReportCardView = (MyMissionReportCardView)sender;
            myMissionReportCardView.RequestSetMissionStop();
        }

        /// <summary>
        /// Closing the mission library disposes both modal pages this view may own, pops the modal
        /// and drops both references.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MyMissionCalendarDetailPage != null)
            {
                m_MyMissionCalendarDetailPage.Dispose();
            }
            if (m_MissionLibraryPage != null)
            {
                m_MissionLibraryPage.Dispose();
            }

            this.Navigation.PopModalAsync(false);
            m_MyMissionCalendarDetailPage = null;
            m_MissionLibraryPage = null;
            GC.Collect(GC.MaxGeneration);

        }
        /// <summary>
        /// Opens a new mission library page and keeps it so View_EvtClose or Dispose can dispose it
        /// later.
        /// </summary>
        private void AddMission_Clicked(object sender, EventArgs e)
        {
            if (m_MissionLibraryPage != null)
            {
                m_MissionLibraryPage = null;
            }

            m_MissionLibraryPage = new MissionLibraryPage_New();
            m_MissionLibraryPage.evtClose += View_EvtClose;
            m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_EvtAdd;
            this.Navigation.PushModalAsync(m_MissionLibraryPage, false);
        }

        /// <summary>
        /// After a mission is added, the report and the full mission list are reloaded.
        /// </summary>
        private void M_MissionLibraryPage_EvtAdd(object sender, string e)
        {
            // The library modal is popped before the reload starts.
            this.Navigation.PopModalAsync(false);
            UpdateData();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Loads the next page in append mode. The response goes to SetMissionList, which adds
        /// items from index (m_nPageNo - 1) * 10.
        /// </summary>
        private void AddViewMission_Clicked(object sender, EventArgs e)
        {
            m_bIsPageAll = false;
            m_bRequestMissionReport_MissionList = true;
            SetIsLoading();
            if (myMissionReportListViewModel != null)
            {
                // The page number is raised only when the list view model exists, that is, after
                // the first list request.
                m_nPageNo++;
                myMissionReportListViewModel.RequestGetMissionReport_MissionList(new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                        new KeyValuePair<string, string>("IsPageAll", "false"),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
                    }));
            }
        }
        

        #region IDisposable
        /// <summary>
        /// Set on the first Dispose call, so later calls do nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Disposes the modal pages this view owns, clears the resource dictionary, removes
        /// subviews and drops references to the grid, view models and calendar data.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if (m_MyMissionCalendarDetailPage != null)
                {
                    m_MyMissionCalendarDetailPage.Dispose();
                }
                m_MyMissionCalendarDetailPage = null;
                if (m_MissionLibraryPage != null)
                {
                    m_MissionLibraryPage.Dispose();
                }
                m_MissionLibraryPage = null;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(ScrollMainView, null);
                GrdView = null;
                myMissionReportListViewModel = null;
                myMissionReportViewModel = null;
                if (listCalendarData != null)
                {
                    listCalendarData.Clear();
                }
                listCalendarData = null;
            }
        }
        /// <summary>
        /// Runs the same teardown as Dispose(bool) with disposing set to true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
