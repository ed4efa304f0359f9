/*
 * A XAML-built view cell with two bindable text fields, a bindable command and a command
 * parameter. A tap runs the command, and Dispose clears the image source and removes the four
 * bindings.
 */
using System;
using System.CodeDom.Compiler;
using MibeBex.CustomControls.Views;
using MibeBex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace MibeBex.CustomControls.ViewCells
{
	public partial class ChangeCell : ViewCell, IDisposable
	{
        public static readonly BindableProperty TextFieldProperty = BindableProperty.Create(propertyName: "TextField", returnType: typeof(string), declaringType: typeof(ImageSwitchCell), defaultValue: default(string));
		public string TextField
		{
			get { return (string)GetValue(TextFieldProperty); }
			// Besides SetValue's own notification, OnPropertyChanged raises a change under the
			// caller's name, here TextField; NameField's setter does the same.
			set { SetValue(TextFieldProperty, value); OnPropertyChanged(); }
		}

        public static readonly BindableProperty NameFieldProperty = BindableProperty.Create(propertyName: "NameField", returnType: typeof(string), declaringType: typeof(ImageSwitchCell), defaultValue: default(string));
		public string NameField
		{
			get { return (string)GetValue(NameFieldProperty); }
			set { SetValue(NameFieldProperty, value); OnPropertyChanged(); }
		}


		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
			propertyName: "CommandParameter",
			returnType: typeof(object),
			declaringType: typeof(ImageSwitchCell),
			defaultValue: default(object));

		/// <summary>
		/// Command and CommandParameter are read only in OnTapped, so a rebound command takes
		/// effect on the next tap.
		/// </summary>
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
		   propertyName: "Command",
		   returnType: typeof(Command),
		   declaringType: typeof(ImageSwitchCell),
		   defaultValue: default(Command));

		public Command Command
		{
			get
			{
				return (Command)GetValue(CommandProperty);
			}
			set
			{
				SetValue(CommandProperty, value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		public ChangeCell()
		{
			InitializeComponent();
		}

		protected override void OnTapped()
        {
            base.OnTapped();

			// With no command bound, a tap does only the base Tapped handling; with no parameter,
			// the cell itself is passed, so the argument is never null.
			if (Command != null)
				Command.Execute(CommandParameter ?? this);
        }

		public void Dispose()
		{
            // Removing these bindings detaches the cell from its bound source objects.
            img.Source = null;
            this.RemoveBinding(TextFieldProperty);
            this.RemoveBinding(NameFieldProperty);
            this.RemoveBinding(CommandProperty);
            this.RemoveBinding(CommandParameterProperty);
		}
    }
}
