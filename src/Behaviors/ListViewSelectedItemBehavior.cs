/*
 * Turns a ListView's ItemSelected event into a bindable command call, for use from XAML. Because
 * BehaviorBase copies the list's BindingContext onto the behavior, Command and Converter bindings
 * resolve against the page's view model. On each selection the event arguments go through
 * Converter if one is set. Command runs only when it is set and CanExecute accepts the resulting
 * parameter.
 */
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.Behaviors
{
    /// <summary>
    /// Runs Command with the converted ItemSelected arguments. The TwoWay SelectedItem binding has
    /// already updated the view model when the command runs.
    /// </summary>
    public class ListViewSelectedItemBehavior : BehaviorBase<ListView>
    {
        /// <summary>
        /// Bindable, so XAML can bind it to a view model command; it is null until set.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(ListViewSelectedItemBehavior), null);

        /// <summary>
        /// Optional; when null the command gets the raw SelectedItemChangedEventArgs.
        /// </summary>
        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create("Converter", typeof(IValueConverter), typeof(ListViewSelectedItemBehavior), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        /// <summary>
        /// The base runs first so AssociatedObject and the copied BindingContext are ready before
        /// any event is handled.
        /// </summary>
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemSelected += OnItemSelected;
        }

        /// <summary>
        /// Unhooks before the base clears its references, so no handler runs on a detached list.
        /// </summary>
        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemSelected -= OnItemSelected;
            base.OnDetachingFrom(bindable);
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Converts with a null parameter and CurrentUICulture; with no converter, the event
            // args themselves become the parameter.
            var parameter = Converter == null ? e : Converter.Convert(e, typeof(object), null, CultureInfo.CurrentUICulture);
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
