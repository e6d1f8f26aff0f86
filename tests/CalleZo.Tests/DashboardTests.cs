using Xunit;

namespace CalleZo.Tests
{
    [CollectionDefinition("dashboard server")]
    public class DashboardServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>The member's dashboard figures and the activity log, computed by the server from the seeded slips,
    /// heart-to-hearts and testimonials; a log row opens its slip.</summary>
    [Collection("dashboard server")]
    public class DashboardTests
    {
        readonly ServerFixture server;
        public DashboardTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void DashboardShowsThisWeeksFigures()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 1", "wait 1500", "screen");
            Assert.Matches("txtTitle TextView \"Heart to heart\"\\s+txtCount TextView \"1\"", output);
            Assert.Matches("txtTitle TextView \"Business received\"\\s+txtCount TextView \"1,500\"", output);
        }

        [Fact]
        public void ActivityLogRowOpensTheReferralSlip()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 5", "wait 1500", "screen");
            Assert.Matches("txtName TextView \"Chen Li\"\\s+imgIcon ImageView image=ic_log_referralgiven", output);
            output = phone.Do("tap txtName 3", "wait 1000", "screen");
            Assert.Contains("txtContactNameValue TextView \"Maria Gomez\"", output);
        }
    }
}
