/*
 * Backs an event info popup that shows fixed event details and a live countdown to the event's
 * start. The constructor fills the details and stores a starting clock value. LoadData then starts
 * a one-second timer that rewrites RemainingTime on each tick. When the start is reached, or
 * CleanupPage sets the closed flag, the timer stops. OkCommand pops the popup.
 */
using System;
using System.Windows.Input;
using MibeBex.Models;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace MibeBex.ViewModels.EventMoment.DetailPages
{
    public class InfoPopupPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept so each tick can read EventDate and NumOfDay.
        /// </summary>
        private EventModel EventItem;
        private string logoUrl;
        private string name;
        private string email;
        private string category;
        private string address;
        private string numOfPeople;
        private string remainingTime;
        /// <summary>
        /// A local clock that the timer moves forward one second per tick; the device time is not
        /// read again.
        /// </summary>
        private DateTime CurrentTime { get; set; }
        private bool closed;
        
        public ICommand OkCommand { get; private set; }
        public InfoPopupPageViewModel(EventModel eventModel, DateTime currentTime)
        {
            CurrentTime = currentTime;
            EventItem = eventModel;
            LogoUrl = eventModel.LogoUrl;
            Name = eventModel.EventName;
            Email = eventModel.EventEmail;
            // Category and Location are dereferenced here, so the event model must have both set.
            Category = eventModel.Category.Name;
            Address = eventModel.Location.Address;
            NumOfPeople = eventModel.peopleCountText;
            OkCommand = new Command(OK);
            
        }

        private async void OK()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// The timer keeps firing every second until TimerElapsed returns false. A second LoadData
        /// call would start a second timer advancing the same clock.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            Device.StartTimer(new TimeSpan(0,0,1),TimerElapsed);
        }

        public string LogoUrl
        {
            get { return logoUrl; }
            set
            {
                logoUrl = value;
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                email = value;
            }
        }

        public string Category
        {
            get { return category; }
            set
            {
                category = value;
            }
        }

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
            }
        }

        public string NumOfPeople
        {
            get { return numOfPeople; }
            set
            {
                numOfPeople = value;
            }
        }

        public string RemainingTime
        {
            get { return remainingTime; }
            set
            {
                remainingTime = value;
                // This is the only property that notifies, because it is the only one that changes
                // after construction.
                OnPropertyChanged(nameof(RemainingTime));
            }
        }
        /// <summary>
        /// Once the start is reached, the event has ended if start plus NumOfDay days is before
        /// CurrentTime, and is continuing otherwise. Returning false stops the timer for good, as
        /// it does once the popup is cleaned up.
        /// </summary>
        private bool TimerElapsed()
        {
            // Set by CleanupPage; this stops the timer on its next tick even if the countdown has
            // not finished.
            if (closed)
            {
                return false;
            }
            // A positive result is the time left before the start.
            var difTime = EventItem.EventDate.Subtract(CurrentTime);
            if (difTime.TotalSeconds <= 0)
            {
                // Example: a start at noon with NumOfDay 2 ends at noon two days later. Before
                // that moment the event counts as continuing.
                if (EventItem.EventDate.AddDays(EventItem.NumOfDay) < CurrentTime)
                {
                    RemainingTime = AppResources.EventEnds;
                }
                else
                {
                    RemainingTime = AppResources.EventContinues;
                }
                return false;               
            }
            // Each part is padded to two digits. For example, 1 day 2 h 3 min 4 s becomes 01, 02,
            // 03 and 04, each followed by its resource word. A count of 100 or more days shows
            // three digits.
            RemainingTime = difTime.Days.ToString("00") + " "+ AppResources.Day
                + " " + difTime.Hours.ToString("00")+ " " + AppResources.Hour
                + " " + difTime.Minutes.ToString("00") + " " + AppResources.Minute
                + " " + difTime.Seconds.ToString("00")+ " " + AppResources.Second;
            // The local clock moves in step with the one-second timer, so the next tick shows one
            // second less.
            CurrentTime = CurrentTime.AddSeconds(1);
            return true;
        }


        public override void CleanupPage()
        {
            base.CleanupPage();

            // This flag alone stops the timer. Setting the properties to null only clears what the
            // page shows.
            closed = true;
            RemainingTime = null;
            LogoUrl = null;
            Name = null;
            NumOfPeople = null;
            Address = null;
        }
    }
}
