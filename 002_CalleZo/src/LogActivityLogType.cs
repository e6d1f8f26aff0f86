namespace CalleZo
{
    /// <summary>
    /// Log direction: Given (0) is the default, and Received is 1.
    /// </summary>
    public enum LogActivityLogType
    {
        Given = 0,
        Received = 1
    }
}
