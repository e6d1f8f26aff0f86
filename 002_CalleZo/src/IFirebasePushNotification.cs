namespace CalleZo
{
    /// <summary>
    /// The phone's push token and the events of the notifications it receives.
    /// </summary>
    public interface IFirebasePushNotification
    {
        string Token { get; }

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        event FirebasePushNotificationDataEventHandler OnNotificationDeleted;

        event FirebasePushNotificationErrorEventHandler OnNotificationError;
    }
}
