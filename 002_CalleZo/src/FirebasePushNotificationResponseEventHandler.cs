namespace CalleZo
{
    /// <summary>
    /// Handler signature for push notification responses: the raising object plus
    /// FirebasePushNotificationResponseEventArgs.
    /// </summary>
    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);
}
