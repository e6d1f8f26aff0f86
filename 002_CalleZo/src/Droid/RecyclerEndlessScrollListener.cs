/*
 * Watches a RecyclerView's scrolling to drive paged loading and to gate pull-to-refresh. Each
 * constructor stores one layout manager and an optional SwipeRefreshLayout; when given a fragment
 * or activity it looks up the app bar and recycler view by resource id and, if an app bar is
 * found, subscribes to its offset changes. On every scroll, OnScrolled reports the first visible
 * position through Scroll, clears the loading flag once the adapter holds more items than
 * previousTotal, and raises LoadMore when the last item becomes completely visible while no load
 * is pending. The next load is re-armed only by the adapter's item count growing.
 */
using Android.App;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using static Android.Support.Design.Widget.AppBarLayout;
using Fragment = Android.Support.V4.App.Fragment;

namespace CalleZo.Droid
{
    public class RecyclerEndlessScrollListener : RecyclerView.OnScrollListener
    {
        private Fragment _fragment;
        private Activity _activity;
        private AppBarLayout _appBar;
        private int verticalOffset;
        private int pos1;
        RecyclerView _recyclerview;

        private int visibleThreshold = 20;
        /// <summary>
        /// Adapter count at the end of the last finished load; because loading clears only when the
        /// count exceeds this, a list that shrinks leaves loading set until this is lowered.
        /// </summary>
        public int previousTotal = 0;
        private int currentPage = 1;

        SwipeRefreshLayout refresher;

        GridLayoutManager _gridLayoutManager;
        LinearLayoutManager _linearLayoutManager;
        StaggeredGridLayoutManager _staggerGridLayoutManager;

        public event Action<int> LoadMore;
        public event Action<int> Scroll;

        /// <summary>
        /// True from raising LoadMore until the adapter count passes previousTotal; while true,
        /// reaching the end raises nothing.
        /// </summary>
        public bool loading;
        /// <summary>
        /// Read only in OnScrolled's refresher branch, which runs only when no app bar was found.
        /// </summary>
        public bool allowPullToRefresh = true;

        int firstVisibleItem, visibleItemCount, totalItemCount;

        RecyclerViewPositionHelper mRecyclerViewHelper;

        public RecyclerEndlessScrollListener()
        {
        }

        public RecyclerEndlessScrollListener(int visibleThreshold)
        {
            this.visibleThreshold = visibleThreshold;
        }

        public RecyclerEndlessScrollListener(Fragment fragment, LinearLayoutManager linearLayoutManager, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            _linearLayoutManager = linearLayoutManager;
            this.refresher = refresher;
            _fragment = fragment;
            _activity = activity;
            if (_fragment != null)
            {
                // Requires the fragment to already have its Activity. The activity lookups below
                // run afterwards, so when both are passed the activity's views win.
                _appBar = _fragment.Activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _fragment.Activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }
            
            if (_appBar != null)
            {
                // With an app bar present, the refresher is switched in _appBar_OffsetChanged and
                // OnScrolled leaves it alone.
                AppBarOffSet();
            }
        }

