/*
 * A chapter's totals for one time period: H2H, visitors, business closed and referrals passed,
 * each held as a double.
 */
namespace CalleZo
{
    public class ChapterDashboard
    {
        public double H2H { get; set; }

        public double Visitor { get; set; }

        public double BusinessClosed { get; set; }

        public double ReferralsPassed { get; set; }

        public ChapterDashboardTimePeriod TimePeriod { get; set; }
    }
}
