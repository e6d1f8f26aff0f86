using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    /// <summary>
    /// Visitors invited to the chapter's meetings.
    /// </summary>
    public class VisitorService : BaseService<Visitor>
    {
        public override string ServiceName => "Visitor";

        /// <summary>
        /// One visitor (visitorId), or the chapter's visitors of a kind between two dates (visitorId -1).
        /// </summary>
        public Task<JResponse> GetVisitor(int visitorId, int type, bool isTimeBasedAPI = false, DateTime? from = null, DateTime? to = null)
        {
            string query = string.Format("?VisitorId={0}&Type={1}", visitorId, type);
            if (from.HasValue && to.HasValue)
                query += string.Format("&From={0:yyyy-MM-dd}&To={1:yyyy-MM-dd}", from.Value, to.Value);
            return GetAsync(query, false, null, isTimeBasedAPI);
        }

        /// <summary>
        /// Saves a visitor, new or changed.
        /// </summary>
        public Task<JResponse> Visitor(Visitor visitor)
        {
            return SaveAsync(JsonConvert.SerializeObject(visitor), string.Empty);
        }

        public Task<JResponse> DeleteVisitor(int visitorId)
        {
            return DeleteAsync(string.Format("?VisitorId={0}", visitorId));
        }

        /// <summary>
        /// Marks the visitors (ids separated by commas) as having attended.
        /// </summary>
        public Task<JResponse> GetVisitorUpdateMultipleId(int chapterId, string visitorIds, bool isTimeBasedAPI)
        {
            return SaveAsync(string.Format("/Confirm?ChapterId={0}&VisitorIds={1}", chapterId, visitorIds));
        }
    }
}
