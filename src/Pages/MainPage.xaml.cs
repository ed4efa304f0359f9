/*
 * Main page that sets its title and a new view model, and keeps each list cell's cached image in
 * step with the cell's event item, clearing the image before assigning that item's logo URL. Page
 * cleanup is passed on to the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using MibeBex.CustomControls.Pages;
using MibeBex.ViewModels;
using MibeBex.Models;

namespace MibeBex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage, IPageLifetime
    {
        public MainPage()
        {
            this.Title = AppResources.TitleMyPage;
            BindingContext = new MyPageViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void LoadData()
        {
        }

        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();
        }

        private void ViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            base.OnBindingContextChanged();
            // Checks the page's binding context, not the cell's; when it is null no cell image is
            // touched.
            if (BindingContext == null)
            {
                return;
            }

            var cell = (ViewCell)sender;
            var item = cell.BindingContext as EventModel;
            var cellImg = cell.FindByName<CachedImage>("cellImg");
            // Clearing first means a cell whose new context is not an EventModel shows no logo
            // rather than the previous one.
            cellImg.Source = null;

            if (item == null)
            {
                return;
            }

            cellImg.Source = item.LogoUrl;
        }
    }
}
