/*
 * A business slip between members: the amount, its business and reference types, the member's user
 * id and name, creation date, and whether it can be edited.
 */
using System;

namespace CalleZo
{
    public class BusinessSlip
    {
        public bool CanEdit { get; set; }

        public string MemberUserName { get; set; }

        public double Amount { get; set; }

        public BusinessType BusinessType { get; set; }

        public ReferenceType ReferenceType { get; set; }

        public int BusinessSlipId { get; set; }

        public string MemberUserId { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
