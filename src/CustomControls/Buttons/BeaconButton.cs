/*
 * A 45 by 45 image button. On tap it is disabled, shrinks to 80% in 50 ms, holds for 100 ms and
 * grows back in 50 ms, and only then runs the bound Command before it is re-enabled.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public class BeaconButton : BaseButton
    {
        public BeaconButton()
        {
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.ibea.png"));
            HeightRequest = 45;
            WidthRequest = 45;
        }

        public override Command ButtonProperties()
        {
            return new Command(async () =>
            {
                IsEnabled = false;
                await this.ScaleTo(0.8d, 50, Easing.Linear);
                await Task.Delay(100);
                await this.ScaleTo(1d, 50, Easing.Linear);
                Command?.Execute(CommandParameter);
                IsEnabled = true;
            });
        }
    }
}
