/*
 * Tracks which page of a ViewPager is current, for a row of indicator circles. SetViewPager stores
 * the pager, copies its current item and subscribes to PageSelected so that CurrentPage follows
 * the user. Radius, stroke width and the two colours are kept in fields. Each setter and each page
 * change calls Invalidate, so the view is redrawn with the new state.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace CalleZo.Droid
{
    /// <summary>
    /// A row of circles under a ViewPager, one for each page, the current page's filled.
    /// </summary>
    public class CirclePageIndicator : View
    {
        private ViewPager viewPager;
        private float radius;
        private float strokeWidth;
        private Color pageColor;
        private Color fillColor;

        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The page the filled circle stands on.
        /// </summary>
        public int CurrentPage { get; private set; }

        /// <summary>
        /// Gives 0 while no pager, or a pager without an adapter, is set.
        /// </summary>
        public int PageCount => viewPager?.Adapter?.Count ?? 0;

        public void SetViewPager(ViewPager view)
        {
            // A pager without an adapter is refused at once, before it is stored or subscribed to.
            if (view.Adapter == null)
                throw new InvalidOperationException("ViewPager does not have adapter instance.");
            viewPager = view;
            // Each call adds another handler, so calling SetViewPager twice on one pager updates
            // and redraws twice per page change.
            viewPager.PageSelected += (s, e) =>
            {
                CurrentPage = e.Position;
                Invalidate();
            };
            CurrentPage = viewPager.CurrentItem;
            Invalidate();
        }

        public void SetRadius(float radius)
        {
            this.radius = radius;
            Invalidate();
        }

        public void SetPageColor(int color)
        {
            pageColor = new Color(color);
            Invalidate();
        }

        public void SetFillColor(int color)
        {
            fillColor = new Color(color);
            Invalidate();
        }

        public void SetStrokeWidth(float width)
        {
            strokeWidth = width;
            Invalidate();
        }
    }
}
