/*
 * Shows an event's schedule one day at a time, from one list of flow items per day, and keeps the
 * visible day's items in ItemSource. The clamped CurrentDay index drives the date label. PrevDay
 * and NextDay move that index, reset the arrow visibility and enabled flags, and copy in that
 * day's items. Refresh fetches every day again and merges the current day into ItemSource by
 * FlowTime instead of replacing it. DecideCurrent marks the first done item, and tapping an item
 * opens its detail while closing the one opened before.
 */
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    public class FlowPageTabViewModel : BaseViewModel
    {
        private EventModel EventItem;
        public ICommand RefreshCommand { get; private set; }
        public ICommand SelectedCommand { get; private set; }
        public ICommand PrevDayCommand { get; private set; }
        public ICommand NextDayCommand { get; private set; }


        /// <summary>
        /// Holds one inner list per day, indexed by CurrentDay. Init reads index 0 and Refresh
        /// indexes up to NumOfDay-1, so it must hold at least NumOfDay lists.
        /// </summary>
        private List<List<EventFlowModel>> DayList { get; set; }
        public ObservableCollection<EventFlowModel> ItemSource { get; set; }
        public FlowPageTabViewModel(EventModel item, List<List<EventFlowModel>> dayList)
        {
            EventItem = item;
            ItemSource = new ObservableCollection<EventFlowModel>();
            DayList = dayList;

            RefreshCommand = new Command(Refresh);
            SelectedCommand = new Command<EventFlowModel>(Selected);
            PrevDayCommand = new Command(PrevDay);
            NextDayCommand = new Command(NextDay);

            // Must run after EventItem is assigned, because the CurrentDay setter reads EventItem.
            // Init is queued on the main thread, so ItemSource is filled after the constructor
            // returns.
            InitializeDays();

            Device.BeginInvokeOnMainThread(Init);
        }

        /// <summary>
        /// Starts on the first day, and setting CurrentDay also builds CurrentDate and DayName. A
        /// one-day event hides both arrows, a longer one shows only Next, and a NumOfDay below 1
        /// throws.
        /// </summary>
        private void InitializeDays()
        {
            CurrentDay = 0;
            if (EventItem.NumOfDay == 1)
            {
                IsPrevDayVisible = false;
                IsNextDayVisible = false;

                IsPrevDayEnable = false;
                IsNextDayEnable = false;
            }
            else if (EventItem.NumOfDay > 1)
            {
                IsNextDayEnable = true;

                IsPrevDayVisible = false;
                IsNextDayVisible = true;

                IsPrevDayEnable = false;
            }
            else
            {
                throw new Exception(AppResources.Error);
            }
        }

        private string _currentDate;
        public string CurrentDate { get { return _currentDate; } set { _currentDate = value; } }
        private int _currentDay;
        private int CurrentDay
        {
            get
            {
                return _currentDay;
            }
            // Clamps the value into 0 to NumOfDay-1, then builds the labels from the stored value.
            // Example: with 3 days, 5 becomes 2 and -1 becomes 0. For index 1, DayName is the
            // Day_Capital text, then "2 - ", then EventDate plus one day in invariant short-date
            // form.
            set
            {
                if (value < 0)
                {
                    _currentDay = 0;
                }
                else if (value > EventItem.NumOfDay - 1)
                {
                    _currentDay = EventItem.NumOfDay - 1;
                }
                else
                {
                    _currentDay = value;
                }
                CurrentDate = EventItem.EventDate.AddDays(CurrentDay).ToString("d", DateTimeFormatInfo.InvariantInfo);
                DayName = AppResources.Day_Capital + " " + (CurrentDay + 1) + " - " + CurrentDate;
            }
        }

        /// <summary>
        /// The guard holds for every stored value because the setter clamps. At day 0 the decrement
        /// is clamped back to 0, and the same day is reloaded.
        /// </summary>
        private void PrevDay()
        {
            if (CurrentDay >= 0 && CurrentDay < EventItem.NumOfDay)
            {
                CurrentDay--;
                LoadDay();
            }
        }
        private void NextDay()
        {
            if (CurrentDay >= 0 && CurrentDay < EventItem.NumOfDay)
            {
                CurrentDay++;
                LoadDay();
            }
        }

        /// <summary>
        /// Position decides the arrows: the first day shows only Next, the last day only Prev, and
        /// any other day both. The day's items then replace ItemSource.
        /// </summary>
        private void LoadDay()
        {
            if (CurrentDay == 0)
            {
                IsPrevDayVisible = false;
                IsNextDayVisible = true;
                IsPrevDayEnable = false;
                IsNextDayEnable = true;
            }
            else if (CurrentDay == EventItem.NumOfDay - 1)
            {
                IsPrevDayVisible = true;
                IsNextDayVisible = false;
                IsPrevDayEnable = true;
                IsNextDayEnable = false;
            }
            else
            {
                IsPrevDayVisible = true;
                IsNextDayVisible = true;
                IsPrevDayEnable = true;
                IsNextDayEnable = true;
            }
            GetFlowItems();
        }

        /// <summary>
        /// Rebuilds ItemSource from the current day's list. With no days it leaves ItemSource as it
        /// is, and DecideCurrent is not rerun here.
        /// </summary>
        private void GetFlowItems()
        {
            if (DayList.Count != 0)
            {
                ItemSource.Clear();
                foreach (EventFlowModel e in DayList[CurrentDay])
                {
                    ItemSource.Add(e);
                }
            }
        }

        /// <summary>
        /// Loads the first day's items and marks the current one. Indexing throws if DayList holds
        /// no lists.
        /// </summary>
        private void Init()
        {
            ItemSource.Clear();
            foreach (EventFlowModel e in DayList[0])
            {
                ItemSource.Add(e);
            }
            DecideCurrent();
        }

        /// <summary>
        /// Uses SelectedItem only as a check and acts on the tapped item. Clearing the selection
        /// afterwards lets the same row be tapped again to toggle it.
        /// </summary>
        private void Selected(EventFlowModel item)
        {
            if (SelectedItem == null)
            {
                return;
            }

            ShowOrHiddenDesc(item);

            SelectedItem = null; //Unselect
        }

        /// <summary>
        /// Because of the break, only the first item with IsDone set gets the current-status icon.
        /// Clearing ItemSource and adding the same items back raises collection-change events, so a
        /// bound list rebuilds its cells and shows the new StatusSource.
        /// </summary>
        private void DecideCurrent()
        {
            foreach (EventFlowModel f in ItemSource)
            {
                if (f.IsDone == true)
                {
                    f.StatusSource = "iconCurrent.png";
                    var list = new ObservableCollection<EventFlowModel>();

                    foreach (EventFlowModel m in ItemSource)
                    {
                        list.Add(m);
                    }

                    ItemSource.Clear();

                    foreach (EventFlowModel m in list)
                    {
                        ItemSource.Add(m);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Holds the item whose detail was last opened or toggled, compared by reference.
        /// </summary>
        EventFlowModel oldSelectedEvent = null;
        /// <summary>
        /// Works only for items whose Detail.IsSuccess is true; other items are ignored and leave
        /// oldSelectedEvent unchanged. Example: tapping A opens A, tapping A again closes it, and
        /// tapping B then closes A and opens B. Each change raises IsDetailVisible on the item
        /// itself so its row updates.
        /// </summary>
        public void ShowOrHiddenDesc(EventFlowModel eventFlow)
        {
            if (eventFlow.Detail.IsSuccess)
            {
                if (oldSelectedEvent == eventFlow)
                {
                    eventFlow.IsDetailVisible = !eventFlow.IsDetailVisible;
                    eventFlow.OnPropertyChanged("IsDetailVisible");
                }
                else
                {
                    if (oldSelectedEvent != null)
                    {
                        oldSelectedEvent.IsDetailVisible = false;
                        oldSelectedEvent.OnPropertyChanged("IsDetailVisible");
                    }
                    eventFlow.IsDetailVisible = true;
                    eventFlow.OnPropertyChanged("IsDetailVisible");
                }
                oldSelectedEvent = eventFlow;
            }
        }

        private async void Refresh()
        {
            // Both day buttons are disabled while the fetch runs, so CurrentDay cannot change
            // during the merge.
            IsRefreshing = true;
            IsPrevDayEnable = false;
            IsNextDayEnable = false;

            // Clears the old list object, which may still be the caller's list from the
            // constructor, before the fetched list replaces it.
            DayList.Clear();
            DayList = await Helpers.DTOtoDataModelConverter.GetEventFlowModel(EventItem);
            // Merges rather than rebuilds, so rows already shown keep their item objects. A
            // fetched item whose name and time are both already shown changes nothing.
            foreach (EventFlowModel item in DayList[CurrentDay])
            {
                //Compare the events by name and time.
                //If the time already exists, update its name.
                if (ItemSource.Any(p => string.Equals(p.FlowName, item.FlowName)) == false && ItemSource.Any(p => string.Equals(p.FlowTime, item.FlowTime)) == true)
                {
                    //Update name
                    for (int i = 0; i < ItemSource.Count; i++)
                    {
                        if (item.FlowTime.Equals(ItemSource[i].FlowTime))
                        {
                            ItemSource[i].FlowName = item.FlowName;
                        }
                    }
                }
                //Add the event if its time is new.
                else if (ItemSource.Any(p => string.Equals(p.FlowTime, item.FlowTime)) == false)
                {
                    //Insert in ascending order of time
                    for (int i = 0; i <= ItemSource.Count; i++)
                    {
                        // FlowTime must parse as an invariant-culture number or this throws. The
                        // list is kept in ascending order by that number. An empty list takes the
                        // item at 0.
                        if (i == ItemSource.Count || Convert.ToDouble(ItemSource[i].FlowTime, System.Globalization.CultureInfo.InvariantCulture) > Convert.ToDouble(item.FlowTime, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            // Example with times 9 and 11 shown: a new 10 fails at i=0 and is
                            // inserted at i=1 because 11 > 10. A new 12 fails at i=1, the last
                            // index, and is appended by the branch below.
                            ItemSource.Insert(i, item);
                            break;
                        }
                        else if (i == ItemSource.Count - 1)
                        {
                            ItemSource.Add(item);
                            break;
                        }
                    }
                }
            }
            //Delete events,if they are removed.
            for (int d = 0; d < EventItem.NumOfDay; d++)
            {
                // Keeps only rows whose FlowTime appears in the current day's fetched list. i
                // advances only when nothing was removed, because RemoveAt shifts the next row
                // into index i.
                if (DayList[d].Count > 0)
                {
                    for (int i = 0; i < ItemSource.Count;)
                    {
                        if (!DayList[CurrentDay].Any(p => string.Equals(p.FlowTime, ItemSource[i].FlowTime)))
                        {
                            ItemSource.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

            }

            // Recomputes the current-status icon over the merged list before the spinner stops and
            // the day buttons are re-enabled.
            DecideCurrent();
            IsRefreshing = false;
            IsPrevDayEnable = true;
            IsNextDayEnable = true;
        }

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

        private bool _isPrevDayVisible;
        public bool IsPrevDayVisible
        {
            get
            {
                return _isPrevDayVisible;
            }
            set
            {
                _isPrevDayVisible = value;
                OnPropertyChanged("IsPrevDayVisible");
            }
        }

        private bool _isNextDayVisible;
        public bool IsNextDayVisible
        {
            get
            {
                return _isNextDayVisible;
            }
            set
            {
                _isNextDayVisible = value;
                OnPropertyChanged("IsNextDayVisible");
            }
        }

        private bool _isPrevDayEnable;
        public bool IsPrevDayEnable
        {
            get
            {
                return _isPrevDayEnable;
            }
            set
            {
                _isPrevDayEnable = value;
                OnPropertyChanged("IsPrevDayEnable");
            }
        }

        private bool _isNextDayEnable;
        public bool IsNextDayEnable
        {
            get
            {
                return _isNextDayEnable;
            }
            set
            {
                _isNextDayEnable = value;
                OnPropertyChanged("IsNextDayEnable");
            }
        }

        private string _dayName;
        public string DayName
        {
            get
            {
                return _dayName;
            }
            set
            {
                _dayName = value;
                OnPropertyChanged("DayName");
            }
        }


        private EventFlowModel _selectedItem;
        public EventFlowModel SelectedItem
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

        public override void CleanupPage()
        {
            base.CleanupPage();

            NextDayCommand = null;
            PrevDayCommand = null;
            RefreshCommand = null;
            SelectedCommand = null;
            DayName = null;
            SelectedItem = null;
            // DayList may still be the caller's list from the constructor, so clearing it also
            // empties that list.
            DayList.Clear();
            ItemSource.Clear();
        }
    }
}
