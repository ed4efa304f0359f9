/*
 * Code-behind of the survey popup. It builds its view model from one question and that question's
 * answer options. The view model loads once the opening animation ends. When the closing animation
 * ends, the page removes the list's behaviors, cleans up the view model and clears BindingContext.
 * This order runs the view model's cleanup while it is still reachable.
 */
using System.Collections.Generic;
using MibeBex.Models;
using MibeBex.ViewModels.EventMoment.DetailPages;

namespace MibeBex.Pages.EventMomentPages.DetailPages
{
	public partial class SurveyPopupPage
	{
	    public SurveyPopupPage(SurveyQModel item, List<SurveyAModel> answers)
	    {
	        InitializeComponent();

	        this.BindingContext = new SurveyPopupPageViewModel(item, answers);
        }

        protected override async System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            (BindingContext as ViewModels.BaseViewModel).LoadData();
            await base.OnAppearingAnimationEndAsync();
        }
        protected override async System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            // The selection behavior is detached before the view model is released.
            listView.Behaviors.Clear();
            (BindingContext as ViewModels.BaseViewModel).CleanupPage();
            this.BindingContext = null;
            await base.OnDisappearingAnimationEndAsync();
        }
	}
}
