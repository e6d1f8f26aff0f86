/*
 * Covers connections, member profiles and the own profile. The "members server" fixture here is
 * shared with NearByTests, so accepting a request, sending one or editing a profile stays on that
 * server for the other tests. SignIn builds the sign-in commands for any seeded number and
 * password, and OpenAllConnections leads from the home menu to the connections screen used by
 * three tests.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// NearByTests joins this collection, so both classes use one server and never run at the same
    /// time.
    /// </summary>
    [CollectionDefinition("members server")]
    public class MembersServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Connections: the lists, sending and accepting a request, the category filter; a member's profile
    /// with his posts; the own profile.</summary>
    [Collection("members server")]
    public class MembersTests
    {
        readonly ServerFixture server;
        public MembersTests(ServerFixture server) { this.server = server; }

        static string[] SignIn(string number, string password) =>
            new[] { "wait 2000", "tap txtSkip", "type edtRegisterMobileNumber " + number, "type edtPassword " + password, "tap btnLogin", "wait 500" };

        /// <summary>
        /// Opens the fourth home entry, then the second tab. The tests below read that tab as all
        /// members, while "Text1 1" is the member's own connections.
        /// </summary>
        static readonly string[] OpenAllConnections = { "menu home", "tap lnrParent 4", "wait 500", "tap Text1 2", "wait 500" };

        [Fact]
        public void AcceptedRequestJoinsMyConnections()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543210", "secret1"));
            phone.Do(OpenAllConnections);
            var output = phone.Do("tap txtUserName 2", "wait 500", "screen");
            Assert.Contains("txtUserName TextView \"Chen Li\"", output);
            Assert.Contains("btnAccept Button", output);
            output = phone.Do("tap btnAccept", "wait 500", "back", "tap Text1 1", "wait 500", "screen");
            // "(?s)" lets ".*" cross line ends. After the accept, the connections list holds two
            // items and includes Chen Li.
            Assert.Matches("(?s)lstConnections ListView \\(2 items\\).*txtUserName TextView \"Chen Li\"", output);
        }

        [Fact]
        public void SentRequestIsPendingAndTheListMarksConnectedMembers()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543211", "secret2"));
            phone.Do(OpenAllConnections);
            var output = phone.Do("screen");
            // Allows any text without a '[' between Asha's name and the connected icon, so the
            // icon is read from the text right after her name.
            Assert.Matches("txtUserName TextView \"Asha Rao\"[^\\[]*imgAdd ImageView image=ic_connect_connected", output);
            output = phone.Do("tap txtUserName 2", "wait 500", "screen");
            Assert.Contains("txtTitleStatus TextView \"Connect\"", output);
            output = phone.Do("tap lnrUserConnectStatus", "wait 500", "screen");
            // Tapping the status sends a request, and the label turns from "Connect" to "Pending".
            Assert.Contains("txtTitleStatus TextView \"Pending\"", output);
        }

        [Fact]
        public void CategoryFilterNarrowsTheMembers()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543210", "secret1"));
            phone.Do(OpenAllConnections);
            // The filter lists the categories kept on the phone: a pull to refresh fetches them.
            var output = phone.Do("menu action_connection", "wait 500", "menu action_filter", "tap swipeRefreshLayout", "wait 500", "back",
                "menu action_filter", "tap txtCategory 3", "tap txtApply", "wait 500", "screen");
            // Category 3 must leave exactly one member.
            Assert.Contains("lstAddConnection ListView (1 items)", output);
            Assert.Contains("txtUserName TextView \"Chen Li\"", output);
        }

        [Fact]
        public void MemberProfileShowsHisPosts()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543211", "secret2"));
            // Ben opens Asha's profile from the list, and it must show their connection and one of
            // her posts.
            var output = phone.Do("menu home", "tap lnrParent 4", "wait 500", "tap txtUserName 1", "wait 500", "menu menuView", "wait 1000", "screen");
            Assert.Contains("txtTitleToolbar TextView \"Asha Rao's profile\"", output);
            Assert.Contains("txtTitleStatus TextView \"Connected\"", output);
            Assert.Contains("txtDescription TextView \"Reminder: the chapter meeting moves to 7:30 am from next month.\"", output);
        }

        [Fact]
        public void OwnProfileRefusesABadEmailAndSaves()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543212", "secret3"));
            // "chen@" has no domain, so the save is refused with a toast.
            var output = phone.Do("menu action_settings", "tap lytEditProfile", "wait 500", "type edtTxtEmailId chen@", "menu item_publish", "wait 300");
            Assert.Contains("toast: please enter a valid email", output);
            // Opening the editor again after the save must show the goals just typed.
            output = phone.Do("type edtTxtEmailId chen@example.com", "type edtGoals Ten new clients", "menu item_publish", "wait 500",
                "tap lytEditProfile", "wait 500", "screen");
            Assert.Contains("toast: Your profile was updated.", output);
            Assert.Contains("edtGoals EditText \"Ten new clients\"", output);
        }
    

        [Fact]
        public void PickedAddressNeedsACityAndThenShowsOnTheProfile()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543210", "secret1"));
            // The 1500 ms wait gives the search time to list places for "elm". The picked place
            // has no city, so saving is refused.
            var output = phone.Do("menu action_settings", "tap lytEditProfile", "wait 500", "tap rlt_address", "wait 500",
                "tap lnrSearchView", "type edtSearchView elm", "wait 1500", "tap txtLocation 2", "tap btnSave");
            Assert.Contains("toast: Please enter the city.", output);
            output = phone.Do("type edtCity Shelbyville", "type edtZipCode 62565", "tap btnSave", "wait 500", "screen");
            // After the city and zip code are typed, the saved address line on the profile
            // includes both.
            Assert.Contains("txt_address TextView \"9 Elm Court, Shelbyville, IL 62565, Lake Shelbyville, Shelbyville, 62565\"", output);
        }

        [Fact]
        public void PhoneContactFillsTheVisitorInvitation()
        {
            var phone = new Phone(server);
            // The contact list is seeded by writing contacts.json before Start. The folder is
            // created first because nothing else has made it yet.
            System.IO.Directory.CreateDirectory(phone.DataDir);
            System.IO.File.WriteAllText(System.IO.Path.Combine(phone.DataDir, "contacts.json"),
                "[{\"Id\": \"7\", \"Name\": \"Lena Park\", \"Number\": \"+1 (217) 555-0142\", \"Email\": \"lena@park.example\", \"Company\": \"Park Printing\"}]");
            using var session = phone.Start();
            session.Do(SignIn("9876543212", "secret3"));
            var output = session.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabInvitingVisitor", "wait 1000", "tap imgContacts", "dialog Lena Park", "wait 500", "screen");
            Assert.Contains("edtCompanyName EditText \"Park Printing\"", output);
            // Traced: "+1 (217) 555-0142" arrives in the form as "2175550142", without the country
            // code, brackets, spaces and dash.
            Assert.Contains("edtContactNumber EditText \"2175550142\"", output);
        }
    }
}
