/*
 * A referral slip: the member's id and name, the referred contact's name, number, email and
 * address, business type, description, id, creation time and edit right.
 */
using System;

namespace CalleZo
{
    public class Referral
    {
        public bool CanEdit { get; set; }

        public string MemberUserName { get; set; }

        public string ContactName { get; set; }

        public string ContactNo { get; set; }

        public string Email { get; set; }

        public ReferenceType BusinessType { get; set; }

        public string Address { get; set; }

        public string Description { get; set; }

        public int ReferralId { get; set; }

        public string MemberUserId { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
