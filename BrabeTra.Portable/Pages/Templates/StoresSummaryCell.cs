/*
 * Draws one store row of a summary list: the store name, then as many status-coloured value
 * columns as fit in the width carried by the binding. The grid is built left to right by appending
 * column definitions and placing each view in the newest column, so the order of adds matters. A
 * static counter shared by all instances alternates row tints and is reset when a cell loses its
 * summary context, and a static RowWidth exposes the last measured width.
 */
using TaltaLor.Dto.Models.Mobile;
using BrabeTra.Portable.Controls;
using BrabeTra.Portable.DataAccess;
using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Styles;
using BrabeTra.Resources;
using System.Linq;

using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    public class StoresSummaryCell : ViewCell
    {
        /// <summary>
        /// Counts cells built since the last reset; even counts get the tinted background, so the
        /// first row after a reset is tinted.
        /// </summary>
        private static int _alternatingRows;
        /// <summary>
        /// Set during the value loop to the sum of the columns placed before the value being added;
        /// an empty value list leaves it unchanged.
        /// </summary>
        public static double RowWidth { get; private set; }

        private void BuildCellContents(SummaryBinding binding)
        {
            var conv = new StatusToBackgroundColorConverter();
            var bgColor = Color.White;

            if (_alternatingRows % 2 == 0)
            {
                bgColor = Color.FromHex("FFF6E6");
            }

            _alternatingRows++;

            var grid = new Grid {
                BackgroundColor = bgColor,
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = { new RowDefinition(),new RowDefinition { Height = new GridLength(LayoutHelper.DATA_ROW_DIVIDER, GridUnitType.Absolute)} 
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(LayoutHelper.STORE_NAME_COLUMN_WIDTH, GridUnitType.Absolute)}
                }
            };

            var storeLabel = new Label {
                BackgroundColor = Color.Transparent,
                Text = binding.StoreName,
                FontSize = 17,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            grid.Children.Add(storeLabel, 1, 0);

            var bottomBorder = new BoxView { Color = Color.FromHex("FFE4AA") };

            grid.Children.Add(bottomBorder, 0, 1);
            Grid.SetColumnSpan(bottomBorder, 2);

            // Column 2 is the vertical divider after the store name, spanning both the content row
            // and the divider strip.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(LayoutHelper.STORE_NAME_COLUMN_DIVIDER, GridUnitType.Absolute) });

            var storeDivider = new BoxView { 
                BackgroundColor = Color.FromHex("D5D6D7")};

            grid.Children.Add(storeDivider, 2, 0);
            Grid.SetRowSpan(storeDivider, 2);

            var haveRoomForAllValues = true;

            foreach (OperationalValueData valueData in binding.StoreSummaryItems)
            {
                // Width.Value can be summed because every column here is absolute.
                var possibleWidth = grid.ColumnDefinitions.Sum(v => v.Width.Value);
                RowWidth = possibleWidth;

                // Stops at the first value whose DATA_COLUMN_WIDTH column would push the row past
                // binding.Width; that value and the rest are not shown.
                if (possibleWidth + LayoutHelper.DATA_COLUMN_WIDTH > binding.Width)
                {
                    haveRoomForAllValues = false;
                    break;
                }

                // Each value appends three columns: the value, a spacer painted the same colour,
                // and a divider spanning both rows.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(LayoutHelper.DATA_COLUMN_WIDTH, GridUnitType.Absolute) });

                // Status colour is dropped when the business date is today.
                var color = App.BusinessDate.Date == System.DateTime.Now.Date ? Color.Transparent : conv.Convert(valueData.Status);

                grid.Children.Add(new Label {
                    BackgroundColor = color, Text = valueData.Value,
                    FontSize = 13,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                }, grid.ColumnDefinitions.Count - 1, 0);

                var valueBottomBorder = new BoxView { Color = Color.FromHex("FFE4AA") };

                grid.Children.Add(valueBottomBorder, grid.ColumnDefinitions.Count - 1, 1);
                Grid.SetColumnSpan(valueBottomBorder, 2);

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(LayoutHelper.DATA_COLUMN_SPACER, GridUnitType.Absolute) });
                grid.Children.Add(new BoxView { BackgroundColor = color }, grid.ColumnDefinitions.Count - 1, 0);

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(LayoutHelper.DATA_COLUMN_DIVIDER, GridUnitType.Absolute) });

                var valueDivider = new BoxView { BackgroundColor = Color.FromHex("C8CACB") };

                grid.Children.Add(valueDivider, grid.ColumnDefinitions.Count - 1, 0);
                Grid.SetRowSpan(valueDivider, 2);
            }

            // When values were cut off, an empty data-width column is appended so the final border
            // below sits in it.
            if (!haveRoomForAllValues)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(LayoutHelper.DATA_COLUMN_WIDTH, GridUnitType.Absolute) });
            }

            var lastBottomBorder = new BoxView { Color = Color.FromHex("FFE4AA") };
            // Fills the bottom strip of whichever column is last: the trailing empty column after
            // a cut-off, otherwise the last divider column.
            grid.Children.Add(lastBottomBorder, grid.ColumnDefinitions.Count - 1,1);

            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var storeSummaryModel = BindingContext as SummaryBinding;

            if (storeSummaryModel == null)
            {
                // Resets the alternation so the next built row starts tinted again.
                _alternatingRows = 0;
                return;
            }

            BuildCellContents(storeSummaryModel);
        }
    }
}
