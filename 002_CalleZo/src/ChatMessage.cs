using System;

namespace CalleZo
{
    public class ChatMessage
    {
        public int MessageThreadId { get; set; }

        public DateTime CreatedDate { get; set; }

        public MessageType Type { get; set; }

        public string Message { get; set; }

        public string Media { get; set; }

        public By By { get; set; }
    }
}
