using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public class MainTabMenuButton : BaseButton
    {
        /// <summary>
        /// Whether the menu is open. Each tap flips it before Command runs, so the command reads
        /// the new state.
        /// </summary>
        public bool IsSelected { get; private set; }

        public MainTabMenuButton()
        {
            Aspect = Aspect.AspectFit;
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.mainTabMenu.png"));
        }

        public override Command ButtonProperties()
        {
            return new Command(() =>
            {
                IsSelected = !IsSelected;
                Command?.Execute(CommandParameter);
            });
        }
    }
}
