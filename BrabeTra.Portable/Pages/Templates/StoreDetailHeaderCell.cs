/*
 * Builds a list-view header cell for a store detail group: a grid showing the group's Name on a
 * dark band between a thin grey top line and a yellow accent line. When any item in the bound
 * group carries a chart, a chart button appears in the right column, and both it and a tap on the
 * name publish the first chart's text through MessagingCenter under CHART_MESSAGE, leaving the
 * subscribing page to decide what to show. Layout differs by platform in the chart column width,
 * the content row height and an extra Android right margin.
 */
using TaltaLor.Dto.Models.Mobile;
using BrabeTra.Portable.Styles;
using BrabeTra.Resources;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    internal class StoreDetailHeaderCell : ViewCell
    {
        /// <summary>
        /// Message name that subscribers pair with the StoreDetailHeaderCell sender type to receive
        /// the chart text.
        /// </summary>
        public const string CHART_MESSAGE = "CHART_MESSAGE";
        private void BuildCellContents(StoreDetailBinding binding)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
            };

            // Binds to the context's Name rather than setting the text once, so the label follows
            // changes to that property.
            label.SetBinding(Label.TextProperty, "Name");

            int chartColumnWidth = Device.RuntimePlatform == Device.iOS ? 25 : 35;

            var grid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("002454"),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(10, GridUnitType.Absolute)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(chartColumnWidth, GridUnitType.Absolute)}
                }
            };
            // Rows are: 0 the one-unit top divider, 1 the content, 2 the two-unit accent line.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            if (Device.RuntimePlatform == Device.iOS)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55, GridUnitType.Absolute) });
            }

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Absolute) });
            
            if (Device.RuntimePlatform == Device.Android)
            {
                // Android gets a fourth 10-unit column as a right margin; the accent line below
                // spans it, while the top divider spans only the first three columns.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
            }

            grid.Children.Add(label, 1, 1);

            var topDivider = new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromHex("7E8083"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            grid.Children.Add(topDivider, 0, 0);
            Grid.SetColumnSpan(topDivider, 3);

            var bottomAccentLine = new BoxView
            {
                HeightRequest = 2,
                Color = Color.FromHex("FFC425"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            grid.Children.Add(bottomAccentLine, 0, 2);
            Grid.SetColumnSpan(bottomAccentLine, grid.ColumnDefinitions.Count);

            // Flattens the group's nested items and keeps each Chart value that is set, in order,
            // as text; ShowChart later sends only the first.
            var charts = binding.SelectMany(x => x).Where(y => y.Chart.HasValue).Select(z => z.Chart.ToString()).ToList();
            if (charts.Count > 0)
            {
                var chartButton = new Button
                {
                    Image = "arrow_ffce5b",
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.Black,
                    BorderColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                chartButton.FontSize = 8;

                chartButton.Clicked += (object sender, System.EventArgs args) =>
                {
                    ShowChart(charts);
                };

                grid.Children.Add(chartButton, 2, 1);

                // The name label gets the same action as the button, so tapping the label opens
                // the first chart too.
                var chartTap = new TapGestureRecognizer();
                chartTap.Tapped += (object sender, System.EventArgs args) =>
                {
                    ShowChart(charts);
                };
                label.GestureRecognizers.Add(chartTap);
            }

            View = grid;
        }

        private void ShowChart(List<string> charts)
        {
            // charts is never empty here, because both handlers are attached only when its Count
            // is above zero.
            MessagingCenter.Send<StoreDetailHeaderCell, string>(this, CHART_MESSAGE, charts[0]);
        }

        /// <summary>
        /// The whole cell is rebuilt each time the binding context changes to a detail, because
        /// the layout depends on the data; a cleared context keeps the last contents.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var binding = BindingContext as StoreDetailBinding;
            if (binding == null)
            {
                return;
            }

            BuildCellContents(binding);
        }
    }
}
