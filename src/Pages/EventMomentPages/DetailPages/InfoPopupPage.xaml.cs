/*
 * Shows event details in a popup by binding a view model built from the event and a time. Data
 * loads only after the appear animation ends and is cleaned up after the disappear animation, with
 * closing done through the shared popup stack.
 */
using System;
using MibeBex.Models;
using MibeBex.ViewModels.EventMoment.DetailPages;
using Rg.Plugins.Popup.Services;

namespace MibeBex.Pages.EventMomentPages.DetailPages
{
	public partial class InfoPopupPage
	{
	    public InfoPopupPage(EventModel eventModel, DateTime CurrentTime)
	    {
	        InitializeComponent();

	        this.BindingContext = new InfoPopupPageViewModel(eventModel, CurrentTime);
        }

        protected override async System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            (BindingContext as ViewModels.BaseViewModel).LoadData();
            await base.OnAppearingAnimationEndAsync();
        }
        protected override async System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            //cleanup page
            (BindingContext as ViewModels.BaseViewModel).CleanupPage();
            // Cleanup runs first, while the view model is still reachable, before the page drops
            // it.
            this.BindingContext = null;
            await base.OnDisappearingAnimationEndAsync();
        }
        async void OnClose(object sender, EventArgs e)
	    {
	        // Pops the topmost popup from the global popup stack.
	        await PopupNavigation.Instance.PopAsync();
        }
	}
}
