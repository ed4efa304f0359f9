/*
 * Password update page that sets its title, loads its XAML and binds a new UpdatePwViewModel, then
 * tears these down in CleanupPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MibeBex.ViewModels;

namespace MibeBex.Pages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePw : ContentPage, CustomControls.Pages.IPageLifetime
    {
        public UpdatePw()
        {
			Title = AppResources.UpdatePw;

			InitializeComponent();

			BindingContext = new UpdatePwViewModel();
        }

		public void LoadData()
		{
		}

		/// <summary>
		/// The view model is reached through BindingContext, so its cleanup must run before
		/// BindingContext is set to null.
		/// </summary>
		public void CleanupPage()
		{
			(BindingContext as BaseViewModel).CleanupPage();
			pwEntry.Behaviors.Clear();
			repwEntry.Behaviors.Clear();
			BindingContext = null;
		}
	}
}
