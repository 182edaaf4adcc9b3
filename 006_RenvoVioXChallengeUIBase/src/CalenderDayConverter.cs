/*
 * Turns calendar-day and mission values into display values for XAML bindings: colors as hex
 * strings, a signed count label and pay-result names. The day converters take the int day state
 * defined by CalendarDayColorType, and the pill converters take a bool. PayResultTypeConverter
 * maps between PayResultType and its upper-case string in both directions, with static helpers
 * that can be called outside bindings. Every ConvertBack returns null, so these bindings only run
 * from source to target.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Day states stored in the int DayColorType of a calendar day: 1 for any other day, 2 for the
    /// selected day, 3 for today; padding days keep 0.
    /// </summary>
    public static class CalendarDayColorType
    {
        /// <summary>
        /// None is 0, the default for an int, so a day whose state is never set counts as None.
        /// </summary>
        public const int None = 0;
        public const int IsActive = 1;
        public const int IsSelect = 2;
        public const int IsToday = 3;
    }

    /// <summary>
    /// Border of a calendar day by its DayColorType: the selected day black, today red, every
    /// other day none (transparent).
    /// </summary>
    public class CalenderDayBorderColorConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing expects an int; a null or another boxed type throws instead of falling
            // through to transparent.
            int dayColorType = (int)value;
            if (dayColorType == CalendarDayColorType.IsSelect) { return "#000000"; }
            if (dayColorType == CalendarDayColorType.IsToday) { return "#f95c5c"; }
            // Covers None and IsActive. The leading 00 alpha byte makes the color fully
            // transparent.
            return "#00000000";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Background of a day's mission-count pill: green once the day has a certification result,
    /// light grey before.
    /// </summary>
    public class CalenderDayMissionCountViewColorConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? "#2abe93" : "#EEEEEE";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Text of a day's mission count: white on the green pill, grey on the light one.
    /// </summary>
    public class CalenderDayMissionCountTextColorConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? "#FFFFFF" : "#BDBDBD";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }


    public class CalenderDayConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is compared against CalendarDayColorType values. Today (3) and the
            // selected day (2) both get black, an active day (1) gets grey, and None gets
            // transparent, so padding days show no color.
            int weekDay = (int)value;
            if (weekDay==3)
            {
                return "#000000";
            }
            if (weekDay == 2) { return "#000000"; }
            if (weekDay == 1) { return "#BDBDBD"; }
            return "#00000000";

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class CalenderDayBackgroundColorConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the other day converters, this one only tells 1 and 0 apart; any other int, 2
            // or 3 included, gets opaque white.
            int BackGround = (int)value;
            if(BackGround==1)
            {
                return "#FFFCEDEF";
            }
            if (BackGround == 0) { return "#FFF5F5F5"; }
            
            return "#FFFFFFFF";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class MissionSuccessCountTitleConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a float; a boxed double or int throws.
            float tempFloat = (float)value;
            string tempString = string.Empty;
            // Positive and negative values get an explicit sign and at most one decimal: 2.5 gives
            // "+2.5" and -3 gives "-3". The sign is chosen before rounding, so 0.04 gives "+0".
            if(tempFloat>0)
            {
                tempString = "+" + Math.Abs(tempFloat).ToString("0.#");
            }
            else if(tempFloat<0)
            {
                tempString = "-" + Math.Abs(tempFloat).ToString("0.#");
            }
            else
            {
                // Only exact zero lands here and prints "0"; Abs also turns negative zero into
                // "0".
                tempString = Math.Abs(tempFloat).ToString();
            }
            
            return tempString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    #region PayResultTypeConverter

    public class PayResultTypeConverter : Xamarin.Forms.IValueConverter
    {
        /// <summary>
        /// Returns the enum member's name for the six known values, and "" for NONE or anything
        /// else, matching what Convert produces.
        /// </summary>
        public static string EnumToString(PayResultType e)
        {
            switch (e)
            {
                case PayResultType.TIMEOUT: return "TIMEOUT";
                case PayResultType.APPLY: return "APPLY";
                case PayResultType.PAYMENTCOMPLETE: return "PAYMENTCOMPLETE";
                case PayResultType.PAYMENTREQUEST: return "PAYMENTREQUEST";
                case PayResultType.CHALLENGEUSER: return "CHALLENGEUSER";
                case PayResultType.CHARGEDCHALLENGEUSER: return "CHARGEDCHALLENGEUSER";
                default: return "";
            }
        }

        /// <summary>
        /// Inverse of EnumToString. Matching is exact and case-sensitive, and null, "" or an
        /// unknown code gives NONE, so NONE round-trips through "".
        /// </summary>
        public static PayResultType StringToPayResultType(string e)
        {
            switch (e)
            {
                case "TIMEOUT": return PayResultType.TIMEOUT;
                case "APPLY": return PayResultType.APPLY;
                case "PAYMENTCOMPLETE": return PayResultType.PAYMENTCOMPLETE;
                case "PAYMENTREQUEST": return PayResultType.PAYMENTREQUEST;
                case "CHALLENGEUSER": return PayResultType.CHALLENGEUSER;
                case "CHARGEDCHALLENGEUSER": return PayResultType.CHARGEDCHALLENGEUSER;
                default: return PayResultType.NONE;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same mapping as EnumToString, but reachable from XAML bindings; a null value throws
            // on unboxing.
            PayResultType payResult = (PayResultType)value;
            string tempString = string.Empty;
            switch(payResult)
            {
                case PayResultType.TIMEOUT:
                    tempString = "TIMEOUT";
                    break;
                case PayResultType.APPLY:
                    tempString = "APPLY";
                    break;
                case PayResultType.PAYMENTCOMPLETE:
                    tempString = "PAYMENTCOMPLETE";
                    break;
                case PayResultType.PAYMENTREQUEST:
                    tempString = "PAYMENTREQUEST";
                    break;
                case PayResultType.CHALLENGEUSER:
                    tempString = "CHALLENGEUSER";
                    break;
                case PayResultType.CHARGEDCHALLENGEUSER:
                    tempString = "CHARGEDCHALLENGEUSER";
                    break;
                default:
                    tempString = "";
                    break;
            }
            return tempString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    #endregion

}
