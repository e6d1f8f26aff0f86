/*
 * Puts two phones on one server. One member's actions reach the other phone as pushes, printed as
 * "notification:" lines, and "notify 1" taps the first of them. The acting phone is disposed
 * before the receiving phone's output is read, so its submission has finished. The row tapped in
 * the notifications list is found by counting row views, because other tests on this server may
 * add newer rows.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>Push: a phone registered at sign-in is sent what other members give its member; tapping the push opens
    /// the notifications and the screen the push points to; the notifications list opens each row's screen.</summary>
    [Collection("messages server")]
    public class NotificationTests
    {
        readonly ServerFixture server;
        public NotificationTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void HeartToHeartPushOpensThePartnersProfile()
        {
            using var ben = new Phone(server).Start();
            ben.Do(ChapterTests.SignIn("9876543211", "secret2"));
            // Chen's phone closes before Ben's output is read.
            using (var chen = new Phone(server).Start())
            {
                chen.Do(ChapterTests.SignIn("9876543212", "secret3"));
                chen.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabH2h", "wait 1000", "tap rltMemberName", "wait 1000", "tap txtName 2",
                    "menu action_next", "wait 500", "type edtTopicConversation Shared office leads", "type edtLocation Cafe Roma", "tap btnSubmit", "wait 500");
            }
            // A short wait returns whatever Ben's phone printed meanwhile, including the push.
            var output = ben.Do("wait 100");
            Assert.Contains("notification: CalleZo | Chen Li recorded a heart-to-heart with you: Shared office leads.", output);
            // Tapping the push opens the notifications first, then the partner's profile.
            output = ben.Do("notify 1", "wait 2500", "screen");
            Assert.Contains("activity: NotificationActivity", output);
            Assert.Contains("screen: BussinesProfileActivity", output);
            Assert.Contains("edtTxtUserName EditText \"Chen Li\"", output);
        }

        [Fact]
        public void AskNotificationRowOpensTheChaptersAsks()
        {
            using var ben = new Phone(server).Start();
            ben.Do(ChapterTests.SignIn("9876543211", "secret2"));
            using (var chen = new Phone(server).Start())
            {
                chen.Do(ChapterTests.SignIn("9876543212", "secret3"));
                chen.Do("menu home", "tap lnrParent 9", "wait 1500", "tap material_design_android_floating_action_menu", "wait 1000",
                    "tap lnrOffering", "type edtComment Spare desk for a member this month.", "tap btnSubmit", "wait 1000");
            }
            // A specific ask's push opens the notifications list only.
            var output = ben.Do("wait 100", "notify 1", "wait 2500", "screen");
            Assert.Contains("screen: NotificationActivity", output);
            // The row's place in the list (other tests' notifications may be newer); the toolbar's title is txtTitle 1.
            var list = output.Substring(output.IndexOf("screen: NotificationActivity"));
            // Traced: three "lnrNotification" views before the text give four parts, so row is 3
            // and the tap goes to txtTitle 4.
            int row = list.Substring(0, list.IndexOf("Chen Li posted a specific ask: Spare desk for a member this month.")).Split("lnrNotification").Length - 1;
            output = ben.Do("tap txtTitle " + (row + 1), "wait 1500", "screen");
            Assert.Contains("txtTitleToolbar TextView \"My Specific Asks\"", output);
            Assert.Contains("txtDescription TextView \"Spare desk for a member this month.\"", output);
        }

        [Fact]
        // Leaves Asha's push notifications off on this server.
        public void NoPushWhilePushNotificationsAreOff()
        {
            using var asha = new Phone(server).Start();
            asha.Do(ChapterTests.SignIn("9876543210", "secret1"));
            asha.Do("menu action_settings", "tap lyt_NotificationFeed", "wait 1000", "tap switchNotify", "wait 1000");
            using (var chen = new Phone(server).Start())
            {
                chen.Do(ChapterTests.SignIn("9876543212", "secret3"));
                chen.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabH2h", "wait 1000", "tap rltMemberName", "wait 1000", "tap txtName 1",
                    "menu action_next", "wait 500", "type edtTopicConversation Payroll tips", "type edtLocation Cafe Roma", "tap btnSubmit", "wait 500");
            }
            // With pushes off, Chen's heart-to-heart must not reach Asha's phone.
            Assert.DoesNotContain("notification:", asha.Do("wait 100"));
        }
    }
}
