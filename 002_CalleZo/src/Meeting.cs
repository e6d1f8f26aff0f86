namespace CalleZo
{
    /// <summary>
    /// A chapter meeting; Settings keeps the current one as JSON.
    /// </summary>
    public class Meeting
    {
    }
}
