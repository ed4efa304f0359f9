/*
 * Search organizer tab: creates its view model, makes it the binding context, and on LoadData
 * forwards the call to it through BaseViewModel. CleanupPage does nothing. The cast requires the
 * binding context to still derive from BaseViewModel when LoadData runs.
 */
using MibeBex.Models;
using MibeBex.ViewModels.Search;
using Xamarin.Forms;
using MibeBex.CustomControls.ViewCells;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.SearchPages
{
    public partial class SearchOrganizerPage : ContentPage, IPageLifetime
    {

        private SearchOrganizerPageViewModel searchOrganizerPageViewModel;

        public SearchOrganizerPage()
        {
            InitializeComponent();
            searchOrganizerPageViewModel = new SearchOrganizerPageViewModel();
            this.BindingContext = searchOrganizerPageViewModel;
        }

        public void CleanupPage()
        {

        }

        public void LoadData()
        {
            ((ViewModels.BaseViewModel)BindingContext).LoadData();
        }

    }
}
