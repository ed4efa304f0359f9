/*
 * Popup page that gives an AddEventPopupPageViewModel the event and collection, has it load data
 * after the opening animation and clean up after the closing one.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MibeBex.ViewModels.Search.DetailPages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.SearchPages.DetailPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEventPopupPage : PopupPage {

        public AddEventPopupPage(Models.EventModel eventModel, ObservableCollection<Models.EventModel> mySource) {

            InitializeComponent ();

            BindingContext = new AddEventPopupPageViewModel(eventModel, mySource);
        }
        
        /// <summary>
        /// Loading waits until the opening animation has finished, then the base handler runs.
        /// </summary>
        protected override async Task OnAppearingAnimationEndAsync() {

            (BindingContext as ViewModels.BaseViewModel).LoadData();
            await base.OnAppearingAnimationEndAsync();
        }

        protected override async Task OnDisappearingAnimationEndAsync() {

            (BindingContext as ViewModels.BaseViewModel).CleanupPage();
            // Cleared after CleanupPage so the closed popup stops holding the view model.
            BindingContext = null;
            await base.OnDisappearingAnimationEndAsync();
        }

        /// <summary>
        /// Pops the topmost popup with animation.
        /// </summary>
        private async void OnClose(object sender, EventArgs e) {

            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
