/*
 * Builds a store's detail screen: a white strip with the last refresh time, a grouped list of the
 * store's detail values, and, when the store has notifications, a tappable banner between them
 * that opens the notification list. The constructor creates the views, places them in a
 * RelativeLayout and then calls BindData. BindData sets the title, turns each usable detail entry
 * into a list group, and calls BuildNotificationStack only when notifications exist. That method
 * adds the banner under the strip and moves the list down below it. While the page is shown, chart
 * requests from group header cells open a chart page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Pages.Templates;
using BrabeTra.Resources;

using TaltaLor.Dto.Models.Mobile;

namespace BrabeTra.Portable.Pages
{
    public class StoreDetailPage : ContentPage
    {
        readonly ListView _detailListView;
        readonly RelativeLayout _pageRelativeLayout;
        DateTime _businessDate;
        readonly StackLayout _asofStackLayout;

        public StoreDetailPage(StoreBinding store, DateTime busDate)
        {
            BackgroundImage = "background";
            NavigationPage.SetBackButtonTitle(this, Labels.Back);

            var itemTemplate = new DataTemplate(typeof(StoreDetailItemCell));
            var headerTemplate = new DataTemplate(typeof(StoreDetailHeaderCell));
            // Must be set before BindData runs at the end of the constructor, because BindData
            // formats the page title from it.
            _businessDate = busDate;

            // Grouping is on, so each item in ItemsSource is one group, drawn with the header
            // template, and its elements become rows. The one-unit grey footer closes the last
            // group.
            _detailListView = new ListView {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                GroupHeaderTemplate = headerTemplate,
                ItemTemplate = itemTemplate,
                HasUnevenRows = true,
                Footer = new BoxView {
                    BackgroundColor = Color.FromHex("AEB0B3"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                },
                IsGroupingEnabled = true
            };

            var labelAsof = new Label {
                Text = string.Format(Labels.LastRefresh, store.StoreInfo.LastUpdated),
                FontSize = 11,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            _asofStackLayout = new StackLayout {
                Children = { labelAsof },
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical
            };

            _detailListView.ItemSelected += OnGroupSelected;

            _pageRelativeLayout = new RelativeLayout { BackgroundColor = Color.Transparent };
            // The strip sits at the top-left, spans the full page width and has the fixed height
            // from LayoutHelper.
            _pageRelativeLayout.Children.Add(
                _asofStackLayout,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => {
                    return parent.Width;
                }), Constraint.Constant(LayoutHelper.LAST_REFRESH_HEIGHT));

            // Without notifications the list is inset 10 on each side and starts 10 below the
            // strip. Its height leaves 10 above and 10 below it. For example, a page 600 high with
            // the strip at Y 0 and height 30 gives a list top of 40 and a height of 600 - (0 + 30
            // + 20) = 550, ending at 590.
            _pageRelativeLayout.Children.Add(
                _detailListView,
                Constraint.Constant(10),
                Constraint.RelativeToView(_asofStackLayout, (parent, sibling) =>
                {
                    return sibling.Y + sibling.Height + 10;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width - 20;
                }), Constraint.RelativeToView(_asofStackLayout, (parent, sibling) =>
                {
                    return parent.Height - (sibling.Y + sibling.Height + 20);
                }));

            // Runs after both views are in the layout, because BindData may add the banner
            // constrained to the strip and re-constrain the list.
            BindData(store);

            // Header cells send the chart name as a string; Enum.Parse throws if it names no
            // ChartType member, and it is case-sensitive. Only the shown page listens, so a page
            // that was left neither opens charts nor is kept alive by the subscription.
            Appearing += (o, e) => MessagingCenter.Subscribe<StoreDetailHeaderCell, string>(this, StoreDetailHeaderCell.CHART_MESSAGE, (sender, arg) => {
                var chartType = (ChartType)Enum.Parse(typeof(ChartType), arg);
                Navigation.PushAsync(new ChartPage(store.StoreInfo.Number, store.StoreInfo.Name, chartType));
            });
            Disappearing += (o, e) => MessagingCenter.Unsubscribe<StoreDetailHeaderCell, string>(this, StoreDetailHeaderCell.CHART_MESSAGE);

            Content = _pageRelativeLayout;
        }

        void OnGroupSelected(object sender, SelectedItemChangedEventArgs args) {
            var groupedValueDataItem = args.SelectedItem as List<OperationalValueData>;
            if (groupedValueDataItem != null) {
                var data = (from o in groupedValueDataItem where o.Chart.HasValue select o.Chart.ToString()).ToList();
            }
        }

        void BindData(StoreBinding store)
        {
            // The title shows the business date passed to the constructor, while the strip shows
            // the store's own LastUpdated value.
            var asof = _businessDate.TitleDate();
            Title = string.Format(Labels.StoreDetail, store.StoreInfo.Name, asof);

            var data = new ObservableCollection<StoreDetailBinding>();
            // Entries with a null or empty key, or with no values, are skipped, so no group header
            // is shown without rows under it.
            foreach (var kv in store.Detail)
            {
                if (!string.IsNullOrEmpty(kv.Key) && kv.Value.Count >= 1)
                {
                    var storeDetail = new StoreDetailBinding
                    {
                        Name = kv.Key,
                        Number = store.StoreInfo.Number
                    };
                    storeDetail.Add(kv.Value);

                    data.Add(storeDetail);
                }
            }

            // The whole collection is assigned once. Later changes to it would show up, but
            // nothing here adds to it after this point.
            _detailListView.ItemsSource = data;

            // The banner and the list's second layout exist only when there is at least one
            // notification. Otherwise the constructor's constraints stay in force.
            if (store.Notifications.Count > 0)
            {
                BuildNotificationStack(store);
            }
        }

        void BuildNotificationStack(StoreBinding store)
        {
            var arrowIcon = new Image()
            {
                Source = "arrow_ffce5b"
            };

            var warningIcon = new Image()
            {
                Source = "warning_info_sm"
            };

            var textLabel = new Label
            {
                Text = string.Format(Labels.NotificationCount, store.Notifications.Count),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var content = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new BoxView { WidthRequest = 8, BackgroundColor = Color.Transparent },
                    warningIcon,
                    textLabel,
                    arrowIcon,
                    new BoxView { WidthRequest = 5, BackgroundColor = Color.Transparent }
                },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // One recognizer, and so one handler, is shared by the warning icon, the label and the
            // white row. A tap on any of them opens the notification page.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                Navigation.PushAsync(new NotificationPage(store.StoreInfo.Name, store.Notifications));
            };

            // The one-unit grey padding around the white row draws a thin border in the same grey
            // as the list footer.
            var border = new StackLayout
            {
                Padding = new Thickness(1, 1, 1, 1),
                BackgroundColor = Color.FromHex("AEB0B3"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { content }
            };

            warningIcon.GestureRecognizers.Add(tapGestureRecognizer);
            textLabel.GestureRecognizers.Add(tapGestureRecognizer);
            content.GestureRecognizers.Add(tapGestureRecognizer);

            var notificationStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 10),
                BackgroundColor = Color.Transparent,
                Children = { border }
            };

            // The banner takes the place where the list started before: 10 below the strip, full
            // width, with the fixed NOTIFICATION_HEIGHT. Its own padding insets the visible box by
            // 10 at the sides and bottom.
            _pageRelativeLayout.Children.Add(
                notificationStack,
                Constraint.Constant(0),
                Constraint.RelativeToView(_asofStackLayout, (parent, sibling) =>
                {
                    return sibling.Y + sibling.Height + 10;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width;
                }), Constraint.Constant(LayoutHelper.NOTIFICATION_HEIGHT));

            // Replaces the list's constraints so the list now starts at the banner's bottom edge.
            // The list keeps its 10 side inset and 10 bottom margin. For example, a banner at Y 40
            // with height 60 on a 600-high page gives a list top of 100 and a height of 600 - 110
            // = 490.
            RelativeLayout.SetBoundsConstraint(
                _detailListView,
                BoundsConstraint.FromExpression(() => new Rectangle(
                    10,
                    notificationStack.Y + notificationStack.Height,
                    _pageRelativeLayout.Width - 20,
                    _pageRelativeLayout.Height - (notificationStack.Y + notificationStack.Height + 10)), null));
        }
    }
}
