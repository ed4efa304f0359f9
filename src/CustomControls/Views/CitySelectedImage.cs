/*
 * Shows the embedded selected-category image as a cached image and animates it in and out. Setting
 * IsCitySelected scales it to full size or to zero over 100 ms.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Views
{
    class CitySelectedImage : CachedImage
    {
        public static readonly BindableProperty IsCitySelectedProperty =
            BindableProperty.Create("IsCitySelected", typeof(bool), typeof(CitySelectedImage), default(bool), BindingMode.TwoWay, null, HandleCurrentIsCitySelectedChanged);

        /// <summary>
        /// Runs only when the stored value actually changes. True scales the image to 1 and false
        /// scales it to 0, hiding it while it keeps its layout slot. The ScaleTo task is not
        /// awaited.
        /// </summary>
        private static void HandleCurrentIsCitySelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var image = (CitySelectedImage)bindable;
            if ((bool)newValue == true)
            {
                image.ScaleTo(1,100);
            }
            else
            {
                image.ScaleTo(0,100);
            }
        }

        public bool IsCitySelected
        {
            get { return (bool)GetValue(IsCitySelectedProperty); }
            set
            {
                SetValue(IsCitySelectedProperty, value);
                OnPropertyChanged("IsCitySelected");
            }
        }

        public CitySelectedImage()
        {
            // No value has been set yet during construction, so IsCitySelected still holds its
            // default false and the image starts collapsed at scale 0.
            if (IsCitySelected)
            {
                this.ScaleTo(1,100);
            }
            else
            {
                this.ScaleTo(0, 100);
            }
            Aspect = Aspect.AspectFit;
            DownsampleToViewSize = true;
            // The image is loaded from an assembly resource URI, so every instance shows the same
            // picture.
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Category.selectedCategory.png"));
        }

    }
}
