/*
 * Measures the bound mission name with TextUtils.GetTextSize, passing the shared DisplayWidth less
 * 100 and the value 16. For a DisplayWidth of 375 the second argument is 275. A non-string value
 * throws on the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionNameWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float screen = (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth);
            return TextUtils.GetTextSize((string)value, screen - 100, 16);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
