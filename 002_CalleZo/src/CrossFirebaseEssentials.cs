namespace CalleZo
{
    /// <summary>
    /// The push and analytics services the app's shared code calls; AppStart sets both.
    /// </summary>
    public static class CrossFirebaseEssentials
    {
        public static IFirebasePushNotification Notifications { get; set; }

        public static IFirebaseAnalytics Analytics { get; set; }
    }
}
