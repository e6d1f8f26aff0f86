/*
 * Logs named events to Firebase Analytics through three SendEvent overloads that all end in the
 * dictionary version. An event without parameters is logged bare. An event with parameters is
 * logged only when a user is signed in, and the user's id, phone number and chapter id are added
 * ahead of the caller's values. Each overload catches and logs its own exceptions.
 */
using Android.App;
using System;
using System.Collections.Generic;
using Firebase.Analytics;

namespace CalleZo.Droid.Helper
{
    public static class TrackScreen
    {
        /// <summary>
        /// Send Event to Firebase Console for track the screen
        /// </summary>
        public static void SendEvent(string eventId)
        {
            try
            {
                SendEvent(eventId, null);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public static void SendEvent(string eventId, string paramName, string value)
        {
            try
            {
                // Wraps the single pair so that it goes through the same signed-in-user check as
                // any other event with parameters.
                SendEvent(eventId, new Dictionary<string, string>
                {
                    {paramName, value}
                });
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public static void SendEvent(string eventId, IDictionary<string, string> parameters)
        {
            try
            {
                var mFirebaseAnalytics = FirebaseAnalytics.GetInstance(Android.App.Application.Context);

                if (parameters == null)
                {
                    mFirebaseAnalytics.LogEvent(eventId, null);
                }
                else
                {
                    // When there are parameters but no signed-in user, nothing is sent.
                    if (Settings.User == null)
                        return;

                    Android.OS.Bundle param = new Android.OS.Bundle();
                    param.PutString("UserId", Settings.User.Id);
                    param.PutString("PhoneNumber", Settings.User.PhoneNumber);
                    param.PutString("ChapterId", Settings.User.ChapterId.ToString());

                    // Caller keys are written after the user fields, so a key such as "UserId"
                    // replaces the value set above.
                    foreach (var pair in parameters)
                    {
                        param.PutString(pair.Key, pair.Value);
                    }
                    mFirebaseAnalytics.LogEvent(eventId, param);
                }

            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
    }
}
