/*
 * Finds the adapter positions of the first or last visible, or completely visible, children of a
 * RecyclerView without depending on the concrete layout manager type. createHelper captures the
 * view and its current layout manager. Each find method scans the attached children forward or
 * backward through findOneVisibleChild, which compares each child's decorated edges with the
 * padded bounds along the scroll axis. When no child qualifies, the find methods return 0, the
 * same value as the first adapter position.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Java.Lang;

namespace CalleZo.Droid
{
    public class RecyclerViewPositionHelper
    {
        private RecyclerView recyclerView;
        private RecyclerView.LayoutManager layoutManager;

        private RecyclerViewPositionHelper(RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            // Captured once, so a helper made before a layout manager is set keeps null, and
            // getItemCount then reports 0.
            this.layoutManager = recyclerView.GetLayoutManager();
        }

        public static RecyclerViewPositionHelper createHelper(RecyclerView recyclerView)
        {
            if (recyclerView == null)
            {
                throw new NullPointerException("Recycler View is null");
            }

            return new RecyclerViewPositionHelper(recyclerView);
        }

        public int getItemCount()
        {
            if(layoutManager != null)
            {
                return layoutManager.ItemCount;
            }
            return 0;
        }

        public int findFirstVisibleItemPosition()
        {
            // Takes the first child overlapping the visible area at all, scanning up from index 0.
            View child = findOneVisibleChild(0, layoutManager.ChildCount, false, true);

            if(child != null)
            {
                return (recyclerView.GetChildAdapterPosition(child));
            }
            return 0;
        }

        public int findFirstCompletelyVisibleItemPosition()
        {
            // Partial children are not remembered with these arguments, so the scan yields null,
            // and the method 0, when none fit completely.
            View child = findOneVisibleChild(0, layoutManager.ChildCount, true, false);

            if(child != null)
            {
                return (recyclerView.GetChildAdapterPosition(child));
            }

            return 0;
        }

        public int findLastVisibleItemPosition()
        {
            // Scans from the last attached child down to index 0; -1 is the exclusive stop.
            View child = findOneVisibleChild(layoutManager.ChildCount - 1, -1, false, true);
            if (child != null)
            {
                return (recyclerView.GetChildAdapterPosition(child));
            }
            return 0;
        }

        public int findLastCompletelyVisibleItemPosition()
        {
            View child = findOneVisibleChild(layoutManager.ChildCount - 1, -1, true, false);

            if(child != null)
            {
                return (recyclerView.GetChildAdapterPosition(child));
            }
            return 0;
        }

        private View findOneVisibleChild(int fromIndex, int toIndex,
                       bool completelyVisible,
                       bool acceptPartiallyVisible)
        {
            OrientationHelper helper;

            // Bounds are measured on the scroll axis: vertical when the manager scrolls
            // vertically, otherwise horizontal.
            if (layoutManager.CanScrollVertically())
            {
                helper = OrientationHelper.CreateVerticalHelper(layoutManager);
            }

            else
            {
                helper = OrientationHelper.CreateHorizontalHelper(layoutManager);
            }

            int start = helper.StartAfterPadding;
            int end = helper.EndAfterPadding;
            // toIndex is exclusive and sets the direction; a value below fromIndex means a
            // backward scan.
            int next = toIndex > fromIndex ? 1 : -1;
            View partiallyVisible = null;

            for (int i = fromIndex; i != toIndex; i += next)
            {
                View child = layoutManager.GetChildAt(i);
                int childStart = helper.GetDecoratedStart(child);
                int childEnd = helper.GetDecoratedEnd(child);

                // Overlap test: with padded bounds 0..1000, a child spanning 950..1100 overlaps
                // but is not complete, while one spanning 100..300 is complete.
                if (childStart < end && childEnd > start)
                {
                    if (completelyVisible)
                    {
                        if (childStart >= start && childEnd <= end)
                        {
                            return child;
                        }

                        else if (acceptPartiallyVisible && partiallyVisible == null)
                        {
                            // Only the first partial child met in scan order is kept, and it is
                            // returned if no complete child follows.
                            partiallyVisible = child;
                        }
                    }

                    else
                    {
                        return child;
                    }
                }
            }
            return partiallyVisible;
        }
    }
}
