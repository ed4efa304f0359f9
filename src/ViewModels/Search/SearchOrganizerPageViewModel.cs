/*
 * Supplies the favourite-organizer list. LoadData builds two organizers, one with a single latest
 * event and one with four, and adds them alternately for ten entries. ItemSource is an
 * ObservableCollection, so bound lists update as each item is added. Two commands take a
 * SearchEventModel; only the like command acts, renaming the event and raising a change
 * notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Models.Search;
using MibeBex.Pages;
using MibeBex.Utils;
using Plugin.Settings;
using Xamarin.Forms;

namespace MibeBex.ViewModels.Search
{
    class SearchOrganizerPageViewModel : BaseViewModel
    {


        /// <summary>
        /// Each Add raises a collection-change notification, so a bound view grows as LoadData
        /// runs.
        /// </summary>
        public ObservableCollection<FavouriteOrganizerModel> ItemSource { get; }

        public ICommand EventSelectedCommand { get; private set; }

        public ICommand EventLikeSelectedCommand { get; private set; }


        public SearchOrganizerPageViewModel()
        {
            ItemSource = new ObservableCollection<FavouriteOrganizerModel>();

            EventSelectedCommand = new Command<SearchEventModel>(EventSelected);
            EventLikeSelectedCommand = new Command<SearchEventModel>(EventLikeSelected);
        }

        /// <summary>
        /// The collection is never cleared here, so a second call appends ten more entries, for
        /// twenty in all.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            var organizer1 = new FavouriteOrganizerModel
            {
                Name =  "organizer1",

                Email = "email1",

                Description = "desc1",

                LatestEvents = new List<SearchEventModel>
                {
                    new SearchEventModel
                    {
                        Name = "event1",
                        Email = "email1"
                    }
                }
                


            };

            // This organizer's four latest events are separate objects that share the same name
            // and email.
            var organizer2 = new FavouriteOrganizerModel
            {
                Name =  "organizer2",

                Email = "email2",

                Description = "desc2",
                LatestEvents = new List<SearchEventModel>
                {
                    new SearchEventModel
                    {
                        Name = "event2",
                        Email = "email2"
                    },
                     new SearchEventModel
                    {
                        Name = "event2",
                        Email = "email2"
                    },
                      new SearchEventModel
                    {
                        Name = "event2",
                        Email = "email2"
                    },
                       new SearchEventModel
                    {
                        Name = "event2",
                        Email = "email2"
                    }



                }

            };



            // Alternates the two instances five times each. Repeated rows reference the same
            // organizer object.
            ItemSource.Add(organizer1);
            ItemSource.Add(organizer2);
            ItemSource.Add(organizer1);
            ItemSource.Add(organizer2);
            ItemSource.Add(organizer1);
            ItemSource.Add(organizer2);
            ItemSource.Add(organizer1);
            ItemSource.Add(organizer2);
            ItemSource.Add(organizer1);
            ItemSource.Add(organizer2);
        }

        void EventSelected(SearchEventModel item)
        {
          
        }

        /// <summary>
        /// Changes the event's Name in place. The notification below is raised on this view model
        /// with the name "Name"; whether a cell bound to the event's own Name refreshes depends on
        /// SearchEventModel's notifications.
        /// </summary>
        void EventLikeSelected(SearchEventModel item)
        {
            item.Name = "xXXXXXXXXXXXXXX";
            OnPropertyChanged("Name");
        }


    }
}
