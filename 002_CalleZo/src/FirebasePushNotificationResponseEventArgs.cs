/*
 * Holds the payload passed with an opened-notification response, as key-value pairs fixed at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace CalleZo
{
    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
