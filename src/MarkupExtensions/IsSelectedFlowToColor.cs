/*
 * Turns a bound bool into a row background: true gives the light grey, and false, null or any
 * non-bool gives transparent. ConvertBack throws, so the converter only works one way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// An opened flow row gets a light grey background.
    /// </summary>
    public class IsSelectedFlowToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool b && b) ? Color.FromHex("#F2F2F2") : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
