using System;

namespace CalleZo
{
    public class Notification
    {
        /// <summary>
        /// What the notification tells of, as the server names it: the row's key in the local table.
        /// </summary>
        [SQLite.PrimaryKey]
        public string NotificationId { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Desc { get; set; }

        public PushNotificationType Type { get; set; }

        public string LocalProfileUrl { get; set; }

        /// <summary>
        /// The member the notification comes from (member ids are text).
        /// </summary>
        public string FromId { get; set; }

        public int OPID { get; set; }
    }
}
