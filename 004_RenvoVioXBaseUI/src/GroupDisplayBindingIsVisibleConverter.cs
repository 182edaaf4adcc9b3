/*
 * Turns a string binding value into a visibility flag: null or empty gives false, and any other
 * string gives true. Converting back gives null, and a value that is not a string makes the cast
 * throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class GroupDisplayBindingIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty((string)value))
            {
                return false;
            }

            return !((string)value).Equals("");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
