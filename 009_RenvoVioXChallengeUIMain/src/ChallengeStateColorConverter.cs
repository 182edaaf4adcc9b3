/*
 * Maps a boolean binding value to one of two hex color strings; only one-way conversion is
 * supported.
 */
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class ChallengeStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-bool value throws.
            if ((bool)value)
                return "#2abe93";
            else
                return "#f95c5c";
        }
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
