/*
 * Shows one dashboard period as a two-column grid of count tiles read from the locally cached
 * UserDashboard rows. When the view is created, cached data is bound at once if there is any, and
 * a network refresh is started, with a loader only when the cache is empty. LoadAPI awaits
 * Utility.GetDashboard and then always rebinds from the cache, and offline it rebinds without a
 * request. BindData rebuilds a fresh WeeklyAdapter each time. The nested gridSpan reads that
 * adapter's view types to decide how many columns each tile takes.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleZo.Droid
{
    public class WeeklyFragment : BaseFragment
    {
        LinearLayout lnrEmptyView, lnrLoader, lnrListView;
        RecyclerView recyclerViewWeekly;
        /// <summary>
        /// Selects which cached UserDashboard row is shown, matched against its TimePeriod.
        /// </summary>
        DashboardType dasboardType;
        TextView txtEmptyView;
        SwipeRefreshLayout swipeRefreshLayout;
        bool refreshInProgress = false;
        WeeklyAdapter adapter;
        /// <summary>
        /// Kept in a field because BindData replaces its span lookup each time a new adapter is
        /// built.
        /// </summary>
        GridLayoutManager gridLayoutManager;
        public WeeklyFragment(DashboardType dasboardType)
        {
            this.dasboardType = dasboardType;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.WeeklyFragmentMain, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                #region Initialisation
                recyclerViewWeekly = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewWeekly);

                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

                // Two columns, laid out vertically. The span lookup set in BindData decides
                // whether a tile takes one column or the full row.
                gridLayoutManager = new GridLayoutManager(Activity.ApplicationContext, 2);
                gridLayoutManager.Orientation = LinearLayoutManager.Vertical;
                recyclerViewWeekly.SetLayoutManager(gridLayoutManager);
                recyclerViewWeekly.SetItemAnimator(new DefaultItemAnimator());
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                txtEmptyView = view.FindViewById<TextView>(Resource.Id.txtEmptyMessage);

                txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmptyView.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);

                bool isLoader = false;
                // An empty cache means there is nothing to show yet, so the loader is shown during
                // the first fetch. Otherwise cached tiles are shown first and updated when the
                // fetch finishes.
                if (SQLClient<UserDashboard>.Instance.GetAll().Count == 0)
                    isLoader = true;

               

                if (!isLoader)
                    BindData();

                // Started without being awaited, so OnViewCreated returns while the request runs.
                LoadAPI(isLoader);

                #endregion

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

                #region Events
                // The refresh handler is attached here and removed in OnPause, keeping a single
                // registration per resume.
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
                if (Utils.IsNetworkAvailable)
                {
                    Utility.GetProfileAPI();
                }
                // Every resume triggers a silent reload. On first display this runs after
                // OnViewCreated, so both methods request the dashboard.
                LoadAPI(false);
                #endregion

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

                #region Events
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
                #endregion

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The flag ignores pulls while one is in progress. Online, it awaits a reload with no
        /// loader. Offline, it shows a message and rebinds the cached data. Then it clears the flag
        /// and the spinner.
        /// </summary>
        async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;

                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                            await LoadAPI(false);
                        else
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.internetconnection_error));
                            BindData();
                        }

                        refreshInProgress = false;

                        if (swipeRefreshLayout != null)
                            swipeRefreshLayout.Refreshing = false;
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        private void BindData()
        {
            try
            {
                // Takes the first cached row for this fragment's period. If no row matches, the
                // empty message is shown instead of tiles.
                var data = SQLClient<UserDashboard>.Instance.GetAll().FirstOrDefault(x => x.TimePeriod == dasboardType);
                if (data != null)
                {
                    // The tiles are built in a fixed order, each with a title, a count converted
                    // to string, an icon and a type the adapter and span lookup read. The list
                    // ends with a footer item that has no title or count.
                    var dashboardlist = new List<MyDashboard>();
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.H2H), Count = data.H2H.ToString(), ImageDrawable = Resource.Drawable.color_icons8_apple_96, myDashboardType = MyDashboardType.H2h });
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.Welcome), Count = data.Visitor.ToString(), ImageDrawable = Resource.Drawable.color_users, myDashboardType = MyDashboardType.TotalVisitors });
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.ReferralReceived), Count = data.ReferralsReceived.ToString(), ImageDrawable = Resource.Drawable.color_inbox_resized, myDashboardType = MyDashboardType.RefferalsRecived });
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.ReferralGiven), Count = data.ReferralsGiven.ToString(), ImageDrawable = Resource.Drawable.color_outbox, myDashboardType = MyDashboardType.RefferalsGiven });
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.BusinessReceived), Count = data.BusinessReceived.ToString(), ImageDrawable = Resource.Drawable.color_nutalliance, myDashboardType = MyDashboardType.BusinessRecived });
                    dashboardlist.Add(new MyDashboard() { Title = Resources.GetString(Resource.String.BusinessGiven), Count = data.BusinessGiven.ToString(), ImageDrawable = Resource.Drawable.color_Inverted_Image, myDashboardType = MyDashboardType.BusinessGiven });
                    dashboardlist.Add(new MyDashboard() { myDashboardType = MyDashboardType.Footer });

                    if (dashboardlist.Count > 0)
                    {
                        // A new adapter is built on every bind, so the span lookup is replaced
                        // too, so that it reads view types from the adapter now attached.
                        adapter = new WeeklyAdapter(Activity, dashboardlist, dasboardType);
                        gridLayoutManager.SetSpanSizeLookup(new gridSpan(adapter));
                        recyclerViewWeekly.SetAdapter(adapter);

                        recyclerViewWeekly.Visibility = ViewStates.Visible;
                        lnrListView.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        recyclerViewWeekly.Visibility = ViewStates.Gone;
                        lnrListView.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        txtEmptyView.Text = Resources.GetString(Resource.String.EmptyDashboardMessage);
                    }
                }
                else
                {
                    recyclerViewWeekly.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    txtEmptyView.Text = Resources.GetString(Resource.String.EmptyDashboardMessage);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Offline, it hides the loader and shows whatever the cache holds. Online, it shows the
        /// loader only when asked, awaits Utility.GetDashboard, then hides the loader and rebinds
        /// from the cache.
        /// </summary>
        public async Task LoadAPI(bool isLoader = true)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }

                if (isLoader)
                    lnrLoader.Visibility = ViewStates.Visible;

                await Utility.GetDashboard();
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Maps each item's view type to a column span in the two-column grid.
        /// </summary>
        public class gridSpan : GridLayoutManager.SpanSizeLookup
        {
            WeeklyAdapter adapter;
            public gridSpan(WeeklyAdapter adapter)
            {
                this.adapter = adapter;
            }
            /// <summary>
            /// The cases compare the adapter's view type with MyDashboardType values cast to int.
            /// An H2h item gets 2 and fills the row, a TotalVisitors item gets 1 and takes half,
            /// and any other type gets -1.
            /// </summary>
            public override int GetSpanSize(int position)
            {
                var type = adapter.GetItemViewType(position);
                switch (type)
                {
                    case (int)MyDashboardType.H2h:
                        return 2;
                    case (int)MyDashboardType.TotalVisitors:
                        return 1;
                    default:
                        {
                            return -1;
                        }
                }
            }
        }
    }
}
