// Stand-ins of Firebase (analytics events go to the log; the phone's push token is made once and kept in the
// device's data folder) and of App Center (analytics and crash reports go to the log).
using System;
using System.IO;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public void LogEvent(string name, Bundle parameters)
        {
            var text = parameters == null ? "" : " " + string.Join(", ", System.Linq.Enumerable.Select(parameters.KeySet(), k => k + "=" + parameters.Get(k)));
            Android.Util.Log.Info("Analytics", name + text);
        }

        public void SetUserId(string id) => Android.Util.Log.Info("Analytics", "user " + id);
        public void SetCurrentScreen(Android.App.Activity activity, string screenName, string screenClassOverride) => Android.Util.Log.Info("Analytics", "screen " + screenName);
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token
        {
            get
            {
                // Firebase fetches the token from its servers and can give null before
                // registration, while this stub always returns a token.
                var file = Path.Combine(Android.Host.Platform.DataDir, "push_token");
                if (!File.Exists(file)) File.WriteAllText(file, "push-" + Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Android.Util.Log.Info("AppCenter", "started " + string.Join(", ", System.Linq.Enumerable.Select(services, s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, System.Collections.Generic.IDictionary<string, string> properties = null) => Android.Util.Log.Info("AppCenter", name);
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, System.Collections.Generic.IDictionary<string, string> properties = null) => Android.Util.Log.Error("AppCenter", exception.ToString());
    }
}
