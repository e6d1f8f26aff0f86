/*
 * Lists visitors for a date range that the user can change, with a pull-to-refresh and an
 * empty-state panel. When the view is created, the range defaults to the month before the stored
 * last-week close date, fetching the dashboard first if that date is missing, and a load follows
 * at once. The dtFrom and dtTo fields are shared by the two date pickers, the apply button and
 * LoadApi. LoadApi fetches from VisitorService and caches the result in _lstVisitorlist, and
 * BindData switches between the list and the empty view. Click and refresh handlers exist only
 * between OnResume and OnPause.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;


namespace CalleZo.Droid
{
    public class VisitorFragment : BaseFragment
    {
        public LeftMenu eventFeature;
        #region Global Variables
        LinearLayout lnrEmptyView, lnrListView, lnrFrom, lnrTo;
        ListView lstConfirmVisitor;
        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose;
        SwipeRefreshLayout swipeRefreshLayout;
        TextView txtFromDate, txtFromYear, txtToDate, txtToYear;
        /// <summary>
        /// Guards SwipeRefreshLayout_Refresh so that a second pull is ignored while the flag is
        /// set.
        /// </summary>
        bool refreshInProgress = false;
        ImageView imgCheck;
        /// <summary>
        /// The current query range. Each picker keeps dtFrom no later than dtTo, and LoadApi sends
        /// both to the service.
        /// </summary>
        DateTime dtFrom, dtTo;
        ConfirmVisitorAdapter adapter;
        /// <summary>
        /// The last successfully fetched list, rebound when a refresh happens while offline.
        /// </summary>
        List<Visitor> _lstVisitorlist;
        #endregion
        public VisitorFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.VisitorLayout, null);
            return view;
        }

        /// <summary>
        /// Declared async void so it can await the dashboard and the first load. The lifecycle call
        /// does not wait for these, and exceptions are logged here.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                #region Initialisation
                lstConfirmVisitor = view.FindViewById<ListView>(Resource.Id.lstConfirmVisitor);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmptyMessage = view.FindViewById<TextView>(Resource.Id.txtEmptyMessage);
                txtFromDate = view.FindViewById<TextView>(Resource.Id.txtFromDate);
                txtFromYear = view.FindViewById<TextView>(Resource.Id.txtFromYear);
                txtToDate = view.FindViewById<TextView>(Resource.Id.txtToDate);
                txtToYear = view.FindViewById<TextView>(Resource.Id.txtToYear);
                lnrFrom = view.FindViewById<LinearLayout>(Resource.Id.lnrFrom);
                lnrTo = view.FindViewById<LinearLayout>(Resource.Id.lnrTo);
                imgCheck = view.FindViewById<ImageView>(Resource.Id.imgCheck);
                imgCheck.SetColorFilter(Android.Graphics.Color.White);

                txtEmptyMessage.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyMessage.Text = Resources.GetString(Resource.String.no_record);
                txtEmptyMessage.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);

                txtFromDate.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtFromYear.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtToDate.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtToYear.SetTypeface(FontFactory.GetRobotoRegular(Activity), Android.Graphics.TypefaceStyle.Normal);

                // The close date comes from the dashboard call, so the dashboard is fetched only
                // when the date is still empty and a network is available.
                if (string.IsNullOrEmpty(Settings.LastWeekClosedate) && Utils.IsNetworkAvailable)
                    await Utility.GetDashboard();

                // If the date is still empty here, dtFrom and dtTo keep their default DateTime
                // value and the labels stay unset. LoadApi still runs with those values.
                if (!string.IsNullOrEmpty(Settings.LastWeekClosedate))
                {
                    dtTo = Convert.ToDateTime(Settings.LastWeekClosedate);
                    // AddMonths clamps to the end of the shorter month, so a close date on the
                    // 31st gives a from-date on the last day of a 30-day previous month.
                    dtFrom = dtTo.AddMonths(-1);

                    // Day with abbreviated month goes in one view and the year in another, and the
                    // same split is used in both picker callbacks.
                    txtFromDate.Text = dtFrom.ToString("dd MMM");
                    txtFromYear.Text = dtFrom.ToString("yyyy");

                    txtToDate.Text = dtTo.ToString("dd MMM");
                    txtToYear.Text = dtTo.ToString("yyyy");
                }
                #endregion

                // The first load shows the blocking loading indicator.
                await LoadApi(true);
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

                // Handlers are attached here and removed in OnPause, so each one is registered
                // once per resume. Attaching without the matching removal would make every click
                // fire more than once after the next resume.
                lnrFrom.Click += LnrFrom_Click;
                lnrTo.Click += LnrTo_Click;
                imgCheck.Click += ImgCheck_Click;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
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

                lnrFrom.Click -= LnrFrom_Click;
                lnrTo.Click -= LnrTo_Click;
                imgCheck.Click -= ImgCheck_Click;
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
                #endregion

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void LnrFrom_Click(object sender, EventArgs e)
        {
            try
            {
                // The callback rejects a from-date later than dtTo with a message and leaves
                // dtFrom and its labels unchanged. A date equal to dtTo is accepted.
                DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time > dtTo)
                    {
                        Utils.CustomToast(Activity, Resources.GetString(Resource.String.FromDateBefore));
                        return;
                    }

                    dtFrom = time;

                    txtFromDate.Text = dtFrom.ToString("dd MMM");
                    txtFromYear.Text = dtFrom.ToString("yyyy");
                }, true, dtFrom);

                // Shown on the framework FragmentManager, not the support one used elsewhere.
                frag.Show(Activity.FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void LnrTo_Click(object sender, EventArgs e)
        {
            try
            {
                // This mirrors the from-date picker: a to-date earlier than dtFrom is rejected
                // with a message and dtTo keeps its previous value.
                DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time < dtFrom)
                    {
                        Utils.CustomToast(Activity, Resources.GetString(Resource.String.ToDateAfter));
                        return;
                    }
                    dtTo = time;
                    txtToDate.Text = dtTo.ToString("dd MMM");
                    txtToYear.Text = dtTo.ToString("yyyy");
                }, true, dtTo);

                frag.Show(Activity.FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Applies the chosen range. Without a network it only shows a message. Otherwise an
        /// inverted range is rejected before any request, and a valid range reloads with the
        /// indicator.
        /// </summary>
        async void ImgCheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(Activity, Resources.GetString(Resource.String.internetconnection_error));
                    return;
                }
                else
                {
                    try
                    {
                        if (dtTo < dtFrom)
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.ToDateAfter));
                            return;
                        }
                        else if (dtFrom > dtTo)
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.FromDateBefore));
                            return;
                        }
                        await LoadApi(true);
                    }
                    catch (Exception ex)
                    {
                        // Dismisses the indicator so it does not stay on screen after a failure
                        // that escaped LoadApi.
                        LoadingIndicator.Instance.Dismiss();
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
        /// Pull-to-refresh. While online it reloads without the blocking indicator. While offline
        /// it shows a message and rebinds the cached list. It then clears the flag and the spinner.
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
                        {
                            LoadApi();
                        }
                        else
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.internetconnection_error));
                            // Before any successful load the cached list is null. BindData's Count
                            // access then throws, and BindData logs the exception.
                            BindData(_lstVisitorlist);
                        }
                        refreshInProgress = false;

                        if (swipeRefreshLayout != null)
                            swipeRefreshLayout.Refreshing = false;
                    }
                    catch (Exception ex) { Utility.LogException(ex); }
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
        /// <summary>
        /// Offline, it shows the empty view without a request. Online, it requests visitors for
        /// dtFrom to dtTo and handles the response in three ways: a null response shows the empty
        /// view, a non-success status shows the service's error message and leaves the current view
        /// as it is, and success deserializes and binds the list.
        /// </summary>
        private async Task LoadApi(bool showLoadingIndicator = false)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstConfirmVisitor.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                    return;
                }

                // The service is disposed when the block ends, including when the awaited call
                // throws.
                using (VisitorService objvisitorservice = new VisitorService())
                {
                    // The indicator is shown only for the first load and the apply button.
                    // Pull-to-refresh relies on its own spinner instead.
                    if (showLoadingIndicator)
                        LoadingIndicator.Instance.Show(Activity);

                    var response = await objvisitorservice.GetVisitor(-1, 6, false, dtFrom, dtTo);

                    LoadingIndicator.Instance.Dismiss();

                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            // Result is turned into a string and deserialized into List<Visitor>.
                            // The list is kept in the field so an offline refresh can show it
                            // again.
                            _lstVisitorlist = Extensions.Deserialize<List<Visitor>>(response.Result.ToString());
                            BindData(_lstVisitorlist);
                        }
                        else
                            Utils.CustomToast(Activity, response.ErrorMessage);
                    }
                    else
                    {
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        lstConfirmVisitor.Visibility = ViewStates.Gone;
                        lnrListView.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }


        /// <summary>
        /// A non-empty list shows the list views. The adapter is created and attached once, and
        /// later calls pass new items through UpdateItems so the ListView keeps the same adapter.
        /// An empty list shows the empty view.
        /// </summary>
        private void BindData(List<Visitor> _lstConfirmVisitor)
        {
            try
            {
                if (_lstConfirmVisitor.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Visible;
                    lstConfirmVisitor.Visibility = ViewStates.Visible;

                    if (adapter == null)
                    {
                        adapter = new ConfirmVisitorAdapter(Activity, _lstConfirmVisitor);
                        lstConfirmVisitor.Adapter = adapter;
                    }
                    else
                        adapter.UpdateItems(_lstConfirmVisitor);
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstConfirmVisitor.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
