/*
 * Shows log-activity entries of one type, with a loader, an empty placeholder and pull-to-refresh.
 * The type is Given, or any other value, which is treated as Received. When the view is created,
 * any LogActivityItem rows already in the local store are shown at once and a network load is
 * started. If the store is empty, the loader is shown and the load is awaited. LoadApi calls the
 * user service, re-reads the local store after a successful status and passes the list to
 * BindData, which filters, sorts and shows it or the empty view. The refresh handler is attached
 * in OnResume and detached in OnPause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using AndroidHUD;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Plugin.Settings;
using Android.App;
using Plugin.Settings.Abstractions;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using System.Net.Http.Headers;
using System.Net.Http;
using Android.Content;
using Android.Support.V4.App;
using Java.Util;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Media;
using Android.Provider;
using Android.Net;

namespace CalleZo.Droid
{
    public class ReceivedFragment : BaseFragment
    {
        private ListView listdata;
        private LinearLayout lnrEmptyView, lnrLoader, lnrListView;
        private SwipeRefreshLayout swipeRefreshLayout;
        private bool refreshInProgress = false;
        /// <summary>
        /// The log type chosen at construction. BindData keeps only entries of this type and treats
        /// every value other than Given as Received.
        /// </summary>
        LogActivityLogType logactivitytype;
        ReceivedAdapter adapter;
        /// <summary>
        /// Working list shared by OnViewCreated, LoadApi and BindData. BindData replaces it with
        /// its own filtered, sorted copy.
        /// </summary>
        List<LogActivityItem> _lstLogActivity = new List<LogActivityItem>();

        public ReceivedFragment(LogActivityLogType logactivitytype)
        {
            this.logactivitytype = logactivitytype;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null parent, so the root view takes no layout parameters from
            // container.
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.activity_logactivity, null);
            return view;
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                listdata = view.FindViewById<ListView>(Resource.Id.listData);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txticon = view.FindViewById<TextView>(Resource.Id.txticon);
                TextView txtempty = view.FindViewById<TextView>(Resource.Id.txtempty);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);

                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
                swipeRefreshLayout.SetColorSchemeResources(CalleZo.Utils.colorSchemes);

                txtempty.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtempty.Text = Resources.GetString(Resource.String.Lbl_logactivity_empty);
                txtempty.SetTextColor(CalleZo.Utils.TopNavBackgroundColor);

                txticon.Text = Strings.GetString("Frown");
                txticon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txticon.SetTextColor(CalleZo.Utils.TopNavBackgroundColor);

                // The local store is checked first so cached entries appear before the network
                // answers. The load started in this branch is not awaited, so the cached list is
                // bound now and bound again when LoadApi finishes.
                if (SQLClient<LogActivityItem>.Instance.GetAll().ToList().Count > 0)
                {
                    _lstLogActivity = SQLClient<LogActivityItem>.Instance.GetAll().ToList();
                    BindData();
                    LoadApi();
                }
                else
                {
                    // With nothing cached, the list stays hidden behind the loader until LoadApi
                    // hides the loader.
                    listdata.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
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
                // Subscribing here and unsubscribing in OnPause keeps one handler attached per
                // visible period, so repeated resumes do not stack handlers.
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

                // Starts a fresh load each time the fragment becomes visible. It is not awaited,
                // so it can run alongside the load begun in OnViewCreated.
                LoadApi();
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
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Refresh gestures that arrive while an earlier refresh is still running are
                // ignored.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        if (CalleZo.Utils.IsNetworkAvailable)
                        {
                            await LoadApi();
                        }
                        else
                        {
                            // When offline, the list already held is bound again so the spinner
                            // stops over the existing content.
                            CalleZo.Utils.CustomToast(Activity, Resources.GetString(Resource.String.error_connection));
                            BindData();
                        }

                        // The guard and the spinner are cleared only after the load or the rebind
                        // has finished.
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

        async Task LoadApi()
        {
            try
            {
                // Without network, the list already held is shown and the loader removed without
                // contacting the service.
                if (!CalleZo.Utils.IsNetworkAvailable)
                {
                    BindData();
                    lnrLoader.Visibility = ViewStates.Gone;
                    return;
                }
                using (var objUserService = new UserService())
                {
                    var response = await objUserService.GetLogActivity();

                    // The loader is hidden as soon as the call returns, whatever the outcome.
                    lnrLoader.Visibility = ViewStates.Gone;

                    if (response != null)
                    {
                        listdata.Visibility = ViewStates.Visible;
                        if (response.Status == StatusType.Success)
                        {
                            // After a successful status, the list is re-read from the local store
                            // rather than taken from the response. A failed status only shows the
                            // error text and leaves the list as it was.
                            _lstLogActivity = SQLClient<LogActivityItem>.Instance.GetAll().ToList();
                        }
                        else
                        {
                            CalleZo.Utils.CustomToast(Activity, response.ErrorMessage);
                        }
                    }

                    // This also runs for a null response, so the held list is still shown.
                    BindData();
                }
            }
            catch (Exception ex)
            {
                // On an exception the loader is removed and the list made visible, so the screen
                // is not left on the loader.
                lnrLoader.Visibility = ViewStates.Gone;
                listdata.Visibility = ViewStates.Visible;
                Utility.LogException(ex);
            }
        }

        private void BindData()
        {
            try
            {
                if (logactivitytype == LogActivityLogType.Given)
                {
                    // Because the result is written back into _lstLogActivity, a later BindData
                    // without a reload works on entries that are already filtered.
                    _lstLogActivity = _lstLogActivity.Where(x => x.LogType == LogActivityLogType.Given).OrderByDescending(x => x.CreatedDate).ToList();
                }
                else
                {
                    // Example: with entries of types Given, Received and Received and a fragment
                    // built for Received, the two Received entries remain, newest CreatedDate
                    // first.
                    _lstLogActivity = _lstLogActivity.Where(x => x.LogType == LogActivityLogType.Received).OrderByDescending(x => x.CreatedDate).ToList();
                }


                if (_lstLogActivity.Count > 0)
                {
                    // The adapter is created once and then given new data through UpdateItem, so
                    // the ListView keeps the same adapter across refreshes.
                    if (adapter == null)
                    {
                        adapter = new ReceivedAdapter(Activity, _lstLogActivity, logactivitytype);
                        listdata.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        listdata.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        adapter.UpdateItem(_lstLogActivity, logactivitytype);
                        lnrListView.Visibility = ViewStates.Visible;
                        listdata.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // When no entry of this type remains, the list is hidden and the placeholder
                    // shown.
                    listdata.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
