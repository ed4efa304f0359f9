/*
 * A category tile's two-state tap target. The state starts from the constructor argument and is
 * shown by one of two embedded images. Each tap through the command from ButtonProperties flips
 * IsChosen, swaps the image, and then runs Command with CommandParameter. When Command runs,
 * IsChosen and the image already show the new state.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    /// <summary>
    /// The tile's tap target. Each tap toggles IsChosen and swaps the image before Command runs.
    /// </summary>
    public class CategoryButton : BaseButton
    {
        /// <summary>
        /// Private setter: only the constructor and a tap change it.
        /// </summary>
        public bool IsChosen { get; private set; }

        public CategoryButton(bool isChosen)
        {
            Aspect = Aspect.AspectFit;
            IsChosen = isChosen;
            ShowState();
        }

        /// <summary>
        /// Must run after every change of IsChosen, or the image shows the old state.
        /// </summary>
        void ShowState()
        {
            Source = new EmbeddedResourceImageSource(new Uri(IsChosen
                ? "resource://MibeBex.Assets.Images.Buttons.categoryChosen.png"
                : "resource://MibeBex.Assets.Images.Buttons.category.png"));
        }

        public override Command ButtonProperties()
        {
            return new Command(() =>
            {
                IsChosen = !IsChosen;
                ShowState();
                // Does nothing when no Command is set; the toggle has already happened.
                Command?.Execute(CommandParameter);
            });
        }
    }
}
