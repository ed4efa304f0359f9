/*
 * Handles the change-password form using the same checks as the change-email form. Two flags
 * written by the view must both be true, then the password and its repeat must match exactly, then
 * the server update must report success. On success the user is signed out: the stored token is
 * removed, the OneSignal tags are deleted, and MainPage is replaced with a login page unless one
 * is already on top. Each failed step shows a localized toast or the server's message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MibeBex.Helpers;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Utils;
using Com.OneSignal;
using Plugin.Settings;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace MibeBex.ViewModels
{
    public class UpdatePwViewModel : BaseViewModel
    {
        public ICommand DoneCommand { get; private set; }
        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }


        private string _rePassword;
        public string RePassword
        {
            get => _rePassword;
            set
            {
                _rePassword = value;
                OnPropertyChanged("RePassword");
            }
        }
        private bool _pwValidator;
        /// <summary>
        /// These two flags are read in Done but set elsewhere, typically by bound validators in the
        /// view.
        /// </summary>
        public bool PwValidator
        {
            get => _pwValidator;
            set
            {
                _pwValidator = value;
                OnPropertyChanged("PwValidator");
            }
        }

        private bool _rePwValidator;
        public bool RePwValidator
        {
            get => _rePwValidator;
            set
            {
                _rePwValidator = value;
                OnPropertyChanged("RePwValidator");
            }
        }

        /// <summary>
        /// Unlike the email and name view models, this one takes no current value; it works only
        /// with what the user types.
        /// </summary>
        public UpdatePwViewModel()
        {
            this.DoneCommand = new Command(Done);
        }

        /// <summary>
        /// This is async void, so the command returns at the first await and any failure in the
        /// server calls is not returned to the caller.
        /// </summary>
        async void Done()
        {
            if (PwValidator && RePwValidator)
            {
                // The comparison is ordinal and case-sensitive, so "Secret1" and "secret1" count
                // as different. Password must be non-null whenever both flags are true.
                if (Password.Equals(RePassword))
                {
                    var result = await DTOtoDataModelConverter.UpdatePassword(Password);
                    // The server message is shown for both outcomes. A failed result stops the
                    // method here, so the user stays signed in.
                    ToastUtil.Instance.Show(result.Message);
                    if (!result.IsSuccess)
                    {
                        return;
                    }
                    // The token is removed before the awaited tag fetch, so the session is gone
                    // even if the later steps throw.
                    CrossSettings.Current.Remove("token");
                    var list = await DTOtoDataModelConverter.GetUserTags();
                    Com.OneSignal.OneSignal.Current.DeleteTags(list);
                    var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

                    if (navStack[navStack.Count - 1].GetType() != typeof(LoginPage))
                    {
                        Xamarin.Forms.Application.Current.MainPage =
                            new NavigationPage(new LoginPage());
                    }
                }
                else
                {
                    ToastUtil.Instance.Show(AppResources.PwDontMatch);
                }
            }
            else
            {
                ToastUtil.Instance.Show(AppResources.ValidPw);
            }


        }

        /// <summary>
        /// Only the command and the two entries are set to null here; the validator flags keep
        /// their values.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();

            DoneCommand = null;

            Password = null;
            RePassword = null;

        }
    }
}
