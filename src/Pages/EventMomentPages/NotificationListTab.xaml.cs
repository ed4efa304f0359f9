/*
 * Shows an event's announcement list in a tab, binding it to a view model built from the event and
 * list.
 */
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using System.Collections.ObjectModel;

namespace MibeBex.Pages.EventMomentPages
{
    // ***** 公告頁 全部公告清單(Tab) *****
    public partial class NotificationListTab : IPageLifetime
    {
        public NotificationListTab(EventModel item, ObservableCollection<AnnounceModel> announceList)
        {
            InitializeComponent();

            this.BindingContext = new AnnouncementPageTabViewModel(item, announceList);
        }
        //*****************************
        //*  Interface IPageLifetime  *
        //*****************************
        public void LoadData() {}

        /// <summary>
        /// Cleans up the view model first, while BindingContext still holds it, then clears the
        /// list view's behaviors and detaches the context.
        /// </summary>
        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();
            this.listView.Behaviors.Clear();
            BindingContext = null;
        }
    }
}
