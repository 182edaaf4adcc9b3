/*
 * Passes the bound string to TextUtils.GetTextSize with the fixed arguments 40000 and 10 and adds
 * 16 to the result. A non-string value throws on the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionCategoryWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 
                TextUtils.GetTextSize((string)value, 40000, 10) + 16;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
