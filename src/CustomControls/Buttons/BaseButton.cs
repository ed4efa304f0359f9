/*
 * Base class for image controls that act as buttons. The constructor attaches a tap recognizer
 * whose command comes from the subclass's ButtonProperties, and that command is where each
 * subclass runs the bindable Command with CommandParameter. Dispose removes the image, behaviors,
 * recognizers and both bindings, so the control no longer reacts to taps.
 */
using System;
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Buttons
{
    public abstract class BaseButton : CachedImage, IDisposable
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            propertyName: "Command",
            returnType: typeof(ICommand),
            declaringType: typeof(BaseButton),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            propertyName: "CommandParameter",
            returnType: typeof(object),
            declaringType: typeof(BaseButton),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private ICommand TransitionCommand
        {
            get { return ButtonProperties(); }
        }

        /// <summary>
        /// Initialize runs from this base constructor, so a subclass's ButtonProperties executes
        /// before the subclass constructor body, and the command it returns must not depend on
        /// anything that body sets.
        /// </summary>
        public BaseButton() => Initialize();

        public void Initialize()
        {
            // Each read of TransitionCommand builds a new Command. Calling Initialize again adds a
            // second recognizer, so one tap would run twice.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = TransitionCommand });
        }

        #region Abstracts

        public abstract Command ButtonProperties();

        #endregion

        #region Memory
        public void Dispose()
        {
            Source = null;
            Behaviors.Clear();
            GestureRecognizers.Clear();
            RemoveBinding(CommandProperty);
            RemoveBinding(CommandParameterProperty);
        }
        #endregion
    }
}
