using System;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// ChallengeState 에 따른 Bg Color를 변경합니다.
    /// </summary>
    public class ChallengeStateColorConverter : IValueConverter
    {
        /// <summary>
        /// 변환
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // The value must be a bool; null or any other type throws InvalidCastException from
            // this cast.
            var retexcept = (bool)value;
            if(retexcept == true)
            {
                // True gives this color string and false gives the other; the binding target
                // converts the string into a Color.
                return "#2abe93";
            }
            else
            {
                return "#f95c5c";
            }
        }

        /// <summary>
        /// 변환 후
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // One-way only: returning null means a two-way binding pushes nothing meaningful back
            // to the source.
            return null;
        }
    }
}
