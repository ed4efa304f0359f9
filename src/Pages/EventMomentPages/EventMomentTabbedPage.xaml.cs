/*
 * Builds a four-tab event screen from data passed in by the caller, then forwards load and cleanup
 * calls to each tab that implements IPageLifetime. Tab order follows the Add calls: home, flow,
 * notifications, survey.
 */
using MibeBex.CustomControls.Pages;
using MibeBex.Models;
using MibeBex.Utils;
using FormsControls.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;

namespace MibeBex.Pages.EventMomentPages
{
    public partial class EventMomentTabbedPage : TabbedPage, IPageLifetime, IAnimationPage
    {
        /// <summary>
        /// A new animation object is built on every read, fading in from the top at medium
        /// duration.
        /// </summary>
        public IPageAnimation PageAnimation { get => new FadePageAnimation() { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromTop }; }

        public EventMomentTabbedPage(EventModel item, string numOfPeople,DateTime currentTime, List<List<EventFlowModel>> dayList, ObservableCollection<AnnounceModel> announceList, ObservableCollection<SurveyQModel> surveyList)
        {
            // item is dereferenced here, so it must not be null.
            Title = item.EventName;
            InitializeComponent();
            Children.Add(new HomeTab(item, numOfPeople, currentTime));
            Children.Add(new FlowListTab(item, dayList));
            Children.Add(new NotificationListTab(item, announceList));
            Children.Add(new SurveyListTab(item, surveyList));
        }

        public void CleanupPage()
        {
            // The foreach casts each child to ContentPage, so every tab must be one or an
            // InvalidCastException is thrown.
            foreach (ContentPage view in Children)
            {
                if (view is IPageLifetime page)
                {
                    page.CleanupPage();
                    // Content is cleared only after that tab's own cleanup has run.
                    view.Content = null;
                }
            }

            BindingContext = null;
        }

        public void LoadData()
        {
            foreach (var view in Children)
            {
                // Tabs without IPageLifetime are skipped.
                if (view is IPageLifetime page)
                {
                    page.LoadData();
                }
            }
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Only shows the NoBeaconForEvent message; nothing else happens.
            ToastUtil.Instance.Show(AppResources.NoBeaconForEvent);
        }
    }
}
