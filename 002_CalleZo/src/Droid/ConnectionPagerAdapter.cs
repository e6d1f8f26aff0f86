/*
 * Supplies the two pages of the connections pager: ConnectionTabFragment for
 * ConnectionType.MyChapter first, then AllConnectionFragment created with false.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Newtonsoft.Json;
using CalleZo.Droid.Fragments.Connection;

namespace CalleZo.Droid
{
    public class ConnectionPagerAdapter : Android.Support.V4.App.FragmentStatePagerAdapter
    {
        public ConnectionPagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm) { }

        public override int Count
        {
            get
            {
                return 2;
            }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Returned for any position other than 0 or 1. Count limits the pager to those two.
            Android.Support.V4.App.Fragment fragment = new Android.Support.V4.App.Fragment();

            switch (position)
            {
                case 0:
                    fragment = new ConnectionTabFragment(ConnectionType.MyChapter);
                    break;
                case 1:
                    fragment = new AllConnectionFragment(false);
                    break;
            }

            return fragment;
        }
    }
}
