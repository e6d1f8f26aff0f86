/*
 * One chat message, keyed by MessageId in the local SQLite table and tied to its thread by
 * MessageThreadId, with type, text, media and author.
 */
using System;

namespace CalleZo
{
    public class ChatMessage
    {
        [SQLite.PrimaryKey]
        public int MessageId { get; set; }

        public int MessageThreadId { get; set; }

        public DateTime CreatedDate { get; set; }

        public MessageType Type { get; set; }

        public string Message { get; set; }

        public string Media { get; set; }

        public By By { get; set; }
    }
}
