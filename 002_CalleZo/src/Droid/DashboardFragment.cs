/*
 * Builds the dashboard: a three-tab pager plus a floating action menu with five buttons that each
 * open a different activity. The menu is hidden without animation when the view is created and
 * shown with animation 400 ms after OnActivityCreated, through a Handler owned by the fragment.
 * Tapping the main menu button reaches OnClick through View.IOnClickListener and toggles the menu;
 * the five button handlers are attached in OnResume, removed in OnPause, and close the menu after
 * starting their activity.
 */
using System;

using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;

using Android.Widget;
using Android.Support.V4.Widget;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Clans.Fab;
using FloatingActionButton = Clans.Fab.FloatingActionButton;

namespace CalleZo.Droid
{
    /// <summary>
    /// Implements View.IOnClickListener so it can receive clicks on the floating menu's main
    /// button.
    /// </summary>
    public class DashboardFragment : Android.Support.V4.App.Fragment, View.IOnClickListener
    {
        public LeftMenu eventFeature;
        private FloatingActionMenu FabAdd;
        private FloatingActionButton fabInvitingVisitor, fabTestimonials, fabRefferalSlip, fabThankYou, fabH2h;
        /// <summary>
        /// Created when the fragment is constructed and used only to post the delayed showing of
        /// the menu button.
        /// </summary>
        readonly Handler mUiHandler = new Handler();
        public DashboardFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates through an inflater taken from the activity with no parent view, so the
            // passed inflater and container are not used here.
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.HomeViewPagerLayout, null);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
                ViewPager _pager = view.FindViewById<ViewPager>(Resource.Id.pager);

                FabAdd = view.FindViewById<FloatingActionMenu>(Resource.Id.FabAdd);
                fabInvitingVisitor = view.FindViewById<FloatingActionButton>(Resource.Id.fabInvitingVisitor);
                fabTestimonials = view.FindViewById<FloatingActionButton>(Resource.Id.fabTestimonials);
                fabRefferalSlip = view.FindViewById<FloatingActionButton>(Resource.Id.fabRefferalSlip);
                fabThankYou = view.FindViewById<FloatingActionButton>(Resource.Id.fabThankYou);
                fabH2h = view.FindViewById<FloatingActionButton>(Resource.Id.fabH2h);

                // The page fragments are managed by the activity's support fragment manager.
                DashboardTabAdapter adapter = new DashboardTabAdapter(Activity.SupportFragmentManager);
                _pager.Adapter = adapter;
                tabLayout.SetupWithViewPager(_pager);
                tabLayout.SetBackgroundColor(Utils.TopNavBackgroundColor);
                // These three labels assume the adapter reports at least three pages; tabs exist
                // only after SetupWithViewPager.
                tabLayout.GetTabAt(0).SetText(Resources.GetString(Resource.String.i_did_some_business_together).ToUpper());
                tabLayout.GetTabAt(1).SetText(Resources.GetString(Resource.String.they_gave_me_a_testimonial).ToUpper());
                tabLayout.GetTabAt(2).SetText(Resources.GetString(Resource.String.recent_visitors).ToUpper());
                _pager.CurrentItem = 0;
                // First colour is for unselected tabs, second (white) for the selected tab.
                tabLayout.SetTabTextColors(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.tabunselected), Android.Support.V4.Content.ContextCompat.GetColor(Activity, Android.Resource.Color.White));

                // Clicks on the main menu button go to OnClick below instead of the menu's default
                // handling.
                FabAdd.SetOnMenuButtonClickListener(this);
                // Touching outside the expanded menu closes it.
                FabAdd.SetClosedOnTouchOutside(true);
                // Hidden without animation here so it can be animated in after the delay in
                // OnActivityCreated.
                FabAdd.HideMenuButton(false);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            try
            {
                base.OnActivityCreated(savedInstanceState);
                // Delay in milliseconds before the menu button is shown; the show itself is
                // animated (true).
                int delay = 400;
                mUiHandler.PostDelayed(() =>
                {
                    FabAdd.ShowMenuButton(true);
                }, delay);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached here and removed in OnPause so each button has exactly one handler
                // while resumed.
                fabH2h.Click += FabH2h_Click;
                fabThankYou.Click += FabThankYou_Click;
                fabRefferalSlip.Click += FabRefferalSlip_Click;
                fabTestimonials.Click += FabTestimonials_Click;
                fabInvitingVisitor.Click += FabInvitingVisitor_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                fabH2h.Click -= FabH2h_Click;
                fabThankYou.Click -= FabThankYou_Click;
                fabRefferalSlip.Click -= FabRefferalSlip_Click;
                fabTestimonials.Click -= FabTestimonials_Click;
                fabInvitingVisitor.Click -= FabInvitingVisitor_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Each button handler follows the same order: start the target activity, apply the
        /// transition from Utils.EnterAnim, then close the menu with animation.
        /// </summary>
        private void FabH2h_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(HeartTwoHeartActivity));
                Utils.EnterAnim(Activity);
                // Closing the menu after launching means it is already collapsed when the user
                // returns.
                FabAdd.Close(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void FabThankYou_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(ThankYouSlipActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void FabRefferalSlip_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(ReferralSlipActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void FabTestimonials_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(TestimonialsActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void FabInvitingVisitor_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(InvitingVisitorActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// The clicked view is the menu's main button, so its parent is the FloatingActionMenu;
        /// Toggle(true) opens a closed menu or closes an open one with animation.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                // A view whose parent is not a FloatingActionMenu makes this cast throw, which the
                // catch only logs.
                var fab = (FloatingActionMenu)v.Parent;
                fab.Toggle(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
