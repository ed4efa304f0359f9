// Stands in for the phone platform project: starts the app, shows its pages and carries out what a user does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Maps = Xamarin.Forms.Maps;

namespace MibeBex.Host
{
    /// <summary>
    /// The app on the headless phone. After each batch of main-thread work it finds the page the user sees,
    /// sends Appearing/Disappearing as a platform does, lays the page out at 360x640 and logs "page" when
    /// it changes. The user actions take the numbers of <see cref="Elements"/> (what "show" prints).
    /// </summary>
    public static class AppHost
    {
        public static readonly Rectangle PhoneScreen = new Rectangle(0, 0, 360, 640);

        static Page shown;
        static List<Page> appeared = new List<Page>();

        public static MainThread Main => HostPlatform.Main;

        /// <summary>Installs the platform (once), points the app at the service and creates a new App on the main thread.</summary>
        public static void Start(string serviceAddress, Plugin.Geolocator.Abstractions.Position position)
        {
            HostPlatform.Install();
            App.ServiceAddress = serviceAddress;
            CrossGeolocator.Current.Position = position;
            Main.Run(() =>
            {
                shown = null;
                appeared = new List<Page>();
                var app = new App();
                // A phone drops the modal pages when the main page is replaced.
                app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        while (app.MainPage.Navigation.ModalStack.Count > 0)
                            app.MainPage.Navigation.PopModalAsync(false);
                };
                app.SendStart();
            });
        }

        /// <summary>Runs on the main thread, after bringing the screen up to date (as after a batch of work).</summary>
        public static T Run<T>(Func<T> func) => Main.Run(() =>
        {
            OnIdle();
            return func();
        });

        public static void Run(Action action) => Run<object>(() =>
        {
            action();
            return null;
        });

