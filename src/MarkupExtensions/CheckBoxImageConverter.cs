/*
 * Maps a bound bool to one of two check-box images embedded in the app assembly. True gives the
 * checked image; false, null or any non-bool gives the unchecked one. ConvertBack throws.
 */
using System;
using System.Globalization;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    public class CheckBoxImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new EmbeddedResourceImageSource(new Uri((value is bool b && b)
                ? "resource://MibeBex.Assets.Images.checked.png"
                : "resource://MibeBex.Assets.Images.unchecked.png"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
