/*
 * Hosts the search home and organizer tabs and passes the page-lifetime calls on to them. LoadData
 * and CleanupPage walk Children and forward to each child that implements IPageLifetime. On
 * Android the navigation bar is turned on when the page appears and off when it disappears.
 */
using Quarolor.Contracts;
using Quarolor.Contracts.DataTransferObjects.Account;
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using MibeBex.ViewModels.Search;
using Xamarin.Forms;

namespace MibeBex.Pages.SearchPages
{
    public partial class SearchMainTabbedPage : TabbedPage, IPageLifetime
    {

        public SearchMainTabbedPage()
        {
            this.Title = "Search";
            InitializeComponent();
            this.Children.Add(new SearchHomePage());
            this.Children.Add(new SearchOrganizerPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(this, true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(this, false);
        }

        public void CleanupPage()
        {
            // Every child must be a ContentPage, because the foreach casts each one. A child whose
            // CleanupPage has run also has its Content set to null.
            foreach (ContentPage item in Children)
            {
                IPageLifetime lifetime = item as IPageLifetime;
                if (lifetime != null)
                {
                    lifetime.CleanupPage();
                    item.Content = null;
                }
            }

            this.BindingContext = null;
        }

        public void LoadData()
        {
            foreach (var item in Children)
            {
                IPageLifetime lifetime = item as ContentPage as IPageLifetime;
                if (lifetime != null)
                {
                    lifetime.LoadData();
                }
            }
        }

    }
}
