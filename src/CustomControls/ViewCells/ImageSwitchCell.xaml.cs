/*
 * A Xamarin.Forms list cell built from XAML that exposes a text, an image source string and a
 * toggle state as bindable properties. The toggle state defaults to true and binds two-way, so a
 * change made in the cell flows back to its source. Dispose clears img's Source and detaches all
 * three bindings.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageSwitchCell : ViewCell, IDisposable
    {
        /// <summary>
        /// The name string passed to Create matches the wrapper property name, so XAML and binding
        /// paths resolve to this property.
        /// </summary>
        public static readonly BindableProperty TextFieldProperty =
         BindableProperty.Create("TextField", typeof(string), typeof(ImageSwitchCell), null);

        public static readonly BindableProperty SourceFieldProperty =
            BindableProperty.Create("SourceField", typeof(string), typeof(ImageSwitchCell), null);

        /// <summary>
        /// Because TwoWay is the default mode here, a binding to IsToggled writes back to its
        /// source without declaring Mode.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create("IsToggled", typeof(bool), typeof(ImageSwitchCell), true, defaultBindingMode: BindingMode.TwoWay);

        public string TextField
        {
            get { return (string)GetValue(TextFieldProperty); }
            set
            {
                SetValue(TextFieldProperty, value);
                OnPropertyChanged(nameof(TextField));
            }
        }

        public string SourceField
        {
            get { return (string)GetValue(SourceFieldProperty); }
            set
            {
                SetValue(SourceFieldProperty, value);
                OnPropertyChanged(nameof(SourceField));
            }
        }

        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set
            {
                SetValue(IsToggledProperty, value);
                OnPropertyChanged(nameof(IsToggled));
            }
        }

        public ImageSwitchCell()
        {
            // Builds the XAML tree, which creates img, so it has to run before Dispose can touch
            // img.
            InitializeComponent();
        }

        public void Dispose()
        {
            // Dropping the image source and bindings detaches the cell from its image and its
            // bound data.
            img.Source = null;
            RemoveBinding(TextFieldProperty);
            RemoveBinding(IsToggledProperty);
            RemoveBinding(SourceFieldProperty);
        }
    }
}
