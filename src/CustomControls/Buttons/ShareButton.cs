/*
 * A tap target drawn from the embedded share image. Its command only forwards to Command with
 * CommandParameter and keeps no state.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public class ShareButton : BaseButton
    {
        public ShareButton()
        {
            Aspect = Aspect.AspectFit;
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.share.png"));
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
