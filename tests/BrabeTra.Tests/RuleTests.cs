/*
 * Tests app rules: merging store lists fetched from a StatusServer, parsing the rollover-time
 * setting, mapping status indicators to colours and icons, and choosing which summary columns fit
 * the page width.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeTra.Portable;
using BrabeTra.Portable.DataAccess;
using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Pages.Templates;
using BrabeTra.Portable.Styles;
using Newtonsoft.Json;
using Plugin.Settings;
using TaltaLor.Dto.Models.Mobile;
using Xamarin.Forms;
using Xunit;
using static TaltaLor.Dto.Models.Mobile.ValueData;

namespace BrabeTra.Tests
{
    public class RuleTests : PhoneTest
    {
        [Fact]
        public async Task StoreMergeReplacesByIdAppendsNewStoresAndKeepsItsDataOnAnEmptyReply()
        {
            // The server's body starts as "{}" and is swapped before each fetch, so each
            // GetStoreData call gets its own reply.
            using (var server = new StatusServer(200, "{}"))
            {
                Reset();
                App.ClientContext = server.Context;
                await Security.Login("test.user", "password");
                var store = new Store();

                server.Body = Stores((1, "A"), (2, "B"));
                await store.GetStoreData(CancellationToken.None);
                server.Body = Stores((2, "B2"), (3, "C"));
                // With false, the second fetch keeps id 1, renames id 2 to B2 and appends id 3,
                // which gives A, B2, C in that order.
                await store.GetStoreData(CancellationToken.None, false);
                Assert.Equal(new[] { "A", "B2", "C" }, store.GetSummaryData().Select(s => s.StoreName));

                // An empty array leaves the merged list as it was instead of clearing it.
                server.Body = "[]";
                await store.GetStoreData(CancellationToken.None, false);
                Assert.Equal(new[] { "A", "B2", "C" }, store.GetSummaryData().Select(s => s.StoreName));
            }
        }

        /// <summary>
        /// Builds the JSON reply with one StoreBinding for each (id, name) pair. Number is "n"
        /// followed by the id, and BusinessDate is the app's current value.
        /// </summary>
        static string Stores(params (int Id, string Name)[] stores) => JsonConvert.SerializeObject(stores.Select(s => new StoreBinding
        {
            StoreInfo = new StoreData { Id = s.Id, Number = "n" + s.Id, Name = s.Name, BusinessDate = App.BusinessDate }
        }));

        [Fact]
        public void RolloverTimeIsParsedFromTheSettingsAndDefaultsToTen()
        {
            Reset();
            // The setting is stored as a string. "06:30:00" reads as 6 h 30 min, and an empty
            // string falls back to 10 hours.
            CrossSettings.Current.AddOrUpdateValue("settings_rollover_time", "06:30:00");
            Assert.Equal(new TimeSpan(6, 30, 0), Settings.RolloverTime);

            CrossSettings.Current.AddOrUpdateValue("settings_rollover_time", string.Empty);
            Assert.Equal(new TimeSpan(10, 0, 0), Settings.RolloverTime);
        }

        [Fact]
        public void StatusesGiveTheirColoursAndIcons()
        {
            var amber = Color.FromHex("FDBE57");
            var red = Color.FromHex("E31B23");
            // Each row gives an indicator with its expected background, text colour, icon name and
            // colour, and whether GetSeverityColors calls it severe.
            var statuses = new[]
            {
                (Status: StatusIndicator.Info, Fill: Color.Transparent, Text: Color.Black, Icon: "warning_info_sm", Colour: Color.FromHex("#93bf46"), Severity: false),
                (Status: StatusIndicator.Warning, Fill: amber, Text: Color.Black, Icon: "warning_sm", Colour: amber, Severity: true),
                (Status: StatusIndicator.Critical, Fill: red, Text: Color.White, Icon: "warning_severe_sm", Colour: red, Severity: true)
            };

            foreach (var status in statuses)
            {
                Assert.Equal(status.Fill, new StatusToBackgroundColorConverter().Convert(status.Status));
                Assert.Equal(status.Text, new StatusToTextColorConverter().Convert(status.Status, null, null, null));
                Assert.Equal(status.Icon, new StatusToImageConverter().Convert(status.Status, null, null, null));
                Assert.Equal(status.Colour, new StatusToColorConverter().Convert(status.Status, null, null, null));
                Assert.Equal(status.Severity, AppStyles.GetSeverityColors(status.Status, out var text, out var fill));
                // text and fill are compared only when GetSeverityColors returns true, so for Info
                // their values are not checked.
                if (status.Severity)
                {
                    Assert.Equal((status.Text, status.Fill), (text, fill));
                }
            }
        }

        [Fact]
        public void SummaryShowsTheValueColumnsThatFitTheWidth()
        {
            Start();
            // Logs in with the default account, so the visible page is the summary.
            LogIn();
            var page = Phone.VisiblePage;

            // Layout runs through Phone.Do. A width of 308 fits three columns and 307 drops
            // Guests, so 308 is the exact threshold.
            Phone.Do(() => page.Layout(new Rectangle(0, 0, 308, 640)));
            Assert.Contains("Store | Net sales | Guests" + Environment.NewLine, Screen);
            Assert.Contains("- Downtown | $1,240 | 96" + Environment.NewLine, Screen);

            Phone.Do(() => page.Layout(new Rectangle(0, 0, 307, 640)));
            Assert.Contains("Store | Net sales" + Environment.NewLine, Screen);
            Assert.Contains("- Downtown | $1,240" + Environment.NewLine, Screen);

            // The 640-wide landscape frame also has room for the Labor % column.
            Phone.Do(() => page.Layout(new Rectangle(0, 0, 640, 360)));
            Assert.Contains("Store | Net sales | Guests | Labor %" + Environment.NewLine, Screen);
        }
    }
}
