/*
 * Backs the event's survey question list, held in a collection shared with the caller.
 * Pull-to-refresh fetches the event's surveys again and adds to the top as many as the count has
 * grown by. Tapping an unanswered question loads its answer options and opens them in a popup;
 * tapping an answered one only shows a message.
 */
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Pages.EventMomentPages.DetailPages;
using MibeBex.Utils;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
        public class SurveyListViewModel : BaseViewModel
        {
            public ICommand RefreshCommand { get; private set; }
            public ICommand SelectedCommand { get; private set; }

            public ObservableCollection<SurveyQModel> ItemSource { get; private set; }
            private SurveyQModel _selectedItem;
            public SurveyQModel SelectedItem
            {
                get
                {
                    return _selectedItem;
                }
                set
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }

            private EventModel EventItem;

            private bool _isRefreshing;
            public bool IsRefreshing
            {
                get
                {
                    return _isRefreshing;
                }
                set
                {
                    _isRefreshing = value;
                    OnPropertyChanged("IsRefreshing");
                }
            }

            public SurveyListViewModel(EventModel item, ObservableCollection<SurveyQModel> surveyList)
            {
                ItemSource = surveyList;
                EventItem = item;
                RefreshCommand = new Command(Refresh);
                SelectedCommand = new Command<SurveyQModel>(Selected);
            }

            /// <summary>
            /// Uses SelectedItem only as a check, then acts on the tapped item. An answered
            /// question clears the selection at once and shows a toast instead of a popup.
            /// </summary>
            private async void Selected(SurveyQModel item)
            {
                if (SelectedItem == null)
                {
                    return;
                }

                if (item.IsAnswered == true)
                {
                    SelectedItem = null;
                    ToastUtil.Instance.Show(AppResources.AlreadyAnswered);
                    return;
                }

            // Fetches the answer options before the popup check, so they are loaded even when
            // another popup is already open and this one is not pushed.
            var surveyAnswers = await DTOtoDataModelConverter.GetSurveyAnswers(item.QuestionId);

                if (PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    await PopupNavigation.Instance.PushAsync(new SurveyPopupPage(item, surveyAnswers), true);
                }


                SelectedItem = null; //Unselect
            }

            private async void Refresh()
            {
                IsRefreshing = true;

                var surveyList = await Helpers.DTOtoDataModelConverter.GetSurveys(EventItem.EventID);
                // Only the count difference matters, and the first diffCount fetched surveys are
                // treated as new. Example: 2 shown and 4 fetched gives 2. surveyList[1] is
                // inserted at the top, then surveyList[0] above it, so they keep their fetched
                // order.
                var diffCount = surveyList.Count - ItemSource.Count;

                if (diffCount > 0)
                {
                    for (int i = diffCount; i > 0; i--)
                    {
                        if (surveyList.Count > ItemSource.Count)
                            ItemSource.Insert(0, surveyList[i - 1]);
                    }
                    IsRefreshing = false;
                }
                else
                    IsRefreshing = false;
            }

            public override void CleanupPage()
            {
                base.CleanupPage();
                RefreshCommand = null;
                SelectedCommand = null;
                SelectedItem = null;
                // ItemSource is the caller's collection from the constructor, so clearing it also
                // empties that collection.
                ItemSource.Clear();
            }
        }
    }
