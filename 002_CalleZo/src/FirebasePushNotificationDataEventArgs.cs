/*
 * Holds a push notification's payload as key-value pairs, set once in the constructor.
 */
using System;
using System.Collections.Generic;

namespace CalleZo
{
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
