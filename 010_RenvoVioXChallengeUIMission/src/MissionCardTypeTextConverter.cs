/*
 * Maps a ChargedMissionCategoryCode to a localized card-type label. The four listed codes, Body,
 * WelveTraMeasurement, WelveTraMeasurementCertificate and Proof, each have their own AppResources
 * string. Any other code gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionCardTypeTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed ChargedMissionCategoryCode or its underlying integral
            // type; null throws on this unboxing cast.
            var Code = (ChargedMissionCategoryCode)value;
            switch (Code)
            {
                case ChargedMissionCategoryCode.Body:
                    return AppResources.challenge_mission_detaillist_1;
                case ChargedMissionCategoryCode.WelveTraMeasurement:
                    return AppResources.challenge_mission_detaillist_17;
                case ChargedMissionCategoryCode.WelveTraMeasurementCertificate:
                    return AppResources.challenge_mission_detaillist_18;
                case ChargedMissionCategoryCode.Proof:
                    return AppResources.challenge_mission_detaillist_19;
                // Codes that are not listed, including values the enum does not define, produce an
                // empty label.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
