namespace CalleZo
{
    /// <summary>
    /// Notification category kinds: Default 0, then Custom 1 and Dismiss 2 implicitly.
    /// </summary>
    public enum NotificationCategoryType
    {
        Default = 0,
        Custom,
        Dismiss
    }
}