        /// <summary>Checks the condition on the main thread until it holds (true) or the time is up (false).</summary>
        public static bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (Run(condition))
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(20);
            }
        }

        /// <summary>MainPage, or the top modal page, down through navigation and tab containers, then the top popup.</summary>
        public static List<Page> PageChain() => Run(Chain);

        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var page = Application.Current?.MainPage;
            var modals = page?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0)
                page = modals[modals.Count - 1];
            for (; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                chain.Add(popups[popups.Count - 1]);
            return chain;
        }

        /// <summary>The page the user sees.</summary>
        public static Page VisiblePage => Run(() => Chain().LastOrDefault());

        public static List<ScreenElement> Elements() => Run(() => Screen.Elements(Chain()));

        /// <summary>What "show" prints: the page's name and its numbered elements.</summary>
        public static string Show() => Run(() => Screen.Describe(Chain(), Elements()) + (UserDialogs.Instance.IsConfirming ? "confirm pending: y or n\n" : ""));

        /// <summary>The number of the first element whose text is the given one (else contains it), or -1.</summary>
        public static int Find(string text)
        {
            var all = Elements();
            var e = all.FirstOrDefault(x => x.Text.Trim('"') == text) ?? all.FirstOrDefault(x => x.Text.Contains(text));
            return e?.Number ?? -1;
        }

        /// <summary>Whether the visible page shows the text (in an element or its title).</summary>
        public static bool Shows(string text) => Run(() => Screen.PageName(Chain()).Contains(text) || Elements().Any(e => e.Text.Contains(text)));

        /// <summary>The row texts of the n-th list of the page (0 = the first list).</summary>
        public static List<string> Rows(int list = 0) => Run(() =>
            Screen.Cells((ListView)Elements().Where(e => e.Kind == "list").ElementAt(list).Target).Select(c => string.Join(" | ", Screen.Texts(c))).ToList());

        static void Act(int number, Action<ScreenElement> action)
        {
            Run(() =>
            {
                var e = Elements().FirstOrDefault(x => x.Number == number) ?? throw new ArgumentException("There is no element " + number + ".");
                if (e.Target is VisualElement v && !v.IsEnabled)
                    throw new InvalidOperationException("Element " + number + " is disabled.");
                action(e);
            });
        }

        static T As<T>(ScreenElement e) where T : class => e.Target as T ?? throw new ArgumentException("Element " + e.Number + " is a " + e.Kind + ".");

        /// <summary>Sets the text of an Entry or SearchBar.</summary>
        public static void Type(int number, string text) => Act(number, e => As<InputView>(e).Text = text);

        /// <summary>A button's click, a tap gesture (of the view or the nearest parent that has one), a toolbar item, a tab, a row, a table cell, a switch or a pin.</summary>
        public static void Tap(int number) => Act(number, e =>
        {
            switch (e.Target)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Page tab:
                    ((TabbedPage)tab.Parent).CurrentPage = tab;
                    break;
                case Switch sw:
                    sw.IsToggled = !sw.IsToggled;
                    break;
                case Maps.Pin pin:
                    pin.SendClicked();
                    break;
                case Cell cell when e.Owner is ListView list:
                    list.NotifyRowTapped(e.Row, cell);
                    break;
                case Cell cell when e.Owner is TableView table:
                    ((ITableViewController)table).Model.RowSelected(e.Section, e.Row);
                    break;
                case Element element:
                    var view = element as View;
                    while (view != null && !Screen.HasTap(view))
                        view = view.Parent as View;
                    if (view == null)
                        throw new InvalidOperationException("Element " + e.Number + " (" + e.Kind + ") has nothing to tap.");
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    break;
            }
        });

        public static void Tap(string text) => Tap(Find(text));

        /// <summary>Taps a list's row: sets the list's SelectedItem (the row's item), as a renderer does.</summary>
        public static void Select(int list, int row) => Act(list, e => Tap(Elements().First(x => x.Owner == e.Target && x.Row == row).Number));

        /// <summary>Taps a row by its own number.</summary>
        public static void Select(int rowNumber) => Tap(rowNumber);

        /// <summary>Pull to refresh: BeginRefresh sets IsRefreshing and runs the RefreshCommand.</summary>
        public static void Refresh(int list) => Act(list, e => As<ListView>(e).BeginRefresh());

        public static void Tab(int number) => Act(number, e => ((TabbedPage)As<Page>(e).Parent).CurrentPage = (Page)e.Target);

        public static void Switch(int number) => Act(number, e => As<Switch>(e).IsToggled = !As<Switch>(e).IsToggled);

        /// <summary>A row's context action (long press, then the k-th action).</summary>
        public static void Menu(int rowNumber, int action) => Act(rowNumber, e => ((IMenuItemController)As<Cell>(e).ContextActions[action]).Activate());

        /// <summary>The back button: pops the top popup, else the top modal page, else the visible navigation page.</summary>
        public static void Back() => Run(() =>
        {
            var page = Application.Current.MainPage;
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else if (page.Navigation.ModalStack.Count > 0)
                page.Navigation.PopModalAsync();
            else
            {
                var nav = PageChain().OfType<NavigationPage>().LastOrDefault(n => n.StackDepth > 1) ?? throw new InvalidOperationException("Nothing to go back to.");
                nav.PopAsync();
            }
        });

        /// <summary>Answers the pending confirm.</summary>
        public static void Answer(bool yes) => Run(() =>
        {
            if (!UserDialogs.Instance.IsConfirming)
                throw new InvalidOperationException("No confirm is pending.");
            UserDialogs.Instance.Answer(yes);
        });

        /// <summary>What the map renderer does when it shows the map: MoveToRegion to its current region.</summary>
        public static void Map() => Run(() =>
        {
            var map = (Maps.Map)(Elements().FirstOrDefault(e => e.Kind == "map")?.Target ?? throw new InvalidOperationException("No map is shown."));
            map.MoveToRegion(map.VisibleRegion ?? map.LastMoveToRegion);
        });

        public static void Pin(int number) => Act(number, e => As<Maps.Pin>(e).SendClicked());

        /// <summary>Opens an app page that no page opens (by its type name, parameterless ctor), pushed as the app's ForthNavigation does.</summary>
        public static void Open(string typeName) => Run(() =>
        {
            var type = typeof(App).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Page).IsAssignableFrom(t)) ?? throw new ArgumentException("There is no page " + typeName + ".");
            Application.Current.MainPage.Navigation.PushAsync((Page)Activator.CreateInstance(type));
        });

        // Runs on the main thread after each batch of work.
        internal static void OnIdle()
        {
            if (Application.Current == null)
                return;
            var chain = Chain();
            if (chain.Count == 0)
                return;
            var gone = appeared.Where(p => !chain.Contains(p)).Reverse().ToList();
            var come = chain.Where(p => !appeared.Contains(p)).ToList();
            appeared = chain;
            var page = chain[chain.Count - 1];
            if (page != shown)
            {
                shown = page;
                HostLog.Add("page", Screen.PageName(chain));
            }
            foreach (var p in gone)
                p.SendDisappearing();
            foreach (var p in come)
                p.SendAppearing();
            page.Layout(PhoneScreen);
        }
    }
}
