// Stand-in for the phone's part of Xamarin.Essentials (secure storage, preferences, browser):
// the served package throws NotImplementedInReferenceAssemblyException off a phone. Only the
// members the app calls; values live for the life of the process.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(values.TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            values[key] = value ?? throw new ArgumentNullException(nameof(value));
            return Task.CompletedTask;
        }
    }

    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static string Get(string key, string defaultValue)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            values[key] = value;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public enum BrowserTitleMode
    {
        Default,
        Show,
        Hide
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
    }

    public static class Browser
    {
        /// <summary>The last address the browser opened.</summary>
        public static Uri LastOpened { get; private set; }

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            LastOpened = uri;
            Console.WriteLine($"Browser: {uri}");
            return Task.FromResult(true);
        }
    }
}
