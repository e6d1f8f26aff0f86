/*
 * Shows a vertical list of HistoricalLTData entries, with an empty-state view and pull-to-refresh.
 * OnCreate styles the toolbar and views, then calls BindData. BindData builds the entries in
 * memory and hands them to HistoricalLTDataAdapter; no service is called. OnResume attaches the
 * refresh handler and OnPause detaches it, so each visible period has exactly one subscription.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HistoricalLTDataActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// BindData switches between lnrListView and lnrEmptyView depending on whether the list has
        /// items.
        /// </summary>
        private LinearLayout lnrEmptyView, lnrListView, lnrLoader;

        private RecyclerView recyclerViewHistorical;
        private SwipeRefreshLayout swipeRefreshLayout;

        /// <summary>
        /// Makes SwipeRefreshLayout_Refresh ignore a pull that arrives before the previous one has
        /// reset it.
        /// </summary>
        private bool refreshInProgress = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // Create your application here
                SetContentView(Resource.Layout.activity_historical_lt_data);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);

                // SetUpActionBar installs the toolbar as the support action bar, so it has to run
                // before SupportActionBar is used on the next line.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtToolbarTitle.Text = this.Resources.GetString(Resource.String.str_previous_LT);
                txtToolbarTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);



                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                var txtViewEmptyView = FindViewById<TextView>(Resource.Id.txtViewEmptyView);
                var txtEmptyView = FindViewById<TextView>(Resource.Id.txtEmptyView);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                // The empty view is styled here, once, and BindData only shows or hides it.
                txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmptyView.Text = this.Resources.GetString(Resource.String.message_no_data);
                txtEmptyView.SetTextColor(Utils.TopNavBackgroundColor);

                // The label uses the FontAwesome typeface, so the text from
                // Strings.GetString("Comments") is drawn with that font's glyphs, in the toolbar
                // background color.
                txtViewEmptyView.Text = Strings.GetString("Comments");
                txtViewEmptyView.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewEmptyView.SetTextColor(Utils.TopNavBackgroundColor);

                recyclerViewHistorical = FindViewById<RecyclerView>(Resource.Id.recyclerViewHistorical);
                // A LinearLayoutManager with default settings gives a single vertical column.
                recyclerViewHistorical.SetLayoutManager(new LinearLayoutManager(this));
                txtToolbarTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // Data is bound as soon as the screen is created, with no user action needed.
                BindData();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Attached on resume and removed in OnPause, so repeated resumes never stack up
                // handlers.
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Finish is called explicitly after the base back handling, and Utils.ExitAnim then runs
        /// with this activity.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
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
                //Check the Back Press Button
                int id = item.ItemId;
                // The up arrow enabled in SetUpActionBar arrives as Android.Resource.Id.Home and
                // is routed to OnBackPressed.
                if (id == Android.Resource.Id.Home)
                {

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

        /// <summary>
        /// Runs synchronously, so the spinner is turned on and back off within the same call.
        /// BindData only runs when Utils.IsNetworkAvailable reports no network.
        /// </summary>
        private void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        if (!Utils.IsNetworkAvailable)
                        {
                            BindData();
                        }
                        // The guard and spinner are reset whether or not BindData ran. If
                        // something above throws, the inner catch only logs it.
                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                        {
                            swipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex)
                    {

                        Utility.LogException(ex);
                    }
                }

            }
            catch (Exception ex)
            {

                Utility.LogException(ex);

            }
        }

        /// <summary>
        /// Builds three identical entries, each stamped with the current time and naming three
        /// roles with one image address per role. A non-empty list gets a new adapter and shows the
        /// list views; an empty list hides the RecyclerView and shows the empty view. Each call
        /// replaces the adapter.
        /// </summary>
        private void BindData()
        {
            try
            {
                var lstHistoricalData = new List<HistoricalLTData>();

                lstHistoricalData.Add(new HistoricalLTData() { Date = DateTime.Now, Title = "Current LT Tenure", UserImage1 = "https://picsum.photos/300/300?image=1", UserImage2 = "https://picsum.photos/300/300?image=2", UserImage3 = "https://picsum.photos/300/300?image=3", UserName1 = "President", UserName2 = "Vice President", UserName3 = "Secretary" });
                lstHistoricalData.Add(new HistoricalLTData() { Date = DateTime.Now, Title = "Current LT Tenure", UserImage1 = "https://picsum.photos/300/300?image=1", UserImage2 = "https://picsum.photos/300/300?image=2", UserImage3 = "https://picsum.photos/300/300?image=3", UserName1 = "President", UserName2 = "Vice President", UserName3 = "Secretary" });
                lstHistoricalData.Add(new HistoricalLTData() { Date = DateTime.Now, Title = "Current LT Tenure", UserImage1 = "https://picsum.photos/300/300?image=1", UserImage2 = "https://picsum.photos/300/300?image=2", UserImage3 = "https://picsum.photos/300/300?image=3", UserName1 = "President", UserName2 = "Vice President", UserName3 = "Secretary" });


                if (lstHistoricalData.Count > 0)
                {
                    var adapter = new HistoricalLTDataAdapter(this, lstHistoricalData);
                    recyclerViewHistorical.SetAdapter(adapter);

                    lnrListView.Visibility = ViewStates.Visible;
                    recyclerViewHistorical.Visibility = ViewStates.Visible;
                    lnrEmptyView.Visibility = ViewStates.Gone;
                }
                else
                {
                    recyclerViewHistorical.Visibility = ViewStates.Gone;
                    recyclerViewHistorical.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Paints the toolbar in the top-nav colors, installs it as the support action bar and
        /// enables the up arrow. It then passes the toolbar and activity to Utils.EditToolbar.
        /// Failures are only logged.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ico_back);
                Utils.EditToolbar(this.toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
