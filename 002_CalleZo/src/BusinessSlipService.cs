/*
 * Posts, lists and deletes business slips on the "BusinessSlip" endpoint. Listing builds one query
 * string from whichever filters are set, with -1 meaning unset, and never stores the results
 * locally.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CalleZo
{
    class BusinessSlipService : BaseService<Referral>
    {
        public override string ServiceName => "BusinessSlip";

        /// <summary>
        /// The slip is serialized whole and posted without local storage. If SaveAsync fails it
        /// returns null, which replaces the default JResponse created here.
        /// </summary>
        public async Task<JResponse> Referral(BusinessSlip objBusinessSlip)
        {
            JResponse response = new JResponse();
            try
            {
                var _data = JsonConvert.SerializeObject(objBusinessSlip);
                response = await SaveAsync(_data, string.Empty, false);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Any of the three ids set to -1 is treated as absent; dates are used only in the
        /// custom-period branch.
        /// </summary>
        public async Task<JResponse> GetBuisnessSlip(int BusinessSlipId = -1, int type = -1, int dashboardtype = -1, bool isTimeBasedAPI = false, DateTime? StartDate = null, DateTime? EndDate = null)
        {
            JResponse response = new JResponse();
            string Query = string.Empty;
            try
            {
                // The branches are checked in order and the first match wins. For example,
                // BusinessSlipId=5, type=2, dashboardtype=-1 gives "?BusinessSlipId=5&Type=2",
                // while all three set gives the first form and ignores any dates.
                if (BusinessSlipId != -1 && type != -1 && dashboardtype != -1)
                {
                    Query = string.Format("?BusinessSlipId={0}&Type={1}&UserDashboardTimePeriod={2}", BusinessSlipId, type, dashboardtype);
                }
                else if (BusinessSlipId != -1 && type != -1)
                {
                    Query = string.Format("?BusinessSlipId={0}&Type={1}", BusinessSlipId, type);
                }
                else if (type != -1 && dashboardtype != -1 && dashboardtype == 6 && StartDate != null && EndDate != null)
                {
                    Query = string.Format("?Type={0}&UserDashboardTimePeriod={1}&StartDate={2}&EndDate={3}", type, dashboardtype, ((DateTime)StartDate).ToString("MM-dd-yyyy hh:mm:ss"), ((DateTime)EndDate).ToString("MM-dd-yyyy hh:mm:ss"));
                }
                else if (type != -1 && dashboardtype != -1)
                {
                    Query = string.Format("?Type={0}&UserDashboardTimePeriod={1}", type, dashboardtype);
                }
                else if (BusinessSlipId != -1 && dashboardtype != -1)
                {
                    Query = string.Format("?BusinessSlipId={0}&UserDashboardTimePeriod={1}", BusinessSlipId, dashboardtype);
                }
                else if (BusinessSlipId != -1)
                {
                    Query = string.Format("?BusinessSlipId={0}", BusinessSlipId);
                }
                else if (type != -1)
                {
                    Query = string.Format("?Type={0}", type);
                }
                else if (dashboardtype != -1)
                {
                    Query = string.Format("?UserDashboardTimePeriod={0}", dashboardtype);
                }

                // Passing false for local storage means the five-minute gate is never refreshed by
                // this call. A gate already recorded for "BusinessSlip" still applies when
                // isTimeBasedAPI is true.
                response = await GetAsync(Query, false, null, isTimeBasedAPI);
                if (response != null && response.Status == StatusType.Success)
                {
                    if (response.Result != null)
                    {
                        return response;
                    }
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        public async Task<JResponse> DeleteBuisnessSlip(int BusinessSlipId)
        {
            JResponse response = new JResponse();
            try
            {
                // Example: id 42 sends DELETE to "BusinessSlip?BusinessSlipId=42".
                response = await DeleteAsync(string.Format("?BusinessSlipId={0}", BusinessSlipId));
            }

            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
