/*
 * Backs the page that lists the user's subscribed events. Events are fetched into Items and
 * mirrored into ItemSource, which the search text narrows. Commands open an event's detail tabs,
 * show its details in an alert, unsubscribe it, or push the search and settings pages. The
 * constructor registers OneSignal handlers, seeds a fixed swipe list, binds the commands and
 * starts the user and event loads. Items is the full set and ItemSource the visible subset, so
 * every add or remove touches both. CleanupPage empties the collections, nulls command properties
 * and resets the swipe selection and search text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Quarolor.Contracts;
using Plugin.Settings;
using MibeBex.CustomControls.Views;
using MibeBex.Models;
using MibeBex.Pages.EventMomentPages;
using MibeBex.Utils;
using MibeBex.Pages.SearchPages;
using MibeBex.Pages.SettingsPages;
using MibeBex.Helpers;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Quarolor.Contracts.DataTransferObjects.Account;
using MibeBex.Models.Settings;

namespace MibeBex.ViewModels
{
    public class MyPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Cached result of LoadUserInfo. It stays null until that await completes, and
        /// ToolbarClicked fetches the user itself in that case.
        /// </summary>
        private UserModel userInfo;

        /// <summary>
        /// Main list
        /// </summary>
        public ObservableCollection<EventModel> Items { get; }
        /// <summary>
        /// The visible list. It is a copy of Items, or the part of it whose EventName contains the
        /// search text, and OnMySearchTextChanged rebuilds it from Items each time.
        /// </summary>
        public ObservableCollection<EventModel> ItemSource { get; }
        /// <summary>
        /// Holds seven fixed text entries added in the constructor. It is emptied only by
        /// CleanupPage.
        /// </summary>
        public ObservableCollection<SwipePageListModel> SwipeListSource { get; }

        /// <summary>
        /// Main Commands
        /// </summary>
        public ICommand DeleteCommand { private set; get; }
        public ICommand ToolbarItemCommand { private set; get; }
        public ICommand DetailCommand { private set; get; }
        public ICommand FabCommand { private set; get; }
        public ICommand SelectedCommand { private set; get; }
        public ICommand RefreshCommand { private set; get; }
        public ICommand SearchCommand { private set; get; }
        public ICommand SwipeRefreshCommand { private set; get; }
        public ICommand SwipeSelectedCommand { private set; get; }

        private SwipePageListModel _swipeSelectedItem;
        private bool _swipeIsRefreshing;

        /// <summary>
        /// Main Constructor 
        /// </summary>
        public MyPageViewModel()
        {
            // StartInit returns a builder that the two handler calls configure, and the
            // registration is completed by EndInit at the end of the chain.
            OneSignal.Current.StartInit(AppResources.OneSignalKey)
              .HandleNotificationReceived(HandleNotificationReceived)
              .HandleNotificationOpened(HandleNotificationOpened)
              .EndInit();

            // Items is the source of truth for search: it keeps every fetched event no matter what
            // the search text is.
            Items = new ObservableCollection<EventModel>();
            ItemSource = new ObservableCollection<EventModel>();
            SwipeListSource = new ObservableCollection<SwipePageListModel>
            {
                new SwipePageListModel(){Description="• Bugüne kadar 5 farklı kategoride toplamda 28 etkinliğe katıldın."},
                new SwipePageListModel(){Description="• En son 2 hafta önce bir etkinliğe katılmıştın."},
                new SwipePageListModel(){Description="• Şehrinde son 1 yılda düzenlenen 2468 etkinlik düzenlendi ve 6479 kişi bu etkinliklere katıldı."},
                new SwipePageListModel(){Description="• En çok ilgi gören etkinlikler Kültür Sanat ve Teknoloji kategorilerindendi."},
                new SwipePageListModel(){Description="• Bugüne özel Eğlence kategorisinde alacağın biletler %30 indirimli!."},
                new SwipePageListModel(){Description="• Tarkan'ın şehrine gelmesini ister misin? Tıkla ve oylamaya katıl."},
                new SwipePageListModel(){Description="• Bu haftasonu şehrinde bir sinema eleştiri etkinliği oluşturalım diyoruz. Ne dersin?"},
            };

            // Command<EventModel> passes the bound item as the command parameter, so Delete, More
            // and Selected receive the tapped event.
            DeleteCommand = new Command<EventModel>(Delete);
            ToolbarItemCommand = new Command(ToolbarClicked);
            DetailCommand = new Command<EventModel>(More);
            FabCommand = new Command(Add);
            SelectedCommand = new Command<EventModel>(Selected);
            RefreshCommand = new Command(Refresh);
            SearchCommand = new Command(SearchOrCancel);
            SwipeRefreshCommand = new Command(SwipeRefresh);
            SwipeSelectedCommand = new Command<SwipePageListModel>(SwipeSelected);

            // Both calls are fire-and-forget async voids; a settings tap that comes before the user
            // has loaded waits for it.
            LoadUserInfo();
            Refresh();
        }



        /// <summary>
        /// Stores the user for the settings page. Until the awaited GetUser completes, userInfo is
        /// null.
        /// </summary>
        private async void LoadUserInfo()
        {
            this.userInfo = await App.EventClient.GetUser();
        }

        /// <summary>
        /// Returns at once when nothing is selected, which is also the state right after the reset
        /// below. Otherwise it clears the selection so the same entry can be picked again.
        /// </summary>
        private void SwipeSelected(SwipePageListModel obj)
        {
            if (SwipeSelectedItem == null)
                return;

            SwipeSelectedItem = null;
        }

        /// <summary>
        /// Sets SwipeIsRefreshing to true and then to false within one call, so any bound refresh
        /// indicator is turned off right after the pull. No data is reloaded.
        /// </summary>
        private void SwipeRefresh()
        {
            SwipeIsRefreshing = true;
            SwipeIsRefreshing = false;
        }

        public SwipePageListModel SwipeSelectedItem
        {
            get { return _swipeSelectedItem; }
            // Raises the change notification on every set, even when the value is the same.
            set
            {
                _swipeSelectedItem = value;
                OnPropertyChanged("SwipeSelectedItem");
            }
        }

        public bool SwipeIsRefreshing
        {
            get
            {
                return _swipeIsRefreshing;
            }
            set
            {
                _swipeIsRefreshing = value;
                OnPropertyChanged("SwipeIsRefreshing");
            }
        }

        /// <summary>
        /// ONESIGNAL PUSH NOTIFICATION SETTINGS
        /// </summary>
        /// <param name="result"></param>
        private async void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            return;
        }

        private static void HandleNotificationReceived(OSNotification notification)
        {
            var body = notification.payload.body;
        }


        /// <summary>
        /// SelectedCommand Behaviour
        /// </summary>
        private EventModel _selectedItem;

        /// <summary>
        /// Adds only events whose EventID is not already in Items, so repeated refreshes do not
        /// duplicate entries, even while a search narrows ItemSource. Removed subscriptions are not
        /// pruned here.
        /// </summary>
        private async void Refresh()
        {
            // IsRefreshing is set before the await and cleared after it, so a bound refresh
            // indicator spans the whole fetch.
            IsRefreshing = true;
            List<EventModel> myEvents = await DTOtoDataModelConverter.GetMyEvents();

            if (myEvents.Count != 0)
            {
                // Example: Items holds IDs A and B and the fetch returns A, B and C. Only C passes
                // the filter, so only C is appended to both ItemSource and Items.
                foreach (var item in myEvents.Where(p => !Items.Any(l => p.EventID == l.EventID)).ToList())
                {
                    ItemSource.Add(item);
                    Items.Add(item);
                }
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// The event to open comes from the parameter, while the null check uses SelectedItem,
        /// which is null when the call follows the reset at the end of this method.
        /// </summary>
        private void Selected(EventModel item)
        {
            if (SelectedItem == null)
                return;

            var stack = Application.Current.MainPage.Navigation.NavigationStack;
            // stack[Count - 1] is the page currently on top. Opening the detail only when the top
            // page is not already an EventMomentTabbedPage keeps repeated taps from stacking two.
            if (stack[stack.Count - 1].GetType() != typeof(EventMomentTabbedPage))
            {
                ToEventDetail(item);
            }

            // ToEventDetail is async void, so it returns at its first await. This reset therefore
            // runs while the detail data is still loading, and the same row can be selected again
            // later.
            SelectedItem = null;
        }

        private async void ToEventDetail(EventModel item)
        {
            LoadingUtil.Instance.Show(AppResources.Loading);

            // All detail data is awaited one call after another before navigating, so the loading
            // dialog covers the whole fetch and the page opens fully populated. A failure shows an
            // error and the list stays.
            try
            {
                var numberOfParticipant = (await DTOtoDataModelConverter.GetNumberOfParticipant(item.EventID)).ToString();
                var eventCurrentDate = await DTOtoDataModelConverter.GetCurrentTime();
                var eventFlowList = await GetFlowList(item);
                var eventAnnounceList = await GetAnnounceList(item);
                var eventSurveyList = await GetSurveyList(item.EventID);




                ForthNavigation(new EventMomentTabbedPage(item, numberOfParticipant, eventCurrentDate, eventFlowList, eventAnnounceList, eventSurveyList));
            }
            catch (Exception)
            {
                LoadingUtil.Instance.Hide();
                LoadingUtil.Instance.ShowError(AppResources.Error);
                return;
            }

            // Hide runs on both the success and the failure path, so the loading dialog is closed
            // whether or not navigation happened.
            LoadingUtil.Instance.Hide();
        }

        /// <summary>
        /// Copies the fetched surveys into a new ObservableCollection for the tabbed page. An empty
        /// result gives an empty collection.
        /// </summary>
        private async System.Threading.Tasks.Task<ObservableCollection<SurveyQModel>> GetSurveyList(string eventId)
        {
            var surveyList = new ObservableCollection<SurveyQModel>();
            var surveys = await DTOtoDataModelConverter.GetSurveys(eventId);
            foreach (var item in surveys)
            {
                surveyList.Add(item);
            };
            return surveyList;
        }

        /// <summary>
        /// Same copy pattern as GetSurveyList, but the fetch takes the whole event rather than its
        /// ID.
        /// </summary>
        private async System.Threading.Tasks.Task<ObservableCollection<AnnounceModel>> GetAnnounceList(EventModel eventItem)
        {
            ObservableCollection<AnnounceModel> announceList = new ObservableCollection<AnnounceModel>();

            var announceTemp = await DTOtoDataModelConverter.GetAnnounceModel(eventItem);
            foreach (var item in announceTemp)
            {
                announceList.Add(item);
            }

            return announceList;
        }

        /// <summary>
        /// Returns the flow groups exactly as fetched, a list of lists, with no copy into an
        /// observable collection.
        /// </summary>
        private async System.Threading.Tasks.Task<List<List<EventFlowModel>>> GetFlowList(EventModel eventItem)
        {
            return await DTOtoDataModelConverter.GetEventFlowModel(eventItem);

        }

        /// <summary>
        /// Search behaviour
        /// </summary>
        private string _mySearchText;
        /// <summary>
        /// Re-filtering happens only when the text actually changes, so assigning the same text
        /// again does no work. Both null and empty restore the full list.
        /// </summary>
        public string MySearchText
        {
            get { return _mySearchText; }
            set
            {
                if (_mySearchText != value)
                {
                    _mySearchText = value;
                    OnMySearchTextChanged();
                }
            }
        }

        /// <summary>
        /// Always clears ItemSource and refills it from Items, so both narrowing and widening a
        /// query give the right result. Matching is a case-insensitive substring test on EventName:
        /// "con" matches "Rock Concert", because both sides are lowered with the invariant culture.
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

            }
            else
            {
                ItemSource.Clear();
                foreach (var item in Items)
                {
                    if (item.EventName.ToLowerInvariant().Contains(this._mySearchText.ToLowerInvariant()))
                    {
                        ItemSource.Add(item);
                    }
                }
                OnPropertyChanged("OnMySearchTextChanged");
            }
        }

        /// <summary>
        /// Hands ItemSource, the currently visible and possibly filtered list, to the search page,
        /// unless a search page is already on top of the stack.
        /// </summary>
        private void Add()
        {
            var stack = Application.Current.MainPage.Navigation.NavigationStack;
            if (stack[stack.Count - 1].GetType() != typeof(SearchPage))
            {
                ForthNavigation(new SearchPage(ItemSource));
            }
        }

        /// <summary>
        /// The alert body puts the email, date, day count with its unit, and address each on its
        /// own line, with a blank line between them. The event name becomes the title.
        /// </summary>
        private void More(EventModel item)
        {
            AlertUtil.Instance.Show("\n" + AppResources.EventEmail + " :" + item.EventEmail + "\n\n" + AppResources.EventDate + " :" + item.EventDate + "\n\n" + AppResources.EventDay + " :" + item.NumOfDay + " " + AppResources.Day + "\n\n" + AppResources.EventAddress + " :" + item.Location.Address, item.EventName, AppResources.OK);

        }

        /// <summary>
        /// Uses the cached user if LoadUserInfo has finished, and otherwise awaits GetUser here, so
        /// the settings page receives a fetched user either way. The stack check keeps a second
        /// settings page from being pushed.
        /// </summary>
        private async void ToolbarClicked()
        {
            var user = this.userInfo ?? await App.EventClient.GetUser();
            var stack = Application.Current.MainPage.Navigation.NavigationStack;
            if (stack[stack.Count - 1].GetType() != typeof(SettingMainPage))
            {
                ForthNavigation(new SettingMainPage(user));
            }
        }

        private async void Delete(EventModel item)
        {
            // Unsubscribes by sending the event's EventID as the EventKey.
            var result = await App.EventClient.UnSubscribeEvent(new Quarolor.Contracts.DataTransferObjects.Event.EventSubscribeDTO() { 
                EventKey = item.EventID
            });
            if(result.Status == Quarolor.Contracts.Constants.EServiceResponseStatus.Success) {
                // Removal happens only on a successful unsubscribe, from both lists, so the event
                // does not come back when the search text changes.
                ItemSource.Remove(item);
                Items.Remove(item);
                // On success the toast shows the message from result.Data, and on failure it shows
                // the top-level result.Message.
                ToastUtil.Instance.Show(result.Data.Message);
            } else {
                ToastUtil.Instance.Show(result.Message);
            }
            // Pops back to the root page whatever the outcome of the unsubscribe.
            await App.Current.MainPage.Navigation.PopToRootAsync(true);
        }



        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Each call flips IsVisibleSB, so the same command both opens and cancels search.
        /// </summary>
        private void SearchOrCancel()
        {
            if (!IsVisibleSB)
            {
                IsVisibleSB = true;
            }
            else IsVisibleSB = false;
        }

        public EventModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        private bool _isRefreshing;
        private bool _isVisibleSB;

        public bool IsVisibleSB
        {
            get { return _isVisibleSB; }
            set
            {
                _isVisibleSB = value;
                OnPropertyChanged("IsVisibleSB");
            }
        }

        /// <summary>
        /// Items and ItemSource are cleared before MySearchText is set to null. The setter then
        /// re-filters from the already empty Items, so the net effect is only to reset the text.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();
            Items.Clear();
            ItemSource.Clear();
            SwipeListSource.Clear();
            DeleteCommand = null;
            DetailCommand = null;
            FabCommand = null;
            RefreshCommand = null;
            SearchCommand = null;
            SelectedCommand = null;
            ToolbarItemCommand = null;
            SwipeRefreshCommand = null;
            SwipeSelectedItem = null;
            MySearchText = null;
        }
    }
}
