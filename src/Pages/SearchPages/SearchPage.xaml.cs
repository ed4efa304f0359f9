/*
 * A search page that wraps a caller-supplied event collection in a SearchPageViewModel and passes
 * its lifecycle calls through to that view model. LoadData and CleanupPage both reach the view
 * model through BindingContext, so LoadData must be called before CleanupPage, never after it,
 * because CleanupPage sets that context to null.
 */
namespace MibeBex.Pages.SearchPages
{
    using MibeBex.CustomControls.Pages;
    using MibeBex.Models;
    using MibeBex.ViewModels;

    using FormsControls.Base;

    using System.Collections.ObjectModel;

    public partial class SearchPage : AnimationPage, IPageLifetime
    {
        /// <summary>
        /// ItemSource is handed to the view model without a null check.
        /// </summary>
        public SearchPage(ObservableCollection<EventModel> ItemSource)
        {
            this.Title = AppResources.TitleSearchPage;
            // The view model is assigned before InitializeComponent, so the controls built from
            // the XAML inherit it as their binding context.
            this.BindingContext = new SearchPageViewModel(ItemSource);

            this.InitializeComponent();
        }

        /// <summary>
        /// The view model is reached through an `as` cast, so a null or non-BaseViewModel context
        /// throws a NullReferenceException here.
        /// </summary>
        public void LoadData()
        {
            (this.BindingContext as BaseViewModel).LoadData();
        }

        public void CleanupPage()
        {
            (this.BindingContext as BaseViewModel).CleanupPage();

            // Behaviors are removed from the XAML-declared list view before the context is
            // cleared.
            this.listView.Behaviors.Clear();

            // After this line a later LoadData or CleanupPage call dereferences null.
            this.BindingContext = null;
        }
        /// <summary>
        /// This handler and all the handlers below have empty bodies and run no code when invoked.
        /// </summary>
        private void ContentPage_SizeChanged(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_Appearing(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_Disappearing(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_MeasureInvalidated(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_LayoutChanged(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_BindingContextChanged(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_ChildAdded(object sender, Xamarin.Forms.ElementEventArgs e)
        {

        }

        private void ContentPage_ChildRemoved(object sender, Xamarin.Forms.ElementEventArgs e)
        {

        }

        private void ContentPage_ChildrenReordered(object sender, System.EventArgs e)
        {

        }

        private void ContentPage_DescendantAdded(object sender, Xamarin.Forms.ElementEventArgs e)
        {

        }

        private void ContentPage_DescendantRemoved(object sender, Xamarin.Forms.ElementEventArgs e)
        {

        }

        private void ContentPage_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {

        }

        private void ContentPage_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {

        }

        private void ContentPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

        private void ContentPage_PropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {

        }
    }
}
