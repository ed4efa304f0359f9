/*
 * Backs a popup that shows an event found in search and lets the user subscribe to it. The
 * constructor takes the display texts from the EventModel and keeps the caller's collection of
 * events the user already has. AddCommand checks that collection, calls the event client's
 * subscribe service once, and shows the reply as a toast. It then closes the popup and replaces
 * the app's main page. CancelCommand only closes the popup.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using MibeBex.Models;
using Quarolor.Contracts.DataTransferObjects.Event;
using Quarolor.Contracts.Constants;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using MibeBex.Utils;
using MibeBex.CustomControls.Pages;
using MibeBex.Pages;

namespace MibeBex.ViewModels.Search.DetailPages
{
    class AddEventPopupPageViewModel : BaseViewModel
    {
        private EventModel EventItem;
        private string logoUrl;
        private string name;
        private string email;
        private string category;
        private string address;
        private string numOfPeople;
        private string duration;
        private string startTime;
        /// <summary>
        /// Set before the service call and never reset, so every later tap on Add is ignored, even
        /// after a failed reply.
        /// </summary>
        private bool adding;

        public ICommand AddCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        /// <summary>
        /// Only read by Add, to skip events that are already present; this class never adds to it.
        /// </summary>
        public ObservableCollection<EventModel> MySource { get; }
        public AddEventPopupPageViewModel(EventModel eventModel, ObservableCollection<EventModel> mySource)
        {
            EventItem = eventModel;
            LogoUrl = eventModel.LogoUrl;
            Name = eventModel.EventName;
            Email = eventModel.EventEmail;
            Category = eventModel.Category.Name;
            Address = eventModel.Location.Address;
            NumOfPeople = eventModel.peopleCountText;
            // Duration is the event's day count as text; StartTime uses DateTime's default
            // formatting for the current culture.
            Duration = eventModel.NumOfDay.ToString();
            StartTime = eventModel.EventDate.ToString();
            AddCommand = new Command(Add);
            CancelCommand = new Command(Cancel);
            MySource = mySource;

        }

        private void Cancel()
        {
            // The pop is not awaited, so Cancel returns before the close animation ends.
            PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// The service is called only when the event is not already in MySource, and once. If it
        /// is, a tap does nothing and the popup stays open.
        /// </summary>
        private async void Add()
        {
            if (!adding && !MySource.Contains(EventItem))
            {
                adding = true;
                // Subscribes by the event's EventID, sent as the EventKey.
                var response = await App.EventClient.SubscribeEvent(new EventSubscribeDTO
                {
                    EventKey = EventItem.EventID
                });
                // On success the message comes from the reply's Data. In any other case the
                // response's own Message is shown.
                if (response.Status == EServiceResponseStatus.Success)
                {
                    ToastUtil.Instance.Show(response.Data.Message);
                }
                else
                {
                    ToastUtil.Instance.Show(response.Message);
                }
                await PopupNavigation.Instance.PopAsync(true);
				// Runs whatever the reply was. It replaces the root page with a new navigation
				// page around MainPage, which discards the current navigation stack.
				Application.Current.MainPage = new CustomNavigationPage(new MainPage());
			}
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

        public string Duration
        {
            get { return duration; }
            set
            {
                duration = value;
            }
        }

        public string StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
            }
        }


        public override void CleanupPage()
        {
            // Email and Category are not cleared here, unlike the other display texts.
            base.CleanupPage();

            StartTime = null;
            Duration = null;
            LogoUrl = null;
            Name = null;
            NumOfPeople = null;
            Address = null;
        }
    }
}
