/*
 * Converts 24-hour times into the hour, minute and format triple that the three-column picker
 * shows. The constructor sets StartTime from the current clock, and GetTime builds the same shape
 * from an hour and a minute given as strings.
 */
using RenvoVio.X.Base.Resource.Resx;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class TimeViewModel : INotifyPropertyChanged
    {

        ObservableCollection<object> _starttime;

        public ObservableCollection<object> StartTime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                // Raises the change on every assignment, even when the same collection is assigned
                // again.
                RaisePropertyChanged("StartTime");
            }
        }

        void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public TimeViewModel()
        {
            ObservableCollection<object> arrTime = new ObservableCollection<object>();

            int intHour = DateTime.Now.Hour;

            // Maps the 24-hour value to 1 through 12, so hours 0 and 12 both show "12" and hour 15
            // becomes "3".
            if (intHour == 0 || intHour == 12)
            {
                arrTime.Add("12");
            }
            else if (intHour > 12)
            {
                arrTime.Add((intHour % 12).ToString());
            }
            else
            {
                arrTime.Add(intHour.ToString());
            }

            // The minute is zero-padded, for example 5 becomes "05", so it equals the picker's
            // "05" item for minutes under 10.
            arrTime.Add(DateTime.Now.Minute.ToString("00"));

            // Hours 12 through 23 take common_string_7 and hours 0 through 11 take
            // common_string_6. At 15:07, for example, StartTime is "3", "07", common_string_7.
            if (intHour >= 12)
            {
                arrTime.Add(AppResources.common_string_7);
            }
            else 
            {
                arrTime.Add(AppResources.common_string_6);
            }

            StartTime = arrTime;
        }

        public ObservableCollection<object> GetTime(string strHour, string strMin)
        {
            ObservableCollection<object> arr = new ObservableCollection<object>();

            // strHour is a 24-hour number, and int.Parse throws on text that is not an integer.
            int intTime = int.Parse(strHour);

            if (intTime == 0 || intTime == 12)
            {
                arr.Add("12");
            }
            else if (intTime > 12)
            {
                arr.Add((intTime % 12).ToString());
            }
            else
            {
                arr.Add(intTime.ToString());
            }

            // The minute is passed through as given, so it must already be two digits, like "07",
            // to equal a picker item.
            arr.Add(strMin);

            // This is the same split as in the constructor, written case by case: 0 maps to
            // common_string_6, and 12 and above map to common_string_7.
            if (intTime == 0)
            {
                arr.Add(AppResources.common_string_6);
            }
            else if (intTime == 12)
            {
                arr.Add(AppResources.common_string_7);
            }
            else if (intTime > 12)
            {
                arr.Add(AppResources.common_string_7);
            }
            else
            {
                arr.Add(AppResources.common_string_6);
            }

            return arr;
        }






    }
}
