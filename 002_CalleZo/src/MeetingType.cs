namespace CalleZo
{
    /// <summary>
    /// Meeting kinds, with only Weekly at 1; the default zero is unnamed.
    /// </summary>
    public enum MeetingType
    {
        Weekly = 1
    }
}
