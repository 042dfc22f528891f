// Stand-in for the phone: the device services the app asks for (password store, app version,
// screen size), and the renderer's duties: it shows the visible page, sends it Appearing and
// Disappearing, lays it out, and delivers the user's actions the way the platform does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrabeTra.Host;
using BrabeTra.Portable;
using BrabeTra.Portable.Dependencies;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(LocalStorage))]
[assembly: Dependency(typeof(VersionInfo))]

namespace BrabeTra.Host
{
    /// <summary>
    /// The password store, kept beside the settings in the user's local application data.
    /// </summary>
    public class LocalStorage : ILocalStorage
    {
        const string PasswordKeyPrefix = "password_";

        public string RetrievePassword(string username) => CrossSettings.Current.GetValueOrDefault(PasswordKeyPrefix + username, string.Empty);

        public void StorePassword(string username, string password) => CrossSettings.Current.AddOrUpdateValue(PasswordKeyPrefix + username, password);

        public void ClearPassword(string username) => CrossSettings.Current.AddOrUpdateValue(PasswordKeyPrefix + username, string.Empty);
    }

    public class VersionInfo : IVersionInfo
    {
        public string GetAppVersion() => typeof(App).Assembly.GetName().Version.ToString();
    }

    public class Phone
    {
        public static readonly Size ScreenSize = new Size(360, 640);

        readonly UiContext _context = new UiContext();
        Page _mainPage;

        public App App { get; private set; }

        public Page VisiblePage { get; private set; }

        /// <summary>
        /// Plays the platform start: the platform services, the screen size, then the app and its
        /// start, and shows the first page.
        /// </summary>
        public static Phone Start(string runtimePlatform = "Android")
        {
            var phone = new Phone();
            Device.PlatformServices = new HostPlatform(runtimePlatform, phone._context);
            Device.Info = new HostDeviceInfo(ScreenSize);
            ExpressionSearch.Default = new HostExpressionSearch();
            App.ScreenSize = ScreenSize;
            phone.Do(() =>
            {
                phone.App = new App();
                phone.App.SendStart();
            });
            return phone;
        }

        /// <summary>
        /// Runs a user action on the UI thread, waits for the app's work, and shows the page that
        /// is visible after it.
        /// </summary>
        public void Do(Action action)
        {
            _context.Run(action);
            while (ShowVisiblePage())
            {
            }
        }

        public void Quit() => Do(() => App.SendSleep());

        public string Screen() => new Screen(VisiblePage, Chain()).Text;

        /// <summary>
        /// Performs one typed command; gives null when it was done, or a line that says why not.
        /// </summary>
        public string Execute(string line)
        {
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            var screen = new Screen(VisiblePage, Chain());
            Action action;
            switch (verb)
            {
                case "show":
                    return null;
                case "type":
                    var split = argument.IndexOf(' ');
                    var id = split < 0 ? argument : argument.Substring(0, split);
                    var entry = screen.Entries.FirstOrDefault(e => e.AutomationId == id);
                    action = entry == null ? null : (Action)(() => Set(entry, Entry.TextProperty, split < 0 ? string.Empty : argument.Substring(split + 1)));
                    break;
                case "tap":
                    action = screen.Taps.FirstOrDefault(t => t.Text == argument).Tap;
                    break;
                case "toggle":
                    var toggle = screen.Switches.FirstOrDefault();
                    action = toggle == null ? null : (Action)(() => Set(toggle, Switch.IsToggledProperty, !toggle.IsToggled));
                    break;
                case "date":
                    var datePicker = Logical(VisiblePage).OfType<DatePicker>().FirstOrDefault();
                    if (!DateTime.TryParseExact(argument, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        return "Not a date (yyyy-mm-dd): " + argument;
                    }
                    action = datePicker == null ? null : (Action)(() => PickDate(datePicker, date));
                    break;
                case "time":
                    var timePicker = screen.TimePickers.FirstOrDefault();
                    if (!TimeSpan.TryParseExact(argument, @"h\:mm", CultureInfo.InvariantCulture, out var time))
                    {
                        return "Not a time (hh:mm): " + argument;
                    }
                    action = timePicker == null ? null : (Action)(() => Set(timePicker, TimePicker.TimeProperty, time));
                    break;
                case "tab":
                    var tabs = Chain().OfType<TabbedPage>().LastOrDefault();
                    var tab = tabs?.Children.FirstOrDefault(p => p.Title == argument);
                    action = tab == null ? null : (Action)(() => tabs.CurrentPage = tab);
                    break;
                case "back":
                    action = Back();
                    break;
                default:
                    return "Unknown command: " + line;
            }

            if (action == null)
            {
                return "Nothing on the screen for: " + line;
            }

            Do(action);
            return null;
        }

        static void Set(BindableObject element, BindableProperty property, object value)
            => ((IElementController)element).SetValueFromRenderer(property, value);

        /// <summary>
        /// Delivers a picked date; iOS takes the focus away from the picker when its dialog closes.
        /// </summary>
        static void PickDate(DatePicker picker, DateTime date)
        {
            var iOS = Device.RuntimePlatform == Device.iOS;
            if (iOS)
            {
                ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            }
            Set(picker, DatePicker.DateProperty, date);
            if (iOS)
            {
                ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        Action Back()
        {
            var navigation = App.MainPage.Navigation;
            if (navigation.ModalStack.Count > 0)
            {
                return () => navigation.PopModalAsync();
            }

            var stack = Chain().OfType<NavigationPage>().LastOrDefault();
            if (stack == null || stack.Navigation.NavigationStack.Count < 2)
            {
                return null;
            }
            return () => stack.PopAsync();
        }

        /// <summary>
        /// The pages from the top modal page, or else MainPage, through NavigationPage and
        /// TabbedPage to the visible page.
        /// </summary>
        List<Page> Chain()
        {
            var chain = new List<Page>();
            var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        /// <summary>
        /// The element and its logical descendants, hidden ones too.
        /// </summary>
        public static IEnumerable<Element> Logical(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var descendant in Logical(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Drops the modal stack when MainPage was replaced, and sends Disappearing and Appearing
        /// when the visible page changed; tells whether it did anything.
        /// </summary>
        bool ShowVisiblePage()
        {
            if (App.MainPage != _mainPage)
            {
                _mainPage = App.MainPage;
                var navigation = _mainPage.Navigation;
                _context.Run(() =>
                {
                    while (navigation.ModalStack.Count > 0)
                    {
                        navigation.PopModalAsync(false);
                    }
                });
            }

            var visible = Chain().Last();
            if (visible == VisiblePage)
            {
                return false;
            }

            var previous = VisiblePage;
            VisiblePage = visible;
            _context.Run(() =>
            {
                previous?.SendDisappearing();
                visible.Layout(new Rectangle(Point.Zero, ScreenSize));
                visible.SendAppearing();
            });
            return true;
        }
    }
}
