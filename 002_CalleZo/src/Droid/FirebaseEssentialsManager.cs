using Android.Content;

namespace CalleZo.Droid
{
    /// <summary>
    /// Starts push for the application: the token the messaging service already holds is handed
    /// to the push manager.
    /// </summary>
    public static class FirebaseEssentialsManager
    {
        public static void Initialize(Context context)
        {
            var token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            if (!string.IsNullOrEmpty(token) && CrossFirebaseEssentials.Notifications is FirebasePushNotificationManager manager)
            {
                manager.RegisterToken(token);
            }
        }
    }
}
