/*
 * Shows a label beside a time picker in a horizontal table-cell row and exposes the picked Time.
 * TimeChanged is raised whenever the picker loses focus, whether or not the time changed, with the
 * picker as sender, so handlers should read Time at that point.
 */
using System;
using BrabeTra.Portable.Controls;

using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    internal class TimePickerCell : ViewCell
    {
        private readonly RtiTimePicker _tp;

        /// <summary>
        /// Reads the picker on every access, so it reflects the user's latest choice.
        /// </summary>
        public TimeSpan Time => _tp.Time;

        public event EventHandler TimeChanged;

        public TimePickerCell(string label, TimeSpan time)
        {
            var labelView = new Label
            {
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.Center,
                Text = label
            };


            _tp = new RtiTimePicker
            {
                Time = time,
                DroidTextColor = "000000"
            };

            _tp.Unfocused += (object o, FocusEventArgs args) =>
            {
                if (TimeChanged != null)
                {
                    TimeChanged(o, args);
                }
            };

            var outerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(15, 0, 0, 0),
                Children = { labelView, _tp }
            };

            View = outerLayout;
        }
    }
}
