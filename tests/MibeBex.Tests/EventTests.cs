/*
 * Checks My events and the pages of one event against the service's store. MyEventsAsync signs the
 * demo user in with a token from the service, launches the app and waits for the list, and Open
 * walks from a row to the event's tabbed page and one of its tabs. Tests change the store in one
 * of two ways: before launch through the seed callback, or while the app runs through Edit under a
 * lock on the store. They then pull to refresh and compare the rows with the store. Elements are
 * found by kind and by text they contain or start with, and waits go through the session's Until,
 * so a state that never comes fails with the screen and the log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using MibeBex.Host;
using MibeBex.Models;
using MibeBex.Pages;
using MibeBex.Pages.EventMomentPages;
using MibeBex.Pages.EventMomentPages.DetailPages;
using MibeBex.Pages.EventPages;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using QuarolorService;
using Xamarin.Forms;
using Xunit;
using static MibeBex.Tests.AppSession;

namespace MibeBex.Tests
{
    /// <summary>My events and an event's pages: the tabbed page, its four tabs and their popups.</summary>
    public class EventTests
    {
        /// <summary>The demo user on My events with their events listed; seed changes the store first.</summary>
        static async Task<AppSession> MyEventsAsync(Action<Store> seed = null)
        {
            // The session is returned undisposed; each test disposes it with await using.
            var s = await AppSession.StartAsync();
            // The seed runs before the sign-in and launch, so the app's first load already sees
            // the change.
            seed?.Invoke(s.Store);
            await s.SignInAsDemoAsync();
            s.Launch();
            s.WaitForPage<MainPage>();
            // Waits until the list has one row per event the demo user joined.
            s.Until(() => AppHost.Rows().Count == s.DemoUser.EventKeys.Count, "the demo user's events");
            return s;
        }

        /// <summary>Opens the event's row and then the tab T.</summary>
        static T Open<T>(AppSession s, string key) where T : Page
        {
            // The row is found by the start of its text, the event's name; selecting it opens the
            // home tab first.
            AppHost.Select(Row(s.Store.FindEvent(key).Name));
            s.WaitForPage<HomeTab>();
            // Other tabs are reached through the tab element whose text holds the page's type
            // name.
            if (typeof(T) != typeof(HomeTab))
                AppHost.Tab(El("tab", typeof(T).Name));
            return s.WaitForPage<T>();
        }

        /// <summary>
        /// Returns the number of the first element of that kind whose text contains the given text;
        /// the default empty text matches any element of the kind, and First throws when none
        /// exists.
        /// </summary>
        static int El(string kind, string text = "") => AppHost.Elements().First(e => e.Kind == kind && e.Text.Contains(text)).Number;

        static int Row(string start) => AppHost.Elements().First(e => e.Kind == "row" && e.Text.StartsWith(start)).Number;

        static bool Has(string kind, string text) => AppHost.Elements().Any(e => e.Kind == kind && e.Text.Contains(text));

        /// <summary>
        /// Reads, on the main thread, the items the first list on screen is bound to, cast to the
        /// view model type.
        /// </summary>
        static List<T> Items<T>() => AppHost.Run(() => ((ListView)AppHost.Elements().First(e => e.Kind == "list").Target).ItemsSource.Cast<T>().ToList());

        static void Refresh(AppSession s)
        {
            // Pulls the first list to refresh, then waits until its text no longer says
            // refreshing, so later checks see the refreshed rows.
            AppHost.Refresh(El("list"));
            s.Until(() => !Has("list", "refreshing"), "the refresh");
        }

        static void Edit(AppSession s, string key, Action<Event> change)
        {
            // Changes are made under a lock on the store while the app and service run.
            lock (s.Store)
                change(s.Store.FindEvent(key));
        }

        /// <summary>
        /// Formats a short date in the invariant culture, month/day/year, the form rows and flow
        /// headers are compared in.
        /// </summary>
        static string Date(DateTime d) => d.ToString("d", CultureInfo.InvariantCulture);

        [Fact]
        public async Task MyEventsListsTheUsersEventsAndRefreshAddsNewOnesOnce()
        {
            await using var s = await MyEventsAsync();
            var e = s.Store.FindEvent(Harbour);
            // A row joins name, category, participants and the date range; for this event the
            // range ends two days after the start.
            Assert.Equal("Harbour Tech Summit | Technology | 412 participants | " + Date(e.StartDate) + " - " + Date(e.StartDate.AddDays(2)), AppHost.Rows()[0]);
            var logo = AppHost.Run(() => ((ViewCell)AppHost.Elements().First(x => x.Kind == "row").Target).FindByName<CachedImage>("cellImg").Source);
            // The row's image source is the event's logo URL.
            Assert.Equal(e.LogoUrl, ((UriImageSource)logo).Uri.ToString());

            lock (s.Store)
                s.DemoUser.EventKeys.Add(Food);
            // Refreshing twice must still list Food only once, after the two events already shown.
            Refresh(s);
            Refresh(s);
            Assert.Equal(new[] { "Harbour Tech Summit", "Riverside Jazz Nights", "Old Town Food Fair" }, AppHost.Rows().Select(r => r.Split(" | ")[0]));
        }

        [Theory]
        [InlineData(true, "You left Riverside Jazz Nights.")]
        [InlineData(false, "You have not joined Riverside Jazz Nights.")]
        public async Task DeleteLeavesTheEventOrKeepsTheRowOnARefusal(bool joined, string message)
        {
            await using var s = await MyEventsAsync();
            // Leaving the event in the store before the tap makes the service refuse the delete.
            if (!joined)
                lock (s.Store)
                    s.DemoUser.EventKeys.Remove(Jazz);
            // Menu action 0 on the row is the delete.
            AppHost.Menu(Row("Riverside Jazz Nights"), 0);
            s.Until(() => HostLog.Of("toast").Contains(message), "the service's message");
            // A left event loses its row, so one row stays; on a refusal both rows are kept.
            // Either way the user's keys lack Jazz.
            Assert.Equal(joined ? 1 : 2, AppHost.Rows().Count);
            Assert.DoesNotContain(Jazz, s.DemoUser.EventKeys);
            s.WaitForPage<MainPage>();
        }

        [Fact]
        public async Task TappingAnEventOpensItsTabbedPageWhoseToolbarSaysNoBeacons()
        {
            await using var s = await MyEventsAsync();
            AppHost.Select(Row("Harbour Tech Summit"));
            s.WaitForPage<HomeTab>();
            // The loading first shows the Loading text, then hides with no text.
            Assert.Equal(new[] { AppResources.Loading, null }, HostLog.Entries.Where(x => x.Kind.EndsWith("loading")).Select(x => x.Text));
            var page = AppHost.PageChain().OfType<EventMomentTabbedPage>().Single();
            Assert.Equal("Harbour Tech Summit", page.Title);
            // The four tabs are home, flow, notifications and surveys, in that order.
            Assert.Equal(new[] { typeof(HomeTab), typeof(FlowListTab), typeof(NotificationListTab), typeof(SurveyListTab) }, AppHost.Run(() => page.Children.Select(c => c.GetType()).ToArray()));

            AppHost.Tap(El("toolbar", "iconBeaconpage"));
            // The beacon toolbar button shows exactly one toast, since this event has no beacon.
            Assert.Equal(new[] { AppResources.NoBeaconForEvent }, HostLog.Of("toast"));
        }

        [Fact]
        public async Task HomeMenuSharesMailsAndShowsTheInfoPopup()
        {
            await using var s = await MyEventsAsync();
            Open<HomeTab>(s, Harbour);
            AppHost.Tap(El("tap", "MainTabMenuButton"));
            AppHost.Tap(El("tap", "ShareButton"));
            // The share text holds the app name and the event name; Contact us opens a mail to the
            // info address.
            Assert.Contains(AppResources.Quarolor + ": Harbour Tech Summit", HostLog.Of("share").Single());
            AppHost.Tap(El("tap", "ContactUsButton"));
            Assert.StartsWith("mailto:info@event-app.example", HostLog.Of("email").Single());

            AppHost.Tap(El("tap", "InfoButton"));
            s.WaitForPage<InfoPopupPage>();
            // The popup shows the event's name, e-mail, category, address and participants from
            // the store.
            foreach (var text in new[] { "Harbour Tech Summit", "hello@harbour-summit.test", "Technology", "Pier 36, 299 South Street, New York, NY 10002", "412 participants" })
                Assert.True(Has("label", text), text);
            // The remaining-time label can appear after the others, so it is waited for.
            s.Until(() => Has("label", AppResources.EventContinues), "the remaining time");
            AppHost.Tap(El("button", "OK"));
            s.WaitForPage<HomeTab>();
        }

        [Theory]
        [InlineData(Harbour, "https://images.mibebex.test/events/harbour/hall.jpg,https://images.mibebex.test/events/harbour/stage.jpg,https://images.mibebex.test/events/harbour/expo.jpg")]
        [InlineData(Food, "icon.png")]
        public async Task CarouselHoldsTheEventsImagesOrOnePlaceholder(string key, string images)
        {
            // Food is added to the demo user's events so it can be opened.
            await using var s = await MyEventsAsync(store => store.FindUser(AppSession.DemoEmail).EventKeys.Add(Food));
            var tab = Open<HomeTab>(s, key);
            var carousel = AppHost.Run(() => tab.FindByName<CarouselViewControl>("carouselView").ItemsSource.Cast<MainTabCarousel>().Select(c => c.ImageUrl).ToList());
            // Harbour's carousel holds its three image URLs in order; Food's holds the single
            // icon.png.
            Assert.Equal(images.Split(','), carousel);
        }

        [Theory]
        [InlineData("allow", "uri: http://maps.google.com/maps?daddr=40.7115,-73.9836")]
        [InlineData("deny", null)]
        [InlineData("fail", "alert: Please turn on location services and allow the app to use your location.")]
        public async Task MapOpensDirectionsUnlessDeniedAndAlertsOnAFailure(string user, string shown)
        {
            await using var s = await MyEventsAsync();
            Open<HomeTab>(s, Harbour);
            // Deny adds location to the denied permissions; fail makes the permission request
            // throw.
            if (user == "deny")
                CrossPermissions.Current.Denied.Add(Permission.Location);
            if (user == "fail")
                CrossPermissions.Current.Failure = new InvalidOperationException("The app does not declare the permission.");
            AppHost.Tap(El("tap", "MainTabMenuButton"));
            AppHost.Tap(El("tap", "MapButton"));
            // Only uri and alert entries, as each entry's text with its kind before the colon.
            string[] Shown() => HostLog.Entries.Where(e => e.Kind == "uri" || e.Kind == "alert").Select(e => e.ToString()).ToArray();
            if (shown != null)
                s.Until(() => Shown().Length > 0, shown);
            // The delay lets a late or second entry arrive; then exactly the expected entry, or
            // none on a denial, is required.
            await Task.Delay(300);
            Assert.Equal(shown == null ? new string[0] : new[] { shown }, Shown());
        }

        [Theory]
        [InlineData(-1, 3, "The event is in progress")]
        [InlineData(-1, 1, "The event has ended")]
        [InlineData(1, 1, null)]
        public async Task InfoCountsDownToTheStartOrSaysWhetherTheEventContinues(int startDays, int days, string expected)
        {
            // The countdown case starts 1 day, 2 hours, 3 minutes and 30 seconds from now.
            await using var s = await MyEventsAsync(store =>
            {
                var e = store.FindEvent(Jazz);
                // A past start is midnight of the day before today, so a one-day event has ended
                // and a three-day one goes on; a future start is now plus the offsets.
                e.StartDate = startDays > 0 ? DateTime.Now.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(30) : DateTime.Today.AddDays(startDays);
                e.NumberOfDays = days;
            });
            Open<HomeTab>(s, Jazz);
            AppHost.Tap(El("tap", "MainTabMenuButton"));
            AppHost.Tap(El("tap", "InfoButton"));
            s.WaitForPage<InfoPopupPage>();
            // The countdown is quoted, and each of its four parts has two digits.
            var label = new Regex(@"^""(\d\d) Day (\d\d) Hour (\d\d) Minute (\d\d) Second""$");
            // Picks the last label containing "Second" or "event": the countdown or one of the two
            // messages.
            string Remaining() => AppHost.Elements().Where(e => e.Kind == "label").Select(e => e.Text).LastOrDefault(t => t.Contains("Second") || t.Contains("event"));
            s.Until(() => Remaining() != null, "the remaining time");
            if (expected != null)
            {
                // The message is shown in quotes.
                Assert.Equal("\"" + expected + "\"", Remaining());
                return;
            }
            TimeSpan Left(string t)
            {
                var m = label.Match(t);
                Assert.True(m.Success, t);
                return new TimeSpan(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
            }
            var first = Remaining();
            // The first reading may lie up to 10 seconds below the 1 day 2 h 3 min 30 s that was
            // set, allowing for the time between seeding and reading.
            Assert.InRange(Left(first), new TimeSpan(1, 2, 3, 20), new TimeSpan(1, 2, 3, 30));
            s.Until(() => Remaining() != first, "the next tick");
            // The next reading is 1 to 2 seconds lower, so the countdown ticks about once a
            // second.
            Assert.InRange(Left(first) - Left(Remaining()), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
        }

        [Fact]
        public async Task FlowStartsOnDayOneAndTheButtonsStepThroughTheDays()
        {
            await using var s = await MyEventsAsync();
            var e = s.Store.FindEvent(Harbour);
            var tab = Open<FlowListTab>(s, Harbour);
            // Checks the header "DAY n - date", whose date is the start plus n-1 days. It also
            // checks that the rows are the time and name of that day's flows in store order, and
            // which arrows show.
            void Day(int n, bool prev, bool next)
            {
                s.Until(() => Has("label", "DAY " + n + " - " + Date(e.StartDate.AddDays(n - 1))), "day " + n);
                Assert.Equal(e.Flows.Where(f => f.Day == n).Select(f => f.Time + " | " + f.Name), AppHost.Rows());
                Assert.Equal(prev, Has("tap", "LeftButton"));
                Assert.Equal(next, Has("tap", "RightButton"));
            }
            // Harbour has three days: there is no back arrow on the first and no next arrow on the
            // last.
            Day(1, false, true);
            AppHost.Tap(El("tap", "RightButton"));
            Day(2, true, true);
            AppHost.Tap(El("tap", "RightButton"));
            Day(3, true, false);
            // Next's command on the last day (a tap racing its hiding) stays there: the day is clamped.
            AppHost.Run(() => tab.FindByName<CustomControls.Buttons.RightButton>("rightButton").Command.Execute(null));
            Day(3, true, false);
            AppHost.Tap(El("tap", "LeftButton"));
            AppHost.Tap(El("tap", "LeftButton"));
            Day(1, false, true);
        }

        [Fact]
        public async Task OneDayFlowShowsNoDayButtons()
        {
            await using var s = await MyEventsAsync(store => store.FindUser(AppSession.DemoEmail).EventKeys.Add(Food));
            Open<FlowListTab>(s, Food);
            // Food's only day has two flows, and with one day neither arrow shows.
            s.Until(() => AppHost.Rows().Count == 2, "the day's flows");
            Assert.False(Has("tap", "LeftButton") || Has("tap", "RightButton"));
        }

        [Fact]
        public async Task TappingFlowsOpensOneDetailAtATime()
        {
            await using var s = await MyEventsAsync();
            Open<FlowListTab>(s, Harbour);
            // Day 1 of Harbour has five flows.
            s.Until(() => AppHost.Rows().Count == 5, "day 1");
            // An opened row has more than two parts because its detail is added; this returns the
            // names of the opened rows.
            string Opened() => string.Join(",", AppHost.Rows().Where(r => r.Split(" | ").Length > 2).Select(r => r.Split(" | ")[1]));
            AppHost.Select(Row("10.00"));
            Assert.Equal("Opening keynote", Opened());
            // The detail is shown in the second row, the keynote's.
            Assert.EndsWith("the year in review and what is next.", AppHost.Rows()[1]);
            AppHost.Select(Row("14.00"));
            // Opening another row closes the first; selecting the open row again closes it.
            Assert.Equal("Cloud workshop", Opened());
            AppHost.Select(Row("14.00"));
            Assert.Equal("", Opened());
            AppHost.Select(Row("12.30"));
            // Selecting the 12.30 row leaves no row open.
            Assert.Equal("", Opened());
        }

        [Theory]
        [InlineData(Harbour, 103, 105, "11.00", "9.30 Registration,10.00 Opening keynote,11.00 Added,12.30 Renamed,14.00 Cloud workshop")]
        [InlineData(Jazz, 401, 402, "18.45", "18.00 Renamed,18.45 Added")]
        public async Task FlowRefreshRenamesAddsAndRemovesToMatchTheService(string key, int renamed, int removed, string added, string expected)
        {
            // Harbour's first day is over (its rows are rebuilt to mark the current one); Jazz is still to come.
            await using var s = await MyEventsAsync();
            Open<FlowListTab>(s, key);
            s.Until(() => AppHost.Rows().Count > 1, "day 1");
            Edit(s, key, e =>
            {
                // Renames one flow, removes another and adds a day-1 flow at a time between
                // existing ones.
                e.Flows.Single(f => f.Id == renamed).Name = "Renamed";
                e.Flows.RemoveAll(f => f.Id == removed);
                e.Flows.Add(new Flow { Id = 999, Day = 1, Time = added, Name = "Added", Detail = "New." });
            });
            Refresh(s);
            // After the refresh the rows are in time order: the added flow sits at its time and
            // the renamed one keeps its place.
            Assert.Equal(expected.Split(','), AppHost.Rows().Select(r => r.Replace(" | ", " ")));
        }

        // A day with no rows takes the service's new flows; a flow whose time moves shows at its new time.
        [Fact]
        public async Task FlowRefreshFillsAnEmptyDayAndMovesAFlow()
        {
            await using var s = await MyEventsAsync(store =>
            {
                store.FindUser(AppSession.DemoEmail).EventKeys.Add(Food);
                // Food starts with no flows, so its day opens empty.
                store.FindEvent(Food).Flows.Clear();
            });
            Open<FlowListTab>(s, Food);
            Edit(s, Food, e => e.Flows.AddRange(new[]
            {
                new Flow { Id = 998, Day = 1, Time = "10.00", Name = "Tasting" },
                new Flow { Id = 999, Day = 1, Time = "9.00", Name = "Stalls open" }
            }));
            Refresh(s);
            // Rows are ordered by time as a number: 9.00 comes before 10.00, though as text
            // "10.00" would sort first.
            Assert.Equal(new[] { "9.00 | Stalls open", "10.00 | Tasting" }, AppHost.Rows());

            Edit(s, Food, e => e.Flows.Single(f => f.Id == 999).Time = "11.00");
            Refresh(s);
            // Moving Stalls open to 11.00 puts it after Tasting.
            Assert.Equal(new[] { "10.00 | Tasting", "11.00 | Stalls open" }, AppHost.Rows());
        }

        [Fact]
        public async Task AnnouncementsNewestFirstOpenAsReadAndRefreshAddsNewOnTop()
        {
            await using var s = await MyEventsAsync();
            Open<NotificationListTab>(s, Harbour);
            // The expected order is the store's notifications newest first, by text.
            var texts = s.Store.FindEvent(Harbour).Notifications.OrderByDescending(n => n.CreatedDate).Select(n => n.Text).ToList();
            Assert.Equal(texts, AppHost.Rows().Select(r => r.Split(" | ")[0]));

            AppHost.Select(Row(texts[1]));
            s.WaitForPage<AnnouncePopupPage>();
            Assert.True(Has("label", texts[1]));
            AppHost.Tap(El("button", "OK"));
            s.WaitForPage<NotificationListTab>();
            // Only the opened announcement, the second, is marked read.
            Assert.Equal(new[] { false, true, false, false }, Items<AnnounceModel>().Select(a => a.IsReaded));

            Edit(s, Harbour, e => e.Notifications.AddRange(new[]
            {
                new Notification { Text = "Older new one", CreatedDate = DateTime.Now.AddMinutes(-5) },
                new Notification { Text = "Newest one", CreatedDate = DateTime.Now.AddMinutes(-1) }
            }));
            Refresh(s);
            // The two new ones come on top, newest first, ahead of the earlier list unchanged.
            Assert.Equal(new[] { "Newest one", "Older new one" }.Concat(texts), AppHost.Rows().Select(r => r.Split(" | ")[0]));
        }

        [Fact]
        public async Task SurveyAnswerIsRecordedOnceAndRefreshAddsNewQuestions()
        {
            await using var s = await MyEventsAsync();
            Open<SurveyListTab>(s, Harbour);
            AppHost.Select(Row("Which track"));
            s.WaitForPage<SurveyPopupPage>();
            // The popup lists the question's options in store order.
            Assert.Equal(new[] { "Security", "Mobile apps", "Data science", "Cloud" }, AppHost.Rows());

            AppHost.Tap(El("button", "Done"));
            // Done with no option chosen keeps the popup and sends no answer; the delay gives a
            // wrong close time to show.
            await Task.Delay(300);
            Assert.IsType<SurveyPopupPage>(AppHost.VisiblePage);
            Assert.Empty(s.DemoUser.Answers);

            AppHost.Select(Row("Cloud"));
            AppHost.Tap(El("button", "Done"));
            s.WaitForPage<SurveyListTab>();
            // The answer is saved under the question's id with the chosen option's id.
            Assert.Equal(124, s.DemoUser.Answers[12]);
            // Only the answered question is marked.
            Assert.Equal(new[] { true, false }, Items<SurveyQModel>().Select(q => q.IsAnswered));
            AppHost.Select(Row("Which track"));
            // An answered question does not open again; a toast says so.
            Assert.Equal(new[] { AppResources.AlreadyAnswered }, HostLog.Of("toast"));
            Assert.IsType<SurveyListTab>(AppHost.VisiblePage);

            Edit(s, Harbour, e => e.Surveys.Add(new SurveyQuestion { Id = 13, Question = "Will you come back?", CreatedDate = DateTime.Now }));
            Refresh(s);
            // The new question comes first, since questions are listed newest first.
            Assert.Equal(new[] { "Will you come back?", "Which track should get more time next year?", "How did you like the opening keynote?" }, AppHost.Rows().Select(r => r.Split(" | ")[0]));
        }

        [Theory]
        [InlineData("0,2", "Data science")]
        [InlineData("0,0", "")]
        public async Task SurveyOptionsAreSingleChoice(string taps, string chosen)
        {
            await using var s = await MyEventsAsync();
            Open<SurveyListTab>(s, Harbour);
            AppHost.Select(Row("Which track"));
            s.WaitForPage<SurveyPopupPage>();
            foreach (var row in taps.Split(','))
                AppHost.Select(El("list"), int.Parse(row));
            // Only the last tapped option stays checked, and tapping the same one twice unchecks
            // it.
            Assert.Equal(chosen, string.Join(",", Items<CheckBoxModel>().Where(c => c.IsCheckBoxEnable).Select(c => c.TextField)));

            // Done sends only a checked option.
            AppHost.Tap(El("button", "Done"));
            await Task.Delay(300);
            // There is one answer when an option is checked and none otherwise.
            s.Until(() => s.DemoUser.Answers.Count == (chosen == "" ? 0 : 1), "the answers");
        }

        [Fact]
        public async Task BeaconListPageConstructsAndLoads()
        {
            await using var s = await MyEventsAsync();
            // The page is pushed straight onto the navigation stack on the main thread.
            AppHost.Run(() => { _ = Application.Current.MainPage.Navigation.PushAsync(new BeaconListPage()); });
            s.WaitForPage<BeaconListPage>();
            Assert.True(AppHost.Shows(AppResources.BeaconList));
            // Its list has no rows, and nothing threw while it loaded.
            Assert.Equal("0 rows", AppHost.Elements().Single(e => e.Kind == "list").Text);
            Assert.Empty(HostLog.Of("exception"));
        }
    }
}
