namespace CalleZo
{
    /// <summary>
    /// One member's attendance of one meeting, as the attendance screen sends it.
    /// </summary>
    public class UpdateAttendanceModel
    {
        public int MeetingID { get; set; }

        public string Attendance { get; set; }

        public string UserID { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
