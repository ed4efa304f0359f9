/*
 * Lets the user mark favourite cities in a searchable list and save them as a city filter. Items
 * is this view model's own list of the CityModel objects passed in, while ItemSource is the
 * caller's collection, which is rewritten in place with the matches from Items whenever the search
 * text changes. Selected flips IsFavourite on every entry in Items whose ID matches the tapped
 * city. Done collects the favourite IDs, posts them, then either goes back or resets the main
 * page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MibeBex.CustomControls.Pages;
using Quarolor.Contracts.DataTransferObjects.QuarolorFilter;
using MibeBex.Helpers;
using MibeBex.ViewModels;
using Xamarin.Forms;
using MibeBex.Models;
using MibeBex.Pages;
using MibeBex.Utils;

namespace MibeBex.ViewModels
{
    public class CityFinderViewModel : BaseViewModel
    {
        private CityModel _selectedItem;
        public CityModel SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        private string _mySearchText;

        public string MySearchText 
        {
            get
            {
                return _mySearchText;
            }
            set
            {
                // OnMySearchTextChanged runs only when the text actually differs, so assigning the
                // same text again does not rebuild ItemSource.
                if(_mySearchText != value)
                {
                    _mySearchText = value;
                    OnMySearchTextChanged();
                }
            }
        }

        public ObservableCollection<CityModel> ItemSource { get; set; }

        public ObservableCollection<CityModel> Items { get; set; }

        public ICommand SelectedCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand DoneCommand { get; private set; }

        /// <summary>
        /// Items starts as a separate collection holding the same entries as ItemSource. Clearing
        /// ItemSource during a search therefore leaves the full list intact in Items.
        /// </summary>
        public CityFinderViewModel(ObservableCollection<CityModel> ItemSource)
        {
            SelectedCommand = new Command<CityModel>(Selected);
            BackCommand = new Command(Back);
            DoneCommand = new Command(Done);

            this.ItemSource = ItemSource;
            Items = new ObservableCollection<CityModel>(ItemSource);
        }

        private async void Done()
        {
            
               // Reads Items rather than ItemSource, so favourites hidden by the current search
               // still count.
               var toFilterCity = Items.Where(p => p.IsFavourite == true).Select(x => x.ID).ToArray();

            // With no favourite marked, a toast is shown and nothing is posted or navigated.
            if (toFilterCity.Length < 1)
            {
                ToastUtil.Instance.Show(AppResources.leastCity);
                return;
            }

                // The post is awaited before any navigation. The filter type is City and the
                // filter IDs are the favourite IDs.
                await DTOtoDataModelConverter.PostFilter(new AddQuarolorFilterDTO() { QuarolorFilterType = (int)Quarolor.Contracts.Common.BeautyContent.QuarolorFilterTypes.City,
                    
                    QuarolorFilterId =toFilterCity});

            

            // Only an exact stack depth of 3 pops back. Any other depth replaces MainPage with a
            // new navigation page rooted at MainPage.
            if(Application.Current.MainPage.Navigation.NavigationStack.Count == 3)
            {
               
                BackNavigation();
            }
            else 
            Application.Current.MainPage = new CustomNavigationPage(new MainPage());
        }


        private void Back()
        {
            BackNavigation();
        }


        private void Selected(CityModel city)
        {
            // The toggle is skipped unless a row is currently selected.
            if (SelectedItem == null)
                return;


                


            // Matching is by ID, so toggling "York" leaves "New York" as it is. Every match gets the
            // same new state as the tapped city.
            if (city.IsFavourite)
            {
                foreach(var c in Items)
                {
                    if (c.ID == city.ID)
                    {
                        c.IsFavourite = false;
                    }
                }
                  // The tapped instance is set directly as well, so it changes even if it is not
                  // one of the entries in Items.
                  city.IsFavourite = false;
            }
            else
            {
                foreach(var c in Items)
                {
                    if (c.ID == city.ID)
                    {
                        c.IsFavourite = true;
                    }
                }

                city.IsFavourite = true;
            }

            // Only the tapped city raises a change notification here.
            city.OnPropertyChanged("IsFavourite");


            // Clearing the selection lets a later tap on the same row register as a new selection.
            SelectedItem = null;
        }


        public void OnMySearchTextChanged()
        {
            // Null or empty text restores every entry from Items, in their original order.
            if (string.IsNullOrEmpty(_mySearchText))
            {
                ItemSource.Clear();

                foreach(var c in Items)
                {
                    ItemSource.Add(c);
                }
            }
            else
            {
                ItemSource.Clear();

                foreach (var c in Items)
                {
                    // This is a case-insensitive substring match. For example, "york" matches "New
                    // York".
                    if (c.Name.ToLowerInvariant().Contains(_mySearchText.ToLowerInvariant()))
                    {
                        ItemSource.Add(c);
                    }
                }
            }
            OnPropertyChanged("OnMySearchTextChanged");
        }


        public override void CleanupPage()
        {
            base.CleanupPage();
        }
    }
}
