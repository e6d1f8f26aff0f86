namespace CalleZo
{
    /// <summary>
    /// Handler signature for push notification errors: the raising object plus
    /// FirebasePushNotificationErrorEventArgs.
    /// </summary>
    public delegate void FirebasePushNotificationErrorEventHandler(object source, FirebasePushNotificationErrorEventArgs e);
}
