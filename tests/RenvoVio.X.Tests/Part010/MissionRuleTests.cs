/*
 * Exercises mission screens and converters: 24-hour codes against 12-hour picker wheels, alarm
 * time text, weekday choice, repeat text, the report calendar, tabs, and category and state
 * converters. Expected texts are looked up in AppResources by key, so they follow the en-US
 * localization that Headless.Init provides. The time page runs on the UI thread. The other pages
 * are built directly on the test thread. The calendar is reached through its private method and
 * field by reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part010
{
    public class MissionRuleTests
    {
        public MissionRuleTests() => Headless.Init();

        /// <summary>
        /// The wheels' third item and the labels compare against these resource texts, not literal
        /// "AM" and "PM".
        /// </summary>
        static string AM => AppResources.common_string_6;
        static string PM => AppResources.common_string_7;

        // 24-hour server time -> the picker's [hour, minute, AM/PM] wheels.
        [Theory]
        [InlineData("0", "05", "12", true)]
        [InlineData("9", "00", "9", true)]
        [InlineData("12", "30", "12", false)]
        [InlineData("15", "07", "3", false)]
        public void TimeViewModel_maps_24_hour_time_to_the_12_hour_wheels(string hour, string min, string wheelHour, bool am)
            => Assert.Equal(new object[] { wheelHour, min, am ? AM : PM }, new TimeViewModel().GetTime(hour, min));

        // The picker's wheels -> the time code saved with the mission and the label shown.
        [Theory]
        [InlineData("12", "05", true, "00:05", "12:05")]
        [InlineData("9", "00", true, "09:00", "9:00")]
        [InlineData("12", "30", false, "12:30", "12:30")]
        [InlineData("3", "07", false, "15:07", "3:07")]
        public void Time_page_turns_the_wheels_into_the_saved_time_code(string hour, string min, bool am, string code, string shown)
        {
            // on the UI thread, as the page runs, each step after what it queued
            List<ClsEditTime> saved = null;
            var page = HeadlessAndroid.UiThread.Run(() => new EditMyMissionTimesPage_New());
            // InitData runs before evtSave is subscribed, so any save raised during setup is not
            // recorded.
            HeadlessAndroid.UiThread.Run(() => page.InitData(null));
            page.evtSave += (s, list) => saved = list;
            // Lets what InitData queued run before the wheels are set, so it cannot overwrite the
            // new selection.
            HeadlessAndroid.UiThread.WaitIdle();

            // Setting the wheels is what produces the time code. For 3, 07, PM the code is 15:07
            // and the label reads 3:07. For 12, 05, AM the code is 00:05, because 12 AM is hour
            // zero.
            HeadlessAndroid.UiThread.Run(() => page.FindByName<RenvoVio.X.Challenge.UI.Mission.TimePicker>("girdswitchTimer1").SelectedItem = new ObservableCollection<object> { hour, min, am ? AM : PM });
            HeadlessAndroid.UiThread.WaitIdle();
            // The header's left button saves, raising evtSave with the edited times.
            HeadlessAndroid.UiThread.Run(() => page.FindByName<Button>("btnHeaderLeft").SendClicked());
            HeadlessAndroid.UiThread.WaitIdle();

            // The label is the AM or PM text, a space, then the hour without a leading zero.
            Assert.Equal((am ? AM : PM) + " " + shown, HeadlessAndroid.UiThread.Run(() => page.FindByName<Label>("lblTimer1").Text));
            Assert.Contains(saved, t => t.TimeCode == code);
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("13:30,09:05", "AM 9:05, PM 1:30")]
        public void MissionTimeConverter_lists_sorted_alarm_times_or_the_no_time_text(string times, string shown)
        {
            var culture = CultureInfo.CurrentCulture;
            // The converter formats with the current culture rather than its culture argument, so
            // the culture is pinned here and restored in finally.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // "13:30,09:05" is expected sorted, with 9:05 first. A null input yields the
                // no-time text after the same prefix.
                string expected = AppResources.challenge_mission_mymission_29 + ": "
                    + (shown == null ? AppResources.challenge_mission_mymission_40 : shown.Replace("AM", AM).Replace("PM", PM));
                Assert.Equal(expected, new MissionTimeConverter().Convert(times, typeof(string), null, CultureInfo.InvariantCulture));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void Week_page_keeps_at_least_one_day_and_saves_the_choice()
        {
            // Day 1 starts as the only checked day.
            var page = new EditMyMissionWeekPage();
            var week = Enumerable.Range(0, 7).Select(i => new ClsEditWeek { WeekIndex = i, IsWeekChecked = i == 1 }).ToList();
            page.InitData(week);
            List<ClsEditWeek> saved = null;
            page.evtSave += (s, list) => saved = list;

            page.FindByName<ListCheckBox2>("chkWeek1").IsChecked = false;   // the last checked day
            page.FindByName<ListCheckBox2>("chkWeek3").IsChecked = true;
            page.FindByName<Button>("btnHeaderLeft").SendClicked();

            // Unchecking day 1 is expected to be refused, so it stays checked next to the added
            // day 3.
            Assert.Equal(new[] { 1, 3 }, saved.Where(w => w.IsWeekChecked).Select(w => w.WeekIndex));
        }

        [Theory]
        [InlineData("MO,WE", "challenge_mission_mymission_48, challenge_mission_mymission_50", "MO, WE")]
        [InlineData("SU,MO,TU,WE,TH,FR,SA", "challenge_mission_mymission_30", "SU, MO, TU, WE, TH, FR, SA")]
        public void New_mission_repeat_text_lists_the_default_days_or_every_day(string defaultWeek, string text, string code)
        {
            var vm = new AddMyMissionPageViewModel(new ContentPage(), new RenvoVio.X.Base.Resource.Style.DefaultStyle());
            // All seven days give the single every-day text, while RepeatWeeksCode still lists
            // each day with ", ".
            vm.MissionLibrary = new MissionLibraryModel { StoryCUID = "1", DefaultMissionWeek = defaultWeek };

            // Expected texts are resolved by key through reflection and joined in the given order.
            string expected = string.Join(", ", text.Split(", ").Select(k => typeof(AppResources).GetProperty(k).GetValue(null)));
            Assert.Equal(expected, vm.RepeatWeeks);
            Assert.Equal(code, vm.RepeatWeeksCode);
        }

        // Report calendar: 7 weekday titles, blanks up to the 1st's weekday, then one cell per day by DayType.
        [Fact]
        public void Report_calendar_turns_day_types_into_cells()
        {
            ClsInterfaceSettings.getInstance().ChallengeStartDate = "2024-03-01";   // a Friday
            ClsInterfaceSettings.getInstance().ChallengeEndDate = "2024-03-31";
            var view = new MyMissionReportView(new ContentPage());
            // The cells are dated 2024-03-01 to 2024-03-06 in order, one per DayType, the last
            // being an unknown type.
            var days = new[] { "X", "DONE", "FAIL", "NONE", "NOTYET", "?" }
                .Select((t, i) => new MissionDayListModel { DayType = t, MissionDate = $"2024-03-{i + 1:00}" }).ToList();

            // The member names are checked only at run time, so renaming SetMissionCalendar or
            // listCalendarData fails here as a null reference.
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(MyMissionReportView).GetMethod("SetMissionCalendar", flags).Invoke(view, new object[] { days });
            var cells = (List<ClsMyMissionCalendarItemVO>)typeof(MyMissionReportView).GetField("listCalendarData", flags).GetValue(view);

            Assert.All(cells.Take(7), c => Assert.Equal(MyMissionCalendarItemView.TYPE_WEEKDAY_TITLE, c.Type));
            // With Sunday-first weeks, Friday is index 5, so five blank cells precede the 1st. Day
            // cells therefore start at index 12.
            Assert.All(cells.Skip(7).Take(5), c => Assert.Equal(MyMissionCalendarItemView.TYPE_EMPTY_DAY, c.Type));
            Assert.Equal(new[] {
                MyMissionCalendarItemView.TYPE_NOT_CHALLENGE_DAY, MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION_COMPLETE,
                MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_WITH_MISSION, MyMissionCalendarItemView.TYPE_CHALLENGE_DAY,
                MyMissionCalendarItemView.TYPE_CHALLENGE_DAY_FUTURE, MyMissionCalendarItemView.TYPE_EMPTY_DAY }, cells.Skip(12).Select(c => c.Type));
            // The first day cell shows "1" and carries its date as yyyyMMdd.
            Assert.Equal(new[] { "1", "20240301" }, new[] { cells[12].DateTitle, cells[12].Datetime });
        }

        [Fact]
        public void My_mission_tabs_show_one_content_grid_each()
        {
            // Tab index 0 is the starting tab; the test then switches to the second and third
            // tabs.
            var page = new MyMissionPage(new ChallengeLandingModel(), 0);
            bool[] Shown() => new[] { 1, 2, 3 }.Select(i => page.FindByName<Grid>("gridContentTab" + i).IsVisible).ToArray();

            page.FindByName<Button>("btnTab2").SendClicked();
            Assert.Equal(new[] { false, true, false }, Shown());
            // The second tab is expected to hold exactly one report view.
            Assert.IsType<MyMissionReportView>(page.FindByName<Grid>("gridContentTab2").Children.Single());
            page.FindByName<Button>("btnTab3").SendClicked();
            Assert.Equal(new[] { false, false, true }, Shown());
        }

        /// <summary>
        /// Passes no parameter, a target of object and the invariant culture, so converters see
        /// only the value.
        /// </summary>
        static object Convert(IValueConverter c, object v) => c.Convert(v, typeof(object), null, CultureInfo.InvariantCulture);

        [Theory]
        [InlineData("CHECK", "challenge_mission_mymission_today_4", "#00BCD4")]
        [InlineData("NUTRITION", "challenge_mission_mymission_today_1", "#8BC34A")]
        [InlineData("EXERCISE", "challenge_mission_mymission_today_2", "#E91E63")]
        [InlineData("LIFE", "challenge_mission_mymission_today_3", "#3F51B5")]
        [InlineData("OTHER", "challenge_mission_mymission_today_5", "#000000")]
        public void Mission_category_gives_its_name_and_colour(string category, string nameKey, string color)
        {
            Assert.Equal(typeof(AppResources).GetProperty(nameKey).GetValue(null), Convert(new MissionCategoryNameConverter(), category));
            // The category colour converter is compared as a hex string, unlike the certificate
            // colour converter, which returns a Color.
            Assert.Equal(color, Convert(new MissionCategoryColorConverter(), category));
        }

        // Certificate states: 1 pending, 2 waiting, 3/33 passed, 4 failed, other none.
        [Theory]
        [InlineData(1, "challenge_main_inchallenge_premium_17", "#9E9E9E")]
        [InlineData(2, "challenge_main_inchallenge_premium_18", "#9E9E9E")]
        [InlineData(33, "challenge_main_inchallenge_premium_19", "#73E8A8")]
        [InlineData(4, "challenge_main_inchallenge_premium_20", "#FF7D7D")]
        [InlineData(0, null, "#9E9E9E")]
        public void Certificate_state_gives_its_name_and_colour(int state, string nameKey, string color)
        {
            // State 0 is expected to give an empty string rather than null. State 33 gives the
            // same passed text as 3.
            Assert.Equal(nameKey == null ? "" : typeof(AppResources).GetProperty(nameKey).GetValue(null), Convert(new CertificateMissionCategoryNameConverter(), state));
            Assert.Equal(Color.FromHex(color), Convert(new CertificateMissionCategoryColorConverter(), state));
        }

        [Fact]
        public void Mission_state_converters_hide_and_grey_by_completion_diary_and_thumbnail()
        {
            // A completed mission hides its alert, and a missing diary makes the diary element
            // visible.
            Assert.Equal(new object[] { false, true }, new object[] { Convert(new MissionAlertCompletedConverter(), true), Convert(new IsExistDiaryConverter(), false) });
            Assert.Equal(Color.FromHex("#9E9E9E"), Convert(new MissionNameColorConverter(), true));
            Assert.Equal(Color.FromHex("#424242"), Convert(new MissionContentTitleColorTypeConverter(), false));
            // A thumbnail URL shows the thumbnail and hides the default image; an empty time shows
            // the no-time alert.
            Assert.Equal(new object[] { true, false, true }, new object[] {
                Convert(new ThumbnailIsVisibleConverter(), "http://x/t.jpg"), Convert(new ThumbnailDefaultIsVisibleConverter(), "http://x/t.jpg"), Convert(new MissionAlertNoneTimeConverter(), "") });
        }
    }
}
