/*
 * Hosts an event tab whose view model, built from the event, a head-count string and a time, does
 * the data loading and cleanup. The page forwards those calls to it and shows the carousel only
 * when the page is taller than it is wide.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MibeBex.Models;
using MibeBex.ViewModels;

using Rg.Plugins.Popup.Contracts;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.EventMomentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTab : ContentPage, MibeBex.CustomControls.Pages.IPageLifetime
    {
        public HomeTab(EventModel item, string numOfPeople, DateTime currentTime)
        {
            InitializeComponent();
            BindingContext = new MainPageTabViewModel(item, numOfPeople, currentTime);
        }

        public void LoadData()
        {
            (BindingContext as BaseViewModel).LoadData();
        }

        /// <summary>
        /// The view model is cleaned up before the binding context is cleared, because afterwards
        /// the cast would give null.
        /// </summary>
        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();

            mainTabMenu.Dispose();
            BindingContext = null;
        }

        void OnMainPageTabSizeChanged(object sender, EventArgs e)
        {
            // Width and Height stay negative until the first layout pass, so the handler waits for
            // real sizes.
            if (Width < 0 || Height < 0)
            {
                //Viewmodel or Page not init completely
                return;
            }

            if (Width < Height)
            {
                //Show carousel
                carouselView.IsVisible = true;
            }
            else
            {
                //Don't show carousel
                carouselView.IsVisible = false;
            }
        }
    }
}
