/*
 * Checks that the app opens on the sign-in page and that its version label shows the expected
 * text.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class StartTests : Screen
    {
        public StartTests(Portal portal) : base(portal)
        {
        }

        [Fact]
        public async Task TheAppStartsOnTheSignInPageWithItsVersion()
        {
            var page = await Shows<Views.SignInPage>();

            // Labels with null text fail the match instead of throwing.
            Assert.Equal("Version : 0.1.2 (27/12/2019 17:40)", Find<Label>(page, l => l.Text?.StartsWith("Version") == true).Text);
        }
    }
}
