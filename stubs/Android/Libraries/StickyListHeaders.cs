// Stand-in of the StickyListHeaders library: a list whose rows are grouped under headers; the adapter gives each
// row's header id and view, and a header is shown before the first row of each group.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.refractored.components.stickylistheaders
{
    public interface IStickyListHeadersAdapter : IListAdapter
    {
        View GetHeaderView(int position, View convertView, ViewGroup parent);
        string GetHeaderId(int position);
    }

    public class StickyListHeadersListView : ListView
    {
        public StickyListHeadersListView(Context context) : base(context) { }
        public StickyListHeadersListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool AreHeadersSticky { get; set; } = true;

        /// <summary>Rows as the list view shows them, each group's header view first.</summary>
        protected override void AddRow(int position, View row)
        {
            if (Adapter is IStickyListHeadersAdapter sticky && (position == 0 || sticky.GetHeaderId(position) != sticky.GetHeaderId(position - 1)))
            {
                var header = sticky.GetHeaderView(position, null, this);
                if (header != null) AddView(header);
            }
            base.AddRow(position, row);
        }
    }
}

namespace Com.Refractored.Components.Stickylistheaders
{
}
