/*
 * Shows a feed of posts in a RecyclerView, backed by a local SQLite table of Post rows and
 * refreshed from a web service. OnResume calls RetriveData, which binds cached rows at once (or
 * shows the empty view when offline with nothing cached) and then asks LoadAPI for fresh data.
 * Pull-to-refresh and the scroll listener also go through LoadAPI, each with its own APIGetType.
 * LoadAPI rebuilds lstPost from the local table, newest UpdatedDate first, and BindData hands that
 * list to one shared adapter. The flags IsAttach, IsinApiProgress and refreshInProgress keep work
 * from running while detached or overlapping, and PostService events patch single items in place.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleZo.Droid
{
    /// <summary>
    /// The fragment is its own click listener, so the write-post menu button reaches OnClick.
    /// </summary>
    public class FeedFragment : BaseFragment, View.IOnClickListener
    {
        /// <summary>
        /// Set by BindData: true when a bind brings no change in row count from the previous bind,
        /// or when fewer than Utility.Limit rows are shown. It is public, so it can be read from
        /// outside this class.
        /// </summary>
        public bool loadComplete = false;
        RecyclerView recyclerView;
        SwipeRefreshLayout swipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        /// <summary>
        /// IsAttach mirrors OnAttach/OnDetach and gates network and bind steps; IsinApiProgress
        /// lets one LoadAPI request run at a time; refreshInProgress does the same for
        /// pull-to-refresh; IsAllDataLoaded makes LoadMore skip requests once a bind shows fewer
        /// rows than a page.
        /// </summary>
        bool IsAttach, IsAllDataLoaded, refreshInProgress, IsinApiProgress;
        FeedRecyclerViewAdapter adapter;
        /// <summary>
        /// Rebuilt from the local table on each load; a blank Post at the end stands for the
        /// loading row.
        /// </summary>
        List<Post> lstPost = new List<Post>();
        List<Post> lstSamePost = new List<Post>();
        /// <summary>
        /// Row count at the last BindData, compared on the next bind to tell whether anything new
        /// arrived.
        /// </summary>
        int _previousCount;
        Clans.Fab.FloatingActionMenu fabWrite;

        public FeedFragment()
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                View view = inflater.Inflate(Resource.Layout.FeedLayout, null);
                recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView tvNoData = view.FindViewById<TextView>(Resource.Id.textNodata);
                TextView txtFooter = view.FindViewById<TextView>(Resource.Id.textFooter);
                // The loader stays visible until RetriveData, BindData or a failed LoadAPI hides
                // it.
                lnrLoader.Visibility = ViewStates.Visible;
                fabWrite = view.FindViewById<Clans.Fab.FloatingActionMenu>(Resource.Id.fabWrite);
                fabWrite.SetOnMenuButtonClickListener(this);

                txtFooter.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtFooter.Text = Resources.GetString(Resource.String.footerFeed);
                txtFooter.SetTextColor(Utils.TopNavBackgroundColor);
                tvNoData.Text = Strings.GetString("Frown");
                tvNoData.SetTypeface(FontFactory.GetFontAwesome(Activity), Android.Graphics.TypefaceStyle.Normal);
                tvNoData.SetTextColor(Utils.TopNavBackgroundColor);

                var layoutManager = new CustomLinearLayoutManager(Activity, true);
                recyclerView.SetLayoutManager(layoutManager);
                // The listener's LoadMore event is routed to this fragment's LoadMore, which
                // checks IsAllDataLoaded and IsinApiProgress before requesting.
                var scrollListener = new RecyclerEndlessScrollListener(this, layoutManager, swipeRefreshLayout, Activity);
                recyclerView.AddOnScrollListener(scrollListener);
                scrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };

                // Edits and deletions reported by PostService are applied to lstPost without a
                // reload.
                PostService.OnPostChange += Post_Service_PostChange;
                PostService.OnPostDeleted += Post_Service_PostDelete;
                // On a connectivity change the adapter redraws all rows; no data is fetched.
                AppStart.NetworkChangesReceiver.NetworkChanged += delegate (bool isConnected)
                {
                    if (adapter != null)
                        adapter.NotifyDataSetChanged();
                };
                return view;
            }
            catch (Exception ex) { Utility.LogException(ex); return null; }
        }


        public override void OnResume()
        {

            try
            {
                base.OnResume();
                RetriveData();
                // Attached on each resume and detached in OnPause, so there is one subscription
                // while the fragment is visible.
                swipeRefreshLayout.Refresh += HandleRefresh;
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                swipeRefreshLayout.Refresh -= HandleRefresh;
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        /// <summary>
        /// Pull-to-refresh handler. It is ignored while detached or while a refresh is already
        /// running. Online, it reloads through LoadAPI; offline, it shows a toast and rebinds
        /// whatever lstPost holds. The spinner is switched off afterwards in both cases.
        /// </summary>
        async void HandleRefresh(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttach)
                    return;

                if (IsAttach && !refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {

                        if (Utils.IsNetworkAvailable)
                        {
                           
                            await LoadAPI(APIGetType.PullToRefresh);
                        }
                        else
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.errorNoInterNet));
                            BindData();

                        }
                        // Reset only after the await, so a second pull during the request is
                        // ignored.
                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                        {
                            swipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex) { Utility.LogException(ex); }


                }


            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                IsAttach = true;
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        public override void OnDetach()
        {
            try
            {
                base.OnDetach();
                IsAttach = false;
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
        public async void RetriveData()
        {
            try
            {
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                // With an empty local table, the feed waits for the first request, or shows the
                // empty view when offline since nothing is cached.
                if (SQLClient<Post>.Instance.GetAll().ToList().Count == 0)
                {
                    if (Utils.IsNetworkAvailable)
                    {
                        await LoadAPI(APIGetType.FirstTime);
                    }
                    else
                    {
                        ToggleEmptyView();
                    }
                }
                else
                {
                    lstPost.Clear();
                    lstPost.AddRange(SQLClient<Post>.Instance.GetAll().OrderByDescending(x => x.UpdatedDate).ToList());
                    // A full page of cached rows means more may exist, so a blank Post is appended
                    // as the loading row. For example, with a limit of 20 and 25 cached posts, the
                    // list holds 26 items.
                    if (lstPost.Count >= Utility.Limit)
                    {
                        lstPost.Add(new Post());//for adding progress bar
                    }
                    BindData();
                    // Not awaited: cached posts are shown and the loader is hidden at once while
                    // the request continues.
                    LoadAPI(APIGetType.FirstTime);
                }

                lnrLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        /// <summary>
        /// Fetches posts for the given mode, then rebinds. It returns early while detached or
        /// offline (hiding the loader) and does nothing while another call is running, because
        /// IsinApiProgress stays set for the whole request.
        /// </summary>
        async Task LoadAPI(APIGetType type)
        {
            try
            {
                if (!IsAttach)
                    return;
                if (!Utils.IsNetworkAvailable)
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    return;
                }
                if (!IsinApiProgress)
                {
                    IsinApiProgress = true;


                    using (PostService objPostService = new PostService())
                    {
                        JResponse jsonResponse = await objPostService.GetAsync(type);

                        // A null Result skips the list rebuild, but BindData below still runs.
                        if (jsonResponse.Result != null)
                        {
                            if (type == APIGetType.FirstTime || type == APIGetType.PullToRefresh)//for first time and pull to refresh
                            {
                                // First load and pull-to-refresh replace the list with every
                                // stored row, newest UpdatedDate first.
                                lstPost.Clear();
                                lstPost.AddRange(SQLClient<Post>.Instance.GetAll().OrderByDescending(x => x.UpdatedDate).ToList());
                            }
                            else
                            {
                                if (lstPost.Count > 0)
                                {
                                    // The loading placeholder is the blank Post, found by PostId
                                    // == 0; it is removed before the list is rebuilt.
                                    int foundIndex = lstPost.FindIndex(x => x.PostId == 0);
                                    if (foundIndex > -1)
                                    {
                                        lstPost.RemoveAt(foundIndex);//remove progress view item
                                    }
                                }
                                // Assigns the same list instance, not a copy, so after any
                                // LoadMore the reference check below compares lstPost with itself.
                                lstSamePost = lstPost; //for checking weather it's a duplicate or not

                                //for add data into listview
                                List<Post> lstResult = JsonConvert.DeserializeObject<List<Post>>(jsonResponse.Result.ToString(), new JsonSerializerSettings() { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                                var posts = lstResult.OrderByDescending(x => x.UpdatedDate).ToList();
                                lstPost.Clear();
                                // The displayed list is rebuilt from the local table rather than
                                // from lstResult.
                                lstPost.AddRange(SQLClient<Post>.Instance.GetAll().OrderByDescending(x => x.UpdatedDate).ToList()); //sync with database
                            }
                            // Pull-to-refresh never adds the loading row. Other modes add it only
                            // when a full page of rows is present and lstSamePost is a different
                            // instance from lstPost.
                            if (type != APIGetType.PullToRefresh)
                            {
                                if (lstPost.Count >= Utility.Limit)
                                {
                                    if (lstSamePost != lstPost)//for checking weather it's a duplicate or not
                                    {
                                        lstPost.Add(new Post());//for adding progress bar
                                    }
                                }
                            }

                        }

                        using (MettingService objmetting = new MettingService())
                        {
                            var JResponse = objmetting.GetAsyncMetting();
                        }

                        BindData();
                    }

                    IsinApiProgress = false;
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }


        }

        /// <summary>
        /// Pushes lstPost to the screen: the adapter is created on the first call and given
        /// UpdateItems afterwards. loadComplete is true when the row count matches the previous
        /// bind, e.g. 21 rows after 21 rows. Any bind with fewer than Utility.Limit rows also sets
        /// IsAllDataLoaded. The loading row counts toward lstPost.Count.
        /// </summary>
        public void BindData()
        {
            try
            {

                if (!IsAttach)
                    return;

                if (lstPost == null)
                {
                    lstPost = new List<Post>();
                }

                // Shows the empty view instead of the list when lstPost has no rows.
                ToggleEmptyView();

                if (adapter == null)
                {
                    adapter = new FeedRecyclerViewAdapter(Activity, lstPost, this, false);
                    recyclerView.SetAdapter(adapter);
                }
                else
                {
                    if (lstPost != null && lstPost.Count == _previousCount)
                        loadComplete = true;
                    else
                        loadComplete = false;
                    adapter.UpdateItems(lstPost);
                }


                if (lstPost.Count < Utility.Limit)
                {
                    IsAllDataLoaded = true;
                    loadComplete = true;
                }
                // Kept for the next call's comparison.
                this._previousCount = lstPost.Count();
                lnrLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }


        }

        /// <summary>
        /// Called from the scroll listener. It requests the next page only when no short page has
        /// been bound and no request is running.
        /// </summary>
        public async void LoadMore()
        {
            try
            {
                if (!IsAllDataLoaded && !IsinApiProgress)
                {
                    await LoadAPI(APIGetType.LoadMore);
                }


            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        /// <summary>
        /// Replaces the stored post that has the same PostId with the updated object; posts not in
        /// lstPost are ignored. Any() runs first, so FindIndex cannot return -1 here.
        /// </summary>
        public void Post_Service_PostChange(Post post)
        {
            try
            {
                if (lstPost != null && lstPost.Any(x => x.PostId == post.PostId))
                {
                    int foundIndex = lstPost.FindIndex(x => x.PostId == post.PostId);
                    {
                        lstPost[foundIndex] = post;
                    }
                    adapter.UpdateItems(lstPost);
                }

            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        /// <summary>
        /// Removes the post with the given id and refreshes the adapter; unknown ids are ignored.
        /// </summary>
        public void Post_Service_PostDelete(int postId)
        {
            try
            {
                if (lstPost != null && lstPost.Any(x => x.PostId == postId))
                {
                    int foundIndex = lstPost.FindIndex(x => x.PostId == postId);
                    lstPost.RemoveAt(foundIndex);
                    adapter.UpdateItems(lstPost);
                }

            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        /// <summary>
        /// Only the write menu button registers this listener, so a click opens WritePostActivity
        /// with the shared enter animation.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                Activity.StartActivity(typeof(WritePostActivity));
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        /// <summary>
        /// Switches between the empty view and the list. Callers rely on the views having been
        /// found in OnCreateView.
        /// </summary>
        void ToggleEmptyView()
        {
            if (lstPost.Count == 0)
            {
                lnrEmptyView.Visibility = ViewStates.Visible;
                recyclerView.Visibility = ViewStates.Gone;
            }
            else
            {
                lnrEmptyView.Visibility = ViewStates.Gone;
                recyclerView.Visibility = ViewStates.Visible;
            }
        }
    }
}
