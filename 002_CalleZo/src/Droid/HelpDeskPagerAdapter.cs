/*
 * Supplies the two help desk pages. Position 0 gets OpenCloseFragment(false) and position 1 gets
 * OpenCloseFragment(true). Any other position falls back to a plain Fragment.
 */
using Android.Support.V4.App;

namespace CalleZo.Droid
{
	public class HelpDeskPagerAdapter : FragmentStatePagerAdapter
    {
        public HelpDeskPagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
        {

        }


        /// <summary>
        /// Fixed at two pages, matching the two cases in GetItem.
        /// </summary>
        public override int Count => 2;

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            Fragment fragment = new Fragment();
            switch (position)
            {
                case 0:
                    return fragment = new OpenCloseFragment(false);
                case 1:
                    return fragment = new OpenCloseFragment(true);
            }
            return fragment;
        }
    }
}
