/*
 * Sets up the Android application process once at startup: an image loader with a disk cache, a
 * connectivity broadcast receiver, the device id, Firebase push notifications and analytics, and
 * App Center. The application object also registers itself for activity lifecycle callbacks, so
 * that CrossCurrentActivity always holds the most recently created, started or resumed activity.
 * FirebaseAnalyticsManager depends on that state, because it gets its context and activity from
 * CrossCurrentActivity. Each setup group has its own try block, so a failure in one group is
 * logged and the remaining groups still run.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Firebase.Analytics;

namespace CalleZo.Droid
{
    [Application(ResizeableActivity = false)]
    public class AppStart : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Assigned only in OnCreate, so getInstance returns null until the Android runtime has run
        /// OnCreate.
        /// </summary>
        private static AppStart _instance;

        public static AppStart getInstance()
        {
            return _instance;
        }

        /// <summary>
        /// The Android runtime creates the managed application object through this handle-taking
        /// constructor, so no setup can happen here.
        /// </summary>
        public AppStart(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();

                _instance = this;

                // Registering before any activity exists makes sure the first activity's callbacks
                // reach the handlers below.
                RegisterActivityLifecycleCallbacks((Application.IActivityLifecycleCallbacks)this);

                // An exception anywhere in this image loader setup jumps to the outer catch, which
                // skips the Firebase and App Center setup as well.
                var config = new UniversalImageLoader.Core.ImageLoaderConfiguration.Builder(this.ApplicationContext);
                config.ThreadPriority(3);
                config.DenyCacheImageMultipleSizesInMemory();
                config.DiskCacheFileNameGenerator(new UniversalImageLoader.Cache.Disc.Naming.Md5FileNameGenerator());
                // Images written to the disk cache are limited to 480 by 320 pixels; null means no
                // post-processing before saving.
                config.DiskCacheExtraOptions(480, 320, null);
                // 500 * 1024 * 1024 = 524,288,000 bytes, which fits in an int.
                config.DiskCacheSize(500 * 1024 * 1024);
                UniversalImageLoader.Core.ImageLoader.Instance.Init(config.Build());
                UniversalImageLoader.Core.ImageLoader.Instance.HandleSlowNetwork(true);

                // A failure in this block is only written to the console, and App Center still
                // starts afterwards.
                try
                {
                    IntentFilter intentFilter = new IntentFilter();
                    intentFilter.AddAction(ConnectivityManager.ConnectivityAction);
                    // The receiver is registered at runtime with the application context, so it
                    // lives as long as the process.
                    RegisterReceiver(new NetworkChangesReceiver(), intentFilter);
                    // The device's Android id is read once here; the token refresh handler reads
                    // it again if it is still empty.
                    CalleZo.Settings.Uid = Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);

                    CrossFirebaseEssentials.Notifications = new FirebasePushNotificationManager();
                    CrossFirebaseEssentials.Analytics = new FirebaseAnalyticsManager();
                    // Notification channels exist only from API 26 (Android O) onward, so the
                    // default channel id and name are set only there.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        FirebasePushNotificationManager.DefaultNotificationChannelId = "DefaultChannel";
                        FirebasePushNotificationManager.DefaultNotificationChannelName = "General";
                        var channel = new NotificationChannel("", "", NotificationImportance.High);
                    }
                    FirebaseEssentialsManager.Initialize(this);
                    // When the token refreshes, the new token is stored first, and the device
                    // registration API is called only for a logged-in user, so that it sees the
                    // new token and a Uid.
                    CrossFirebaseEssentials.Notifications.OnTokenRefresh += async (s, p) => {
                        CalleZo.Settings.RegistrationId = p.Token;
                        if (string.IsNullOrEmpty(CalleZo.Settings.Uid))
                        {
                            CalleZo.Settings.Uid = Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                        }
                        if (CalleZo.Settings.IsLogin)
                        {
                            await CalleZo.Utils.RegisterDeviceAPI(this);
                        }
                    };
                    // Copies whatever token the manager holds right after initialization; a later
                    // refresh overwrites it through the handler above.
                    CalleZo.Settings.RegistrationId = CrossFirebaseEssentials.Notifications.Token;

                    CrossFirebaseEssentials.Notifications.OnNotificationReceived += (s, p) => {
                        try
                        {
                        }
                        catch (Exception ex)
                        {
                            Utility.LogException(ex);
                        }
                    };
                    CrossFirebaseEssentials.Notifications.OnNotificationOpened += (s, p) => {
                    };
                    CrossFirebaseEssentials.Notifications.OnNotificationDeleted += (s, p) => {
                    };
                    CrossFirebaseEssentials.Notifications.OnNotificationError += (source, e) => {
                    };
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }

                try
                {
                    // This has its own try block, so a start failure is logged without affecting
                    // the setup that already ran.
                    Microsoft.AppCenter.AppCenter.Start("{app-center-secret}",
                                   typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region IActivityLifecycleCallbacks implementation

        /// <summary>
        /// Created, started and resumed all set the current activity, so it follows whichever
        /// activity came to the front most recently.
        /// </summary>
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        #endregion

        [BroadcastReceiver]
        public class NetworkChangesReceiver : BroadcastReceiver
        {
            /// <summary>
            /// The event is static, so subscribers receive changes from every receiver instance
            /// without holding a reference to one.
            /// </summary>
            public static event System.Action<bool> NetworkChanged;

            /// <summary>
            /// Intents without extras are ignored. In both branches the value passed on comes from
            /// the connectivity plugin's IsConnected, not from the intent's NetworkInfo state.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                if (intent.Extras != null)
                {
                    NetworkInfo ni = (NetworkInfo)intent.Extras.Get(ConnectivityManager.ExtraNetworkInfo);
                    if (null != ni && ni.GetState() == NetworkInfo.State.Connected)
                    {
                        // A static event with no subscribers is null, so it is checked before it
                        // is raised.
                        if (NetworkChanged != null)
                        {
                            NetworkChanged(Plugin.Connectivity.CrossConnectivity.Current.IsConnected);
                        }
                    }
                    else
                    {
                        if (NetworkChanged != null)
                        {
                            NetworkChanged(Plugin.Connectivity.CrossConnectivity.Current.IsConnected);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends analytics calls to Firebase Analytics, using the context and activity held by
    /// CrossCurrentActivity.
    /// </summary>
    public class FirebaseAnalyticsManager : IFirebaseAnalytics
    {
        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        /// <summary>
        /// Wraps one pair in a dictionary; for example, LogEvent("open", "screen", "home") logs
        /// "open" with a bundle holding screen = home.
        /// </summary>
        public void LogEvent(string eventId, string paramName, string value)
        {
            LogEvent(eventId, new System.Collections.Generic.Dictionary<string, string>
            {
                { paramName, value }
            });
        }

        public void LogEvent(string eventId, System.Collections.Generic.IDictionary<string, string> parameters)
        {
            // If no instance is returned, the event is dropped without an error.
            var firebaseAnalytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext);
            if (firebaseAnalytics == null)
                return;

            if (parameters == null)
            {
                firebaseAnalytics.LogEvent(eventId, null);
                return;
            }

            Bundle bundle = new Bundle();
            // Every parameter is stored as a string in the bundle, and a duplicate key cannot
            // occur because the source is a dictionary.
            foreach (var param in parameters)
            {
                bundle.PutString(param.Key, param.Value);
            }

            firebaseAnalytics.LogEvent(eventId, bundle);
        }

        public void SetUserId(string userId)
        {
            var firebaseAnalytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext);
            firebaseAnalytics?.SetUserId(userId);
        }

        public void TrackScreen(string screenName)
        {
            // Uses the current activity rather than the application context, because
            // SetCurrentScreen needs an activity; screenName is passed as both the screen name and
            // the class override.
            var firebaseAnalytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            firebaseAnalytics?.SetCurrentScreen(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, screenName, screenName);
        }
    }
}
