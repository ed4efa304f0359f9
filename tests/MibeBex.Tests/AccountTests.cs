/*
 * Drives the app through the host as a user would: each test starts its own AppSession, launches
 * the app, types into entries by position, taps by visible text and waits for the page shown or
 * for entries in the host log of toasts, errors and other messages. Results are checked on screen
 * and also behind it. That means the token the app keeps in its settings under "token", the users
 * and tokens in the service's Store, and the push tags on OneSignal.Current. Each test owns its
 * session and disposes it with await using, which stops the service and deletes the settings file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.OneSignal;
using MibeBex.Host;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using MibeBex.Pages.SettingsPages;
using Plugin.Settings;
using Xunit;

namespace MibeBex.Tests
{
    /// <summary>Log in, register with interests and cities, forgot password, log out.</summary>
    public class AccountTests
    {
        /// <summary>
        /// Looks up the app's localized text for a resource key, so the asserted messages follow
        /// the resources rather than fixed English.
        /// </summary>
        static string Text(string key) => AppResources.ResourceManager.GetString(key);

        /// <summary>
        /// The token the app keeps in its settings after a log in or register; null when none was
        /// stored, which the failing cases assert.
        /// </summary>
        static string StoredToken => CrossSettings.Current.GetValueOrDefault("token", null);

        /// <summary>Types into the k-th entry of the visible page.</summary>
        static void Type(int k, string text) => AppHost.Type(AppHost.Elements().Where(e => e.Kind == "entry").ElementAt(k).Number, text);

        /// <summary>
        /// Fills entries in screen order: on the login page that is e-mail then password, on the
        /// register page name, e-mail, password and repeat; passing fewer texts leaves the later
        /// entries as they are.
        /// </summary>
        static void TypeAll(params string[] texts)
        {
            for (int k = 0; k < texts.Length; k++)
                Type(k, texts[k]);
        }

        /// <summary>
        /// Matches a row's whole text exactly; First throws when no row has it, so the test fails
        /// at once instead of timing out.
        /// </summary>
        static ScreenElement Row(string text) => AppHost.Elements().First(e => e.Kind == "row" && e.Text == text);

        /// <summary>
        /// A category button or city row counts as marked when its state names either selection
        /// image.
        /// </summary>
        static bool Marked(ScreenElement e) => e.State.Contains("selectedCategory.png") || e.State.Contains("categoryChosen.png");

        /// <summary>
        /// Waits up to the session's default ten seconds until the log of that kind holds the text;
        /// the kind and text go into the timeout message.
        /// </summary>
        static void ShowsOnce(AppSession s, string kind, string text) => s.Until(() => HostLog.Of(kind).Contains(text), kind + " \"" + text + "\"");

        /// <summary>Opens the register page from the login page and registers Ann.</summary>
        static void RegisterAnn(AppSession s)
        {
            s.Launch();
            s.WaitForPage<LoginPage>();
            AppHost.Tap("No account yet? Register");
            s.WaitForPage<RegisterPage>();
            TypeAll("Ann", "ann@example.com", "Secret12", "Secret12");
            // Taps Register without waiting, so each caller waits for the outcome it expects.
            AppHost.Tap("Register");
        }

        [Fact]
        public async Task LogInStoresTheTokenTagsTheEventsAndShowsMyEvents()
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            s.WaitForPage<LoginPage>();
            // A well-formed e-mail with a wrong password passes the form's checks, so this error
            // comes from the service and no token is stored.
            TypeAll(AppSession.DemoEmail, "Wrong1234");
            AppHost.Tap("Log in");
            ShowsOnce(s, "error", Text("WrongLogin"));
            Assert.IsType<LoginPage>(AppHost.VisiblePage);
            Assert.Null(StoredToken);

            // Only the password entry, index 1, is retyped; the e-mail typed before stays.
            Type(1, AppSession.DemoPassword);
            AppHost.Tap("Log in");
            s.WaitForPage<MainPage>();
            var names = s.DemoUser.EventKeys.Select(k => s.Store.FindEvent(k).Name).ToList();
            // Each row starts with an event name; the count check also makes sure no other event
            // is listed.
            s.Until(() => AppHost.Rows().Count == names.Count && names.All(n => AppHost.Rows().Any(r => r.StartsWith(n))), "the demo user's events");
            ShowsOnce(s, "toast", Text("SuccessLogin"));
            // The stored token is the one the service issued for the demo user.
            Assert.Same(s.DemoUser, s.Store.Tokens[StoredToken]);
            // After log in, there is one push tag per joined event, and each tag's key and value
            // are both the event key.
            Assert.Equal(s.DemoUser.EventKeys.OrderBy(k => k), OneSignal.Current.Tags.Keys.OrderBy(k => k));
            Assert.All(OneSignal.Current.Tags, t => Assert.Equal(t.Key, t.Value));
            Assert.Empty(HostLog.Of("exception"));
        }

        // The e-mail and password rules as the login form applies them; an accepted pair reaches the service.
        [Theory]
        [InlineData("demo@mibebex.test", "Secret", "WrongLogin")]
        [InlineData("demo@mibebex", "Demo1234", "ValidEmail")]
        [InlineData("demo@mibebex.test", "12345", "ValidPw")]
        public async Task LogInChecksTheEmailThenThePassword(string email, string password, string expected)
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            s.WaitForPage<LoginPage>();
            // "demo@mibebex" fails the form's e-mail check and the five-character "12345" its
            // password check, while "Secret" passes the form and is refused by the service.
            TypeAll(email, password);
            AppHost.Tap("Log in");
            // Waits for either kind of message, so a message of the wrong kind fails the assertion
            // below rather than the wait.
            s.Until(() => HostLog.Of("toast").Count + HostLog.Of("error").Count > 0, "a message");
            // The expected text must be the only entry of its kind: WrongLogin arrives as an
            // error, the form's own checks as toasts.
            Assert.Equal(new[] { Text(expected) }, HostLog.Of(expected == "WrongLogin" ? "error" : "toast"));
            Assert.IsType<LoginPage>(AppHost.VisiblePage);
            Assert.Null(StoredToken);
        }

        [Fact]
        public async Task RegisterLogsTheNewUserInAndOpensTheInterests()
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            s.WaitForPage<LoginPage>();
            // Going to register, back, and to register again checks both links before the form is
            // used.
            AppHost.Tap("No account yet? Register");
            s.WaitForPage<RegisterPage>();
            AppHost.Tap("Back to login");
            s.WaitForPage<LoginPage>();
            AppHost.Tap("No account yet? Register");
            s.WaitForPage<RegisterPage>();

            // The demo e-mail is already taken, so the service answers with its duplicate error
            // and the page stays.
            TypeAll("Ann", AppSession.DemoEmail, "Secret12", "Secret12");
            AppHost.Tap("Register");
            ShowsOnce(s, "error", "The e-mail " + AppSession.DemoEmail + " is already registered.");
            Assert.IsType<RegisterPage>(AppHost.VisiblePage);

            // Only the e-mail entry is replaced; the name and both passwords are kept.
            Type(1, "ann@example.com");
            AppHost.Tap("Register");
            s.WaitForPage<CategoryListPage>();
            ShowsOnce(s, "toast", Text("SuccessRegister"));
            var ann = s.Store.FindUser("ann@example.com");
            // The service saved the typed name and password as given.
            Assert.Equal(("Ann", "Secret12"), (ann.Username, ann.Password));
            Assert.Same(ann, s.Store.Tokens[StoredToken]);
            s.Until(() => s.Store.Categories.All(c => AppHost.Shows(c.Name)), "the service's categories");
            // There is one button per category, and no more buttons than the service sent.
            Assert.Equal(s.Store.Categories.Count, AppHost.Elements().Count(e => e.Text == "CategoryButton"));
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task RegisterWhoseLoginFailsEndsTheLoadingWithTheLoginError()
        {
            await using var s = await AppSession.StartAsync();
            RegisterAnn(s);
            // The main thread waits for the account and changes its password before the app logs in.
            AppHost.Run(() =>
            {
                s.Until(() => s.Store.FindUser("ann@example.com") != null, "the new account");
                // The password is changed under a lock on the store, as the other edits made while
                // the app runs are.
                lock (s.Store)
                    s.Store.FindUser("ann@example.com").Password = "Changed12";
            });
            ShowsOnce(s, "error", Text("WrongLogin"));
            // There is exactly one loading show and one hide: the failed log in still ends the
            // loading.
            Assert.Equal(new[] { "loading", "hideloading" }, HostLog.Entries.Where(e => e.Kind.EndsWith("loading")).Select(e => e.Kind));
            Assert.IsType<RegisterPage>(AppHost.VisiblePage);
            Assert.Null(StoredToken);
        }

        [Theory]
        [InlineData("   ", "ann@example.com", "Secret12", "Secret12", "ValidName")]
        [InlineData("Ann", "ann@example", "Secret12", "Secret12", "ValidEmail")]
        [InlineData("Ann", "ann@example.com", "12345", "12345", "ValidPw")]
        [InlineData("Ann", "ann@example.com", "Secret12", "Secret13", "PwDontMatch")]
        [InlineData("Ann", "ann@example.com", "Secret12", "", "PwDontMatch")]
        public async Task RegisterRefusesAnIncompleteForm(string name, string email, string password, string again, string expected)
        {
            await using var s = await AppSession.StartAsync();
            // The user count before the form, to show afterwards that no user was added.
            var users = s.Store.Users.Count;
            s.Launch();
            s.WaitForPage<LoginPage>();
            AppHost.Tap("No account yet? Register");
            s.WaitForPage<RegisterPage>();
            // A whitespace-only name, the e-mail "ann@example", a five-character password, and a
            // repeat that differs or is empty each stop the form.
            TypeAll(name, email, password, again);
            AppHost.Tap("Register");
            s.Until(() => HostLog.Of("toast").Count > 0, "a toast");
            Assert.Equal(new[] { Text(expected) }, HostLog.Of("toast"));
            // No loading was shown, so the form stopped before calling the service, and the store
            // has as many users as before.
            Assert.Empty(HostLog.Of("loading"));
            Assert.Equal(users, s.Store.Users.Count);
            Assert.IsType<RegisterPage>(AppHost.VisiblePage);
        }

        [Fact]
        public async Task InterestsAreSavedAsTheCategoryFilter()
        {
            await using var s = await AppSession.StartAsync();
            RegisterAnn(s);
            s.WaitForPage<CategoryListPage>();
            AppHost.Tap("Done");
            // Done with nothing chosen shows the leastCategory toast and keeps the page.
            ShowsOnce(s, "toast", Text("leastCategory"));
            Assert.IsType<CategoryListPage>(AppHost.VisiblePage);

            var buttons = AppHost.Elements().Where(e => e.Text == "CategoryButton").ToList();
            // Buttons 0 and 2 are chosen; the marks then show exactly those two of the four.
            AppHost.Tap(buttons[0].Number);
            AppHost.Tap(buttons[2].Number);
            Assert.Equal(new[] { true, false, true, false }, AppHost.Elements().Where(e => e.Text == "CategoryButton").Select(Marked));
            AppHost.Tap("Done");
            s.WaitForPage<CityFinderPage>();
            // The saved category filter holds the first and third categories' ids in that order;
            // the next page lists the cities in the service's order.
            Assert.Equal(new[] { s.Store.Categories[0].Id, s.Store.Categories[2].Id }, s.Store.FindUser("ann@example.com").CategoryIds);
            Assert.Equal(s.Store.Cities.Select(c => c.Name), AppHost.Rows());
        }

        [Fact]
        public async Task CitiesAreSavedAsTheCityFilterAndMyEventsOpens()
        {
            await using var s = await AppSession.StartAsync();
            RegisterAnn(s);
            s.WaitForPage<CategoryListPage>();
            AppHost.Tap(AppHost.Elements().First(e => e.Text == "CategoryButton").Number);
            AppHost.Tap("Done");
            s.WaitForPage<CityFinderPage>();
            var all = s.Store.Cities.Select(c => c.Name).ToList();

            // Done before any city is chosen is refused with the leastCity toast.
            AppHost.Tap("Done");
            ShowsOnce(s, "toast", Text("leastCity"));
            var search = AppHost.Elements().First(e => e.Kind == "searchbar").Number;
            // The search ignores case and matches any part of a name: "YORK" keeps "New York" and
            // "York", and clearing it brings back every city in the service's order.
            AppHost.Type(search, "YORK");
            Assert.Equal(new[] { "New York", "York" }, AppHost.Rows());
            AppHost.Type(search, "");
            Assert.Equal(all, AppHost.Rows());

            // "York" leaves "New York", whose name holds it, as it is; "London" marked twice is unmarked again.
            AppHost.Tap(Row("York").Number);
            AppHost.Tap(Row("London").Number);
            AppHost.Tap(Row("London").Number);
            // The marks are checked against all four cities in the service's order: only the
            // second, York, ends marked.
            s.Until(() => all.Select(n => Marked(Row(n))).SequenceEqual(new[] { false, true, false, false }), "York marked");
            AppHost.Tap("Done");
            s.WaitForPage<MainPage>();
            // The saved city filter holds the single id 2; London's two taps leave nothing saved
            // for it.
            Assert.Equal(new[] { 2 }, s.Store.FindUser("ann@example.com").CityIds.OrderBy(i => i));
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task ForgotPasswordShowsTheServiceAnswer()
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            // The first LoginPage is kept to show later that the reset leads to a new one.
            var login = s.WaitForPage<LoginPage>();
            AppHost.Tap("Forgot your password?");
            s.WaitForPage<ForgotPwPage>();
            // An e-mail with nothing after the @ is stopped by the form's check.
            Type(0, "demo@");
            AppHost.Tap("Reset password");
            ShowsOnce(s, "toast", Text("ValidEmail"));

            Type(0, "nobody@example.com");
            AppHost.Tap("Reset password");
            // An unknown e-mail gets the service's error and the page stays.
            ShowsOnce(s, "error", "No account uses the e-mail nobody@example.com.");
            Assert.IsType<ForgotPwPage>(AppHost.VisiblePage);

            Type(0, AppSession.DemoEmail);
            AppHost.Tap("Reset password");
            ShowsOnce(s, "success", "A new password has been sent to " + AppSession.DemoEmail + ".");
            // A known e-mail leads to a new LoginPage rather than back to the old one, with no
            // modal page left.
            Assert.NotSame(login, s.WaitForPage<LoginPage>());
            Assert.Empty(AppHost.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack));
        }

        // Without the service each form shows an error with the cause and stays.
        [Theory]
        [InlineData("login")]
        [InlineData("register")]
        [InlineData("forgot")]
        public async Task WithoutTheServiceTheFormShowsAnErrorAndStays(string form)
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            s.WaitForPage<LoginPage>();
            if (form == "register")
            {
                AppHost.Tap("No account yet? Register");
                s.WaitForPage<RegisterPage>();
                TypeAll("Ann", "ann@example.com", "Secret12", "Secret12");
            }
            else if (form == "forgot")
            {
                AppHost.Tap("Forgot your password?");
                s.WaitForPage<ForgotPwPage>();
                Type(0, AppSession.DemoEmail);
            }
            else
                TypeAll(AppSession.DemoEmail, AppSession.DemoPassword);
            // The page is taken before the service stops, to check afterwards that the form
            // neither leaves nor changes pages.
            var page = AppHost.VisiblePage;
            // The service stops only after the form is filled, so the failure happens on the tap.
            await s.Service.StopAsync();

            AppHost.Tap(form == "login" ? "Log in" : form == "register" ? "Register" : "Reset password");
            // Allows up to 20 seconds, not the default 10, for the failed request to end.
            s.Until(() => HostLog.Of("error").Count > 0, "an error", 20);
            // There is exactly one error: the log in shows its WrongLogin text, the other forms a
            // text beginning "Error : ".
            Assert.StartsWith(form == "login" ? Text("WrongLogin") : "Error : ", HostLog.Of("error").Single());
            Assert.Same(page, AppHost.VisiblePage);
            Assert.Null(StoredToken);
        }

        [Fact]
        public async Task LogOutRemovesTheTokenAndTheTagsAndTheAppStartsOnLogin()
        {
            await using var s = await AppSession.StartAsync();
            // The demo token is stored before launch so the app starts on My events; the tags are
            // sent by the test so log out has some to remove.
            await s.SignInAsDemoAsync();
            foreach (var key in s.DemoUser.EventKeys)
                OneSignal.Current.SendTag(key, key);
            s.Launch();
            s.WaitForPage<MainPage>();
            s.Until(() => AppHost.Rows().Count > 0, "my events");
            AppHost.Tap("settings.png");
            s.WaitForPage<SettingMainPage>();
            s.Until(() => AppHost.Shows(s.DemoUser.Email), "the user's e-mail");
            AppHost.Tap("Log out");
            s.WaitForPage<LoginPage>();
            // Log out clears every push tag and the stored token.
            s.Until(() => OneSignal.Current.Tags.Count == 0, "no push tags");
            Assert.Null(StoredToken);

            // A second launch, with no token kept, starts on the login page.
            s.Launch();
            s.WaitForPage<LoginPage>();
            Assert.Empty(HostLog.Of("exception"));
        }
    }
}
