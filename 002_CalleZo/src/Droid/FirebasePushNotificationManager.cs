using System;

namespace CalleZo.Droid
{
    /// <summary>
    /// The Android side of push: keeps the phone's token and raises the notification events.
    /// </summary>
    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        public static string DefaultNotificationChannelId { get; set; }

        public static string DefaultNotificationChannelName { get; set; }

        public string Token { get; private set; }

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        public event FirebasePushNotificationDataEventHandler OnNotificationDeleted;

        public event FirebasePushNotificationErrorEventHandler OnNotificationError;

        /// <summary>
        /// Keeps a new token from the messaging service and tells the subscribers.
        /// </summary>
        public void RegisterToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }
    }
}
