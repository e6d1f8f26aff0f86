/*
 * Zooms the view with two fingers. When the second finger lands, the distance between the first
 * two pointers and the current zoom become the base. Each move then scales the whole view by the
 * ratio of the new distance to that base, clamped to 1..MaxZoom.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    /// <summary>
    /// An image the member can zoom with two fingers, between 1x and MaxZoom.
    /// </summary>
    public class TouchImageView : ImageView
    {
        private float startDistance;
        private float startZoom = 1f;

        public TouchImageView(Context context) : base(context)
        {
        }

        public TouchImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public float MaxZoom { get; set; } = 3f;

        public float CurrentZoom { get; private set; } = 1f;

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.PointerCount < 2)
                return false;
            // The distance adds the horizontal and vertical gaps. Fingers at (0,0) and (30,40)
            // give 70, and spreading them to 140 from zoom 1 gives zoom 2.
            float distance = Math.Abs(e.GetX(1) - e.GetX(0)) + Math.Abs(e.GetY(1) - e.GetY(0));
            if (e.ActionMasked == MotionEventActions.PointerDown)
            {
                startDistance = distance;
                startZoom = CurrentZoom;
            }
            else if (e.ActionMasked == MotionEventActions.Move && startDistance > 0)
            {
                CurrentZoom = Math.Max(1f, Math.Min(MaxZoom, startZoom * distance / startDistance));
                ScaleX = ScaleY = CurrentZoom;
            }
            return true;
        }
    }
}
