/*
 * Reads meetings from the "Meeting" endpoint and marks meetings finished. It keeps the next
 * upcoming meeting in Settings and upserts the full list into the local Meeting table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleZo
{
    public class MettingService : BaseService<Meeting>
    {
        public override string ServiceName => "Meeting";

        /// <summary>
        /// Requests "Meeting/GetUpCommingMeeting" and keeps only the first meeting; an empty list
        /// sets Settings.Meeting to null.
        /// </summary>
        public async Task<JResponse> GetAsyncMetting()
        {
            JResponse response = null;
            string Query = string.Empty;
            try
            {
                Query = string.Format("/GetUpCommingMeeting");
                response = await GetAsync(Query, false);
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    var meeting = response.Result.ToString().Deserialize<List<Meeting>>();
                    Settings.Meeting = meeting.FirstOrDefault();
                    return response;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Query stays empty, so the request goes to the bare "Meeting" URL and the whole returned
        /// list is upserted locally.
        /// </summary>
        public async Task<JResponse> GetMettings(int chapterId)
        {
            JResponse response = null;
            string Query = string.Empty;
            try
            {
                response = await GetAsync(Query, false);
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    var meetings = response.Result.ToString().Deserialize<List<Meeting>>();
                    SQLClient<Meeting>.Instance.InsertOrReplaceAll(meetings);
                    return response;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Example: meeting 12 posts an empty body to "Meeting/Finish?meetingId=12".
        /// </summary>
        public async Task<JResponse> FinishMetting(int meetingId)
        {
            JResponse response = null;
            string Query = string.Empty;
            try
            {
                Query = string.Format("/Finish?meetingId={0}", meetingId);
                // With two string arguments this call binds to the payload-and-Query SaveAsync
                // overload, with an empty payload and local storage off.
                response = await SaveAsync("", Query);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
