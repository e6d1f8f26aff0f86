/*
 * A testimonial: id, PDF address, text, entry and meeting dates, creator, the member it concerns
 * and the one it is from with names and pictures, edit right, and a confirmation state with its
 * status text and colour.
 */
using System;

namespace CalleZo
{
    public class Testimonial
    {
        public string PDFUrl { get; set; }

        public int TestimonialId { get; set; }

        public string MemberUserId { get; set; }

        public string MemberUserName { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }

        public bool CanEdit { get; set; }

        public TestimonialState IsConfirmed { get; set; }

        public string FromMemberUserName { get; set; }

        public string StatusColor { get; set; }

        public string Status { get; set; }

        public string MemberFromProfileUrl { get; set; }

        public string MemberProfileUrl { get; set; }

        public string CreatedBy { get; set; }

        public DateTime MeetingDate { get; set; }
    }
}
