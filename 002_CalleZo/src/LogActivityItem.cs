/*
 * One activity-log entry; UserService.GetLogActivity swaps the local rows of these for the
 * server's list.
 */
using System;

namespace CalleZo
{
    public class LogActivityItem
    {
        public DateTime CreatedDate { get; set; }

        public string Name { get; set; }

        public LogActivityActivityType ActivityType { get; set; }

        public int RefId { get; set; }

        public LogActivityLogType LogType { get; set; }
    }
}
