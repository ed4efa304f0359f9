using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// Unread (or unanswered) rows get a light blue background; read ones none.
    /// </summary>
    public class IsReadedToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool b && b) ? Color.Transparent : Color.FromHex("#E8F1FB");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
