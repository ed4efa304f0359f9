/*
 * Builds the search home tab's content in code: after the view model loads, each
 * SearchEventHomeModel becomes a section titled with its city name, holding one block per
 * category, and each block holds a CollectionListView of fixed-size event cells. The view model is
 * created once in the constructor and kept both as the binding context and in a field, so LoadData
 * can read its ItemSource directly after asking it to load. Every cell sends taps to the view
 * model's EventSelectedCommand, with the event itself as the parameter.
 */
using System.Collections.Generic;
using MibeBex.Models;
using MibeBex.ViewModels.Search;
using Xamarin.Forms;
using MibeBex.CustomControls.Views;
using MibeBex.CustomControls.Pages;

namespace MibeBex.Pages.SearchPages
{
    public partial class SearchHomePage : ContentPage, IPageLifetime
    {
        private SearchHomePageViewModel searchHomePageViewModel;

        public SearchHomePage()
        {
            InitializeComponent();
            searchHomePageViewModel = new SearchHomePageViewModel();
            this.BindingContext = searchHomePageViewModel;
        }

        public void CleanupPage()
        {

        }

        /// <summary>
        /// The view model's LoadData is called before ItemSource is enumerated. Sections are
        /// appended to the stackLayout declared in XAML, in ItemSource order, one per item.
        /// </summary>
        public void LoadData()
        {
            ((ViewModels.BaseViewModel)BindingContext).LoadData();

            foreach (SearchEventHomeModel item in searchHomePageViewModel.ItemSource)
            {
                stackLayout.Children.Add(GetMainView(item));
            }
        }

        private View GetMainView(SearchEventHomeModel item)
        {
            StackLayout stackLayout = new StackLayout();

            Label label = new Label
            {
                Text = item.City.Name,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            };

            StackLayout cellLayout = new StackLayout();

            foreach (SearchEventsInCategoryModel searchEvent in item.EventsInCategoryList)
            {
                cellLayout.Children.Add(GetMainCellView(searchEvent));
            }

            stackLayout.Children.Add(label);
            stackLayout.Children.Add(cellLayout);

            return stackLayout;
        }

        /// <summary>
        /// A category block stacks three children in this order: the centred category name, the
        /// event list, and a trailing label that has no text set.
        /// </summary>
        private View GetMainCellView(SearchEventsInCategoryModel item)
        {
            StackLayout stackLayout = new StackLayout();
            Label label = new Label
            {
                Text = item.Category.Name,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            };

            CollectionListView collectionlistView = new CollectionListView();
            collectionlistView.Init(GetCollectionListCells(item.EventList));

            Label label1 = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(collectionlistView);
            stackLayout.Children.Add(label1);

            return stackLayout;
        }

        private List<View> GetCollectionListCells(List<SearchEventModel> eventList)
        {
            List<View> CollectionLists = new List<View>();
            foreach (var item in eventList)
            {
                // Each cell binds to its own event and passes that same event as CommandParameter,
                // so the shared command receives the event that was tapped. Size is fixed at 150
                // by 150 with a margin of 10.
                EventSearchCellView eventCell = new EventSearchCellView
                {
                    BindingContext = item,
                    HeightRequest = 150,
                    WidthRequest = 150,
                    Margin = 10,
                    Command = searchHomePageViewModel.EventSelectedCommand,
                    CommandParameter = item
                };


                CollectionLists.Add(eventCell);
            }
            return CollectionLists;
        }

    }
}
