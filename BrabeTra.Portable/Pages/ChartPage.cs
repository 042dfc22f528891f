/*
 * Shows one store's labor or sales chart for the business date, loading its data each time the
 * page appears. The constructor shows a spinner and wires the page events. OnPageAppearing runs
 * LoadPage, which fetches data through _chart on a worker thread and then calls DrawChart, which
 * builds a fresh PlotModel and swaps in the whole layout. BuildLineChart adds the axes and the two
 * line series to that model. OnPageDisappearing cancels a download still in flight. Layout changes
 * redraw the chart only after a model exists and while DrawChart is not running.
 */
namespace BrabeTra.Portable.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DataAccess;
    using Exceptions;
    using Helpers;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using OxyPlot.Xamarin.Forms;
    using Resources;
    using TaltaLor.Dto.Models.Mobile;
    using Xamarin.Forms;

    public class ChartPage : ContentPage
    {
        private readonly string _storeNumber;
        private readonly ChartType _chartType;
        private PlotView _plot;
        private PlotModel _model;
        private readonly Chart _chart;
        private CancellationTokenSource _cancel;
        /// <summary>
        /// Set while DrawChart replaces Content, so the LayoutChanged that this causes does not
        /// start a nested redraw.
        /// </summary>
        private bool _ignoreLayoutChanges;


        public ChartPage(string storeNumber, string storeName, ChartType chartType)
        {
            // Starts true so layout passes before the first draw are ignored; DrawChart clears it
            // in its finally block.
            _ignoreLayoutChanges = true;
            BackgroundImage = "background";
            Title = string.Format(Labels.StoreDetail, storeName, App.BusinessDate.TitleDate());
            _storeNumber = storeNumber;
            _chartType = chartType;
            _chart = new Chart();

            // Build the default content before the chart is downloaded
            var rl = new RelativeLayout { BackgroundColor = Color.Transparent };
            // The spinner is 30 wide and its x is half the parent width minus 15, which centres
            // it: a 360-wide page puts it at x 165, 48 from the top.
            rl.Children.Add(
                new ActivityIndicator
                {
                    IsEnabled = true,
                    IsRunning = true,
                    Color = Color.Black,
                    BackgroundColor = Color.Transparent
                }, Constraint.RelativeToParent(parent => { return parent.Width / 2 - 15; }), Constraint.Constant(48),
                Constraint.Constant(30), Constraint.Constant(24));

            Content = rl;

            Appearing += OnPageAppearing;
            Disappearing += OnPageDisappearing;
            // A size change, such as rotation, rebuilds the chart from the data already held in
            // _chart so it fits the new size; no new download is made.
            LayoutChanged += (sender, args) =>
            {
                if (_model != null && !_ignoreLayoutChanges)
                {
                    DrawChart();
                }
            };
        }

        private void OnPageDisappearing(object sender, EventArgs e)
        {
            // _cancel is non-null only while GetChartData is awaiting, so after a finished load
            // this does nothing.
            _cancel?.Cancel();
        }

        /// <summary>
        /// Runs on every appearance, so coming back to the page downloads and draws again.
        /// </summary>
        private async void OnPageAppearing(object sender, EventArgs eventArgs)
        {
            await LoadPage();
        }

        /// <summary>
        /// A cancelled download is swallowed without showing anything. Timeout,
        /// network-interruption and server-error exceptions are kept and shown as a modal ErrorPage
        /// after the try block. Any other exception is rethrown and leaves through the async void
        /// handler.
        /// </summary>
        private async Task LoadPage()
        {
            Exception caught = null;
            
            try
            {
                await GetChartData();
                DrawChart();
            }
            catch (TaskCanceledException) { }
            catch (Exception e)
            {
                if (e is RtiTimeoutException || e is NetworkInterruptionException ||
                    e is ServerInternalErrorException)
                {
                    caught = e;
                }
                else
                {
                    throw;
                }
            }

            if (caught != null)
            {
                await Navigation.PushModalAsync(new ErrorPage(caught.Message, Labels.OK, true));
            }
        }

        /// <summary>
        /// Rebuilds the whole view on each call: a new PlotView and PlotModel each time, so redraws
        /// never add axes or series to an earlier model.
        /// </summary>
        private void DrawChart()
        {
            _ignoreLayoutChanges = true;
            try
            {
                // For the duration of this function:
                // changes in the content size should not trigger a redraw
                Content = new Label { Text = "Data read, now I'm building the chart" };

                _plot = new PlotView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                _model = new PlotModel();
                _plot.Model = _model;

                var titleLabel = new Label
                {
                    TextColor = Color.White,
                    BackgroundColor = Color.FromHex("002454"),
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // used for the legend:
                var labels = new List<string>();
                // colorList[i] is the swatch for labels[i], and both follow the order in which
                // BuildLineChart adds series (projected, then actual), so the three must stay in
                // step.
                var colorList = new List<string>();

                switch (_chartType)
                {
                    case ChartType.Labor:
                        colorList.Add("#D74024"); // for Projected Data: Red
                        colorList.Add("#00BED5"); // for Actual Data: Blue

                        // Both chart types read the same Projected and Actual arrays; only the
                        // title and the legend texts differ.
                        BuildLineChart(_chart.ChartData.Projected, _chart.ChartData.Actual,
                            OxyColor.Parse(colorList[0]), OxyColor.Parse(colorList[1])); // Projected - Actual

                        titleLabel.Text = Labels.Staffing;

                        labels.Add(Labels.ScheduledLabor);
                        labels.Add(Labels.ActualLabor);
                        break;
                    case ChartType.Sales:
                       colorList.Add("#D74024");
                        colorList.Add("#00BED5");

                        BuildLineChart(_chart.ChartData.Projected, _chart.ChartData.Actual,
                            OxyColor.Parse(colorList[0]), OxyColor.Parse(colorList[1]));

                        titleLabel.Text = Labels.SalesChartTitle;

                        labels.Add(Labels.ProjectedSales);
                        labels.Add(Labels.ActualSales);
                        break;
                    default:
                        // Reached for a chart type with no case here; the finally block still
                        // clears _ignoreLayoutChanges.
                        throw new ArgumentOutOfRangeException();
                }

                // Top to bottom: a 4-high bar, the title, another bar, a 4-high accent bar, then
                // the plot, which takes the rest of the height.
                var chartStack = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(1, 1, 1, 1),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children =
                    {
                        new BoxView
                        {
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("002454")
                        },
                        titleLabel,
                        new BoxView
                        {
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("002454")
                        },
                        new BoxView
                        {
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("ECAA00")
                        },
                        _plot
                    }
                };

                var labelList = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10, 10, 10, 10),
                    BackgroundColor = Color.White
                };

                // Two labels give five children: swatch, text, spacer, swatch, text, because the
                // spacer is added only between entries.
                for (var i = 0; i < labels.Count; i++)
                {
                    labelList.Children.Add(new BoxView()
                    {
                        HeightRequest = 7,
                        WidthRequest = 7,
                        BackgroundColor = Color.FromHex(colorList[i]),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    });
                    
                    labelList.Children.Add(new Label()
                    {
                        Text = labels[i],
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = 12
                    });

                    if (i != labels.Count - 1)
                    {
                        labelList.Children.Add(new BoxView()
                        {
                            HeightRequest = 5,
                            WidthRequest = 5,
                            BackgroundColor = Color.Transparent,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center
                        });
                    }
                }


                var legendStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(1,1,1,1),
                    BackgroundColor = Color.FromHex("BBBDBF"),
                    Children = { labelList}
                };

                // Fixed 10-high transparent gap between the chart card and the legend.
                var boxView = new BoxView() { HeightRequest = 10,BackgroundColor = Color.Transparent};
                
                var content = new StackLayout
                {
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(10,10,10,20),
                    VerticalOptions = LayoutOptions.Fill,
                    Spacing = 0,
                    Children = { chartStack, boxView, legendStack }
                };

                Content = content;
            }
            finally
            {
                _ignoreLayoutChanges = false;
            }
        }

        private async Task GetChartData()
        {
            _cancel = new CancellationTokenSource();
            // The token goes both to GetData and to Task.Run; if it is already cancelled when the
            // task would start, the await throws TaskCanceledException, which LoadPage ignores.
            await Task.Run(() => _chart.GetData(_cancel.Token, _storeNumber, _chartType), _cancel.Token);
            // Cleared after a successful load so a later Disappearing has nothing to cancel.
            _cancel = null;
        }

        /// <summary>
        /// Both arrays are read at the same index, so actual must be at least as long as projected.
        /// Index i stands for minute i*15 of the business day, so 96 entries cover 24 hours. Max
        /// throws on an empty array.
        /// </summary>
        private void BuildLineChart(double[] projected, double[] actual, OxyColor projectedColor, OxyColor actualColor)
        {
            // Peak over both series; the value axis adds 10 percent above it, so a peak of 200
            // gives a maximum of 220.
            var maxValue = Math.Max(projected.Max(), actual.Max());

            // Setting DataRange to avoid read empty data 
            var startIndex = 0;
            // Finds the first slot where either series is above zero; a NaN counts as empty
            // because the test is written as not greater than zero.
            for (var i = 0; i < projected.Length; i++)
            {
                if (!(projected[i] > 0) && !(actual[i] > 0))
                {
                    continue;
                }

                startIndex = i;
                break;
            }

            // Finds the last non-empty slot the same way. If every slot is empty, both indexes
            // stay 0 and one point at minute 0 is plotted.
            var stopIndex = 0;
            for (var i = projected.Length - 1; i >= 0; i--)
            {
                if (!(projected[i] > 0) && !(actual[i] > 0))
                {
                    continue;
                }
                stopIndex = i;
                break;
            }

            // using the business date, but 00:00:00
            var plotBaseDate = string.Concat(App.BusinessDate.ToString("d")," 00:00:00");
            // Formats the business date as a short date and parses it back with a midnight time,
            // giving midnight of that date in the current culture; axis labels add minutes to it.
            var start = DateTime.Parse(plotBaseDate);

            var series = new List<LineSeries>();
            var projectedSeries = new LineSeries
            {
                StrokeThickness = 2,
                MarkerSize = 1,
                FontSize = 8,
                Color = projectedColor
            };

            var actualSeries = new LineSeries
            {
                StrokeThickness = 2,
                MarkerSize = 1,
                FontSize = 8,
                Color = actualColor
            };

            // Only slots from the first to the last non-empty one are plotted, so empty hours at
            // the ends are trimmed, while empty slots in between still plot as zero.
            for (var i = startIndex; i <= stopIndex; i++)
            {
                var xValue = i * 15;

                projectedSeries.Points.Add(new DataPoint(xValue, projected[i]));
                actualSeries.Points.Add(new DataPoint(xValue, actual[i]));
            }

            series.Add(projectedSeries);
            series.Add(actualSeries);

            var timeAxis = new LinearAxis
            {
                FontSize = 8,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                Minimum = (startIndex - 1) * 15,
                Maximum = (stopIndex + 1) * 15,
                Position = AxisPosition.Bottom,
                MajorStep = 60,
                MinorStep = 15,
                LabelFormatter = val => start.AddMinutes(val).ToString("htt").ToLower().TrimEnd('m')
            };

            // No Position is set, so this axis takes the default vertical position while the time
            // axis sits at the bottom.
            var valueAxis = new LinearAxis
            {
                FontSize = 8,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                Maximum = maxValue + maxValue * .1,
                Minimum = 0
            };

            _model.Axes.Add(valueAxis);
            _model.Axes.Add(timeAxis);

            foreach (var lineSeries in series)
            {
                _model.Series.Add(lineSeries);
            }
        }
    }
}
