/*
 * Shows a map centred on a given position with a 0.3-mile radius, and places a pin for each event
 * whenever the visible region changes. Each pin carries the event's name as its label and the
 * event's email as its address. A pin tap finds the event again by that email, asks the user to
 * confirm, then subscribes to the event through App.EventClient. After the subscribe call, whether
 * it succeeds or not, the app's main page is replaced with a new MainPage inside a
 * CustomNavigationPage.
 */
using Quarolor.Contracts;
using Quarolor.Contracts.DataTransferObjects.Account;
using Quarolor.Contracts.DataTransferObjects.Event;
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using MibeBex.Utils;
using MibeBex.ViewModels.Search;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace MibeBex.Pages.SearchPages
{
    public partial class SearchMapPage : ContentPage, IPageLifetime
    {
        private ObservableCollection<EventModel> ItemSource;
        private ObservableCollection<EventModel> MySource;


        /// <summary>
        /// The geolocator Position is converted to a Maps Position for the initial span. The map is
        /// the only child of the page's stack.
        /// </summary>
        public SearchMapPage(Plugin.Geolocator.Abstractions.Position position, ObservableCollection<EventModel> ItemSource, ObservableCollection<EventModel> MySource)
        {
            Map map = new Map(
              MapSpan.FromCenterAndRadius(
                  new Xamarin.Forms.Maps.Position(position.Latitude, position.Longitude), Distance.FromMiles(0.3)))
            {
                IsShowingUser = true,
                HeightRequest = 100,
                WidthRequest = 960,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            map.PropertyChanged += OnMapChanged;

            var stack = new StackLayout { Spacing = 0 };
            stack.Children.Add(map);
            Content = stack;

            this.ItemSource = ItemSource;
            this.MySource = MySource;
        }

        public void CleanupPage()
        {

        }

        public void LoadData()
        {

        }

        ObservableCollection<EventModel> GetPinList(Xamarin.Forms.Maps.Position visibleRegionCenter, Distance visibleRegionRadius)
        {
            return ItemSource;
        }

        /// <summary>
        /// Only VisibleRegion changes rebuild the pins. Existing pins are cleared at once, and the
        /// new set is added later on the main thread; nothing is added if the map has no visible
        /// region yet.
        /// </summary>
        void OnMapChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VisibleRegion")
            {
                var map = (Map)sender;
                map.Pins.Clear();

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (map.VisibleRegion != null)
                    {
                        foreach (var item in GetPinList(map.VisibleRegion.Center, map.VisibleRegion.Radius))
                        {
                            var position = new Xamarin.Forms.Maps.Position(item.Location.Latitude, item.Location.Longitude);
                            // Address holds EventEmail because OnPinClicked uses that value as the
                            // key to find the event again.
                            var pin = new Pin
                            {
                                Type = PinType.SearchResult,
                                Position = position,
                                Label = item.EventName,
                                Address = item.EventEmail
                            };

                            map.Pins.Add(pin);
                            pin.Clicked += OnPinClicked;

                        }
                    }
                });
            }
        }
        private async void OnPinClicked(object sender, EventArgs e)
        {
            Pin pin = (Pin)sender;
            // Matches by email with string.Equals. The first match supplies every field shown in
            // the dialog and the EventID sent to subscribe.
            var list = ItemSource.Where(item => string.Equals(item.EventEmail, pin.Address)).ToList();
            bool result = await AlertUtil.Instance.Confirm(AppResources.EventEmail + list[0].EventEmail + "\n" + AppResources.EventDate + list[0].EventDate + "\n" + AppResources.EventDay + list[0].NumOfDay + " " + AppResources.Day + "\n" + AppResources.EventAddress + list[0].Location.Address, AppResources.EventInfo, AppResources.Add, AppResources.Cancel);
            if (result)
            {
                ServiceResponseDTO<ResultDTO> response = await App.EventClient.SubscribeEvent(new EventSubscribeDTO { EventKey = list[0].EventID });
                // Both outcomes show a toast and then reset MainPage: on success the toast shows
                // the data's message, otherwise the response's own message.
                if (response.Status == Quarolor.Contracts.Constants.EServiceResponseStatus.Success)
                {
                    ToastUtil.Instance.Show(response.Data.Message);
                    Application.Current.MainPage = new CustomNavigationPage(new MainPage());
                }
                else
                {
                    ToastUtil.Instance.Show(response.Message);
                    Application.Current.MainPage = new CustomNavigationPage(new MainPage());
                }

            }
        }

    }
}
