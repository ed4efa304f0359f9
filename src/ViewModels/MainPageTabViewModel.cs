/*
 * Backs an event's main tab: it fills an image carousel and supplies commands for the event. One
 * command shares the event and one opens an email to a fixed contact address. One shows an info
 * popup, and one opens the platform's map app with directions after checking location permission.
 * The event and a time value from the constructor are kept for these commands.
 */
using MibeBex.Models;
using MibeBex.Pages.EventMomentPages.DetailPages;
using MibeBex.Utils;
using Plugin.Messaging;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class MainPageTabViewModel : BaseViewModel
    {
        private EventModel EventItem;
        public ICommand MapCommand { get; private set; }
        public ICommand ShareCommand { get; private set; }
        public ICommand InfoCommand { get; private set; }
        public ICommand ContactUsCommand { get; private set; }
        private DateTime CurrentTime { get; set; }
        public ObservableCollection<MainTabCarousel> CarouselSource { get; }

        public MainPageTabViewModel(EventModel item, string numOfPeople, DateTime currentTime)
        {
            CurrentTime = currentTime;
            EventItem = item;

            MapCommand = new Command(GoMap);
            ShareCommand = new Command(Share);
            InfoCommand = new Command(Info);
            ContactUsCommand = new Command(ContactUs);
            CarouselSource = new ObservableCollection<MainTabCarousel>();
        }

        /// <summary>
        /// Image entries are named by a counter from 0, so three URLs become "0", "1" and "2". With
        /// no images, a single local icon entry named "1" is shown instead.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            if (EventItem.EventImages != null && EventItem.EventImages.Count > 0)
            {
                var i = 0;
                foreach (var item in EventItem.EventImages)
                {
                    CarouselSource.Add(new MainTabCarousel { ImageUrl = item, Name = (i++).ToString() });
                }
            }
            else
            {
                CarouselSource.Add(new MainTabCarousel { ImageUrl = "icon.png", Name = "1" });
            }
        }

        private async void GoMap()
        {
            await PermissionStatusAsync();
        }

        /// <summary>
        /// The text joins a localized label with the event name, and the null second argument
        /// passes no extra share options.
        /// </summary>
        private async void Share()
        {
            var message = new ShareMessage
            {
                Text = AppResources.Quarolor + ": " + EventItem.EventName,
                Title = AppResources.Share,
                Url = "http://event-app.example"
            };
            await CrossShare.Current.Share(message, null);
        }

        /// <summary>
        /// Does nothing on devices that cannot send email; otherwise the composer opens to a fixed
        /// recipient with an empty subject and body.
        /// </summary>
        private void ContactUs()
        {
            var email = CrossMessaging.Current.EmailMessenger;
            if (email.CanSendEmail)
            {
                // Send simple e-mail to single receiver without attachments, CC, or BCC.
                email.SendEmail("info@event-app.example", "", "");
            }
        }

        /// <summary>
        /// Opens only when no popup is showing, so repeated taps do not stack info popups. The
        /// popup gets the event and the constructor's time value.
        /// </summary>
        private async void Info()
        {
            if (PopupNavigation.Instance.PopupStack.Count == 0)
            {
                await PopupNavigation.Instance.PushAsync(new InfoPopupPage(EventItem, CurrentTime), true);
            }
        }

        /// <summary>
        /// Asks for location permission only when it is not already granted, and uses the status
        /// the request returns. With permission, it opens a directions URL for the event's
        /// coordinates: Apple Maps on iOS, Google Maps on Android, nothing on other platforms.
        /// Errors while building or opening the URL are swallowed, and any other error in the
        /// permission steps shows the location alert.
        /// </summary>
        private async Task PermissionStatusAsync()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (status != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location);

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                    status = results[Permission.Location];
                }

                if (status == PermissionStatus.Granted)
                {
                    try
                    {
                        // Get the address and location you want to route to
                        var latitude = EventItem.Location.Latitude;
                        var longitude = EventItem.Location.Longitude;

                        // Open the native navigation app for the user's platform with the specific route
                        switch (Device.RuntimePlatform)
                        {
                            case Device.iOS:
                                // Formats the coordinates with en-US culture so the decimal
                                // separator is a period whatever the device language. For example,
                                // 41.5 and -2.25 give "41.5,-2.25".
                                Device.OpenUri(new Uri("http://maps.apple.com/?daddr=" + latitude.ToString(new CultureInfo("en-US")) + "," + longitude.ToString(new CultureInfo("en-US"))));
                                break;
                            case Device.Android:
                                Device.OpenUri(new Uri("http://maps.google.com/maps?daddr=" + latitude.ToString(new CultureInfo("en-US")) + "," + longitude.ToString(new CultureInfo("en-US"))));
                                break;
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                AlertUtil.Instance.Show(AppResources.LocationOn, AppResources.Location, AppResources.OK);

            }
        }

        public override void CleanupPage()
        {
            base.CleanupPage();
            MapCommand = null;
            ShareCommand = null;
        }
    }
}
