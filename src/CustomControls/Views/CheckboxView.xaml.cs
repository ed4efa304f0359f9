/*
 * Wraps a XAML-defined checkbox in a reusable view whose id, label text, command and command
 * parameter are bindable two-way properties for a parent page or view model. After construction,
 * the inner checkbox is reachable through a public field.
 */
using MibeBex.CustomControls.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.Views
{
    public partial class CheckboxView : ContentView
    {
        /// <summary>
        /// All four properties default to BindingMode.TwoWay, so a binding without an explicit mode
        /// pushes changes back to its source.
        /// </summary>
        public static readonly BindableProperty CheckBoxIdProperty =
           BindableProperty.Create("CheckBoxId", typeof(int), typeof(CheckboxView), default(int), BindingMode.TwoWay);

        public static readonly BindableProperty TextFieldProperty =
           BindableProperty.Create("TextField", typeof(string), typeof(CheckboxView), null, BindingMode.TwoWay);

        public static readonly BindableProperty CommandParameterProperty =
           BindableProperty.Create("CommandParameter", typeof(object), typeof(CheckboxView), null, BindingMode.TwoWay);

        public static readonly BindableProperty CommandProperty =
           BindableProperty.Create("Command", typeof(Command), typeof(CheckboxView), null, BindingMode.TwoWay);

        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        public string TextField
        {
            get { return (string)GetValue(TextFieldProperty); }
            // XAML bindings set the value through SetValue directly and skip this setter. SetValue
            // already raises PropertyChanged, but only when the value changes, so the extra call
            // raises it on every assignment made through this setter.
            set
            {
                SetValue(TextFieldProperty, value);
                OnPropertyChanged("TextField");
            }
        }
        public int CheckBoxId
        {
            get { return (int)GetValue(CheckBoxIdProperty); }
            set
            {
                SetValue(CheckBoxIdProperty, value);
                OnPropertyChanged("CheckBoxId");
            }
        }

        /// <summary>
        /// Points to the XAML element named cb. It stays null until the constructor has run
        /// InitializeComponent.
        /// </summary>
        public Checkbox checkbox;
        public CheckboxView()
        {
            InitializeComponent();
            // Has to come after InitializeComponent, because cb is only created while the XAML
            // loads.
            checkbox = cb;
        }
    }
}
