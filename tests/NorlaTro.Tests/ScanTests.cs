/*
 * Opens the scanning pages from the More menu. It checks that a code shown to the scanner lands in
 * the page's field, and that the member check looks up scanned or typed codes. The code is set in
 * PHONE_SCANNER_CODE before the scanner opens, and the scanner page then reports it up to three
 * times while it scans.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class ScanTests : Screen
    {
        public ScanTests(Portal portal) : base(portal)
        {
        }

        /// <summary>
        /// Waits for the menu, taps the entry whose action equals the page's type name, and waits
        /// until that page is current.
        /// </summary>
        static async Task<Page> FromMore(string page)
        {
            var list = Find<ListView>(await Tab<Views.MorePage>("More"), l => true);
            await Until(() => list.ItemsSource.Cast<object>().Any(), "the menu");
            TapRow(list, m => ((Models.Menu)m).menuaction == page);
            return await Until(() => Current.GetType().Name == page ? Current : null, page);
        }

        /// <summary>
        /// Holds the code up to the camera and waits until the field shows it, and that the scanner
        /// closed once: the page stays.
        /// </summary>
        static async Task Scanned(Page page, Entry field, string code, Action scan)
        {
            Environment.SetEnvironmentVariable("PHONE_SCANNER_CODE", code);
            scan();
            await Until(() => field.Text == code && Current == page, $"{code} scanned");
            // The variable is cleared once the field shows the code, so scanners opened later
            // report nothing. The pause lets any remaining frames arrive, and the page must still
            // be current afterwards.
            Environment.SetEnvironmentVariable("PHONE_SCANNER_CODE", null);
            await Task.Delay(300);
            Assert.Same(page, Current);
        }

        [Theory]
        [InlineData("ScanShopAndDropRcPage")]
        [InlineData("ScanShopAndDropSePage")]
        public async Task ScannedCodeFillsTheQrCodeField(string name)
        {
            var page = await FromMore(name);
            var field = Find<Entry>(page, e => e.Placeholder == "Qr Code");

            await Scanned(page, field, "SD-0001", () => Tap(page, "Scan Qr Code"));
            // Completing the entry opens the scanner just as the button does.
            await Scanned(page, field, "SD-0002", () => ((IEntryController)field).SendCompleted());
        }

        [Fact]
        public async Task CheckMemberVspaceChecksTheScannedOrTypedCode()
        {
            var page = await FromMore("CheckMemberVspacePage");
            var field = Find<Entry>(page, e => e.Placeholder == "Enter Barcode | Phone Number");

            await Scanned(page, field, "8850001000011", () => Tap(page, "Scan Barcode"));
            Tap(page, "Check By Vplus");
            await Alert("Member : วรรณา มีสุข");
            field.Text = "0892222222";
            Tap(page, "Check By Phone");
            await Alert("Member : ประยุทธ ยิ้มแย้ม");
            Tap(page, "Check By Vplus");
            // The typed phone number is not a Vplus code, so that check finds no member.
            await Alert("Member not found");
        }

        [Fact]
        public async Task CheckMemberVspaceAsksForACodeFirst()
        {
            var page = await FromMore("CheckMemberVspacePage");

            Tap(page, "Check By Phone");
            await Alert("Please Enter Barcode or Phone Number");
        }
    }
}
