/*
 * Covers testimonials, heart-to-hearts, visitor invitations and specific asks, all written through
 * the phone on the "people server" fixture. OpenLog opens the activity log, where floating buttons
 * start each form. ChooseBen picks the second member in the member picker and goes on. Several
 * tests read results another member sees, or counts kept by the server.
 */
using Xunit;

namespace CalleZo.Tests
{
    [CollectionDefinition("people server")]
    public class PeopleServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Testimonials, heart-to-heart meetings and visitor invitations, written from the activity log; specific asks.</summary>
    [Collection("people server")]
    public class PeopleTests
    {
        readonly ServerFixture server;
        public PeopleTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// The one-second wait lets the log load before a floating button is tapped.
        /// </summary>
        static readonly string[] OpenLog = { "menu home", "tap lnrParent 5", "wait 1000" };
        static readonly string[] ChooseBen = { "wait 1000", "tap txtName 2", "menu action_next", "wait 500" };

        [Fact]
        public void TestimonialNeedsTextAndWaitsForTheMember()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do(OpenLog);
            phone.Do("tap fabTestimonials", "wait 1000", "tap rltMemberName");
            phone.Do(ChooseBen);
            // The date dialog is confirmed, then the first submit without a description is
            // refused.
            var output = phone.Do("tap etDate", "dialog OK", "tap btnSubmit", "type etDescription Ben found us a great office.", "tap btnSubmit", "wait 500");
            Assert.Contains("toast: The description is missing.", output);
            Assert.Contains("toast: The testimonial was added.", output);
            output = phone.Do("menu home", "tap lnrParent 10", "wait 1000", "screen");
            // "\s+" lets the status follow Ben's name on the next line.
            Assert.Matches("txtFromMemberName TextView \"Ben Mills\"\\s+txtStatus TextView \"Pending\"", output);
        }

        [Fact]
        public void WriterDeletesHisPendingTestimonial()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            // Needs a pending testimonial by Chen in the first row on this server.
            var output = phone.Do("menu home", "tap lnrParent 10", "wait 1000", "tap txtUserName 1", "wait 1000", "tap btnDelete", "wait 1000");
            Assert.Contains("toast: The testimonial was deleted.", output);
        }

        [Fact]
        public void HeartToHeartNeedsAMemberAndCountsForTheWeek()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do(OpenLog);
            var output = phone.Do("tap fabH2h", "wait 1000", "tap btnSubmit", "tap rltMemberName");
            // Submitting before a member is chosen is refused. Then the member picker opens for
            // ChooseBen.
            Assert.Contains("toast: Please select the member.", output);
            phone.Do(ChooseBen);
            output = phone.Do("type edtTopicConversation Office leads", "type edtLocation Cafe Roma", "tap btnSubmit", "wait 500");
            Assert.Contains("toast: The heart to heart was added.", output);
            output = phone.Do("menu action_settings", "tap lyt_weekclose", "wait 1000", "screen");
            // With this heart-to-heart added, the week's count reads 2.
            Assert.Contains("txtH2hValue TextView \"2\"", output);
        }

        [Fact]
        public void VisitorInvitationChecksThePhone()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do(OpenLog);
            // The five-digit number is refused, and the ten-digit one is accepted.
            var output = phone.Do("tap fabInvitingVisitor", "wait 1000", "type edtFirstName Lena", "tap txtProfessionValue", "wait 1000",
                "tap txtName 1", "menu menu_member_selection", "wait 500", "type edtSpeciality Payroll", "type edtContactNumber 99887", "tap btnSubmit",
                "type edtContactNumber 9988776655", "tap btnSubmit", "wait 500");
            Assert.Contains("toast: Please enter a valid 10 digit phone number.", output);
            Assert.Contains("toast: The visitor was saved.", output);
        }
    

        [Fact]
        public void SpecificAskNeedsACommentAndReachesTheChapter()
        {
            // The first phone closes before the other member checks the ask on a second phone.
            using (var phone = new Phone(server).Start())
            {
                phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
                var output = phone.Do("menu home", "tap lnrParent 9", "wait 1500", "tap material_design_android_floating_action_menu", "wait 1000",
                    "tap lnrOffering", "tap btnSubmit", "type edtComment Free bookkeeping check for members.", "tap btnSubmit", "wait 1000");
                Assert.Contains("toast: Please enter the comment.", output);
            }
            using var other = new Phone(server).Start();
            other.Do(ChapterTests.SignIn("9876543211", "secret2"));
            Assert.Contains("txtDescription TextView \"Free bookkeeping check for members.\"", other.Do("menu home", "tap lnrParent 9", "wait 1500", "screen"));
        }

        [Fact]
        public void CompletedAskShowsUnderTheCompletedFilter()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            phone.Do("menu home", "tap lnrParent 9", "wait 1500", "tap material_design_android_floating_action_menu", "wait 1000",
                "tap lnrOffering", "type edtComment Tax forms clinic on Friday.", "tap btnSubmit", "wait 1000", "tap Text1 2", "wait 1500");
            // Completing the first ask and refreshing must take it out of the open list.
            var output = phone.Do("tap txtGeneralDescription 1", "wait 1000", "tap btnComplete", "wait 1000", "tap swipeRefreshLayout", "wait 1000", "screen");
            Assert.Contains("toast: The specific ask was updated.", output);
            // Only the last screen dump is checked, because earlier output still holds the ask's
            // text.
            Assert.DoesNotContain("Tax forms clinic on Friday.", output.Substring(output.LastIndexOf("screen:")));
            // The fulfilled filter must list the completed ask.
            output = phone.Do("menu action_my_specific_ask", "tap txtFulfilled", "tap btnApply", "wait 1000", "screen");
            Assert.Contains("txtGeneralDescription TextView \"Tax forms clinic on Friday.\"", output);
        }

        [Fact]
        public void AnsweringAnAskOpensAChatWithTheAsker()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // Answering the first ask opens a chat with the member who wrote it.
            var output = phone.Do("menu home", "tap lnrParent 9", "wait 1500", "tap btnInterested 1", "wait 1000", "screen");
            Assert.Contains("activity: MessageDetailActivity", output);
            Assert.Contains("toolbar_title TextView \"Chen Li\"", output);
        }

        [Fact]
        public void TestimonialDocumentOpensInThePdfViewer()
        {
            var phone = new Phone(server);
            // The file is picked from the gallery by name in the upload dialog.
            phone.AddToGallery("letter.pdf");
            using var session = phone.Start();
            session.Do(ChapterTests.SignIn("9876543211", "secret2"));
            session.Do(OpenLog);
            session.Do("tap fabTestimonials", "wait 1000", "tap rltMemberName", "wait 1000", "tap txtName 1", "menu action_next", "wait 500", "tap etDate", "dialog OK",
                "type etDescription Asha keeps our books in order.", "tap btnUploadPdf", "dialog letter.pdf", "tap btnSubmit", "wait 1500");
            var output = session.Do("menu home", "tap lnrParent 10", "wait 1000", "tap txtUserName 1", "wait 1000", "tap txtDocumentValue", "wait 500", "screen");
            Assert.Contains("activity: PdfLoadActivity", output);
            // The document opens in a web viewer with the server's file address URL-encoded.
            Assert.Matches("WebView url=https://docs\\.google\\.com/gview\\?embedded=true&url=http%3A%2F%2F\\S+\\.pdf", output);
        }
    }
}
