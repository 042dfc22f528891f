/*
 * Sets up the root tab page with the store summary list and the settings page, each wrapped in its
 * own navigation page. Whenever the selected tab changes, it broadcasts a message carrying the
 * current tab's Id.
 */
using System;
using BrabeTra.Resources;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages
{
	/// <summary>
	/// Shell containing tabs with 2 inner pages
	/// Summary homepage
	/// Settings
	/// </summary>
	internal class TabContainerPage : TabbedPage
	{
		/// <summary>
		/// Subscribers must use this exact string as the message name.
		/// </summary>
		public const string TABBED_PAGE_CHANGED_MESSAGE = "TabbedPageChagedMessage";
		public TabContainerPage()
		{
			var summaryPage = new NavigationPage (new StoresSummaryListPage ()) {
				Title = Labels.Summary,
				Icon = "grid",
				BarTextColor = Color.FromHex("002454"),
			};
			
			Children.Add (summaryPage);

			var settingsPage = new NavigationPage (new SettingsPage ()) {
				Title = Labels.Settings,
				Icon = "settings",
				BarTextColor = Color.FromHex ("002454"),
			};

			Children.Add (settingsPage);

		    CurrentPageChanged += OnCurrentPageChanged;
		}

		private void OnCurrentPageChanged(object sender, EventArgs args)
		{
			// Notify subscribers which tab page is now current
			MessagingCenter.Send(this, TABBED_PAGE_CHANGED_MESSAGE, CurrentPage.Id.ToString());
		}
	}
}
