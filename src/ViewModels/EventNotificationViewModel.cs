/*
 * Lists the user's events, each with a notification switch backed by a OneSignal tag keyed by the
 * event ID. LoadData asks OneSignal for the stored tags, and the TagsReceived callback then
 * fetches the events and rebuilds ItemSource. When no tag dictionary comes back, every event is
 * tagged. Otherwise, events without a tag are shown as switched off. ToggleSwitch sends or deletes
 * an event's tag to match its switch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MibeBex.Helpers;
using MibeBex.Models;
using Com.OneSignal;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class EventNotificationViewModel : BaseViewModel
    {
        public ObservableCollection<EventModel> ItemSource { get; }

        public ICommand ToggleSwitchCommand { get; private set; }

        private EventModel _selectedItem;

        public EventModel SelectedItem
        {
            get { return _selectedItem; }
            // The incoming value is discarded and null is stored, so the getter always returns
            // null and no row stays selected.
            set { _selectedItem = null;
                OnPropertyChanged("SelectedItem");
                
            }
        }

        public EventNotificationViewModel()
        {
            ToggleSwitchCommand = new Command<EventModel>(ToggleSwitch);
            ItemSource = new ObservableCollection<EventModel>();
        }

        public override void LoadData()
        {
            base.LoadData();

            // The list is filled in TagsReceived once OneSignal answers, not during LoadData
            // itself.
            OneSignal.Current.GetTags(TagsReceived);
            
        }

       

        private void ToggleSwitch(EventModel obj)
        {
                // This reads IsNotification as it stands when the command runs: true sends the
                // tag, false deletes it.
                if (obj.IsNotification)
                {
                    // subscribe to the event's notifications
                    OneSignal.Current.SendTag(obj.EventID,obj.EventID); 
                }
                else
                {
                    // unsubscribe from the event's notifications
                    OneSignal.Current.DeleteTag(obj.EventID);
                }

        }

       

        private async void TagsReceived(Dictionary<string, object> tags)
        {

            ActivityIndicator = true;
            
            var result = await DTOtoDataModelConverter.GetMyEvents();

            // A null tag set with events present sends one tag per event, whose key and value are
            // both the event ID. In that case each event keeps the IsNotification value it was
            // loaded with.
            if (result.Count != 0 && tags == null)
            {
                foreach (var item in result)
                {
                    OneSignal.Current.SendTag(item.EventID, item.EventID);
                }
            }


            // Clearing first keeps a repeated LoadData from adding duplicate rows.
            ItemSource.Clear();

            foreach (var item in result)
            {
                // An event with a matching tag keeps its loaded IsNotification value. Only an
                // event without a tag is forced to false.
                if(tags != null)
                {
                    if (!tags.ContainsKey(item.EventID))
                    {
                        item.IsNotification = false;
                    }
                }
                


                ItemSource.Add(item);
            }

            ActivityIndicator = false;

        }

        private bool _activityIndicator;
        public bool ActivityIndicator
        {
            get { return _activityIndicator; }

            set { _activityIndicator = value; OnPropertyChanged("ActivityIndicator"); }
        }


        public override void CleanupPage()
        {
            base.CleanupPage();

            ToggleSwitchCommand = null; 
            // ItemSource is cleared in place because it has no setter.
            ItemSource.Clear();

        }
    }
}
