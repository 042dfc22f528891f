namespace BrabeTra.Resources {
    using System;
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Labels {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Labels() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrabeTra.Resources.Labels", typeof(Labels).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ApiVersion {
            get {
                return ResourceManager.GetString("ApiVersion", resourceCulture);
            }
        }
        
        public static string AppVersion {
            get {
                return ResourceManager.GetString("AppVersion", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        public static string Ellipsis {
            get {
                return ResourceManager.GetString("Ellipsis", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string IosLocalStorageError {
            get {
                return ResourceManager.GetString("IosLocalStorageError", resourceCulture);
            }
        }
        
        public static string LibVersion {
            get {
                return ResourceManager.GetString("LibVersion", resourceCulture);
            }
        }
        
        public static string LoggedIn {
            get {
                return ResourceManager.GetString("LoggedIn", resourceCulture);
            }
        }
        
        public static string LoggedOut {
            get {
                return ResourceManager.GetString("LoggedOut", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string StoreSummary {
            get {
                return ResourceManager.GetString("StoreSummary", resourceCulture);
            }
        }
        
        public static string NoVersionInfoAvailable {
            get {
                return ResourceManager.GetString("NoVersionInfoAvailable", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string ReturnToHomePage {
            get {
                return ResourceManager.GetString("ReturnToHomePage", resourceCulture);
            }
        }

        public static string ServerError {
            get {
                return ResourceManager.GetString("ServerError", resourceCulture);
            }
        }

        public static string HttpStatusError {
            get {
                return ResourceManager.GetString("HttpStatusError", resourceCulture);
            }
        }

        public static string ServerVersion {
            get {
                return ResourceManager.GetString("ServerVersion", resourceCulture);
            }
        }
        
        public static string StoreName {
            get {
                return ResourceManager.GetString("StoreName", resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VersionInfo {
            get {
                return ResourceManager.GetString("VersionInfo", resourceCulture);
            }
        }

        public static string ConnectingToServer {
            get {
                return ResourceManager.GetString("ConnectingToServer", resourceCulture);
            }
        }

        public static string StoreDetail {
            get {
                return ResourceManager.GetString("StoreDetail", resourceCulture);
            }
        }
        
        public static string AppDisplayName {
            get {
                return ResourceManager.GetString("AppDisplayName", resourceCulture);
            }
        }
        
        public static string Working {
            get {
                return ResourceManager.GetString("Working", resourceCulture);
            }
        }

        public static string RememberMe {
            get {
                return ResourceManager.GetString("RememberMe", resourceCulture);
            }
        }

        public static string NetworkIssue {
            get {
                return ResourceManager.GetString("NetworkIssue", resourceCulture);
            }
        }
        
        public static string AppCannotBeNullError {
            get {
                return ResourceManager.GetString("AppCannotBeNullError", resourceCulture);
            }
        }

        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }

        public static string OhNo {
            get {
                return ResourceManager.GetString("OhNo", resourceCulture);
            }
        }

        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }

        public static string LastRefresh {
            get {
                return ResourceManager.GetString("LastRefresh", resourceCulture);
            }
        }

        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string NotificationCount {
            get {
                return ResourceManager.GetString("NotificationCount", resourceCulture);
            }
        }

        public static string RightArrow {
            get {
                return ResourceManager.GetString("RightArrow", resourceCulture);
            }
        }
        
        public static string NotificationTitle {
            get {
                return ResourceManager.GetString("NotificationTitle", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string FakeDate {
            get {
                return ResourceManager.GetString("FakeDate", resourceCulture);
            }
        }

        public static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }

        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }

        public static string AnotherDate {
            get {
                return ResourceManager.GetString("AnotherDate", resourceCulture);
            }
        }

        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string AnotherDateTitle {
            get {
                return ResourceManager.GetString("AnotherDateTitle", resourceCulture);
            }
        }

        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }

        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }

        public static string ActualLabor {
            get {
                return ResourceManager.GetString("ActualLabor", resourceCulture);
            }
        }

        public static string ActualSales {
            get {
                return ResourceManager.GetString("ActualSales", resourceCulture);
            }
        }
        
        public static string SalesChartTitle {
            get {
                return ResourceManager.GetString("SalesChartTitle", resourceCulture);
            }
        }

        public static string ScheduledLabor {
            get {
                return ResourceManager.GetString("ScheduledLabor", resourceCulture);
            }
        }

        public static string ProjectedSales {
            get {
                return ResourceManager.GetString("ProjectedSales", resourceCulture);
            }
        }
        
        public static string Staffing {
            get {
                return ResourceManager.GetString("Staffing", resourceCulture);
            }
        }
        
        public static string BusinessDate {
            get {
                return ResourceManager.GetString("BusinessDate", resourceCulture);
            }
        }

        public static string Charts {
            get {
                return ResourceManager.GetString("Charts", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string Grid {
            get {
                return ResourceManager.GetString("Grid", resourceCulture);
            }
        }
        
        public static string Stores {
            get {
                return ResourceManager.GetString("Stores", resourceCulture);
            }
        }

        public static string Best {
            get {
                return ResourceManager.GetString("Best", resourceCulture);
            }
        }

        public static string StoreNumber {
            get {
                return ResourceManager.GetString("StoreNumber", resourceCulture);
            }
        }

        public static string Worst {
            get {
                return ResourceManager.GetString("Worst", resourceCulture);
            }
        }

        public static string RolloverTime {
            get {
                return ResourceManager.GetString("RolloverTime", resourceCulture);
            }
        }

        public static string TestMode {
            get {
                return ResourceManager.GetString("TestMode", resourceCulture);
            }
        }

        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        public static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string IncorrectSelleVioVersion {
            get {
                return ResourceManager.GetString("IncorrectSelleVioVersion", resourceCulture);
            }
        }

        public static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }

        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        public static string MaxStores {
            get {
                return ResourceManager.GetString("MaxStores", resourceCulture);
            }
        }

        public static string Store {
            get {
                return ResourceManager.GetString("Store", resourceCulture);
            }
        }

        public static string ClientNotConfigured {
            get {
                return ResourceManager.GetString("ClientNotConfigured", resourceCulture);
            }
        }

        public static string InvalidLogin {
            get {
                return ResourceManager.GetString("InvalidLogin", resourceCulture);
            }
        }

        public static string CredentialsExpired {
            get {
                return ResourceManager.GetString("CredentialsExpired", resourceCulture);
            }
        }
    }
}
