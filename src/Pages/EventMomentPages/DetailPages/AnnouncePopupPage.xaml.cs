/*
 * Code-behind of the announcement popup. The constructor wraps the given announcement in its view
 * model. The view model loads its data only after the opening animation ends, and it is cleaned up
 * after the closing animation ends. BindingContext is then cleared, so the page stops holding the
 * view model. Both hooks cast BindingContext, so they depend on the view model set here.
 */
using MibeBex.Models;
using MibeBex.ViewModels.EventMoment.DetailPages;

namespace MibeBex.Pages.EventMomentPages.DetailPages
{
	public partial class AnnouncePopupPage
	{
	    public AnnouncePopupPage(AnnounceModel item)
	    {
	        InitializeComponent();

	        this.BindingContext = new AnnouncePopupPageViewModel(item);
        }

        protected override async System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            (BindingContext as ViewModels.BaseViewModel).LoadData();
            await base.OnAppearingAnimationEndAsync();
        }
        protected override async System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            // CleanupPage reaches the view model through BindingContext, so it runs first.
            (BindingContext as ViewModels.BaseViewModel).CleanupPage();
            this.BindingContext = null;
            await base.OnDisappearingAnimationEndAsync();
        }
	}
}
