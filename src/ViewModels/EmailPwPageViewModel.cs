/*
 * Shows the account's name and email and opens a separate edit page for the name, the email or the
 * password. Each change command looks at the top page of the navigation stack and pushes its
 * editor only when that page is not already the same editor type, so repeated taps do not stack
 * duplicates. The image command has an empty body. CleanupPage drops the commands and clears both
 * fields.
 */
using System.Windows.Input;
using MibeBex.CustomControls.Pages;
using MibeBex.Pages.SettingsPages;
using Plugin.Settings;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class EmailPwPageViewModel: BaseViewModel
    {
        public ICommand ChangeImgCommand { get; private set; }

        public ICommand ChangeNameCommand { get; private set; }

        public ICommand ChangeEmailCommand { get; private set; }

        public ICommand ChangePwCommand { get; private set; }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _email;

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("Email"); }
        }

        public EmailPwPageViewModel(string Username,string Email)
        {
            ChangeImgCommand = new Command(ChangeImg);
            ChangeNameCommand = new Command(ChangeName);
            ChangeEmailCommand = new Command(ChangeEmail);
            ChangePwCommand = new Command(ChangePw);

            Name = Username;
            this.Email = Email;
        }

        private void ChangePw()
        {
            var navStack = Application.Current.MainPage.Navigation.NavigationStack;

            // The last entry of the navigation stack is the page currently shown, which assumes
            // the stack holds at least one page.
            if(navStack[navStack.Count-1].GetType() != typeof(UpdatePw))
            {
               
                    // PushAsync is not awaited, so the method returns before navigation completes.
                    Application.Current.MainPage.Navigation.PushAsync(new UpdatePw());
            }

        }

        private void ChangeEmail()
        {
            var navStack = Application.Current.MainPage.Navigation.NavigationStack;

            if(navStack[navStack.Count-1].GetType() != typeof(UpdateEmail))
            {
                    // The editor receives the current email as its starting value.
                    Application.Current.MainPage.Navigation.PushAsync(new UpdateEmail(Email));

            }
            
        }

        private void ChangeName()
        {
            var navStack = Application.Current.MainPage.Navigation.NavigationStack;

            if(navStack[navStack.Count-1].GetType() != typeof(UpdateName))
            {
                    // The editor receives the current name as its starting value.
                    Application.Current.MainPage.Navigation.PushAsync(new UpdateName(Name));
            }

        }

        private void ChangeImg()
        {
        }

        public override void CleanupPage()
        {
            base.CleanupPage();

            // The commands are replaced with null without raising change notifications. Email and
            // Name go through their setters, so bound views are told they are now null.
            ChangeEmailCommand = null;
            ChangeImgCommand = null;
            ChangeNameCommand = null;
            ChangePwCommand = null;
            Email = null;
            Name = null;
        }
    }
}
