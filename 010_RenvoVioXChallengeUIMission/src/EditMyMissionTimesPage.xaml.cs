/*
 * A modal page for editing five daily mission times, each a row with a label, an on/off switch and
 * an hour/minute/meridiem picker. The caller sets DefaultMissionTime, calls InitData with its
 * list, and subscribes to evtSave before showing the page. InitData pads the list to five entries
 * and loads each row from entry i. Picker changes and switch toggles then write straight into the
 * matching entry. The back button sorts the entries by their 24-hour code, renumbers them and
 * hands them to evtSave before closing the page.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class EditMyMissionTimesPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Raised from BackButton_Clicked with the entries sorted by TimeCode. It is invoked
        /// directly, so a subscriber must be attached before the user can press back.
        /// </summary>
        public event EventHandler<List<ClsEditTime>> evtSave;


        /// <summary>
        /// Shared state of the page, set by InitData. Entry i backs row i+1 and is edited in place
        /// by the picker and switch handlers, so InitData must run before the user can interact
        /// with the page.
        /// </summary>
        List<ClsEditTime> m_MyMissionTimes = null;
        /// <summary>
        /// Display text and 24-hour code that InitData builds from DefaultMissionTime (or the
        /// current time) and uses for every padding entry.
        /// </summary>
        string m_strDefaultTimeName;
        string m_strDefaultTimeCode;
        /// <summary>
        /// Parallel to m_Switch and to the first five entries of m_MyMissionTimes, so InitData can
        /// pair row controls with entries by index.
        /// </summary>
        TimePicker[] m_TimePicker;
        Switch[] m_Switch;
        bool disposedValue;

        /// <summary>
        /// Parsed with en-US rules in InitData. For example, "7:30 PM" becomes code "19:30" and a
        /// name of "PM 7:30" with the PM marker replaced by the resource string. A non-empty value
        /// that does not parse makes DateTime.Parse throw out of InitData.
        /// </summary>
        public string DefaultMissionTime { get; set; }

        public EditMyMissionTimesPage()
        {
            InitializeComponent();

            //0 ~ 4
            m_TimePicker = new TimePicker[5];
            m_TimePicker[0] = girdswitchTimer1;
            m_TimePicker[1] = girdswitchTimer2;
            m_TimePicker[2] = girdswitchTimer3;
            m_TimePicker[3] = girdswitchTimer4;
            m_TimePicker[4] = girdswitchTimer5;

            m_Switch = new Switch[5];
            m_Switch[0] = switchTimer1;
            m_Switch[1] = switchTimer2;
            m_Switch[2] = switchTimer3;
            m_Switch[3] = switchTimer4;
            m_Switch[4] = switchTimer5;

            // The helper panel stays hidden once the stored setting is "1", which
            // BaseHelper_evtClose writes. Any other value shows the panel.
            IsVisibleHelperView = Settings.GeneralSettingsHiddenHelperEditMyMissionTimes.Equals("1") ? false : true;
            pnlBaseHelperView.IsVisible = IsVisibleHelperView;

            // The overlay covers the page until OnAppearing hides it.
            this.overlay.IsVisible = true;
        }

        public bool IsVisibleHelperView { get; set; }


        /// <summary>
        /// Hides the overlay at once and posts the row refresh to the main thread. The refresh
        /// needs InitData to have run first; otherwise m_MyMissionTimes is null and only the
        /// overlay is hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.overlay.IsVisible = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Copies each entry's IsTimeChecked onto its switch and hides every picker in both
                // branches. Pickers that SetTimeDisplay made visible therefore start collapsed
                // until their row is tapped. Setting IsToggled can raise Toggled, and
                // Handle_Toggled then writes the same value back.
                if (m_MyMissionTimes != null)
                {
                    if (m_MyMissionTimes[0].IsTimeChecked == true)
                    {
                        switchTimer1.IsToggled = true;
                        girdswitchTimer1.IsVisible = false;
                    }
                    else
                    {
                        switchTimer1.IsToggled = false;
                        girdswitchTimer1.IsVisible = false;
                    }

                    if (m_MyMissionTimes[1].IsTimeChecked == true)
                    {
                        switchTimer2.IsToggled = true;
                        girdswitchTimer2.IsVisible = false;
                    }
                    else
                    {
                        switchTimer2.IsToggled = false;
                        girdswitchTimer2.IsVisible = false;
                    }

                    if (m_MyMissionTimes[2].IsTimeChecked == true)
                    {
                        switchTimer3.IsToggled = true;
                        girdswitchTimer3.IsVisible = false;
                    }
                    else
                    {
                        switchTimer3.IsToggled = false;
                        girdswitchTimer3.IsVisible = false;
                    }

                    if (m_MyMissionTimes[3].IsTimeChecked == true)
                    {
                        switchTimer4.IsToggled = true;
                        girdswitchTimer4.IsVisible = false;
                    }
                    else
                    {
                        switchTimer4.IsToggled = false;
                        girdswitchTimer4.IsVisible = false;
                    }

                    if (m_MyMissionTimes[4].IsTimeChecked == true)
                    {
                        switchTimer5.IsToggled = true;
                        girdswitchTimer5.IsVisible = false;
                    }
                    else
                    {
                        switchTimer5.IsToggled = false;
                        girdswitchTimer5.IsVisible = false;
                    }
                }
                this.overlay.IsVisible = false;
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // A one-shot timer: after one second it forces a full collection across all
            // generations.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false; // runs again, or false to stop
            });
        }

        /// <summary>
        /// Builds the page from the caller's list: it sets the helper texts, gives each picker its
        /// own TimeViewModel, computes the default name and code, and pads the list to five
        /// entries. It then shows the first five names and selects each picker's time. Entries past
        /// the fifth are kept but not shown, and BackButton_Clicked still sorts them with the rest.
        /// </summary>
        public void InitData(List<ClsEditTime> myMissionTimes)
        {
            this.pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
            this.pnlBaseHelperView.HelperMent = AppResources.challenge_mission_mymission_56;

            TimeViewModel timeListView1 = new TimeViewModel();
            TimeViewModel timeListView2 = new TimeViewModel();
            TimeViewModel timeListView3 = new TimeViewModel();
            TimeViewModel timeListView4 = new TimeViewModel();
            TimeViewModel timeListView5 = new TimeViewModel();

            girdswitchTimer1.BindingContext = timeListView1;
            girdswitchTimer2.BindingContext = timeListView2;
            girdswitchTimer3.BindingContext = timeListView3;
            girdswitchTimer4.BindingContext = timeListView4;
            girdswitchTimer5.BindingContext = timeListView5;

            // Falls back to the current clock time when no default is set.
            DateTime strTime = DateTime.Now;
            if (string.IsNullOrEmpty(this.DefaultMissionTime) == false)
            {
                strTime = DateTime.Parse(this.DefaultMissionTime, CultureInfo.CreateSpecificCulture("en-US"));
            }

            string strDummy = strTime.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US"));
            // The en-US "tt h:mm" format puts the meridiem first. For example, 09:05 gives "AM
            // 9:05", and the AM/PM text is then swapped for the localized resource strings. The
            // "HH:mm" code is zero-padded, which keeps the later string sort chronological.
            this.m_strDefaultTimeName = strTime.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
            this.m_strDefaultTimeCode = strTime.ToString("HH:mm", CultureInfo.CreateSpecificCulture("en-US"));

            // Padding keeps the fixed indexes 0 to 4 valid below. A null list becomes a new list.
            // For example, a list of two gets unchecked default entries with TimeIndex 2, 3 and 4.
            if (myMissionTimes == null || myMissionTimes.Count < 5)
            {
                if (myMissionTimes == null)
                {
                    myMissionTimes = new List<ClsEditTime>();
                }

                for (int i = myMissionTimes.Count; i < 5; i++)
                {
                    myMissionTimes.Add(new ClsEditTime()
                    {
                        TimeIndex = i,
                        TimeCode = this.m_strDefaultTimeCode,
                        TimeName = this.m_strDefaultTimeName,
                        IsTimeChecked = false
                    });
                }
            }

            // The caller's list object is kept and mutated, not copied, unless it was null.
            m_MyMissionTimes = myMissionTimes;

            this.lblTimer1.Text = this.m_MyMissionTimes[0].TimeName;
            this.lblTimer2.Text = this.m_MyMissionTimes[1].TimeName;
            this.lblTimer3.Text = this.m_MyMissionTimes[2].TimeName;
            this.lblTimer4.Text = this.m_MyMissionTimes[3].TimeName;
            this.lblTimer5.Text = this.m_MyMissionTimes[4].TimeName;


            // Pairs each row's picker and switch with the entry at the same index.
            for (int i = 0; i < m_TimePicker.Length; i++)
            {
                this.SetTimeDisplay(m_TimePicker[i], m_Switch[i], m_MyMissionTimes[i]);
            }
        }

        /// <summary>
        /// Selects the picker's time from the entry's "HH:mm" code. For example, "19:30" passes
        /// hour "19" and minute "30" to TimeViewModel.GetTime. A code without a colon leaves the
        /// picker's selection as it was.
        /// </summary>
        void SetTimeDisplay(TimePicker timePicker, Switch switchUse, ClsEditTime clsEditTime)
        {
            TimeViewModel viewModel = new TimeViewModel();
            string hour = string.Empty;
            string minute = string.Empty;

            if (clsEditTime.TimeCode.Contains(":"))
            {
                var temp = clsEditTime.TimeCode.Split(':');
                hour = temp[0];
                minute = temp[1];

                timePicker.SelectedItem = viewModel.GetTime(hour, minute);
            }

            // Only shows the picker for a checked entry and never hides it. OnAppearing later
            // collapses all pickers anyway.
            if (clsEditTime.IsTimeChecked == true)
            {
                timePicker.IsVisible = true;
            }

        }

        #region Click Event

        /// <summary>
        /// Sorting by the zero-padded code orders the entries by time of day. For example, "09:30"
        /// sorts before "14:00". The entries are then renumbered so that TimeIndex matches their
        /// new position.
        /// </summary>
        void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            //시간 sort

            var timeLists = m_MyMissionTimes.OrderBy(o => o.TimeCode).ToList();
            // ToList makes a new list, but it holds the same entry objects. Renumbering therefore
            // also changes TimeIndex inside m_MyMissionTimes, whose own order stays unchanged.
            for (int i = 0; i < timeLists.Count; i++)
            {
                timeLists[i].TimeIndex = i;
            }

            evtSave(sender, timeLists);

            // The page is popped without animation after the subscriber has received the list.
            Navigation.PopModalAsync(false);
        }
        #endregion Click Event



        private void BaseHelper_evtClose(object sender, EventArgs e)
        {
            // Storing "1" keeps the helper hidden the next time the page is built.
            Settings.GeneralSettingsHiddenHelperEditMyMissionTimes = "1";
            this.IsVisibleHelperView = false;
        }

        #region Picker Event
        private void Handle_DateSelected(object sender, DateChangedEventArgs e)
        {

        }

        /// <summary>
        /// Turns the picker's hour, minute and meridiem values into a 24-hour time and writes it to
        /// the entry and label of the row that owns the sending picker. For example, "3", "05" with
        /// the PM string becomes 15:05, with code "15:05" and name "PM 3:05" (marker localized).
        /// All parsing happens before any assignment, so a value that fails to parse or cast is
        /// swallowed by the catch and leaves the entry unchanged.
        /// </summary>
        private void Handle_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                var timePicker = (TimePicker)sender;
                int count = (e.NewValue as IList<object>).Count();
                if (count < 1)
                {
                    return;
                }

                var _str00 = (e.NewValue as IList<object>)[0];
                var _str10 = (e.NewValue as IList<object>)[1];
                var str20 = (e.NewValue as IList<object>)[2];
                string str0 = _str00.ToString();
                string str1 = _str10.ToString();
                string str2 = str20.ToString();

                // Twelve with the AM string maps to hour 0, so 12:00 AM gives code "00:00". Twelve
                // with the PM string stays 12, and other PM hours gain 12.
                if (str2.Equals(AppResources.common_string_6) && (int.Parse(str0) == 12))
                {
                    str0 = "0";
                }
                else if (str2.Equals(AppResources.common_string_7) && (int.Parse(str0) == 12))
                {
                    str0 = "12";
                }
                else if (str2.Equals(AppResources.common_string_7))
                {
                    str0 = (int.Parse(str0) + 12).ToString();
                }

                // Any hour of 24 or more wraps to 0 so that the DateTime constructor accepts it.
                if (int.Parse(str0) >= 24)
                {
                    str0 = "0";
                }

                // Only the hour and minute of this fixed date are used, to format the name and the
                // code.
                DateTime dateTimeTemp = new DateTime(1999, 1, 1, int.Parse(str0), int.Parse(str1), 0);

                string selectedTime = dateTimeTemp.ToString("tt h:mm", CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
                string selecteTimeCode = dateTimeTemp.ToString("HH:mm", CultureInfo.CreateSpecificCulture("en-US"));

                // A sender that is none of the five pickers changes nothing.
                if (timePicker == girdswitchTimer1)
                {
                    m_MyMissionTimes[0].TimeCode = selecteTimeCode;
                    m_MyMissionTimes[0].TimeName = selectedTime;
                    this.lblTimer1.Text = m_MyMissionTimes[0].TimeName;
                }
                else if (timePicker == girdswitchTimer2)
                {
                    m_MyMissionTimes[1].TimeCode = selecteTimeCode;
                    m_MyMissionTimes[1].TimeName = selectedTime;
                    this.lblTimer2.Text = m_MyMissionTimes[1].TimeName;
                }
                else if (timePicker == girdswitchTimer3)
                {
                    m_MyMissionTimes[2].TimeCode = selecteTimeCode;
                    m_MyMissionTimes[2].TimeName = selectedTime;
                    this.lblTimer3.Text = m_MyMissionTimes[2].TimeName;
                }
                else if (timePicker == girdswitchTimer4)
                {
                    m_MyMissionTimes[3].TimeCode = selecteTimeCode;
                    m_MyMissionTimes[3].TimeName = selectedTime;
                    this.lblTimer4.Text = m_MyMissionTimes[3].TimeName;
                }
                else if (timePicker == girdswitchTimer5)
                {
                    m_MyMissionTimes[4].TimeCode = selecteTimeCode;
                    m_MyMissionTimes[4].TimeName = selectedTime;
                    this.lblTimer5.Text = m_MyMissionTimes[4].TimeName;
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion Picker Event

        #region Switch Event

        /// <summary>
        /// Tapping a row's grid shows or hides that row's picker. The label takes the active colour
        /// while the picker is open and black while it is closed. Both colours are looked up in
        /// DefaultResource.
        /// </summary>
        private void TimeGrid_Clicked(object sender, EventArgs e)
        {
            Grid gridSelected = (Grid)sender;
            if (gridSelected == gridSetTimer1)
            {
                this.girdswitchTimer1.IsVisible = !this.girdswitchTimer1.IsVisible;

                if (this.girdswitchTimer1.IsVisible)
                {
                    this.lblTimer1.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    this.lblTimer1.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
            else if (gridSelected == gridSetTimer2)
            {
                this.girdswitchTimer2.IsVisible = !this.girdswitchTimer2.IsVisible;
                if (this.girdswitchTimer2.IsVisible)
                {
                    this.lblTimer2.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    this.lblTimer2.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
            else if (gridSelected == gridSetTimer3)
            {
                this.girdswitchTimer3.IsVisible = !this.girdswitchTimer3.IsVisible;
                if (this.girdswitchTimer3.IsVisible)
                {
                    this.lblTimer3.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    this.lblTimer3.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
            else if (gridSelected == gridSetTimer4)
            {
                this.girdswitchTimer4.IsVisible = !this.girdswitchTimer4.IsVisible;
                if (this.girdswitchTimer4.IsVisible)
                {
                    this.lblTimer4.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    this.lblTimer4.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
            else if (gridSelected == gridSetTimer5)
            {
                this.girdswitchTimer5.IsVisible = !this.girdswitchTimer5.IsVisible;
                if (this.girdswitchTimer5.IsVisible)
                {
                    this.lblTimer5.TextColor = (Color)DefaultResource["COLOR_TEXT_ACTIVE"];
                }
                else
                {
                    this.lblTimer5.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                }
            }
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the switch state into the matching entry's IsTimeChecked, which
        /// BackButton_Clicked then returns to the caller. The update is queued on the main thread,
        /// so it lands after the current event finishes.
        /// </summary>
        private void Handle_Toggled(object sender, ToggledEventArgs e)
        {
            Switch toggleSwitch = (Switch)sender;

            Device.BeginInvokeOnMainThread(() =>
            {
                if (toggleSwitch == switchTimer1)
                {
                    m_MyMissionTimes[0].IsTimeChecked = switchTimer1.IsToggled;
                }
                else if (toggleSwitch == switchTimer2)
                {
                    m_MyMissionTimes[1].IsTimeChecked = switchTimer2.IsToggled;
                }
                else if (toggleSwitch == switchTimer3)
                {
                    m_MyMissionTimes[2].IsTimeChecked = switchTimer3.IsToggled;
                }
                else if (toggleSwitch == switchTimer4)
                {
                    m_MyMissionTimes[3].IsTimeChecked = switchTimer4.IsToggled;
                }
                else if (toggleSwitch == switchTimer5)
                {
                    m_MyMissionTimes[4].IsTimeChecked = switchTimer5.IsToggled;
                }
            });
        }

        #endregion Switch Event

        #region Dispose

        /// <summary>
        /// Only records that disposal happened; repeated calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes the page through the protected overload with disposing set to true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion Dispose
    }
}