        public RecyclerEndlessScrollListener(LinearLayoutManager linearLayoutManager, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            _linearLayoutManager = linearLayoutManager;
            this.refresher = refresher;
            _activity = activity;

            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        public RecyclerEndlessScrollListener(Fragment fragment, GridLayoutManager gridLayoutManager, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            _gridLayoutManager = gridLayoutManager;
            this.refresher = refresher;
            _fragment = fragment;
            _activity = activity;
            if (_fragment != null)
            {
                _appBar = _fragment.Activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _fragment.Activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        public RecyclerEndlessScrollListener(GridLayoutManager gridLayoutManager, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            _gridLayoutManager = gridLayoutManager;
            this.refresher = refresher;
            _activity = activity;
            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        public RecyclerEndlessScrollListener(StaggeredGridLayoutManager staggerGridLayoutManager, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            _staggerGridLayoutManager = staggerGridLayoutManager;
            this.refresher = refresher;
            _activity = activity;

            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.playerHomeRecyclerView);
            }

            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            try
            {
                base.OnScrolled(recyclerView, dx, dy);

                // Top edge of the first attached row; 0 or more means that row is not scrolled
                // above the list's top, the condition for allowing pull-to-refresh.
                int topRowVerticalPosition = (recyclerView == null || recyclerView.ChildCount == 0) ? 0 : recyclerView.GetChildAt(0).Top;

                if (refresher != null && _appBar == null)
                {
                    // Disabled first and re-enabled only at the top, so a downward drag in
                    // mid-list scrolls instead of refreshing.
                    refresher.Enabled = false;

                    if (allowPullToRefresh && topRowVerticalPosition >= 0 && verticalOffset == 0)
                    {
                        refresher.Enabled = true;
                    }
                }

                // createHelper throws on a null view; the catch below logs it and the rest of this
                // pass is skipped.
                mRecyclerViewHelper = RecyclerViewPositionHelper.createHelper(recyclerView);
                visibleItemCount = recyclerView.ChildCount;

                if (_linearLayoutManager != null)
                {
                    totalItemCount = _linearLayoutManager.ItemCount;
                    firstVisibleItem = _linearLayoutManager.FindFirstVisibleItemPosition();
                }

                else if (_gridLayoutManager != null)
                {
                    totalItemCount = _gridLayoutManager.ItemCount;
                    firstVisibleItem = _gridLayoutManager.FindFirstVisibleItemPosition();
                }

                else if (_staggerGridLayoutManager != null)
                {
                    totalItemCount = _staggerGridLayoutManager.ItemCount;
                    // Staggered grids report one first position per span; the first span's value
                    // is taken.
                    firstVisibleItem = _staggerGridLayoutManager.FindFirstVisibleItemPositions(null)[0];

                }

                // The adapter's count replaces the layout manager's and is the value both the
                // loading reset and the end check use.
                totalItemCount = recyclerView.GetAdapter().ItemCount;

                if (Scroll != null)
                {
                    Scroll(mRecyclerViewHelper.findFirstVisibleItemPosition());
                }

                // Example: previousTotal 20 and loading true; once a page arrives the adapter
                // holds 40, so loading clears and previousTotal becomes 40.
                if (loading && (totalItemCount > previousTotal))
                {
                    loading = false;
                    previousTotal = totalItemCount;
                }

                // The cast also holds for GridLayoutManager, which derives from
                // LinearLayoutManager.
                LinearLayoutManager layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();

                // With 40 items this fires when position 39 is fully on screen. An empty adapter
                // matches too: nothing is laid out, the method returns RecyclerView.NoPosition
                // (-1), and 0 - 1 is -1.
                if (!loading && layoutManager != null && (layoutManager.FindLastCompletelyVisibleItemPosition() == totalItemCount - 1))
                {
                    if (LoadMore != null)
                    {
                        LoadMore(currentPage);
                    }

                    // Set even with no LoadMore subscriber, so the end is not re-reported on each
                    // scroll event until the count grows.
                    loading = true;
                }
            }

            catch(System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void AppBarOffSet()
        {
            try
            {
                // Removing before adding leaves exactly one subscription however often this runs,
                // since removing an absent handler does nothing.
                _appBar.OffsetChanged -= _appBar_OffsetChanged;
                _appBar.OffsetChanged += _appBar_OffsetChanged;
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void _appBar_OffsetChanged(object sender, OffsetChangedEventArgs e)
        {
            try
            {
                // Refresh is allowed only while verticalOffset is 0 and pos1 is below 5; any other
                // state disables it.
                if (verticalOffset == 0 && pos1 < 5)
                {
                    refresher.Enabled = true;
                }
                else
                {
                    refresher.Enabled = false;
                }
            }

            catch(System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
