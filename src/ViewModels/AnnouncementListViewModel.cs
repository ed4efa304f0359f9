/*
 * Backs a list of an event's announcements, held in a collection the caller supplies and shares.
 * Pull-to-refresh fetches the full list again and adds to the top only as many entries as the
 * count has grown by. Selecting an entry opens a detail popup and then clears the selection.
 */
using MibeBex.Models;
using MibeBex.Pages.EventMomentPages.DetailPages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class AnnouncementListViewModel : BaseViewModel
    {
        public ICommand RefreshCommand { get; private set; }
        public ICommand SelectedCommand { get; private set; }

        public ObservableCollection<AnnounceModel> ItemSource { get; private set; }
        private AnnounceModel _selectedItem;
        public AnnounceModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        private EventModel EventItem;

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public AnnouncementListViewModel(EventModel item, ObservableCollection<AnnounceModel> announcementList)
        {
            ItemSource = announcementList;
            EventItem = item;
            RefreshCommand = new Command(Refresh);
            SelectedCommand = new Command<AnnounceModel>(Selected);
        }

        /// <summary>
        /// Checks SelectedItem rather than the item argument, so it does nothing once the selection
        /// has been cleared. The popup is pushed only when no popup is open, so repeated taps do
        /// not stack pages. The selection is then reset so the same row can be tapped again.
        /// </summary>
        private async void Selected(AnnounceModel item)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (PopupNavigation.Instance.PopupStack.Count == 0)
            {
                await PopupNavigation.Instance.PushAsync(new AnnouncePopupPage(SelectedItem), true);
            }

            SelectedItem = null; //Unselect
        }

        private async void Refresh()
        {
            IsRefreshing = true;

            var annList = await Helpers.DTOtoDataModelConverter.GetAnnounceModel(EventItem);
            // Only the count difference is used, and the first diffCount fetched entries are
            // treated as new. Example: 3 shown and 5 fetched gives 2. z=2 inserts annList[1] at
            // the top, then z=1 inserts annList[0] above it, so they keep their fetched order. A
            // count that stays the same or shrinks changes nothing.
            var diffCount = annList.Count - ItemSource.Count;

            if (diffCount > 0)
            {
                for (int z = diffCount; z > 0; z--)
                {
                    if (annList.Count > ItemSource.Count)
                        ItemSource.Insert(0, annList[z - 1]);
                }
                IsRefreshing = false;
            }
            else
                IsRefreshing = false;
        }

        public override void CleanupPage()
        {
            base.CleanupPage();
            RefreshCommand = null;
            SelectedCommand = null;
            SelectedItem = null;
            // ItemSource is the collection passed to the constructor, so clearing it also empties
            // the caller's collection.
            ItemSource.Clear();
        }
    }
}
