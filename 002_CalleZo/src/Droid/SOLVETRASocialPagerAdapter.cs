/*
 * Supplies a two-page pager in which page 0 is a FeedFragment and page 1 an AsksFragment, created
 * by GetItem when the pager asks for them.
 */
using Android.Support.V4.App;
using FragmentStatePagerAdapter = Android.Support.V4.App.FragmentStatePagerAdapter;

namespace CalleZo.Droid
{
    /// <summary>
    /// Solvetra social pager adapter 
    /// </summary>
    public class SOLVETRASocialPagerAdapter : FragmentStatePagerAdapter
    {
        public SOLVETRASocialPagerAdapter(FragmentManager fm) : base(fm) { }

        public override int Count
        {
            get { return 2; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {

            // This plain fragment is returned only when position is neither 0 nor 1.
            Android.Support.V4.App.Fragment frgmt = new Android.Support.V4.App.Fragment();

            switch (position)
            {
                case 0:
                    frgmt = new FeedFragment();
                    break;

                case 1:
                    frgmt = new AsksFragment();
                    break;
            }
            return frgmt;
        }
    }
}
