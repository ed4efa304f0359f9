/*
 * Drives the change-email form. It keeps the current address and the new and repeated entries,
 * plus two validity flags that the view writes. Done triggers a chain of checks: both flags must
 * be true, then the two entries must match, then the server update must succeed. After a
 * successful update the user is signed out: the token is removed, the OneSignal tags are deleted,
 * and MainPage is replaced with a login page. Each failed check shows its own toast and stops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MibeBex.Helpers;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Services;
using MibeBex.Utils;
using Com.OneSignal;
using Plugin.Settings;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace MibeBex.ViewModels
{
    public class UpdateEmailViewModel : BaseViewModel
    {
        public ICommand DoneCommand { get; private set; }
        private string _email;
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }


        private string _reEmail;
        public string ReEmail
        {
            get => _reEmail;
            set
            {
                _reEmail = value;
                OnPropertyChanged("ReEmail");
            }
        }
        private string _newEmail;

        public string NewEmail
        {
            get => _newEmail;
            set
            {
                _newEmail = value;
                OnPropertyChanged("NewEmail");
            }
        }

        private bool _emailValidator1;
        /// <summary>
        /// EntryCompleted reads this flag and EmailValidator2 but never sets them, so they must be
        /// set from outside this class.
        /// </summary>
        public bool EmailValidator1
        {
            get => _emailValidator1;
            set
            {
                _emailValidator1 = value;
                OnPropertyChanged("EmailValidator1");
            }
        }

        private bool _emailValidator2;
        public bool EmailValidator2
        {
            get => _emailValidator2;
            set
            {
                _emailValidator2 = value;
                OnPropertyChanged("EmailValidator2");
            }
        }

        /// <summary>
        /// The parameter has the same name as the property, so this. is needed to assign the
        /// property rather than the parameter.
        /// </summary>
        public UpdateEmailViewModel(string Email)
        {
            this.Email = Email;
            this.DoneCommand = new Command(Done);
        }

        /// <summary>
        /// This is async void and Done calls it without awaiting, so Done returns before the server
        /// call finishes.
        /// </summary>
        async void EntryCompleted()
        {
            if (EmailValidator1 && EmailValidator2)
            {
                if (NewEmail.Equals(ReEmail))
                {
                    // The server message is shown, and the sign-out below follows only when the
                    // address was changed.
                    var result = await DTOtoDataModelConverter.UpdateEmail(NewEmail);
                    ToastUtil.Instance.Show(result.Message);
                    if (!result.IsSuccess)
                    {
                        return;
                    }

                    // Uses the same sign-out order as the settings page: token, then tags, then a
                    // new root page.
                    CrossSettings.Current.Remove("token");

                    var list = await DTOtoDataModelConverter.GetUserTags();
                    Com.OneSignal.OneSignal.Current.DeleteTags(list);

                    var navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;

                    // Only the top page is checked. If LoginPage is already on top, MainPage is
                    // left as it is.
                    if (navStack[navStack.Count - 1].GetType() != typeof(LoginPage))
                    {
                        Xamarin.Forms.Application.Current.MainPage =
                            new NavigationPage(new LoginPage());
                    }
                }

                else
                {
                    ToastUtil.Instance.Show(AppResources.EmailDontMatch);
                }
            }
            else
            {
                ToastUtil.Instance.Show(AppResources.ValidEmail);
            }

        }

        void Done()
        {
            EntryCompleted();
        }


        /// <summary>
        /// Setting the fields to null through their setters notifies bindings. Afterwards the
        /// command can't be executed from this instance.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();

            DoneCommand = null;

            ReEmail = null;
            NewEmail = null;

            Email = null;
        }


    }


}
