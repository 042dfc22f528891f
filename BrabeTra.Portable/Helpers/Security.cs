namespace BrabeTra.Portable.Helpers
{
    using System;
    using System.Threading.Tasks;

    using Dependencies;
    using Exceptions;

    using Xamarin.Forms;

    /// <summary>
    ///     Provides secure credentials retrieval from the Operating System or Xamarin.Forms dependency service.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Settings key name; changing it orphans any username already saved on the device.
        /// </summary>
        private const string LOGIN_USERNAME_KEY = "LOGIN_USERNAME_KEY";

        /// <summary>
        /// Holds the current session's credentials in memory; it is replaced by
        /// RetrieveCredentials, filled in place by StoreCredentials and dropped by ClearCredentials.
        /// </summary>
        private static Credential _credential;

        /// <summary>
        ///     Gets the credentials from in memory if exists, otherwise checks local storage.
        /// </summary>
        /// <value>
        ///     The stored credentials.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     localStorage
        /// </exception>
        public static Credential Credentials
        {
            get
            {
                // Reloads from storage on every read while the cached credential is empty, so a
                // device with nothing remembered queries storage each time.
                if (_credential == null || _credential.IsEmpty)
                {
                    // Throws ArgumentOutOfRangeException when no ILocalStorage dependency is
                    // registered, so this getter can throw.
                    RetrieveCredentials();
                }

                return _credential;
            }
        }

        /// <summary>
        ///     Clears the credentials.
        /// </summary>
        public static void ClearCredentials()
        {
            ILocalStorage storage = DependencyService.Get<ILocalStorage>();
            // The stored password is cleared only for a non-empty in-memory username; the settings
            // below are reset regardless.
            if (storage != null && _credential != null && !_credential.IsEmpty)
            {
                storage.ClearPassword(_credential.Username);
            }

            // An empty username is the marker RetrieveCredentials checks to skip storage lookup.
            Settings.LoginUsername = string.Empty;
            Settings.ClientContext = null;
            App.ClientContext = null;
            _credential = null;
        }

        /// <summary>
        ///     Retrieves the credentials from storage.
        /// </summary>
        private static void RetrieveCredentials()
        {
            ILocalStorage localStorage = DependencyService.Get<ILocalStorage>();
            if (localStorage == null)
            {
                // Thrown before the cached credential is replaced, so a failure leaves the
                // previous value in place.
                throw new ArgumentOutOfRangeException("localStorage", "cannot be null");
            }

            _credential = new Credential();
            // Compared with string.Empty by value, so a null username setting does not take this
            // early return.
            if (Settings.LoginUsername == string.Empty)
            {
                return;
            }

            _credential.Username = Settings.LoginUsername;
            _credential.Password = localStorage.RetrievePassword(_credential.Username);
        }

        /// <summary>
        ///     RTI user authentication.
        /// </summary>
        /// <returns>
        ///     An awaitable task.
        /// </returns>
        /// <exception cref="ClientNotConfiguredException"></exception>
        /// <exception cref="InvalidCredentialsException"></exception>
        /// <exception cref="IncorrectSelleVioVersionException"></exception>
        /// <exception cref="UserNotConfiguredException"></exception>
        /// <exception cref="ServerInternalErrorException"></exception>
        /// <exception cref="BrabeTra.Portable.Exceptions.NetworkInterruptionException"></exception>
        /// <exception cref="BrabeTra.Portable.Exceptions.RtiTimeoutException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static async Task Login()
        {
            // Uses whatever Credentials yields, which may be an empty credential when nothing was
            // remembered.
            Credential credential = Credentials;
            await Login(credential.Username, credential.Password);
        }

        /// <summary>
        ///     RTI user authentication.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="remember">True to remember the password.</param>
        /// <returns>
        ///     An awaitable task.
        /// </returns>
        /// <exception cref="ClientNotConfiguredException"></exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        /// <exception cref="InvalidCredentialsException">Username or password is incorrect.</exception>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="NetworkInterruptionException"></exception>
        /// <exception cref="RtiTimeoutException"></exception>
        /// <exception cref="ServerInternalErrorException">Unhandled However Documented HTTP-500 status</exception>
        /// <exception cref="WebException">An error occurred using the HTTP protocol on the URL successfully sent from Scheme Object to the SelleVio server. </exception>
        /// <exception cref="ArgumentOutOfRangeException">OS Storage was null on a remember user request.</exception>
        public static async Task Login(string username, string password, bool remember = false)
        {
            // Cleared first so a failed login leaves no stale result from an earlier attempt.
            App.LoginResult = null;
            var web = new Web(false, username, password);
            App.LoginResult = await web.CallLoginEndpoint();
            // Runs only after the endpoint call returns, so credentials are never stored for a
            // login that threw.
            StoreCredentials(username, password, remember);
        }

        /// <summary>
        ///     Stores the credentials in the device.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="remember">True to remember the username and password.</param>
        /// <exception cref="ArgumentOutOfRangeException">localStorage</exception>
        private static void StoreCredentials(string username, string password, bool remember = false)
        {
            if (_credential == null)
            {
                _credential = new Credential();
            }

            // always store the current session
            _credential.Username = username;
            _credential.Password = password;

            // Without remember the credentials live only in memory for this session.
            if (!remember)
            {
                return;
            }

            // remember optional above
            Settings.LoginUsername = username;
            // The username setting is written before the storage check, so a missing storage
            // service leaves a username saved with no password.
            ILocalStorage localStorage = DependencyService.Get<ILocalStorage>();
            if (localStorage == null)
            {
                throw new ArgumentOutOfRangeException("localStorage", "cannot be null");
            }

            localStorage.StorePassword(username, password);
        }
    }
}
