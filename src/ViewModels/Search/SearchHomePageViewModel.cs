/*
 * Fills the home search list from models built in code. LoadData creates four events, wraps the
 * same event list under two categories, puts both groups under one city entry, and adds that
 * single entry to ItemSource three times. The event-selection command accepts a SearchEventModel
 * and does nothing with it.
 */
using System.Collections.Generic;
using System.Windows.Input;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Pages;
using MibeBex.Utils;
using Plugin.Settings;
using Xamarin.Forms;

namespace MibeBex.ViewModels.Search
{
    class SearchHomePageViewModel : BaseViewModel
    {


        /// <summary>
        /// This is a plain List, so adding items raises no collection-change notification. Views
        /// see only what the list holds when they read it.
        /// </summary>
        public List<SearchEventHomeModel> ItemSource { get; }

        public ICommand EventSelectedCommand { get; private set; }


        public SearchHomePageViewModel()
        {
            ItemSource = new List<SearchEventHomeModel>();

            EventSelectedCommand = new Command<SearchEventModel>(EventSelected);
        }

        /// <summary>
        /// Nothing clears ItemSource, so each call appends three more entries; after two calls it
        /// holds six.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            var event1 = new SearchEventModel
            {
                Name =  "event name",
                Email = "event email"


            };

            var event2 = new SearchEventModel
            {
                Name =  "event name",
                Email = "event email"

            };

            var event3 = new SearchEventModel
            {

                Name =  "event name",

                Email = "event email"
            };

            var event4 = new SearchEventModel
            {
                Name =  "event name",

                Email = "event email"
            };

            // Both category groups below point to this one list instance, so a change to it shows
            // in both.
            var eventList = new List<SearchEventModel>();
            eventList.Add(event1);
            eventList.Add(event2);
            eventList.Add(event3);
            eventList.Add(event4);


            var cat1 = new CategoryModel
            {
                Name = "Tech"
            };
            var cat2 = new CategoryModel
            {

                Name = "Sport"
            };

            var search1 = new SearchEventsInCategoryModel
            {
                Category = cat1,

                EventList = eventList
            };

            var search2 = new SearchEventsInCategoryModel
            {
                Category = cat2,

                EventList = eventList
            };

            var list = new List<SearchEventsInCategoryModel>();
            // Sport is added before Tech, so the categories appear in that order.
            list.Add(search2);
            list.Add(search1);

            var search = new SearchEventHomeModel
            {

                City = new CityModel {Name = "istanbul"},
                
                EventsInCategoryList = list

            };


            // The same object is added three times. The three rows share one instance, and a
            // change to any of them shows in all three.
            ItemSource.Add(search);
            ItemSource.Add(search);
            ItemSource.Add(search);
        }

        void EventSelected(SearchEventModel item)
        {
          
        }

    }
}
