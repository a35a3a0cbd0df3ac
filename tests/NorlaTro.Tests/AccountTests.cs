/*
 * Drives the account screens end to end: signing in and staying signed in across a restart, the
 * terms page on first sign-in, signing up and resetting a password with an OTP read from the SMS
 * the server prints, signing out, and the alert each form raises for a missing or wrong field.
 * Every step goes through the Screen helpers, so pages are found by type, fields by placeholder
 * and buttons by text. Alerts are matched in the captured console output in the order they appear.
 */
using System.Linq;
using PhoneHost;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace NorlaTro.Tests
{
    public class AccountTests : Screen
    {
        /// <summary>
        /// xUnit passes in the shared Portal fixture, and the base constructor starts the app
        /// afresh against it before each test.
        /// </summary>
        public AccountTests(Portal portal) : base(portal)
        {
        }

        [Fact]
        public async Task SignInLandsOnTheHomeTabAndKeepsTheCredentials()
        {
            // Signs in with the helpers' default password and waits for the home page.
            await Home("somchai");

            Assert.Equal("main", Shell.Current.CurrentItem.Route);
            // After sign-in, the selected tab must be the second entry of the main item, index 1.
            Assert.Same(Shell.Current.CurrentItem.Items[1], Shell.Current.CurrentItem.CurrentItem);
            Assert.Equal("somchai", await SecureStorage.GetAsync("username"));
            // The password_settings preference stays empty, yet the password is back after the
            // restart below.
            Assert.Equal("", Preferences.Get("password_settings", ""));
            // After a restart, the sign-in page shows again, filled with the stored username and
            // the default password that Home used.
            Start();
            var page = await Shows<Views.SignInPage>();
            Assert.Equal("somchai", Find<Entry>(page, e => e.Placeholder == "Username").Text);
            Assert.Equal("pass1234", Find<Entry>(page, e => e.Placeholder == "Password").Text);
        }

        [Fact]
        public async Task FirstSignInAsksForTheTermsUntilAccepted()
        {
            await SignIn("suda");
            var terms = await Shows<Views.TermAndConditionPage>();
            // On first sign-in, the container two levels above the accept button is visible; when
            // the terms page is opened from the profile page, the same container is hidden.
            Assert.True(((VisualElement)Find<Button>(terms, b => b.Text == "ยอมรับ").Parent.Parent).IsVisible);
            Tap(terms, "ไม่ยอมรับ");
            await Shows<Views.SignInPage>();

            // The entries still hold the typed credentials, so a tap alone signs in again, and the
            // terms come back because they were not accepted.
            Tap(Current, "Sign In");
            Tap(await Shows<Views.TermAndConditionPage>(), "ยอมรับ");
            await Shows<Views.HomePage>();

            // Once the terms are accepted, a restart and sign-in go straight to the home page;
            // Home would time out if the terms showed again.
            Start();
            await Home("suda");
        }

        [Fact]
        public async Task SignUpWithTheSmsOtpCreatesAnAccountThatSignsIn()
        {
            Tap(await Shows<Views.SignInPage>(), "Sign Up");
            var page = await Shows<Views.SignUpPage>();
            Type(page, "Mobile No", "0810000003");
            Tap(page, "Request OTP");
            // Waits for this alert after the last one seen; Sms then takes the six-digit code from
            // the latest SMS line for the number.
            await Alert("OTP has been sent to 0810000003");
            var otp = await Sms("0810000003");

            // The terms link opens the terms page, and accepting returns to the same sign-up page,
            // whose check box is then ticked.
            Tap(page, "เงื่อนไขและข้อตกลง");
            Tap(await Shows<Views.TermAndConditionPage>(), "ยอมรับ");
            await Shows<Views.SignUpPage>();
            Assert.True(Find<CheckBox>(page, c => true).IsChecked);

            Type(page, "Username", "wichai");
            Type(page, "Password", "secret99");
            Type(page, "Confirm Password", "secret99");
            Type(page, "Employee Code", "10003");
            Type(page, "ID Card / เลขที่บัตรประชาชน", "1100100000033");
            Type(page, "OTP", otp);
            Tap(page, "Sign Up");
            await Alert("Sign up success");
            await Shows<Views.SignInPage>();

            // The new account signs in with the password it was created with, not the default one.
            await SignIn("wichai", "secret99");
            await Shows<Views.HomePage>();
        }

        [Fact]
        public async Task ForgotPasswordResetsThePasswordWithTheSmsOtp()
        {
            Tap(await Shows<Views.SignInPage>(), "Forgot Password");
            var page = await Shows<Views.ForgotPasswordPage>();
            // The button is found before the OTP is requested, so its container's visibility can
            // be checked once the request succeeds.
            var submit = Find<Button>(page, b => b.Text == "Submit");
            Type(page, "Employee Code", "10004");
            Type(page, "ID Card / เลขที่บัตรประชาชน", "1100100000044");
            Type(page, "Mobile No", "0810000004");
            Tap(page, "Request OTP");
            await Alert("OTP has been sent to 0810000004");
            Assert.True(((VisualElement)submit.Parent).IsVisible);
            var otp = await Sms("0810000004");

            // Picks an OTP that cannot equal the real one: if the SMS carried 000000 it types
            // 000001, otherwise it types 000000.
            Type(page, "OTP", otp == "000000" ? "000001" : "000000");
            Type(page, "New Password", "renewed1");
            Type(page, "Confirm New Password", "renewed1");
            Tap(page, "Submit");
            await Alert("OTP is incorrect");
            // A wrong OTP keeps the form open, so the real code can be typed into the same page.
            Assert.Same(page, Current);

            Type(page, "OTP", otp);
            Tap(page, "Submit");
            await Alert("Your password has been reset");
            await Shows<Views.SignInPage>();
            // The reset applies to the account that employee code 10004 belongs to, which then
            // signs in under its own username with the new password.
            await SignIn("anan", "renewed1");
            await Shows<Views.HomePage>();
        }

        [Fact]
        public async Task SignOutShowsAnEmptySignInPage()
        {
            Tap(await Home("somchai"), "Sign Out");

            var page = await Until(() => Current as Views.SignInPage, "a new sign-in page");
            // Unlike the restart in the first test, signing out leaves every entry empty.
            Assert.All(Phone.Elements(page).OfType<Entry>(), e => Assert.Equal(string.Empty, e.Text));
        }

        /// <summary>Taps the button with each field still empty in turn, then fills it.</summary>
        async Task EachMissing(Page page, string button, params (string field, string value, string alert)[] steps)
        {
            // Each step taps with its field still empty, waits for the alert, then fills the field
            // so the next tap fails on the next check. The steps must follow the order in which
            // the form validates. A field may appear twice, as Confirm Password does to pass
            // through its mismatch alert.
            foreach (var (field, value, alert) in steps)
            {
                Tap(page, button);
                await Alert(alert);
                Type(page, field, value);
            }
        }

        [Fact]
        public async Task EachFormSaysWhatIsMissingOrWrong()
        {
            var signIn = await Shows<Views.SignInPage>();
            // Both fields are cleared so the checks start from empty entries, whatever the page
            // was filled with at start.
            Type(signIn, "Username", "");
            Type(signIn, "Password", "");
            await EachMissing(signIn, "Sign In",
                ("Username", "somchai", "Please Enter Username"),
                ("Password", "wrong", "Please Enter Password"));
            // With both fields filled but a wrong password, sign-in is refused and the page stays.
            Tap(signIn, "Sign In");
            await Alert("Username or password is incorrect");
            Assert.Same(signIn, Current);

            Tap(signIn, "Sign Up");
            var signUp = await Shows<Views.SignUpPage>();
            // Requesting an OTP without a mobile number is refused before any other check.
            Tap(signUp, "Request OTP");
            await Alert("Please Enter Mobile No");
            await EachMissing(signUp, "Sign Up",
                ("Username", "newbie", "Please Enter Username"),
                ("Password", "secret", "Please Enter Password"),
                ("Confirm Password", "other", "Please Enter ConfirmPassword"),
                ("Confirm Password", "secret", "Password is not correct"),
                ("Employee Code", "10003", "Please Enter Employee Code"),
                ("ID Card / เลขที่บัตรประชาชน", "1100100000033", "Please Enter ID Card"),
                ("OTP", "123456", "Please Enter OTP"));
            // Every field is now filled, but the OTP typed above was made up, so sign-up fails on
            // it.
            Type(signUp, "Mobile No", "0810000003");
            Tap(signUp, "Sign Up");
            await Alert("OTP is incorrect");
            Assert.Same(signUp, Current);

            await Current.Navigation.PopAsync();
            Tap(await Shows<Views.SignInPage>(), "Forgot Password");
            var forgot = await Shows<Views.ForgotPasswordPage>();
            // The reset form checks employee code, ID card and mobile number in this order before
            // it sends an OTP.
            await EachMissing(forgot, "Request OTP",
                ("Employee Code", "10001", "Please Enter Employee Code"),
                ("ID Card / เลขที่บัตรประชาชน", "1100100000011", "Please Enter ID Card"),
                ("Mobile No", "0899999999", "Please Enter Mobile No"));
            Tap(forgot, "Request OTP");
            // These values match no employee, so the Submit section stays hidden.
            await Alert("Employee not found");
            Assert.False(((VisualElement)Find<Button>(forgot, b => b.Text == "Submit").Parent).IsVisible);
            // Submit is tapped through its controller even while hidden, so its own checks still
            // run without a valid OTP request.
            await EachMissing(forgot, "Submit",
                ("OTP", "123456", "Please Enter OTP"),
                ("New Password", "secret", "Please Enter Password"),
                ("Confirm New Password", "other", "Please Enter ConfirmPassword"));
            Tap(forgot, "Submit");
            await Alert("Password is not correct");
        }
    }
}
