// Stand-in for the Xamarin.Forms Android/iOS platform: the platform services, the device
// information, the system resources and the UI thread that the app runs on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrabeTra.Host;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(SystemResourcesProvider))]

namespace BrabeTra.Host
{
    public class HostPlatform : IPlatformServices
    {
        readonly UiContext _context;

        public HostPlatform(string runtimePlatform, UiContext context)
        {
            RuntimePlatform = runtimePlatform;
            _context = context;
        }

        public string RuntimePlatform { get; }

        public bool IsInvokeRequired => !_context.IsUiThread;

        /// <summary>
        /// Always Light here, whatever the device is set to; the real platforms report the system's
        /// light or dark theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _context.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _context.Post(__ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Fixed sizes stand in for the ones the real platforms take from the system fonts; the
        /// element type and useOldSizes are ignored here.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: case NamedSize.Header: return 20;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Estimates a platform view's size from its text, as a phone's fonts would measure it.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // A real renderer measures its native control, while this guesses from the text: width
            // is characters × font size × 0.55, wrapped at the width constraint, and each line is
            // 1.3 × font size high. For example, 20 characters at size 14 give a width of 154 and
            // a height of 18.2.
            Size size;
            switch (view)
            {
                case Label label:
                    size = TextSize(label.Text, label.FontSize, widthConstraint);
                    break;
                case Button button:
                    size = TextSize(button.Text, button.FontSize, widthConstraint - 32) + new Size(32, 24);
                    break;
                case Entry _:
                case DatePicker _:
                case TimePicker _:
                    size = new Size(Math.Min(200, widthConstraint), 40);
                    break;
                case Switch _:
                    size = new Size(50, 30);
                    break;
                default:
                    size = new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint));
                    break;
            }
            return new SizeRequest(size);
        }

        static Size TextSize(string text, double fontSize, double widthConstraint)
        {
            var width = (text ?? string.Empty).Length * fontSize * 0.55;
            var lines = 1.0;
            if (width > widthConstraint && widthConstraint > 0)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            return new Size(width, lines * fontSize * 1.3);
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>
        /// Every name gives Color.Default here, where the platforms look the name up among their
        /// own colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The real platforms return a working ticker, but this one throws, so any animation fails
        /// with NotSupportedException.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException("The host runs no animations.");

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The host loads no streams.");

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The host has no isolated storage.");

        /// <summary>
        /// A phone opens the link in another app; here it throws.
        /// </summary>
        public void OpenUriAction(Uri uri) => throw new NotSupportedException("The host opens no links.");

        public void QuitApplication()
        {
        }
    }

    public class HostDeviceInfo : DeviceInfo
    {
        readonly Size _screen;

        public HostDeviceInfo(Size screen) => _screen = screen;

        public override Size PixelScreenSize => _screen;

        public override Size ScaledScreenSize => _screen;

        /// <summary>
        /// Fixed at 1, so pixel and scaled sizes are equal; a real device reports its density.
        /// </summary>
        public override double ScalingFactor => 1;
    }

    /// <summary>
    /// Finds the views that a RelativeLayout bounds expression reads, so that the layout knows
    /// what it depends on.
    /// </summary>
    public class HostExpressionSearch : IExpressionSearch
    {
        public List<T> FindObjects<T>(Expression expression) where T : class
        {
            var finder = new Finder();
            finder.Visit(expression);
            return finder.Found.OfType<T>().Distinct().ToList();
        }

        class Finder : ExpressionVisitor
        {
            public List<object> Found { get; } = new List<object>();

            protected override Expression VisitMember(MemberExpression node)
            {
                if (node.Expression is ConstantExpression constant && node.Member is FieldInfo field)
                {
                    Found.Add(field.GetValue(constant.Value));
                }
                return base.VisitMember(node);
            }
        }
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here, so keys that the platforms supply as system styles find nothing.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The UI thread: callbacks run in order on the thread that pumps them, and async void
    /// handlers count as pending until they finish.
    /// </summary>
    public class UiContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
        int _pending;
        Thread _thread;

        public bool IsUiThread => Thread.CurrentThread == _thread;

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_queue)
            {
                _queue.Enqueue((d, state));
                Monitor.PulseAll(_queue);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override void OperationStarted()
        {
            lock (_queue)
            {
                _pending++;
            }
        }

        public override void OperationCompleted()
        {
            lock (_queue)
            {
                _pending--;
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>
        /// Runs the action on this thread as the UI thread, then every callback until no work is
        /// queued and no async handler is pending. An exception that escapes the app is thrown.
        /// </summary>
        public void Run(Action action)
        {
            var previous = Current;
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                action();
                // A phone's UI thread loops for the life of the app, but this loop ends once the
                // queue is empty and no async handler is pending.
                while (true)
                {
                    (SendOrPostCallback Callback, object State) next;
                    lock (_queue)
                    {
                        while (_queue.Count == 0)
                        {
                            if (_pending == 0)
                            {
                                return;
                            }
                            Monitor.Wait(_queue);
                        }
                        next = _queue.Dequeue();
                    }
                    next.Callback(next.State);
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
