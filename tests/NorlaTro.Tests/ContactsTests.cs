/*
 * Searches colleagues from the Search tab by branch, by text, or by neither. It checks the result
 * list and its refresh, a colleague's detail page, and the full-size photo that page opens.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorlaTro.Models;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class ContactsTests : Screen
    {
        public ContactsTests(Portal portal) : base(portal)
        {
        }

        /// <summary>
        /// Signs in, opens the Search tab and waits for the three branches to load. It picks the
        /// named branch (a null name makes IndexOf give -1, so no branch is selected), types the
        /// text, and returns the result list once it has at least one row.
        /// </summary>
        static async Task<ListView> Search(string branch, string text)
        {
            var page = await Tab<Views.SearchContactsPage>("Search");
            var picker = Find<Picker>(page, p => true);
            await Until(() => picker.Items.Count == 3, "the branches");
            Assert.Equal(new[] { "สำนักงานใหญ่", "สาขาเชียงใหม่", "สาขาขอนแก่น" }, picker.Items);
            picker.SelectedIndex = picker.Items.IndexOf(branch);
            Type(page, "Search Text", text);
            Tap(page, "ค้นหาข้อมูล");
            var list = Find<ListView>(await Shows<Views.ContactsPage>(), l => true);
            return await Until(() => list.ItemsSource.Cast<object>().Any() ? list : null, "colleagues");
        }

        [Fact]
        public async Task SearchListsTheColleaguesOfTheBranchAndReloads()
        {
            var list = await Search("สาขาขอนแก่น", null);
            var found = list.ItemsSource;

            // The third result has an empty employee code.
            Assert.Equal(new[] { "10005", "10006", "" }, found.Cast<UserProfiles>().Select(u => u.empcode));
            // Row 1 shows name, position, branch and phone as separate labels, in that order.
            Assert.Equal(new[] { "ปรีชา ทองดี", "Cashier", "สาขาขอนแก่น", "02-000-0006" }, Texts(Row(list, 1).View));
            await Refresh(list);
            Assert.Equal(3, list.ItemsSource.Cast<object>().Count());
        }

        [Fact]
        public async Task ColleagueOpensWithDetailsAndThePhotoOpensFullSize()
        {
            // Searches by text alone, with no branch picked.
            var list = await Search(null, "Somchai");
            TapRow(list, u => ((UserProfiles)u).username == "somchai");

            var detail = await Shows<Views.ContactsDetailPage>();
            Assert.Equal(new[] { "สมชาย ใจดี", "ชาย", "ตำแหน่ง : Programmer", "แผนก : IT", "สาขา : สำนักงานใหญ่", "โทรศัพท์ : 02-000-0001",
                "มือถือ : 0810000001", "อีเมล : somchai@hrportal.example" }, Texts(detail));
            Tap(Find<Image>(detail, i => true));
            var photo = await Shows<Views.ShowImagePage>();
            Assert.Equal("สมชาย ใจดี", photo.Title);
            // The photo's address is the image host followed by the colleague's mobile number, as
            // shown on the detail page, and .jpg.
            Assert.Equal(new Uri(Helpers.ProjectConstant.ImageHost + "0810000001.jpg"), ((UriImageSource)Find<Image>(photo, i => true).Source).Uri);
        }

        [Fact]
        public async Task SearchWithNeitherBranchNorTextOpensNothing()
        {
            var page = await Tab<Views.SearchContactsPage>("Search");
            Tap(page, "ค้นหาข้อมูล");

            // With no branch and no text, the search is refused and the tab's page stays current.
            await Alert("กรุณากำหนดที่ต้องการค้นหาก่อน");
            Assert.Same(page, Current);
        }
    }
}
