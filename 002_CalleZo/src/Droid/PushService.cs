/*
 * Handles GCM push through PushSharp: the broadcast receiver accepts the receive, registration and
 * retry intents and hands them to PushHandlerService. On registration the service stores the token
 * and registers the device with the backend when a user is signed in. On unregistration it deletes
 * the device record. A message carrying an alert extra is parsed from JSON, updates the stored
 * badge count, raises UpdatedBadgeCount and posts a notification that reopens the app at
 * SplashActivity with the alert attached.
 */
using System;
using Android.App;
using Android.Content;
using PushSharp.Client;
using Android.Util;
using Android.Support.V4.App;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "@PACKAGE_NAME@" })]
    public class PushHandlerBroadcastReceiver : PushHandlerBroadcastReceiverBase<PushHandlerService>
    {
        public const string TAG = "PushNotification";
        // Sender ids handed to the service base at construction and used for registration.
        public static string[] SENDER_IDS = new[] { "YOUR_GCM_SENDER_ID" };
    }

    [Service]
    public class PushHandlerService : PushHandlerServiceBase
    {
        /// <summary>
        /// Static, so subscribers stay attached across service instances until they unsubscribe.
        /// </summary>
        public static event Action UpdatedBadgeCount;
        private Intent uiIntent;

        public PushHandlerService() : base(PushHandlerBroadcastReceiver.SENDER_IDS)
        {
        }

        protected override async void OnRegistered(Context context, string registrationId)
        {
            Console.Error.WriteLine("Token OnRegistered:::" + registrationId);

            // The token is stored and sent to the backend only when a user with an id is signed
            // in; otherwise it is just logged.
            if (Settings.User != null && !string.IsNullOrEmpty(Settings.User.Id))
            {
                Settings.RegistrationId = registrationId;
                await Utils.RegisterDeviceAPI(context);
            }
            Log.Verbose(PushHandlerBroadcastReceiver.TAG, "GCM Registered: " + registrationId);
        }
        protected override async void OnUnRegistered(Context context, string registrationId)
        {
            using (UserService objUserService = new UserService())
            {
                // Deletes the device record by the stored Settings.Uid rather than by the token
                // passed in.
                await objUserService.DeleteRegisterDevice(Settings.Uid);
            }
            Log.Verbose(PushHandlerBroadcastReceiver.TAG, "GCM Unregistered: " + registrationId);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            Log.Info(PushHandlerBroadcastReceiver.TAG, "GCM Message Received!");
            try
            {
                // Messages without an alert extra are logged and otherwise ignored.
                if (intent.HasExtra("alert"))
                {

                    string alert = intent.GetStringExtra("alert");
                    CreateNotification(alert);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        protected override bool OnRecoverableError(Context context, string errorId)
        {
            Log.Warn(PushHandlerBroadcastReceiver.TAG, "Recoverable Error: " + errorId);

            return base.OnRecoverableError(context, errorId);
        }

        protected override void OnError(Context context, string errorId)
        {
            Log.Error(PushHandlerBroadcastReceiver.TAG, "GCM Error: " + errorId);
        }

        private void CreateNotification(string alert)
        {
            try
            {
                PushNotificationAlert objAlert = new PushNotificationAlert();
                // The alert extra must be JSON matching PushNotificationAlert; a parse failure is
                // caught and logged, and no notification is posted.
                objAlert = JsonConvert.DeserializeObject<PushNotificationAlert>(alert);

                if (objAlert != null)
                {
                    Settings.BadgeCount = objAlert.BadgeCount;
                    if (UpdatedBadgeCount != null)
                    {
                        lock (UpdatedBadgeCount)
                        {
                            UpdatedBadgeCount();
                        }
                    }

                    var notificationManager = GetSystemService(NotificationService) as NotificationManager;

                    // The flags start a fresh task at SplashActivity and clear any existing one;
                    // the re-serialised alert lets the app act on the tapped notification.
                    uiIntent = new Intent(this, typeof(SplashActivity));

                    uiIntent.PutExtra("IsFromNotification", true);
                    uiIntent.PutExtra("PushnotificationAlert", JsonConvert.SerializeObject(objAlert));
                    uiIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask | ActivityFlags.FromBackground);
                    //build notification
                    var notificationBuilder = new NotificationCompat.Builder(this);

                    // Request code 0 with UpdateCurrent makes each new alert replace the extras of
                    // the existing pending intent.
                    var pendingIntent = PendingIntent.GetActivity(this, 0, uiIntent, PendingIntentFlags.UpdateCurrent);


                    var notification = notificationBuilder.SetContentIntent(pendingIntent)
                                                          .SetSmallIcon(Resource.Drawable.logo_solvetra_in).SetTicker(objAlert.Desc)
                                                          .SetAutoCancel(true)
                                                          .SetContentTitle(objAlert.Desc)
                                                          .SetContentText(objAlert.Desc).Build();

                    // Plays the default sound; the fixed notification id 1 used next makes each
                    // new alert replace the previous one rather than stack.
                    notification.Defaults = NotificationDefaults.Sound;
                    // Finally, publish the notification
                    notificationManager.Notify(1, notification);

                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }



        }
    }
}
