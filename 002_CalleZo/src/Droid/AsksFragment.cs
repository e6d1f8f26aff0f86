/*
 * Shows asks from the local SQL store in a list with sticky headers, grouped by the day each ask
 * was updated, leaving out asks by the signed-in user, and refreshes them from SpecifyAskService.
 * When the view is created, RetriveData binds the cached rows, or fetches first if the store is
 * empty and the network is up. OnResume, pull-to-refresh and the endless-scroll listener all go
 * through LoadAPI. LoadAPI skips a call while IsinApiProgress is set, and after a successful
 * response it rebinds through BindData. BindData rebuilds the list from the store and not from the
 * response, so the two must be read in that order.
 */
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Views.InputMethods;
using Android.Webkit;
using Newtonsoft.Json;
using com.refractored.components.stickylistheaders;
using Android.Support.V7.App;

namespace CalleZo.Droid
{
    public class AsksFragment : BaseFragment
    {
        public bool loadComplete = false;
        SwipeRefreshLayout swipeRefreshLayout;
        LinearLayout lnrLoader;
        LinearLayout lnrEmptyView;
        /// <summary>
        /// Set in OnAttach and cleared in OnDetach; HandleRefresh, LoadAPI and BindData return at
        /// once when it is false, so no views are touched once the fragment is detached.
        /// </summary>
        bool IsAttach;

        /// <summary>
        /// Keeps a second pull-to-refresh from starting while one is still running.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Set before the service call and cleared after it, so overlapping calls from resume,
        /// scroll and refresh become no-ops rather than parallel requests.
        /// </summary>
        bool IsinApiProgress = false;
        List<SpecifyAsk> lstPost;
        StickyListHeadersListView listviewAsks;
        AsksRecyclerViewAdapter adapter;
        /// <summary>
        /// Keys are update dates formatted as dd-MM-yyyy, so all asks updated on the same calendar
        /// day fall into one group.
        /// </summary>
        Dictionary<string, List<SpecifyAsk>> _dicAsks = new Dictionary<string, List<SpecifyAsk>>();
        /// <summary>
        /// Flattened list handed to the adapter: one item per ask, each carrying its day key, plus
        /// at most one blank trailing item appended by BindData.
        /// </summary>
        List<AsksHeaderItems> _AsksHeaderItems;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItems.
        /// </summary>
        AsksRecyclerViewAdapter asksadapter;
        StickyListEndlessScrollListener scrollListener;

        /// <summary>
        /// IsAllDataLoaded becomes true whenever a response carries a non-null Result; nothing
        /// shown here resets either flag.
        /// </summary>
        public bool LoadComplete = false, IsAllDataLoaded = false;
        public AsksFragment() { }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.ListSticky, null);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                listviewAsks = view.FindViewById<StickyListHeadersListView>(Resource.Id.lstView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.loader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmpty);

