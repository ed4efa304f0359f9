/*
 * A list cell defined in XAML with a bindable text, an image-source string, a command and a
 * parameter. Tapping runs Command with CommandParameter, or with the cell itself when no parameter
 * is set. Dispose clears the sources of the two XAML images and removes the four bindings.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableCell : ViewCell, IDisposable
    {
        public static readonly BindableProperty TextFieldProperty = BindableProperty.Create(
            propertyName: "TextField",
            returnType: typeof(string),
            declaringType: typeof(TableCell),
            defaultValue: default(String),
            defaultBindingMode: BindingMode.TwoWay);

        public string TextField
        {
            get { return (String)GetValue(TextFieldProperty); }
            // SetValue already raises PropertyChanged when the value changes. The explicit call
            // raises it a second time, and also raises it when the value is unchanged.
            set { SetValue(TextFieldProperty, value); OnPropertyChanged("TextField"); }
        }

        public static readonly BindableProperty SourceFieldProperty = BindableProperty.Create(
            propertyName: "SourceField",
            returnType: typeof(string),
            declaringType: typeof(TableCell),
            defaultValue: default(String),
            defaultBindingMode: BindingMode.TwoWay);

        public string SourceField
        {
            get { return (String)GetValue(SourceFieldProperty); }
            set { SetValue(SourceFieldProperty, value); OnPropertyChanged("SourceField"); }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            propertyName: "CommandParameter",
            returnType: typeof(object),
            declaringType: typeof(TableCell),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Typed as the concrete Command class, unlike BaseButton's ICommand, so only Command
        /// instances or their subclasses can be bound here.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            propertyName: "Command",
            returnType: typeof(Command),
            declaringType: typeof(TableCell),
            defaultValue: default(Command),
            defaultBindingMode: BindingMode.TwoWay);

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

        protected override void OnTapped()
        {
            // The base call raises the cell's Tapped event before the command runs.
            base.OnTapped();
            if (Command != null)
            {
                // Example: when CommandParameter is null, Execute receives this TableCell, so the
                // handler gets the cell that was tapped.
                Command.Execute(CommandParameter ?? this);
            }
        }

        public void Dispose()
        {
            // img and img2 are the named XAML elements that InitializeComponent assigns.
            img.Source = null;
            img2.Source = null;

            RemoveBinding(TextFieldProperty);
            RemoveBinding(SourceFieldProperty);
            RemoveBinding(CommandProperty);
            RemoveBinding(CommandParameterProperty);
        }

        public TableCell()
        {
            InitializeComponent();
        }
    }
}
