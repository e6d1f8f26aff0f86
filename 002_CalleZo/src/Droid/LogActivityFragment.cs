/*
 * Hosts a two-tab ViewPager for this week's and last week's entries, plus a floating action menu
 * whose five buttons each open a form activity. The menu button is hidden when the view is built
 * and shown with animation 400 ms after OnActivityCreated. Button click handlers are attached in
 * OnResume and removed in OnPause, so the button fields set in OnViewCreated must exist before the
 * fragment resumes. Each handler starts its activity, plays the enter animation and closes the
 * menu.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Clans.Fab;
using CalleZo.Droid;
using Android.Content;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using FloatingActionButton = Clans.Fab.FloatingActionButton;

namespace CalleZo.Droid
{
    /// <summary>
    /// The fragment listens for clicks on the menu's main button through OnClick.
    /// </summary>
    public class LogActivityFragment : BaseFragment, View.IOnClickListener
    {
        FloatingActionMenu FabAdd; FloatingActionButton fabInvitingVisitor, fabTestimonials, fabRefferalSlip, fabThankYou, fabH2h;
        /// <summary>
        /// Runs the delayed show of the menu button on the looper of the thread that creates the
        /// fragment.
        /// </summary>
        Android.OS.Handler mUiHandler = new Android.OS.Handler();
        public LogActivityFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated through the activity's inflater with no parent; the inflater argument is
            // not used.
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.LogActivityFragmentLayout, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
                ViewPager viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

                FabAdd = view.FindViewById<FloatingActionMenu>(Resource.Id.fab);

                fabInvitingVisitor = view.FindViewById<FloatingActionButton>(Resource.Id.fabInvitingVisitor);
                fabTestimonials = view.FindViewById<FloatingActionButton>(Resource.Id.fabTestimonials);
                fabRefferalSlip = view.FindViewById<FloatingActionButton>(Resource.Id.fabRefferalSlip);
                fabThankYou = view.FindViewById<FloatingActionButton>(Resource.Id.fabThankYou);
                fabH2h = view.FindViewById<FloatingActionButton>(Resource.Id.fabH2h);

                // Pages come from the host activity's support fragment manager.
                LogActivityTabAdapter tabAdapter = new LogActivityTabAdapter(Activity.SupportFragmentManager);

                viewPager.Adapter = tabAdapter;

                // SetupWithViewPager creates the tabs from the adapter. The titles set below
                // overwrite them and need at least two pages.
                tabLayout.SetupWithViewPager(viewPager);

                tabLayout.SetBackgroundColor(Utils.TopNavBackgroundColor);
                //Initialise tab text
                tabLayout.GetTabAt(0).SetText(Resources.GetString(Resource.String.addThisWeek).ToUpper());
                tabLayout.GetTabAt(1).SetText(Resources.GetString(Resource.String.lastWeek).ToUpper());

                viewPager.CurrentItem = 0;

                // Unselected tabs use tab_text_color; the selected tab is white.
                tabLayout.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.tab_text_color), ContextCompat.GetColor(Activity, Android.Resource.Color.White));
                FabAdd.SetOnMenuButtonClickListener(this);
                // Tapping outside an open menu closes it.
                FabAdd.SetClosedOnTouchOutside(true);

                // Hidden without animation so the delayed ShowMenuButton in OnActivityCreated can
                // animate it in.
                FabAdd.HideMenuButton(false);

            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            try
            {
                base.OnActivityCreated(savedInstanceState);
                int delay = 400;

                // After 400 ms the menu button appears with animation.
                mUiHandler.PostDelayed(() => {
                    FabAdd.ShowMenuButton(true);
                }, delay);
                delay += 150;
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribed on each resume and removed in OnPause, keeping one subscription per
                // button while visible.
                fabH2h.Click += FabH2h_Click;
                fabThankYou.Click += FabThankYou_Click;
                fabRefferalSlip.Click += FabRefferalSlip_Click;
                fabTestimonials.Click += FabTestimonials_Click;
                fabInvitingVisitor.Click += FabInvitingVisitor_Click;
            }
            catch (Exception ex) { Utility.LogException(ex); }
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
            catch (Exception ex) { Utility.LogException(ex); }
        }

        /// <summary>
        /// Opens HeartTwoHeartActivity and collapses the menu so it is closed when the user comes
        /// back. The other four handlers follow the same pattern with their own activities.
        /// </summary>
        private void FabH2h_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(HeartTwoHeartActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        private void FabThankYou_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(ThankYouSlipActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }

        private void FabRefferalSlip_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(ReferralSlipActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        private void FabTestimonials_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(TestimonialsActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        private void FabInvitingVisitor_Click(object sender, EventArgs e)
        {
            try
            {
                Activity.StartActivity(typeof(InvitingVisitorActivity));
                Utils.EnterAnim(Activity);
                FabAdd.Close(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }

        }
        /// <summary>
        /// Handles the menu's main button: its parent is cast to FloatingActionMenu and toggled
        /// open or closed with animation. The cast requires the clicked view to sit directly inside
        /// a FloatingActionMenu.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                var menu = (FloatingActionMenu)v.Parent;
                if (menu.Id == Resource.Id.fab)
                {
                    bool opened = menu.IsOpened;
                }

                menu.Toggle(true);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
    }
}
