/*
 * Help desk screen with two tabs supplied by HelpDeskPagerAdapter, plus a floating action menu
 * that opens CreateSupportRequestActivity. OnCreate sets up the toolbar, attaches the adapter to
 * the ViewPager, links the TabLayout to it and then relabels the first two tabs from string
 * resources. The activity registers itself as the menu button's click listener, so OnClick is its
 * route to a new support request. Back and the toolbar's Home item both finish the activity with
 * the exit animation.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Clans.Fab;
using System;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HelpDeskActivity : BaseActivity,View.IOnClickListener
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        FloatingActionMenu fabAddnew;
        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.HelpDesk);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);

                // Must follow the toolbar lookup and come before SupportActionBar is used on the
                // next line.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.title_help_desk);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                TabLayout tab = FindViewById<TabLayout>(Resource.Id.tab);
                ViewPager pager = FindViewById<ViewPager>(Resource.Id.pager);
                fabAddnew = FindViewById<FloatingActionMenu>(Resource.Id.floatingactionbutton);

                // The adapter builds its pages through the support fragment manager.
                HelpDeskPagerAdapter adapter = new HelpDeskPagerAdapter(SupportFragmentManager);
                pager.Adapter = adapter;
                // SetupWithViewPager creates the tabs from the adapter, so the relabeling below
                // has to come after it. GetTabAt(1) requires the adapter to supply at least two
                // pages.
                tab.SetupWithViewPager(pager);

                tab.SetBackgroundColor(Utils.TopNavBackgroundColor);
                // Tab captions are the resource strings converted to upper case.
                tab.GetTabAt(0).SetText(Resources.GetString(Resource.String.title_help_desk).ToUpper());
                tab.GetTabAt(1).SetText(Resources.GetString(Resource.String.title_notification).ToUpper());
                pager.CurrentItem = 0;

                // Sends taps on the menu's main button to OnClick below.
                fabAddnew.SetOnMenuButtonClickListener(this);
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
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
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

        #endregion

        #region Function

        /// <summary>
        /// Colors the toolbar from Utils, installs it as the support action bar and enables the up
        /// arrow with the back drawable.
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
        #endregion

        /// <summary>
        /// The clicked view is not checked; the menu button is the only view registered with this
        /// listener, and it opens the support request form.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                this.StartActivity(new Intent(this, typeof(CreateSupportRequestActivity)));
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
