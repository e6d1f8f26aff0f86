/*
 * Syncs posts between the remote Post API and the local SQLClient<Post> table, and lets listeners
 * react through two static events. GetAsync(getType) picks a since or earlierThan query from
 * cached UpdatedDate values or from the stored ApiModifiedDate watermark. It then fetches, writes
 * rows, moves the watermark forward and removes the ids the server reports as deleted. The other
 * methods wrap the inherited request helpers. Delete, hide, report, like and comment change the
 * local cache only after a successful status, and then raise OnPostDeleted or OnPostChange.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace CalleZo
{
    public class PostService : BaseService<Post>
    {
        /// <summary>
        /// Raised with the server's copy of the post after a successful like or comment. It is
        /// static, so subscribers are shared across every PostService instance.
        /// </summary>
        public static event Action<Post> OnPostChange;
        /// <summary>
        /// Raised with the post id after a successful delete, hide or report, right after the local
        /// row is removed.
        /// </summary>
        public static event Action<int> OnPostDeleted;

        /// <summary>
        /// Serves as the path prefix for direct APIClient calls and as the APIName key of this
        /// service's ApiModifiedDate row.
        /// </summary>
        public override string ServiceName => "Post";

        #region [GetAsync]
        ///<summary>
        ///GetAsync
        ///</summary>
        public async Task<JResponse> GetAsync(APIGetType getType)
        {
            // Exceptions are logged, not rethrown, so the caller receives whatever response was
            // already assigned, or null if none was.
            JResponse response = null;
            try
            {
                //Get Date
                var objModifiedSince = DataBase.Instance.Conn.Query<ApiModifiedDate>("SELECT ModifiedSince FROM ApiModifiedDate WHERE APIName=?", this.ServiceName);

                // A mode whose condition fails keeps this bare service name and sends no date
                // filter. Examples are LoadMore on an empty cache and PullToRefresh with no stored
                // watermark.
                var query = this.ServiceName;

                switch (getType)
                {
                    case APIGetType.FirstTime:

                        if (SQLClient<Post>.Instance.GetAll().Count == 0)
                        {
                            // DateTime.MinValue is year 1, so adding 1970 years gives the start of
                            // year 1971. That sends since=1971-01-01T00:00:00, asking for every
                            // post.
                            query = $"{this.ServiceName}?since={DateTime.MinValue.AddYears(1970).ToString("yyyy-MM-ddTHH:mm:ss")}";
                        }
                        else
                        {
                            // With posts cached, the request resumes from the newest cached
                            // UpdatedDate, formatted to whole seconds.
                            query = $"{this.ServiceName}?since={SQLClient<Post>.Instance.GetAll().ToList().Max(x => x.UpdatedDate).ToString("yyyy-MM-ddTHH:mm:ss")}";
                        }
                        break;
                    case APIGetType.LoadMore:

                        if (SQLClient<Post>.Instance.GetAll().Count > 0)
                        {
                            // Pages backwards by asking for posts older than the oldest cached
                            // UpdatedDate. An empty cache leaves the default query.
                            query = $"{this.ServiceName}?earlierThan={SQLClient<Post>.Instance.GetAll().ToList().Min(x => x.UpdatedDate).ToString("yyyy-MM-ddTHH:mm:ss")}";
                        }
                        break;
                    case APIGetType.PullToRefresh:

                        // Uses the stored watermark string as is. In this method it is written
                        // below in the same yyyy-MM-ddTHH:mm:ss form.
                        if (objModifiedSince != null && objModifiedSince.Count > 0 && !string.IsNullOrEmpty(objModifiedSince.FirstOrDefault().ModifiedSince))
                        {
                            query = $"{this.ServiceName}?since={objModifiedSince.FirstOrDefault().ModifiedSince}";
                        }
                        break;
                }

                response = await APIClient.Instance.ProcessGetRequestAsync<JResponse>(query);

                if (response != null && response.Status == StatusType.Success)
                {
                    #region [Data]
                    if (response.Result != null)
                    {
                        var objresult = response.Result.ToString().Deserialize<List<Post>>();

                        // When a first load or a refresh returns at least Utility.Limit posts, the
                        // whole Post table is cleared first, so only this page remains. A smaller
                        // page is merged into the existing rows instead.
                        if (getType == APIGetType.FirstTime && objresult.Count >= Utility.Limit)
                        {
                            SQLClient<Post>.Instance.DeleteAll();
                        }
                        else if (getType == APIGetType.PullToRefresh && objresult.Count >= Utility.Limit)
                        {
                            SQLClient<Post>.Instance.DeleteAll();
                        }

                        foreach (var item in objresult)
                        {
                            // InsertOrReplace overwrites a row with the same key, so a post that
                            // is already cached is updated rather than duplicated.
                            SQLClient<Post>.Instance.InsertOrReplace(item);
                        }

                        // LoadMore fetches older posts and never moves the watermark. The other
                        // modes store the newest UpdatedDate of this page for the next
                        // PullToRefresh.
                        if (getType != APIGetType.LoadMore && objresult.Count > 0)
                        {
                            var updateDate = objresult.Max(x => x.UpdatedDate);

                            // objModifiedSince was read before the fetch. Zero rows means there is
                            // no watermark yet for this service, so a row is inserted instead of
                            // updated.
                            if (objModifiedSince.Count == 0)
                            {
                                ApiModifiedDate objdate = new ApiModifiedDate
                                {
                                    APIName = this.ServiceName,
                                    ModifiedSince = updateDate.ToString("yyyy-MM-ddTHH:mm:ss")
                                };

                                SQLClient<ApiModifiedDate>.Instance.Insert(objdate);
                            }
                            else
                            {
                                DataBase.Instance.Conn.Query<ApiModifiedDate>("Update ApiModifiedDate SET ModifiedSince=? WHERE APIName=?", updateDate.ToString("yyyy-MM-ddTHH:mm:ss"), this.ServiceName);
                            }
                        }

                    }

                    #endregion

                    #region [DeleteIds]

                    // Deletions are applied after the inserts, so a post that is both returned and
                    // listed in DeletedIds ends up removed.
                    if (response.DeletedIds != null)
                    {
                        foreach (var id in response.DeletedIds)
                        {
                            SQLClient<Post>.Instance.DeleteById(id);
                        }
                    }

                    #endregion

                    return response;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            // Reached on a null response, a non-success status, or after a logged exception.
            return response;
        }
        #endregion

        #region [GetTimeline]
        ///<summary>
        ///GetTimeline
        ///</summary>
        public async Task<List<Post>> GetTimeline(string userId, APIGetType getType, DateTime updateDate)
        {
            // Reads a profile's posts straight from the server without touching the local cache.
            // Returns null on failure or when Result is missing.
            List<Post> lstCommentModel = null;

            try
            {
                // FirstTime sends only the profile filter. LoadMore adds earlierThan and
                // PullToRefresh adds since, both taken from updateDate.
                var query = $"?ProfileUserId={userId}";

                switch (getType)
                {
                    case APIGetType.LoadMore:

                        query = $"{query}&earlierThan={updateDate.ToString("yyyy-MM-ddTHH:mm:ss")}";
                        break;

                    case APIGetType.PullToRefresh:

                        query = $"{query}&since={updateDate.ToString("yyyy-MM-ddTHH:mm:ss")}";
                        break;
                }

                var response = await this.GetAsync(query, false);

                if (response != null && response.Result != null)
                {
                    lstCommentModel = response.Result.ToString().Deserialize<List<Post>>();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return lstCommentModel;
        }
        #endregion

        #region [GetById]
        ///<summary>
        ///GetById
        ///</summary>
        public async Task<Post> GetById(string postId)
        {
            // Returns the first post in the result list. It returns null when the result is
            // missing or after a logged exception, and the cache is not updated.
            Post objPost = null;
            try
            {
                var query = $"?PostId={postId}";

                var response = await this.GetAsync(query, false);

                if (response != null && response.Result != null)
                {
                    objPost = response.Result.ToString().Deserialize<List<Post>>().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return objPost;
        }
        #endregion

        #region [SavePost]
        ///<summary>
        ///SavePost
        ///</summary>
        public async Task<JResponse> SavePost(RequestPostModel objPost)
        {
            JResponse response = null;

            try
            {
                // The request model becomes a JObject through a JSON serialize-then-parse round
                // trip. No cache update or event follows the save.
                response = await this.SaveAsync(JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(objPost)), string.Empty, true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [DeletePost]
        ///<summary>
        ///DeletePost
        ///</summary>
        public async Task<JResponse> DeletePost(int postId)
        {
            JResponse response = null;
            try
            {
                response = await this.DeleteAsync($"?PostId={postId}");

                // Only a successful status removes the cached row and notifies listeners. On
                // failure the local post stays.
                if (response != null && response.Status == StatusType.Success)
                {
                    SQLClient<Post>.Instance.DeleteById(postId);
                    OnPostDeleted?.Invoke(postId);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [Hide]
        ///<summary>
        ///Hide
        ///</summary>
        public async Task<JResponse> HidePost(int postId)
        {
            JResponse response = null;
            try
            {
                // Hiding is sent as a save to the Hide sub-path. On success it is treated locally
                // exactly like a delete.
                response = await this.SaveAsync($"/Hide?postId={postId}");

                if (response != null && response.Status == StatusType.Success)
                {
                    SQLClient<Post>.Instance.DeleteById(postId);
                    OnPostDeleted?.Invoke(postId);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [Liked]
        ///<summary>
        ///Liked
        ///</summary>
        public async Task<JResponse<List<Likers>>> GetLiker(int postId)
        {
            JResponse<List<Likers>> result = null;

            try
            {
                // Calls APIClient directly, so the path spells out the service name itself. The
                // likers list is returned without caching.
                var query = $"{this.ServiceName}/Like?PostId={postId}";

                result = await APIClient.Instance.ProcessGetRequestAsync<JResponse<List<Likers>>>(query);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return result;
        }
        #endregion

        #region [LikePost]
        ///<summary>
        ///LikePost
        ///</summary>
        public async Task<JResponse<Post>> LikePost(int PostId, bool IsLike, bool IsLocalStorage = true)
        {
            // Starts as an empty response, so callers get a non-null object if an exception is
            // logged before the save returns.
            JResponse<Post> response = new JResponse<Post>();

            try
            {
                var query = "/Like";

                var request = new JObject();

                request.Add("PostId", PostId);
                request.Add("IsLike", IsLike);

                response = await this.SaveAsyncDeserialized(request, query, IsLocalStorage);

                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    // When IsLocalStorage is false, the returned post replaces the cached row, but
                    // only if that post is already cached. Listeners are notified in both cases.
                    if (!IsLocalStorage && SQLClient<Post>.Instance.GetById(PostId) != null)
                    {
                        SQLClient<Post>.Instance.InsertOrReplace(response.Result);
                    }

                    OnPostChange?.Invoke(response.Result);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [PostComment]
        ///<summary>
        ///PostComment
        ///</summary>
        public async Task<JResponse<Post>> PostComment(int PostId, string comment)
        {
            JResponse<Post> response = new JResponse<Post>();

            try
            {
                var query = $"/comment";

                var request = new JObject();

                request.Add("PostId", PostId);
                request.Add("Comment", comment);

                // IsLocalStorage is fixed to false here. The cached copy is refreshed below only
                // when the post is already stored locally.
                response = await this.SaveAsyncDeserialized(request, query, false);

                if (response != null && response.Status == StatusType.Success &&
                    response.Result != null)
                {
                    if (SQLClient<Post>.Instance.GetById(PostId) != null)
                    {
                        SQLClient<Post>.Instance.InsertOrReplace(response.Result);
                    }

                    OnPostChange?.Invoke(response.Result);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [GetComment]
        ///<summary>
        ///GetComment
        ///</summary>
        public async Task<List<CommentModel>> GetComment(int postId, APIGetType getType, DateTime commentDate)
        {
            // Returns the post's comments as a CommentModel list without caching. Returns null
            // when the status is not success, when Result is missing, or after a logged exception.
            List<CommentModel> lstCommentModel = null;

            try
            {
                var query = $"/Comment?PostId={postId}";

                var response = await this.GetAsync(query, false);

                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    lstCommentModel = response.Result.ToString().Deserialize<List<CommentModel>>();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return lstCommentModel;
        }
        #endregion

        #region [ReportPost]
        ///<summary>
        ///ReportPost
        ///</summary>
        public async Task<JResponse> ReportPost(int postId)
        {
            JResponse response = null;
            try
            {
                response = await this.SaveAsync($"/ReportPost?postId={postId}");

                // Unlike HidePost and DeletePost, the local removal here also requires a non-null
                // Result on top of a success status.
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    SQLClient<Post>.Instance.DeleteById(postId);
                    OnPostDeleted?.Invoke(postId);
                }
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
