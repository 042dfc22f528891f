/*
 * Maps a StatusIndicator to the name of a small warning image; NotificationCell uses it for its
 * icon binding.
 */
using static TaltaLor.Dto.Models.Mobile.ValueData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class StatusToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Requires a boxed StatusIndicator; the cast throws on null or on any other type.
            StatusIndicator statusVal = (StatusIndicator)value;
            // Any value outside the three cases falls back to the info image, the same result as
            // Info itself.
            var result = "warning_info_sm";
            switch (statusVal)
            {
                case StatusIndicator.Warning:
                    result = "warning_sm";
                    break;

                case StatusIndicator.Critical:
                    result = "warning_severe_sm";
                    break;

                case StatusIndicator.Info:
                    result = "warning_info_sm";
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
