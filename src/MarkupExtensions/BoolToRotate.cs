using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// Turns the arrow upside down while the detail is open.
    /// </summary>
    public class BoolToRotate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool b && b) ? 180d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
