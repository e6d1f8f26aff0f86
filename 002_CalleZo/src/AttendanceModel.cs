namespace CalleZo
{
    /// <summary>
    /// The member's attendance of the current meeting; Settings keeps it as JSON.
    /// </summary>
    public class AttendanceModel
    {
    }
}
