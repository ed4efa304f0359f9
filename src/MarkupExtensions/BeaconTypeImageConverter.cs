using System;
using System.Globalization;
using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// A beacon's type picks its icon file: type 0 announces, any other type asks a survey.
    /// </summary>
    public class BeaconTypeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(System.Convert.ToInt32(value ?? 0) == 0 ? "megaphone.png" : "survey.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
