/*
 * A floating menu that reveals or hides four action buttons with a half-second fade whenever
 * ButtonCommand runs, choosing the direction from menuButton.IsSelected. The four bindable command
 * properties let the host page supply the commands for those buttons. Dispose removes those
 * bindings and then disposes the four buttons.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainTabMenuView : ContentView, IDisposable
    {
        /// <summary>
        /// Created with no default value, so MapCommand is null until a binding or setter supplies
        /// one; the other three command properties work the same way.
        /// </summary>
        public static readonly BindableProperty MapCommandProperty = BindableProperty.Create(nameof(MapCommand), typeof(Command), typeof(MainTabMenuView));
        public Command MapCommand
        {
            get => (Command)GetValue(MapCommandProperty);
            set => SetValue(MapCommandProperty, value);
        }

        public static readonly BindableProperty ShareCommandProperty = BindableProperty.Create(nameof(ShareCommand), typeof(Command), typeof(MainTabMenuView));
        public Command ShareCommand
        {
            get => (Command)GetValue(ShareCommandProperty);
            set => SetValue(ShareCommandProperty, value);
        }

        public static readonly BindableProperty InfoCommandProperty = BindableProperty.Create(nameof(InfoCommand), typeof(Command), typeof(MainTabMenuView));
        public Command InfoCommand
        {
            get => (Command)GetValue(InfoCommandProperty);
            set => SetValue(InfoCommandProperty, value);
        }

        public static readonly BindableProperty ContactUsCommandProperty = BindableProperty.Create(nameof(ContactUsCommand), typeof(Command), typeof(MainTabMenuView));
        public Command ContactUsCommand
        {
            get => (Command)GetValue(ContactUsCommandProperty);
            set => SetValue(ContactUsCommandProperty, value);
        }

        public ICommand ButtonCommand { get; private set; }

		public MainTabMenuView()
		{
            // Assigned before InitializeComponent because the property raises no change
            // notification, so only a value present while the XAML loads is seen by a binding made
            // then.
            ButtonCommand = new Command(Done);
            InitializeComponent ();
		}

        async void Done()
        {
            // The uint length in milliseconds shared by every fade and translation below.
            var delay = 500u;

            if (menuButton.IsSelected)
            {
                shareButton.IsVisible = true;
                mapButton.IsVisible = true;
                infoButton.IsVisible = true;
                contactUsButton.IsVisible = true;

                // The reset runs only when all four buttons are non-zero: after a finished close
                // all are 0 and nothing changes, but four buttons left at 1 are set to 0 so the
                // fade-in is visible.
                if (shareButton.Opacity != 0 && mapButton.Opacity != 0 && contactUsButton.Opacity != 0 && infoButton.Opacity != 0)
                {
                    shareButton.Opacity = 0;
                    mapButton.Opacity = 0;
                    infoButton.Opacity = 0;
                    contactUsButton.Opacity = 0;
                }

                // Fades all four buttons in while menuButton slides 5 units down, finishing
                // together.
                await Task.WhenAll(
                    shareButton.FadeTo(1, delay),
                    mapButton.FadeTo(1, delay),
                    infoButton.FadeTo(1, delay),
                    contactUsButton.FadeTo(1, delay),
                    menuButton.TranslateTo(0, 5, delay));
            }
            else
            {
                await Task.WhenAll(
                    shareButton.FadeTo(0, delay),
                    mapButton.FadeTo(0, delay),
                    infoButton.FadeTo(0, delay),
                    contactUsButton.FadeTo(0, delay),
                    menuButton.TranslateTo(0, 0, delay));
                // Visibility is dropped only after the fade-out completes, so the buttons stay
                // visible while they animate.
                shareButton.IsVisible = false;
                mapButton.IsVisible = false;
                infoButton.IsVisible = false;
                contactUsButton.IsVisible = false;
            }
        }

        /// <summary>
        /// Bindings are cleared before the buttons are disposed.
        /// </summary>
        public void Dispose()
        {
            RemoveBinding(ShareCommandProperty);
            RemoveBinding(MapCommandProperty);
            RemoveBinding(InfoCommandProperty);
            RemoveBinding(ContactUsCommandProperty);

            shareButton.Dispose();
            mapButton.Dispose();
            infoButton.Dispose();
            contactUsButton.Dispose();
        }
    }
}
