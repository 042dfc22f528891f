/*
 * Reports version strings for display: the app version from a platform service registered with the
 * Xamarin.Forms DependencyService, this library's assembly version, and the server's reply from
 * its version endpoint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrabeTra.Portable.Dependencies;
using BrabeTra.Resources;
using System.Text.RegularExpressions;

namespace BrabeTra.Portable.Helpers
{
    public static class About
    {
        public static string GetAppVersion()
        {
            IVersionInfo versionProvider = DependencyService.Get<IVersionInfo>();
            // Falls back to a localized label when no platform implementation is registered.
            string verString = Labels.NoVersionInfoAvailable;
            if (versionProvider != null)
                verString = versionProvider.GetAppVersion();
            return verString;
        }

        public static string GetLibVersion()
        {
            var re = new Regex(@"\d+\.\d+\.\d+\.\d+");
            return re.Match(typeof(About).AssemblyQualifiedName).Value;
        }

        public async static Task<Dictionary<string, string>> GetServerVersion()
        {
            Web webLib = new Web();
            return await webLib.CallVersionEndpoint();
        }
    }
}
