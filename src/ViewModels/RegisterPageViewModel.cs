/*
 * Backs the registration form. RegisterCommand checks the bound fields and validator flags in
 * order and shows a toast for the first failure. When every check passes, it registers, logs in
 * with the same email and password, stores the access token in settings and hands it to the event
 * client. It then tags OneSignal with each subscribed event ID and replaces the main page with the
 * category list. BackToLoginCommand closes the modal page, and CleanupPage clears the fields and
 * commands.
 */
using MibeBex.CustomControls.Pages;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Pages.SettingsPages;
using MibeBex.Utils;
using Com.OneSignal;
using Plugin.Settings;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class RegisterPageViewModel : BaseViewModel
    {
        private string _email;
        private string _password;
        private string _rePassword;
        private string _username;
        /// <summary>
        /// Nothing in this class computes these flags. They arrive through the public validator
        /// properties below, and Register only reads them.
        /// </summary>
        private bool _emailValidator;
        private bool _pwValidator;
        private bool _rePwValidator;
        private bool _usernameValidator;

        public ICommand RegisterCommand { private set; get; }
        public ICommand BackToLoginCommand { private set; get; }

        public RegisterPageViewModel()
        {
            RegisterCommand = new Command(Register);
            BackToLoginCommand = new Command(Back);
        }

        /// <summary>
        /// Pops the modal page without awaiting the returned task.
        /// </summary>
        private void Back()
        {
            App.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so the user sees one toast at
        /// a time: name, email flag, password flag, repeat flag, then an exact, case-sensitive
        /// comparison of the two passwords.
        /// </summary>
        private void Register()
        {
            if (string.IsNullOrWhiteSpace(Username))
            {
                ToastUtil.Instance.Show(AppResources.ValidName);
                return;
            }

            if (!EmailValidator)
            {
                ToastUtil.Instance.Show(AppResources.ValidEmail);
                return;
            }

            if (!PwValidator)
            {
                ToastUtil.Instance.Show(AppResources.ValidPw);
                return;
            }

            if (!RePwValidator)
            {
                ToastUtil.Instance.Show(AppResources.PwDontMatch);
                return;
            }
            if (!Password.Equals(RePassword))
            {
                ToastUtil.Instance.Show(AppResources.PwDontMatch);
                return;
            }
            // The network sequence runs in an async lambda queued on the main thread. Register
            // returns immediately, and the dialog, toast and page swap all run on the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                LoadingUtil.Instance.Show(AppResources.Loading);
                var resultModel = await DTOtoDataModelConverter.Register(Username, Email, Password);

                if (resultModel.IsSuccess)
                {
                    var model = await DTOtoDataModelConverter.Login(Email, Password);
                    // If login fails after a successful registration, the loading dialog is
                    // hidden and the login error is shown.
                    if (model != null && model.access_token != null)
                    {
                        // The token is saved under the "token" key and then read back from
                        // settings for SetToken, so the client receives the value that was stored.
                        CrossSettings.Current.AddOrUpdateValue("token", model.access_token);

                        App.EventClient.SetToken(CrossSettings.Current.GetValueOrDefault("token", string.Empty));

                        var subscribedEvents = await DTOtoDataModelConverter.GetMyEvents();
                        // Each subscribed event ID is sent as both the tag key and its value, one
                        // tag per event. A null or empty list sends no tags.
                        if (subscribedEvents != null && subscribedEvents.Count != 0)
                        {
                            foreach (var item in subscribedEvents)
                            {
                                OneSignal.Current.SendTag(item.EventID, item.EventID);

                            }
                        }
                        // Hide runs before the categories are fetched, so that last request runs
                        // without the loading dialog on screen.
                        LoadingUtil.Instance.Hide();

                        // Assigning MainPage, rather than pushing, replaces the whole navigation
                        // root, so the login and register pages are no longer reachable by going
                        // back.
                        App.Current.MainPage = new CustomNavigationPage(new CategoryListPage(await GetCategories()));
                        ToastUtil.Instance.Show(AppResources.SuccessRegister);

                    }
                    else
                    {
                        LoadingUtil.Instance.Hide();
                        LoadingUtil.Instance.ShowError(AppResources.WrongLogin);
                    }
                }
                else
                {
                    LoadingUtil.Instance.Hide();
                    // A failed registration shows the service's own message in the error dialog.
                    LoadingUtil.Instance.ShowError(resultModel.Message);
                }


            });
        }

        private async System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<CustomControls.Views.CategoryView>> GetCategories()
        {
            // Copies the fetched category views into a new ObservableCollection, which becomes the
            // category list page's source. An empty result gives an empty collection.
            var ItemSource = new System.Collections.ObjectModel.ObservableCollection<CustomControls.Views.CategoryView>();
            var listTemp = await DTOtoDataModelConverter.GetCategories();
            foreach (var item in listTemp)
            {
                ItemSource.Add(item);
            }
            return ItemSource;
        }

        /// <summary>
        /// Like every property below, the setter raises the change notification on every
        /// assignment, including an unchanged value.
        /// </summary>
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

        public string RePassword
        {
            get
            {
                return _rePassword;
            }
            set
            {
                _rePassword = value;
                OnPropertyChanged("RePassword");
            }
        }

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged("Username");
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

        public bool RePwValidator
        {
            get
            {
                return _rePwValidator;
            }
            set
            {
                _rePwValidator = value;
                OnPropertyChanged("RePwValidator");
            }
        }

        public bool UsernameValidator
        {
            get
            {
                return _usernameValidator;
            }
            set
            {
                _usernameValidator = value;
                OnPropertyChanged("UsernameValidator");
            }
        }

        /// <summary>
        /// Nulls the entered text, including both passwords, and both commands after the base
        /// cleanup. The four validator flags keep their last values.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();
            BackToLoginCommand = null;
            Email = null;
            Password = null;
            RePassword = null;
            RegisterCommand = null;
            Username = null;
        }
    }
}
