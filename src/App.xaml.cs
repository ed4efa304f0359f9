using MibeBex.CustomControls.Pages;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Services;
using Plugin.Settings;
using Xamarin.Forms;

namespace MibeBex
{
    public partial class App : Application
    {
        public static EventClient EventClient { get; set; }

        /// <summary>
        /// The service root, ending in "/"; the platform host sets it before creating the app.
        /// </summary>
        public static string ServiceAddress { get; set; } = "http://127.0.0.1:5080/";

        /// <summary>
        /// A stored token opens My events directly; otherwise the login page is shown.
        /// </summary>
        public App()
        {
            InitializeComponent();

            var token = CrossSettings.Current.GetValueOrDefault("token", string.Empty);
            if (!string.IsNullOrEmpty(token))
            {
                EventClient = new EventClient();
                EventClient.SetToken(token);
                MainPage = new CustomNavigationPage(new MainPage());
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }
        }
    }
}
