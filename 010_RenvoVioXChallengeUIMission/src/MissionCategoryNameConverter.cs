/*
 * Turns a mission category key into its localized name from AppResources. CHECK, NUTRITION,
 * EXERCISE and LIFE each have their own string. MissionCategoryWidthConverter calls this converter
 * so that it measures the same text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionCategoryNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is case-sensitive, and null or an unknown key takes the default branch.
            switch ((string)value)
            {
                case "CHECK":
                    return AppResources.challenge_mission_mymission_today_4;
                case "NUTRITION":
                    return AppResources.challenge_mission_mymission_today_1;
                case "EXERCISE":
                    return AppResources.challenge_mission_mymission_today_2;
                case "LIFE":
                    return AppResources.challenge_mission_mymission_today_3;
                default:
                    // Unknown keys get a localized fallback name rather than an empty string.
                    return AppResources.challenge_mission_mymission_today_5;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
