namespace CalleZo
{
    /// <summary>
    /// Operation outcome: Failed (0) is the default, and Success is 1 implicitly.
    /// </summary>
    public enum StatusType
    {
        Failed = 0,
        Success
    }
}
