/*
 * Two list cells built in code: DateCell shows a bound Formatted text followed by an arrow image,
 * and DatePickerCell pairs a fixed caption with a DatePicker whose value is exposed through its
 * Date property.
 */
using System;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class DateCell : ViewCell
    {
        public DateCell()
        {
            var lbl = new Label { VerticalTextAlignment = TextAlignment.Center };
            lbl.HorizontalOptions = LayoutOptions.StartAndExpand;
            // Binds to a property named Formatted on the cell's binding context; if the item has
            // no such property, the label stays empty.
            lbl.SetBinding(Label.TextProperty, "Formatted");

            var cellWrapper = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    lbl,
                    new Image { Source = "arrow_ffce5b" }
                }
            };
            cellWrapper.Padding = new Thickness(20, 0, 10, 0);
            View = cellWrapper;
        }

        
    }

    class DatePickerCell : ViewCell
    {
        readonly DatePicker _dp;

        /// <summary>
        /// Reads and writes the picker directly, so code and user edits share one value.
        /// </summary>
        public DateTime Date
        {
            get { return _dp.Date; }
            set { _dp.Date = value; }
        }

        public DatePickerCell(string label, DateTime date)
        {
            var lbl = new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.Default, BackgroundColor = Color.Transparent, Text = label };

            // A MaximumDate of today keeps the user from picking a future date.
            _dp = new DatePicker { Date = date, MaximumDate = DateTime.Today };
            var cellWrapper = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Children = { lbl, _dp },
                Padding = new Thickness(15, 0, 0, 0)
            };
            View = cellWrapper;
        }
    }
}
