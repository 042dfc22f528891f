/*
 * Provides the shared setup for tests that drive the app on a phone, plus a small HTTPS server for
 * network tests. The static constructor sends XDG_DATA_HOME to a folder under the temp directory
 * that is separate for each test process. Reset rebuilds the app's global state, and Start calls
 * it before launching a Phone, so Run, LogIn and Screen need Start first. StatusServer listens on
 * a loopback port chosen by the OS and answers over TLS with the certificate named by
 * SSL_CERT_FILE. For each connection it reads the request headers and body, counts the request,
 * and replies with its current Status and Body.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrabeTra.Host;
using BrabeTra.Portable;
using BrabeTra.Portable.DataAccess;
using BrabeTra.Portable.Helpers;
using TaltaLor.Dto.Models.Mobile;
using Xamarin.Forms;
using Xunit;

namespace BrabeTra.Tests
{
    /// <summary>
    /// Starts the app on the host's phone against the server that the README's test command runs,
    /// after resetting the state that the app keeps between starts.
    /// </summary>
    public abstract class PhoneTest
    {
        static PhoneTest()
        {
            // Runs once, before any member of PhoneTest is used. Adding the process id keeps
            // concurrent test processes from sharing one data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "brabetra-tests-" + Environment.ProcessId));
        }

        /// <summary>
        /// Gives the day before today as a four-digit year, a two-digit month and a two-digit day,
        /// separated by dashes.
        /// </summary>
        protected static string Yesterday => DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

        protected Phone Phone { get; set; }

        protected static void Reset(string platform = "Android", TimeSpan rolloverTime = default)
        {
            // Collecting and then waiting for finalizers lets objects left from the previous test
            // finish finalizing before new global state is put in place.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Every line here replaces shared static state, so tests must not overlap; the
            // assembly-level CollectionBehavior turns off parallel runs for this reason.
            Device.PlatformServices = new HostPlatform(platform, new UiContext());
            Security.ClearCredentials();
            Settings.RolloverTime = rolloverTime;
            App.StoreData = new Store();
        }

        protected Phone Start(string platform = "Android", TimeSpan rolloverTime = default)
        {
            Reset(platform, rolloverTime);
            // The started phone is kept in Phone for later calls; until Start runs, Phone is null.
            return Phone = Phone.Start(platform);
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                // A null result means the command succeeded. The first non-null result fails the
                // test, and the remaining commands are not sent.
                Assert.Null(Phone.Execute(command));
            }
        }

        protected void LogIn(string company = "acme", string user = "bob", string password = "secret", bool remember = false)
        {
            Run("type txtCompany " + company, "type txtUserName " + user, "type txtPassword " + password);
            if (remember)
            {
                // The toggle command is sent only when remember is true, after the credentials are
                // typed and before Login is tapped.
                Run("toggle");
            }
            Run("tap Login");
        }

        /// <summary>
        /// Read again on each access, so it shows the screen after the latest command or layout.
        /// </summary>
        protected string Screen => Phone.Screen();
    }

    /// <summary>
    /// A server on another localhost port, with the server stand-in's certificate, that answers
    /// every request with the status and body it is given, and counts the requests.
    /// </summary>
    public sealed class StatusServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port. Context reads the chosen port from LocalEndpoint
        /// after Start.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        readonly X509Certificate2 _certificate;
        /// <summary>
        /// Answer runs concurrently for each connection, so this counter is only changed through
        /// Interlocked.
        /// </summary>
        int _requests;

        public StatusServer(int status = 200, string body = "")
        {
            var certificate = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            // The private key must be a file named key.pem in the same folder as the certificate.
            _certificate = X509Certificate2.CreateFromPemFile(certificate, Path.Combine(Path.GetDirectoryName(certificate), "key.pem"));
            Status = status;
            Body = body;
            _listener.Start();
            // Accept is not awaited, so the constructor returns while connections are handled in
            // the background.
            _ = Accept();
        }

        /// <summary>
        /// Read only when a response is written, so a change affects only the requests that follow
        /// it.
        /// </summary>
        public int Status { get; set; }

        public string Body { get; set; }

        public int Requests => _requests;

        /// <summary>
        /// Dns carries localhost and the port the listener was actually given.
        /// </summary>
        public ClientContextModel Context => new ClientContextModel
        {
            Name = "test",
            Ad = "TEST",
            Dns = "localhost:" + ((IPEndPoint)_listener.LocalEndpoint).Port
        };

        /// <summary>
        /// Stopping the listener makes the pending accept throw, and the catch below then ends the
        /// Accept loop.
        /// </summary>
        public void Dispose() => _listener.Stop();

        async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                // Each connection gets its own task, so a slow client does not hold up accepting
                // others.
                _ = Answer(client);
            }
        }

        async Task Answer(TcpClient client)
        {
            using (client)
            using (var stream = new SslStream(client.GetStream()))
            {
                await stream.AuthenticateAsServerAsync(_certificate);
                var request = new StringBuilder();
                var buffer = new byte[4096];
                int headEnd;
                // Keeps reading until the blank line that ends the headers has arrived; headEnd is
                // where that line starts in the text read so far.
                while ((headEnd = request.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal)) < 0)
                {
                    request.Append(Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer)));
                }
                var length = request.ToString().Split("\r\n").FirstOrDefault(h => h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
                // The body bytes still due are Content-Length minus what already arrived after the
                // 4-character separator. For example, Content-Length: 20 with 8 characters past
                // the separator leaves 12 to read. Substring(15) skips the 15 characters of
                // "Content-Length:".
                var remaining = (length == null ? 0 : int.Parse(length.Substring(15))) - (request.Length - headEnd - 4);
                while (remaining > 0)
                {
                    remaining -= await stream.ReadAsync(buffer);
                }
                // The request is counted only after it has been read in full, and before the reply
                // is sent.
                Interlocked.Increment(ref _requests);
                var body = Encoding.UTF8.GetBytes(Body);
                // Content-Length is the UTF-8 byte count of Body, and Connection: close ends the
                // exchange after this reply. The reason phrase is always "Status", whatever the
                // code.
                await stream.WriteAsync(Encoding.ASCII.GetBytes(
                    $"HTTP/1.1 {Status} Status\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(body);
            }
        }
    }
}
