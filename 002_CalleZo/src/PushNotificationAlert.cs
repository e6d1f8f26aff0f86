namespace CalleZo
{
    /// <summary>
    /// A tapped push notification, handed from the splash screen to the main screen as JSON.
    /// </summary>
    public class PushNotificationAlert
    {
        public string OPID { get; set; }

        public string Desc { get; set; }

        public string FromId { get; set; }

        public int BadgeCount { get; set; }

        public PushNotificationType Type { get; set; }
    }
}
