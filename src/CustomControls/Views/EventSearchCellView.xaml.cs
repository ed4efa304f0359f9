/*
 * Turns taps on a search result into commands a page can bind. Each tap handler runs Command or
 * LikeCommand with the view's BindingContext, so the page's view model receives the shown item. A
 * tap does nothing while the matching command is unset.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventSearchCellView : ContentView
    {
        public EventSearchCellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is a bindable property, so a page can bind a view-model command to it. It has no
        /// default value and stays null until bound.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            "Command",
            typeof(ICommand),
            typeof(EventSearchCellView));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty LikeCommandProperty = BindableProperty.Create(
           "LikeCommand",
           typeof(ICommand),
           typeof(EventSearchCellView));

        public ICommand LikeCommand
        {
            get
            {
                return (ICommand)GetValue(LikeCommandProperty);
            }
            set
            {
                SetValue(LikeCommandProperty, value);
            }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            "CommandParameter",
            typeof(object),
            typeof(EventSearchCellView));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        void EmailLabel_Tapped(object sender, EventArgs e)
        {
            // The item shown in the cell goes to the command as its parameter. The
            // null-conditional call skips execution when no LikeCommand is bound.
            LikeCommand?.Execute(BindingContext);
        }

        void ViewCell_Tapped(object sender, EventArgs e)
        {
            // This runs the main cell command with the same BindingContext item as the like tap.
            Command?.Execute(BindingContext);
        }
    }
}
