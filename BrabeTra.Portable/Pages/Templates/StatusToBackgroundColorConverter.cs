/*
 * Maps a StatusIndicator to a background colour: Warning and Critical get fixed hex colours, Info
 * gets transparent, and any other value gets Lime.
 */
using static TaltaLor.Dto.Models.Mobile.ValueData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class StatusToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed StatusIndicator; null or any other type makes this cast
            // throw.
            StatusIndicator statusVal = (StatusIndicator)value;

            var result = Color.Lime;

            switch (statusVal)
            {
                case StatusIndicator.Warning:
                    result = Color.FromHex("FDBE57");
                    break;

                case StatusIndicator.Critical:
                    result = Color.FromHex("E31B23");
                    break;

                case StatusIndicator.Info:
                    result = Color.Transparent;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Typed shortcut for calls from code rather than bindings: it passes null for the unused
        /// type, parameter and culture and unboxes the Color result.
        /// </summary>
        public Color Convert(object value)
        {
            return (Color)Convert(value, null, null, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
