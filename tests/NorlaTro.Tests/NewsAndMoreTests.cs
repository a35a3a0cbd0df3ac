/*
 * Checks the News and More tabs. Each lists rows from the server and reloads on refresh. Tapping a
 * row opens what it names: a page, the browser for a URL row, or an alert when the app has no page
 * by that name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorlaTro.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class NewsAndMoreTests : Screen
    {
        public NewsAndMoreTests(Portal portal) : base(portal)
        {
        }

        /// <summary>
        /// Waits until the page's list shows exactly count rows, then returns that list.
        /// </summary>
        static Task<ListView> Listed(Page page, int count)
        {
            var list = Find<ListView>(page, l => true);
            return Until(() => list.ItemsSource.Cast<object>().Count() == count ? list : null, $"{count} rows");
        }

        /// <summary>Taps the row that names a page this app lacks: it says so and stays.</summary>
        async Task ShowsNoPageFor(ListView list, Func<object, bool> match)
        {
            var page = Current;
            TapRow(list, match);
            // The alert carries the argument-null message for a parameter named type, and no page
            // is pushed.
            await Alert("Value cannot be null. (Parameter 'type')");
            Assert.Same(page, Current);
        }

        [Fact]
        public async Task NewsTabListsTheAnnouncementsAndReloads()
        {
            var list = await Listed(await Tab<Views.NewsPage>("News"), 5);

            Assert.Equal(new[] { "ประกาศวันหยุดประจำปี", "02/01/2026" }, Texts(Row(list, 0).View));
            // The first two rows carry different icon files.
            Assert.Equal(new[] { "pin.png", "announce.png" }, new[] { 0, 1 }.Select(i => ((FileImageSource)Find<Image>(Row(list, i).View, _ => true).Source).File));
            await Refresh(list);
        }

        [Fact]
        public async Task EachKindOfNewsItemOpensWhatItNames()
        {
            var list = await Listed(await Tab<Views.NewsPage>("News"), 5);

            // Open pops the detail page before returning it, but its labels can still be read here
            // once its text has loaded.
            var detail = await Open<Views.NewsDetailPage>(list, i => ((Announce)i).an_type == "VIEWDETAIL");
            await Until(() => Texts(detail).Contains("กำหนดการตรวจสุขภาพประจำปี") && Texts(detail).Any(t => t?.StartsWith("พนักงานทุกท่าน") == true), "the announcement");
            // The holiday page's own list must also reach five rows, and its header holds a single
            // label.
            var holidays = await Listed(await Open<Views.HolidayOfYearPage>(list, i => ((Announce)i).an_action == "HolidayOfYearPage"), 5);
            Assert.Equal(new[] { "ประกาศวันหยุดประจำปี" }, Texts((Element)holidays.Header));
            await Open<Views.TasksPage>(list, i => ((Announce)i).an_action == "TasksPage");
            TapRow(list, i => ((Announce)i).an_type == "URL");
            // Browser.LastOpened holds the address of the last URL row tapped.
            Assert.Equal(new Uri("https://hrportal.example/handbook"), Browser.LastOpened);
            await ShowsNoPageFor(list, i => ((Announce)i).an_action == "LeaveRequestPage");
        }

        [Fact]
        public async Task MoreTabListsTheUsersMenuAndOpensEachEntry()
        {
            var list = await Listed(await Tab<Views.MorePage>("More"), 6);

            // Every menu entry belongs to the signed-in user.
            Assert.All(list.ItemsSource.Cast<Models.Menu>(), m => Assert.Equal("somchai", m.userid));
            await Open<Views.ScanShopAndDropRcPage>(list, i => ((Models.Menu)i).menuaction == "ScanShopAndDropRcPage");
            await Open<Views.ScanShopAndDropSePage>(list, i => ((Models.Menu)i).menuaction == "ScanShopAndDropSePage");
            await Open<Views.CheckMemberVspacePage>(list, i => ((Models.Menu)i).menuaction == "CheckMemberVspacePage");
            await Open<Views.TasksPage>(list, i => ((Models.Menu)i).menuaction == "TasksPage");
            TapRow(list, i => ((Models.Menu)i).menutype == "URL");
            Assert.Equal(new Uri("https://hrportal.example/portal"), Browser.LastOpened);
            await ShowsNoPageFor(list, i => ((Models.Menu)i).menuaction == "LeaveRequestPage");
        }
    }
}
