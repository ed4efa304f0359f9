using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Com.OneSignal;
using MibeBex.Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Settings;
using QuarolorService;
using Rg.Plugins.Popup.Services;
using Xunit;
using Xunit.Sdk;

// Xamarin.Forms state is global and the host has one main thread: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MibeBex.Tests
{
    /// <summary>
    /// One test's world: the service stand-in on a free loopback port with a fresh store, a fresh settings
    /// file, a reset device, and the app started through the host.
    /// </summary>
    public sealed class AppSession : IAsyncDisposable
    {
        public const string DemoEmail = "demo@mibebex.test";
        public const string DemoPassword = "Demo1234";

        // Seeded event keys (seed.json): the demo user's two events, and one they have not joined.
        public const string Harbour = "63f62c32-961f-4fb4-bb6f-f734554660ac";
        public const string Jazz = "f44b0bbd-7fad-442e-b81b-16def69e76a6";
        public const string Food = "3600f3c2-e5e4-41c8-a8ca-223fe2b6397c";
        public static readonly Position DefaultPosition = new Position { Latitude = 40.7128, Longitude = -74.0060 };

        string settingsFile;

        public WebApplication Service { get; private set; }

        /// <summary>The service root, ending in "/".</summary>
        public string Address { get; private set; }

        public Store Store => Service.Services.GetRequiredService<Store>();

        public User DemoUser => Store.FindUser(DemoEmail);

        /// <summary>Starts the service and resets the device; the app is not started yet (see Launch).</summary>
        public static async Task<AppSession> StartAsync()
        {
            var s = new AppSession();
            s.Service = QuarolorServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            await s.Service.StartAsync();
            s.Address = s.Service.Urls.First().TrimEnd('/') + "/";
            s.settingsFile = Path.Combine(Path.GetTempPath(), "mibebex-test-" + Guid.NewGuid().ToString("N") + ".json");
            CrossSettings.FilePath = s.settingsFile;
            HostPlatform.Install();
            HostLog.Print = false;
            AppHost.Main.Run(() =>
            {
                while (UserDialogs.Instance.IsConfirming)
                    UserDialogs.Instance.Answer(false);
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    try
                    {
                        PopupNavigation.Instance.PopAsync(false);
                    }
                    catch (Exception)
                    {
                        // A leftover popup of the previous test's app.
                    }
                OneSignal.Current.Tags.Clear();
                CrossPermissions.Current.Denied.Clear();
                CrossPermissions.Current.Failure = null;
            });
            HostLog.Clear();
            return s;
        }

        /// <summary>A bearer token from the service's token endpoint.</summary>
        public async Task<string> GetTokenAsync(string email = DemoEmail, string password = DemoPassword)
        {
            using (var http = new HttpClient())
            {
                var reply = await http.PostAsync(Address + "api/account/token", new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["grant_type"] = "password",
                    ["username"] = email,
                    ["password"] = password
                }));
                reply.EnsureSuccessStatusCode();
                return (string)JObject.Parse(await reply.Content.ReadAsStringAsync())["access_token"];
            }
        }

        /// <summary>Stores the demo user's token, as a login before would have.</summary>
        public async Task SignInAsDemoAsync() => CrossSettings.Current.AddOrUpdateValue("token", await GetTokenAsync());

        /// <summary>Starts the app as the phone would and waits until it shows a page.</summary>
        public void Launch(Position position = null)
        {
            AppHost.Start(Address, position ?? DefaultPosition);
            Until(() => AppHost.VisiblePage != null, "a first page");
        }

        /// <summary>Waits until the condition holds on the main thread; fails with the screen and the log otherwise.</summary>
        public void Until(Func<bool> condition, string what, int seconds = 10)
        {
            if (!AppHost.WaitFor(condition, TimeSpan.FromSeconds(seconds)))
                throw new XunitException("Timed out waiting for " + what + ".\n" + AppHost.Show() + "log:\n" + string.Join("\n", HostLog.Entries));
        }

        /// <summary>Waits until the visible page is a T and returns it.</summary>
        public T WaitForPage<T>(int seconds = 10) where T : Xamarin.Forms.Page
        {
            Until(() => AppHost.VisiblePage is T, "page " + typeof(T).Name, seconds);
            return (T)AppHost.VisiblePage;
        }

        public async ValueTask DisposeAsync()
        {
            await Service.StopAsync();
            await Service.DisposeAsync();
            File.Delete(settingsFile);
        }
    }
}
