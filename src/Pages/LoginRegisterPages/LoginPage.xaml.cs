/*
 * Code-behind of the login page. Its IPageLifetime cleanup removes the page's own handlers first:
 * the tap recognizers on forgotTap and registerTap and both entries' behaviors. It then hands over
 * to the view model's cleanup. LoadData does nothing here, so the view model must already be
 * usable once it is constructed.
 */
using Xamarin.Forms;
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.LoginRegisterPages
{
    public partial class LoginPage : ContentPage, IPageLifetime
    {
        #region Constructor

        public LoginPage()
        {
            InitializeComponent();

            // The view model replaces App.EventClient; the entries' behaviors write their validity
            // into its EmailValidator and PwValidator.
            this.BindingContext = new LoginPageViewModel();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// The cast needs BindingContext to still be the view model set in the constructor. If
        /// BindingContext has been cleared, the call throws a NullReferenceException after the
        /// view's handlers are already gone.
        /// </summary>
        public void CleanupPage()
        {
            forgotTap.GestureRecognizers.Clear();
            registerTap.GestureRecognizers.Clear();
            emailEntry.Behaviors.Clear();
            pwEntry.Behaviors.Clear();

            (this.BindingContext as BaseViewModel).CleanupPage();
        }

        public void LoadData()
        {

        }
        #endregion
    }
}
