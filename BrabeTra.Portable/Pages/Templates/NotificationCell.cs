/*
 * Cell templates and a group type for a list of notifications grouped by store. NotificationCell
 * draws a one-unit grey separator above a row made of a status icon, a label and a value, with the
 * icon chosen by StatusToImageConverter from the item's Status. NotificationsListBinding is a list
 * of NotificationData that carries a StoreName, which NotificationsListHeaderCell shows in white
 * on a grey band with a yellow underline.
 */
using static TaltaLor.Dto.Models.Mobile.ValueData;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages.Templates
{
    class NotificationCell : ViewCell
    {
        public NotificationCell()
        {
            var icon = new Image();
            // The one-way binding runs Status through StatusToImageConverter, so a Critical item
            // gets the image named warning_severe_sm.
            icon.SetBinding(Image.SourceProperty, new Binding("Status", BindingMode.OneWay, new StatusToImageConverter()));

            // Micro font and tail truncation keep long text on one line inside the narrow row.
            var lblText = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,

            };


            lblText.SetBinding(Label.TextProperty, "Label");

            var lblValue = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation            
            };

            lblValue.SetBinding(Label.TextProperty, "Value");
            var rowWrapper = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,               
                Children = {
                    icon,
                    lblText,
                    lblValue
                },
                Padding = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            
            var innerStoreGrid = new Grid
            {
                RowSpacing = 0
            };

            innerStoreGrid.Padding = new Thickness(2, 0, 2, 0);

            innerStoreGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            innerStoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Row 0 is exactly one unit tall to hold the separator BoxView; row 1 takes the
            // remaining height for rowWrapper.
            innerStoreGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            innerStoreGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


            innerStoreGrid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("AEB0B3"), HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 0);
            innerStoreGrid.Children.Add(rowWrapper, 0, 1);

            View = innerStoreGrid;
        }
    }

    /// <summary>
    /// Acts as one group in a grouped list: its items are the notifications, and StoreName matches
    /// the header cell's StoreName binding.
    /// </summary>
    class NotificationsListBinding : List<TaltaLor.Dto.Models.Mobile.NotificationData>
    {
        public string StoreName { get; set; }
    }

    class NotificationsListHeaderCell : ViewCell
    {
        public NotificationsListHeaderCell()
        {

            var storeNameLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            storeNameLabel.SetBinding(Label.TextProperty, "StoreName");

            // Three columns (a 10-unit margin, a flexible middle and a 25-unit right gap) and
            // three rows (a 1-unit top line, a flexible middle and a 2-unit bottom line), with the
            // store name placed in the middle cell.
            var innerStoreGrid = new Grid
            {          
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("7E8083"),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{ Width = new GridLength(10, GridUnitType.Absolute)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(25, GridUnitType.Absolute)},
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition{ Height = new GridLength(2, GridUnitType.Absolute)}
                }
            };

            // The label is added first, so the two BoxViews below become Children[1] and
            // Children[2], which the span calls rely on.
            innerStoreGrid.Children.Add(storeNameLabel, 1, 1);

            innerStoreGrid.Children.Add(new BoxView { HeightRequest = 1, Color = Color.FromHex("7E8083"), HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 0);
            // Two-unit yellow line in the bottom row, under the store name.
            innerStoreGrid.Children.Add(new BoxView { HeightRequest = 2, Color = Color.FromHex("FFC425"), HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 2);

            // Both lines span all three columns; without this they would fill only column 0, the
            // 10-unit margin.
            Grid.SetColumnSpan(innerStoreGrid.Children[1], 3);
            Grid.SetColumnSpan(innerStoreGrid.Children[2], 3);
            View = innerStoreGrid;
        }
    }
}
