/*
 * Maps a certification state number to a badge Color. States 1 and 2 share one colour, 3 and 33
 * share a second, and 4 has a third. Any other number falls back to the colour of states 1 and 2.
 * ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionCategoryColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// The value must be a boxed int; null or any other type throws on this unboxing cast.
			int certificationState = (int)value;

			if (certificationState == 1 ||  //M_CM_REGISTER_PENDING
                certificationState == 2)    //M_CM_WAITING_PASSED
			{
                return Color.FromHex("#9E9E9E");
			}
			else if (certificationState == 3 || //M_CM_COMPLETE_WELVETRA
                     certificationState == 33)  //M_CM_CONFIRMCOMPLETE_CERTIFICATE
			{
                return Color.FromHex("#73E8A8");
			}
			else if (certificationState == 4) //M_CM_COMPLETE_FAIL
			{
                return Color.FromHex("#FF7D7D");
			}
			else
			{
                return Color.FromHex("#9E9E9E");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
