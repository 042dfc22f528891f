/*
 * End-to-end tests that drive a simulated phone through the app's pages and assert against the
 * rendered Screen text, the visible page type and shared app state. Each test starts the app, logs
 * in with given credentials and then runs text commands such as "tap", "type", "date", "time",
 * "tab" and "back". Some tests point App.ClientContext at a StatusServer so every call returns a
 * chosen HTTP status. The reflection test and the tests that change settings rely on static state,
 * so they restore it or reset it before asserting.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrabeTra.Host;
using BrabeTra.Portable;
using BrabeTra.Portable.Dependencies;
using BrabeTra.Portable.Exceptions;
using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Pages;
using BrabeTra.Resources;
using OxyPlot.Axes;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;
using Xunit;

namespace BrabeTra.Tests
{
    public class JobTests : PhoneTest
    {
        [Fact]
        public void StartShowsLoginThenTheRememberedLoginOpensTheSummary()
        {
            Start();
            Assert.IsType<LoginPage>(Phone.VisiblePage);
            Assert.Contains("Version 1.0.0.0", Screen);
            Assert.Contains(string.Format(Labels.Copyright, DateTime.Now.Year), Screen);

            // Logs in with remember set and then quits, so the next start can only reach the
            // summary through the saved login.
            LogIn(remember: true);
            Phone.Quit();

            // Phone.Start() returns a new phone that must open straight on the summary page,
            // skipping the login.
            Phone = Phone.Start();
            Assert.IsType<StoresSummaryListPage>(Phone.VisiblePage);
            Assert.Contains("- Downtown | $1,240 | 96", Screen);
        }

        [Fact]
        public void StartMovesTheBusinessDateBackBeforeTheRolloverTime()
        {
            // With rollover at 23:59:59, a start at any earlier time of day falls before the
            // rollover, so the business date becomes yesterday. For example, a start at 10:00
            // gives today minus one day.
            Start(rolloverTime: new TimeSpan(23, 59, 59));

            Assert.Equal(DateTime.Today.AddDays(-1), App.BusinessDate);
        }

        [Fact]
        public void LoginReachesTheSummary()
        {
            Start();
            LogIn();

            Assert.IsType<StoresSummaryListPage>(Phone.VisiblePage);
            Assert.Equal("bob", App.LoginResult["userName"]);
            Assert.Equal("localhost", App.ClientContext.Dns);
        }

        [Fact]
        public void BlankCompanyShowsInvalidLoginWithoutACall()
        {
            // The StatusServer counts requests, so the zero asserted below proves that a blank
            // company is rejected before any network call.
            using (var server = new StatusServer())
            {
                Start();
                App.ClientContext = server.Context;
                Run("type txtUserName bob", "tap Login");

                Assert.IsType<ErrorPage>(Phone.VisiblePage);
                // Labels hold "title|content" pairs split on '|'; index 1 is the content shown on
                // the error page.
                Assert.Contains(Labels.InvalidLogin.Split('|')[1], Screen);
                Assert.Contains("[" + Labels.TryAgain + "]", Screen);
                Assert.Equal(0, server.Requests);
            }
        }

        [Fact]
        public void WrongPasswordAndUnknownCompanyShowTheirErrors()
        {
            Start();
            LogIn(password: "wrong");
            Assert.Contains(Labels.InvalidLogin.Split('|')[1], Screen);
            Run("tap " + Labels.TryAgain);

            LogIn(company: "initech");
            Assert.Contains("The company initech is not set up for mobile access.", Screen);
            Assert.Contains("[" + Labels.OK + "]", Screen);
            Run("tap " + Labels.OK);

            // Disposing the server before logging in leaves ClientContext pointing at a closed
            // endpoint, which must surface as the network-issue error.
            using (var closed = new StatusServer())
            {
                App.ClientContext = closed.Context;
            }
            LogIn();
            Assert.Contains(Labels.NetworkIssue.Split('|')[1], Screen);
            Assert.Contains("[" + Labels.TryAgain + "]", Screen);
        }

        [Fact]
        public void SummaryShowsTheStoresOfTheBusinessDateAndRefreshesOnlyTheShownStores()
        {
            Start();
            LogIn();

            Assert.Contains("Store | Net sales | Guests" + Environment.NewLine, Screen);
            Assert.Contains("- Downtown | $1,240 | 96", Screen);
            Assert.Contains("- Airport | $2,105 | 151", Screen);
            Assert.DoesNotContain("Riverside", Screen);
            Assert.Contains("Showing 2 of 3 stores...", Screen);

            // After one data row is kept, opening a store and going back reloads the summary.
            // Airport must then disappear, so the reload reads fresh data instead of reusing the
            // earlier list.
            App.StoreData.TrimRows(1);
            Run("tap Downtown", "back");

            Assert.Contains("- Downtown | $1,240 | 96", Screen);
            Assert.DoesNotContain("Airport", Screen);
        }

        [Fact]
        public void PickedDateReloadsTheListAndAFutureDateIsClampedToToday()
        {
            Start();
            LogIn();

            Run("tap " + Labels.Date, "date " + Yesterday);
            Assert.Equal(DateTime.Today.AddDays(-1), App.BusinessDate);
            Assert.Contains(string.Format(Labels.StoreSummary, DateTime.Today.AddDays(-1).TitleDate()), Screen);
            Assert.Contains("- Downtown | $6,815 | 512", Screen);

            // A date three days ahead is clamped, so the business date stays today and today's
            // figures are shown.
            Run("date " + DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            Assert.Equal(DateTime.Today, App.BusinessDate);
            Assert.Contains("- Downtown | $1,240 | 96", Screen);
        }

        [Fact]
        public void RowOpensTheStoreDetailWithStatusColoursOfAPastDay()
        {
            // The late rollover makes the business date yesterday, so the detail page shows
            // past-day data and its status colours.
            Start(rolloverTime: new TimeSpan(23, 59, 59));
            LogIn();
            Run("tap Downtown");

            var page = Assert.IsType<StoreDetailPage>(Phone.VisiblePage);
            Assert.Contains("== Service", Screen);
            Assert.Contains(string.Format(Labels.NotificationCount, 1), Screen);
            var list = Phone.Logical(page).OfType<ListView>().Single();
            // Group 2 is the third group of the grouped list, and its first cell is the Service
            // row whose "4:12" label carries the critical colours.
            var service = ((ITemplatedItemsList<Cell>)list.TemplatedItems).GetGroup(2)[0];
            var critical = Phone.Logical(((ViewCell)service).View).OfType<Label>().Single(l => l.Text == "4:12");
            Assert.Equal(Color.White, critical.TextColor);
            Assert.Equal(Color.FromHex("E31B23"), critical.BackgroundColor);

            ((ITemplatedItemsList<Cell>)list.TemplatedItems).GetGroup(2).HeaderContent.BindingContext = null;
            service.BindingContext = null;
        }

        [Fact]
        public void BannerOpensTheStoreNotifications()
        {
            Start();
            LogIn();
            Run("tap Downtown", "tap " + string.Format(Labels.NotificationCount, 2));

            var page = Assert.IsType<NotificationPage>(Phone.VisiblePage);
            Assert.Contains("- Cash drawer | Short $20.00", Screen);
            Assert.Contains("- Freezer temp | 12 F", Screen);
            var list = Phone.Logical(page).OfType<ListView>().Single();
            // Takes the single Image in each notification cell, in list order. The order must
            // match warning then severe.
            var icons = list.TemplatedItems.Select(c => Phone.Logical(((ViewCell)c).View).OfType<Image>().Single().Source);
            Assert.Equal(new[] { "warning_sm", "warning_severe_sm" }, icons.Cast<FileImageSource>().Select(s => s.File));
        }

        [Fact]
        public void SectionOpensItsChart()
        {
            Start();
            LogIn();
            Run("tap Downtown");
            // Keeps the first detail page so its navigation stack can be checked after the later
            // back navigations.
            var left = Phone.VisiblePage;
            Run("back", "tap Downtown", "tap Labor");

            var page = Assert.IsType<ChartPage>(Phone.VisiblePage);
            Assert.Contains(Labels.Staffing + Environment.NewLine, Screen);
            Assert.Contains(Labels.ScheduledLabor + " | " + Labels.ActualLabor, Screen);
            var model = Phone.Logical(page).OfType<PlotView>().Single().Model;
            Assert.Equal(2, model.Series.Count);
            var bottom = model.Axes.Single(a => a.Position == AxisPosition.Bottom);
            // The bottom axis range is expected to reach one step of 15 beyond 24 and 88:
            // (24-1)*15 = 345 and (88+1)*15 = 1335.
            Assert.Equal((24 - 1) * 15, bottom.Minimum);
            Assert.Equal((88 + 1) * 15, bottom.Maximum);

            Run("back", "tap Sales");
            Assert.Contains(Labels.SalesChartTitle + Environment.NewLine, Screen);
            Assert.Contains(Labels.ProjectedSales + " | " + Labels.ActualSales, Screen);
            // The detail page that was left first must hold no navigation stack after being
            // popped.
            Assert.Empty(left.Navigation.NavigationStack);
        }

        [Fact]
        public void SettingsSaveTheRolloverTimeOnLeavingAndLogoutClearsTheRememberedLogin()
        {
            Start();
            LogIn(remember: true);
            Run("tap " + Labels.Settings, "time 06:30");
            // The typed rollover time is not saved while the settings page is open; it is saved
            // only when the page is left with "back".
            Assert.Equal(TimeSpan.Zero, Settings.RolloverTime);
            Run("back");
            Assert.Equal(new TimeSpan(6, 30, 0), Settings.RolloverTime);

            // Logout must clear the saved username, the in-memory credentials, the stored password
            // and the client context.
            Run("tap " + Labels.Settings, "tap " + Labels.Logout);

            Assert.IsType<LoginPage>(Phone.VisiblePage);
            Assert.Equal(string.Empty, Settings.LoginUsername);
            Assert.True(Security.Credentials.IsEmpty);
            Assert.Equal(string.Empty, new LocalStorage().RetrievePassword("acme.bob"));
            Assert.Null(Settings.ClientContext);
        }

        [Fact]
        public void IosShellHasSummaryAndSettingsTabsAndReloadsWhenThePickerLosesFocus()
        {
            // Starting with "iOS" puts the pages in a tab container whose tabs are Summary and
            // Settings.
            Start("iOS");
            LogIn(company: "globex", user: "alice", password: "wonder");

            var tabs = Assert.IsType<TabContainerPage>(Phone.App.MainPage);
            Assert.Equal(new[] { Labels.Summary, Labels.Settings }, tabs.Children.Select(p => p.Title));
            Assert.IsType<StoresSummaryListPage>(Phone.VisiblePage);

            Run("tap " + Labels.Date, "date " + Yesterday);
            Assert.Contains("- Harbor | $7,730 | 590", Screen);

            Run("tab " + Labels.Settings);
            Assert.IsType<SettingsPage>(Phone.VisiblePage);
        }

        [Fact]
        public void ExpiredCredentialsShowTheErrorPageThatReturnsToLogin()
        {
            // The server answers every call with 401. The context is swapped while the settings
            // page is open, so leaving it reloads the summary against the failing server.
            using (var server = new StatusServer(401))
            {
                Start();
                LogIn();
                Run("tap " + Labels.Settings);
                App.ClientContext = server.Context;
                Run("back");

                Assert.IsType<ErrorPage>(Phone.VisiblePage);
                var (title, content) = (Labels.CredentialsExpired.Split('|')[0], Labels.CredentialsExpired.Split('|')[1]);
                // The error page shows the title and then the content, each on its own line, at
                // the top of the screen.
                Assert.StartsWith(title + Environment.NewLine + content + Environment.NewLine, Screen);

                Run("tap " + Labels.OK);
                Assert.IsType<LoginPage>(Phone.VisiblePage);
                // Confirming must leave no modal page behind on the way back to login.
                Assert.Empty(Phone.App.MainPage.Navigation.ModalStack);
            }
        }

        /// <summary>
        /// Each status maps to one exception type. A status with no mapping, 599 here, is expected
        /// to raise ArgumentOutOfRangeException.
        /// </summary>
        [Theory]
        [InlineData(501, typeof(ClientNotConfiguredException))]
        [InlineData(426, typeof(IncorrectSelleVioVersionException))]
        [InlineData(401, typeof(InvalidCredentialsException))]
        [InlineData(400, typeof(NetworkInterruptionException))]
        [InlineData(412, typeof(UserNotConfiguredException))]
        [InlineData(500, typeof(ServerInternalErrorException))]
        [InlineData(599, typeof(ArgumentOutOfRangeException))]
        public async Task WebTurnsEachStatusIntoItsExceptionAndClearsTheCredentials(int status, Type expected)
        {
            using (var server = new StatusServer(status, "Title|Content"))
            {
                // Reset prepares the state without starting the UI, so Web is called directly.
                Reset();
                App.ClientContext = server.Context;
                Settings.LoginUsername = "acme.bob";

                var error = await Assert.ThrowsAnyAsync<Exception>(() => new Web(true, "acme.bob", "secret").CallVersionEndpoint());

                Assert.IsType(expected, error);
                // Every status, mapped or not, must clear the saved username and the client
                // context.
                Assert.Equal(string.Empty, Settings.LoginUsername);
                Assert.Null(App.ClientContext);
            }
        }

        [Fact]
        public async Task AboutGivesTheAppLibraryAndServerVersions()
        {
            Start();
            LogIn();

            Assert.Equal(typeof(App).Assembly.GetName().Version.ToString(), About.GetAppVersion());
            Assert.Equal(typeof(About).Assembly.GetName().Version.ToString(), About.GetLibVersion());
            // The server version comes from the dictionary returned by the version call, read
            // under "version".
            Assert.Equal("1.0.0", (await About.GetServerVersion())["version"]);

            // Reaches the private static registry of DependencyService so the IVersionInfo
            // implementation can be set to null. This makes GetAppVersion fall back to its
            // no-version label.
            var registered = (IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            registered[typeof(IVersionInfo)] = null;
            try
            {
                Assert.Equal(Labels.NoVersionInfoAvailable, About.GetAppVersion());
            }
            finally
            {
                // Re-registers the implementation in finally, because the registry is static and
                // later tests still need it.
                DependencyService.Register<IVersionInfo, VersionInfo>();
            }
        }
    }
}
