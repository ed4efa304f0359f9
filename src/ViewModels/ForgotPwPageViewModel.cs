/*
 * Drives the password-reset screen. It checks a validity flag for the entered email and asks the
 * backend for a reset. On success it replaces the app's root page with a navigation page that
 * starts at the login page. EmailValidator is never computed here, so whatever is bound to it must
 * keep it current.
 */
using MibeBex.Helpers;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Utils;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.ViewModels
{
    public class ForgotPwPageViewModel : BaseViewModel
    {
        private string _email;
        private bool _emailValidator;
        public ICommand ForgotCommand { get; private set; }
        public ICommand BackToLoginCommand { get; private set; }

        public ForgotPwPageViewModel()
        {
            ForgotCommand = new Command(Forgot);
            BackToLoginCommand = new Command(Back);
        }

        /// <summary>
        /// The modal pop is not awaited, so Back returns before the page has left.
        /// </summary>
        private void Back()
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }      

        private void Forgot()
        {
            if (EmailValidator == false)
            {
                ToastUtil.Instance.Show(AppResources.ValidEmail);
            }
            else
            {
                // Runs on the main thread because it shows overlays and swaps
                // Application.Current.MainPage. The loading overlay is hidden on both paths, and
                // the server's Message is shown as either a success or an error.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    LoadingUtil.Instance.Show(AppResources.Loading);
                    var result = await DTOtoDataModelConverter.ResetPassword(Email);
                    if (result.IsSuccess == true)
                    {
                        Application.Current.MainPage = new CustomControls.Pages.CustomNavigationPage(new LoginPage());
                        LoadingUtil.Instance.Hide();
                        LoadingUtil.Instance.ShowSuccess(result.Message);
                    }
                    else
                    {
                        LoadingUtil.Instance.Hide();
                        LoadingUtil.Instance.ShowError(result.Message);
                    }
                });            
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

        /// <summary>
        /// Drops the email and both commands; EmailValidator keeps its last value.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();
            Email = null;
            BackToLoginCommand = null;
            ForgotCommand = null;
        }
    }
}
