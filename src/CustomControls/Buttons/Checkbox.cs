/*
 * A tap target drawn from the embedded checkbox image. Its command only forwards to Command with
 * CommandParameter and keeps no state.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public class Checkbox : BaseButton
    {
        public Checkbox()
        {
            Aspect = Aspect.AspectFit;
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.checkbox.png"));
        }

        public override Command ButtonProperties()
        {
            return new Command(() =>
            {
                // Does nothing when Command is unset.
                Command?.Execute(CommandParameter);
            });
        }
    }
}
