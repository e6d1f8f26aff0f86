using Android.Content;
using Android.Support.V4.View;
using Android.Util;

namespace CalleZo.Droid
{
    /// <summary>
    /// The pager of full-screen images: each page a zoomable image.
    /// </summary>
    public class ExtendedViewPager : ViewPager
    {
        public ExtendedViewPager(Context context) : base(context)
        {
        }

        public ExtendedViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
