/*
 * Wraps one named REST endpoint in generic async save, get and delete calls that can also mirror
 * results into the local SQLite store. Each method builds the URL the same way, sends it through
 * the shared APIClient singleton, and returns the server's JResponse. Every error inside a request
 * is logged and swallowed, so callers get a null response rather than an exception. GetAsync also
 * keeps one row per endpoint key in ApiModifiedDate. With isTimeBasedAPI set, that row lets
 * GetAsync skip network calls made within five minutes of the last stored refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace CalleZo
{
    /// <summary>
    /// T is the local table type; the new() constraint lets SQLClient&lt;T&gt; and the JSON
    /// deserializer create instances.
    /// </summary>
    public abstract class BaseService<T> : IDisposable where T : new()
    {
        /// <summary>
        /// Every method appends Query straight after this name with no separator, so a Query must
        /// start with "/" or "?" itself, e.g. "Meeting" + "/Finish?meetingId=12".
        /// </summary>
        public abstract string ServiceName { get; }

        public void Dispose()
        {
        }

        /// <summary>
        /// Posts a JObject body; with IsLocalStorage the Result is read as a single T and upserted
        /// locally, so the server must return one object, not a list.
        /// </summary>
        public async Task<JResponse> SaveAsync(JObject payload, string Query = "", bool IsLocalStorage = false)
        {
            JResponse response = null;
            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";
                               
                
                response = await APIClient.Instance.ProcessRequestAsync<JResponse>(apiUrl, "application/json", payload);

                // Nothing is stored when the call fails or the Result is null, so the local table
                // keeps its previous row.
                if (response != null && response.Result != null)
                {
                    if (IsLocalStorage)
                    {
                        var _data = response.Result.ToString().Deserialize<T>();
                        SQLClient<T>.Instance.InsertOrReplace(_data);
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure, including the request itself, response stays null or keeps
                // whatever was already received, so callers must null-check.
                Utility.LogException(e);
            }

            return response;
        }

        /// <summary>
        /// Same as the JObject SaveAsync, but the client deserializes straight into
        /// JResponse&lt;T&gt;, so Result is already a T and can be stored without another parse.
        /// </summary>
        public async Task<JResponse<T>> SaveAsyncDeserialized(JObject payload, string Query = "", bool IsLocalStorage = false)
        {
            JResponse<T> response = null;
            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";
                // A null payload is sent as an empty string body, so the request still goes out
                // with no content.
                if (payload != null)
                {
                    response = await APIClient.Instance.ProcessRequestAsync<JResponse<T>>(apiUrl, "application/json", payload);
                }
                else
                {
                    response = await APIClient.Instance.ProcessRequestAsync<JResponse<T>>(apiUrl, "application/json", string.Empty);
                }

                if (response != null && response.Result != null)
                {
                    if (IsLocalStorage)
                        SQLClient<T>.Instance.InsertOrReplace(response.Result);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return response;
        }

        /// <summary>
        /// Sends a request with an empty body; the meaning comes from the URL and Query alone, and
        /// nothing is stored locally.
        /// </summary>
        public async Task<JResponse> SaveAsync(string Query = "")
        {
            JResponse response = null;
            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";

                response = await APIClient.Instance.ProcessRequestAsync<JResponse>(apiUrl, "application/json", string.Empty);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Unlike the other methods, the timestamp lookup and the five-minute gate run outside the
        /// try, so a database error there reaches the caller.
        /// </summary>
        public async Task<JResponse> GetAsync(string Query = "", bool IsLocalStorage = true, string strDifferApi = null, bool isTimeBasedAPI = false)
        {
            // DataBase Condition
            
            string APIName = ServiceName;
            // The timestamp is taken before the request, so a refresh is dated to when it started,
            // not when the response arrived.
            string ModifiedDate = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
          
            if (!string.IsNullOrEmpty(strDifferApi))
            {
                // strDifferApi changes only the key for the timestamp row, not the URL. Without
                // it, every Query against one service shares a single row.
                APIName += strDifferApi;
            }

            var ModifiedSince = DataBase.Instance.Conn.Query<ApiModifiedDate>("SELECT ModifiedSince FROM ApiModifiedDate WHERE APIName=?", APIName);
            JResponse response = null;

            if (isTimeBasedAPI && ModifiedSince.Count > 0)
            {
                // Example: a row stored at 10:00:00 blocks calls until 10:05:00; at 10:04 this
                // returns an empty JResponse with no network call, and at 10:06 the request
                // proceeds.
                if (DateTime.Compare(DateTime.UtcNow, Convert.ToDateTime(ModifiedSince[0].ModifiedSince).AddMinutes(5)) <= 0)
                {
                    return new JResponse();
                }
            }

            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";

                response = await APIClient.Instance.ProcessGetRequestAsync<JResponse>(apiUrl, "application/json");

                if (response != null)
                {
                    if (IsLocalStorage && response.Result != null)
                    {
                        // With local storage on, Result must be a JSON array of T. The parsed list
                        // is only used to check that it is non-empty; the rows themselves are not
                        // stored here.
                        var _dataCheck = response.Result.ToString().Deserialize<List<T>>();
                        if (_dataCheck.Count > 0)
                        {
                            // The timestamp is written only when local storage is on and the list
                            // has items, so calls with IsLocalStorage false never start or move
                            // the five-minute window.
                            response.IsRefreshed = true;
                            // DataBase  handling for single entry
                            ApiModifiedDate apimodified = new ApiModifiedDate
                            {
                                APIName = APIName,
                                ModifiedSince = ModifiedDate
                            };
                            // The earlier SELECT decides between inserting the first row for this
                            // key and updating the existing one.
                            if (ModifiedSince.Count == 0)
                            {
                                SQLClient<ApiModifiedDate>.Instance.Insert(apimodified);
                            }
                            else
                            {
                                DataBase.Instance.Conn.Query<ApiModifiedDate>("Update ApiModifiedDate SET ModifiedSince=? WHERE APIName=?", ModifiedDate, APIName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return response;
        }
        
        
        /// <summary>
        /// Sends a DELETE to the service URL plus Query; the server response is returned as is and
        /// no local row is removed.
        /// </summary>
        public async Task<JResponse> DeleteAsync(string Query = "")
        {
            JResponse response = null;
            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";

                response = await APIClient.Instance.ProcessDeleteRequestAsync<JResponse>(apiUrl, "application/json");
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Same as the JObject overload but takes a body that is already serialized, so callers can
        /// send any object converted with JsonConvert.
        /// </summary>
        public async Task<JResponse> SaveAsync(string payload, string Query = "", bool IsLocalStorage = false)
        {
            JResponse response = null;
            try
            {
                string apiUrl = string.Empty;
                if (string.IsNullOrEmpty(Query))
                    apiUrl = ServiceName;
                else
                    apiUrl = $"{ServiceName}{Query}";


                response = await APIClient.Instance.ProcessRequestAsync<JResponse>(apiUrl, "application/json", payload);

                if (response != null && response.Result != null)
                {
                    if (IsLocalStorage)
                    {
                        var _data = response.Result.ToString().Deserialize<T>();
                        SQLClient<T>.Instance.InsertOrReplace(_data);
                    }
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
