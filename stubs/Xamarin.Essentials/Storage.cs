// Stand-in for Xamarin.Essentials SecureStorage and VersionTracking: the values live in files of the
// phone's data folder (environment variable TELRIZA_DATA, else a folder under the temp dir), so a
// restart of the phone keeps them, as the device's keystore and preferences would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    static class DataFolder
    {
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("TELRIZA_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telriza-phone");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Values go to a plain JSON file that every call rereads or rewrites whole, whereas the real
    /// SecureStorage encrypts each value with the platform keystore before storing it.
    /// </summary>
    public static class SecureStorage
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(DataFolder.Path, "securestorage.json");

        static Dictionary<string, string> Load()
        {
            var file = FilePath;
            return File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values) =>
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));

        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            lock (gate)
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                var removed = values.Remove(key);
                if (removed)
                    Save(values);
                return removed;
            }
        }

        public static void RemoveAll()
        {
            lock (gate)
                Save(new Dictionary<string, string>());
        }
    }

    /// <summary>
    /// Only IsFirstLaunchEver is offered, and its answer is cached per data folder, so pointing
    /// TELRIZA_DATA at a new folder during a run gives a second first launch.
    /// </summary>
    public static class VersionTracking
    {
        // Like the real one, the answer holds for the whole run of the app that first saw the data folder.
        static readonly Dictionary<string, bool> firstLaunch = new Dictionary<string, bool>();

        public static bool IsFirstLaunchEver
        {
            get
            {
                lock (firstLaunch)
                {
                    var folder = DataFolder.Path;
                    if (!firstLaunch.TryGetValue(folder, out var first))
                    {
                        var file = Path.Combine(folder, "versiontracking.txt");
                        first = !File.Exists(file);
                        if (first)
                            File.WriteAllText(file, AppInfo.VersionString + Environment.NewLine);
                        firstLaunch[folder] = first;
                    }
                    return first;
                }
            }
        }
    }
}
