/*
 * Posts, lists and deletes heart-to-heart records on the "H2h" endpoint. Listing turns the
 * optional id, period and date filters into one query string, with -1 meaning unset.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CalleZo
{
    class Heart2HeartService : BaseService<Heart2Heart>
    {
        public override string ServiceName => "H2h";

        /// <summary>
        /// Serialized whole and posted without local storage. A failure inside SaveAsync returns
        /// null in place of this default response.
        /// </summary>
        public async Task<JResponse> Heart2Heart(Heart2Heart objHeart2Heart)
        {
            JResponse response = new JResponse();
            try
            {
                var _data = JsonConvert.SerializeObject(objHeart2Heart);
                response = await SaveAsync(_data, string.Empty, false);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return response;
        }

        public async Task<JResponse> GetHeart2Heart(int RefId = -1, int dashboardtype = -1, bool isTimeBasedAPI = false,
            DateTime? StartDate = null, DateTime? EndDate = null)
        {
            JResponse response = new JResponse();
            string Query = string.Empty;
            try
            {
                // Checked in order: id with period, id alone, custom period 6 with both dates,
                // then period alone. For example, RefId=3 and dashboardtype=2 gives
                // "?H2hId=3&UserDashboardTimePeriod=2".
                if (RefId != -1 && dashboardtype != -1)
                {
                    Query = string.Format("?H2hId={0}&UserDashboardTimePeriod={1}", RefId, dashboardtype);
                }
                else if (RefId != -1)
                {
                    Query = string.Format("?H2hId={0}", RefId);
                }
                else if (dashboardtype != -1 && dashboardtype == 6
                    && StartDate != null && EndDate != null)
                {
                    Query = string.Format("?UserDashboardTimePeriod={0}&StartDate={1}&EndDate={2}", dashboardtype, ((DateTime)StartDate).ToString("MM-dd-yyyy hh:mm:ss"), ((DateTime)EndDate).ToString("MM-dd-yyyy hh:mm:ss"));
                }
                else if (dashboardtype != -1)
                {
                    Query = string.Format("?UserDashboardTimePeriod={0}", dashboardtype);
                }

                response = await GetAsync(Query, false, null, isTimeBasedAPI);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        public async Task<JResponse> DeleteHeart2Heart(int RefId)
        {
            JResponse response = new JResponse();
            try
            {
                // Example: RefId 3 sends DELETE to "H2h?H2hId=3".
                response = await DeleteAsync(string.Format("?H2hId={0}", RefId));
            }

            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
