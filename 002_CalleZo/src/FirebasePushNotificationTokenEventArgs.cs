/*
 * Carries the new token that RegisterToken passes to OnTokenRefresh subscribers.
 */
using System;

namespace CalleZo
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
