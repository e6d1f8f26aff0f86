/*
 * Overall report totals held as text: H2H, visitors, business closed, referrals passed, members
 * and chapters.
 */
namespace CalleZo
{
    public class SolvetraAllReport
    {
        public string H2H { get; set; }

        public string Visitor { get; set; }

        public string BusinessClosed { get; set; }

        public string ReferralsPassed { get; set; }

        public string MemberCount { get; set; }

        public string ChapterCount { get; set; }
    }
}
