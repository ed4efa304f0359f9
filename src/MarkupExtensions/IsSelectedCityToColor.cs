/*
 * Turns a bound bool into a row background: true gives the light green, and false, null or any
 * non-bool gives transparent. IsSelectedSurveyToColor inherits this class unchanged, so both
 * always show the same colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// A favourite city's row gets a light green background.
    /// </summary>
    public class IsSelectedCityToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool b && b) ? Color.FromHex("#E0F7EC") : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
