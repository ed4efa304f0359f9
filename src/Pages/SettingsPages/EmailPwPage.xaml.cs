/*
 * Account-info settings page bound to a view model built from the given username and email; its
 * cleanup releases the image, the view model and four controls.
 */
using MibeBex.CustomControls.Pages;
using MibeBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPwPage : ContentPage, IPageLifetime
    {
        public EmailPwPage(string Username, string Email)
        {
            Title = AppResources.AccountInfo;
            InitializeComponent();
            BindingContext = new EmailPwPageViewModel(Username, Email);
        }

        /// <summary>
        /// Left empty because all of the page's data arrives through the constructor.
        /// </summary>
        public void LoadData()
        {
            
        }

        public void CleanupPage()
        {
            // Hack to clear out CacheImages so that they don't hold memory
            img.Source = null;
            (BindingContext as BaseViewModel).CleanupPage();
            ccEmail.Dispose();
            ccImage.Dispose();
            ccName.Dispose();
            ccPw.Dispose();
            // Cleared last, because the earlier step reads BindingContext to reach the view model.
            BindingContext = null;
        }
    }
}
