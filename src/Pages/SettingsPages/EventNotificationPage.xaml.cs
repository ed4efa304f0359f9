/*
 * Settings page for notifications that creates its own view model and hands the page-lifetime
 * calls for loading and cleanup on to it.
 */
using MibeBex.CustomControls.Pages;
using MibeBex.ViewModels;
using Xamarin.Forms;

namespace MibeBex.Pages.SettingsPages
{
    public partial class EventNotificationPage : ContentPage, IPageLifetime
    {
        public EventNotificationPage()
        {
            InitializeComponent();

            Title = AppResources.Notifications;
            
            BindingContext = new EventNotificationViewModel();
        }

        public void LoadData()
        {
            (BindingContext as BaseViewModel).LoadData();
        }

        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();
            
            // Drops the view model, so LoadData must not run after CleanupPage: the cast then
            // yields null and the call throws.
            BindingContext = null;
        }
    }
}
