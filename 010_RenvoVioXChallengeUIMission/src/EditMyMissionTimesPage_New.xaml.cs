/*
 * Shows an editor for a mission's notification time. InitData fills a shared list of time entries,
 * and creates five default entries when it receives none. The picker's selection handler turns the
 * chosen hour, minute and AM/PM label into a stored "HH:mm" code and a localized display name for
 * the first entry. The back button sorts the entries by code, renumbers them, hands them to
 * evtSave subscribers and closes the modal page. The helper panel stays hidden once the user has
 * closed it, because a stored setting is checked each time the page is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Style;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// EditMyMissionTimesPage
    /// (설명) My미션의 알림 시간을 설정 및 수정
    /// </summary>
    public partial class EditMyMissionTimesPage_New : ContentPage, IDisposable
    {
        #region 내부 속성

        /// <summary>
        /// The list is shared by InitData, Handle_SelectionChanged and BackButton_Clicked. Only
        /// entry 0 is changed by the picker.
        /// </summary>
        List<ClsEditTime> m_MyMissionTimes;
        /// <summary>
        /// The display form, e.g. "PM 3:05" with AM/PM swapped for the localized labels. The
        /// matching code field holds the 24-hour form "15:05".
        /// </summary>
        string m_strDefaultTimeName;
        string m_strDefaultTimeCode;
        private TimePicker[] m_TimePicker;
        private Switch[] m_Switch;

        #endregion

        /// <summary>
        /// DefaultMissionTime 값을 설정하거나 반환합니다.
        /// DefaultMissionTime 시각 설정
        /// </summary>
        public string DefaultMissionTime { get; set; }
        /// <summary>
        /// Raised from the back button with the sorted and renumbered entries.
        /// </summary>
        public event EventHandler<List<ClsEditTime>> evtSave;
        public bool IsVisibleHelperView { get; set; }


        public EditMyMissionTimesPage_New()
        {
            InitializeComponent();
            // Only one picker is wired up, so the loop in InitData touches only entry 0.
            m_TimePicker = new TimePicker[1];
            m_TimePicker[0] = girdswitchTimer1;

            m_Switch = new Switch[1];

            // The helper is shown unless the stored setting is "1", which BaseHelper_evtClose
            // writes.
            IsVisibleHelperView = RenvoVio.X.Base.Interface.Settings.GeneralSettingsHiddenHelperEditMyMissionTimes.Equals("1") ? false : true;
            pnlBaseHelperView.IsVisible = IsVisibleHelperView;

            overlay.IsVisible = true;
        }

        /// <summary>
        /// OnAppearing 이벤트 핸들러
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            overlay.IsVisible = false;

            // Posted to the main thread. The picker is revealed only when InitData has already
            // supplied a list.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (m_MyMissionTimes != null)
                {
                    girdswitchTimer1.IsVisible = true;
                }
                overlay.IsVisible = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Returning false makes this timer run once, so a full collection is forced a single
            // time, one second after the page disappears.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });

        }


        /// <summary>
        /// 화면 초기화.
        /// </summary>
        public void InitData(List<ClsEditTime> myMissionTimes)
        {
            pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
            pnlBaseHelperView.HelperMent = AppResources.challenge_mission_mymission_56;

            TimeViewModel timeViewModel = new TimeViewModel();
            girdswitchTimer1.BindingContext = timeViewModel;
            DateTime now = DateTime.Now;
            // DefaultMissionTime is parsed with en-US rules, e.g. "3:05 PM" gives 15:05. Without
            // it, the current time becomes the default.
            if (!string.IsNullOrEmpty(DefaultMissionTime))
            {
                now = DateTime.Parse(DefaultMissionTime, CultureInfo.CreateSpecificCulture("en-US"));
            }
            now.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US"));
            m_strDefaultTimeName = now.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
            m_strDefaultTimeCode = now.ToString("HH:mm", CultureInfo.CreateSpecificCulture("en-US"));

            // Defaults are used only for a null or empty list. A non-empty list is kept as given,
            // even with fewer than five entries. The loop starts at Count, which is 0 here, so it
            // adds entries 0 to 4, all checked and all set to the default time.
            if (myMissionTimes == null || myMissionTimes.Count < 1)
            {
                if (myMissionTimes == null)
                {
                    myMissionTimes = new List<ClsEditTime>();
                }

                for (int i = myMissionTimes.Count; i < 5; i++)
                {
                    myMissionTimes.Add(new ClsEditTime() { TimeIndex = i, TimeCode = m_strDefaultTimeCode, TimeName = m_strDefaultTimeName, IsTimeChecked = true });
                }
            }
            // The reference to the caller's list is stored, so later edits change the caller's
            // entry objects.
            m_MyMissionTimes = myMissionTimes;

            //바뀐 상태로 저장
            lblTimer1.Text = m_MyMissionTimes[0].TimeName;
            // The loop is bounded by the number of pickers, so at least one entry must exist.
            for (int i = 0; i < m_TimePicker.Length; i++)
            {
                SetTimeDisplay(m_TimePicker[i], m_Switch[i], m_MyMissionTimes[i]);
            }
        }

        /// <summary>
        /// 시간표시
        /// </summary>
        /// <param name="timePicker"></param>
        /// <param name="switchUse"></param>
        /// <param name="clsEditTime"></param>
        private void SetTimeDisplay(TimePicker timePicker, Switch switchUse, ClsEditTime clsEditTime)
        {
            TimeViewModel timeViewModel = new TimeViewModel();
            string Hour = string.Empty;
            string Minute = string.Empty;
            // A code without ':' leaves the picker's selection as it was.
            if(clsEditTime.TimeCode.Contains(":"))
            {
                var timecode = clsEditTime.TimeCode.Split(':');
                Hour = timecode[0];
                Minute = timecode[1];

                timePicker.SelectedItem = timeViewModel.GetTime(Hour, Minute);
            }
            // A checked entry shows its picker. An unchecked entry does not hide it here.
            if (clsEditTime.IsTimeChecked)
            {
                timePicker.IsVisible = true;
            }
        }

        #region 이벤트 처리

        /// <summary>
        /// 화면을 닫으면서 설정된 값을 리턴합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            //정렬 리스트
            var sortList = m_MyMissionTimes.OrderBy(o => o.TimeCode).ToList();

            // The "HH:mm" codes are zero-padded, so sorting them as strings gives time order, e.g.
            // "09:30" before "14:00". The sorted list holds the same objects, so the renumbered
            // TimeIndex values also appear in m_MyMissionTimes.
            for (int i = 0; i < sortList.Count; i++)
            {
                sortList[i].TimeIndex = i;
            }

            // Subscribers get the sorted list before the modal page is popped without animation.
            this.evtSave(sender, sortList);
            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// 화살표 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseHelper_evtClose(object sender, EventArgs e)
        {
            // Storing "1" makes the next page built hide the helper panel.
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsHiddenHelperEditMyMissionTimes = "1";
            IsVisibleHelperView = false;
        }

        /// <summary>
        /// 변경되는 날짜
        /// </summary>
        private void Handle_DateSelected(object sender, DateChangedEventArgs e)
        {
        }

        /// <summary>
        /// 변경되는 시간
        /// </summary>
        private void Handle_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Any cast or parse failure lands in the empty catch, so the entry and the label keep
            // their previous values.
            try
            {
                TimePicker timePicker = (TimePicker)sender;
                // The new value is read as hour, minute and localized AM/PM label, in that order.
                // An empty selection is ignored.
                if ((e.NewValue as IList<Object>).Count < 1)
                {
                    return;
                }

                string Hour = (e.NewValue as IList<Object>)[0].ToString();
                string Minute = (e.NewValue as IList<Object>)[1].ToString();
                string AM = (e.NewValue as IList<Object>)[2].ToString();

                // Converting to 24-hour time: AM 12 becomes 0 and PM 12 stays 12. Any other PM
                // hour gets 12 added, e.g. PM 3 becomes 15. AM hours are kept as they are.
                if (AM.Equals(AppResources.common_string_6) && int.Parse(Hour) == 12)
                {
                    Hour = "0";
                }
                else if (AM.Equals(AppResources.common_string_7) && int.Parse(Hour) == 12)
                {
                    Hour = "12";
                }
                else if (AM.Equals(AppResources.common_string_7))
                {
                    Hour = (int.Parse(Hour) + 12).ToString();
                }

                // This wraps any hour of 24 or more to 0, so the DateTime constructor below gets a
                // valid hour.
                if (int.Parse(Hour) >= 24)
                {
                    Hour = "0";
                }

                // The fixed date is there only to format the time, e.g. 15:07 gives the name "PM
                // 3:07" (localized) and the code "15:07".
                DateTime date = new DateTime(1999, 1, 1, int.Parse(Hour), int.Parse(Minute), 0);

                string strProfileTime = date.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
                string strTimeCode = date.ToString("HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                // Only the first picker writes back, and it writes to entry 0.
                if (timePicker == girdswitchTimer1)
                {
                    m_MyMissionTimes[0].TimeCode = strTimeCode;
                    m_MyMissionTimes[0].TimeName = strProfileTime;

                    lblTimer1.Text = m_MyMissionTimes[0].TimeName;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 알림 시간별 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeGrid_Clicked(object sender, EventArgs e)
        {
            //데이터 픽커 클릭
            if ((Grid)sender == gridSetTimer1)
            {
                // Each tap on the row opens or closes the picker, and the label colour follows:
                // the active colour while it is open, black when it is closed.
                girdswitchTimer1.IsVisible = !girdswitchTimer1.IsVisible;
                //글씨 붉은색으로
                if (girdswitchTimer1.IsVisible)
                {
                    lblTimer1.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    lblTimer1.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 시간 알림 ON/OFF 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Handle_Toggled(object sender, ToggledEventArgs e)
        {
            Switch switchUse = (Switch)sender;
            Device.BeginInvokeOnMainThread(() => {

            });
        }

        #endregion

        #region -- IDisposable Support --

        /// <summary>
        /// Dispose only sets this flag, so calls after the first do nothing further.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
