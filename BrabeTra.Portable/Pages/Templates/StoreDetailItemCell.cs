/*
 * Renders a list of operational values as a two-column block of label/value pairs inside a
 * list-view cell. The cell height and the row count are both half the item count rounded up, at 55
 * units per row, and items fill the left column top to bottom before the right one. Each pair is
 * tinted from its status severity, except when the app's business date is today. A grey vertical
 * bar and a thin line under every row separate the pairs.
 */
using TaltaLor.Dto.Models.Mobile;
using BrabeTra.Portable.Styles;
using BrabeTra.Resources;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    internal class StoreDetailItemCell : ViewCell
    {
        private void BuildCellContents(IReadOnlyList<OperationalValueData> binding)
        {
            // Rounds up: 5 items give 2 * 55 = 110, plus 55 for the odd item, so 165.
            Height = (binding.Count/2)*55;

            if (binding.Count%2 != 0)
            {
                Height += 55;
            }

            // Same rounding as the height; 5 items give 3 rows, 4 give 2, and 0 give 0.
            var rowCount = binding.Count/2;
            if (binding.Count%2 != 0){
                ++rowCount;
            }

            // Columns 0 and 2 hold the value stacks; columns 1 and 3 are 25-unit gutters that the
            // status boxes also cover.
            var grid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(25, GridUnitType.Absolute)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(25, GridUnitType.Absolute)}
                }
            };

            for (var i = 0; i < binding.Count; i++)
            {
                Color foregroundColor;
                Color backgroundColor;
                var valueData = binding[i];
                // The severity lookup reports whether the status has colours; the out value named
                // foreground fills the background here, and the one named background colours the
                // text.
                var hasStatusColor = AppStyles.GetSeverityColors(valueData.Status, out backgroundColor, out foregroundColor);

                // On the current business day statuses are not coloured, so every pair renders
                // black on white.
                if (App.BusinessDate.Date == System.DateTime.Now.Date)
                {
                    hasStatusColor = false;
                }

                var row = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = hasStatusColor ? foregroundColor : Color.White,
                    Children =
                    {
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.End,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = valueData.Label,
                            TextColor = hasStatusColor ? backgroundColor : Color.Black,
                            BackgroundColor = hasStatusColor ? foregroundColor : Color.White,
                            FontSize = 13,
                            
                        },
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.End,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = valueData.Value,
                            TextColor = hasStatusColor ? backgroundColor : Color.Black,
                            BackgroundColor = hasStatusColor ? foregroundColor : Color.White,
                            FontSize = 17
                        }
                    }
                };
                
                // Column-major placement: with 5 items and 3 rows, items 0 to 2 go to column 0
                // rows 0 to 2, and items 3 and 4 to column 2 rows 0 and 1.
                var col = i < rowCount ? 0 : 2;
                var rowIndex = i < rowCount ? i : i - rowCount;

                var statusBoxView = new BoxView { BackgroundColor = hasStatusColor ? foregroundColor : Color.White};

                grid.Children.Add(statusBoxView, col, rowIndex);
                Grid.SetColumnSpan(statusBoxView, 2);

                grid.Children.Add(statusBoxView, col, rowIndex);
                Grid.SetColumnSpan(statusBoxView, 2);

                grid.Children.Add(row, col, rowIndex);

                var boxView = new BoxView
                {
                    HeightRequest = 1, VerticalOptions = LayoutOptions.End,
                    BackgroundColor = Color.FromHex("FFE4AA")
                };

                // Each item draws a one-unit line at the bottom of its row across all four
                // columns.
                grid.Children.Add(boxView, 0, rowIndex);
                Grid.SetColumnSpan(boxView, grid.ColumnDefinitions.Count);
            }

            var vertBoxView = new BoxView
            {
                BackgroundColor = Color.FromHex("C8CACB"),
                WidthRequest = 2,
                HorizontalOptions = LayoutOptions.End
            };

            grid.Children.Add(vertBoxView, 1, 0);
            // The vertical separator sits in the left gutter and spans every row. If the binding
            // is empty, rowCount is 0, which is no valid span, so the separator keeps one row.
            if (rowCount > 0)
            {
                Grid.SetRowSpan(vertBoxView, rowCount);
            }

            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Only a List<OperationalValueData> builds the cell; any other context, including
            // null, leaves the previous contents in place.
            var valueData = BindingContext as List<OperationalValueData>;
            if (valueData == null)
            {
                return;
            }

            BuildCellContents(valueData);
        }
    }
}
