/*
 * Prepares the main dashboard model for display and then builds the dashboard views from it.
 * SetMainDashboardAPIData edits m_clsChargedMainAPIModel in place. It labels, flags and pads the
 * calendar days, and it sets past and completed colors, point texts and measured left margins on
 * every mission list. It also finds the latest body_check image time and adds up a row total in
 * the shared ClsInterfaceSettings singleton. It then binds the model and, on the main thread,
 * calls the view builders in a fixed order, starts a background thread for SetBindingAsync and
 * timing logs, and ends the loading state through events. It reads the dtCurrentDay and dtToDay
 * fields, which are set outside this method; with a null model it only clears IsMainLoading and
 * still runs SetSettings, the binding and the view builders.
 */
using System;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        #region SetMainDashboardAPIData
        /// <summary>
        /// The data pass runs on the calling thread, and only the view building is queued to the
        /// main thread. hasEndLoading decides whether SetIsLoading(false) is called at the end;
        /// passing false leaves the loading indicator as it is.
        /// </summary>
        public void SetMainDashboardAPIData(bool hasEndLoading = true)
        {
            // This try covers the data pass and the queuing only. Anything thrown later, inside
            // the BeginInvokeOnMainThread lambda or the background thread, runs after this method
            // has returned and is not caught here.
            try
            {
                Console.WriteLine("WELVETRA Xamarin - SetMainDashboardAPIData()");
                // Cleared on every call so that the latest body_check time is worked out again
                // from this model's daily missions alone. It stays null when no daily mission
                // qualifies.
                dtCertificateDateTimeLately = null;
                if (this.m_clsChargedMainAPIModel != null)
                {
                    // 캘린더
                    if (this.m_clsChargedMainAPIModel.Calendar != null)
                    {
                        var strWeekTitle = string.Empty;
                        int nIndex = 0;
                        int nPassedDayCount = 0;
                        // Reset here and set again after the loop from nPassedDayCount, so a value
                        // from the previous model is never kept.
                        m_nSelectedDayCount = 0;
                        DateTime dtStart = DateTime.Now;
                        DateTime dtEnd = DateTime.Now;
                        // A time is appended so the start covers the whole first day. If parsing
                        // fails, TryParse sets dtStart to DateTime.MinValue, not to the
                        // DateTime.Now assigned above.
                        DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtStart);
                        // The end gets 23:59:59 so it covers the whole last day.
                        // dtEnd.AddDays(1).Date, used below, is therefore the day after the end
                        // date.
                        DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeEndDateString + " 23:59:59", out dtEnd);
                        foreach (var item in this.m_clsChargedMainAPIModel.Calendar)
                        {
                            // Calendar items are numbered 0, 1, 2 and so on in list order. The
                            // padding days added after this loop get 999 instead.
                            item.Index = nIndex++;
                            strWeekTitle = string.Empty;
                            // Picks the resource string for this weekday. The same switch is
                            // repeated for the padding days further down.
                            switch (item.Date.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    strWeekTitle = AppResources.common_string_24;
                                    break;
                                case DayOfWeek.Monday:
                                    strWeekTitle = AppResources.common_string_25;
                                    break;
                                case DayOfWeek.Tuesday:
                                    strWeekTitle = AppResources.common_string_26;
                                    break;
                                case DayOfWeek.Wednesday:
                                    strWeekTitle = AppResources.common_string_27;
                                    break;
                                case DayOfWeek.Thursday:
                                    strWeekTitle = AppResources.common_string_28;
                                    break;
                                case DayOfWeek.Friday:
                                    strWeekTitle = AppResources.common_string_29;
                                    break;
                                case DayOfWeek.Saturday:
                                    strWeekTitle = AppResources.common_string_30;
                                    break;
                            }
                            item.WeekTitle = strWeekTitle;
                            item.DateDay = item.Date.Day.ToString();

                            // Counts the days from the challenge start up to the current day, both
                            // included. For example, with a start on the 1st and dtCurrentDay on
                            // the 3rd, three items are counted, provided all three are in the
                            // list.
                            if (item.Date <= dtCurrentDay.Date && dtStart.Date <= item.Date)
                            {
                                nPassedDayCount++;
                            }

                            // A day is flagged when it is not in the future and is no later than
                            // the day after the end date. With the end on the 10th and today the
                            // 15th, days up to the 11th are flagged and the 12th to the 15th are
                            // not.
                            if (item.Date <= DateTime.Today.Date && item.Date <= dtEnd.AddDays(1).Date)
                            {
                                item.IsDayFlag = true;
                            }
                            else
                            {
                                item.IsDayFlag = false;
                            }
                            // IsDayActive is set from today first. The selection chain below can
                            // only switch it on, because its final else branch does not reset it.
                            if (item.Date == DateTime.Today.Date)
                            {
                                item.IsToday = true;
                                item.IsDayActive = true;
                            }
                            else
                            {
                                item.IsToday = false;
                                item.IsDayActive = false;
                            }
                            // The selection follows dtCurrentDay but is held between the day
                            // before the start and the day after the end. A current day earlier
                            // than that selects the day before the start, and a later one selects
                            // the day after the end.
                            if (item.Date == dtCurrentDay.Date)
                            {
                                item.IsSelectDay = true;
                                item.IsDayActive = true;
                            }
                            else if (dtCurrentDay.Date < dtStart.AddDays(-1).Date && item.Date == dtStart.AddDays(-1).Date)
                            {
                                item.IsSelectDay = true;
                                item.IsDayActive = true;
                            }
                            else if (dtCurrentDay.Date > dtEnd.AddDays(1).Date && item.Date == dtEnd.AddDays(1).Date)
                            {
                                item.IsSelectDay = true;
                                item.IsDayActive = true;
                            }
                            else
                            {
                                item.IsSelectDay = false;
                            }
                            // Only today gets the Today selected color. Every other day, selected
                            // or not, gets Default.
                            if (item.IsToday)
                            {
                                item.DaySelectedColorType = (int)CalendarColorType.Today;
                            }
                            else
                            {
                                item.DaySelectedColorType = (int)CalendarColorType.Default;
                            }
                            // Clears the success count text on days outside the challenge,
                            // including the day before the start and the day after the end. Days
                            // inside the range keep the text the server sent.
                            if (item.Date < dtStart.Date || item.Date > dtEnd.Date)
                            {
                                item.MissionSuccessCountString = "";
                            }
                            // Selected wins over SelectedToday, and both need IsDayFlag. A
                            // selected future day therefore still gets the Normal color.
                            if (item.IsSelectDay && item.IsDayFlag)
                            {
                                item.DayColorType = (int)CalendarColorType.Selected;
                            }
                            else if (item.IsToday && item.IsDayFlag)
                            {
                                item.DayColorType = (int)CalendarColorType.SelectedToday;
                            }
                            else
                            {
                                item.DayColorType = (int)CalendarColorType.Normal;
                            }
                        }

                        // Caps the count at the last index. For example, 14 items that are all
                        // passed give 14, which is reduced to 13. With an empty calendar the
                        // result is -1.
                        if (nPassedDayCount > this.m_clsChargedMainAPIModel.Calendar.Count - 1)
                        {
                            nPassedDayCount = this.m_clsChargedMainAPIModel.Calendar.Count - 1;
                        }
                        m_nSelectedDayCount = nPassedDayCount;

                        var nListCount = this.m_clsChargedMainAPIModel.Calendar.Count;
                        // Pads the list after the last day. The loop runs 7 - (n % 7) + 1 times:
                        // 10 items give 3 as the remainder, so 5 days are added and the list grows
                        // to 15. An empty list has remainder 0, so it is skipped and Calendar[-1]
                        // is never read.
                        if (nListCount % 7 != 0)
                        {
                            // The padding continues day by day from the date of the last item, not
                            // from the challenge end.
                            var dt = this.m_clsChargedMainAPIModel.Calendar[nListCount - 1].Date;
                            for (int i = 0; i < 7 - nListCount % 7 + 1; i++)
                            {
                                dt = dt.AddDays(1);

                                strWeekTitle = string.Empty;
                                switch (dt.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        strWeekTitle = AppResources.common_string_24;
                                        break;
                                    case DayOfWeek.Monday:
                                        strWeekTitle = AppResources.common_string_25;
                                        break;
                                    case DayOfWeek.Tuesday:
                                        strWeekTitle = AppResources.common_string_26;
                                        break;
                                    case DayOfWeek.Wednesday:
                                        strWeekTitle = AppResources.common_string_27;
                                        break;
                                    case DayOfWeek.Thursday:
                                        strWeekTitle = AppResources.common_string_28;
                                        break;
                                    case DayOfWeek.Friday:
                                        strWeekTitle = AppResources.common_string_29;
                                        break;
                                    case DayOfWeek.Saturday:
                                        strWeekTitle = AppResources.common_string_30;
                                        break;
                                }
                                // Padding days are created unselected, not today, with an empty
                                // count and the DefaultNoSelect selected color. IsDayFlag is left
                                // at its default.
                                var add = new Calendar
                                {
                                    MissionSuccessCount = 0,
                                    MissionSuccessCountString = "",
                                    IsToday = false,
                                    IsSelectDay = false,
                                    Date = dt,
                                    DateDay = dt.Day.ToString(),
                                    WeekTitle = strWeekTitle,
                                    DayColorType = (int)CalendarColorType.Normal,
                                    DaySelectedColorType = (int)CalendarColorType.DefaultNoSelect,
                                    Index = 999,
                                };
                                // The padding is added after the foreach over Calendar has
                                // finished, so the list is not changed while it is being
                                // enumerated. The added days stay in the model, so a later call
                                // over the same model numbers and flags them like ordinary days.
                                this.m_clsChargedMainAPIModel.Calendar.Add(add);
                            }
                        }
                    }


                    // 배너
                    if (this.m_clsChargedMainAPIModel.Banner != null)
                    {
                        // Every non-null banner is made visible; null entries are skipped.
                        foreach (var item in this.m_clsChargedMainAPIModel.Banner)
                        {
                            if (item != null)
                            {
                                item.IsVisibleContent = true;
                            }
                        }
                    }

                    if (this.m_clsChargedMainAPIModel.Contents != null)
                    {
                        // Week보여주기
                        m_nSelectedWeekNum = this.m_clsChargedMainAPIModel.Contents.WeekNum;
                        // The model's own day string is parsed at midnight. If parsing fails, the
                        // result is DateTime.MinValue, which is earlier than any real dtToDay, so
                        // the whole dashboard is then treated as a past day.
                        DateTime clsSelectedDateTime = System.DateTime.Now;
                        DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out clsSelectedDateTime);
                        var isPastDay = false;
                        // isPastDay is worked out once and copied onto every mission card below.
                        if (clsSelectedDateTime.Date.CompareTo(dtToDay.Date) < 0)
                        {
                            isPastDay = true;
                        }

                        // Raised only for today's dashboard with a positive week number. For
                        // example, WeekNum 3 replaces "#COUNT#" in the resource text with "3".
                        if (m_clsChargedMainAPIModel.IsToDay && m_clsChargedMainAPIModel.Contents.WeekNum > 0)
                        {
                            var strValue = AppResources.challenge_mission_detaillist_20.Replace("#COUNT#", m_clsChargedMainAPIModel.Contents.WeekNum.ToString());

                            Console.WriteLine("WELVETRA Xamarin : SetMainDashboardAPIData() -> EvtWeeksToday");
                            EvtWeeksToday?.Invoke(this, strValue);
                        }


                        if (this.m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList != null)
                        {
                            foreach (var item in this.m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList)
                            {
                                if (item != null)
                                {
                                    // Color order for all mission cards: Completed when checked,
                                    // even on a past day, then Past, then Normal.
                                    item.IsPast = isPastDay;
                                    if (item.IsChecked)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Completed;
                                    }
                                    else if (item.IsPast)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Past;
                                    }
                                    else
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Normal;
                                    }
                                    // The "0.#" format keeps at most one decimal, so 2.5 shows as
                                    // "2.5" and 3.0 shows as "3". The result is wrapped as " (" +
                                    // number + common_string_51 + ")".
                                    item.IntegratedCertificatePointText = " (" + item.IntegratedCertificatePoint.ToString("0.#") + AppResources.common_string_51 + ")";

                                    double dblInterval1 = 0.0;
                                    // The point label is placed after the certificate text. Its
                                    // left margin is the measured text width + 8 + 24, for example
                                    // 60 + 8 + 24 = 92, or just 24 when the text is empty.
                                    if (!string.IsNullOrEmpty(item.IntegratedCertificateText))
                                    {
                                        dblInterval1 = TextUtils.GetTextSize(item.IntegratedCertificateText, 1000, 14, null);
                                        dblInterval1 = dblInterval1 + 8;
                                    }

                                    dblInterval1 = dblInterval1 + 24;
                                    item.IntegratedCertificatePointMargin = new Thickness(dblInterval1, 0, 0, 0);

                                    // Builds a done/total text such as "3/5". Its margin is always
                                    // measured, plus 32, because this text is never empty.
                                    item.IntegratedExecuteCountText = item.IntegratedExecuteCount + "/" + item.IntegratedMissionCount;
                                    dblInterval1 = TextUtils.GetTextSize(item.IntegratedExecuteCountText, 1000, 14, null);
                                    dblInterval1 = dblInterval1 + 32;
                                    item.IntegratedExecuteCountMargin = new Thickness(dblInterval1, 0, 0, 0);

                                    item.CurriculumMissionConsecutiveSuccessDaysText = AppResources.challenge_main_challengeinbody_21.Replace("#COUNT#", item.CurriculumMissionConsecutiveSuccessDays.ToString());
                                    // The image counts as present only when the URL is non-empty
                                    // and starts with "http" at position 0. Otherwise both flags
                                    // are turned off; when the image is present,
                                    // IsShowCurriculumMissionConsecutiveSuccessImage keeps
                                    // whatever value it already had.
                                    if (string.IsNullOrEmpty(item.CurriculumMissionConsecutiveSuccessImageURL) || item.CurriculumMissionConsecutiveSuccessImageURL.IndexOf("http") != 0)
                                    {
                                        item.HasCurriculumMissionConsecutiveSuccessImage = false;
                                        item.IsShowCurriculumMissionConsecutiveSuccessImage = false;
                                    }
                                    else
                                    {
                                        item.HasCurriculumMissionConsecutiveSuccessImage = true;
                                    }

                                    // 커리큘럼 일일미션
                                    if (item.CurriculumMissionCardList != null)
                                    {
                                        foreach (var itemInfo in item.CurriculumMissionCardList)
                                        {
                                            if (itemInfo != null)
                                            {
                                                // Child cards take the same past state as their
                                                // category and never open a detail view.
                                                itemInfo.IsPast = isPastDay;
                                                itemInfo.IsDetailView = false;
                                                if (itemInfo.IsChecked)
                                                {
                                                    itemInfo.ContentColorGubun = (int)ContentColorCode.Completed;
                                                }
                                                else if (itemInfo.IsPast)
                                                {
                                                    itemInfo.ContentColorGubun = (int)ContentColorCode.Past;
                                                }
                                                else
                                                {
                                                    itemInfo.ContentColorGubun = (int)ContentColorCode.Normal;
                                                }

                                                // IsPastDisable simply copies the server's IsDisbled
                                                // for these cards.
                                                if (itemInfo.IsDisbled)
                                                {
                                                    itemInfo.IsPastDisable = true;
                                                }
                                                else
                                                {
                                                    itemInfo.IsPastDisable = false;
                                                }

                                                // Curriculum child cards show no point text, unlike
                                                // behavior, daily and weekly missions. Their margin
                                                // is still computed in the same way.
                                                itemInfo.CertificateMissionPointText = "";
                                                dblInterval1 = 0.0;
                                                if (!string.IsNullOrEmpty(itemInfo.CertificateMissionText))
                                                {
                                                    dblInterval1 = TextUtils.GetTextSize(itemInfo.CertificateMissionText, 1000, 14, null);
                                                    dblInterval1 = dblInterval1 + 8;
                                                }

                                                dblInterval1 = dblInterval1 + 24;
                                                itemInfo.CertificateMissionPointMargin = new Thickness(dblInterval1, 0, 0, 0);
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // 1.행동미션
                        if (this.m_clsChargedMainAPIModel.Contents.BehaviorMissionList != null)
                        {
                            foreach (var item in this.m_clsChargedMainAPIModel.Contents.BehaviorMissionList)
                            {
                                if (item != null)
                                {
                                    // Behavior missions take the same past, color, disable and
                                    // margin rules as the curriculum child cards, and they also
                                    // get a point text.
                                    item.IsPast = isPastDay;
                                    item.IsDetailView = false;
                                    if (item.IsChecked)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Completed;
                                    }
                                    else if (item.IsPast)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Past;
                                    }
                                    else
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Normal;
                                    }

                                    if (item.IsDisbled)
                                    {
                                        item.IsPastDisable = true;
                                    }
                                    else
                                    {
                                        item.IsPastDisable = false;
                                    }
                                    item.CertificateMissionPointText = " (" + item.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_51 + ")";
                                    // A Guide mission whose point value is a fraction below 1 is
                                    // switched to Custom_Guide. For example, 0.5 is switched,
                                    // while 1.5 (not below 1) and 0 (a whole number) are not. This
                                    // changes the code in the model itself.
                                    if (item.CertificateMissionPoint % 1 != 0 && item.CertificateMissionPoint < 1 && item.CertificateMissionCode == (int)ChargedCertificateMissionCode.Guide)
                                    {
                                        item.CertificateMissionCode = (int)ChargedCertificateMissionCode.Custom_Guide;
                                    }
                                    var dblInterval1 = 0.0;
                                    if (!string.IsNullOrEmpty(item.CertificateMissionText))
                                    {
                                        dblInterval1 = TextUtils.GetTextSize(item.CertificateMissionText, 1000, 14, null);
                                        dblInterval1 = dblInterval1 + 8;
                                    }

                                    dblInterval1 = dblInterval1 + 24;
                                    item.CertificateMissionPointMargin = new Thickness(dblInterval1, 0, 0, 0);
                                }
                            }
                        }

                        if (this.m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                        {
                            foreach (var item in this.m_clsChargedMainAPIModel.Contents.DailyMissionList)
                            {
                                if (item != null)
                                {
                                    // The landing JSON is read before the try below, so a
                                    // deserialization exception here reaches the outer catch and
                                    // stops the rest of the method, including the view building.
                                    var landingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(item.RendingData, typeof(MissionDetailLandingData));
                                    item.IsPast = isPastDay;
                                    // Daily missions always open a detail view and are never
                                    // disabled, whatever the server sent for them.
                                    item.IsDetailView = true;
                                    item.IsDisbled = false;
                                    if (item.IsChecked)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Completed;
                                    }
                                    else if (item.IsPast)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Past;
                                    }
                                    else
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Normal;
                                    }
                                    item.CertificateMissionPointText = " (" + item.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_51 + ")";
                                    // The same Guide to Custom_Guide rule as for behavior
                                    // missions.
                                    if (item.CertificateMissionPoint % 1 != 0 && item.CertificateMissionPoint < 1 && item.CertificateMissionCode == (int)ChargedCertificateMissionCode.Guide)
                                    {
                                        item.CertificateMissionCode = (int)ChargedCertificateMissionCode.Custom_Guide;
                                    }
                                    var dblInterval1 = 0.0;
                                    if (!string.IsNullOrEmpty(item.CertificateMissionText))
                                    {
                                        dblInterval1 = TextUtils.GetTextSize(item.CertificateMissionText, 1000, 14, null);
                                        dblInterval1 = dblInterval1 + 8;
                                    }

                                    dblInterval1 = dblInterval1 + 24;
                                    item.CertificateMissionPointMargin = new Thickness(dblInterval1, 0, 0, 0);

                                    try
                                    {
                                        // Keeps the latest MissionImageDateTimeUTC among the daily
                                        // missions whose landing category is body_check. The first
                                        // match is always taken while the value is still null.
                                        // Errors in this comparison are ignored so that one bad
                                        // item does not stop the loop.
                                        if (landingData != null && landingData.MissionCategoryCode == ChargedMissionCategoryCode.body_check
                                            && (!dtCertificateDateTimeLately.HasValue || item.MissionImageDateTimeUTC.CompareTo(dtCertificateDateTimeLately) > 0))
                                        {
                                            dtCertificateDateTimeLately = item.MissionImageDateTimeUTC;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        if (this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {
                            foreach (var item in this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList)
                            {
                                if (item != null)
                                {
                                    // As for daily missions, a failure to deserialize the landing
                                    // JSON reaches the outer catch. Weekly missions do not update
                                    // dtCertificateDateTimeLately.
                                    var landingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(item.RendingData, typeof(MissionDetailLandingData));
                                    item.IsPast = isPastDay;
                                    // Weekly missions are handled like daily missions: detail view
                                    // on, disable off, and the same colors, point text and margin.
                                    item.IsDetailView = true;
                                    item.IsDisbled = false;
                                    if (item.IsChecked)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Completed;
                                    }
                                    else if (item.IsPast)
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Past;
                                    }
                                    else
                                    {
                                        item.ContentColorGubun = (int)ContentColorCode.Normal;
                                    }

                                    item.CertificateMissionPointText = " (" + item.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_51 + ")";
                                    if (item.CertificateMissionPoint % 1 != 0 && item.CertificateMissionPoint < 1 && item.CertificateMissionCode == (int)ChargedCertificateMissionCode.Guide)
                                    {
                                        item.CertificateMissionCode = (int)ChargedCertificateMissionCode.Custom_Guide;
                                    }
                                    var dblInterval1 = 0.0;
                                    if (!string.IsNullOrEmpty(item.CertificateMissionText))
                                    {
                                        dblInterval1 = TextUtils.GetTextSize(item.CertificateMissionText, 1000, 14, null);
                                        dblInterval1 = dblInterval1 + 8;
                                    }

                                    dblInterval1 = dblInterval1 + 24;
                                    item.CertificateMissionPointMargin = new Thickness(dblInterval1, 0, 0, 0);
                                }
                            }
                        }
                    }



                    // Fills ChallengeStartDateString2 with the start date in the "yyyy.MM.dd"
                    // pattern. This runs only when the start string is non-empty.
                    if (!String.IsNullOrEmpty(this.m_clsChargedMainAPIModel.ChallengeStartDateString))
                    {
                        DateTime clsStartDateTime = System.DateTime.Now;
                        DateTime.TryParse(this.m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out clsStartDateTime);

                        this.m_clsChargedMainAPIModel.ChallengeStartDateString2 = clsStartDateTime.ToString("yyyy.MM.dd");
                    }


                    // 카운팅
                    ClsInterfaceSettings.getInstance().MainMissionListCount = 0;
                    // The total counts 2 per entry in each mission, addition info and content
                    // list, and 1 per banner, with null entries included. For example, 3 behavior,
                    // 2 daily and 1 banner give 6 + 4 + 1 = 11. The total is reset to 0 just
                    // before this.
                    if (this.m_clsChargedMainAPIModel.Contents != null)
                    {
                        if (this.m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList != null)
                        {
                            foreach (var item in this.m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList)
                            {
                                if (item.CurriculumMissionCardList != null)
                                {
                                    // Only the child cards of each curriculum category are
                                    // counted; the category rows themselves add nothing.
                                    ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (item.CurriculumMissionCardList.Count * 2);
                                }
                            }
                        }

                        if (this.m_clsChargedMainAPIModel.Contents.BehaviorMissionList != null)
                        {
                            ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.Contents.BehaviorMissionList.Count * 2);
                        }

                        if (this.m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                        {
                            ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.Contents.DailyMissionList.Count * 2);
                        }

                        if (this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {
                            ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList.Count * 2);
                        }
                    }

                    if (this.m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count * 2);
                    }

                    if (this.m_clsChargedMainAPIModel.Banner != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.Banner.Count);
                    }

                    if (this.m_clsChargedMainAPIModel.ChallengeContentList != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount = ClsInterfaceSettings.getInstance().MainMissionListCount + (this.m_clsChargedMainAPIModel.ChallengeContentList.Count * 2);
                    }

                    // When nothing is counted, the main loading flag is cleared here. With a
                    // positive total, IsMainLoading is not changed by this method.
                    if (ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                    {
                        ClsInterfaceSettings.getInstance().IsMainLoading = false;
                    }
                }
                else
                {
                    // A null model also clears the main loading flag, and the method still goes on
                    // to SetSettings, the binding and the view building.
                    ClsInterfaceSettings.getInstance().IsMainLoading = false;
                }

                // Runs on the calling thread, before the binding and before any view is built.
                SetSettings();

                // 벤딩
                this.BindingContext = this.m_clsChargedMainAPIModel;
                // 화면 구성
                Device.BeginInvokeOnMainThread(() =>
                    {
                        // The code from here runs on the main thread after this method has
                        // returned. The builders run in this order, starting with the calendar,
                        // and all of them read the model that was just edited and bound.
                        Console.WriteLine("WELVETRA Xamarin - SetMainDashboardAPIData() - 2");
                        SetCalendarData();
                        SetNewCertificateResulView();                        
                        SetBannerView();
                        SetCurriculumMissionCategoryView();
                        SetBehaviorMissionView();
                        SetDailyMissionView();
                        SetWeeklyMissionView();
                        SetDashboardData();
                        SetStateBoardView(); 
                        SetCouponInfoView();
                        SetMarketingView();
                        SetAdditionInfoView();
                        SetNotAppUpdateView();
                        SetChallengeStartEndView();

                        // A new background thread is started from the main thread and runs
                        // alongside the rest of this lambda. Handlers of EvtSetVisibleTabBlank are
                        // therefore called on that thread, and the event may fire before or after
                        // SetIsLoading below.
                        System.Threading.Thread t1 = new System.Threading.Thread(new System.Threading.ThreadStart(()=> {
                            Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart()");
                            SetBindingAsync();

                            // Two timing checkpoints, "Drawed MissionView" and then "End", are
                            // logged only when user debug logging is on and CheckLastLocalTime
                            // returns text. Failures to send the server log are ignored.
                            if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                            {
                                var strTime = ClsInterfaceSettings.getInstance().CheckLastLocalTime("Drawed MissionView");
                                if (!String.IsNullOrEmpty(strTime))
                                {
                                    try
                                    {
                                        Console.WriteLine(strTime);
                                        RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("AccessTimeLog", "", strTime, "", "", "appdebug");
                                    }
                                    catch { }
                                }
                            }

                            if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                            {
                                var strTime = ClsInterfaceSettings.getInstance().CheckLastLocalTime("End");
                                if (!String.IsNullOrEmpty(strTime))
                                {
                                    try
                                    {
                                        Console.WriteLine(strTime);
                                        RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("AccessTimeLog", "", strTime, "", "", "appdebug");
                                    }
                                    catch { }
                                }
                            }

                            Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart() 22222");
                            // Raised only after SetBindingAsync and the timing logs have finished,
                            // with false as the argument.
                            EvtSetVisibleTabBlank?.Invoke(this, false);
                        }));
                        t1.Start();


                        if (hasEndLoading)
                        {
                            // Skipped when the caller passed hasEndLoading as false, so the
                            // loading indicator stays as it is.
                            SetIsLoading(false);
                        }

                        // Prints how long the stopwatch has been running and then stops it.
                        // Nothing is printed if the stopwatch was never created.
                        if (m_swSetMainUI != null)
                        {
                            Console.WriteLine("WELVETRA Xamarin(Speed test-> UI)  : " + m_swSetMainUI.ElapsedMilliseconds + "ms");
                            m_swSetMainUI.Stop();
                        }

                        if (this.m_clsChargedMainAPIModel != null)
                        {
                            // Hidden only when a model exists. With a null model the network error
                            // grid keeps its current visibility.
                            this.gridNetworkError.IsVisible = false;
                        }


                        // Raised on the main thread after the views are built, whatever
                        // hasEndLoading is.
                        EvtNativeLoadingMainView?.Invoke(this, false);

                        if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                        {
                            // The third timing checkpoint, taken after the main-thread work has
                            // been queued and run. It follows the same rules: it is logged only
                            // with debug logging on and non-empty text.
                            var strTime = ClsInterfaceSettings.getInstance().CheckLastLocalTime("SetMainDashboardAPIData Draw");
                            if (!String.IsNullOrEmpty(strTime))
                            {
                                try
                                {
                                    Console.WriteLine(strTime);
                                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("AccessTimeLog", "", strTime, "", "", "appdebug");
                                }
                                catch { }
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                // On a failure in the data pass, both events are still raised with false so that
                // the tab and the native loading view do not stay stuck. SetIsLoading is not
                // called on this path.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);

                // The full exception text is sent to the server log under "Exception". Nothing is
                // thrown back to the caller.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion
    }
}
