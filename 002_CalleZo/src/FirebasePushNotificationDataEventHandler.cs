namespace CalleZo
{
    /// <summary>
    /// Handler signature for push notification data: the raising object plus
    /// FirebasePushNotificationDataEventArgs.
    /// </summary>
    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);
}
