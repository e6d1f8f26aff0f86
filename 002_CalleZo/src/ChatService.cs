/*
 * Talks to the "Thread" endpoint for chat. It fetches and locally upserts thread lists and
 * per-thread message lists, and posts new messages. The getters return the parsed lists, or null
 * when the call or parsing fails.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
    public class ChatService : BaseService<ChatThread>
    {
        public override string ServiceName => "Thread";

        /// <summary>
        /// Returns the parsed threads rather than the response, so a null result covers both a
        /// failed request and an unsuccessful status.
        /// </summary>
        public async Task<List<ChatThread>> GetThread()
        {
            List<ChatThread> lstChatThread = null;
            try
            {
                var response = await GetAsync("", false);
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    lstChatThread = response.Result.ToString().Deserialize<List<ChatThread>>();
                    SQLClient<ChatThread>.Instance.InsertOrReplaceAll(lstChatThread);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return lstChatThread;
        }

        public async Task<List<ChatMessage>> GetMessage(int messageThreadId)
        {
            List<ChatMessage> lstChatMessage = null;
            try
            {
                // Example: thread 7 requests "Thread/Message?ThreadId=7".
                string Query = string.Format("/Message?ThreadId={0}", messageThreadId);
                var response = await GetAsync(Query, false);
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    lstChatMessage = response.Result.ToString().Deserialize<List<ChatMessage>>();
                    foreach (ChatMessage cmessage in lstChatMessage)
                    {
                        // Each message is tagged with the requested thread id before the upsert,
                        // so the stored row carries that thread id whatever the payload held.
                        cmessage.MessageThreadId = messageThreadId;
                        SQLClient<ChatMessage>.Instance.InsertOrReplace(cmessage);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return lstChatMessage;
        }

        /// <summary>
        /// Builds the message body field by field and posts it to "Thread/Message". Local storage
        /// stays off, so the sent message reaches the local table only through a later GetMessage.
        /// </summary>
        public async Task<JResponse> SaveMessage(string message, string toUserId, int MessageThreadId,  int Type, string MediaUrl)
        {
            JResponse response = null;
            try
            {
                JObject jsonMessage = new JObject();
                jsonMessage.Add("MessageThreadId", MessageThreadId);
                jsonMessage.Add("ToUserId", toUserId);
                jsonMessage.Add("Type", Type);
                jsonMessage.Add("Media", MediaUrl);
                jsonMessage.Add("Message", message);                
                response = await SaveAsync(jsonMessage, "/Message");
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
