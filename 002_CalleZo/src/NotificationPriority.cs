namespace CalleZo
{
    /// <summary>
    /// Priority levels run from Max (0) down to Min (4), so a higher number means lower priority.
    /// </summary>
    public enum NotificationPriority
    {
        Max = 0,
        High,
        Default,
        Low,
        Min
    }
}
