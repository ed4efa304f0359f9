/*
 * Backs an announcement tab that works on an announcement collection supplied by its creator and
 * exposes commands for refreshing, removing and selecting announcements. Selecting an announcement
 * opens a detail popup, marks the item read, then resets SelectedItem. Refresh fetches the event's
 * announcements and prepends the new ones, with IsRefreshing toggled around the fetch. CleanupPage
 * drops the commands and the selection and empties the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Quarolor.Contracts;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Pages.EventMomentPages.DetailPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class AnnouncementPageTabViewModel : BaseViewModel
    {
        public ICommand RefreshCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand SelectedCommand { get; private set; }

        public ObservableCollection<AnnounceModel> ItemSource { get; set; }
        EventModel EventItem;
        private AnnounceModel _selectedItem;
        public AnnounceModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public AnnouncementPageTabViewModel(EventModel item, ObservableCollection<AnnounceModel> announceList)
        {
            // The same collection instance is kept, so Delete, Refresh and CleanupPage change the
            // list the caller passed in.
            ItemSource = announceList;
            EventItem = item;
            RefreshCommand = new Command(Refresh);
            DeleteCommand = new Command<AnnounceModel>(Delete);
            SelectedCommand = new Command<AnnounceModel>(Selected);
        }

        async void Selected(AnnounceModel item)
        {
            // The guard tests SelectedItem, not the item argument, so the tap is ignored unless
            // the binding has already set SelectedItem.
            if(SelectedItem == null)
            {
                return;
            }

            // The popup is pushed only when the popup stack is empty, which avoids stacking popups
            // on rapid taps. The item is still marked read when nothing is pushed.
            if (PopupNavigation.Instance.PopupStack.Count == 0)
            {
                await PopupNavigation.Instance.PushAsync(new AnnouncePopupPage(item));
            }
            if (!item.IsReaded)
            {
                item.IsReaded = true;
                // Raised on the item so that bindings to IsReaded refresh the row's read state.
                item.OnPropertyChanged("IsReaded");
            }


            // Clearing the selection lets the same announcement be chosen again later.
            SelectedItem = null;
            return;
        }

        void Delete(AnnounceModel item)
        {
            ItemSource.Remove(item);
        }

        /// <summary>
        /// Adds at most the count difference, taking items from the head of the fetched list, so it
        /// relies on newer announcements sitting first in that list. With 5 shown and 8 fetched,
        /// temp[2], temp[1] and temp[0] are inserted at the top in that order, keeping temp's
        /// order; one whose text is already shown is skipped.
        /// </summary>
        async void Refresh()
        {
            IsRefreshing = true;
            var temp = await DTOtoDataModelConverter.GetAnnounceModel(EventItem);
            // Nothing is added unless the fetch returns more items than are currently shown, even
            // if the content differs.
            if (temp.Count - ItemSource.Count <= 0)
            {
                IsRefreshing = false;
                return;
            }

            for (int i = temp.Count - ItemSource.Count; i > 0; i--)
            {
                if (!ItemSource.Any(a => a.Announce == temp[i - 1].Announce))
                {
                    ItemSource.Insert(0, temp[i-1]);
                }
            }
            IsRefreshing = false;
        }

        public override void CleanupPage()
        {
            base.CleanupPage();
            DeleteCommand = null;
            RefreshCommand = null;
            SelectedCommand = null;
            SelectedItem = null;
            // Clears the caller's collection itself, not a private copy.
            ItemSource.Clear();
        }
    }
}
