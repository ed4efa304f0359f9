/*
 * Shows the settings screen, bound to a MainSettingPageViewModel built from the given user, and
 * plugs into page-lifetime and page-animation hooks. CleanupPage tears down the view model, the
 * XAML table cells and the image reference, then drops the binding context.
 */
using MibeBex.CustomControls;
using MibeBex.CustomControls.Pages;
using MibeBex.Models.Responses;
using MibeBex.Models.Settings;
using MibeBex.Services;
using MibeBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;

namespace MibeBex.Pages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingMainPage : ContentPage, IPageLifetime, IAnimationPage
    {
        public SettingMainPage(UserModel user)
        {
            Title = AppResources.Settings;

            InitializeComponent();
            // The user is handed only to the view model; the page keeps no reference of its own.
            BindingContext = new MainSettingPageViewModel(user);


        }


        public void LoadData()
        {





        }

        /// <summary>
        /// Cleanups the page, disposes the table cells and releases the binding context
        /// </summary>
        public void CleanupPage()
        {
            (BindingContext as BaseViewModel).CleanupPage();


            // These cells are named in the XAML, so they exist only after InitializeComponent has
            // run.
            tcCity.Dispose();
            tcCategory.Dispose();
            tcContact.Dispose();
            tcInfo.Dispose();
            tcLogOut.Dispose();
            tcNotif.Dispose();
            tcShare.Dispose();


            img = null;
            // Cleared last, so a second CleanupPage call would find no view model to cast; call it
            // once.
            BindingContext = null;
        }

        public IPageAnimation PageAnimation
        {
            get
            {
                // Each read builds a new animation: a push that slides in from the top at medium
                // duration.
                return new FormsControls.Base.PushPageAnimation
                {
                    Duration = FormsControls.Base.AnimationDuration.Medium,
                    Subtype = FormsControls.Base.AnimationSubtype.FromTop
                };
            }
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }

        public void OnAnimationFinished(bool isPopAnimation)
        {


        }
    }
}
