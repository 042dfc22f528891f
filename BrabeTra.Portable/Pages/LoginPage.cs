/*
 * Builds the sign-in screen in code and runs the sign-in sequence when the button is tapped.
 * OnOkClicked hides the form behind a spinner and looks up the client context for the typed
 * company. It then signs in with a combined company and user name and fetches the server version,
 * raising LoginSucceeded only after all three succeed. Known failure types are shown on a modal
 * ErrorPage and the form is restored, while other exceptions propagate. The remember-me switch is
 * passed to Security.Login and also decides whether the client context is written to Settings.
 */
using System;
using System.Threading.Tasks;
using TaltaLor.Dto.Models.Mobile;
using BrabeTra.Portable.Controls;
using BrabeTra.Portable.Exceptions;
using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Styles;
using BrabeTra.Resources;
using Xamarin.Forms;

namespace BrabeTra.Portable.Pages
{
    public class LoginPage : ContentPage
    {
        readonly Entry _company;
        readonly Entry _password;
        readonly Switch _rememberMe;
        readonly Entry _username;
        readonly Button _login;
        readonly ActivityIndicator _activity;
        /// <summary>
        /// Holds every input and the login button, so one IsVisible switch hides or shows the whole
        /// form while a request runs.
        /// </summary>
        readonly StackLayout _controlStack;

        public LoginPage()
        {
            _login = new Button { Text = Labels.Login, AutomationId = "btnSubmit" };
            
            // The handler is attached once here; OnOkClicked blocks a second tap by disabling the
            // button, not by detaching the handler.
            _login.Clicked += OnOkClicked;

            _company = new Entry {Keyboard = Keyboard.Plain, AutomationId = "txtCompany"};
            _username = new Entry {Keyboard = Keyboard.Plain, AutomationId = "txtUserName" };
            _password = new Entry { IsPassword = true, AutomationId = "txtPassword" };

            // If the resource entry isn't a Style, the as cast gives null and the labels fall back
            // to default styling.
            var loginLabelStyle = Application.Current.Resources[OverrideStyle.LOGIN_LABEL] as Style;

            var compLbl = new Label { Text = Labels.Company, Style = loginLabelStyle };
            var userLbl = new Label { Text = Labels.Username, Style = loginLabelStyle };
            var passLbl = new Label { Text = Labels.Password, Style = loginLabelStyle };
            var rmbrLbl = new Label
            {
                Text = Labels.RememberMe,
                Style = loginLabelStyle,
                VerticalOptions = LayoutOptions.End
            };

            _rememberMe = new RtiSwitch();

            var rmbrStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Children = { rmbrLbl, _rememberMe }
            };

            var versionLabel = new Label
            {
                Text = $"{Labels.Version} {About.GetAppVersion()}",
                HorizontalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources[OverrideStyle.COPYRIGHT_LABEL] as Style
            };

            // The year is read once when the page is built, and the label keeps it until a new
            // LoginPage is created.
            var copyrightLabel = new Label
            {
                Text = string.Format(Labels.Copyright, DateTime.Now.Year),
                HorizontalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources[OverrideStyle.COPYRIGHT_LABEL] as Style
            };

            BackgroundColor = Color.FromRgb(230,233,235);

            // Starts hidden and idle; OnOkClicked turns it on only while a sign-in attempt runs.
            _activity = new ActivityIndicator {IsVisible = false, IsRunning = false};

