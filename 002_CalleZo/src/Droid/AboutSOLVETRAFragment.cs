/*
 * Shows a list of AboutSOLVETRA records in a swipe-to-refresh list. It reads the local SQLClient
 * store first and refreshes through AboutSOLVETRAService. When the view is created, any stored
 * rows are bound at once and a background fetch starts if the network is up; with an empty store,
 * a loader is shown and the fetch is awaited instead. LoadApi asks the service for data, then
 * re-reads the store and passes the rows to BindData. BindData builds the adapter once and reuses
 * it, switching between the list and the empty view. The swipe handler is attached in OnResume and
 * detached in OnPause.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.App;
using Android.Graphics;
using Android.Provider;
using Android.Widget;
using Newtonsoft.Json;
using Android.Content;
using System.Net.Http;
using System.Text;
using Android.Runtime;
using Android.Views;
using Xamarin.Essentials;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Content.PM;
using Java.IO;
using Android.Support.V4.Content;

namespace CalleZo.Droid
{
    public class AboutSOLVETRAFragment : BaseFragment
    {
        public LeftMenu eventFeature;
        public AboutSOLVETRAFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }
        private LinearLayout lnrEmptyView, lnrLoader, lnrListView;
        private ListView lstAbout;
        private SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Set while a swipe refresh is running so repeated pull gestures do not start overlapping
        /// loads; it is cleared only after the load or the offline rebind finishes.
        /// </summary>
        bool refreshInProgress = false;
        private AboutSOLVETRAAdapter adapter;

        /// <summary>
        /// Last rows read from the local store; an offline refresh rebinds this list so the screen
        /// keeps its content.
        /// </summary>
        List<AboutSOLVETRA> _lstAboutSolvetra = new List<AboutSOLVETRA>();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
      Bundle savedInstanceState)
        {
            // Inflates with a null parent, so the container argument is not used and the layout is
            // not attached here.
            var rootView = LayoutInflater.From(Activity).Inflate(Resource.Layout.LayoutAbout, null);
            return rootView;
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {

                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtFrown = view.FindViewById<TextView>(Resource.Id.txtFrown);
                TextView txtEmptyText = view.FindViewById<TextView>(Resource.Id.txtEmptyText);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lstAbout = view.FindViewById<ListView>(Resource.Id.lstAbout);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshAboutSOLVETRA);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                txtEmptyText.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmptyText.Text = Activity.Resources.GetString(Resource.String.no_result);
                txtEmptyText.SetTextColor(Utils.TopNavBackgroundColor);
                txtFrown.Text = Strings.GetString("Frown");
                txtFrown.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtFrown.SetTextColor(Utils.TopNavBackgroundColor);

                // Stored rows are shown right away, and the discarded LoadApi task runs alongside
                // without blocking view setup; LoadApi catches its own exceptions.
                if (SQLClient<AboutSOLVETRA>.Instance.GetAll().ToList().Count > 0)
                {
                    _lstAboutSolvetra = SQLClient<AboutSOLVETRA>.Instance.GetAll().ToList();
                    BindData(_lstAboutSolvetra);
                    if (Utils.IsNetworkAvailable)
                    {
                        _ = LoadApi(true);
                    }
                }
                else
                {
                    // With nothing stored, the list is hidden behind the loader until the awaited
                    // LoadApi call hides it again.
                    lstAbout.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
            }
            catch (Exception exception)
            {
                Utility.LogException(exception);
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Pairing this subscription with the removal in OnPause keeps a single handler
                // while the fragment is resumed; without the removal, each resume would add
                // another handler and one pull would trigger several loads.
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh1;
            }
            catch(Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh1;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// An async void event handler, so its exceptions are caught here rather than passed to the
        /// caller.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh1(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    // Keeps the spinner showing for the whole load, not just the gesture.
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            await LoadApi();
                        }
                        else
                        {
                            // Offline: warns the user and rebinds the cached rows so the list
                            // stays filled once the spinner stops.
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.no_internet_connection));
                            BindData(_lstAboutSolvetra);
                        }

                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                            swipeRefreshLayout.Refreshing = false;
                    }
                    catch (Exception exception)
                    {
                        Utility.LogException(exception);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private async Task LoadApi(bool IsInternet = false)
        {
            try
            {
                using (var objaboutpbn = new AboutSOLVETRAService())
                {
                    var mResponse = await objaboutpbn.GetAboutSOLVETRA();

                    // The loader is hidden as soon as the service answers, whatever the outcome.
                    lnrLoader.Visibility = ViewStates.Gone;

                    if (mResponse != null)
                    {
                        lstAbout.Visibility = ViewStates.Visible;
                        // On success the rows are read back from the local store rather than from
                        // the response, so the screen shows whatever the store holds after the
                        // call.
                        if (mResponse.Status == StatusType.Success)
                        {
                            _lstAboutSolvetra = SQLClient<AboutSOLVETRA>.Instance.GetAll().ToList();
                            BindData(_lstAboutSolvetra);
                        }
                        else
                        {
                            // A failed status leaves the current list in place and only shows the
                            // service's error message.
                            Utils.CustomToast(Activity, mResponse.ErrorMessage);
                        }
                    }
                    else
                    {
                        // A null response switches to the empty view and hides the list.
                        lnrListView.Visibility = ViewStates.Gone;
                        lstAbout.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception e)
            {
                // If the call throws, the loader is cleared and the list is shown again, so any
                // rows already bound stay visible.
                lnrLoader.Visibility = ViewStates.Gone;
                lnrListView.Visibility = ViewStates.Visible;
                lstAbout.Visibility = ViewStates.Visible;
                Utility.LogException(e);
            }
        }
        /// <summary>
        /// The parameter shadows the field of the same name; only the argument passed in is bound.
        /// </summary>
        private void BindData(List<AboutSOLVETRA> _lstAboutSolvetra)
        {
            try
            {
                if (_lstAboutSolvetra.Count > 0)
                {
                    // The first non-empty bind creates the adapter and attaches it; later binds
                    // pass the new rows through UodateItem so the ListView keeps the same adapter.
                    // For example, a first bind of 3 rows creates the adapter, and a refresh
                    // returning 5 rows updates it in place.
                    if (adapter == null)
                    {
                        adapter = new AboutSOLVETRAAdapter(Activity, _lstAboutSolvetra);
                        lstAbout.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        lstAbout.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        adapter.UodateItem(_lstAboutSolvetra);
                        lnrListView.Visibility = ViewStates.Visible;
                        lstAbout.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // An empty list hides both list containers and shows the empty view with the
                    // no-result text set up in OnViewCreated.
                    lnrListView.Visibility = ViewStates.Gone;
                    lstAbout.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception exception)
            {
                Utility.LogException(exception);
            }
        }

    }
}
