/*
 * Chooses the title text colour for a certification state. State 1 and state 2 each get their own
 * colour, and every other value, unknown states included, gets a third. ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionContentTitleColorTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: null or a non-int value throws here.
            int certificationState = (int)value;
            
            if (certificationState == 1) //M_CM_REGISTER_PENDING
            {
                return Color.FromHex("#E0E0E0");
            }
            else if (certificationState == 2) //M_CM_WAITING_PASSED
            {
                return Color.FromHex("#9E9E9E");
            }
            else
            {
                //3. M_CM_COMPLETE_WELVETRA / 33. M_CM_CONFIRMCOMPLETE_CERTIFICATE / 4. M_CM_COMPLETE_FAIL
                return Color.FromHex("#424242");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
