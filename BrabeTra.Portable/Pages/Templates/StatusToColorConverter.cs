/*
 * Maps a StatusIndicator to a colour for bindings: Info, Warning and Critical each get their own
 * hex colour, and any other value falls back to Lime.
 */
using static TaltaLor.Dto.Models.Mobile.ValueData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a StatusIndicator value; null or a different type throws here.
            StatusIndicator statusVal = (StatusIndicator)value;
            var result = Color.Lime;
            switch (statusVal)
            {
                case StatusIndicator.Info:
                    result = Color.FromHex("#93bf46");
                    break;

                case StatusIndicator.Warning:
                    // Warning and Critical use the same hex values as
                    // StatusToBackgroundColorConverter; only Info differs, getting a colour here
                    // instead of transparent.
                    result = Color.FromHex("FDBE57");
                    break;

                case StatusIndicator.Critical:                   
                    result = Color.FromHex("E31B23");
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
