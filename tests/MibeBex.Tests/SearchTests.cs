/*
 * UI tests for the search flow, each driving the running app through AppHost and reading what it
 * logged through HostLog. OpenSearchAsync brings a signed-in session to the search list; the other
 * helpers find screen elements by kind and text, open an event's popup, switch to the map and wait
 * for its pins. The list, the popup's Add and Cancel, the map pins and their confirm dialogs are
 * checked against the session's Store and DemoUser. Changes to the store made during a test happen
 * under a lock on the store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using MibeBex.Host;
using MibeBex.Pages;
using MibeBex.Pages.SearchPages;
using MibeBex.Pages.SearchPages.DetailPages;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace MibeBex.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Each name must belong to exactly one event in the store, because Key and the tests look
        /// events up with Single.
        /// </summary>
        const string Jazz = "Riverside Jazz Nights", Food = "Old Town Food Fair", Marathon = "Manchester Half Marathon";

        /// <summary>Signs in as the demo user, opens My events, taps the floating button and waits for the search list.</summary>
        static async Task<AppSession> OpenSearchAsync(Position position = null)
        {
            var s = await AppSession.StartAsync();
            await s.SignInAsDemoAsync();
            s.Launch(position);
            s.WaitForPage<MainPage>();
            // Waiting for one row per key of the demo user makes sure My events has loaded before
            // the floating button is tapped.
            s.Until(() => AppHost.Rows().Count == s.DemoUser.EventKeys.Count, "My events");
            AppHost.Tap("FabButton");
            s.WaitForPage<SearchPage>();
            // The search list is ready only when it has one row for every event in the store, not
            // just the first rows to arrive.
            s.Until(() => AppHost.Rows().Count == s.Store.Events.Count, "every event in the search list");
            return s;
        }

        /// <summary>
        /// Picks the first element of the given kind whose text contains the text; the default
        /// empty text matches any element of that kind, and First throws when nothing matches.
        /// </summary>
        static int Number(string kind, string text = "") => AppHost.Elements().First(e => e.Kind == kind && e.Text.Contains(text)).Number;

        /// <summary>The event names of the search list's rows ("name | e-mail").</summary>
        static string[] Names() => AppHost.Rows().Select(r => r.Split(" | ")[0]).ToArray();

        /// <summary>
        /// Single throws when no event or more than one event has the name.
        /// </summary>
        static string Key(AppSession s, string name) => s.Store.Events.Single(e => e.Name == name).Key;

        static void OpenPopup(AppSession s, string name)
        {
            // Adding " |" anchors the match at the end of the name, so "Harbour Tech Summit |"
            // does not pick the row "Harbour Tech Summit 2027 | …".
            AppHost.Select(Number("row", name + " |"));
            s.WaitForPage<AddEventPopupPage>();
        }

        /// <summary>Lets the map show its region (as its renderer does) and waits for the pins.</summary>
        static string[] ShowPins(AppSession s, int pins)
        {
            AppHost.Map();
            // Pins appear only after AppHost.Map, so the wait counts pin elements until there are
            // exactly the expected number.
            s.Until(() => AppHost.Elements().Count(e => e.Kind == "pin") == pins, pins + " pins");
            return AppHost.Elements().Where(e => e.Kind == "pin").Select(e => e.Text).ToArray();
        }

        static void TapMapButton(AppSession s)
        {
            AppHost.Tap("searchOnMap.png");
            s.WaitForPage<SearchMapPage>();
        }

        /// <summary>
        /// Depth-first search in pre-order over LogicalChildren: the element itself if it is a T,
        /// otherwise the first match found among its children in order, or null when there is none.
        /// </summary>
        static T Find<T>(Element e) where T : Element => e as T ?? e.LogicalChildren.Select(Find<T>).FirstOrDefault(x => x != null);

        static void WaitForConfirm(AppSession s) => s.Until(() => UserDialogs.Instance.IsConfirming, "a confirm");

        [Fact]
        public async Task SearchListsEveryEventNarrowsByNameAndRefreshReloads()
        {
            await using var s = await OpenSearchAsync();
            // The list keeps the store's order, not a sorted one.
            Assert.Equal(s.Store.Events.Select(e => e.Name), Names());

            // Mixed case checks that the filter ignores case.
            AppHost.Type(Number("searchbar"), "jAzZ");
            s.Until(() => Names().SequenceEqual(new[] { Jazz }), "the filtered list");
            AppHost.Type(Number("searchbar"), "");
            s.Until(() => Names().SequenceEqual(s.Store.Events.Select(e => e.Name)), "every event again");

            // The rename is made under the store's lock, the same lock the service answers under.
            lock (s.Store)
                s.Store.Events[0].Name = "Harbour Tech Summit 2027";
            AppHost.Refresh(Number("list"));
            // Showing the new name proves that the refresh asks the service again rather than
            // reusing the first load.
            s.Until(() => Names().SequenceEqual(s.Store.Events.Select(e => e.Name)), "the reloaded list");
            s.Until(() => !AppHost.Shows("(refreshing)"), "the refresh to end");
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task AnEventsPopupShowsItCancelClosesItAndAddJoinsIt()
        {
            await using var s = await OpenSearchAsync();
            var food = s.Store.Events.Single(e => e.Name == Food);
            OpenPopup(s, Food);
            // Each value must appear in the popup; on failure the message also contains
            // AppHost.Show's output.
            foreach (var text in new[] { Food, food.Email, "Food & Drink", food.Address, food.ParticipantCount + " participants", food.NumberOfDays.ToString(), food.StartDate.ToString() })
                Assert.True(AppHost.Shows(text), text + "\n" + AppHost.Show());
            // The image lookup runs through AppHost.Run; the cast below throws if the logo's
            // source is not a URI source.
            var logo = AppHost.Run(() => Find<CachedImage>(AppHost.VisiblePage).Source);
            Assert.Equal(food.LogoUrl, ((UriImageSource)logo).Uri.ToString());

            AppHost.Tap("Cancel");
            s.WaitForPage<SearchPage>();
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            OpenPopup(s, Food);
            AppHost.Tap("Add");
            s.Until(() => AppHost.VisiblePage is MainPage && AppHost.Rows().Any(r => r.StartsWith(Food)), "My events with " + Food);
            // Exactly one toast over the whole session: the join produces the only toast.
            Assert.Equal(new[] { "You joined " + Food + "." }, HostLog.Of("toast"));
            Assert.Contains(food.Key, s.DemoUser.EventKeys);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Empty(HostLog.Of("exception"));
        }

        /// <summary>
        /// Add checks My events as loaded (by event id, the search list holds other instances): an event in it is
        /// left alone; one joined elsewhere since goes to the service, whose refusal is shown.
        /// </summary>
        [Theory]
        [InlineData("Harbour Tech Summit", false, null)]
        [InlineData(Food, true, "You have already joined " + Food + ".")]
        public async Task AddCallsTheServiceOnlyForEventsNotInMyEvents(string name, bool joinedElsewhere, string toast)
        {
            await using var s = await OpenSearchAsync();
            // The key goes into the store after My events has loaded, so the app's loaded list
            // does not contain it.
            if (joinedElsewhere)
                lock (s.Store)
                    s.DemoUser.EventKeys.Add(Key(s, name));
            // Snapshot of the keys before Add, compared at the end: in neither case may Add change
            // the stored keys.
            var keys = s.DemoUser.EventKeys.ToList();
            var toasts = HostLog.Of("toast").Count;
            OpenPopup(s, name);
            AppHost.Tap("Add");
            if (toast == null)
            {
                // For an event already in the loaded My events, the popup must still be showing
                // after one second and no new toast may appear.
                Assert.False(AppHost.WaitFor(() => !(AppHost.VisiblePage is AddEventPopupPage), TimeSpan.FromSeconds(1)));
                Assert.Equal(toasts, HostLog.Of("toast").Count);
            }
            else
            {
                // For the key added behind the app's back, the app calls the service, goes back to
                // My events and shows the service's refusal as a toast.
                s.WaitForPage<MainPage>();
                Assert.Equal(toast, HostLog.Of("toast").Last());
            }
            Assert.Equal(keys, s.DemoUser.EventKeys);
        }

        [Fact]
        public async Task TheMapPinsTheListedEventsAndAPinJoinsItsEvent()
        {
            var london = new Position { Latitude = 51.5072, Longitude = -0.1276 };
            await using var s = await OpenSearchAsync(london);
            TapMapButton(s);
            // The map opens on the position handed to Launch, written as "latitude,longitude" in
            // the map element's text.
            Assert.Contains("51.5072,-0.1276", AppHost.Elements().Single(e => e.Kind == "map").Text);
            // No pins exist until the map has been told to show its region.
            Assert.DoesNotContain(AppHost.Elements(), e => e.Kind == "pin");

            var pins = ShowPins(s, s.Store.Events.Count);
            // Pin texts have the form "\"name\" e-mail", one per event, in the store's order.
            Assert.Equal(s.Store.Events.Select(e => "\"" + e.Name + "\" " + e.Email), pins);

            var marathon = s.Store.Events.Single(e => e.Name == Marathon);
            AppHost.Pin(Number("pin", Marathon));
            WaitForConfirm(s);
            var confirm = HostLog.Of("confirm").Last();
            foreach (var text in new[] { marathon.Email, marathon.StartDate.ToString(), marathon.NumberOfDays + " Day", marathon.Address })
                Assert.Contains(text, confirm);
            // Answering no keeps the map open for at least a second and joins nothing.
            AppHost.Answer(false);
            Assert.False(AppHost.WaitFor(() => !(AppHost.VisiblePage is SearchMapPage), TimeSpan.FromSeconds(1)));
            Assert.DoesNotContain(marathon.Key, s.DemoUser.EventKeys);

            AppHost.Pin(Number("pin", Marathon));
            WaitForConfirm(s);
            AppHost.Answer(true);
            s.Until(() => AppHost.VisiblePage is MainPage && AppHost.Rows().Any(r => r.StartsWith(Marathon)), "My events with " + Marathon);
            Assert.Equal("You joined " + Marathon + ".", HostLog.Of("toast").Last());
            Assert.Contains(marathon.Key, s.DemoUser.EventKeys);
            Assert.Empty(HostLog.Of("exception"));
        }

        /// <summary>
        /// The map pins the search list as filtered, and a pin finds its event back by the e-mail it carries: the
        /// confirm describes that event and yes subscribes it (the service's refusal for one already joined).
        /// </summary>
        [Theory]
        [InlineData("o", 3, Food, "You joined " + Food + ".")]
        [InlineData("", 4, Jazz, "You have already joined " + Jazz + ".")]
        public async Task APinStandsForTheEventWhoseEmailItCarries(string filter, int pins, string name, string toast)
        {
            await using var s = await OpenSearchAsync();
            // Counts the expected pins the way the filter does, ignoring case: with "o", Riverside
            // Jazz Nights drops out because its name has no "o"; with "" every name matches.
            var listed = s.Store.Events.Where(e => e.Name.ToLower().Contains(filter.ToLower())).ToList();
            Assert.Equal(pins, listed.Count);
            AppHost.Type(Number("searchbar"), filter);
            TapMapButton(s);
            Assert.Equal(listed.Select(e => "\"" + e.Name + "\" " + e.Email), ShowPins(s, pins));

            var target = s.Store.Events.Single(e => e.Name == name);
            // Every key other than the target's must survive the join.
            var others = s.DemoUser.EventKeys.Where(k => k != target.Key).ToList();
            AppHost.Pin(Number("pin", name));
            WaitForConfirm(s);
            Assert.Contains(target.Email, HostLog.Of("confirm").Last());
            Assert.Contains(target.Address, HostLog.Of("confirm").Last());
            AppHost.Answer(true);
            s.WaitForPage<MainPage>();
            Assert.Equal(toast, HostLog.Of("toast").Last());
            // Comparing sorted keys shows that the target ends up stored exactly once, whether it
            // is newly joined (Food) or was already joined (Jazz, refused by the service).
            Assert.Equal(others.Append(target.Key).OrderBy(k => k), s.DemoUser.EventKeys.OrderBy(k => k));
        }

        [Theory]
        [InlineData(true, true, false)]
        [InlineData(false, false, true)]
        public async Task WithoutALocationTheMapDoesNotOpen(bool denied, bool hasPosition, bool alert)
        {
            await using var s = await OpenSearchAsync();
            // The fake permission and geolocation plugins are changed through AppHost.Run, after
            // the search list has loaded.
            AppHost.Run(() =>
            {
                if (denied)
                    CrossPermissions.Current.Denied.Add(Permission.Location);
                if (!hasPosition)
                    CrossGeolocator.Current.Position = null;
            });
            AppHost.Tap("searchOnMap.png");
            // A denied permission opens nothing and shows no alert; a missing position shows only
            // the LocationOn alert.
            if (alert)
                s.Until(() => HostLog.Of("alert").Contains(AppResources.LocationOn), "the LocationOn alert");
            else
                Assert.False(AppHost.WaitFor(() => HostLog.Of("alert").Count > 0, TimeSpan.FromSeconds(1)));
            Assert.IsType<SearchPage>(AppHost.VisiblePage);
            // Skipping the one expected alert checks that no other alert was shown.
            Assert.Empty(HostLog.Of("alert").Skip(alert ? 1 : 0));
        }

        [Fact]
        public async Task TheSearchTabsPageShowsItsSampleRows()
        {
            await using var s = await AppSession.StartAsync();
            await s.SignInAsDemoAsync();
            s.Launch();
            s.WaitForPage<MainPage>();
            // Opens the tabbed page by name, without going through the search list.
            AppHost.Open(nameof(SearchMainTabbedPage));
            s.WaitForPage<SearchHomePage>();
            // Label texts come quoted, so the quotes are trimmed before comparing.
            var labels = AppHost.Elements().Where(e => e.Kind == "label").Select(e => e.Text.Trim('"')).ToList();
            Assert.Equal(3, labels.Count(t => t == "istanbul"));
            Assert.Equal(new[] { "Sport", "Tech" }, labels.Where(t => t == "Sport" || t == "Tech").Take(2));
            Assert.Equal(24, AppHost.Elements().Count(e => e.Kind == "tap" && e.Text == "\"event name | event email\""));

            AppHost.Tab(Number("tab", nameof(SearchOrganizerPage)));
            s.WaitForPage<SearchOrganizerPage>();
            var rows = AppHost.Rows();
            Assert.Equal(10, rows.Count);
            // Even rows hold the first sample and odd rows the second, so the ten rows alternate
            // five times.
            Assert.All(rows.Where((r, i) => i % 2 == 0), r => Assert.Equal("organizer1 | event1 | email1", r));
            Assert.All(rows.Where((r, i) => i % 2 == 1), r => Assert.StartsWith("organizer2 | event2 | email2 | event2", r));
            Assert.Empty(HostLog.Of("exception"));
        }
    }
}
