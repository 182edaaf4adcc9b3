/*
 * Sizes a category label from the text it shows. MissionCategoryNameConverter first turns the key
 * into its localized name. TextUtils.GetTextSize then measures that name with 40000 and 10, and 16
 * is added to the result.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionCategoryWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MissionCategoryNameConverter missionCategoryNameConverter = new MissionCategoryNameConverter();

            return TextUtils.GetTextSize((string)missionCategoryNameConverter.Convert((string)value, typeof(string), parameter, culture), 40000, 10) + 16;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
