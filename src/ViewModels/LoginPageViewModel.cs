/*
 * Drives the login screen. It checks two validity flags set from outside, signs in with email and
 * password, and saves the access token. It then tags the device for push notifications per event
 * and makes the main page the app's root. The forgot-password and register screens open as modals,
 * each only if it is not already on top. Building this view model also replaces the app-wide
 * EventClient with a new instance.
 */
using MibeBex.Helpers;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Services;
using MibeBex.Utils;
using Com.OneSignal;
using Plugin.Settings;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        private bool _emailValidator;
        private bool _pwValidator;
        private string _email;
        private string _password;
        public ICommand LoginCommand { get; private set; }
        public ICommand ToForgotCommand { get; private set; }
        public ICommand ToRegisterCommand { get; private set; }

        public LoginPageViewModel()
        {
            // App.EventClient is replaced each time this view model is built; Login later gives
            // the new instance its token.
            App.EventClient = new EventClient();
            LoginCommand = new Command(Login);
            ToRegisterCommand = new Command(Register);
            ToForgotCommand = new Command(Forgot);
        }

        private void Forgot()
        {
            // Pushes only when the top modal is not already a ForgotPwPage, so repeated taps do
            // not stack copies. An empty modal stack always pushes.
            var navigation = Application.Current.MainPage.Navigation.ModalStack;
            if (navigation.Count == 0 || navigation[navigation.Count - 1].GetType() != typeof(ForgotPwPage))
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new ForgotPwPage());
            }

        }

        private void Register()
        {
            var navigation = Application.Current.MainPage.Navigation.ModalStack;
            if (navigation.Count == 0 || navigation[navigation.Count - 1].GetType() != typeof(RegisterPage))
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new RegisterPage());
            }
        }

        private void Login()
        {
            // Email is checked before password, so only one message shows, and it is the email
            // message when both are invalid.
            if (EmailValidator == false)
            {
                ToastUtil.Instance.Show(AppResources.ValidEmail);
            }
            else if (PwValidator == false)
            {
                ToastUtil.Instance.Show(AppResources.ValidPw);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    LoadingUtil.Instance.Show(AppResources.Loading);
                    var result = await DTOtoDataModelConverter.Login(Email, Password);
                    // Success needs both a result and an access_token. Anything else, including a
                    // null result, shows the wrong-login error.
                    if (result != null && result.access_token != null)
                    {
                        // Stores the token under the "token" key so it persists in settings, then
                        // reads it back to set up the shared client for the calls that follow.
                        CrossSettings.Current.AddOrUpdateValue("token", result.access_token);
                        App.EventClient.SetToken(CrossSettings.Current.GetValueOrDefault("token", string.Empty));

                        //Get the events' ids (Guid) and send them as tags for filtering push notifications
                        var myEvents = await DTOtoDataModelConverter.GetMyEvents();
                        if (myEvents.Count != 0)
                        {
                            foreach (var s in myEvents)
                            {
                                // Each event's id is used as both the tag key and the tag value,
                                // so notifications can be filtered to the devices whose users
                                // belong to that event.
                                OneSignal.Current.SendTag(s.EventID, s.EventID);
                            }
                        }

                        // The main page becomes the new root before the loading overlay is hidden
                        // and the success toast shows.
                        Application.Current.MainPage = new CustomControls.Pages.CustomNavigationPage(new MainPage());
                        LoadingUtil.Instance.Hide();
                        ToastUtil.Instance.Show(AppResources.SuccessLogin);
                    }
                    else
                    {
                        LoadingUtil.Instance.Hide();
                        LoadingUtil.Instance.ShowError(AppResources.WrongLogin);
                    }
                });            
            }
        }

        public bool EmailValidator
        {
            get
            {
                return _emailValidator;
            }
            set
            {
                _emailValidator = value;
                OnPropertyChanged("EmailValidator");
            }
        }

        public bool PwValidator
        {
            get
            {
                return _pwValidator;
            }
            set
            {
                _pwValidator = value;
                OnPropertyChanged("PwValidator");
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }
    }
}
