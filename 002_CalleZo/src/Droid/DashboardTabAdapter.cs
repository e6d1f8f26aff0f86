/*
 * Supplies the three pages of a dashboard pager, each a WeeklyFragment for the current week, the
 * last week or the month, in that order of position. A new fragment is built on every GetItem
 * call.
 */
using Android.Support.V4.App;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Content.Res;
using Android.Util;
using Android.Graphics;
using Android.Content;

namespace CalleZo.Droid
{
    public class DashboardTabAdapter : FragmentStatePagerAdapter
    {
        public DashboardTabAdapter(FragmentManager fm) : base(fm) { }
        public override int Count
        {
            get
            {
                return 3;
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Returned as it is only for a position outside 0 to 2, which a pager bounded by Count
            // does not request.
            Android.Support.V4.App.Fragment fragment = new Android.Support.V4.App.Fragment();
            switch (position)
            {
                case 0:
                    fragment = new WeeklyFragment(DashboardType.CurrentWeek);
                    break;
                case 1:
                    fragment = new WeeklyFragment(DashboardType.LastWeek);
                    break;
                case 2:
                    fragment = new WeeklyFragment(DashboardType.Month);
                    break;
            }
            return fragment;
        }
    }
}
