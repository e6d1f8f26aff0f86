/*
 * Runs a new Phone for each test with Run, passing the whole command list at once, and checks the
 * start screens, sign-in checks and the main menu through the returned text.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>The program's start: splash, tutorial, sign-in and the main screen with its menu.</summary>
    [Collection("server")]
    public class StartTests
    {
        readonly ServerFixture server;
        public StartTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void NewPhoneShowsTutorialThenSignIn()
        {
            var output = new Phone(server).Run("screen", "wait 2000", "screen", "tap txtSkip", "screen");
            Assert.Contains("screen: SplashActivity", output);
            Assert.Contains("activity: TutorialActivity", output);
            Assert.Contains("indicator CirclePageIndicator page 1/3", output);
            // Removing carriage returns lets the newline in the expected text match either line
            // ending, and the login activity must follow the skip command's echo directly.
            Assert.Contains("> tap txtSkip\nactivity: LoginActivity", output.Replace("\r", ""));
        }

        [Fact]
        public void SignInChecksFieldsAndPasswordThenKeepsTheSession()
        {
            var phone = new Phone(server);
            // Empty fields, then a five-digit number, then a wrong password, then the right one;
            // each failing attempt aims at one of the three toasts below before the final sign-in.
            var output = phone.Run("wait 2000", "tap txtSkip",
                "tap btnLogin",
                "type edtRegisterMobileNumber 98765",
                "type edtPassword secret2",
                "tap btnLogin",
                "type edtRegisterMobileNumber 9876543211",
                "type edtPassword wrong",
                "tap btnLogin",
                "type edtPassword secret2",
                "tap btnLogin");
            Assert.Contains("toast: Please enter your mobile number and password.", output);
            Assert.Contains("toast: Please enter a valid 10 digit mobile number.", output);
            Assert.Contains("toast: Invalid mobile number or password.", output);
            Assert.EndsWith("activity: MainActivity", output.Trim());

            // A second Run on the same phone reaches MainActivity with no LoginActivity, which
            // shows the session from the sign-in above was kept.
            var again = phone.Run("wait 2000");
            Assert.Contains("activity: MainActivity", again);
            Assert.DoesNotContain("LoginActivity", again);
        }

        [Fact]
        public void MainScreenMenuListsEveryEntryAndSwitches()
        {
            var phone = new Phone(server);
            phone.Run("wait 2000", "tap txtSkip", "type edtRegisterMobileNumber 9876543212", "type edtPassword secret3", "tap btnLogin");
            var output = phone.Run("wait 2000", "screen", "menu home", "screen", "tap lnrParent 4", "screen");
            Assert.Contains("txtTitleToolbar TextView \"Activity Feed\"", output);
            Assert.Contains("lstLeftMenu ListView (12 items)", output);
            Assert.Contains("txtUserName TextView \"Chen Li\"", output);
            // Matching the echoed commands together with the start of the dump ties the
            // Connections title to the toolbar of the dump taken right after tapping lnrParent 4.
            Assert.Contains("> tap lnrParent 4\n> screen\nscreen: MainActivity\n  drawer_layout DrawerLayout\n    toolbar Toolbar\n      txtTitleToolbar TextView \"Connections\"", output.Replace("\r", ""));
        }
    }
}
