/*
 * Picks white text for Critical and black text for every other StatusIndicator value.
 */
using static TaltaLor.Dto.Models.Mobile.ValueData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class StatusToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-StatusIndicator value makes this unboxing cast throw.
            StatusIndicator statusVal = (StatusIndicator)value;
            var result = Color.Black;
            if (statusVal == StatusIndicator.Critical)
            {
                result = Color.White;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
