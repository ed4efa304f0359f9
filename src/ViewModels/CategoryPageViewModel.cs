/*
 * Lets the user choose categories from a caller-supplied list of category views and saves them as
 * a category filter. Done gathers the ids whose buttons are marked chosen and posts them, then
 * either goes back or loads cities and opens the city finder. CleanupPage tears down that same
 * shared list.
 */
using System;
using System.Linq;
using System.Windows.Input;
using MibeBex.Services;
using System.Collections.ObjectModel;
using MibeBex.CustomControls.Views;
using Quarolor.Contracts.DataTransferObjects.QuarolorFilter;
using MibeBex.Utils;
using MibeBex.Pages.SettingsPages;
using MibeBex.Helpers;
using MibeBex.Models;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    class CategoryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// This is the same collection instance the constructor receives, so the caller sees every
        /// change made here, including the nulls written in CleanupPage.
        /// </summary>
        public ObservableCollection<CategoryView> ItemSource { get; private set; }

        public ICommand DoneCommand { get; private set; }
        public ICommand BackCommand { get; private set; }

        public CategoryPageViewModel(ObservableCollection<CategoryView> CategoryList)
        {
            DoneCommand = new Command(Done);
            BackCommand = new Command(Back);
            ItemSource = CategoryList;
        }

        private void Back()
        {
            BackNavigation();
        }

        private async void Done()
        {

            // At least one chosen category is required before anything is saved.
            var chosenIds = this.ItemSource.Where(p => p.categoryButton.IsChosen == true).Select(x => x.CategoryId).ToArray();

            if (chosenIds.Length < 1)
            {
                ToastUtil.Instance.Show(AppResources.leastCategory);
                return;
            }

            // The filter post is awaited before any navigation, so the next page opens only after
            // the save call has returned.
            await DTOtoDataModelConverter.PostFilter(new AddQuarolorFilterDTO()
            {
                QuarolorFilterType = (int)Quarolor.Contracts.Common.BeautyContent.QuarolorFilterTypes.Category,
                QuarolorFilterId = chosenIds
            });

            // When exactly three pages are on the navigation stack, the page just goes back
            // instead of continuing to city selection.
            if (Application.Current.MainPage.Navigation.NavigationStack.Count == 3)
            {
                BackNavigation();
                return;
            }

            var cities = new ObservableCollection<CityModel>();
            foreach (var item in await DTOtoDataModelConverter.GetCities())
            {
                cities.Add(item);
            }

            ForthNavigation(new CityFinderPage(cities));
        }

        public override void CleanupPage()
        {
            base.CleanupPage();
            DoneCommand = null;

            for (int i = 0; i < ItemSource.Count; i++)
            {
                ItemSource[i].categoryButton.Dispose();
                ItemSource[i].categoryButton.Command = null;
                // Each button is disposed and unhooked before its slot is nulled, because the slot
                // is read to reach the button. Afterwards the collection keeps its count but holds
                // only nulls.
                ItemSource[i] = null;
            }
        }
    }

}
