// Stand-in for the phone that hosts the app: no served Xamarin.Forms platform runs here, so this
// gives Xamarin.Forms its platform services, enables each page that becomes the app's main page,
// writes each alert to standard output and answers it, and holds the phone's network setting,
// which sends the app's requests for its hosts to the HR portal stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NorlaTro;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Phone
    {
        static readonly object alerts = new object();
        static bool started;

        /// <summary>
        /// Starts the app's own App on this phone; network is the address that the app's requests
        /// go to (default: PHONE_NETWORK, else http://127.0.0.1:3000).
        /// </summary>
        public static App Start(string network = null)
        {
            if (!started)
            {
                started = true;
                Device.PlatformServices = new PlatformServices();
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, args) =>
                {
                    Console.WriteLine($"Alert: {args.Title}: {args.Message}");
                    // Every alert is answered at once as if its accept button were tapped, whereas
                    // on a real phone DisplayAlert waits for the user.
                    args.SetResult(true);
                });
            }
            HttpClient.DefaultProxy = new WebProxy(network ?? Environment.GetEnvironmentVariable("PHONE_NETWORK") ?? "http://127.0.0.1:3000");

            var app = new App();
            Present(app.MainPage);
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Present(app.MainPage);
            };
            return app;
        }

        /// <summary>
        /// The renderer's part: the main page is on screen, and so is the page of the shell's
        /// current tab, which the shell creates only when a renderer asks for it.
        /// </summary>
        static void Present(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is Shell shell)
            {
                CreateContent(shell);
                shell.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentItem))
                        CreateContent(shell);
                };
                foreach (var item in shell.Items)
                    item.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == nameof(ShellItem.CurrentItem) && shell.CurrentItem == item)
                            CreateContent(shell);
                    };
            }
        }

        static void CreateContent(Shell shell)
        {
            ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        }

        /// <summary>The element and all that it holds, shown or hidden.</summary>
        public static IEnumerable<Element> Elements(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Elements(child))
                    yield return descendant;
        }

        /// <summary>Writes the page and the texts it shows.</summary>
        public static void Show(Page page)
        {
            Console.WriteLine($"Page: {page.GetType().Name} ({page.Title})");
            foreach (var element in Elements(page).Where(IsShown))
            {
                var text = element is Label label ? label.Text
                    : element is Button button ? button.Text
                    : element is Entry entry ? $"[{(string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text)}]"
                    : null;
                if (!string.IsNullOrEmpty(text))
                    Console.WriteLine($"  {text}");
            }
        }

        static bool IsShown(Element element)
        {
            for (; element != null; element = element.Parent)
                if (element is VisualElement view && !view.IsVisible)
                    return false;
            return true;
        }
    }

    class PlatformServices : IPlatformServices
    {
        /// <summary>
        /// Always false, even on a background thread, and BeginInvokeOnMainThread runs its action
        /// on a thread-pool thread rather than queuing it to one UI thread as real platforms do.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => "Phone";

        /// <summary>
        /// Light whatever the device's setting, which real platforms report.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Task.Run(action);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Fixed sizes that ignore the element type and useOldSizes, unlike real platforms, which
        /// size by platform and element.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        /// <summary>
        /// Every native view measures as 0 by 0 here, while real platforms measure the native
        /// control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Browser.OpenAsync(uri, new Xamarin.Essentials.BrowserLaunchOptions());

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// The callback runs on a thread-pool thread after each delay, whereas real platforms call
        /// it on the UI thread.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Run(async () =>
            {
                do
                    await Task.Delay(interval);
                while (callback());
            });
        }
    }

    class PhoneTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => SendSignals(), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>The app's own storage, where Xamarin.Forms caches downloaded images.</summary>
    class Storage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "phone-storage");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
