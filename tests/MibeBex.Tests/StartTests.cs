/*
 * Two xUnit tests each start a fresh AppSession, launch the app and wait for its first page.
 * Without a token it should open on LoginPage; after demo sign-in it should open on MainPage
 * listing the demo user's events. Both tests then check that no exception was logged.
 */
using System.Linq;
using System.Threading.Tasks;
using MibeBex.Host;
using MibeBex.Pages;
using MibeBex.Pages.LoginRegisterPages;
using Xunit;

namespace MibeBex.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task WithoutTokenTheAppOpensOnLogin()
        {
            await using var s = await AppSession.StartAsync();
            s.Launch();
            s.WaitForPage<LoginPage>();
            Assert.Contains(AppHost.Elements(), e => e.Kind == "entry");
            Assert.Empty(HostLog.Of("exception"));
        }

        [Fact]
        public async Task WithTheDemoTokenTheAppOpensOnMyEvents()
        {
            await using var s = await AppSession.StartAsync();
            // Sign-in runs before Launch, so the token already exists when the app starts.
            await s.SignInAsDemoAsync();
            var names = s.DemoUser.EventKeys.Select(k => s.Store.FindEvent(k).Name).ToList();
            Assert.NotEmpty(names);

            s.Launch();
            s.WaitForPage<MainPage>();
            // Rows are matched by prefix, so a row passes as long as it begins with an event name.
            // Equal counts stop extra rows from passing.
            s.Until(() => AppHost.Rows().Count == names.Count && names.All(n => AppHost.Rows().Any(r => r.StartsWith(n))), "the demo user's events");
            Assert.Empty(HostLog.Of("exception"));
        }
    }
}
