/*
 * Returns true only when the bound value is a JSON string that deserializes to a
 * MissionDetailLandingData whose MissionCategoryCode is WelveTraMeasurementCertificate. A
 * non-string value, a null deserialization result or any other category code gives false, and
 * ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;

//CardView-WelveTraCheck
namespace RenvoVio.X.Challenge.UI.Mission
{
    public class CertificateMissionCardTypeWelveTraUseCheckConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value is string json ? JsonConvert.DeserializeObject(json, typeof(MissionDetailLandingData)) as MissionDetailLandingData : null;
            if (item == null)
                return false;

            if (item.MissionCategoryCode == ChargedMissionCategoryCode.WelveTraMeasurementCertificate)
                return true;
        
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
