/*
 * Lets the user pick a custom date range and shows six dashboard totals for it in a two-column
 * grid. OnCreate binds the views and sets the range to the year ending at
 * Settings.LastWeekClosedate. OnResume attaches the click and pull-to-refresh handlers and OnPause
 * detaches them. The two range rows open a date picker whose callbacks keep dtFrom no later than
 * dtTo. No data is requested until the user taps the check icon or pulls to refresh; either path
 * calls LoadApi, which asks UserService for the totals between dtFrom and dtTo and builds a
 * WeeklyAdapter from them.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalleZo.Droid
{
    /// <summary>
    /// Locked to portrait, so rotation does not recreate the activity and reset dtFrom and dtTo to
    /// the defaults set in OnCreate; they are not saved to the bundle.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class FilterMyDashboardActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        private LinearLayout lnrFrom, lnrTo,
                                lnrListView, lnrEmptyView;

        private TextView txtFromDate, txtFromYear, txtToDate, txtToYear,
                            txtEmptyView;
        private ImageView imgCheck;

        private RecyclerView recyclerViewWeekly;
        private SwipeRefreshLayout swipeRefreshLayout;

        /// <summary>
        /// Makes SwipeRefreshLayout_Refresh ignore a second pull while a load is still awaited; it
        /// is set back to false only after LoadApi has returned.
        /// </summary>
        private bool refreshInProgress = false;

        /// <summary>
        /// Bounds of the selected range. The picker callbacks refuse any choice that would put
        /// dtFrom after dtTo, and LoadApi sends both to the service and passes them on to the
        /// adapter.
        /// </summary>
        private DateTime dtFrom, dtTo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // Create your application here
                SetContentView(Resource.Layout.activity_filter_my_dashboard);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);

                txtFromDate = FindViewById<TextView>(Resource.Id.txtFromDate);
                txtFromYear = FindViewById<TextView>(Resource.Id.txtFromYear);

                txtToDate = FindViewById<TextView>(Resource.Id.txtToDate);
                txtToYear = FindViewById<TextView>(Resource.Id.txtToYear);

                lnrFrom = FindViewById<LinearLayout>(Resource.Id.lnrFrom);
                lnrTo = FindViewById<LinearLayout>(Resource.Id.lnrTo);

                imgCheck = FindViewById<ImageView>(Resource.Id.imgCheck);

                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                var txtViewEmptyView = FindViewById<TextView>(Resource.Id.txtViewEmptyView);
                txtEmptyView = FindViewById<TextView>(Resource.Id.txtEmptyView);

                recyclerViewWeekly = FindViewById<RecyclerView>(Resource.Id.recyclerViewWeekly);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

                // Two columns, so the six cards built in LoadApi show as three rows.
                var layoutManager = new GridLayoutManager(this.ApplicationContext, 2)
                {
                    Orientation = GridLayoutManager.Vertical
                };

                recyclerViewWeekly.SetLayoutManager(layoutManager);
                recyclerViewWeekly.SetItemAnimator(new DefaultItemAnimator());
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                imgCheck = FindViewById<ImageView>(Resource.Id.imgCheck);
                // Tints the check icon white over the colors of its drawable.
                imgCheck.SetColorFilter(Color.White);

                // SetUpActionBar installs the toolbar as the support action bar, so it must run
                // before SupportActionBar is used on the next line. The built-in title is then
                // cleared so that only txtToolbarTitle shows text.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtToolbarTitle.Text = this.Resources.GetString(Resource.String.str_custom);
                txtToolbarTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtFromDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtFromYear.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToYear.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                // The default range is the year ending at the last closed week. AddYears(-1) keeps
                // the day and month, except that 29 February becomes 28 February. If parsing
                // throws, the catch below logs it and the date labels stay unset.
                dtTo = Convert.ToDateTime(Settings.LastWeekClosedate);
                dtFrom = dtTo.AddYears(-1);

                // The day and abbreviated month go in one label and the year in another, for
                // example "05 Jan" plus the four-digit year. Month names follow the current
                // culture.
                txtFromDate.Text = dtFrom.ToString("dd MMM");
                txtFromYear.Text = dtFrom.ToString("yyyy");
                txtToDate.Text = dtTo.ToString("dd MMM");
                txtToYear.Text = dtTo.ToString("yyyy");

            }
            catch (Exception ex)
            {
                // A failure anywhere in setup is only logged, and the activity stays open with
                // whatever views were bound before the throw.
                Utility.LogException(ex);
            }

        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Handlers are attached here and removed in OnPause. Without the removal, each
                // resume would add another subscription and one tap would run the handler several
                // times.
                lnrFrom.Click += LnrFrom_Click;
                lnrTo.Click += LnrTo_Click;
                imgCheck.Click += ImgCheck_Click;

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

                lnrFrom.Click -= LnrFrom_Click;
                lnrTo.Click -= LnrTo_Click;
                imgCheck.Click -= ImgCheck_Click;

                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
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
                // The toolbar's up arrow, enabled in SetUpActionBar, arrives with
                // Android.Resource.Id.Home and is treated like the back key.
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

        public override void OnBackPressed()
        {
            try
            {
                // Finish is called explicitly after the base back handling, and Utils.ExitAnim
                // runs last with this activity.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// This is an event handler, so it is async void, and both levels catch and log because
        /// nothing can observe its exceptions. It reloads with LoadApi(false), which skips the
        /// loading dialog because the swipe spinner already shows progress. Without a network it
        /// only shows a toast, and the current grid stays as it is.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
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
                        {
                            await LoadApi(false);
                        }
                        else
                        {
                            Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_network_error));
                        }
                        // LoadApi catches its own exceptions, so this reset of the guard and
                        // spinner is also reached when the service call fails.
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
        /// Opens a date picker preset to dtFrom. The callback refuses a date later than dtTo with a
        /// toast and leaves dtFrom unchanged; otherwise it stores the date and updates both From
        /// labels. Picking the same day as dtTo is allowed.
        /// </summary>
        private void LnrFrom_Click(object sender, EventArgs e)
        {
            try
            {
                DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time > dtTo)
                    {
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_lessthan_date));
                        return;
                    }
                    dtFrom = time;
                    txtFromDate.Text = dtFrom.ToString("dd MMM");
                    txtFromYear.Text = dtFrom.ToString("yyyy"); ;
                }, true, dtFrom);
                frag.Show(this.FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens a date picker preset to dtTo. The callback refuses a date earlier than dtFrom with
        /// a toast and leaves dtTo unchanged; otherwise it stores the date and updates both To
        /// labels. Equal dates are accepted.
        /// </summary>
        private void LnrTo_Click(object sender, EventArgs e)
        {
            try
            {
                DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time < dtFrom)
                    {
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_greaterthan_date));
                        return;
                    }

                    dtTo = time;
                    txtToDate.Text = dtTo.ToString("dd MMM");
                    txtToYear.Text = dtTo.ToString("yyyy"); ;
                }, true, dtTo);
                frag.Show(this.FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The network is checked first, so a tap while offline shows a toast without looking at
        /// the range. A range whose start is after its end is refused with a toast, and equal start
        /// and end dates are sent.
        /// </summary>
        private async void ImgCheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_network_error));
                    return;
                }

                try
                {

                    if (dtTo < dtFrom)
                    {
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_greaterthan_date));
                        return;
                    }

                    if (dtFrom > dtTo)
                    {
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.message_lessthan_date));
                        return;
                    }

                    // Uses the default IsLoader of true, so a blocking loading indicator is shown,
                    // unlike the pull-to-refresh path.
                    await LoadApi();
                }
                catch (Exception ex)
                {

                    // Dismisses the indicator in case the failure happened after LoadApi had shown
                    // it.
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the totals for dtFrom to dtTo and rebuilds the grid. IsLoader only controls
        /// LoadingIndicator: it is shown before the request, dismissed as soon as the request
        /// returns (before parsing), and dismissed again in the catch. Every exception is caught
        /// and logged, so the callers' awaits complete normally.
        /// </summary>
        private async Task LoadApi(bool IsLoader = true)
        {
            try
            {
                // The using block disposes the service when it ends, including when an exception
                // leaves it.
                using (var objUserService = new UserService())
                {
                    if (IsLoader)
                    {
                        LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.message_loading));
                    }


                    var response = await objUserService.GetUserDashboardByDate(dtFrom, dtTo);

                    if (IsLoader)
                    {
                        LoadingIndicator.Instance.Dismiss();
                    }
                    // A result is used only when the response is non-null, reports Success and
                    // carries a Result. Otherwise the response's ErrorMessage is shown as a toast
                    // and the grid keeps its previous content.
                    if (response != null && response.Status == StatusType.Success && response.Result != null)
                    {
                        // Result is turned back into text and parsed as a list of UserDashboard,
                        // and only its first element is used. An empty list makes the indexer
                        // throw; the outer catch then logs it without changing the views.
                        var model = Extensions.Deserialize<List<UserDashboard>>(response.Result.ToString())[0];

                        if (model != null)
                        {
                            // Six cards in a fixed order. Each pairs a localized title, a count
                            // from the model as text, an icon and a MyDashboardType tag.
                            var lstDashboard = new List<MyDashboard>();

                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_h2hs),
                                Count = model.H2H.ToString(),
                                ImageDrawable = Resource.Drawable.ico_h2h_1,
                                myDashboardType = MyDashboardType.H2h
                            });
                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_total_visitors),
                                Count = model.Visitor.ToString(),
                                ImageDrawable = Resource.Drawable.ico_visitor,
                                myDashboardType = MyDashboardType.TotalVisitors
                            });
                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_referrals_received),
                                Count = model.ReferralsReceived.ToString(),
                                ImageDrawable = Resource.Drawable.ico_referal_rec,
                                myDashboardType = MyDashboardType.RefferalsRecived
                            });
                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_referrals_given),
                                Count = model.ReferralsGiven.ToString(),
                                ImageDrawable = Resource.Drawable.ico_referal_given,
                                myDashboardType = MyDashboardType.RefferalsGiven
                            });
                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_business_received),
                                Count = model.BusinessReceived.ToString(),
                                ImageDrawable = Resource.Drawable.ico_business_rec,
                                myDashboardType = MyDashboardType.BusinessRecived
                            });
                            lstDashboard.Add(new MyDashboard()
                            {
                                Title = this.Resources.GetString(Resource.String.str_business_given),
                                Count = model.BusinessGiven.ToString(),
                                ImageDrawable = Resource.Drawable.ico_business,
                                myDashboardType = MyDashboardType.BusinessGiven
                            });

                            if (lstDashboard.Count > 0)
                            {
                                // Besides the cards, the adapter also receives
                                // DashboardType.Custom and the current range bounds.
                                var adapter = new WeeklyAdapter(this, lstDashboard, DashboardType.Custom, dtFrom, dtTo);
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
                                txtEmptyView.Text = this.Resources.GetString(Resource.String.message_no_data);
                            }
                        }
                        else
                        {
                            // A null first element switches to the empty view with the no-data
                            // message.
                            recyclerViewWeekly.Visibility = ViewStates.Gone;
                            lnrListView.Visibility = ViewStates.Gone;
                            lnrEmptyView.Visibility = ViewStates.Visible;
                            txtEmptyView.Text = this.Resources.GetString(Resource.String.message_no_data);
                        }

                    }
                    else
                    {

                        // Reached when the response is missing, unsuccessful or has no Result; the
                        // toast text comes from the response itself.
                        Utils.CustomToast(this, response.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismisses only when this call showed the indicator, so a failed pull-to-refresh
                // leaves the indicator alone.
                if (IsLoader)
                {
                    LoadingIndicator.Instance.Dismiss();
                }
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Paints the toolbar in the top-nav colors and installs it as the support action bar. It
        /// enables the back-arrow up button that OnOptionsItemSelected handles, then passes the
        /// toolbar and activity to Utils.EditToolbar. A failure here is only logged.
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
