/*
 * Adds even spacing around RecyclerView items. Every item gets space on its left and bottom, and
 * only the item at layout position 0 also gets space on top, so gaps between stacked items are not
 * doubled.
 */
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace CalleZo.Droid
{
    public class SpacesItemDecoration : RecyclerView.ItemDecoration
    {
        private int space;

        public SpacesItemDecoration(int space)
        {
            this.space = space;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            try
            {
                outRect.Left = space;
                outRect.Bottom = space;
                // With space 8, the first item gets 8 above and 8 below, and the second gets 0
                // above, so each gap between items is 8.
                if (parent.GetChildLayoutPosition(view) == 0)
                {
                    outRect.Top = space;
                }
                else
                {
                    outRect.Top = 0;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
    }
}
