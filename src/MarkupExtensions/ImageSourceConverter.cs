/*
 * Builds a file image source from a bound string. Any value that is not a string, null included,
 * gives a null source. ConvertBack throws, so the converter only works one way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// A file name to an image source.
    /// </summary>
    public class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string file ? ImageSource.FromFile(file) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
