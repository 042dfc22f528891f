/*
 * Builds a full-screen error page from one message string. A "title|content" message is split at
 * the pipe into a large title and a smaller body. Any other message becomes the body under the
 * default title. The single button either replaces the application's main page with the login page
 * or pops this page off the modal stack, as the constructor flag chooses.
 */
using System;
using BrabeTra.Resources;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages
{
	/// <summary>
	/// Error page that can be thrown at user.
	/// Will return to login page upon clicking the button if specified, or
	/// close this modal page otherwise
	/// </summary>
	public class ErrorPage : ContentPage
	{
		public ErrorPage (string message, string buttonText, bool returnToLoginPage = false)
		{
			BackgroundColor = Color.FromHex ("002454");
			BackgroundImage = "nosignal";
			var messageTitle = Labels.OhNo;
			var messageContent = string.Empty;

			// Only the first two pipe-separated parts are used, so "Timeout|Try again|later" gives
			// title "Timeout" and body "Try again".
			if (message.Contains ("|")) {
				
				messageTitle = message.Split ('|') [0];
				messageContent = message.Split ('|') [1];
			} else {
				messageContent = message;
			}

			// An empty title part, as in "|Server down", falls back to the default title.
			var title = new Label {
				Text = String.IsNullOrEmpty(messageTitle)? Labels.OhNo : messageTitle,
				FontSize = 60,
				TextColor = Color.White,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
			};

			var messageLabel = new Label {
				Text = messageContent,
				FontSize = 21,
				TextColor = Color.White,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
			};

			var okay = new Button {
				Text = buttonText,
				BackgroundColor = Color.White,
				TextColor = Color.FromHex ("7E8083"),
			};

			okay.Clicked += (a, b) => {

				// Setting MainPage replaces the root page instead of going back through the modal
				// stack, so no pop is done on this path.
				if(returnToLoginPage)
					Application.Current.MainPage = App.LoadLoginPage();
				else
					Navigation.PopModalAsync ();
			};

			var stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Transparent,
				Padding = new Thickness (50, 25),
				Spacing = 25
			};

			stackLayout.Children.Add (title);
			stackLayout.Children.Add (messageLabel);
			stackLayout.Children.Add (okay);

			Content = stackLayout;
		}
	}
}
