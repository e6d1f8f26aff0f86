/*
 * Fetches chapter members from "Chapter/Member", filtered by chapter when an id is given. It
 * replaces the local Member table only for the unfiltered list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
    class MemberService : BaseService<Member>
    {
        public override string ServiceName => "Chapter";

        /// <summary>
        /// ChapterId 0 means all members; any other value adds "?ChapterId=" and leaves the local
        /// table untouched.
        /// </summary>
        public async Task<JResponse> GetAsyncMember(int ChapterId = 0, bool isTimeBasedApi = false)
        {
            JResponse response = null;
            string Query = string.Empty;
            try
            {
                if (ChapterId == 0)
                {
                    Query = string.Format("/Member");
                }
                else
                {
                    Query = string.Format("/Member?ChapterId={0}", ChapterId);
                }
                // Local storage on makes GetAsync read Result as a Member list and, when
                // non-empty, stamp the "Chapter" timestamp row, which both filtered and unfiltered
                // calls share.
                response = await GetAsync(Query, true,null, isTimeBasedApi);

                if (response != null && response.Status == StatusType.Success && response.Result != null && ChapterId == 0)
                {
                    var _Mdata = response.Result.ToString().Deserialize<List<Member>>();
                    // The table is cleared first so members missing from the new full list do not
                    // remain after the insert.
                    SQLClient<Member>.Instance.DeleteAll();
                    SQLClient<Member>.Instance.InsertAll(_Mdata);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
