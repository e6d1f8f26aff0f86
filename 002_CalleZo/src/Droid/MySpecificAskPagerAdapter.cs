/*
 * Supplies a two-page pager: position 0 shows AsksFragment, and position 1 shows an
 * OpenCompletedFragment built with false.
 */
using Android.Support.V4.App;

namespace CalleZo.Droid
{
	public class MySpecificAskPagerAdapter : FragmentStatePagerAdapter
	{
		public MySpecificAskPagerAdapter(FragmentManager fm) : base(fm) { }

		public override int Count
		{
			get { return 2; }
		}

		public override Fragment GetItem(int position)
		{
			// Any position other than 0 or 1 falls back to this plain Fragment.
			Fragment fragment = new Fragment();
			switch (position)
			{
				case 0:
					fragment = new AsksFragment();
					break;
				case 1:
					fragment = new OpenCompletedFragment(false);
					break;
			}
			return fragment;
		}
	}
}
