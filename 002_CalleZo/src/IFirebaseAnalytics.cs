/*
 * Logs events with no parameter, one named parameter or a set of them, and also sets the user id
 * and tracks screens.
 */
using System.Collections.Generic;

namespace CalleZo
{
    public interface IFirebaseAnalytics
    {
        void LogEvent(string eventId);

        void LogEvent(string eventId, string paramName, string value);

        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void SetUserId(string userId);

        void TrackScreen(string screenName);
    }
}
