/*
 * Turns a certification state number into its localized label from AppResources. States 1 and 2
 * each have their own string, 3 and 33 share one, and 4 has another. Any other value gives an
 * empty string, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionCategoryNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// A null or non-int value throws on this unboxing cast.
			int certificationState = (int)value;

			if (certificationState == 1) //M_CM_REGISTER_PENDING
			{
                return AppResources.challenge_main_inchallenge_premium_17;
            }
			else if (certificationState == 2) //M_CM_WAITING_PASSED
			{
                return AppResources.challenge_main_inchallenge_premium_18;
			}
			else if (certificationState == 3 || //M_CM_COMPLETE_WELVETRA
                     certificationState == 33)  //M_CM_CONFIRMCOMPLETE_CERTIFICATE
			{
                return AppResources.challenge_main_inchallenge_premium_19;
			}
			else if (certificationState == 4) //M_CM_COMPLETE_FAIL
			{
				return AppResources.challenge_main_inchallenge_premium_20;
			}
			else
			{
                // Unknown states return an empty string rather than null, so a bound label shows
                // no text.
                return "";
			}
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
