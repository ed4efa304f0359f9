/*
 * An image button showing an embedded back-arrow picture scaled to fit. Its tap command disables
 * the control, runs the bound Command with CommandParameter, and then re-enables it.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    class BackButton : BaseButton
    {
        public BackButton()
        {
            Aspect = Aspect.AspectFit;
            Source = new EmbeddedResourceImageSource(new Uri("resource://MibeBex.Assets.Images.Buttons.backButton.png"));
        }

        public override Command ButtonProperties()
        {
            return new Command(() =>
            {
                IsEnabled = false;
                Command?.Execute(CommandParameter);
                IsEnabled = true;
            });
        }
    }
}
