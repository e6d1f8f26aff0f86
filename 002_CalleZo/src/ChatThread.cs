/*
 * A chat thread by its id, holding its most recent message.
 */
namespace CalleZo
{
    public class ChatThread
    {
        public ChatMessage LastMessage { get; set; }

        public int MessageThreadId { get; set; }
    }
}
