using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// bool → !bool (e.g. IsCompleted → the complete button stays visible until done).
    /// </summary>
    public class MissionReverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// IsCompleted → the alarm-on icon shows only while the mission is not completed.
    /// </summary>
    public class MissionAlertCompletedConverter : MissionReverseBoolConverter { }

    /// <summary>
    /// IsExistDiary → the write-diary prompt shows only while no diary exists.
    /// </summary>
    public class IsExistDiaryConverter : MissionReverseBoolConverter { }

    /// <summary>
    /// IsCompleted → title colour: a completed mission is greyed out.
    /// </summary>
    public class MissionContentTitleColorTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool b && b) ? Color.FromHex("#9E9E9E") : Color.FromHex("#424242");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class MissionNameColorConverter : MissionContentTitleColorTypeConverter { }

    /// <summary>
    /// string → true when it has text (a thumbnail URL, a comment).
    /// </summary>
    public class ThumbnailIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class CertificateMissionCommentVisibleConverter : ThumbnailIsVisibleConverter { }

    /// <summary>
    /// string → true when it is empty (the default picture, the "no alarm time" icon).
    /// </summary>
    public class ThumbnailDefaultIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class MissionAlertNoneTimeConverter : ThumbnailDefaultIsVisibleConverter { }
}
