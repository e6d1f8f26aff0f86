/*
 * Covers message threads, a conversation, the help desk and the about pages. The "messages server"
 * fixture is shared with NotificationTests, so help-desk requests and messages sent here stay on
 * that server. Each test signs in, opens an entry from the home or settings menu, and reads the
 * printed screen.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// NotificationTests joins this collection, so both classes use one server and run one after
    /// another.
    /// </summary>
    [CollectionDefinition("messages server")]
    public class MessagesServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Message threads and a conversation; the help desk and the about pages.</summary>
    [Collection("messages server")]
    public class MessagesTests
    {
        readonly ServerFixture server;
        public MessagesTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void SentMessageJoinsTheConversation()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // The threads list polls the server every three seconds.
            var output = phone.Do("menu home", "tap lnrParent 6", "wait 4000", "screen");
            Assert.Contains("txtlastChatDetail TextView \"Also, see you at Thursday's meeting?\"", output);
            output = phone.Do("tap txtUserTo", "wait 500", "type edtMsg Thursday works.", "tap imgSend", "wait 1500", "screen");
            // The sent message must show in the conversation as a sent row.
            Assert.Contains("_txtSenttxt TextView \"Thursday works.\"", output);
        }
    

        [Fact]
        public void SupportRequestNeedsAPurposeAndJoinsTheHelpDesk()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // The first submit comes before a purpose is picked and must be refused. The pull to
            // refresh at the end reloads the list so the new request shows.
            var output = phone.Do("menu action_settings", "tap lyt_Helpdesk", "wait 1500", "tap floatingactionbutton", "wait 1000", "tap btnSubmit",
                "tap rltSelectPurpose", "dialog Other", "dialog OK", "type edtTitle Invoice copy", "type edtDescription Please send last month invoice.",
                "tap btnSubmit", "wait 1000", "tap swipeRefreshLayout", "wait 1000", "screen");
            Assert.Contains("toast: Please select a purpose.", output);
            Assert.Contains("txtName TextView \"Invoice copy\"", output);
        }

        [Fact]
        public void ClosedSupportRequestOpensItsDetail()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // The second tab lists closed requests, and the first of them opens its detail.
            var output = phone.Do("menu action_settings", "tap lyt_Helpdesk", "wait 1500", "tap Text1 2", "wait 1000", "tap txtName 1", "wait 500", "screen");
            Assert.Contains("activity: DetailsHelpDeskActivity", output);
            Assert.Contains("txtPurposeText TextView \"Demo was helpful\"", output);
            Assert.Contains("txtDescriptionValue TextView \"The demo covered everything I needed for the referral slips.\"", output);
        }

        [Fact]
        public void AboutEntriesOpenTheirPages()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543211", "secret2"));
            var output = phone.Do("menu home", "tap lnrParent 7", "wait 1500", "tap txtTitle 2", "wait 500", "screen");
            // The port in the page address varies, since the fixture picks a free one per run.
            Assert.Matches("WebView_Tos WebView url=http://127\\.0\\.0\\.1:\\d+/Page\\?Slug=termsandcondition", output);
        }
    }
}
