// Stand-in for the CarouselView.FormsPlugin package: a carousel view that holds its items and settings and renders nothing.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// These are plain properties in this stub, so XAML bindings to them fail; the plugin
        /// declares them as bindable properties.
        /// </summary>
        public CarouselViewOrientation Orientation { get; set; }
        public bool ShowIndicators { get; set; }
        public IndicatorsShape IndicatorsShape { get; set; }
        public Color CurrentPageIndicatorTintColor { get; set; }
        public DataTemplate ItemTemplate { get; set; }
    }

    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle
    }
}
