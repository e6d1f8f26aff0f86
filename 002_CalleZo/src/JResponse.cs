using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalleZo
{
    /// <summary>
    /// Envelope of every API answer: Status, the server's message when it failed, and Result,
    /// whose shape depends on the call (callers read it with Result.ToString().Deserialize&lt;T&gt;()).
    /// </summary>
    public class JResponse
    {
        public StatusType Status { get; set; }

        public string ErrorMessage { get; set; }

        public object Result { get; set; }

        /// <summary>
        /// Rows the server deleted since the last call, which the local table drops.
        /// </summary>
        public List<int> DeletedIds { get; set; }

        /// <summary>
        /// Set by BaseService.GetAsync when the answer refreshed the local cache; not sent by the server.
        /// </summary>
        [JsonIgnore]
        public bool IsRefreshed { get; set; }
    }

    /// <summary>
    /// The same envelope with Result already typed.
    /// </summary>
    public class JResponse<T>
    {
        public StatusType Status { get; set; }

        public string ErrorMessage { get; set; }

        public T Result { get; set; }
    }

    public static class Extensions
    {
        /// <summary>
        /// Reads a JSON text as T; missing members are ignored.
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            });
        }
    }
}
