
/*
 * Supplies the pages of a testimonial tab pager. The pager asks Count for the page total and calls
 * GetItem for each position. GetItem builds a TestimonialListFragment for that tab on demand.
 */
namespace CalleZo.Droid.Adapter.Testimonial
{
    public class TestimonialNormalTabPagerAdapter : Android.Support.V4.App.FragmentStatePagerAdapter
    {
        /// <summary>
        /// Page total is fixed at construction; GetItem builds list fragments only for positions 0
        /// and 1.
        /// </summary>
        int count;
        public TestimonialNormalTabPagerAdapter(Android.Support.V4.App.FragmentManager fm, int count) : base(fm)
        {
            this.count = count;
        }

        public override int Count => count;

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Any position other than 0 or 1 gets this empty Fragment.
            Android.Support.V4.App.Fragment fregment = new Android.Support.V4.App.Fragment();
            switch (position)
            {
                case 0:
                    fregment = new TestimonialListFragment(TestimonialType.Given);
                    break;
                case 1:
                    fregment = new TestimonialListFragment(TestimonialType.Receive);
                    break;
            }
            return fregment;
        }
    }
}
