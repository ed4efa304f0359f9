using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventNotificationViewCell : ViewCell
    {
        public static readonly BindableProperty ToggleCommandProperty =
            BindableProperty.Create("ToggleCommand", typeof(ICommand), typeof(EventNotificationViewCell), null);

        public ICommand ToggleCommand
        {
            get { return (ICommand)GetValue(ToggleCommandProperty); }
            set { SetValue(ToggleCommandProperty, value); }
        }

        public EventNotificationViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The TwoWay binding has already written IsNotification when Toggled is raised, so the
        /// command reads the new value from the event. A cell losing its event (the list is
        /// cleared) also resets the switch; that runs nothing.
        /// </summary>
        void OnToggled(object sender, ToggledEventArgs e)
        {
            if (BindingContext is Models.EventModel item)
            {
                ToggleCommand?.Execute(item);
            }
        }
    }
}
