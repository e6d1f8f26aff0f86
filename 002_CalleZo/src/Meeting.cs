using System;

namespace CalleZo
{
    /// <summary>
    /// A chapter meeting; Settings keeps the current one as JSON.
    /// </summary>
    public class Meeting
    {
        public DateTime MeetingDate { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string StreetAddress { get; set; }

        public bool IsFinished { get; set; }

        public string QRCode { get; set; }

        [SQLite.PrimaryKey]
        public int MeetingId { get; set; }
    }
}
