/*
 * Builds a label followed by ": " and then the sorted, comma-separated times, each formatted with
 * a localized AM or PM word. An empty or null value gives the label plus
 * challenge_mission_mymission_40 instead.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string time = (string)value;
            string txtTime = AppResources.challenge_mission_mymission_29 + ": ";
            if (string.IsNullOrEmpty(time))
            {
				txtTime += AppResources.challenge_mission_mymission_40;
            }
            else
            {
                string[] arrTime = time.Split(',');
                // Sorting compares the entries as strings, so 10:00 comes before 9:00.
                System.Array.Sort(arrTime, StringComparer.InvariantCulture);
				for (int i = 0; i < arrTime.Length; i++)
				{
					if (i != 0)
					{
						txtTime += ", ";
					}
					// Each time is parsed against a fixed date under the current culture; an entry
					// that is not a time throws FormatException.
					DateTime dt = DateTime.Parse("2018-01-01 " + arrTime[i].Trim());
					// Example: 14:30 formats as PM 2:30 under an English culture and becomes
					// common_string_7 followed by 2:30.
					txtTime += dt.ToString("tt h:mm").Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
				}
            }
            return txtTime;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
