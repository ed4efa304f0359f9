/*
 * Page that wraps the given city collection in a CityFinderViewModel as its binding context and
 * forwards the load and cleanup lifetime calls to that view model.
 */
using System.Collections.ObjectModel;
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using MibeBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CityFinderPage : ContentPage, IPageLifetime
    {
        public CityFinderPage(ObservableCollection<CityModel> ItemSource)
        {
            Title = AppResources.TitleCityFinderPage;
            InitializeComponent();
            BindingContext = new CityFinderViewModel(ItemSource);
        }
        public void CleanupPage()
        {
            (BindingContext as CityFinderViewModel).CleanupPage();
            // Dropping the view model here means LoadData and CleanupPage need a fresh page
            // afterwards, since both reach it through BindingContext.
            BindingContext = null;
        }
        public void LoadData()
        {            
            (BindingContext as CityFinderViewModel).LoadData();
        }
    }
}
