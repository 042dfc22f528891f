// Stand-in for the phone's screen: the visible page as text, one element a line, with what the
// user can type into, tap, toggle and pick on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlotModel = OxyPlot.PlotModel;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;

namespace BrabeTra.Host
{
    public class Screen
    {
        readonly List<string> _lines = new List<string>();

        public Screen(Page page, IEnumerable<Page> chain)
        {
            if (!string.IsNullOrEmpty(page.Title))
            {
                _lines.Add("# " + page.Title);
            }
            var tabs = chain.OfType<TabbedPage>().LastOrDefault();
            if (tabs != null)
            {
                _lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(p => p == tabs.CurrentPage ? "*" + p.Title + "*" : p.Title)));
            }
            if (page.ToolbarItems.Count > 0)
            {
                _lines.Add("toolbar: " + string.Join(" ", page.ToolbarItems.Select(i => "[" + i.Text + "]")));
                foreach (var item in page.ToolbarItems)
                {
                    Taps.Add((item.Text, () => ((IMenuItemController)item).Activate()));
                }
            }
            if (page is ContentPage content)
            {
                Block(content.Content);
            }
        }

        public string Text => string.Join(Environment.NewLine, _lines) + Environment.NewLine;

        public List<(string Text, Action Tap)> Taps { get; } = new List<(string, Action)>();

        public List<Entry> Entries { get; } = new List<Entry>();

        public List<Switch> Switches { get; } = new List<Switch>();

        public List<TimePicker> TimePickers { get; } = new List<TimePicker>();

        /// <summary>
        /// Views stacked from top to bottom each get their own lines; a row of views is one line.
        /// </summary>
        void Block(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case ListView list:
                    List(list);
                    return;
                case TableView table:
                    Table(table);
                    return;
                case ScrollView scroll:
                    Block(scroll.Content);
                    return;
                case ContentView view:
                    Block(view.Content);
                    return;
                // A horizontal stack or a whole grid is flattened into one text line, whatever
                // rows and columns the grid has.
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                case Grid _:
                    break;
                case Layout layout:
                    foreach (var child in ((ILayoutController)layout).Children)
                    {
                        Block(child);
                    }
                    return;
            }
            Line(element, string.Empty, null);
        }

        void Line(Element element, string prefix, Action rowTap)
        {
            var texts = new List<string>();
            Collect(element, texts);
            if (texts.Count == 0)
            {
                return;
            }
            _lines.Add(prefix + string.Join(" | ", texts));
            if (rowTap != null)
            {
                Taps.AddRange(texts.Select(t => (t, rowTap)));
            }
        }

        void Collect(Element element, List<string> texts)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case TextCell cell:
                    texts.Add(cell.Text);
                    break;
                case ViewCell cell:
                    Collect(cell.View, texts);
                    break;
                case Label label when !string.IsNullOrEmpty(label.Text):
                    texts.Add(label.Text);
                    var gesture = label.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (gesture != null)
                    {
                        Taps.Add((label.Text, () => gesture.SendTapped(label)));
                    }
                    break;
                case Button button when !string.IsNullOrEmpty(button.Text):
                    texts.Add("[" + button.Text + "]" + (button.IsEnabled ? string.Empty : " (disabled)"));
                    if (button.IsEnabled)
                    {
                        Taps.Add((button.Text, () => ((IButtonController)button).SendClicked()));
                    }
                    break;
                case Entry entry:
                    var text = entry.Text ?? string.Empty;
                    texts.Add(entry.AutomationId + ": " + (entry.IsPassword ? new string('*', text.Length) : text));
                    Entries.Add(entry);
                    break;
                case Switch toggle:
                    texts.Add("switch " + (toggle.IsToggled ? "on" : "off"));
                    Switches.Add(toggle);
                    break;
                case DatePicker picker:
                    texts.Add("date " + picker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case TimePicker picker:
                    texts.Add("time " + picker.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                    TimePickers.Add(picker);
                    break;
                // A chart appears only as a summary of its series point counts and axis ranges,
                // not as a picture.
                case PlotView plot:
                    texts.Add(Plot(plot.Model));
                    break;
                case ScrollView scroll:
                    Collect(scroll.Content, texts);
                    break;
                case ContentView view:
                    Collect(view.Content, texts);
                    break;
                case Layout layout:
                    foreach (var child in ((ILayoutController)layout).Children)
                    {
                        Collect(child, texts);
                    }
                    break;
            }
        }

        /// <summary>
        /// The rows come from the list's own templated items, so the app's cells build them.
        /// </summary>
        void List(ListView list)
        {
            ITemplatedItemsList<Cell> items = list.TemplatedItems;
            // Every row is listed however many there are, where a phone shows only the rows that
            // fit and lets the user scroll; group headers get no tap.
            for (var group = 0; list.IsGroupingEnabled && group < items.Count; group++)
            {
                var groupItems = items.GetGroup(group);
                Line(groupItems.HeaderContent, "== ", null);
                for (var index = 0; index < groupItems.Count; index++)
                {
                    var cell = groupItems[index];
                    var (g, i) = (group, index);
                    Line(cell, "- ", () => list.NotifyRowTapped(g, i, cell));
                }
            }
            for (var index = 0; !list.IsGroupingEnabled && index < items.Count; index++)
            {
                var cell = items[index];
                var i = index;
                Line(cell, "- ", () => list.NotifyRowTapped(i, cell));
            }
            if (list.FooterElement != null)
            {
                Line(list.FooterElement, string.Empty, null);
            }
        }

        void Table(TableView table)
        {
            // Section titles are not shown; only the cells of each section become lines.
            foreach (var section in table.Root)
            {
                foreach (var cell in section)
                {
                    Line(cell, "> ", () => ((ITableViewController)table).Model.RowSelected(cell));
                }
            }
        }

        static string Plot(PlotModel model)
        {
            if (model == null)
            {
                return "plot: no model";
            }
            var series = model.Series.OfType<LineSeries>().Select(s => s.Points.Count.ToString(CultureInfo.InvariantCulture));
            var axes = model.Axes.Select(a =>
            {
                var range = string.Format(CultureInfo.InvariantCulture, "{0} axis {1} to {2}", a.Position, a.Minimum, a.Maximum);
                return a.Position == AxisPosition.Bottom && a.LabelFormatter != null
                    ? range + " (" + a.LabelFormatter(a.Minimum) + " to " + a.LabelFormatter(a.Maximum) + ")"
                    : range;
            });
            return "plot: " + model.Series.Count + " series (" + string.Join(", ", series) + " points); " + string.Join("; ", axes);
        }
    }
}
