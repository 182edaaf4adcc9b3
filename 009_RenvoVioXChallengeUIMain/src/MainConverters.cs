using System;
using System.Globalization;
using RenvoVio.X.Base.Interface;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Banner row height: 0.128 of the display width while the content is shown, 0 otherwise.
    /// </summary>
    public class BannerIsvisibleHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool bIsVisible && bIsVisible) ? 0.128f * ClsInterfaceSettings.getInstance().DisplayWidth : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Overlay colour of a past (inactive) mission row: translucent white, else transparent.
    /// </summary>
    public class MissionInactivityColorTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool bIsPast && bIsPast) ? Color.FromRgba(255, 255, 255, 179) : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// The opposite of a bool.
    /// </summary>
    public class CommonReverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
