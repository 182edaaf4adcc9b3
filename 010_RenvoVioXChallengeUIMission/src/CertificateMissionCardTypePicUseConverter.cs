using System;
using System.Globalization;
using Xamarin.Forms;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;

//CardView-Pic
namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// Shows the picture card unless the mission JSON is a measurement-certificate mission. It is
    /// the inverse of the WelveTra check converter, including on null.
    /// </summary>
    public class CertificateMissionCardTypePicUseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or "null" JSON string gives a null item, which defaults to showing the
            // picture card. Malformed JSON throws.
            if (!(value is string))
                return true;
            var item = JsonConvert.DeserializeObject(value as string, typeof(MissionDetailLandingData)) as MissionDetailLandingData;
            if (item == null)
                return true;

            if (item.MissionCategoryCode == ChargedMissionCategoryCode.WelveTraMeasurementCertificate)
                return false;

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
