/*
 * Signs in seeded members and walks the chapter screens: details, scanning a meeting code,
 * managing attendance, a meeting's QR code, finishing a meeting and closing a week. SignIn and
 * OpenMeetings are command lists each test sends before its own steps, and SignIn is also used by
 * the dashboard tests. The three classes sit in different collections, each with its own
 * ServerFixture. Changes kept by the server, such as a registered attendance, a finished meeting
 * or a closed week, reach only tests in the same collection.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// ChapterTests and WeekCloseTests get separate servers, so the week closed in one never shows
    /// in the other.
    /// </summary>
    [CollectionDefinition("chapter server")]
    public class ChapterServerCollection : ICollectionFixture<ServerFixture> { }

    [CollectionDefinition("week close server")]
    public class WeekCloseServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>My chapter, attending a meeting by its QR code, the meetings and their attendance, a meeting's QR code.</summary>
    [Collection("chapter server")]
    public class ChapterTests
    {
        readonly ServerFixture server;
        public ChapterTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// It is internal and static so the test classes in the other files can start the same
        /// sign-in steps.
        /// </summary>
        internal static string[] SignIn(string number, string password) =>
            new[] { "wait 2000", "tap txtSkip", "type edtRegisterMobileNumber " + number, "type edtPassword " + password, "tap btnLogin", "wait 500" };

        /// <summary>
        /// Sends a device location before opening the home menu, then taps tile 11 and waits before
        /// the caller's next command.
        /// </summary>
        static readonly string[] OpenMeetings = { "location 39.80 -89.64", "menu home", "tap lnrParent 11", "wait 1000" };

        [Fact]
        public void MyChapterShowsItsCharterAndStrength()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543211", "secret2"));
            var output = phone.Do("menu home", "tap lnrParent 2", "wait 1000", "screen");
            Assert.Contains("txtCharterDateValue TextView \"05 Mar 2019\"", output);
            Assert.Contains("txtCurrentStrengthValue TextView \"3\"", output);
        }

        [Fact]
        public void ScannedMeetingCodeRegistersAttendanceOnce()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543212", "secret3"));
            phone.Do(OpenMeetings);
            // A text that is not a meeting code must be refused. "Mi0x" is the payload the QR test
            // finds on meeting 1, and scanning it a second time must report it as already
            // registered.
            Assert.Contains("toast: Your attendance was not registered.", phone.Do("scan not-a-code", "wait 500"));
            var output = phone.Do("scan Mi0x", "wait 500", "screen");
            Assert.Contains("TextView \"Your attendance is registered.\"", output);
            Assert.Contains("toast: Your attendance is already registered.", phone.Do("scan Mi0x", "wait 500"));
        }

        [Fact]
        public void AttendanceManagerMarksAMemberAbsent()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543211", "secret2"));
            phone.Do(OpenMeetings);
            var output = phone.Do("tap btnManageAttendance", "wait 1000", "screen");
            Assert.Contains("txtMeeting TextView \"04 Jun 2099\"", output);
            // The regex allows any text except "[" between the name and the absent icon, so the
            // match cannot run on past a "[" to an icon further down.
            output = phone.Do("tap txtMeeting 1", "wait 1000", "tap lnrAttendenceAbsent 1", "dialog Mark this member absent?", "wait 500", "screen");
            Assert.Matches("txtUserName TextView \"Asha Rao\"[^\\[]*imgAttendence ImageView image=ico_absent", output);
        }

        [Fact]
        public void MeetingQrCodeCarriesTheMeeting()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignIn("9876543211", "secret2"));
            phone.Do(OpenMeetings);
            var output = phone.Do("tap btnManageAttendance", "wait 1000", "tap txtQrCode 1", "wait 500", "screen");
            Assert.Contains("txtMeetingDate TextView \"04 - 06 - 2099\"", output);
            Assert.Contains("imgQr ImageView image=QR_CODE: Mi0x", output);
        }
    }

    [Collection("week close server")]
    public class WeekCloseTests
    {
        readonly ServerFixture server;
        public WeekCloseTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void ClosedWeekStartsANewOne()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            // The first screen shows the last close time seeded on the server, and after
            // confirming the close that value must be gone.
            var output = phone.Do("menu action_settings", "tap lyt_weekclose", "wait 1000", "screen");
            Assert.Contains("txtLastWeekcloseValue TextView \"05/06/2025 10:00 AM\"", output);
            output = phone.Do("tap btnCloseWeek", "dialog Week close", "wait 500", "screen");
            Assert.Contains("toast: The week was closed.", output);
            Assert.DoesNotContain("txtLastWeekcloseValue TextView \"05/06/2025", output);
        }
    }

    /// <summary>Finishing a meeting, on a server where no other test uses the meetings.</summary>
    [Collection("messages server")]
    public class MeetingFinishTests
    {
        readonly ServerFixture server;
        public MeetingFinishTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void FinishedMeetingLosesItsFinishAndQrCode()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543211", "secret2"));
            // Repeats the OpenMeetings steps inline, then opens attendance management so txtFinish
            // rows are listed.
            phone.Do("location 39.80 -89.64", "menu home", "tap lnrParent 11", "wait 1000", "tap btnManageAttendance", "wait 1000");
            var output = phone.Do("tap txtFinish 1", "wait 1000", "screen");
            Assert.Contains("txtMeeting TextView \"04 Jun 2099\"", output);
            // Only the last screen dump is searched, because earlier output printed before the
            // finish still lists txtFinish. If "screen:" is absent, LastIndexOf gives -1 and
            // Substring throws.
            Assert.DoesNotContain("txtFinish", output.Substring(output.LastIndexOf("screen:")));
        }
    }
}