            _controlStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Children = { userLbl, _username, passLbl,  _password, compLbl, _company, rmbrStack , _login }
            };

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent,
                    Children = {
                        new Image { Source = "sellevio_logo_color" },
                        _activity,
                        _controlStack,
                        copyrightLabel,
                        versionLabel
                    }
                }
            };
        }

        /// <summary>
        /// Re-enables the button each time the page shows again, for example after returning from
        /// another page.
        /// </summary>
        protected override void OnAppearing()
        {
            _login.IsEnabled = true;
        }

        /// <summary>
        /// Raised only when the company check, client-context lookup, sign-in and version fetch
        /// have all finished without throwing.
        /// </summary>
        public event EventHandler LoginSucceeded;
        private async void OnOkClicked(object sender, EventArgs e)
        {
            // The form is hidden and the button disabled before any await, so a second tap can't
            // start an overlapping attempt.
            _controlStack.IsVisible = false;
            _login.IsEnabled = false;
            _activity.IsVisible = true;
            _activity.IsRunning = true;
            // An Entry's Text is null until something is typed; replacing null with empty text
            // keeps the Trim calls below from throwing.
            _company.Text = _company.Text ?? "";
            _username.Text = _username.Text ?? "";
            _password.Text = _password.Text ?? "";
            Exception caught = null;

            // Builds the login name from the trimmed parts, so company "north " and user " ops"
            // give "north.ops"; the password is sent untrimmed.
            var usr = _company.Text.Trim() + "." + _username.Text.Trim();
            var pwd = _password.Text;

            try
            {
                // A blank or whitespace-only company is rejected before any network call, with the
                // same exception type as bad credentials.
                if (_company.Text.Trim().Length < 1)
                    throw new InvalidCredentialsException(Labels.InvalidLogin);

                // Order matters: App.ClientContext is set from the company lookup before
                // Security.Login runs, and the version is fetched only after sign-in.
                await PhoneHome();

                await Login(usr, pwd);

                await CheckVersion();
                if (LoginSucceeded != null)
                    LoginSucceeded(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                // Only these exception types become an error dialog; any other exception is
                // rethrown from this async void handler, and the form-restoring steps at the end
                // are not reached.
                if (exc is RtiTimeoutException || exc is ClientNotConfiguredException
                    || exc is UserNotConfiguredException || exc is IncorrectSelleVioVersionException
                    || exc is NetworkInterruptionException || exc is InvalidCredentialsException
                    || exc is ServerInternalErrorException)
                    caught = exc;
                else
                    throw;
            }

            if (caught != null)
            {
                // Timeouts, network drops, bad credentials and server errors get a Try Again
                // button; the configuration and version errors get OK.
                var btnText = caught is RtiTimeoutException
                    || caught is NetworkInterruptionException
                    || caught is InvalidCredentialsException
                    || caught is ServerInternalErrorException
                        ? Labels.TryAgain
                        : Labels.OK;

                // PushModalAsync completes once the page is pushed, so the form below is restored
                // underneath the dialog straight away.
                await Navigation.PushModalAsync(new ErrorPage(caught.Message, btnText, false));
            }

            // Also reached after success, so the form and button come back even after
            // LoginSucceeded has fired.
            _activity.IsRunning = false;
            _activity.IsVisible = false;
            _controlStack.IsVisible = true;
            _login.IsEnabled = true;
        }

        private static async Task CheckVersion()
        {
            // Stores the version endpoint's result in App.ServerVersionInfo for other code to
            // read.
            App.ServerVersionInfo = await new Web().CallVersionEndpoint();
        }

        private async Task Login(string usr, string pwd)
        {
            // Passes the remember-me state as it is at the moment of this call.
            await Security.Login(usr, pwd, _rememberMe.IsToggled);
        }

        private async Task PhoneHome()
        {
            // Looks up the context with the trimmed company name, the same value that prefixes the
            // login name.
            ClientContextModel ctx = await new Web(false, true).CallClientContextEndpoint(_company.Text.Trim());

            // A null result keeps any earlier App.ClientContext and skips saving; sign-in then
            // goes ahead anyway.
            if (ctx == null) return;
            App.ClientContext = ctx;

            // Persisted to Settings only when remember-me is on; otherwise only App.ClientContext
            // holds it.
            if (_rememberMe.IsToggled)
            {
                Settings.ClientContext = ctx;
            }
        }
    }
}
