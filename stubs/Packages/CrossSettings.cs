// Stand-in for the Xam.Plugins.Settings package (Plugin.Settings), which NuGet does not serve here.
// It holds only the members that the app calls, and keeps the values in a small file under the
// user's local application data, so that they survive a restart as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This stub holds only string values, unlike the Xam.Plugins.Settings ISettings, which also
    /// has overloads for other value types and members such as Remove and Clear.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => _current.Value;
    }

    class FileSettings : ISettings
    {
        readonly object _lock = new object();
        readonly string _path = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "BrabeTra", "settings");

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (_lock)
            {
                return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (_lock)
            {
                var values = Read();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                var lines = new List<string>();
                foreach (var pair in values)
                {
                    lines.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty));
                }
                File.WriteAllLines(_path, lines);
                return true;
            }
        }

        Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (!File.Exists(_path))
            {
                return values;
            }
            foreach (var line in File.ReadAllLines(_path))
            {
                var split = line.IndexOf('=');
                if (split > 0)
                {
                    values[Uri.UnescapeDataString(line.Substring(0, split))] = Uri.UnescapeDataString(line.Substring(split + 1));
                }
            }
            return values;
        }
    }
}
