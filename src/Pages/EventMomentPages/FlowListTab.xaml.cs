/*
 * Shows an event's per-day flow lists through a FlowPageTabViewModel, which is built once in the
 * constructor and released in CleanupPage.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MibeBex.Models;
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;


namespace MibeBex.Pages.EventMomentPages
{
    public partial class FlowListTab : ContentPage,IPageLifetime
    {
        public FlowListTab(EventModel item, List<List<EventFlowModel>> dayList)
        {
            InitializeComponent();
            BindingContext = new FlowPageTabViewModel(item,dayList);
        }

        public void LoadData()
        {

        }


        public void CleanupPage()
        {
            rightButton.Dispose();
            leftButton.Dispose();
            listView.Behaviors.Clear();
            (BindingContext as BaseViewModel).CleanupPage();
            // Cleared only after the view model's own cleanup, because that call reaches the view
            // model through BindingContext.
            BindingContext = null;
        }
    }
}
