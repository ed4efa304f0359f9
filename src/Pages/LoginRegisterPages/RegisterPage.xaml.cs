/*
 * Code-behind of the registration page. Its IPageLifetime cleanup first clears the tap recognizer
 * on labelTap and the behaviors of all three entries, then calls the view model's cleanup.
 * LoadData does nothing, so the page needs no loading after it is constructed.
 */
using Xamarin.Forms;
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.LoginRegisterPages
{
    public partial class RegisterPage : ContentPage, IPageLifetime
    {
        #region Constructor

        public RegisterPage()
        {
            InitializeComponent();

            // The entries' behaviors write their validity into EmailValidator, PwValidator and
            // RePwValidator.
            this.BindingContext = new RegisterPageViewModel();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// The cast needs BindingContext to be the view model set in the constructor. Because the
        /// entries' behaviors are removed first, they stop writing validity results into the view
        /// model while it is being cleaned up.
        /// </summary>
        public void CleanupPage()
        {
            labelTap.GestureRecognizers.Clear();
            emailEntry.Behaviors.Clear();
            pwEntry.Behaviors.Clear();
            repwEntry.Behaviors.Clear();

            (this.BindingContext as BaseViewModel).CleanupPage();
        }

        public void LoadData()
        {

        }
        #endregion
    }
}
