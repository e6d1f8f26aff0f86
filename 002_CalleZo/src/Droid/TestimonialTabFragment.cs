/*
 * Shows the testimonial area as a tab strip above a swipeable pager, with the tab set chosen by
 * the signed-in user's role. Users whose role is President get three tabs from
 * TestimonialTabPagerAdapter, and all other users get two tabs from
 * TestimonialNormalTabPagerAdapter. Both branches make the pager and tabs visible, hide the frame
 * layout, open on the first page and log any setup exception instead of rethrowing it.
 */
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class TestimonialTabFragment : BaseFragment
    {
        /// <summary>
        /// Set from the constructor argument; nothing in this class reads it.
        /// </summary>
        public LeftMenu eventFeature;
        private TestimonialTabPagerAdapter _adapter;
        public TestimonialTabFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Inflates through the activity's inflater with no parent, so the container passed in
            // is not used.
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.TabLayoutofTestimonial, null);
            return view;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
                ViewPager viewPager = view.FindViewById<ViewPager>(Resource.Id.contentPager);
                FrameLayout frame = view.FindViewById<FrameLayout>(Resource.Id.frame_layout);

                // The page count given to each adapter must match the number of GetTabAt calls in
                // its branch: three for President, two otherwise.
                if (Settings.User.UserRole == UserRole.President)
                {
                    viewPager.Visibility = ViewStates.Visible;
                    tabLayout.Visibility = ViewStates.Visible;
                    frame.Visibility = ViewStates.Gone;

                    // Kept in a field, unlike the local adapter in the other branch.
                    _adapter = new TestimonialTabPagerAdapter(Activity.SupportFragmentManager, 3);
                    viewPager.Adapter = _adapter;
                    // SetupWithViewPager builds the tabs from the adapter's pages, so it must run
                    // before GetTabAt. Otherwise GetTabAt would have no tab to label.
                    tabLayout.SetupWithViewPager(viewPager);
                    tabLayout.SetBackgroundColor(Utils.TopNavBackgroundColor);
                    tabLayout.GetTabAt(0).SetText(Resources.GetString(Resource.String.TestimonialGiven).ToUpper());
                    tabLayout.GetTabAt(1).SetText(Resources.GetString(Resource.String.TestimonialReceived).ToUpper());
                    tabLayout.GetTabAt(2).SetText(Resources.GetString(Resource.String.TestimonialReported).ToUpper());
                    viewPager.CurrentItem = 0;
                    // Both the normal and the selected text colour are white, so the selected tab
                    // looks the same as the others in text colour.
                    tabLayout.SetTabTextColors(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.White), Android.Support.V4.Content.ContextCompat.GetColor(Activity, Android.Resource.Color.White));
                }
                else
                {
                    viewPager.Visibility = ViewStates.Visible;
                    tabLayout.Visibility = ViewStates.Visible;
                    frame.Visibility = ViewStates.Gone;

                    var adapter = new Adapter.Testimonial.TestimonialNormalTabPagerAdapter(Activity.SupportFragmentManager, 2);
                    viewPager.Adapter = adapter;
                    tabLayout.SetupWithViewPager(viewPager);
                    tabLayout.SetBackgroundColor(Utils.TopNavBackgroundColor);
                    tabLayout.GetTabAt(0).SetText(Resources.GetString(Resource.String.Given).ToUpper());
                    tabLayout.GetTabAt(1).SetText(Resources.GetString(Resource.String.Received).ToUpper());
                    viewPager.CurrentItem = 0;
                    tabLayout.SetTabTextColors(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.White), Android.Support.V4.Content.ContextCompat.GetColor(Activity, Android.Resource.Color.White));

                }


            }
            catch (System.Exception ex)
            {
                // A failure part-way leaves the views in whatever state they had reached when the
                // exception was thrown.
                Utility.LogException(ex);
            }
        }
    }
}
