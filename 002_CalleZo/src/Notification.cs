using System;

namespace CalleZo
{
    public class Notification
    {
        public DateTime CreatedDate { get; set; }

        public string Desc { get; set; }

        public PushNotificationType Type { get; set; }

        public string LocalProfileUrl { get; set; }

        public int FromId { get; set; }

        public int OPID { get; set; }
    }
}
