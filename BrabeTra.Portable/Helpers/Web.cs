namespace BrabeTra.Portable.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Exceptions;

    using Newtonsoft.Json;

    using BrabeTra.Resources;

    using TaltaLor.Dto.Models.Mobile;

    /// <summary>
    ///     Interacts with the server.
    /// </summary>
    public class Web
    {
        /// <summary>
        ///     The api version segment of the uri.
        /// </summary>
        /// <remarks>Do not make this public.</remarks>
        private const string API_VERSION = "v1";

        /// <summary>
        /// Base path; with API_VERSION it gives "/TaltaLor.mobile/api/v1/" and the trailing
        /// slash lets relative endpoint paths resolve under it.
        /// </summary>
        private const string API_URN = "/TaltaLor.mobile/api/";

        /// <summary>
        ///     The uri format consolidating store and chart.
        /// </summary>
        private const string CHART_URI = "stores/{0}/charts/{1}";

        private const string STORE_URI = "stores/";

        private const string VERSION_URI = "version/";

        private const string LOGIN_URI = "users/current";

        private const string CONTEXT_URI = "clients/{0}/context";

        /// <summary>
        ///     The maximum number of attempts to make on the Http call.
        /// </summary>
        /// <remarks>Do not make this public.</remarks>
        private const int MAX_TRIES = 2;

        /// <summary>
        ///     The http timeout in seconds
        /// </summary>
        private const int DEFAULT_TIMEOUT = 45;

        /// <summary>
        ///     Whether the api version is part of the base address.
        /// </summary>
        private readonly bool _includeVersion;

        /// <summary>
        ///     The Basic authentication credentials.
        /// </summary>
        private readonly Credential _credentials;

        /// <summary>
        ///     The Http client.
        /// </summary>
        private HttpClient _client;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Web"/> class.
        /// </summary>
        public Web()
            : this(true)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Web"/> class using default 
        ///     credentials. 
        /// </summary>
        /// <param name="includeVersion">if set to <c>true</c> [include version].</param>
        /// <param name="anonymous">if set to <c>true</c> [anonymous] ignore credentials.</param>
        /// <exception cref="ArgumentOutOfRangeException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">IWebProxy parameter must not be null</exception>
        public Web(bool includeVersion, bool anonymous = false)
        {
            // Only the login call passes false, so users/current is resolved without the "v1/"
            // segment.
            _includeVersion = includeVersion;
            // Reading Security.Credentials may touch local storage and throw when no storage
            // service is registered.
            _credentials = anonymous ? null : Security.Credentials;
            GetClient();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Web"/> class.
        /// </summary>
        /// <param name="includeVersion">if set to <c>true</c> [include version].</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <exception cref="ArgumentOutOfRangeException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">IWebProxy parameter must not be null</exception>
        public Web(bool includeVersion, string username, string password)
        {
            _includeVersion = includeVersion;
            _credentials = new Credential { Username = username, Password = password };
            GetClient();
        }

        /// <summary>
        ///     Initializes an Http client with default request headers.
        /// </summary>
        private void GetClient()
        {
            var handler = new HttpClientHandler() { AllowAutoRedirect = false };
            // Username and Password must be non-null here or Length throws; App.ClientContext must
            // also be set when both are non-empty.
            if (_credentials != null && _credentials.Username.Length > 0 && _credentials.Password.Length > 0)
            {
                handler.Credentials = new NetworkCredential(_credentials.Username, _credentials.Password, App.ClientContext.Ad);
            }

            // Redirects are disabled by the handler, so a redirect status reaches CallEndpoint as
            // a non-success response.
            _client = new HttpClient(handler)
            {
                BaseAddress = _includeVersion ? new Uri(App.Url + API_URN + API_VERSION + "/") : new Uri(App.Url + API_URN),
                Timeout = TimeSpan.FromSeconds(DEFAULT_TIMEOUT)
            };

            // The Basic header is sent whenever a credential object exists, even with empty
            // username or password.
            if (_credentials != null)
            {
                var byteArray = Encoding.UTF8.GetBytes(string.Format("{0}:{1}", _credentials.Username, _credentials.Password));
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(byteArray));
            }

            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        ///     Gets html data in JSON format for a specified chart asynchronously.  Optionally pass a store number in the short
        ///     form "n9999".
        /// </summary>
        /// <param name="cancel">The cancel.</param>
        /// <param name="storeNumber">The store number.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="businessDate">The business date.</param>
        /// <returns>
        ///     The chart data response from the server.
        /// </returns>
        public async Task<ChartData> CallChartEndpoint(
            CancellationToken cancel,
            string storeNumber,
            ChartType chart,
            DateTime businessDate)
        {
            // Example: store "n0001", chart Sales and a business date give
            // "stores/n0001/charts/Sales?busDate=" followed by the date string.
            var uriParams = string.Format(
                "{0}?busDate={1}",
                string.Format(CHART_URI, storeNumber, Enum.GetName(typeof(ChartType), chart)),
                businessDate.UsCompatibleDateString());
            var payload = await CallEndpoint(cancel, uriParams);
            return JsonConvert.DeserializeObject(payload, typeof(ChartData)) as ChartData;
        }

        /// <summary>
        ///     Call the endpoint to retrieve the server version.
        /// </summary>
        /// <returns>
        ///     A dictionary of string representing the server version along with a communicated status value.
        /// </returns>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        public async Task<Dictionary<string, string>> CallVersionEndpoint()
        {
            var payload = await CallEndpoint(CancellationToken.None, VERSION_URI);
            return JsonConvert.DeserializeObject(payload, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
        }

        /// <summary>
        ///     Call the endpoint for client context settings.
        /// </summary>
        /// <param name="companyName">Name of the company.</param>
        /// <returns>
        ///     The client context settings.
        /// </returns>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        public async Task<ClientContextModel> CallClientContextEndpoint(string companyName)
        {
            var payload = await CallEndpoint(CancellationToken.None, string.Format(CONTEXT_URI, companyName));
            return JsonConvert.DeserializeObject(payload, typeof(ClientContextModel)) as ClientContextModel;
        }

        /// <summary>
        ///     Gets the store data in JSON format based on business date.
        /// </summary>
        /// <param name="cancel">The cancel.</param>
        /// <param name="busDate">The business date.</param>
        /// <param name="stores">Optional stores for refresh.</param>
        /// <returns>
        ///     The json response from the server.
        /// </returns>
        /// <exception cref="ClientNotConfiguredException"></exception>
        /// <exception cref="InvalidCredentialsException"></exception>
        /// <exception cref="IncorrectSelleVioVersionException"></exception>
        /// <exception cref="UserNotConfiguredException"></exception>
        /// <exception cref="ServerInternalErrorException"></exception>
        /// <exception cref="NetworkInterruptionException"></exception>
        /// <exception cref="RtiTimeoutException"></exception>
        public async Task<List<StoreBinding>> CallStoreEndpoint(
            CancellationToken cancel,
            DateTime busDate,
            List<StoreData> stores = null)
        {
            var uri = string.Format("{0}?busDate={1}", STORE_URI, busDate.UsCompatibleDateString());
            var content = string.Empty;
            if (stores != null)
            {
                // A non-null list turns the call into a POST; an empty list still serializes to
                // "[]" and is posted.
                content = JsonConvert.SerializeObject(stores);
            }

            var payload = await CallEndpoint(cancel, uri, content);
            return JsonConvert.DeserializeObject(payload, typeof(List<StoreBinding>)) as List<StoreBinding>;
        }

        /// <summary>
        ///     Call the endpoint to retrieve the login status.
        /// </summary>
        /// <returns>
        ///     A dictionary of string representing the login result.
        /// </returns>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        public async Task<Dictionary<string, string>> CallLoginEndpoint()
        {
            var payload = await CallEndpoint(CancellationToken.None, LOGIN_URI);
            return JsonConvert.DeserializeObject(payload, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
        }

        /// <summary>
        ///     Calls an TaltaLor.mobile endpoint via http.  This method will retry
        ///     <see cref="MAX_TRIES" /> times before throwing an exception.
        /// </summary>
        /// <param name="cancel">
        ///     The cancellation token. <see cref="P:CancellationToken.IsCancellationRequested" /> when cancelling a task.
        /// </param>
        /// <param name="uri">
        ///     The uri. Do not include full uri. just the unique Url endpoint including querystring name/value pairs.
        /// </param>
        /// <param name="content">The payload string to be sent for an Http POST.</param>
        /// <returns>
        ///     Http content
        /// </returns>
        /// <exception cref="ClientNotConfiguredException"></exception>
        /// <exception cref="InvalidCredentialsException">Login Failure - bad Windows credentials.</exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="ServerInternalErrorException">Unhandled However Documented HTTP-500 status</exception>
        /// <exception cref="NetworkInterruptionException">Possible Network Connectivity issue</exception>
        /// <exception cref="RtiTimeoutException"></exception>
        /// <exception cref="WebException">An error occurred using the HTTP protocol on the URL successfully sent from Scheme Object to the SelleVio server. </exception>
        private async Task<string> CallEndpoint(CancellationToken cancel, string uri, string content = null)
        {
            // Starts empty and is only returned after a successful read, since every other path
            // throws or loops.
            var payload = string.Empty;
            var keepTrying = true;

            var tryCount = 0;
            while (keepTrying)
            {
                try
                {
                    tryCount++;
                    HttpResponseMessage response;
                    // An empty or null body means GET, so callers cannot POST an empty body.
                    if (string.IsNullOrEmpty(content))
                    {
                        response = await _client.GetAsync(uri, cancel);
                    }
                    else
                    {
                        var httpContent = new StringContent(content, Encoding.UTF8, "application/json");
                        response = await _client.PostAsync(uri, httpContent, cancel);
                    }

                    if (!response.IsSuccessStatusCode)
                    {
                        payload = await response.Content.ReadAsStringAsync();
                        // HandleBadHttpStatus always throws, so the continue below is never
                        // reached and non-success statuses are not retried.
                        HandleBadHttpStatus(response.StatusCode, payload);
                        continue;
                    }

                    keepTrying = false;
                    payload = await response.Content.ReadAsStringAsync();
                }
                catch (WebException e)
                {
                    // Only a WebException whose message contains "401" clears stored credentials
                    // here; other WebExceptions are retried.
                    if (e.Message.Contains("401"))
                    {
                        Security.ClearCredentials();
                        throw new InvalidCredentialsException(Labels.InvalidLogin);
                    }

                    // With MAX_TRIES of 2, one failed WebException is retried once and the second
                    // failure is reported as a network problem.
                    if (tryCount >= MAX_TRIES)
                    {
                        throw new NetworkInterruptionException(Labels.NetworkIssue);
                    }
                }
                catch (HttpRequestException)
                {
                    // HttpClient reports an unreachable server or a dropped connection this way;
                    // it is retried and reported like a failed WebException.
                    if (tryCount >= MAX_TRIES)
                    {
                        throw new NetworkInterruptionException(Labels.NetworkIssue);
                    }
                }
                catch (TaskCanceledException)
                {
                    // HttpClient reports its own timeout as a cancellation, so an uncancelled
                    // token means the 45 second timeout elapsed.
                    if (!cancel.IsCancellationRequested)
                    {
                        throw new RtiTimeoutException(Labels.Timeout);
                    }

                    // A caller-requested cancellation is rethrown unchanged so callers can tell it
                    // from a timeout.
                    throw;
                }
            }

            return payload;
        }

        /// <summary>
        ///     Interrogates the HTTP status code and throws the correct exception.
        /// </summary>
        /// <param name="status">The HTTP status code.</param>
        /// <param name="message">The payload.</param>
        /// <exception cref="ClientNotConfiguredException">Mobile not configured in XEC RtiCMobileSty.</exception>
        /// <exception cref="InvalidCredentialsException">Login Failure - bad windows credentials.</exception>
        /// <exception cref="IncorrectSelleVioVersionException">Client/Server versions do not match.</exception>
        /// <exception cref="UserNotConfiguredException">XEC not configured in SO HTM Prefs screen.</exception>
        /// <exception cref="ServerInternalErrorException">Unhandled However Documented HTTP-500 status</exception>
        /// <exception cref="NetworkInterruptionException">Possible Network Connectivity issue</exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private void HandleBadHttpStatus(HttpStatusCode status, string message)
        {
            // Every non-success status clears credentials before mapping, including 400 and 426.
            Security.ClearCredentials();
            if (status == HttpStatusCode.NotImplemented)
            {
                throw new ClientNotConfiguredException(message);
            }

            if (status == HttpStatusCode.UpgradeRequired)
            {
                throw new IncorrectSelleVioVersionException(message);
            }

            if (status == HttpStatusCode.Unauthorized)
            {
                throw new InvalidCredentialsException(Labels.InvalidLogin);
            }

            if (status == HttpStatusCode.BadRequest)
            {
                throw new NetworkInterruptionException(message);
            }

            if (status == HttpStatusCode.PreconditionFailed)
            {
                throw new UserNotConfiguredException(message);
            }

            // Statuses outside the enum raise ArgumentOutOfRangeException; all remaining defined
            // ones map to ServerInternalErrorException.
            if (!Enum.IsDefined(typeof(HttpStatusCode), status))
            {
                throw new ArgumentOutOfRangeException("status", "Value should be defined in the HttpStatusCode enum.");
            }

            throw new ServerInternalErrorException(message);
        }
    }
}
