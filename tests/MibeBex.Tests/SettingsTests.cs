/*
 * UI tests for the settings pages: profile display, sharing and contact, name, e-mail and password
 * changes, per-event notification switches, and the saved categories and cities. OpenSettingsAsync
 * optionally seeds OneSignal tags, launches a signed-in session and waits for My events before it
 * taps the settings icon. The tests fill entries in screen order with TypeEntries, tap
 * resource-named buttons looked up through Text, and then check the toasts, the visible page, the
 * stored user, the saved token and the device tags. E-mail and password changes log the user out,
 * and LogIn then checks which credentials still work.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Com.OneSignal;
using MibeBex.CustomControls.Buttons;
using MibeBex.CustomControls.Views;
using MibeBex.Host;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Pages.SettingsPages;
using Plugin.Settings;
using QuarolorService;
using Xamarin.Forms;
using Xunit;
using static MibeBex.Tests.AppSession;

namespace MibeBex.Tests
{
    public class SettingsTests
    {
        /// <summary>Starts the app with the demo user's token and opens settings from My events' toolbar.</summary>
        static async Task<AppSession> OpenSettingsAsync(params string[] deviceTags)
        {
            var s = await AppSession.StartAsync();
            await s.SignInAsDemoAsync();
            // Tags are set before Launch so the app sees them from the start; each tag is stored
            // with its own name as its value.
            foreach (var tag in deviceTags)
                OneSignal.Current.Tags[tag] = tag;
            s.Launch();
            s.WaitForPage<MainPage>();
            // The demo user's My events holds two rows; waiting for both makes sure the user has
            // loaded before settings opens.
            s.Until(() => AppHost.Rows().Count == 2, "My events' rows");
            AppHost.Tap("settings.png");
            s.WaitForPage<SettingMainPage>();
            return s;
        }

        static T Open<T>(AppSession s, string text) where T : Page
        {
            AppHost.Tap(text);
            return s.WaitForPage<T>();
        }

        /// <summary>Types the texts into the visible page's entries, in order.</summary>
        static void TypeEntries(params string[] texts)
        {
            // Entries are taken in the order the host lists them; extra entries are left alone,
            // and more texts than entries throws.
            var entries = AppHost.Elements().Where(e => e.Kind == "entry").ToList();
            for (int i = 0; i < texts.Length; i++)
                AppHost.Type(entries[i].Number, texts[i]);
        }

        /// <summary>
        /// Matches any toast logged during the session, not only the latest one.
        /// </summary>
        static void Toasted(AppSession s, string text) => s.Until(() => HostLog.Of("toast").Contains(text), "the toast " + text);

        /// <summary>
        /// Expected texts come from the app's resources, so the assertions follow whatever culture
        /// those resources resolve to.
        /// </summary>
        static string Text(string key) => AppResources.ResourceManager.GetString(key);

        /// <summary>
        /// The saved login token, or null once logout has removed it.
        /// </summary>
        static string Token => CrossSettings.Current.GetValueOrDefault("token", null);

        /// <summary>Logs in on the visible login page; true when My events opens, false on the WrongLogin error.</summary>
        static bool LogIn(AppSession s, string email, string password)
        {
            // Counting the errors first means only an error raised by this login counts as
            // failure.
            var errors = HostLog.Of("error").Count;
            TypeEntries(email, password);
            AppHost.Tap(AppHost.Elements().First(e => e.Kind == "button").Number);
            // Waits for whichever comes first, My events or a new error.
            s.Until(() => AppHost.VisiblePage is MainPage || HostLog.Of("error").Count > errors, "the login's outcome");
            return AppHost.VisiblePage is MainPage;
        }

        static List<CategoryButton> CategoryButtons() =>
            AppHost.Elements().Select(e => e.Target).OfType<CategoryButton>().ToList();

        /// <summary>
        /// The button's grandparent must be a CategoryView; these casts throw if the layout nests
        /// it differently.
        /// </summary>
        static string NameOf(CategoryButton b) => ((CategoryView)((View)b.Parent).Parent).CategoryName;

        /// <summary>
        /// Any background other than transparent counts as a chosen row.
        /// </summary>
        static bool RowMarked(ViewCell cell) => cell.View.BackgroundColor != Color.Transparent;

        // My events loads the user in the background: a settings tap that comes first waits for it.
        [Fact]
        public async Task SettingsTappedBeforeTheUserHasLoadedWaitsForIt()
        {
            await using var s = await AppSession.StartAsync();
            await s.SignInAsDemoAsync();
            // The service answers nothing while the test holds its store.
            Monitor.Enter(s.Store);
            // The finally releases the store even when a wait fails; otherwise the service could
            // never answer and later steps would hang.
            try
            {
                s.Launch();
                s.WaitForPage<MainPage>();
                // The tap lands while the user is still loading, because the store is held.
                AppHost.Tap("settings.png");
            }
            finally
            {
                Monitor.Exit(s.Store);
            }
            // Settings opens only after the store is released and the user has loaded.
            s.WaitForPage<SettingMainPage>();
            Assert.True(AppHost.Shows("Demo User | " + AppSession.DemoEmail));
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task SettingsShowsTheUserSharesAndOpensAnEmail()
        {
            await using var s = await OpenSettingsAsync();
            Assert.True(AppHost.Shows("Demo User | " + AppSession.DemoEmail));

            AppHost.Tap(Text("ShareQuarolor"));
            s.Until(() => HostLog.Of("share").Count == 1, "the share sheet");
            // The shared text includes the UsingBea resource string.
            Assert.Contains(Text("UsingBea"), HostLog.Of("share")[0]);

            AppHost.Tap(Text("ContactUs"));
            s.Until(() => HostLog.Of("email").Count == 1, "the e-mail");
            Assert.StartsWith("mailto:info@eventapp.example", HostLog.Of("email")[0]);
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task ANewNameIsSavedAndShownInSettings()
        {
            await using var s = await OpenSettingsAsync();
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdateName>(s, Text("Name"));
            TypeEntries("Dana Demo");
            AppHost.Tap(Text("Done"));

            // A saved name sends the app back to My events, not to settings.
            s.WaitForPage<MainPage>();
            Toasted(s, "Your name is now Dana Demo.");
            Assert.Equal("Dana Demo", s.DemoUser.Username);
            // Waiting for My events to reload before reopening settings makes settings show the
            // reloaded name.
            s.Until(() => AppHost.Rows().Count == 2, "a fresh My events");
            AppHost.Tap("settings.png");
            s.WaitForPage<SettingMainPage>();
            Assert.True(AppHost.Shows("Dana Demo | " + AppSession.DemoEmail));
        }

        [Theory]
        [InlineData("   ")]
        [InlineData("Demo User")]
        public async Task AnEmptyOrUnchangedNameIsRefused(string name)
        {
            await using var s = await OpenSettingsAsync();
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdateName>(s, Text("Name"));
            TypeEntries(name);
            AppHost.Tap(Text("Done"));

            Toasted(s, Text("ValidName"));
            Assert.IsType<UpdateName>(AppHost.VisiblePage);
            Assert.Equal("Demo User", s.DemoUser.Username);
        }

        [Fact]
        public async Task ANewEmailIsSavedAndLogsOut()
        {
            // The two device tags are seeded so that the logout can be shown to clear them.
            await using var s = await OpenSettingsAsync(Harbour, Jazz);
            // The User object is kept from before the change, so the same object is checked
            // afterwards.
            var user = s.DemoUser;
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdateEmail>(s, Text("Email"));
            TypeEntries("dana@mibebex.test", "dana@mibebex.test");
            AppHost.Tap(Text("Done"));

            s.WaitForPage<LoginPage>();
            Toasted(s, "Your e-mail is now dana@mibebex.test.");
            Assert.Equal("dana@mibebex.test", user.Email);
            Assert.Null(Token);
            Assert.Empty(OneSignal.Current.Tags);

            // After the change the old e-mail is refused and the new one logs in with the same
            // password.
            Assert.False(LogIn(s, AppSession.DemoEmail, AppSession.DemoPassword));
            Assert.True(LogIn(s, "dana@mibebex.test", AppSession.DemoPassword));
        }

        [Theory]
        [InlineData("dana@mibebex", "dana@mibebex", "ValidEmail")]
        [InlineData("dana@mibebex.test", "dana", "ValidEmail")]
        [InlineData("dana@mibebex.test", "dan@mibebex.test", "EmailDontMatch")]
        public async Task AnInvalidOrMismatchedEmailIsRefused(string email, string again, string message)
        {
            await using var s = await OpenSettingsAsync();
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdateEmail>(s, Text("Email"));
            TypeEntries(email, again);
            AppHost.Tap(Text("Done"));

            Toasted(s, Text(message));
            Assert.IsType<UpdateEmail>(AppHost.VisiblePage);
            Assert.Equal(AppSession.DemoEmail, s.DemoUser.Email);
            Assert.NotNull(Token);
        }

        [Fact]
        public async Task AnEmailTakenByAnotherUserShowsTheServiceRefusal()
        {
            await using var s = await OpenSettingsAsync();
            // The second user is added under the store's lock, before the e-mail change is
            // attempted.
            lock (s.Store)
                s.Store.Users.Add(new User { Username = "Other", Email = "other@mibebex.test", Password = "Other123" });
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdateEmail>(s, Text("Email"));
            TypeEntries("other@mibebex.test", "other@mibebex.test");
            AppHost.Tap(Text("Done"));

            // This refusal comes from the service, so the e-mail and the token stay as they were.
            Toasted(s, "The e-mail other@mibebex.test is already registered.");
            Assert.Equal(AppSession.DemoEmail, s.DemoUser.Email);
            Assert.NotNull(Token);
        }

        [Fact]
        public async Task ANewPasswordIsSavedAndLogsOut()
        {
            await using var s = await OpenSettingsAsync(Harbour, Jazz);
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdatePw>(s, Text("ChangePassword"));
            TypeEntries("Secret123", "Secret123");
            AppHost.Tap(Text("Done"));

            s.WaitForPage<LoginPage>();
            Toasted(s, "Your password has been changed.");
            Assert.Equal("Secret123", s.DemoUser.Password);
            Assert.Null(Token);
            Assert.Empty(OneSignal.Current.Tags);

            // After the change the old password is refused and the new one works.
            Assert.False(LogIn(s, AppSession.DemoEmail, AppSession.DemoPassword));
            Assert.True(LogIn(s, AppSession.DemoEmail, "Secret123"));
        }

        [Fact]
        public async Task APasswordTheServiceRefusesKeepsTheUserLoggedIn()
        {
            await using var s = await OpenSettingsAsync();
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdatePw>(s, Text("ChangePassword"));
            // Six spaces get past the page's checks; the refusal in the toast is the service's
            // text.
            TypeEntries("      ", "      ");
            AppHost.Tap(Text("Done"));

            Toasted(s, "The password is empty.");
            Assert.Equal(AppSession.DemoPassword, s.DemoUser.Password);
            Assert.NotNull(Token);
        }

        [Theory]
        [InlineData("12345", "12345", "ValidPw")]
        [InlineData("123456", "12345", "ValidPw")]
        [InlineData("123456", "1234567", "PwDontMatch")]
        public async Task AnInvalidOrMismatchedPasswordIsRefused(string password, string again, string message)
        {
            await using var s = await OpenSettingsAsync();
            Open<EmailPwPage>(s, Text("AccountInfo"));
            Open<UpdatePw>(s, Text("ChangePassword"));
            TypeEntries(password, again);
            AppHost.Tap(Text("Done"));

            Toasted(s, Text(message));
            Assert.IsType<UpdatePw>(AppHost.VisiblePage);
            Assert.Equal(AppSession.DemoPassword, s.DemoUser.Password);
            Assert.NotNull(Token);
        }

        [Fact]
        public async Task SwitchingAnEventsNotificationsDeletesOrSendsItsTag()
        {
            // Only Harbour is tagged, so the first switch starts on and the second starts off.
            await using var s = await OpenSettingsAsync(Harbour);
            Open<EventNotificationPage>(s, Text("NotificationSettings"));
            s.Until(() => AppHost.Elements().Count(e => e.Kind == "switch") == 2, "the events' switches");
            var switches = AppHost.Elements().Where(e => e.Kind == "switch").Select(e => e.Number).ToList();

            AppHost.Switch(switches[0]);
            AppHost.Switch(switches[1]);
            // Turning the first switch off deletes its tag and turning the second on sends Jazz's
            // tag, which leaves only Jazz.
            s.Until(() => OneSignal.Current.Tags.Keys.SequenceEqual(new[] { Jazz }), "only the second event's tag");
            Assert.Equal(new[] { "off", "on" }, AppHost.Elements().Where(e => e.Kind == "switch").Select(e => e.Text));
        }

        // The device's tags decide each switch; with none at all every event is tagged and on.
        [Theory]
        [InlineData(new string[0], "on,on", Harbour + "," + Jazz)]
        [InlineData(new[] { Harbour }, "on,off", Harbour)]
        public async Task NotificationSwitchesFollowTheDeviceTags(string[] tags, string shown, string tagsAfter)
        {
            await using var s = await OpenSettingsAsync(tags);
            Open<EventNotificationPage>(s, Text("NotificationSettings"));
            s.Until(() => AppHost.Rows().Count == 2, "the user's events");

            Assert.Equal(new[] { "Harbour Tech Summit", "Riverside Jazz Nights" }, AppHost.Rows());
            Assert.Equal(shown, string.Join(",", AppHost.Elements().Where(e => e.Kind == "switch").Select(e => e.Text)));
            // The tag comparison ignores order.
            Assert.Equal(tagsAfter.Split(',').OrderBy(t => t), OneSignal.Current.Tags.Keys.OrderBy(t => t));
        }

        [Fact]
        public async Task InterestsOpenWithTheSavedChoiceAndDoneSavesTheNewOne()
        {
            await using var s = await OpenSettingsAsync();
            Open<CategoryListPage>(s, Text("EditCategory"));
            s.Until(() => CategoryButtons().Count == 4, "the categories");
            // The saved choice opens already marked: only Technology is chosen.
            Assert.Equal(new[] { "Technology" }, CategoryButtons().Where(b => b.IsChosen).Select(NameOf));

            AppHost.Tap(AppHost.Elements().First(e => e.Target is CategoryButton b && NameOf(b) == "Music").Number);
            AppHost.Tap(Text("Done"));

            s.WaitForPage<SettingMainPage>();
            // Sorting the ids makes the check ignore order: the saved ids are Technology's 1 plus
            // Music's 2.
            s.Until(() => s.DemoUser.CategoryIds.OrderBy(i => i).SequenceEqual(new[] { 1, 2 }), "Technology and Music saved");
        }

        [Fact]
        public async Task CitiesOpenWithTheSavedChoiceAndDoneSavesTheNewOne()
        {
            await using var s = await OpenSettingsAsync();
            Open<CityFinderPage>(s, Text("PickCities"));
            var list = AppHost.Elements().First(e => e.Kind == "list");
            // Rows are keyed by city text; ToDictionary throws if two rows share a name.
            var rows = AppHost.Elements().Where(e => e.Kind == "row").ToDictionary(e => e.Text, e => (ViewCell)e.Target);
            Assert.Equal(new[] { "New York" }, rows.Where(r => RowMarked(r.Value)).Select(r => r.Key));

            // Selecting item 2 of the list adds a city to the marked New York; after Done the
            // saved ids are 1 and 3.
            AppHost.Select(list.Number, 2);
            AppHost.Tap(Text("Done"));

            s.WaitForPage<SettingMainPage>();
            s.Until(() => s.DemoUser.CityIds.OrderBy(i => i).SequenceEqual(new[] { 1, 3 }), "New York and London saved");
        }
    }
}
