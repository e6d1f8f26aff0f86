/*
 * One record keyed by H2hId, holding the member's name and id, who initiated it, its location,
 * topic and date, and a CanEdit flag.
 */
using System;

namespace CalleZo
{
    public class Heart2Heart
    {
        public bool CanEdit { get; set; }

        public string MemberUserName { get; set; }

        public string Location { get; set; }

        public string Topic { get; set; }

        public string InitiatedBy { get; set; }

        public string MemberUserId { get; set; }

        public int H2hId { get; set; }

        public DateTime H2hDate { get; set; }
    }
}
