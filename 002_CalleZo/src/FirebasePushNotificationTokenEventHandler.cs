namespace CalleZo
{
    /// <summary>
    /// Handler signature for push token events: the raising object plus
    /// FirebasePushNotificationTokenEventArgs.
    /// </summary>
    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);
}
