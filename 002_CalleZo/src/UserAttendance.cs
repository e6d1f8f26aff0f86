/*
 * One member's attendance of a meeting: name, company, profile picture, meeting and user ids, and
 * attendance as text.
 */
namespace CalleZo
{
    public class UserAttendance
    {
        public string Name { get; set; }

        public int MeetingID { get; set; }

        public string Attendance { get; set; }

        public string UserID { get; set; }

        public string CompanyName { get; set; }

        public string ProfileUrl { get; set; }
    }
}
