/*
 * Binds the page to an UpdateNameViewModel built from the given name; CleanupPage has that view
 * model clean up, then detaches it.
 */
using MibeBex.CustomControls.Pages;
using MibeBex.ViewModels;
using Xamarin.Forms;

namespace MibeBex.Pages.SettingsPages
{
    public partial class UpdateName:IPageLifetime
	{
		public UpdateName(string Name)
		{
			Title = AppResources.UpdateName;

			InitializeComponent();

			BindingContext = new UpdateNameViewModel(Name);
		}
		public void LoadData()
		{
			
		}
		public void CleanupPage()
		{
			(BindingContext as BaseViewModel).CleanupPage();
			// Cleared only after the view model's own cleanup, which needs the reference above.
			BindingContext = null;
		}
    }
}
