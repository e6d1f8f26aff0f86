/*
 * A member's dashboard totals for one time period: H2H, visitors, and referrals and business each
 * given and received, all as text.
 */
namespace CalleZo
{
    public class UserDashboard
    {
        public string H2H { get; set; }

        public string Visitor { get; set; }

        public string ReferralsReceived { get; set; }

        public string ReferralsGiven { get; set; }

        public string BusinessReceived { get; set; }

        public string BusinessGiven { get; set; }

        public DashboardType TimePeriod { get; set; }
    }
}
