/*
 * Hosts a survey list tab bound to a view model built from an event and its surveys; CleanupPage
 * tears down the view model, the list's behaviors and the binding.
 */
using System.Collections.ObjectModel;
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using MibeBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MibeBex.Pages.EventMomentPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SurveyListTab : ContentPage, IPageLifetime
    {
        public SurveyListTab (EventModel item, ObservableCollection<SurveyQModel> surveyList)
		{
			InitializeComponent ();
		    BindingContext = new SurveyListViewModel(item, surveyList);
        }

	    public void LoadData()
	    {
	    }

	    /// <summary>
	    /// Intended for one call, since it leaves BindingContext null.
	    /// </summary>
	    public void CleanupPage()
	    {
	        (BindingContext as BaseViewModel).CleanupPage();
	        listView.Behaviors.Clear();
	        BindingContext = null;
	    }
	}
}
