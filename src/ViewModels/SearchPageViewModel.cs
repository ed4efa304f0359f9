/*
 * Shows a searchable list of events fetched from the service layer, and opens a map or an
 * add-event popup from it. Items keeps every fetched event, and ItemSource holds the ones that
 * match MySearchText. LoadData and Refresh refill both lists, and setting MySearchText rebuilds
 * ItemSource from Items. GoMap asks for location permission, reads the position and pushes the map
 * page, while Selected opens a popup for a tapped event; both pass along the caller's MySource.
 */
using MibeBex.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading;
using MibeBex.Utils;
using MibeBex.Pages.SearchPages;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.CustomControls.Views;
using Rg.Plugins.Popup.Pages;
using MibeBex.Pages.SearchPages.DetailPages;

namespace MibeBex.ViewModels
{
    public class SearchPageViewModel : BaseViewModel
    {
        private EventModel _selectedItem;
        private string _mySearchText;
        private bool _isRefreshing;
        private bool _activityIndicator;

        /// <summary>
        /// Holds a full copy of the last fetch. The search filter reads from here, so clearing the
        /// search text restores every event without fetching again.
        /// </summary>
        public ObservableCollection<EventModel> Items { get; }
        /// <summary>
        /// This is the filtered view of Items, and it is the list handed to SearchMapPage, so that
        /// page receives the current filtered subset rather than every event.
        /// </summary>
        public ObservableCollection<EventModel> ItemSource { get; }

        public ObservableCollection<EventModel> MySource { get; }

        // komutlarım
        public ICommand SelectedCommand { get; private set; }

        public ICommand MapCommand { get; private set; }

        public ICommand RefreshCommand { get; private set; }

        private bool _isGoMapEnable = true;


        public SearchPageViewModel(ObservableCollection<EventModel> mySource)
        {
            Items = new ObservableCollection<EventModel>();
            ItemSource = new ObservableCollection<EventModel>();
            MySource = mySource;
            SelectedCommand = new Command<EventModel>(Selected);
            MapCommand = new Command(GoMap);
            RefreshCommand = new Command(Refresh);

        }



        public override async void LoadData()
        {
            base.LoadData();
            // ActivityIndicator covers this load while Refresh uses IsRefreshing, so the two
            // loading paths drive separate busy flags.
            ActivityIndicator = true;
            ItemSource.Clear();
            Items.Clear();

            foreach (var item in await DTOtoDataModelConverter.GetEvents())
            {
                ItemSource.Add(item);
                Items.Add(item);
            }

            ActivityIndicator = false;
        }

        /// <summary>
        /// Like LoadData, this clears ItemSource as well, so both lists end up holding exactly
        /// the freshly fetched events.
        /// </summary>
        private async void Refresh()
        {
            IsRefreshing = true;
            ItemSource.Clear();
            Items.Clear();

            foreach (var item in await DTOtoDataModelConverter.GetEvents())
            {
                ItemSource.Add(item);
                Items.Add(item);
            }

            IsRefreshing = false;
        }

        public bool IsGoMapEnable
        {
            get { return _isGoMapEnable; }
            set
            {

                _isGoMapEnable = value;
                OnPropertyChanged();
            }
        }
        private async void GoMap()
        {
            // The flag is turned off before the first await and restored only after the try/catch,
            // so it stays false for the whole permission and position sequence.
            IsGoMapEnable = false;

            var locator = CrossGeolocator.Current;
            locator.DesiredAccuracy = 50;

            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                if (status != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location);

                    // This is reached only when the check did not return Granted. The status is
                    // replaced by the request's result, so a denied request skips navigation
                    // without showing an alert.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location }
                      );
                    status = results[Permission.Location];
                }

                if (status == PermissionStatus.Granted)
                {
                     var listStack = Application.Current.MainPage.Navigation.NavigationStack;

                    // Comparing the type of the top page stops a second map page from being pushed
                    // when the map is already on top.
                    if(listStack[listStack.Count - 1].GetType() != typeof(SearchMapPage))
                    {
                        // Waits at most five seconds for a position. A timeout or any other
                        // exception in the try block goes to the catch, which shows the location
                        // alert instead of navigating.
                        var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5), CancellationToken.None, false);
                        ForthNavigation(new SearchMapPage(position, ItemSource, MySource));
                    }
                }
            
            }
            catch (Exception)
            {
                Utils.AlertUtil.Instance.Show(AppResources.LocationOn,AppResources.Location,AppResources.OK);
            }

            // Reached on both paths because the catch swallows every exception, so the command is
            // always re-enabled.
            IsGoMapEnable = true;
        }

        private async void Selected(EventModel item)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // A popup is pushed only when none is open, so quick repeated taps cannot stack two
            // add-event popups.
            if (PopupNavigation.Instance.PopupStack.Count == 0)
            {

            await PopupNavigation.Instance.PushAsync(new AddEventPopupPage(item, MySource));
            }
            SelectedItem = null;

        }

        // seçilen element
        public EventModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }


        public string MySearchText
        {
            get
            {
                return _mySearchText;
            }
            set
            {
                if (_mySearchText != value)
                {
                    _mySearchText = value;
                    OnMySearchTextChanged();
                }
            }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged(); }
        }
        public bool ActivityIndicator
        {
            get { return _activityIndicator; }
            set { _activityIndicator = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// Rebuilds ItemSource from Items on each change. Null or empty text copies every event
        /// back; otherwise it keeps events whose name contains the text, ignoring case. For
        /// example, "jaz" keeps "Summer Jazz Night" but drops "Rock Show".
        /// </summary>
        public void OnMySearchTextChanged()
        {
            if (string.IsNullOrEmpty(_mySearchText))
            {
                ItemSource.Clear();
                foreach (var item in Items)
                {
                    ItemSource.Add(item);
                }

                OnPropertyChanged("OnMySearchTextChanged");

                return;
            }


            ItemSource.Clear();
            foreach (var item in Items)
            {
                if (item.EventName.ToLowerInvariant().Contains(_mySearchText.ToLowerInvariant()))
                {
                    ItemSource.Add(item);
                }
            }
            OnPropertyChanged("OnMySearchTextChanged");
        }

        public override void CleanupPage()
        {
            base.CleanupPage();

            MapCommand = null;
            RefreshCommand = null;
            SelectedCommand = null;

            // Only the two lists built here are cleared; MySource belongs to the caller and is
            // left as it is.
            ItemSource.Clear();
            Items.Clear();

        }
    }
}
