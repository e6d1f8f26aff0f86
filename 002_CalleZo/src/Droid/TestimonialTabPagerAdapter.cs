/*
 * Supplies the testimonial tab pages: positions 0, 1 and 2 each get a new TestimonialListFragment
 * for given, received and chapter testimonials. The page count comes from the constructor rather
 * than from the cases.
 */
using Android.Support.V4.App;
namespace CalleZo.Droid
{
    using Android.OS;

    public class TestimonialTabPagerAdapter : FragmentStatePagerAdapter
    {
		int count;
		public TestimonialTabPagerAdapter(FragmentManager fm, int count) : base(fm)
        {
			this.count = count;
        }

        public override int Count
        {
            get
            {
				return count;
            }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
			// Any position above 2 gets this plain Fragment, so a count of 4 makes page 3 blank.
			Android.Support.V4.App.Fragment fragment = new Android.Support.V4.App.Fragment();

            switch (position)
            {
				case 0:
                    fragment = new TestimonialListFragment(TestimonialType.MyGiven);
				break;
				case 1:
                    fragment = new TestimonialListFragment(TestimonialType.MyReceive);
				break;
                case 2 :
                    fragment = new TestimonialListFragment(TestimonialType.Chapter);
                break;
            }

			return fragment;
        }
    }
}
