/*
 * A Syncfusion SfPicker with five columns: month, day, year, hour and minute. The columns are
 * string collections nested inside Date, which serves as the ItemsSource. On each selection
 * change, when the month or day differs, the day column is rebuilt on the main thread, sized by
 * DateTime.DaysInMonth for the selected year and month.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class DateTimePicker : SfPicker
    {

        internal Dictionary<string, string> Months { get; set; }
        /// <summary>
        /// Holds the column collections in the order month, day, year, hour, minute; UpdateDays
        /// reads and replaces entries by these indexes.
        /// </summary>
        public ObservableCollection<object> Date { get; set; }
        internal ObservableCollection<object> Day { get; set; }
        internal ObservableCollection<object> Month { get; set; }
        internal ObservableCollection<object> Year { get; set; }
        internal ObservableCollection<object> Hour { get; set; }
        internal ObservableCollection<object> Minute { get; set; }

        public ObservableCollection<string> Headers { get; set; }

        public DateTimePicker()
        {
            Months = new Dictionary<string, string>();

            Date = new ObservableCollection<object>();
            Day = new ObservableCollection<object>();
            Month = new ObservableCollection<object>();
            Year = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();

            // Header order must match the column order added in PopulateDateCollection.
            Headers.Add("Month");
            Headers.Add("Day");
            Headers.Add("Year");
            Headers.Add("Hour");
            Headers.Add("Minute");

            this.HeaderText = "Date Time Picker";

            // The columns are filled before ItemsSource is set, so the picker receives complete
            // data.
            PopulateDateCollection();

            this.ItemsSource = Date;
            this.ColumnHeaderText = Headers;

            this.SelectionChanged += CustomDatePicker_SelectionChanged;

            this.ShowFooter = true;
            this.ShowHeader = true;
            this.ShowColumnHeader = true;
        }

        void CustomDatePicker_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            UpdateDays(this.Date, e);
        }

        public void UpdateDays(ObservableCollection<object> Date, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Runs on the main thread because it replaces an entry in the bound Date collection.
            Device.BeginInvokeOnMainThread(() =>
            {


                try
                {
                    bool flag = false;

                    // The first selection can carry a null OldValue, in which case nothing is
                    // rebuilt.
                    if (e.OldValue != null && e.NewValue != null)
                    {
                        // Index 1 is the day column and index 0 is the month column.
                        if ((e.OldValue as System.Collections.IList)[1] != (e.NewValue as System.Collections.IList)[1])
                        {
                            flag = true;
                        }
                        if ((e.OldValue as System.Collections.IList)[0] != (e.NewValue as System.Collections.IList)[0])
                        {
                            flag = true;
                        }
                    }

                    if (flag)
                    {
                        ObservableCollection<object> dates = new ObservableCollection<object>();



                        // The month column holds month numbers and the year column holds years.
                        int n = int.Parse((e.NewValue as System.Collections.IList)[0].ToString());
                        int i;
                        {
                            // Parse or range failures fall into the catch below, which ignores
                            // them and leaves the columns unchanged.
                            i = int.Parse((e.NewValue as System.Collections.IList)[2].ToString());
                            // For example, month 2 with year 2024 yields "01" to "29", and with
                            // year 2023 yields "01" to "28".
                            for (int j = 1; j <= DateTime.DaysInMonth(i, n); j++)
                            {
                                // Days 1 to 9 are zero-padded to match the initial day strings.
                                if (j < 10)
                                    dates.Add("0" + j);
                                else
                                    dates.Add(j.ToString());
                            }
                        }

                        // The day column, at index 1 in Date, is replaced by the new list of days.
                        if (dates.Count > 0)
                        {
                            // Replacing only entry 1 keeps the month at index 0 and the year at
                            // index 2 that the parses rely on.
                            Date.RemoveAt(1);
                            Date.Insert(1, dates);
                        }
                    }
                }
                catch
                {

                }
            });
        }

        private void PopulateDateCollection()
        {
            #region Month
            for (int i = 1; i <= 12; i++)
            {
                // Months are unpadded "1" to "12", so int.Parse on column 0 reads them directly.
                Month.Add(i.ToString());
            }
            #endregion

            #region Year
            // Years run from 1990 through 2049.
            for (int i = 1990; i < 2050; i++)
            {
                Year.Add(i.ToString());
            }
            #endregion

            #region Day
            // The initial day count follows the current month; for example, in February 2023 it
            // gives 28 days.
            for (int i = 1; i <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month); i++)
            {
                if (i < 10)
                    Day.Add("0" + i);
                else
                    Day.Add(i.ToString());
            }
            #endregion

            #region Hour
            for (int i = 1; i <= 24; i++)
            {
                // Hours are "01" to "24".
                if (i < 10)
                    Hour.Add("0" + i.ToString());
                else
                    Hour.Add(i.ToString());
            }
            #endregion

            #region Minute
            for (int i = 0; i < 60; i++)
            {
                // Minutes are "00" to "59".
                if (i < 10)
                    Minute.Add("0" + i);
                else
                    Minute.Add(i.ToString());
            }
            #endregion

            // This adding order fixes indexes 0 to 4, which UpdateDays depends on.
            Date.Add(Month);
            Date.Add(Day);
            Date.Add(Year);
            Date.Add(Hour);
            Date.Add(Minute);

        }

    }
}
