/*
 * Holds the kind of push failure and its message, both fixed when the object is built.
 */
using System;

namespace CalleZo
{
    public class FirebasePushNotificationErrorEventArgs : EventArgs
    {
        public FirebasePushNotificationErrorEventArgs(FirebasePushNotificationErrorType type, string message)
        {
            Type = type;
            Message = message;
        }

        public FirebasePushNotificationErrorType Type { get; }

        public string Message { get; }
    }
}
