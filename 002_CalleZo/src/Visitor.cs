/*
 * Plain data of a visitor, which VisitorService.Visitor serializes to JSON with Newtonsoft and
 * posts whole, whether the visitor is new or changed.
 */
using System;

namespace CalleZo
{
    public class Visitor
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int CategoryId { get; set; }

        public DateTime CreatedDate { get; set; }

        public string InvitedByName { get; set; }

        public int VisitorId { get; set; }

        public bool CanEdit { get; set; }

        public int ChapterId { get; set; }

        public string Speciality { get; set; }

        public string CompanyName { get; set; }

        public string ContactNo { get; set; }

        public string Email { get; set; }

        public string InvitedById { get; set; }

        /// <summary>
        /// Nullable, so a visitor can carry no meeting.
        /// </summary>
        public int? MeetingId { get; set; }

        public bool IsVisited { get; set; }
    }
}
