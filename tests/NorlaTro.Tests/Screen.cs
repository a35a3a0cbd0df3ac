/*
 * Shares one portal server across every test and gives each test a freshly started app, plus
 * helpers that act like a user. The server listens on a free loopback port. All console output,
 * where the app's alerts and the server's SMS land, is collected into one shared buffer. Helpers
 * find elements by type, placeholder or text, tap and type through the controls' own interfaces,
 * and use Until to poll until a page, value or output line appears. Alert reads only output
 * written since the last alert or start, so alerts must be awaited in the order they are shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorlaTro.Tests
{
    /// <summary>
    /// The HR portal stand-in on a free loopback port, and the phone's standard output, which
    /// holds its alerts and the server's SMS.
    /// </summary>
    public class Portal : IDisposable
    {
        /// <summary>
        /// The buffer is static, so one buffer collects output for the whole run; offsets into it
        /// stay valid because it only grows.
        /// </summary>
        static readonly StringBuilder output = new StringBuilder();
        readonly Microsoft.AspNetCore.Builder.WebApplication server;

        public Portal()
        {
            Console.SetOut(TextWriter.Synchronized(new StringWriter(output)));
            // Port 0 lets the system pick a free port; the listener is stopped so the server can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            server = HrPortalServer.Program.Create(new[] { "--urls", Url });
            // Blocks until the server has started, so the first test can reach it.
            server.StartAsync().Wait();
        }

        public string Url { get; }

        public static string Output
        {
            // Reads while holding the lock of the writer that all output goes through.
            get { lock (Console.Out) return output.ToString(); }
        }

        public void Dispose() => server.StopAsync().Wait();
    }

    /// <summary>
    /// Every Screen class joins this collection, so all tests share one Portal, created before the
    /// first test and disposed after the last. Tests also run one at a time, because they share the
    /// console, Shell.Current and environment variables.
    /// </summary>
    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<Portal>
    {
    }

    /// <summary>What a person does and sees on the phone: the app started afresh for each test.</summary>
    [Collection("phone")]
    public abstract class Screen
    {
        readonly Portal portal;
        /// <summary>
        /// Offset into Output where the next alert search starts.
        /// </summary>
        int seen;

        protected Screen(Portal portal)
        {
            this.portal = portal;
            Start();
        }

        protected void Start()
        {
            // Alerts written before this start are skipped.
            seen = Portal.Output.Length;
            Phone.Start(portal.Url);
        }

        protected static Page Current => Shell.Current.CurrentPage;

        protected static async Task<T> Until<T>(Func<T> get, string what)
        {
            // 200 tries, 50 ms apart, give about ten seconds before the TimeoutException.
            for (var i = 0; i < 200; i++)
            {
                var value = get();
                // Null and false both mean not yet; any other value, including 0 for an int, is
                // returned at once.
                if (value != null && !Equals(value, false))
                    return value;
                await Task.Delay(50);
            }
            throw new TimeoutException($"never saw {what}");
        }

        protected static Task<T> Shows<T>() where T : Page => Until(() => Current as T, typeof(T).Name);

        /// <summary>
        /// First throws when no element matches.
        /// </summary>
        protected static T Find<T>(Element page, Func<T, bool> match) where T : Element =>
            Phone.Elements(page).OfType<T>().First(match);

        protected static void Type(Page page, string placeholder, string text) =>
            Find<Entry>(page, e => e.Placeholder == placeholder).Text = text;

        /// <summary>Taps the button, or the label with a tap, that shows the text.</summary>
        protected static void Tap(Page page, string text) =>
            Tap(Find<View>(page, v => (v as Button)?.Text == text || (v as Label)?.Text == text));

        protected static void Tap(View view)
        {
            // A button fires its click; any other view must carry exactly one tap recognizer, or
            // Single throws.
            if (view is Button button)
                ((IButtonController)button).SendClicked();
            else
                view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view);
        }

        /// <summary>The texts that a page, or a row of a list, shows.</summary>
        protected static string[] Texts(Element element) =>
            Phone.Elements(element).OfType<Label>().Select(l => l.Text).ToArray();

        /// <summary>
        /// Each row is cast to ViewCell, so the list's template must produce ViewCells.
        /// </summary>
        protected static ViewCell Row(ListView list, int index) =>
            (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        /// <summary>Pulls the list to refresh: once it stops refreshing, it shows new rows.</summary>
        protected static async Task Refresh(ListView list)
        {
            var shown = list.ItemsSource;
            list.BeginRefresh();
            await Until(() => !list.IsRefreshing, "the refresh's end");
            // The refresh must replace the items source with a new object.
            Assert.NotSame(shown, list.ItemsSource);
        }

        protected static void TapRow(ListView list, Func<object, bool> match)
        {
            // FindIndex gives -1 when nothing matches, and that index is passed on unchanged.
            var index = list.ItemsSource.Cast<object>().ToList().FindIndex(i => match(i));
            list.NotifyRowTapped(index, null);
        }

        /// <summary>Waits for the alert with the message, shown since the last look.</summary>
        protected async Task Alert(string message)
        {
            await Until(() => Portal.Output.IndexOf($": {message}{Environment.NewLine}", seen, StringComparison.Ordinal) >= 0, $"alert {message}");
            // Moves the offset into the found message so that this line is never matched again,
            // while a later copy of the same alert still is. For example, when ": Sign up success"
            // starts at 103, the offset becomes 103 + 15 = 118.
            seen = Portal.Output.IndexOf($": {message}{Environment.NewLine}", seen, StringComparison.Ordinal) + message.Length;
        }

        protected static async Task<string> Sms(string mobile)
        {
            // Searches the whole output and takes the last match, so the latest SMS to the number
            // wins. The code is the last six-digit run that follows a space on that line.
            var sms = await Until(() => Regex.Matches(Portal.Output, $"SMS to {mobile}: .* (\\d{{6}})").LastOrDefault(), $"SMS to {mobile}");
            return sms.Groups[1].Value;
        }

        protected static async Task<Page> SignIn(string username, string password = "pass1234")
        {
            var page = await Shows<Views.SignInPage>();
            Type(page, "Username", username);
            Type(page, "Password", password);
            Tap(page, "Sign In");
            return page;
        }

        protected static async Task<Views.HomePage> Home(string username)
        {
            await SignIn(username);
            return await Shows<Views.HomePage>();
        }

        /// <summary>Signs in and taps the tab with the title.</summary>
        protected static async Task<T> Tab<T>(string title) where T : Page
        {
            await Home("somchai");
            var tabs = Shell.Current.CurrentItem;
            // Switches the tab directly on the Shell item, chosen by the tab's title.
            tabs.CurrentItem = tabs.Items.First(t => t.Title == title);
            return await Shows<T>();
        }

        /// <summary>Taps the row that shows the item, and goes back from what it opened.</summary>
        protected static async Task<T> Open<T>(ListView list, Func<object, bool> match) where T : Page
        {
            var page = Current;
            TapRow(list, match);
            var opened = await Shows<T>();
            // Returns to the list page before handing back the opened page, so a caller can open
            // the next row from the same list.
            await opened.Navigation.PopAsync();
            await Until(() => Current == page, "the list again");
            return opened;
        }
    }
}
