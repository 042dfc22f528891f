namespace BrabeTra.Portable.Pages
{
    using System;
    using Helpers;
    using Resources;
    using Styles;
    using Templates;
    using Xamarin.Forms;

    public class SettingsPage : ContentPage
    {
        private readonly TimePickerCell _rolloverTime;

        public SettingsPage()
        {
            _rolloverTime = new TimePickerCell(Labels.RolloverTime, Settings.RolloverTime);
            // Saving happens only here, so a time changed in the picker is not stored until the
            // page is left.
            Disappearing += (sender, e) => { Settings.RolloverTime = _rolloverTime.Time; };
            // Fixed at 200 high and placed at the top, so the logo and labels follow directly
            // below it.
            var table = new TableView
            {
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.Start,
                Intent = TableIntent.Menu,
                Root = new TableRoot
                {
                    new TableSection
                    {
                        _rolloverTime,
                        new TextCell
                        {
                            Text = Labels.Logout,
                            Command = new Command(Logout),
                            TextColor = Color.Black
                        }
                    }
                }
            };

            Title = Labels.Settings;
            
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(239, 239, 244),
                Children =
                {
                    table,
                    new Image{Source="sellevio_logo_color"},
                    new Label
                    {
                        Text = $"{Labels.Version}: {About.GetAppVersion()}",
                        Style = Application.Current.Resources[OverrideStyle.COPYRIGHT_LABEL] as Style,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    }, 
                    new Label
                    {
                         Text = String.Format(Labels.Copyright, DateTime.Now.Year),
                         Style = Application.Current.Resources[OverrideStyle.COPYRIGHT_LABEL] as Style,
                         HorizontalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };
        }

        /// <summary>
        /// Credentials are cleared before MainPage is replaced; replacing the root page discards
        /// the current navigation stack.
        /// </summary>
        private static void Logout()
        {
            Security.ClearCredentials();
            Application.Current.MainPage = App.LoadLoginPage();
        }
    }
}
