/*
 * Lists the notifications passed in for a store, under a strip that shows the time of the last
 * data refresh. The constructor copies the data into an ObservableCollection, shows it in a
 * ListView through NotificationCell, and places the strip and the list in a RelativeLayout. The
 * strip text is rebuilt on every appearance from App.StoreData.LastRefresh.
 */
namespace BrabeTra.Portable.Pages
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Helpers;
    using Styles;
    using TaltaLor.Dto.Models.Mobile;
    using Templates;
    using Xamarin.Forms;
    using Resources;

    using System;

    public class NotificationPage : ContentPage
    {

        private readonly Label _lastRefreshLabel;

        public NotificationPage(string storeName, IEnumerable<NotificationData> data)
        {
            BackgroundImage = "background";
            Title = string.Format(Labels.NotificationTitle, storeName);

            _lastRefreshLabel = new Label
            {
                Style = Application.Current.Resources[OverrideStyle.LAST_REFRESH_LABEL] as Style,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var refreshLabelStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = LayoutHelper.LAST_REFRESH_HEIGHT,
                Children = { _lastRefreshLabel }
            };

            // The sequence is read once here; later changes to it do not reach the list.
            var observableData = new ObservableCollection<NotificationData>();
            foreach (var notification in data)
            {
                observableData.Add(notification);
            }

            var cellTemplate = new DataTemplate(typeof(NotificationCell));

            // Row separators are off; the 1-high footer draws a line under the last item only.
            var listView = new ListView
            {
                ItemsSource = observableData,
                ItemTemplate = cellTemplate,
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Footer = new BoxView
                {
                    BackgroundColor = Color.FromHex("AEB0B3"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                }
            };

            var rl = new RelativeLayout { BackgroundColor = Color.Transparent };
            rl.Children.Add(refreshLabelStackLayout,
                Constraint.Constant(0), Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(LayoutHelper.LAST_REFRESH_HEIGHT));

            // Starts right below the strip and takes the rest of the parent height: an 800-high
            // page with a 40-high strip leaves 760 for the list.
            rl.Children.Add(listView,
                Constraint.Constant(0), Constraint.Constant(LayoutHelper.LAST_REFRESH_HEIGHT),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - LayoutHelper.LAST_REFRESH_HEIGHT));

            Content = rl;
            Appearing += OnPageAppearing;
        }

        private void OnPageAppearing(object sender, EventArgs e)
        {
            // Short-time format "t" shows only the time, such as 9:30 AM, with no date.
            _lastRefreshLabel.Text = string.Format(Labels.LastRefresh, App.StoreData.LastRefresh.ToString("t"));
        }
    }
}
