/*
 * Hosts LogActivityFragment in frame_container beneath a toolbar that has a back arrow and a
 * custom title. OnCreate sets up the toolbar, then creates a new fragment and swaps it into the
 * container. Back and the toolbar's Home item both finish the activity with the exit animation.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;

namespace CalleZo.Droid
{
    /// <summary>
    /// Applies the AppTheme style and locks the screen to portrait.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LogActivityActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Holds the fragment created in OnCreate.
        /// </summary>
        Android.Support.V4.App.Fragment f;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.LogActivity);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                txtTitle.Text = Resources.GetString(Resource.String.title_log_activity);
                // Makes the toolbar the support action bar, so SupportActionBar is available on
                // the next line; its own title is blanked because txtTitle shows the heading.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                f = new LogActivityFragment();
                // Replace removes any fragment already in the container before adding this one.
                // Commit schedules the transaction instead of running it immediately.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, f).Commit();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
           
        }
        public override void OnBackPressed()
        {
            try
            {
                // Base handling runs first; Finish and the exit animation follow.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The toolbar's up arrow is handled like the back key.
                    case Android.Resource.Id.Home:
                        {
                            OnBackPressed();
                            return true;
                        }
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
            
        }
        /// <summary>
        /// Colors the toolbar from Utils, installs it as the support action bar and enables the up
        /// arrow with the back drawable. Must run after the toolbar lookup.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
