/*
 * Signs in a seeded member and reads the dashboard screens, whose figures the server computes from
 * its seeded records, then opens the records behind a tile or a log row. Regex asserts with \s+
 * tie a title to the count printed right after it, so a count from another tile cannot satisfy
 * them. The date-range tests pick a date that breaks the range, expect exactly one warning toast,
 * then confirm with imgCheck. Both classes share the "dashboard server" collection, so they use
 * one ServerFixture and run one after another.
 */
using Xunit;

namespace CalleZo.Tests
{
    [CollectionDefinition("dashboard server")]
    public class DashboardServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>The member's dashboard figures and the activity log, computed by the server from the seeded slips,
    /// heart-to-hearts and testimonials; a log row opens its slip; a tile lists its records, also for chosen days.</summary>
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
            // The dashboard prints the amount with a thousands separator, while the slip detail in
            // BusinessReceivedTileListsTheSlip shows the plain 1500.
            Assert.Matches("txtTitle TextView \"Business received\"\\s+txtCount TextView \"1,500\"", output);
        }

        [Fact]
        public void ActivityLogRowOpensTheReferralSlip()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 5", "wait 1500", "screen");
            Assert.Matches("txtName TextView \"Chen Li\"\\s+imgIcon ImageView image=ic_log_referralgiven", output);
            // The third log row is tapped and must open a slip showing its contact name.
            output = phone.Do("tap txtName 3", "wait 1000", "screen");
            Assert.Contains("txtContactNameValue TextView \"Maria Gomez\"", output);
        }

        [Fact]
        public void ViewHistoryLogOpensLastWeeksActivity()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // The second Text1 entry of the history list opens LogActivityActivity, where a
            // thank-you slip row is expected.
            var output = phone.Do("menu home", "tap lnrParent 1", "wait 1500", "tap txtViewhistorylogs 1", "wait 1500", "tap Text1 2", "wait 1000", "screen");
            Assert.Contains("screen: LogActivityActivity", output);
            Assert.Matches("txtName TextView \"Chen Li\"\\s+imgIcon ImageView image=ic_log_thankyouslip", output);
        }

        [Fact]
        public void BusinessReceivedTileListsTheSlip()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // [\s\S]* lets the match cross line breaks, so the slip's name need only appear
            // somewhere after the tile's title.
            var output = phone.Do("menu home", "tap lnrParent 1", "wait 1500", "tap rltMain 5", "wait 1500", "screen");
            Assert.Matches("txtTitle TextView \"Business received\"[\\s\\S]*txtName TextView \"Chen Li\"", output);
            output = phone.Do("tap txtName 1", "wait 1000", "screen");
            Assert.Contains("txtAmountValue TextView \"1500\"", output);
        }

        [Fact]
        public void CustomDashboardRejectsAFromDateAfterToAndListsReferralsGiven()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 1", "wait 1500", "menu action_dashboard_filter", "wait 500",
                "tap lnrFrom", "dialog 2025-06-10", "dialog OK");
            // Assert.Single requires exactly one occurrence of the warning in the output of these
            // steps. Regex is fully qualified because the file has no using for it.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "toast: The from date must be before the to date."));
            // imgCheck confirms the range. The referrals-given count is then checked, and tile 4
            // lists its record.
            output = phone.Do("tap imgCheck", "wait 1500", "screen");
            Assert.Matches("txtTitle TextView \"Referrals given\"\\s+txtCount TextView \"1\"", output);
            output = phone.Do("tap rltMain 4", "wait 1500", "screen");
            Assert.Contains("txtName TextView \"Chen Li\"", output);
        }
    }

    /// <summary>My Chapter's history of leadership teams and their photos, the report of all chapters, and the chapter's
    /// history for chosen days (from week close) with its mailing.</summary>
    [Collection("dashboard server")]
    public class ChapterReportTests
    {
        readonly ServerFixture server;
        public ChapterReportTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void HistoricalTenureOpensItsPhotos()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            // Opens the first past team, checks its president row, then opens its photo list,
            // which must hold six items.
            var output = phone.Do("menu home", "tap lnrParent 2", "wait 1000", "tap btnViewHistory", "wait 500", "tap txtTitle 1", "wait 500", "screen");
            Assert.Contains("txtPresName TextView \"President\"", output);
            output = phone.Do("tap lnrPhotos", "wait 500", "screen");
            Assert.Contains("recyclerViewPhotos RecyclerView (6 items)", output);
        }

        [Fact]
        public void ReportSumsEveryChapter()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 2", "wait 1000", "tap lyt_solvetraReport", "wait 1000", "screen");
            // The report totals across chapters: two chapters, and a received figure printed with
            // a thousands separator.
            Assert.Contains("txtReferralsReceivedValue TextView \"1,500\"", output);
            Assert.Contains("txtTotalChaptersValue TextView \"2\"", output);
        }

        [Fact]
        public void HistoryRejectsAToDateBeforeFromAndMailsTheReport()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543212", "secret3"));
            // This member reaches the chapter history through the week close settings and the
            // OrderHistory menu item. The to date picked is before the from date, so the warning
            // must appear exactly once.
            var output = phone.Do("menu action_settings", "tap lyt_weekclose", "wait 1000", "menu OrderHistory", "wait 1500",
                "tap lnrTo", "dialog 2024-01-01", "dialog OK");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "toast: The to date must be after the from date."));
            output = phone.Do("tap imgCheck", "wait 1500", "screen");
            Assert.Contains("txtReffralsPassedValue TextView \"1\"", output);
            // Tapping btnSendMail must print a line naming the address the report was mailed to.
            output = phone.Do("tap btnSendMail", "wait 1000");
            Assert.Contains("Mailed to chen@example.com.", output);
        }
    }
}
