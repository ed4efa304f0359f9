/*
 * Backs the settings screen. It holds the signed-in user's name and email and a set of commands
 * that either open another page, share a message, compose an email, or sign the user out. The
 * commands that open a page first look at the top of the current MainPage's navigation stack and
 * push only when a page of that type isn't already showing. Signing out removes the stored token,
 * deletes the OneSignal tags and replaces MainPage with a login page. CleanupPage releases the
 * commands and clears the user fields when the page goes away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using MibeBex.CustomControls.Pages;
using MibeBex.CustomControls.Views;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Models.Settings;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Pages.SettingsPages;
using MibeBex.Utils;
using Com.OneSignal;
using Plugin.Messaging;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class MainSettingPageViewModel : BaseViewModel
    {
        public ICommand EmailPwCommand { get; private set; }
        public ICommand EventNotificationCommand { get; private set; }
        public ICommand ManageEventsCommand { get; private set; }
        public ICommand ContactUsCommand { get; private set; }
        public ICommand ShareCommand { get; private set; }
        public ICommand LogOutCommand { get; private set; }
        public ICommand CategoryCommand { get; private set; }
        public ICommand CityCommand { get; private set; }

        private string _email;
        /// <summary>
        /// Each setter raises PropertyChanged with the property's name so that bound labels
        /// refresh.
        /// </summary>
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        private string _username;
        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        private bool _isBeacon;
        /// <summary>
        /// The setter calls BeaconSwitch with the new value before bindings are notified, so that
        /// call sees the value already stored.
        /// </summary>
        public bool IsBeacon
        {
            get => _isBeacon;
            set
            {
                _isBeacon = value;
                BeaconSwitch(value);
                OnPropertyChanged("IsBeacon");

            }
        }

        private bool _isCalendar;

        /// <summary>
        /// Follows the same order as IsBeacon: store the value, call CalendarSwitch, then notify.
        /// </summary>
        public bool IsCalendar
        {
            get => _isCalendar;
            set
            {
                _isCalendar = value;
                CalendarSwitch(value);
                OnPropertyChanged("IsCalendar");
            }
        }


        /// <summary>
        /// The user argument is dereferenced right away, so it must not be null. Each Command is
        /// built without a CanExecute delegate, so every command stays enabled.
        /// </summary>
        public MainSettingPageViewModel(UserModel user)
        {
            Username = user.Username;
            Email = user.Email;
            
            EmailPwCommand = new Command(EmailPw);
            EventNotificationCommand = new Command(EventNotification);
            ManageEventsCommand = new Command(ManageEvents);
            ContactUsCommand = new Command(ContactUs);
            ShareCommand = new Command(Share);
            LogOutCommand = new Command(LogOut);
            CategoryCommand = new Command(Category);
            CityCommand = new Command(City);

        }

        /// <summary>
        /// Awaits the city list, copies it into an ObservableCollection for the page, and only then
        /// checks the stack. A repeated tap therefore still fetches the list even when the page is
        /// already open.
        /// </summary>
        private async void City()
        {
            var ItemSource = new ObservableCollection<CityModel>();
            var list = await DTOtoDataModelConverter.GetCities();
            foreach (var item in list)
            {
                ItemSource.Add(item);
            }

            // Reading NavigationStack[Count - 1] takes the top page, so the stack must hold at
            // least one page.
            var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

            // Only the top page is compared. If the CityFinderPage is already showing, a second
            // tap pushes nothing; if it sits lower in the stack, a new one is pushed.
            if (navStack[navStack.Count - 1].GetType() != typeof(CityFinderPage))
            {
                ForthNavigation(new CityFinderPage(ItemSource));
            }
            
        }

        /// <summary>
        /// Returns the converter's list as it is, without copying it into a collection.
        /// </summary>
        private async Task<List<CityModel>> LoadCities()
        {
            return await DTOtoDataModelConverter.GetCities();
        }


        /// <summary>
        /// Follows the same fetch, copy and top-of-stack check as City, using CategoryListPage.
        /// </summary>
        private async void Category()
        {
            var ItemSource = new ObservableCollection<CategoryView>();
            var list = await DTOtoDataModelConverter.GetCategories();
            foreach (var item in list)
            {
                ItemSource.Add(item);
            }

            var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

            if (navStack[navStack.Count - 1].GetType() != typeof(CategoryListPage))
            {
                ForthNavigation(new CategoryListPage(ItemSource));
            }
        }

        private async Task<List<CategoryView>> LoadCategories()
        {
            return await DTOtoDataModelConverter.GetCategories();
        }

        /// <summary>
        /// Removes the token before the awaited tag fetch, so the stored session is gone even if
        /// the later steps fail.
        /// </summary>
        private async void LogOut()
        {
            CrossSettings.Current.Remove("token");

            var list = await DTOtoDataModelConverter.GetUserTags();
            // Deletes the tag keys returned for this user from OneSignal.
            Com.OneSignal.OneSignal.Current.DeleteTags(list);

            var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

            if (navStack[navStack.Count - 1].GetType() != typeof(LoginPage))
            {
                // Assigning a new root NavigationPage discards the whole existing stack, so back
                // navigation can't return to the settings screen.
                Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new LoginPage());
            }

        }

        /// <summary>
        /// The text and title come from localized resources, and the URL is fixed. The share sheet
        /// is awaited but its result is ignored.
        /// </summary>
        private async void Share()
        {
            var message = new ShareMessage
            {
                Text = AppResources.UsingBea,
                Title = AppResources.Share,
                Url = "http://eventapp.example"
            };

            await CrossShare.Current.Share(message);

        }

        private void ContactUs()
        {
            var messager = CrossMessaging.Current.EmailMessenger;
            // When the platform reports that it can't send email, nothing happens and the user
            // gets no message. The subject and body are passed as empty strings.
            if (messager.CanSendEmail)
            {
                messager.SendEmail("info@eventapp.example","","");
            }
        }

        private void EmailPw()
        {
            var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

            if (navStack[navStack.Count - 1].GetType() != typeof(EmailPwPage))
            {
                // Passes the current Username and Email so the next page starts from these values.
                ForthNavigation(new EmailPwPage(Username, Email));
            }
        }

        private void ManageEvents()
        {
        }

        private void EventNotification()
        {
            var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

            if (navStack[navStack.Count - 1].GetType() != typeof(EventNotificationPage))
            {
                ForthNavigation(new EventNotificationPage());
            }
        }

        private void BeaconSwitch(bool isToggled)
        {
        }
        private void CalendarSwitch(bool isToggled)
        {
        }


        /// <summary>
        /// Base cleanup runs first. Then the commands are set to null so bound controls release
        /// their handlers, and setting Username and Email through their setters raises change
        /// notifications with null.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();

            CategoryCommand = null;
            ContactUsCommand = null;
            EmailPwCommand = null;
            EventNotificationCommand = null;
            LogOutCommand = null;
            ManageEventsCommand = null;
            ShareCommand = null;

            Username = null;
            Email = null;
        }
    }
}
