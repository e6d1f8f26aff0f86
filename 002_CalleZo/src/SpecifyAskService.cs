/*
 * Syncs SpecifyAsk items between the API and the local SQLClient<SpecifyAsk> table, and also
 * creates and deletes them. GetSpecific builds its query from the mode, from whether a userId is
 * given, and from cached UpdatedDate values split by whether the item's author (By) is the
 * signed-in user. For a refresh it uses the ApiModifiedDate watermark instead. It then stores the
 * returned items and moves the watermark forward, except on LoadMore. Exceptions are logged, and
 * the response obtained so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    class SpecifyAskService : BaseService<SpecifyAsk>
    {
        #region [Property]
        public override string ServiceName => "SpecifyAsk";
        #endregion

        #region [SpecifyAsk]
        ///<summary>
        ///SpecifyAsk
        ///</summary>
        public async Task<JResponse> SpecifyAsk(SpecifyAsk objSpecificAk)
        {
            JResponse response = new JResponse();

            try
            {
                string json = JsonConvert.SerializeObject(objSpecificAk);

                response = await this.SaveAsync(json, string.Empty, false);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [GetSpecific]
        ///<summary>
        ///GetSpecific
        ///</summary>
        public async Task<JResponse> GetSpecific(bool isTimeBasedAPI=false,APIGetType getType= APIGetType.FirstTime, DateTime updateDate=default(DateTime), string userId="")
        {
            JResponse response = null;

            try
            {
               //Get Date
                var objModifiedSince = DataBase.Instance.Conn.Query<ApiModifiedDate>("SELECT ModifiedSince FROM ApiModifiedDate WHERE APIName=?", this.ServiceName);

                // Starts empty, so a mode whose conditions fail sends no query string at all.
                var query = string.Empty;

                switch (getType)
                {
                    case APIGetType.FirstTime:
                        // FirstTime always asks from the fixed lower bound 1900-01-01, narrowed to
                        // one user when userId is given.
                        if (!string.IsNullOrEmpty(userId))
                        {
                            query = $"?since={"1900-01-01"}&SearchUserId={userId}";
                        }
                        else
                        {
                            query = $"?since={"1900-01-01"}";
                        }
                        break;
                    case APIGetType.LoadMore:

                        // Without userId, paging backwards starts from the oldest cached item
                        // whose author is set and is not Settings.User.
                        if (string.IsNullOrEmpty(userId))
                        {

                            if (SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id != Settings.User.Id).ToList().Count > 0)
                            {
                                query = $"?earlierThan={SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id != Settings.User.Id).ToList().Min(x => x.UpdatedDate).ToString("yyyy-MM-ddTHH:mm:ss")}";
                            }
                        }

                        // With userId, the cache filter keeps items authored by Settings.User
                        // rather than by userId. When none are cached, it falls back to the full
                        // since query for that user.
                        if (!string.IsNullOrEmpty(userId))
                        {
                            if (SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id == Settings.User.Id).ToList().Count > 0)
                            {
                                query = $"?earlierThan={SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id == Settings.User.Id).ToList().Min(x => x.UpdatedDate).ToString("yyyy-MM-ddTHH:mm:ss")}&SearchUserId={userId}";
                            }
                            else
                            {
                                query = $"?since={"1900-01-01"}&SearchUserId={userId}";
                            }
                        }
                       
                        break;
                    case APIGetType.PullToRefresh:

                        if (objModifiedSince != null && objModifiedSince.Count > 0 && !string.IsNullOrEmpty(objModifiedSince.FirstOrDefault().ModifiedSince))
                        {
                            // SearchUserId is appended even when userId is empty, which sends the
                            // parameter with no value.
                            query = $"?since={objModifiedSince.FirstOrDefault().ModifiedSince}&SearchUserId={userId}";
                        }
                        break;
                }

                response = await this.GetAsync(query, false, isTimeBasedAPI: isTimeBasedAPI);

                if (response != null && response.Status == StatusType.Success && response.Result!=null )
                {
                        var objresult = response.Result.ToString().Deserialize<List<SpecifyAsk>>();

                        // Only a full refresh page (at least Utility.Limit items) clears the
                        // table. A first load or a smaller page always merges into existing rows.
                        if (getType == APIGetType.PullToRefresh && objresult.Count >= Utility.Limit)
                        {
                            SQLClient<SpecifyAsk>.Instance.DeleteAll();
                        }

                        foreach (var item in objresult)
                        {
                            SQLClient<SpecifyAsk>.Instance.InsertOrReplace(item);
                        }

                        // LoadMore leaves the watermark alone. The other modes store the newest
                        // UpdatedDate of this page.
                        if (getType != APIGetType.LoadMore && objresult.Count > 0)
                        {
                            var lastUpdateDate = objresult.Max(x => x.UpdatedDate);

                            if (objModifiedSince.Count == 0)
                            {
                                // This watermark keeps milliseconds (.fff), which the post
                                // watermark does not. PullToRefresh sends it back exactly as
                                // stored.
                                var objdate = new ApiModifiedDate
                                {
                                    APIName = this.ServiceName,
                                    ModifiedSince = lastUpdateDate.ToString("yyyy-MM-ddTHH:mm:ss.fff")
                                };

                                SQLClient<ApiModifiedDate>.Instance.Insert(objdate);
                            }
                            else
                            {
                                DataBase.Instance.Conn.Query<ApiModifiedDate>("Update ApiModifiedDate SET ModifiedSince=? WHERE APIName=?", lastUpdateDate.ToString("yyyy-MM-ddTHH:mm:ss.fff"), this.ServiceName);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [SpecificDelete]
        ///<summary>
        ///DeleteSpecificAsk
        ///</summary>
        public async Task<JResponse> DeleteSpecificAsk(int SpecificId)
        {
            JResponse response = new JResponse();
            try
            {
                // Deletes on the server only. A cached SpecifyAsk row with this id is left in the
                // local table.
                response = await this.DeleteAsync($"?SpecifyAskId={SpecificId}");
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
