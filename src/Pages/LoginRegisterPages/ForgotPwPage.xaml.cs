/*
 * Code-behind page that creates its view model on construction and, on cleanup, clears gesture
 * recognizers from two controls before passing cleanup to that view model.
 */
using Xamarin.Forms;
using MibeBex.ViewModels;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.LoginRegisterPages
{
    public partial class ForgotPwPage : ContentPage, IPageLifetime
    {
        #region Constructor

        public ForgotPwPage()
        {
            InitializeComponent();

            // CleanupPage casts this context to BaseViewModel, so the context must stay one.
            this.BindingContext = new ForgotPwPageViewModel();
        }
        #endregion

        #region Helper Methods
        public void CleanupPage()
        {
            labelTap.GestureRecognizers.Clear();
            emailEntry.GestureRecognizers.Clear();

            (this.BindingContext as BaseViewModel).CleanupPage();
        }

        /// <summary>
        /// Empty, so this lifetime call does nothing here.
        /// </summary>
        public void LoadData()
        {

        }
        #endregion
    }
}
