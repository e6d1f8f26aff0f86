/*
 * Sends a referral slip and a thank-you slip from the activity log, each first rejected for a
 * missing field. It then reads the week close screen to see the figure each slip moves.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// xUnit creates one ServerFixture for this name and hands it to every class marked with it,
    /// here SlipTests and SlipDetailTests; their tests do not run in parallel with one another.
    /// </summary>
    [CollectionDefinition("slips server")]
    public class SlipsServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Referral and thank-you slips, given from the activity log to a chosen member, and the week's figures they change.</summary>
    [Collection("slips server")]
    public class SlipTests
    {
        readonly ServerFixture server;
        public SlipTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// Runs after the member field is tapped: waits for the list, picks an entry and confirms
        /// with action_next.
        /// </summary>
        static readonly string[] ChooseBen = { "wait 1000", "tap txtName 2", "menu action_next", "wait 500" };
        static readonly string[] OpenWeekClose = { "menu action_settings", "tap lyt_weekclose", "wait 1000", "screen" };

        [Fact]
        public void ReferralSlipNeedsAContactAndCountsForTheWeek()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabRefferalSlip", "wait 1000", "tap rltMemberName");
            var output = phone.Do(ChooseBen);
            // The first submit has no contact name and must raise the toast; the second has name,
            // mobile and txtInside set.
            output = phone.Do("tap btnSubmit", "type edtContactNameValue Dana White", "type edtMobile 5550001111", "tap txtInside", "tap btnSubmit", "wait 500");
            Assert.Contains("toast: Please choose a contact name.", output);
            Assert.Contains("toast: The referral slip was sent.", output);
            Assert.Contains("txtReffralsPassedValue TextView \"1\"", phone.Do(OpenWeekClose));
        }

        [Fact]
        public void ThankYouSlipNeedsAnAmountAndAddsToTheWeek()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            phone.Do("menu home", "tap lnrParent 5", "wait 1000", "tap fabThankYou", "wait 1000", "tap rlt_MemberName");
            phone.Do(ChooseBen);
            var output = phone.Do("tap btnSubmit", "type edtAmount 1500", "tap btnSubmit", "wait 500");
            Assert.Contains("toast: Please select the amount.", output);
            Assert.Contains("toast: The thank-you slip was sent.", output);
            Assert.Contains("txtReffralsReceivedValue TextView \"3000\"", phone.Do(OpenWeekClose));
        }
    }
}
