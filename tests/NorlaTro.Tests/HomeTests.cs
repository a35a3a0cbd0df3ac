/*
 * Checks what a signed-in user sees and does from the home page: the profile and HR figures,
 * profile edits, the QR payment page, the payment history and the profile photo. A user without a
 * payment code or a camera, or who picks a taken username, gets an alert for each. The camera's
 * picture is supplied through the PHONE_CAMERA_PICTURE variable. An upload is checked both on the
 * server's profile and by downloading the stored image again.
 */
using System;
using System.IO;
using System.Linq;
using PhoneHost;
using System.Net.Http;
using System.Threading.Tasks;
using NorlaTro.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class HomeTests : Screen
    {
        readonly Portal portal;

        public HomeTests(Portal portal) : base(portal)
        {
            this.portal = portal;
        }

        /// <summary>
        /// The page appears before its profile loads, so this waits until one of its labels shows
        /// the full name.
        /// </summary>
        static async Task<Views.HomePage> Loaded(Views.HomePage home, string fullname)
        {
            await Until(() => Texts(home).Contains(fullname), fullname);
            return home;
        }

        [Fact]
        public async Task HomeShowsTheProfileAndEachHrFigure()
        {
            var home = await Loaded(await Home("somchai"), "สมชาย ใจดี");

            // The three labels right after the full name give department, position and branch.
            Assert.Equal(new[] { "แผนก : IT", "ตำแหน่ง : Programmer", "สาขา : สำนักงานใหญ่" }, Texts(home).SkipWhile(t => t != "สมชาย ใจดี").Skip(1).Take(3));
            var figures = new[] { "ลาป่วย", "1", "4", "ลากิจ", "0", "2", "ขาดงาน", "0", "0", "พักงาน", "0", "0", "มาสาย", "2", "7", "ลาพักร้อน", "1", "5",
                "วันลาพักร้อนคงเหลือ", "5", "อายุงาน (ปี)", "8" };
            // Each leave kind is followed by two figures, and the last two labels are followed by
            // one figure each. The figures load separately from the name, so the whole run is
            // awaited, not asserted once.
            await Until(() => Texts(home).SkipWhile(t => t != "ลาป่วย").Take(figures.Length).SequenceEqual(figures), "the HR figures");
            Assert.Equal(new Uri(Helpers.ProjectConstant.ImageHost + "0810000001.jpg"), ((UriImageSource)Find<Image>(home, i => true).Source).Uri);
        }

        [Fact]
        public async Task ProfileEditsReachTheServerAndTheHomePage()
        {
            Tap(await Loaded(await Home("kanya"), "กันยา ศรีสุข"), "ข้อมูลส่วนตัว");
            var profile = await Shows<Views.ProfilePage>();
            Assert.Equal("0810000005", Find<Entry>(profile, e => e.Placeholder == "Mobile No").Text);
            Assert.Equal("Srisuk", Find<Entry>(profile, e => e.Placeholder == "Last Name").Text);
            // Both title pickers come prefilled, the Thai title first and the English one second.
            Assert.Equal(new[] { "นาง", "Mrs." }, Phone.Elements(profile).OfType<Picker>().Select(p => p.SelectedItem));

            Type(profile, "Username", "kanyarat");
            Type(profile, "ชื่อ", "กันยารัตน์");
            // Picks the third title in the first picker; the page opened again below must show
            // that choice.
            Phone.Elements(profile).OfType<Picker>().First().SelectedIndex = 2;
            Tap(profile, "Save");
            await Alert("Update profile success");
            // The home page shows the new first name with the unchanged last name, and the new
            // username replaces the stored one.
            var home = await Loaded(await Shows<Views.HomePage>(), "กันยารัตน์ ศรีสุข");
            Assert.Equal("kanyarat", await SecureStorage.GetAsync("username"));

            Tap(home, "ข้อมูลส่วนตัว");
            // Waits for a fresh profile page, which must show the saved username and title.
            profile = await Until(() => Current as Views.ProfilePage, "a new profile page");
            Assert.Equal("kanyarat", Find<Entry>(profile, e => e.Placeholder == "Username").Text);
            Assert.Equal("นางสาว", Phone.Elements(profile).OfType<Picker>().First().SelectedItem);
            Tap(profile, "เงื่อนไขและข้อตกลง");
            var terms = await Shows<Views.TermAndConditionPage>();
            // Opened from the profile, the terms page hides the container of its accept button.
            Assert.False(((VisualElement)Find<Button>(terms, b => b.Text == "ยอมรับ").Parent.Parent).IsVisible);
        }

        [Fact]
        public async Task QrPaymentShowsTheServersCodeAndTheCredit()
        {
            Tap(await Loaded(await Home("somchai"), "สมชาย ใจดี"), "จ่ายเงิน");

            var page = await Shows<Views.CreateQrcodePage>();
            Assert.Equal("จ่ายเงิน", page.Title);
            var code = Find<ZXing.Net.Mobile.Forms.ZXingBarcodeImageView>(page, v => true);
            Assert.StartsWith("VE-001|10001|", code.BarcodeValue);
            // The image view encodes its value as soon as it is set, so a non-null matrix shows
            // the server's value was encoded.
            Assert.NotNull(code.Matrix);
            // 0.75 is the ratio of the two amounts shown: 1,500.00 of 2,000.00.
            Assert.Equal(0.75, Find<ProgressBar>(page, p => true).Progress);
            await Until(() => Texts(page).Contains("1,500.00") && Texts(page).Contains("2,000.00"), "the amounts");
        }

        [Fact]
        public async Task PaymentHistoryListsTheStatementsAndReloads()
        {
            Tap(await Loaded(await Home("somchai"), "สมชาย ใจดี"), "ประวัติการทำรายการ");

            var page = await Shows<Views.PaymentHistoryPage>();
            var list = Find<ListView>(page, l => true);
            // The as cast yields null until the source is a list, which keeps Until polling; it
            // then waits for three statements.
            await Until(() => (list.ItemsSource as System.Collections.IList)?.Count == 3, "three statements");
            var voided = Row(list, 2).View;
            Assert.Equal(new[] { "สาขาเชียงใหม่", "50.00", "08/12/2026 18:10", "Void" }, Texts(voided));
            // In the voided row, every label except the first and the timestamp uses the dark text
            // colour; the first row's last label uses the red one.
            Assert.All(Phone.Elements(voided).OfType<Label>().Skip(1).Where(l => l.Text != "08/12/2026 18:10"), l => Assert.Equal(Color.FromHex("#2c3e50"), l.TextColor));
            Assert.Equal(Color.FromHex("#fe082d"), Phone.Elements(Row(list, 0).View).OfType<Label>().Last().TextColor);

            await Refresh(list);
            Assert.Equal(3, list.ItemsSource.Cast<VEmpStatement>().Count());
        }

        [Fact]
        public async Task ProfilePhotoIsTakenShownAndUploaded()
        {
            var picture = Path.GetTempFileName();
            // A small fixed byte sequence serves as the picture and is compared byte for byte
            // after the upload.
            File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            // The variable is set before sign-in so that tapping the photo hands back this file.
            // It is cleared after the upload so later tests run without a picture.
            Environment.SetEnvironmentVariable("PHONE_CAMERA_PICTURE", picture);
            var home = await Loaded(await Home("preecha"), "ปรีชา ทองดี");

            var photo = Find<Image>(home, i => true);
            Tap(photo);
            await Alert("Upload image success");
            Environment.SetEnvironmentVariable("PHONE_CAMERA_PICTURE", null);

            // The shown photo now comes from a stream, not from an address.
            Assert.IsType<StreamImageSource>(photo.Source);
            // The server names the upload after the user's mobile number, and downloading it must
            // return exactly the bytes that were written.
            Assert.Equal("0810000006.jpg", (await Services.SolriVel.GetUserProfiles("preecha")).imagefilename);
            using (var client = new HttpClient())
                Assert.Equal(File.ReadAllBytes(picture), await client.GetByteArrayAsync(Helpers.ProjectConstant.ImageHost + "0810000006.jpg"));
        }

        [Fact]
        public async Task HomeSaysWhenThereIsNoPaymentCodeCameraOrFreeUsername()
        {
            var home = await Loaded(await Home("guest"), "มาลี ชั่วคราว");

            Tap(home, "จ่ายเงิน");
            await Alert("QR Code not found!!");
            // With no picture variable set, tapping the photo reports that no camera is available.
            Tap(Find<Image>(home, i => true));
            await Alert(":( No camera available.");
            Assert.Same(home, Current);

            Tap(home, "ข้อมูลส่วนตัว");
            var profile = await Shows<Views.ProfilePage>();
            Type(profile, "Username", "somchai");
            Tap(profile, "Save");
            // A username held by another user is refused; the profile page stays and the stored
            // username is unchanged.
            await Alert("Username is already in use");
            Assert.Same(profile, Current);
            Assert.Equal("guest", await SecureStorage.GetAsync("username"));
        }
    }
}
