/*
 * Turns list-view scroll callbacks into paging and refresh events. OnScroll first forwards the raw
 * scroll data. It then uses previousTotal and the loading flag to detect that a requested page has
 * arrived, and raises LoadMore with the page count when the user nears the end. When a list view
 * was supplied, it also enables the SwipeRefreshLayout only while the first row sits at the top.
 * OnScrollStateChanged splits state changes into Scrolling and ScrollingStopped events.
 */
using System;
using Android.Support.V4.Widget;
using Android.Widget;
namespace CalleZo.Droid
{
    class ListEndlessScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {

        /// <summary>
        /// Receives the number of pages counted so far; handlers are expected to append items,
        /// because loading re-arms only when totalItemCount grows.
        /// </summary>
        public event Action<int> LoadMore;
        public event Action<Object, ScrollState> Scrolling;
        public event Action<Object, ScrollState> ScrollingStopped;
        public event Action<AbsListView, int, int, int> OnEndlessScroll;
        // The minimum amount of items to have below your current scroll position
        // before loading more.
        private int visibleThreshold = 5;
        private int currentPage = 0;
        public int previousTotal = 0;
        /// <summary>
        /// Public so a caller can reset paging, e.g. after clearing the list. Starting true makes
        /// the first fill of the list count as page 1 instead of triggering a load.
        /// </summary>
        public bool loading = true;
        public bool allowPullToRefresh = false;

        public SwipeRefreshLayout swipeLayout;
        private ListView listview;  

        public ListEndlessScrollListener()
        { }

        public ListEndlessScrollListener(int visibleThreshold)
        {
            this.visibleThreshold = visibleThreshold;

        }

        public ListEndlessScrollListener(SwipeRefreshLayout swipeLayout , ListView listview = null, bool allowPullToRefresh = true)
        {
            this.listview = listview;
            this.swipeLayout = swipeLayout;
            this.allowPullToRefresh = allowPullToRefresh;

        }


        public void OnScroll(Android.Widget.AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            try
            {
                if (OnEndlessScroll != null)
                {
                    OnEndlessScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
                }

                if (loading)
                {
                    if (totalItemCount > previousTotal)
                    {
                        loading = false;
                        previousTotal = totalItemCount;
                        currentPage++;
                    }
                }

                // Fires when the end of the list is within visibleThreshold rows. With 20 items, 8
                // visible and a threshold of 5, it fires once firstVisibleItem reaches 7 (20-8 =
                // 12 <= 7+5). loading then stays true until the total grows, so each page is
                // requested once.
                if (!loading && (totalItemCount - visibleItemCount)
                        <= (firstVisibleItem + visibleThreshold))
                {
                    loading = true;
                    if (LoadMore != null)
                    {
                        try
                        {
                            LoadMore(currentPage);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Load More Calling------------------" + e.Message);
                        }
                    }
                }


                if (listview != null)
                {
                    // The first child's Top is 0 at the top of the list and negative once
                    // scrolled; an empty list counts as being at the top.
                    var topRowVerticalPosition =
                          (listview == null || listview.ChildCount == 0) ?
                            0 : listview.GetChildAt(0).Top;
                    // Refresh is enabled only at the top, so a downward swipe in mid-list scrolls
                    // instead of refreshing; with allowPullToRefresh false it stays disabled.
                    if(allowPullToRefresh)
                        swipeLayout.Enabled = (topRowVerticalPosition >= 0);
                    else
                        swipeLayout.Enabled = allowPullToRefresh;
                }


            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void OnScrollStateChanged(Android.Widget.AbsListView view, ScrollState scrollState)
        {
            try
            {
                // State 0 is idle; touch scrolling and flinging both count as scrolling.
                if (scrollState != 0)
                {
                    if (Scrolling != null)
                    {
                        Scrolling(view, scrollState);
                    }
                }
                else
                {
                    if (ScrollingStopped != null)
                    {
                        ScrollingStopped(view, scrollState);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

    }
}
