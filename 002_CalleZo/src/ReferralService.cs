/*
 * Wraps the Referral endpoint: create a referral from a model, query referrals by any mix of id,
 * type and dashboard period, and delete by id. Nothing is cached locally, and every method logs
 * exceptions and returns an empty JResponse if no reply was assigned.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    class ReferralService : BaseService<Referral>
    {
        #region [Property]
        public override string ServiceName => "Referral";
        #endregion

        #region [Referral]
        ///<summary>
        ///Referral
        ///</summary>
        public async Task<JResponse> Referral(Referral objReferral)
        {
            // Defaults to an empty JResponse, so callers never get null even when serialization or
            // the save throws.
            JResponse response = new JResponse();

            try
            {
                string json = JsonConvert.SerializeObject(objReferral);

                // The referral goes out as a JSON string with an empty sub-path, so it is posted
                // to the service root.
                response = await this.SaveAsync(json, string.Empty, false);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [GetReferral]
        ///<summary>
        ///GetReferral
        ///</summary>
        public async Task<JResponse> GetReferral(int ReferralId = -1, int type = -1, int dashboardtype = -1, bool isTimeBasedAPI = false, DateTime? StartDate=null, DateTime? EndDate=null)
        {
            JResponse response = new JResponse();
            string languageQuery = string.Empty;
            try
            {
                // -1 means "not given". The branches are tested in order, so the most specific
                // combination wins. For example, ReferralId=5, type=2, dashboardtype=3 yields
                // ?ReferralId=5&Type=2&UserDashboardTimePeriod=3.
                if (ReferralId != -1 && type != -1 && dashboardtype != -1)
                {
                    languageQuery = $"?ReferralId={ReferralId}&Type={type}&UserDashboardTimePeriod={dashboardtype}";
                }
                else if (ReferralId != -1 && type != -1 )
                {
                    languageQuery = $"?ReferralId={ReferralId}&Type={type}";
                }
                else if(type!=-1 && dashboardtype != -1 && dashboardtype == 6 && StartDate!=null && EndDate!=null)
                {
                    languageQuery = $"?Type={type}&UserDashboardTimePeriod={dashboardtype}&StartDate={StartDate.Value.ToString("MM-dd-yyyy hh:mm:ss")}&EndDate={EndDate.Value.ToString("MM-dd-yyyy hh:mm:ss")}";
                }
                else if (type != -1 && dashboardtype != -1)
                {
                    languageQuery = $"?Type={type}&UserDashboardTimePeriod={dashboardtype}";
                }
                else if (ReferralId != -1 && dashboardtype != -1)
                {
                    // Reached only when type is -1, because any set type combined with ReferralId
                    // or dashboardtype was already caught above.
                    languageQuery = $"?ReferralId={ReferralId}&UserDashboardTimePeriod={dashboardtype}";
                }
                else if (ReferralId != -1)
                {
                    languageQuery = $"?ReferralId={ReferralId}";
                }
                else if(type != -1)
                {
                    languageQuery = $"?Type={type}";
                }
                else if (dashboardtype != -1)
                {
                    languageQuery = $"?UserDashboardTimePeriod={dashboardtype}";
                }

                // With every argument left at -1 the query stays empty, and the bare service
                // endpoint is requested.
                response = await this.GetAsync(languageQuery, false, isTimeBasedAPI: isTimeBasedAPI);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return response;
        }
        #endregion

        #region [DeleteReferral]
        ///<summary>
        ///DeleteReferral
        ///</summary>
        public async Task<JResponse> DeleteReferral(int ReferralId)
        {
            JResponse response = new JResponse();
            try
            {
                response = await this.DeleteAsync($"?ReferralId={ReferralId}");
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion
    }
}
