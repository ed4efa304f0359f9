/*
 * A tap target drawn from the embedded contact-us image. Its command only forwards to Command with
 * CommandParameter and keeps no state.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public class ContactUsButton : BaseButton
    {
        public ContactUsButton()
        {
            Aspect = Aspect.AspectFit;
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.contactUs.png"));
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
