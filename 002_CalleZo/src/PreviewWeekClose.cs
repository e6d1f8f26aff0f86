/*
 * Week-close preview figures: time of the last close, then H2H, visitor, business and referral
 * totals as text.
 */
using System;

namespace CalleZo
{
    public class PreviewWeekClose
    {
        public DateTime WeekCloseLastTime { get; set; }

        public string H2H { get; set; }

        public string Visitor { get; set; }

        public string BusinessPassed { get; set; }

        public string RefferalPassed { get; set; }
    }
}
