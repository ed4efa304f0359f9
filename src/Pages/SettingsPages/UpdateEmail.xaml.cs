/*
 * Settings page for changing an email address, whose view model starts from the given address and
 * is torn down in CleanupPage.
 */
using System.Net.Http;
using Xamarin.Forms;

using MibeBex.Models;
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;


namespace MibeBex.Pages.SettingsPages
{
	public partial class UpdateEmail : ContentPage, IPageLifetime
	{
		public UpdateEmail(string Email)
		{
			Title = AppResources.UpdateEmail;
			InitializeComponent();

			// Data Bindings
			BindingContext = new ViewModels.UpdateEmailViewModel(Email);
		}

		public void LoadData()
		{

		}

		/// <summary>
		/// The view model is read from BindingContext for its own cleanup before the context is
		/// cleared to null.
		/// </summary>
		public void CleanupPage()
		{
			(BindingContext as BaseViewModel).CleanupPage();
			emailEntry.Behaviors.Clear();
			reemailEntry.Behaviors.Clear();
			BindingContext = null;
		}
	}
}
