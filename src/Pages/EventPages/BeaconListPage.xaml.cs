/*
 * Shows a beacon list whose view model, set as binding context, receives the page's load and
 * cleanup calls.
 */
using MibeBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.EventPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeaconListPage : ContentPage, CustomControls.Pages.IPageLifetime
    {
        public BeaconListPage()
        {
            InitializeComponent();
            BindingContext = new BeaconListViewModel();
            Title = AppResources.BeaconList;
        }

        public void LoadData()
        {
            (BindingContext as BaseViewModel).LoadData();
        }

        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();
            listView.Behaviors.Clear();       
            // Once this is cleared, the as-cast in either method yields null and throws, so the
            // page must not be reused after cleanup.
            BindingContext = null;
        }
    }
}
