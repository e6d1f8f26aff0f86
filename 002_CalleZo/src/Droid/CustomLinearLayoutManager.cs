using Android.Content;
using Android.Support.V7.Widget;

namespace CalleZo.Droid
{
    /// <summary>
    /// A vertical list layout whose scrolling can be turned off, for lists inside a scrolling page.
    /// </summary>
    public class CustomLinearLayoutManager : LinearLayoutManager
    {
        public CustomLinearLayoutManager(Context context, bool isScrollEnabled) : base(context)
        {
            IsScrollEnabled = isScrollEnabled;
        }

        public bool IsScrollEnabled { get; set; }
    }
}
