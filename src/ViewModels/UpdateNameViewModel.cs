/*
 * Handles the change-name form. Done accepts the new name only when it is not blank and differs
 * from the current name; otherwise it shows a validation toast. When accepted, it sends the
 * update, shows the server's message, and rebuilds MainPage as a new CustomNavigationPage around
 * MainPage. The result's IsSuccess is not checked, so the rebuild happens for both outcomes.
 */
using System;
using System.Windows.Input;
using MibeBex.CustomControls.Pages;
using MibeBex.Helpers;
using MibeBex.Pages;
using MibeBex.Services;
using MibeBex.Utils;
using FormsControls.Base;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class UpdateNameViewModel : BaseViewModel
    {
        public ICommand DoneCommand { get; private set; }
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

        private string _reUsername;
        public string ReUsername
        {
            get => _reUsername;
            set
            {
                _reUsername = value;
                OnPropertyChanged("ReUsername");
            }
        }
        private bool _usernameValidator;
        public bool UsernameValidator
        {
            get => _usernameValidator;
            set
            {
                _usernameValidator = value;
                OnPropertyChanged("UsernameValidator");
            }
        }
        

        /// <summary>
        /// The current name is kept in Username and is used only to reject an unchanged entry.
        /// </summary>
        public UpdateNameViewModel(string Name)
        {
            this.Username = Name;
            this.DoneCommand = new Command(Done);
        }

        async void Done()
        {
            // With Username "ana", an entry of "ana" or "   " is rejected. Because the comparison
            // is ordinal and case-sensitive, "Ana" is accepted as a different name.
            if (!string.IsNullOrWhiteSpace(ReUsername) && !ReUsername.Equals(Username))
            {
                var result = await DTOtoDataModelConverter.UpdateUsername(ReUsername);
                ToastUtil.Instance.Show(result.Message);

                // Replacing MainPage drops the existing navigation stack, so the user starts again
                // from a fresh main page.
                Xamarin.Forms.Application.Current.MainPage = new CustomNavigationPage(new MainPage());
            }
            else
            {
                ToastUtil.Instance.Show(AppResources.ValidName);
            }
           
        }

        /// <summary>
        /// Base cleanup runs first. Then the command and both names are set to null, which also
        /// raises change notifications.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();

            DoneCommand = null;

            ReUsername = null;

            Username = null;
        }
    }
}
