/*
 * Builds a three-column time picker on top of Syncfusion's SfPicker, with twelve hours, sixty
 * zero-padded minutes and a two-entry format column. The constructor fills the columns through
 * PopulateTimeCollection and binds them as ItemsSource with matching column headers. It also
 * subscribes to SelectionChanged, which passes each change to UpdateDays.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Syncfusion.SfPicker.XForms;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Resource.Resx;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class TimePicker : SfPicker
    {

        public ObservableCollection<object> Time { get; set; }
        /// <summary>
        /// Minute, Hour and Format are the column collections. Time holds them in the order hour,
        /// minute, format, and that order must match Headers and the value lists TimeViewModel
        /// produces.
        /// </summary>
        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;
        public ObservableCollection<object> Format;

        public ObservableCollection<string> Headers { get; set; }

        public TimePicker()
        {
            Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Format = new ObservableCollection<object>();

            Headers = new ObservableCollection<string>();
            // Column header captions are uppercase on Android and title case on other platforms,
            // and the column order is the same on both.
            if (Device.RuntimePlatform == "Android")
            {
                Headers.Add("HOUR");
                Headers.Add("MINUTE");
                Headers.Add("FORMAT");
            }
            else
            {
                Headers.Add("Hour");
                Headers.Add("Minute");
                Headers.Add("Format");
            }

            ShowFooter = true;
            ShowHeader = true;
            ShowColumnHeader = true;
            HeaderText = "TIME PICKER";
            PopulateTimeCollection();

            ItemsSource = Time;
            ColumnHeaderText = Headers;

            SelectionChanged += CustomDatePicker_SelectionChanged;
        }

        void CustomDatePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDays(Time, e);
        }


        public void UpdateDays(
          ObservableCollection<object> Time, SelectionChangedEventArgs e)
        {
            // Returns early unless the previous and the new selection are both non-empty lists,
            // for example on a first selection where OldValue is null.
            if (e.OldValue == null ||
                (e.OldValue as System.Collections.Generic.IList<object>).Count < 1 ||
                e.NewValue == null ||
                (e.NewValue as System.Collections.Generic.IList<object>).Count < 1
                )
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    bool checkdate = false;

                    if (e.OldValue != null && e.NewValue != null)
                    {
                        if ((e.OldValue as System.Collections.IList)[1] != (e.NewValue as System.Collections.IList)[1])
                        {
                            checkdate = true;
                        }
                        if ((e.OldValue as System.Collections.IList)[0] != (e.NewValue as System.Collections.IList)[0])
                        {
                            checkdate = true;
                        }
                        if ((e.OldValue as System.Collections.IList)[2] != (e.NewValue as System.Collections.IList)[2])
                        {
                            checkdate = true;
                        }
                    }
                }
                catch
                {

                }

            });
        }
        void PopulateTimeCollection()
        {
            // Hours run from 1 to 12 as strings with no padding, so hour 9 is "9".
            for (int i = 1; i <= 12; i++)
            {

                Hour.Add(i.ToString());
            }

            for (int i = 0; i < 60; i++)
            {
                // Minutes below 10 get a leading zero, which gives "00" to "59", the same form
                // TimeViewModel produces.
                if (i < 10)
                {
                    Minute.Add("0" + i);
                }
                else
                {
                    Minute.Add(i.ToString());
                }
            }
            // The two format entries come from resources. TimeViewModel chooses between the same
            // two strings, so a selection it builds can match these items.
            Format.Add(AppResources.common_string_6);
            Format.Add(AppResources.common_string_7);

            Time.Add(Hour);
            Time.Add(Minute);
            Time.Add(Format);
        }


    }
}
