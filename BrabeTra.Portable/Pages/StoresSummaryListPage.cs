/*
 * Shows a per-store summary list for the app's business date under a header grid whose data
 * columns are fitted to the page width. Each time the page appears, store data is fetched on a
 * background task under a cancellation source, and then the header, the rows and an optional
 * "Showing X of Y" footer are rebuilt from App.StoreData. Toolbar actions and disappearing cancel
 * a pending fetch. A hidden date picker sends a message that this page subscribes to; the handler
 * sets the business date and reloads with a fresh fetch. Width changes rebuild the layout without
 * fetching again. Four known failure types open a modal error page that leads back to login.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeTra.Portable.DataAccess;
using BrabeTra.Portable.Exceptions;
using BrabeTra.Portable.Helpers;
using BrabeTra.Resources;
using Xamarin.Forms;
using BrabeTra.Portable.Pages.Templates;


namespace BrabeTra.Portable.Pages
{
	public class StoresSummaryListPage : ContentPage
	{
		/// <summary>
		/// Source for the fetch in progress; null when no fetch is pending or after it was
		/// cancelled.
		/// </summary>
		CancellationTokenSource _cancel;
		readonly DatePicker _datePick;
		/// <summary>
		/// Last width from OnSizeAllocated; decides how many data columns fit and is copied into
		/// every row.
		/// </summary>
		double _width;
		/// <summary>
		/// Together with _firstTime, this is passed as the fresh-fetch flag; both are cleared only
		/// after a fetch completes.
		/// </summary>
		bool _businessDateChanged;
		bool _firstTime;
		readonly ObservableCollection<SummaryBinding> _itemData;
		readonly Grid _header;
		readonly ListView _storesSummaryView;

		/// <summary>
		/// The same string is used to send and to subscribe, so both sides must use this constant.
		/// </summary>
		public const string NEW_BUSINESS_DATE_PICKED = "NewBusinessDatePicked";

		public StoresSummaryListPage ()
		{
			BackgroundImage = "background";
			_businessDateChanged = false;
			_firstTime = true;
			NavigationPage.SetBackButtonTitle (this, Labels.Back);

			// Android allows tomorrow in the picker; the DateSelected handler clamps any later
			// pick back to today.
			_datePick = new DatePicker () { 
				IsVisible = false,
				Date = App.BusinessDate,
				MaximumDate = Device.RuntimePlatform == "Android" 
					? DateTime.Today.AddDays (1) 
					: DateTime.Today
			};

			var layout = new StackLayout () { IsVisible = false };
			layout.Children.Add (_datePick);

			if (Device.RuntimePlatform == "Android") {
				_datePick.DateSelected += (object sender, DateChangedEventArgs args) => {
					var datePicked = args.NewDate.Date;
					// Picking tomorrow on Android sends today's date instead.
					if (args.NewDate > DateTime.Today)
						datePicked = DateTime.Today;
					// The date goes out as a string and is read back with DateTime.Parse in the
					// subscriber; both use the current culture.
					MessagingCenter.Send (this, NEW_BUSINESS_DATE_PICKED, datePicked.ToString ());
				};
			}
				
			if (Device.RuntimePlatform == "iOS") {
				_datePick.Unfocused += (object sender, FocusEventArgs args) => {
					// On iOS a message is sent only when the picker closes with a date different
					// from the current business date, so closing it unchanged does nothing.
					if (_datePick.Date != App.BusinessDate)
						MessagingCenter.Send (this, NEW_BUSINESS_DATE_PICKED, _datePick.Date.ToString ());
				};
			}

			MessagingCenter.Subscribe<StoresSummaryListPage, string> (
				this,
				NEW_BUSINESS_DATE_PICKED,
				async (sender, arg) => {
					// The flag is set before LoadPage so that GetStoreData asks for a fresh fetch
					// for the new date.
					_businessDateChanged = true;
					App.BusinessDate = DateTime.Parse (arg);
					await LoadPage ();
				});
			
			var dateMenu = new ToolbarItem { 
				Icon = "anotherdate_active",
				Text = Labels.Date,
			};

			// Cancels any pending fetch, then hides and unfocuses the picker before showing and
			// focusing it again, so a second tap reopens it.
			dateMenu.Clicked += (object sender, EventArgs args) => {
				CancelLongRunningTask ();
				if (_datePick.IsVisible)
					_datePick.IsVisible = false;
				if (_datePick.IsFocused)
					_datePick.Unfocus ();
				_datePick.IsVisible = true;
				_datePick.Focus ();
			};

			ToolbarItems.Add (dateMenu);

			if (Device.RuntimePlatform == "Android") {
				var androidSettingsMenu = new ToolbarItem { 
					Icon = "settings_active",
					Text = Labels.Settings,
				};

				androidSettingsMenu.Clicked += (object sender, EventArgs args) => {
					// The pending fetch is cancelled before navigating away.
					CancelLongRunningTask ();
					Navigation.PushAsync (new SettingsPage ());
				};

				ToolbarItems.Add (androidSettingsMenu);
			}


			_itemData = new ObservableCollection<SummaryBinding> ();

			// IsRefreshing starts true, so the ItemSelected handler ignores taps until the first
			// load finishes.
			_storesSummaryView = new ListView {
				ItemsSource = _itemData,
				ItemTemplate = new DataTemplate (typeof(StoresSummaryCell)),
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.None,
				IsRefreshing = true,
				Footer = new BoxView () {
					BackgroundColor = Color.FromHex ("AEB0B3"),
					HeightRequest = 1,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				}
			};
				
			_storesSummaryView.ItemSelected += (object sender, SelectedItemChangedEventArgs args) => {
				// Taps during a load are ignored, since the rows may be about to be replaced.
				if (_storesSummaryView.IsRefreshing)
					return;

				var summaryCell = args.SelectedItem as SummaryBinding;
				if (summaryCell == null)
					return;

				// The detail data is looked up synchronously by store number from the already
				// loaded store data.
				var storeDetailPage = new StoreDetailPage (App.StoreData.GetStoreDetail (summaryCell.StoreNumber), 
					App.BusinessDate);
				Navigation.PushAsync (storeDetailPage);
			};


			_header = new Grid {
				BackgroundColor = Color.FromHex ("002454"),
				ColumnSpacing = 0,
				RowSpacing = 0,
				AutomationId = "grdHeader",
			};

			var layoutForScreenSize = new RelativeLayout{ 
				BackgroundColor = Color.Transparent,
			};

			layoutForScreenSize.Children.Add (layout,
				Constraint.Constant (0),
				Constraint.Constant (0));

			// The header is pinned to the top at full width with a fixed height.
			layoutForScreenSize.Children.Add(_header,
				Constraint.Constant (0),
				Constraint.Constant (0),
				Constraint.RelativeToParent (parent => {
					return parent.Width;
				}),
				Constraint.Constant (LayoutHelper.DATA_HEADER_HEIGHT));

			// The list starts at the header's bottom edge and fills the rest: with a header at Y 0
			// and 40 high in a 600-high page, the list sits at 40 and is 560 high.
			layoutForScreenSize.Children.Add(_storesSummaryView,
				Constraint.Constant (0),
				Constraint.RelativeToView (_header, (parent, sibling) => {
					return sibling.Y + sibling.Height;
				}),
				Constraint.RelativeToParent (parent => {
					return parent.Width;
				}),
				Constraint.RelativeToView (_header, (parent, sibling) => {
					return parent.Height - sibling.Y - sibling.Height;
				}));
				

			Content = layoutForScreenSize;

			Appearing += OnPageAppearing;
			Disappearing += OnPageDisappearing;
		}

		/// <summary>
		/// The header is built before the footer because the footer's width is summed from the
		/// header's columns.
		/// </summary>
		void BindData()
		{
			_itemData.Clear();
			BuildHeaderGrid ();
			foreach (var item in App.StoreData.GetSummaryData()) {
				item.Width = _width;
				_itemData.Add (item);
			}
			BuildItemFooter ();
		}

		/// <summary>
		/// Adds a footer only when the server reports more stores than the maximum shown. With
		/// storeCount 120 and maxStores 100 the text is "Showing 100 of 120 stores...". Missing
		/// keys or unparsable values leave 0, and 0 of 0 shows no footer.
		/// </summary>
		void BuildItemFooter()
		{
			var serverMaxCount = 0;
			var serverStoreCount = 0;

			// Clearing the footer first also keeps it removed when the method returns early.
			_storesSummaryView.Footer = null;//Need to remove the item footer before adjusting display

			if (App.ServerVersionInfo != null) {
				if(App.ServerVersionInfo.ContainsKey ("storeCount")) 
					int.TryParse (App.ServerVersionInfo ["storeCount"],	out serverStoreCount);

				if(App.ServerVersionInfo.ContainsKey ("maxStores")) 
					int.TryParse (App.ServerVersionInfo ["maxStores"],	out serverMaxCount);
			}

			if (serverStoreCount <= serverMaxCount) 
				return;
			
			// Each header column uses an absolute width, so this sum is the header's total width.
			var gridWidth = _header.ColumnDefinitions.Sum (
				col => {
					return col.Width.Value;
				});

			var backgroundColor = Color.White;

			// An even number of rows gives the tinted color and an odd number gives white.
			if (_itemData.Count % 2 == 0)
				backgroundColor = Color.FromHex ("FFF6E6");

			var itemfooter = new Grid {
				BackgroundColor = Color.Transparent,
				ColumnSpacing = 0,
				RowSpacing = 0,
			};

			//We need a bit of padding on the left, filling the 20px (height requested)
			itemfooter.RowDefinitions.Add (new RowDefinition {
				Height = new GridLength (20, GridUnitType.Absolute),
			});
			// The three columns add up to the header width: 5 + (gridWidth - 6) + 1 = gridWidth.
			itemfooter.ColumnDefinitions.Add (new ColumnDefinition { 
				Width = new GridLength (5, GridUnitType.Absolute),
			});
			itemfooter.Children.Add (
				new BoxView {
					Color = backgroundColor,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
				}, itemfooter.ColumnDefinitions.Count-1, 	0);

			itemfooter.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (gridWidth-6, GridUnitType.Absolute) });
			itemfooter.Children.Add (
				new Label {
					Text = string.Format ("Showing {0} of {1} stores...", serverMaxCount, serverStoreCount),
					FontSize = 11,
					VerticalTextAlignment = TextAlignment.Center,
					BackgroundColor = backgroundColor,
					TextColor = Color.Black,
				}, itemfooter.ColumnDefinitions.Count-1,	0);

			itemfooter.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Absolute) });
			var leftSideFooterBorder = new BoxView {
				BackgroundColor = Color.FromHex ("C8CACB"),
			};
			itemfooter.Children.Add (leftSideFooterBorder, itemfooter.ColumnDefinitions.Count - 1, 0);
			// The right-hand border spans both the text row and the bottom border row.
			Grid.SetRowSpan (leftSideFooterBorder, 2);


			//Bottom border of footer
			itemfooter.RowDefinitions.Add (new RowDefinition {
				Height = new GridLength (2, GridUnitType.Absolute),
			});
			var horizontalFooterBorder = new BoxView {
				Color = Color.FromHex ("FFE4AA"),
				WidthRequest = 1,
			};
			// The bottom border starts in column 0 of row 1 and is spanned across all three
			// columns below.
			itemfooter.Children.Add (horizontalFooterBorder, 0, 1);
			//GridSpan will extend the highlighted border to the entire row
			Grid.SetColumnSpan (horizontalFooterBorder, itemfooter.ColumnDefinitions.Count);

			_storesSummaryView.Footer = itemfooter;
		}

		/// <summary>
		/// Rebuilds the header from scratch: a 5-wide pad, the store name column and its divider,
		/// then one data column, spacer and divider per label while the next data column still
		/// fits. With fixed columns of 150, each label adding 80+4+1, and a width of 320: 150+80
		/// fits (total 235), 235+80=315 fits (total 320), and 320+80 &gt; 320 stops. Row 1 is a
		/// yellow line across every column.
		/// </summary>
		void BuildHeaderGrid()
		{
			var summaryHeaderValues = App.StoreData.GetSummaryHeaderLabels();

			_header.Children.Clear ();
			_header.ColumnDefinitions.Clear ();
			_header.RowDefinitions.Clear ();

			_header.RowDefinitions.Add (new RowDefinition {
				Height = new GridLength (20, GridUnitType.Absolute),
			});

			_header.ColumnDefinitions.Add(new ColumnDefinition { 
				Width = new GridLength(5, GridUnitType.Absolute),
			});

			//next item is store width
			_header.ColumnDefinitions.Add (new ColumnDefinition	{
				Width = new GridLength (LayoutHelper.STORE_NAME_COLUMN_WIDTH, GridUnitType.Absolute),	
			});

			_header.Children.Add (
				new Label {
					Text = Labels.Store,
					FontSize = 11,
					VerticalTextAlignment = TextAlignment.Center,
					BackgroundColor = Color.Transparent,
					TextColor = Color.White,
				},	1,	0);

			//next item is the store divider bar...width set to 2
			_header.ColumnDefinitions.Add (new ColumnDefinition {
				Width = new GridLength(LayoutHelper.STORE_NAME_COLUMN_DIVIDER, GridUnitType.Absolute),
			});
			_header.Children.Add (new BoxView {
				BackgroundColor = Color.FromHex ("D5D6D7"),
			},	2,	0);

			bool haveRoomForAllHeaders = true;
			foreach (var label in 	summaryHeaderValues) {

				// Only the data column's width is checked against the remaining room, not its
				// spacer and divider.
				if (_header.ColumnDefinitions.Sum (
					v => {
						return v.Width.Value;
					}) + LayoutHelper.DATA_COLUMN_WIDTH > _width) {

					haveRoomForAllHeaders = false;
					break;
				}

				_header.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (LayoutHelper.DATA_COLUMN_WIDTH, GridUnitType.Absolute),
				});

				_header.Children.Add (
					new Label {
						Text = label,
						FontSize = 11,
						VerticalTextAlignment = TextAlignment.Center,
						HorizontalTextAlignment = TextAlignment.Center,
						BackgroundColor = Color.Transparent,
						TextColor = Color.White,
					}, _header.ColumnDefinitions.Count - 1, 0);

				_header.ColumnDefinitions.Add (
					new ColumnDefinition { 
						Width = new GridLength (LayoutHelper.DATA_COLUMN_SPACER, GridUnitType.Absolute),
					});

				_header.ColumnDefinitions.Add (
					new ColumnDefinition{
						Width = new GridLength (LayoutHelper.DATA_COLUMN_DIVIDER, GridUnitType.Absolute),
					});

				//this is the divider bar in between grid items
				_header.Children.Add (new BoxView {
					BackgroundColor = Color.FromHex ("C8CACB"),
				}, _header.ColumnDefinitions.Count - 1, 0);
			}

			// After an early stop, one more unlabeled data-width column is added, which also
			// widens the footer that is summed from these columns.
			if (!haveRoomForAllHeaders) {

				_header.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (LayoutHelper.DATA_COLUMN_WIDTH, GridUnitType.Absolute),
				});
	
			}
			
			_header.RowDefinitions.Add (new RowDefinition {
				Height = new GridLength (LayoutHelper.DATA_HEADER_BOTTOM_BORDER_HEIGHT, GridUnitType.Absolute),
			});

			//bottom line of header is a yellow line
			var bottomYellowHeaderLine = new BoxView {
				Color = Color.FromHex ("FFC425"),
				WidthRequest = 1,
			};

			_header.Children.Add (bottomYellowHeaderLine, 0, 1);

			//GridSpan will extend the highlighted border to the entire row
			Grid.SetColumnSpan (bottomYellowHeaderLine, _header.ColumnDefinitions.Count);
		}

		/// <summary>
		/// Cancels the pending load. _cancel is cleared only here after a cancel, or in
		/// GetStoreData after the load that made it finishes.
		/// </summary>
		void CancelLongRunningTask()
		{
			//Stop current task if we are processing and a new asynch call request is made
			if (_cancel != null && !_cancel.IsCancellationRequested) {
				// If the fetch ends as cancelled, LoadPage ignores the resulting
				// TaskCanceledException.
				_cancel.Cancel ();
				_cancel = null;
			}	
		}

		/// <summary>
		/// Runs the fetch on a thread pool thread. The second argument asks for a fresh fetch only
		/// on the first load or after a date change. If the fetch throws, the flags below are not
		/// cleared, so the next load asks for a fresh fetch again.
		/// </summary>
		async Task GetStoreData()
		{	
			// A new source is made for each load, and the lambda keeps its own, since the field
			// may be cleared or replaced while the load runs.
			var cancel = _cancel = new CancellationTokenSource ();

			await Task.Run (
				() => {
					return App.StoreData.GetStoreData (cancel.Token, _firstTime || _businessDateChanged);
				}, cancel.Token);

			//We do not want to keep pulling data upon screen toggle unless business date changed
			_firstTime = false;
			_businessDateChanged = false;
			// The field is cleared only if no newer load has replaced it while this one ran.
			if (_cancel == cancel)
				_cancel = null;
		}


		/// <summary>
		/// Marks the list as refreshing and sets the title, then fetches and binds. A cancelled
		/// fetch ends quietly, four exception types are kept for an error page, and any other
		/// exception is rethrown.
		/// </summary>
		async Task LoadPage ()
		{
			Exception caught = null;
			_storesSummaryView.IsRefreshing = true;
			Title = string.Format(Labels.StoreSummary, App.BusinessDate.TitleDate());

			try {
				await GetStoreData();
				BindData ();
			} catch (TaskCanceledException) {
				//ignored: the task is only cancelled when the user is switching pages
			} catch(Exception e) {
				if (e is RtiTimeoutException || 
					e is NetworkInterruptionException || 
					e is ServerInternalErrorException ||
					e is InvalidCredentialsException) {
							caught = e;
				} else {
					throw;
				}
			} finally {
				_storesSummaryView.IsRefreshing = false;
			}

			// The error page opens after the finally, so refreshing is already cleared.
			if (caught != null) {
				var errorMessage = caught.Message;
				// Other errors show the exception message, which ErrorPage splits into title and
				// body if it holds a pipe.
				if (caught is InvalidCredentialsException)
					errorMessage = Labels.CredentialsExpired;
				

				// Passing true makes the error page's button replace the main page with the login
				// page.
				await Navigation.PushModalAsync (new ErrorPage (errorMessage, Labels.OK, true));
			}

		}
	
		/// <summary>
		/// Each appearance reloads, but a fresh fetch is requested only on the first load or after
		/// a date change.
		/// </summary>
		async void OnPageAppearing(object sender, EventArgs eventArgs)
		{
			await LoadPage ();
		}

		void OnPageDisappearing (object sender, EventArgs e)
		{
			CancelLongRunningTask ();
		}

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);

			// Rotating from 320 to 568 wide rebuilds the header with more columns from the data
			// already loaded.
			if (width == _width)
				return;

			_width = width;

			// Before the first load, only the width is recorded; BindData uses it once the data
			// arrives.
			if (_itemData.Count <= 0)
				return;
			
			BindData ();
		}
	}
}
