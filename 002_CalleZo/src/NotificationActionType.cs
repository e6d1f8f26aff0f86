namespace CalleZo
{
    /// <summary>
    /// Notification action kinds: Default is 0, and the others count up implicitly to 3.
    /// </summary>
    public enum NotificationActionType
    {
        Default = 0,
        AuthenticationRequired,
        Foreground,
        Destructive
    }
}
