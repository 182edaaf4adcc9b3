/*
 * Two converters map the category keys CHECK, NUTRITION, EXERCISE and LIFE to the same four hex
 * colours, with #000000 for any other key. MissionCategoryColorConverter returns the hex text as a
 * string. MissionCategoryColorTypeConverter wraps each value in a Color through Color.FromHex.
 * Both return null from ConvertBack.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionCategoryColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keys match exactly and case-sensitively; a null string matches no case label and
            // lands on the default.
            switch ((string)value)
            {
                case "CHECK":          
                    return "#00BCD4";
                case "NUTRITION":
                    return "#8BC34A";
                case "EXERCISE":
                    return "#E91E63";
                case "LIFE":
                    return "#3F51B5";
                default:
                    return "#000000";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// This key-to-hex table is a copy of the one above, so a change to either table has to be made
    /// in both.
    /// </summary>
    public class MissionCategoryColorTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((string)value)
            {
                case "CHECK":
                    return Color.FromHex("#00BCD4");
                case "NUTRITION":
                    return Color.FromHex("#8BC34A");
                case "EXERCISE":
                    return Color.FromHex("#E91E63");
                case "LIFE":
                    return Color.FromHex("#3F51B5");
                default:
                    return Color.FromHex("#000000");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
