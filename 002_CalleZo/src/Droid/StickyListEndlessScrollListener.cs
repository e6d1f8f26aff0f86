using System;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;

namespace CalleZo.Droid
{
    /// <summary>
    /// Scroll listener that raises LoadMore with a page counter when the list nears its end, and
    /// toggles the swipe refresh layout so it only fires at the top.
    /// </summary>
    public class StickyListEndlessScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {
        // The minimum amount of items to have below your current scroll position
        // before loading more.
        private int visibleThreshold = 5;

        // The current offset index of data you have loaded
        private int currentPage = 0;

        // The total number of items in the dataset after the last load
        public int previousTotal = 0;

        // True if we are still waiting for the last set of data to load.

        public bool loading = true;

        /// <summary>
        /// Ignored unless both a listview and a swipeLayout were given through the three-argument
        /// constructor.
        /// </summary>
        public bool allowPullToRefresh = false;

        public SwipeRefreshLayout swipeLayout = null;

        private StickyListHeadersListView listview = null;

        public StickyListEndlessScrollListener() { }

        public StickyListEndlessScrollListener(int visibleThreshold)
        {
            this.visibleThreshold = visibleThreshold;
        }

        public StickyListEndlessScrollListener(SwipeRefreshLayout swipeLayout, StickyListHeadersListView listview = null, bool allowPullToRefresh = true)
        {
            this.listview = listview;
            this.swipeLayout = swipeLayout;
            this.allowPullToRefresh = allowPullToRefresh;
        }

        /// <summary>
        /// Receives the page count after the last completed load, so the first call gets 1 once the
        /// initial data has arrived.
        /// </summary>
        public event Action<int> LoadMore;

        public event Action<Object, ScrollState> Scrolling;

        public event Action<Object, ScrollState> ScrollingStopped;

        public event Action<AbsListView, int, int, int> OnEndlessScroll;

        /// <summary>
        /// Invoked on every scroll frame and after layout changes, so handlers here should be
        /// cheap.
        /// </summary>
        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            try
            {
                if (OnEndlessScroll != null)
                {
                    OnEndlessScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
                }

                // totalItemCount is greater than New Item of conversation list then it is
                // counted as new page.
                if (loading && totalItemCount > this.previousTotal)
                {
                    // A grown item count is taken as the end of the pending load; if a load
                    // returns nothing, the count never grows and loading stays true, so LoadMore
                    // is not raised again.
                    loading = false;
                    previousTotal = totalItemCount;
                    // Because loading starts true, the first non-empty list also counts as a page.
                    currentPage++;
                }

                // That means it is ready to load more items behind.
                if (!loading && (totalItemCount - visibleItemCount) <= (firstVisibleItem + this.visibleThreshold))
                {
                    // Set before raising LoadMore so further scroll frames do not request the same
                    // page twice.
                    loading = true;
                    if (LoadMore != null)
                    {
                        try
                        {
                            LoadMore(currentPage);
                        }
                        catch (Exception ex)
                        {
                            System.Console.WriteLine("Load More Calling------------------" + ex.Message);
                        }
                    }
                }

                // Support swipe to fetch latest items.
                if (listview != null)
                {
                    // The top of the first child is negative while the list is scrolled; zero or
                    // more means it sits at the top, so pull-to-refresh is allowed only there.
                    int topRowVerticalPosition = (listview == null || listview.ChildCount == 0) ? 0 : listview.GetChildAt(0).Top;
                    // swipeLayout is dereferenced without a check, so a listview must always be
                    // paired with a swipeLayout.
                    if (allowPullToRefresh)
                        swipeLayout.Enabled = topRowVerticalPosition >= 0;
                    else
                        swipeLayout.Enabled = this.allowPullToRefresh;
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            try
            {
                if (scrollState != ScrollState.Idle)
                {
                    if (Scrolling != null)
                        Scrolling(view, scrollState);
                }
                else
                {
                    if (ScrollingStopped != null)
                        ScrollingStopped(view, scrollState);

                }
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
    }
}
