/*
 * Drives a Phone against the shared slips server and asserts on the text each Do call returns,
 * such as toasts, activity names and screen dumps. Each test signs in, opens the activity log,
 * creates a slip and opens its detail row. Two tests then edit and delete the slip, and the
 * other-chapter test only checks its details. Each validation rule is checked by submitting once
 * with a field empty and counting that its toast appears exactly once, which proves the corrected
 * second submit passed.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>Slip detail screens opened from the activity log (edit and delete), and a thank-you slip to a member of
    /// another chapter. Asha's slips are given and deleted within one test, so each test's slip is the log's newest row.</summary>
    [Collection("slips server")]
    public class SlipDetailTests
    {
        /// <summary>
        /// xUnit supplies this from the collection fixture, so every class in the slips server
        /// collection talks to the same server.
        /// </summary>
        readonly ServerFixture server;
        public SlipDetailTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// Menu, entry and wait that land on the activity log; all three tests start from here
        /// after signing in.
        /// </summary>
        static readonly string[] OpenLog = { "menu home", "tap lnrParent 5", "wait 1000" };

        /// <summary>
        /// Escaping makes the periods in toast messages match literally, and the result counts
        /// non-overlapping hits, which is zero when the text is absent.
        /// </summary>
        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void ReferralSlipDetailEditsAndDeletes()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            phone.Do(OpenLog);
            phone.Do("tap fabRefferalSlip", "wait 1000", "tap rltMemberName", "wait 1000", "tap txtName 1", "menu action_next", "wait 500",
                "type edtContactNameValue Dana White", "tap txtInside", "tap btnSubmit", "wait 1000");
            phone.Do("tap lnrMain 1", "wait 1000", "tap btnEdit", "wait 500");
            // The first type has no text, so the contact name is empty and the first submit is
            // rejected; the second submit sends Dana Black.
            var output = phone.Do("type edtContactNameValue", "tap btnSubmit", "type edtContactNameValue Dana Black", "tap btnSubmit", "wait 1000", "screen");
            Assert.Equal(1, Count(output, "toast: Please choose a contact name."));
            Assert.Contains("toast: The referral slip was updated.", output);
            // (?s) lets .* span lines, so member and contact may sit on different lines of the
            // dump but must follow the activity name in this order.
            Assert.Matches("DetailReferralSlipActivity(?s).*txtMemberNameValue TextView \"Ben Mills\".*txtContactNameValue TextView \"Dana Black\"", output);
            output = phone.Do("tap btnDelete", "wait 1000", "screen");
            Assert.Contains("toast: Deleted.", output);
            // A log row shows the member's name followed by its type icon, so no such pair with
            // the referral icon means the row is gone.
            Assert.DoesNotMatch("\"Ben Mills\"\\s+imgIcon ImageView image=ic_log_referral", output);
        }

        [Fact]
        public void ThankYouSlipDetailEditsAndDeletes()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            phone.Do(OpenLog);
            phone.Do("tap fabThankYou", "wait 1000", "tap rlt_MemberName", "wait 1000", "tap txtName 2", "menu action_next", "wait 500",
                "type edtAmount 900", "tap btnSubmit", "wait 1000");
            var output = phone.Do("tap lnrMain 1", "wait 1000", "screen");
            Assert.Matches("txtMemberNameValue TextView \"Chen Li\"(?s).*txtAmountValue TextView \"900\"", output);
            // Empties the amount and submits to get the amount toast, then enters 1200, picks
            // Repeat and submits again.
            output = phone.Do("tap btnEdit", "wait 500", "type edtAmount", "tap btnSubmit", "type edtAmount 1200", "tap txt_Repeat", "tap btnSubmit", "wait 1000", "screen");
            Assert.Equal(1, Count(output, "toast: Please select the amount."));
            Assert.Contains("toast: The thank-you slip was updated.", output);
            Assert.Matches("txtBusinessTypeValue TextView \"Repeat\"(?s).*txtAmountValue TextView \"1200\"", output);
            output = phone.Do("tap btnDelete", "wait 1000", "screen");
            Assert.Contains("toast: The thank-you slip was deleted.", output);
            Assert.DoesNotMatch("\"Chen Li\"\\s+imgIcon ImageView image=ic_log_thankyouslip", output);
        }

        [Fact]
        public void ThankYouSlipGoesToAMemberOfAnotherChapter()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do(OpenLog);
            // Submitting before a member is chosen gives the members toast; after tapping
            // txtSOLVETRA the dump must show a Shelbyville header.
            var output = phone.Do("tap fabThankYou", "wait 1000", "tap btnSubmit", "tap rlt_MemberName", "wait 1000", "tap txtSOLVETRA", "wait 1000", "screen");
            Assert.Equal(1, Count(output, "toast: Please select the members."));
            Assert.Contains("txtHeader TextView \"Shelbyville\"", output);
            // Two taps on txtName 1 in the other chapter's list, then action_primaryctaApply
            // confirms the choice before the amount is typed.
            output = phone.Do("tap txtName 1", "wait 1000", "tap txtName 1", "menu action_primaryctaApply", "wait 500", "type edtAmount 700", "tap btnSubmit", "wait 1000");
            Assert.Contains("toast: The thank-you slip was sent.", output);
            output = phone.Do("tap lnrMain 1", "wait 1000", "screen");
            Assert.Matches("txtMemberNameValue TextView \"Dina Park\"(?s).*txtAmountValue TextView \"700\"", output);
        }
    }
}
