/*
 * Boots the Xamarin.Forms app and holds its shared static state: client context, store data,
 * business date, login result, screen size and server version info. The constructor loads the
 * saved client context and credentials. If either is missing or the credential is empty, it shows
 * a login page whose LoginSucceeded event later calls LoadMainPage. Otherwise it goes straight to
 * the platform-specific main page. OnStart may then move the business date back one day.
 */
using System;
using Xamarin.Forms;
using BrabeTra.Portable.Pages;
using TaltaLor.Dto.Models.Mobile;
using BrabeTra.Portable.Helpers;
using BrabeTra.Portable.Styles;
using System.Collections.Generic;
using BrabeTra.Portable.DataAccess;

namespace BrabeTra.Portable
{
    public class App : Application
    {
        public const string DEFAULT_CONTEXT_NAME = "default";

        private const string PROTOCOL = "https://";
        public const string DEFAULT_HOST = "app1.service-host.example";
        public const string WINDOWS_DOMAIN = "rtc";
        public static ClientContextModel ClientContext { get; set; }
        public static string Url
        {
            // Without a saved client context the default host is used; otherwise the context's Dns
            // is appended to the https prefix as is, with nothing added after it.
            get { return ClientContext != null ? (PROTOCOL + ClientContext.Dns) : (PROTOCOL + DEFAULT_HOST); }
        }

        public static Store StoreData { get; set; }
        public static DateTime BusinessDate { get; set; }
        public static Dictionary<string, string> LoginResult { get; set; }
        public static Size ScreenSize { get; set; }
        public static App Self { get; private set; }
        public static bool Landscape { get; set; }
        public static Dictionary<string, string> ServerVersionInfo { get; set; }

        public App()
        {
            Self = this;
            StoreData = new Store();
            BusinessDate = DateTime.Today;

            // Resources are assigned before any page is built further down.
            Current.Resources = AppStyles.SetResources();
            
            ClientContext = Settings.ClientContext;
            Credential credential = Security.Credentials;

            // hook-up user authentication
            if (ClientContext == null || credential == null || credential.IsEmpty) {
                var page = new LoginPage();
                NavigationPage.SetHasNavigationBar(page, false);
                page.LoginSucceeded += OnLoginSucceeded;
                MainPage = new NavigationPage(page);
            }
            else {
                LoadMainPage();
            }
        }

        public static void LoadMainPage()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // NOTE: iOS main page is the tabbed container
                Application.Current.MainPage = new TabContainerPage();
            }
            else if (Device.RuntimePlatform == "Android")
            {
                var page = new StoresSummaryListPage();
                // ScreenSize is only read here; if nothing has set it, the default 0 by 0 size
                // makes Landscape false.
                Landscape = ScreenSize.Width > ScreenSize.Height;
                var nav = new NavigationPage(page);
                Application.Current.MainPage = nav;
            }
            else {
                // On any other platform this throws, including from the constructor when saved
                // credentials exist.
                throw new NotSupportedException(Device.RuntimePlatform);
            }
        }

        /// <summary>
        /// Builds the same login stack as the constructor but only returns it; the caller must
        /// assign it to MainPage.
        /// </summary>
        public static NavigationPage LoadLoginPage()
        {
            var page = new LoginPage();
            NavigationPage.SetHasNavigationBar(page, false);
            page.LoginSucceeded += OnLoginSucceeded;
            return new NavigationPage(page);
        }

        private static void OnLoginSucceeded(object sender, EventArgs e)
        {
            LoadMainPage();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            // set business date
            // use rollover-time, if not yet passed, business date is the previous day
            if ((DateTime.Now - DateTime.Today) <= Settings.RolloverTime)
                BusinessDate = BusinessDate.AddDays(-1);
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