                TextView txtEmptyFeedIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyFeedIcon);
                TextView txtNoDataFeed = view.FindViewById<TextView>(Resource.Id.txtNoDataFeed);
                // The loader stays visible until RetriveData, LoadAPI or BindData hides it.
                lnrLoader.Visibility = ViewStates.Visible;
                txtNoDataFeed.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtNoDataFeed.Text = Activity.Resources.GetString(Resource.String.Lbl_NoData);
                txtNoDataFeed.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmptyFeedIcon.Text = Strings.GetString("Frown");
                txtEmptyFeedIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyFeedIcon.SetTextColor(Utils.TopNavBackgroundColor);
                // RetriveData is async void and is not awaited, so the scroll listener below is
                // wired up as soon as RetriveData reaches its first await.
                RetriveData();
                Activity.InvalidateOptionsMenu();

                scrollListener = new StickyListEndlessScrollListener(swipeRefreshLayout, listviewAsks, true);
                listviewAsks.SetOnScrollListener(scrollListener);
                // Only redraws the current adapter's rows when the network changes; it fetches
                // nothing.
                AppStart.NetworkChangesReceiver.NetworkChanged += (obj) =>
                {
                    if (adapter != null)
                    {
                        adapter.NotifyDataSetChanged();
                    }
                };
                // Raised by the scroll listener when the list nears its end; it goes through the
                // same guarded LoadAPI path as the other callers.
                scrollListener.LoadMore += async (obj) =>
                {
                    LoadMore();

                };
              

            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();

                // Subscribed here and removed in OnPause, so repeated pause and resume cycles
                // never attach the handler twice.
                swipeRefreshLayout.Refresh += HandleRefresh;
                // Not awaited; each resume asks the service for more data, and the call is dropped
                // if a request is already running or the device is offline.
                LoadAPI(APIGetType.LoadMore);
  
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }
        public override void OnPause()
        {
            try
            {
                base.OnPause();


                swipeRefreshLayout.Refresh -= HandleRefresh;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                IsAttach = true;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
        public override void OnDetach()
        {
            try
            {
                base.OnDetach();
                IsAttach = false;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }

        /// <summary>
        /// async void because it is an event handler. When offline it shows a toast and rebinds the
        /// cached rows, so the list still reflects the store. In either case it then clears the
        /// refresh flag and the spinner.
        /// </summary>
        async void HandleRefresh(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttach) return;
                if (!refreshInProgress)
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
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.Msg_NoConnection));
                            BindData(APIGetType.PullToRefresh);
                        }

                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                        {
                            swipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);

                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);

            }
        }
        public async void RetriveData()
        {
            try
            {
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                // A store with no rows means nothing has been cached yet, which is the only case
                // that triggers a FirstTime fetch.
                int cnt = SQLClient<SpecifyAsk>.Instance.GetAll().ToList().Count;
                if (cnt == 0)
                {
                    if (Utils.IsNetworkAvailable)
                    {
                        await LoadAPI(APIGetType.FirstTime);
                    }
                    else
                    {
                        BindData(APIGetType.PullToRefresh);
                    }

                }
                else
                {
                    BindData(APIGetType.PullToRefresh);
                }
                // Runs after the first fetch or bind has finished, because the await above
                // completes first.
                lnrLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }
        public async void LoadMore()
        {
            try
            {
                await LoadAPI(APIGetType.LoadMore);
            }

            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }
        /// <summary>
        /// The type passed here goes to the service and then on to BindData, where PullToRefresh
        /// suppresses the trailing blank item.
        /// </summary>
        private async Task LoadAPI(APIGetType aPIGetType = APIGetType.FirstTime)
        {
            try
            {
                if (!IsAttach) return;
                JResponse _result;
                if (!Utils.IsNetworkAvailable)
                {
                    // Offline calls return without binding, so the list keeps whatever it showed
                    // before.
                    lnrLoader.Visibility = ViewStates.Gone;

                    return;

                }
                if (!IsinApiProgress)
                {
                    IsinApiProgress = true;
                    using (SpecifyAskService objSpecific = new SpecifyAskService())
                    {
                        // Exceptions from the service land in the catch below; in that case
                        // IsinApiProgress is not cleared on that path.
                        var response = await objSpecific.GetSpecific(false, aPIGetType);
                        _result = response;
                        // A null response hides the list and shows the empty view, even if cached
                        // asks exist.
                        if (_result != null)
                        {
                            if (_result.Result != null)
                            {
                                IsAllDataLoaded = true;
                            }

                            LoadComplete = true;
                            if (_result.Status == StatusType.Success)
                            {
                                // Rebinds from the local store with the same get type; the
                                // response body itself is not read here.
                                BindData(aPIGetType);
                            }
                            else
                            {
                                lnrLoader.Visibility = ViewStates.Gone;
                                Utils.CustomToast(Activity, _result.ErrorMessage);
                            }
                        }
                        else
                        {
                            lnrLoader.Visibility = ViewStates.Gone;
                            lnrEmptyView.Visibility = ViewStates.Visible;
                            listviewAsks.Visibility = ViewStates.Gone;
                        }
                    }
                    IsinApiProgress = false;
                }
            }
            catch (Exception e)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(e);
            }

        }
        /// <summary>
        /// PreviousCount holds the count just built, and _currentCount holds the count left by the
        /// previous bind, including any blank item.
        /// </summary>
        int PreviousCount, _currentCount;
        public void BindData(APIGetType aPIGetType = APIGetType.FirstTime)
        {
            try
            {
                if (!IsAttach) return;
                if (lstPost == null)
                {
                    lstPost = new List<SpecifyAsk>();
                }
                // Excludes asks whose author is the current user and orders the rest newest first,
                // so both the groups and the items inside them run from latest to oldest.
                lstPost = SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By.Id != Settings.User.Id).OrderByDescending(x => x.UpdatedDate).ToList();
                _dicAsks = lstPost.GroupBy(x => x.UpdatedDate.ToString("dd-MM-yyyy")).ToDictionary(t => t.Key, t => t.ToList());
                _AsksHeaderItems = new List<AsksHeaderItems>();
                foreach (var item in _dicAsks)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        AsksHeaderItems headeritems = new AsksHeaderItems();
                        headeritems.PostItem = item.Value[i];
                        headeritems.Headerkey = item.Key;
                        _AsksHeaderItems.Add(headeritems);
                    }
                }
                PreviousCount = _AsksHeaderItems.Count;
                // Worked example: the first LoadMore bind builds 12 items; 12 differs from 0 and
                // is larger, so a blank item is appended, giving 13. The next LoadMore bind with
                // the same 12 rows finds 12 not greater than 13, so nothing is appended.
                if ((aPIGetType != APIGetType.PullToRefresh) && PreviousCount != _currentCount)
                {
                    if (PreviousCount > _currentCount)
                    {
                        _AsksHeaderItems.Add(new AsksHeaderItems());
                    }
                }
                // Because of the blank item, a non-PullToRefresh bind after an earlier non-empty
                // bind still leaves at least one item here, even when the store yields no asks.
                if (_AsksHeaderItems.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    listviewAsks.Visibility = ViewStates.Visible;
                    if (asksadapter == null)
                    {
                        asksadapter = new AsksRecyclerViewAdapter(Activity, _AsksHeaderItems, this, false);
                        listviewAsks.Adapter = asksadapter;
                    }
                    else
                    {
                        asksadapter.UpdateItems(_AsksHeaderItems, this);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    listviewAsks.Visibility = ViewStates.Gone;
                }
                // Kept for comparison with the next bind's count in the check above.
                _currentCount = _AsksHeaderItems.Count;
                lnrLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(e);
            }
        }
    }
}
