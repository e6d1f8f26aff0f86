/*
 * Drives the app through a Phone tied to a shared ServerFixture by sending text commands, then
 * checks the output for toasts, dialogs, activities and screen dumps. Each class in the "account
 * server" collection uses one server, so a password changed here is seen by later tests in this
 * collection only. TypeCode can only be given output that already holds the printed SMS line.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// xUnit makes one ServerFixture per collection definition and runs that collection's tests one
    /// at a time, so this server is apart from the ones the other test files use.
    /// </summary>
    [CollectionDefinition("account server")]
    public class AccountServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Sign up with the code sent by SMS, forgot password, settings, change password and sign out.</summary>
    [Collection("account server")]
    public class AccountTests
    {
        readonly ServerFixture server;
        public AccountTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// The regex needs exactly four digits. With no match, Groups[1].Value is empty and the
        /// length assert fails. A code of 4821 yields "type edtOtp1 4" through "type edtOtp4 1",
        /// one digit per field.
        /// </summary>
        static string[] TypeCode(string output)
        {
            var code = Regex.Match(output, @"sms to \d+: Your CalleZo code is (\d{4})").Groups[1].Value;
            Assert.Equal(4, code.Length);
            return new[] { "type edtOtp1 " + code[0], "type edtOtp2 " + code[1], "type edtOtp3 " + code[2], "type edtOtp4 " + code[3] };
        }

        [Fact]
        public void SignUpConfirmsTheNumberWithTheCodeSent()
        {
            using var phone = new Phone(server).Start();
            // The first btnSignup tap comes before any field is filled and should raise the
            // fill-all-fields toast. The second tap, after filling, reaches verification and
            // prints the SMS that TypeCode reads.
            var output = phone.Do("wait 2000", "tap txt_signup", "tap rltEmail", "tap btnSignup",
                "type edtFirstName Dee", "type edtLastName Roy", "type edtRegisterMobile 9000000001",
                "type edtEmail dee@example.com", "type edtpassword pass1", "tap btnSignup");
            Assert.Contains("toast: Please fill in all the fields.", output);
            Assert.Contains("activity: VerificationNumberActivity", output);

            output = phone.Do(TypeCode(output));
            Assert.Contains("txttop TextView \"Your profile is not complete. Complete it now?\"", phone.Do("screen"));
            output = phone.Do("tap btnCancel", "screen");
            Assert.Contains("screen: MainActivity", output);
        }

        [Fact]
        public void ForgotPasswordSetsANewOneThatSignsIn()
        {
            using var phone = new Phone(server).Start();
            // The unregistered number must raise a dialog, dismissed with OK, before the
            // registered number is tried. Only that second request sends the SMS.
            var output = phone.Do("wait 2000", "tap txtSkip", "tap txtForgotPassword",
                "type edtPhone 9999999999", "tap btnResetpassword", "dialog OK",
                "type edtPhone 9876543212", "tap btnResetpassword");
            Assert.Contains("dialog: This mobile number is not registered. {OK}", output);

            output = phone.Do(TypeCode(output));
            Assert.Contains("activity: SetNewPasswordActivity", output);
            // The mismatched confirmation comes first, then the matching one. The sign-in uses the
            // new password, and EndsWith on the trimmed output checks that the flow finishes on
            // MainActivity.
            output = phone.Do("type edtNewPassword abc", "type edtConfirmPassword abd", "tap btnDone",
                "type edtConfirmPassword abc", "tap btnDone",
                "type edtRegisterMobileNumber 9876543212", "type edtPassword abc", "tap btnLogin");
            Assert.Contains("toast: The passwords do not match.", output);
            Assert.EndsWith("activity: MainActivity", output.Trim());
        }

        [Fact]
        public void SettingsChangePasswordAndSignOut()
        {
            // The Phone is kept outside the using block so it can be used again through Run after
            // the session is disposed.
            var phone = new Phone(server);
            using (var session = phone.Start())
            {
                // rltRemember is tapped before sign-in so the number is still filled in after
                // sign-out. Each wrong step is followed by its correction, so one output holds all
                // three messages.
                var output = session.Do("wait 2000", "tap txtSkip", "tap rltRemember", "type edtRegisterMobileNumber 9876543211", "type edtPassword secret2", "tap btnLogin",
                    "menu action_settings", "tap lytChangeEmailPassword",
                    "type edtTxtCurrentPassword wrong", "type edtTxtNewPassword new2", "type edtTxtConfirmPassword new2", "tap btnDone", "dialog OK",
                    "type edtTxtCurrentPassword secret2", "type edtTxtConfirmPassword new3", "tap btnDone",
                    "type edtTxtConfirmPassword new2", "tap btnDone");
                Assert.Contains("dialog: The current password is wrong. {OK}", output);
                Assert.Contains("toast: The new password and its confirmation do not match.", output);
                Assert.Contains("toast: Your password was changed.", output);

                output = session.Do("tap lyt_NotificationFeed", "tap switchSound", "back", "tap logoutBtn", "dialog Yes", "screen");
                Assert.Contains("activity: LoginActivity", output);
                Assert.Contains("edtRegisterMobileNumber EditText \"9876543211\"", output);
            }
            // The second run types only the password and relies on the remembered number. It
            // expects the sound switch tapped earlier to show unchecked and switchNotify to stay
            // checked. The \r is removed so the line end right after "Switch" matches whatever the
            // newline style.
            var again = phone.Run("wait 2000", "type edtPassword new2", "tap btnLogin", "menu action_settings", "tap lyt_NotificationFeed", "screen");
            Assert.Contains("activity: LoginActivity", again);
            Assert.Contains("switchSound Switch\n", again.Replace("\r", ""));
            Assert.Contains("switchNotify Switch [checked]", again);
        }

        [Fact]
        public void TermsOpenInTheWebPage()
        {
            var output = new Phone(server).Run("wait 2000", "tap txtSkip", "tap txtTermsConditions", "screen");
            Assert.Contains("screen: WebViewActivity", output);
            Assert.Contains("url=http://www.socialportal.example/termsandcondition", output);
        }
    }
}
