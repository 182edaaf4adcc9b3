/*
 * Picks a bundled image for a certification state through ImageResources.ImageResourceSource.
 * States 1 and 2 share the wait image, 3 gets the success image, 33 a half-success image and 4 the
 * reject image. Any other value gets the none image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionCategoryImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// Unboxing cast: the value must be a boxed int, or this throws.
			int certificationState = (int)value;

			if (certificationState == 1) //M_CM_REGISTER_PENDING
			{
                return ImageResources.ImageResourceSource("imgCertificateWait.png");
			}
            else if (certificationState == 2) //M_CM_WAITING_PASSED
			{
                return ImageResources.ImageResourceSource("imgCertificateWait.png");
			}
            else if (certificationState == 3) //M_CM_COMPLETE_WELVETRA
			{
                return ImageResources.ImageResourceSource("imgCertificateSuccess.png");
			}
            else if (certificationState == 33) //M_CM_CONFIRMCOMPLETE_CERTIFICATE
			{
                // The colour and name converters group 33 with 3, but here 33 gets an image of its
                // own.
                return ImageResources.ImageResourceSource("imgCertificateHalfSuccess.png");
			}
            else if (certificationState == 4) //M_CM_COMPLETE_FAIL
			{
                return ImageResources.ImageResourceSource("imgCertificateReject.png");
            }
			else
			{
                return ImageResources.ImageResourceSource("imgCertificateNone.png");
			}
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
