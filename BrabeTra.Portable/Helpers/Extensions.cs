/*
 * Date formatting helpers: TitleDate gives the abbreviated month and unpadded day, and
 * UsCompatibleDateString gives year-month-day without zero padding, so month 3, day 5 ends in
 * "-3-5".
 */
using System;
namespace BrabeTra.Portable.Helpers
{
    public static class Extensions
    {
        public static string TitleDate(this DateTime busDate)
        {
            return string.Format("{0} {1}", busDate.ToString("MMM"), busDate.ToString("dd").TrimStart(new [] { '0' }));
        }

        public static string UsCompatibleDateString(this DateTime busDate)
        {
            return string.Format("{0}-{1}-{2}", busDate.Year, busDate.Month, busDate.Day);
        }
    }
}
