/*
 * Checks the short title form and the year-month-day query form of one date, under a fixed en-US
 * culture.
 */
using System;
using System.Globalization;
using BrabeTra.Portable.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeTra.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void DatesFormatForTheTitleAndTheBusDateQuery()
        {
            // Fixing the culture makes the expected strings the same on any machine.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var date = new DateTime(2021, 3, 7);

            Assert.Equal("Mar 7", date.TitleDate());
            Assert.Equal("2021-3-7", date.UsCompatibleDateString());
        }
    }
}
