/*
 * Runs three scripted phone sessions on the people server. A heart-to-heart is recorded, edited
 * and deleted from its detail screen, and a visitor is invited and then found through the
 * dashboard and deleted. A VHL user then approves a seeded visitor. Assertions read toasts and
 * screen dumps, with regexes that pin the order of views and, where \s+ is used, that views sit on
 * adjacent lines.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>A heart-to-heart's and an invited visitor's detail screens, changed and deleted there (so the people
    /// server's figures stay as they were); the VHL confirms that a seeded visitor came.</summary>
    [Collection("people server")]
    public class VisitorTests
    {
        readonly ServerFixture server;
        public VisitorTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void HeartToHeartDetailIsChangedAndDeleted()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabH2h", "wait 1000", "tap rltMemberName", "wait 1000", "tap txtName 2",
                "menu action_next", "wait 500", "type edtTopicConversation Payroll leads", "type edtLocation Cafe Roma", "tap btnSubmit", "wait 1000");
            // Opens the first list entry, changes only the location and saves.
            var output = phone.Do("tap txtName 1", "wait 1000", "tap btnEdit", "wait 500", "type edtLocation Hotel Lux", "tap btnSubmit", "wait 1000", "screen");
            Assert.Contains("toast: The heart to heart was updated.", output);
            // [\s\S]* spans lines like (?s).*, and the \s+ parts require topic, location label and
            // location value on consecutive lines.
            Assert.Matches("txtMemberNameValue TextView \"Ben Mills\"[\\s\\S]*txtTopicConversationValue TextView \"Payroll leads\"\\s+"
                + "txtLocation TextView \"Location\"\\s+txtLocationValue TextView \"Hotel Lux\"[\\s\\S]*txtInitiatedByValue TextView \"Me\"", output);
            output = phone.Do("tap btnDelete", "wait 1000", "screen");
            Assert.Contains("toast: The heart to heart was deleted.", output);
            Assert.Contains("activity: MainActivity", output);
        }

        [Fact]
        public void InvitedVisitorOpensFromTheDashboard()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            // No contact number is typed here, and the DoesNotContain check on the detail screen
            // expects that view to be absent.
            phone.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabInvitingVisitor", "wait 1000", "type edtFirstName Omar", "tap txtProfessionValue",
                "wait 1000", "tap txtName 1", "menu menu_member_selection", "wait 500", "type edtSpeciality Audits", "type edtEmailAddress omar@haddad.example",
                "tap btnSubmit", "wait 1000");
            // Reaches the visitor through the dashboard rather than the log: an entry under
            // rltMain, then the first name in its list.
            var output = phone.Do("menu home", "tap lnrParent 1", "wait 1500", "tap rltMain 2", "wait 1500", "tap txtName 1", "wait 1500", "screen");
            Assert.Matches("txtFirstNameValue TextView \"Omar\"\\s+txtProfessionalCategory TextView \"Profession\"\\s+txtProfessionalValue TextView \"Accounting\"", output);
            Assert.Contains("txtEmailAddressValue TextView \"omar@haddad.example\"", output);
            Assert.Contains("txtChapterValue TextView \"Central Chapter\"", output);
            Assert.DoesNotContain("txtContactNumber", output);
            Assert.Contains("toast: The visitor was deleted.", phone.Do("tap btnDelete", "wait 1000"));
        }

        [Fact]
        public void VhlConfirmsThatAVisitorCame()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543211", "secret2"));
            // The from date chosen in the dialog must trip the from-before-to check.
            var output = phone.Do("menu home", "tap lnrParent 8", "wait 1500", "tap lnrFrom", "dialog 2025-07-01", "dialog OK");
            Assert.Contains("toast: The from date must be before the to date.", output);
            output = phone.Do("tap txtNameValue 2", "wait 1000", "tap btnSubmit", "wait 500", "screen");
            // Only the text after the submit echo is searched, so no loading line may follow a
            // submit while the visitor is unchecked; if the echo is absent, IndexOf returns -1 and
            // Substring throws.
            Assert.DoesNotContain("loading:", output.Substring(output.IndexOf("> tap btnSubmit")));
            Assert.Matches("txtNameValue TextView \"Priya Nair\"[\\s\\S]*imgApproved ImageView image=ic_un_check\\s+txtApproved TextView \"Approve visitor\"", output);
            output = phone.Do("tap imgApproved", "tap btnSubmit", "wait 1000", "tap txtNameValue 2", "wait 1000", "screen");
            Assert.Contains("activity: MainActivity", output);
            // The last dump is the reopened visitor, which must show the checked icon with Visited
            // and, as the next line checks, no submit button.
            Assert.Matches("imgApproved ImageView image=ic_check\\s+txtApproved TextView \"Visited\"", output.Substring(output.LastIndexOf("screen:")));
            Assert.DoesNotContain("btnSubmit Button", output.Substring(output.LastIndexOf("screen:")));
        }
    }
}
