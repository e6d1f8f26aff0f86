/*
 * Shows the stored ContactUs rows in a sticky-header list grouped by the day they were created,
 * and keeps them current from the server. OnViewCreated binds cached rows at once, or shows a
 * loader and waits for LoadApi when the table is empty. LoadApi calls the user service and then
 * re-reads the local table, so on success the list shows stored rows rather than the raw response.
 * BindData turns the rows into one header item per row and feeds a single OpenCloseAdapter.
 * Pull-to-refresh is wired only between OnResume and OnPause, and IsAttach stops binding once the
 * fragment has left its activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Droid;
using com.refractored.components.stickylistheaders;
using Plugin.CurrentActivity;
using Plugin.Settings;

namespace CalleZo.Droid
{
    public class HelpFragment : BaseFragment
    {
        StickyListHeadersListView listviewHelpDesk;
        SwipeRefreshLayout swipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;

        /// <summary>
        /// Set for the length of one pull-to-refresh, so a second swipe while a load is running
        /// does nothing.
        /// </summary>
        bool refreshInProgress = false;

        /// <summary>
        /// True between OnAttach and OnDetach. BindData and HandleRefresh return early when it is
        /// false, because both use Activity and the views, and an awaited load can finish after the
        /// fragment has been detached.
        /// </summary>
        private bool IsAttach;
        /// <summary>
        /// Last list read from the local table; the offline branch of HandleRefresh rebinds it.
        /// </summary>
        private List<ContactUs> _lstHelpdesk = new List<ContactUs>();

        /// <summary>
        /// Rows keyed by creation day formatted as dd-MM-yyyy; rebuilt on every BindData.
        /// </summary>
        Dictionary<string, List<ContactUs>> _dicHelpdesk = new Dictionary<string, List<ContactUs>>();
        List<HelpDeskHeaderItems> _HelpDeskHeaderItems;

        /// <summary>
        /// Created on the first non-empty bind and afterwards only given new items, so the list
        /// view keeps one adapter instance.
        /// </summary>
        OpenCloseAdapter helpdeskadapter;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Inflated with no parent, so container's layout parameters are not applied to the
            // root view.
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.help, null);
            return view;
        }

        public override async void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                listviewHelpDesk = view.FindViewById<StickyListHeadersListView>(Resource.Id.lstHelpDesk);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                TextView txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);

                txtEmpty.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmpty.Text = Activity.Resources.GetString(Resource.String.not_enough_Tickets);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmptyIcon.Text = Strings.GetString(StringConstants.Frown);
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);


                Activity.InvalidateOptionsMenu();

                // With cached rows, the list is bound at once and the server fetch starts without
                // being awaited, so stored data shows while it runs. With an empty table, the list
                // is hidden behind the loader until the first fetch finishes.
                if (SQLClient<ContactUs>.Instance.GetAll().ToList().Count > 0)
                {
                    _lstHelpdesk = SQLClient<ContactUs>.Instance.GetAll().ToList();
                    BindData(_lstHelpdesk);
                    if (Utils.IsNetworkAvailable)
                    {
                        LoadApi();
                    }
                }
                else
                {
                    listviewHelpDesk.Visibility = ViewStates.Invisible;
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

                // Subscribed here and removed in OnPause, so the handler is attached once per
                // resume and does not fire while the fragment is paused.
                swipeRefreshLayout.Refresh += HandleRefresh;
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

                swipeRefreshLayout.Refresh -= HandleRefresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                IsAttach = true;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnDetach()
        {
            try
            {
                base.OnDetach();
                IsAttach = false;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async void HandleRefresh(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttach)
                    return;

                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {

                            await LoadApi();

                        }
                        else
                        {
                            // Offline, the refresh only shows a toast and rebinds the list already
                            // held in memory.
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.check_internet));

                            BindData(_lstHelpdesk);
                        }

                        // Clears the guard and stops the spinner once the load or rebind has
                        // returned.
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
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async Task LoadApi()
        {
            try
            {

                using (var objContactus = new UserService())
                {
                    // Only Status and ErrorMessage of the response are used; on success the rows
                    // are read back from the local table.
                    var response = await objContactus.GetContactUS(false);
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            _lstHelpdesk = SQLClient<ContactUs>.Instance.GetAll().ToList();

                            // Marks at most one closed row per successful load: the first closed
                            // row whose isEntry is still false gets isEntry = true and is saved.
                            // For example, with two such rows, one is flagged now and the other on
                            // the next successful load. The updated object is the one in
                            // _lstHelpdesk, so the bind below sees the new flag.
                            if (_lstHelpdesk.Where(x => x.IsClose && !x.isEntry).Any())
                            {
                                var isClose = _lstHelpdesk.Where(x => x.IsClose && !x.isEntry).ToList().FirstOrDefault();
                                isClose.isEntry = true;
                                SQLClient<ContactUs>.Instance.Update(isClose);

                            }

                            BindData(_lstHelpdesk);
                        }
                        else
                        {
                            // A failed status only shows the server's message; the list on screen
                            // stays as it is.
                            Utils.CustomToast(Activity, response.ErrorMessage);
                        }

                    }
                    else
                    {
                        // A null response leaves only the empty view showing.
                        lnrLoader.Visibility = ViewStates.Gone;
                        listviewHelpDesk.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                    }

                }

            }
            catch (Exception ex)
            {
                // On an exception only the loader is hidden, so whichever list or empty view was
                // showing stays.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        private void BindData(List<ContactUs> _lstHelpdesk)
        {
            try
            {
                if (!IsAttach)
                    return;

                // Rows are grouped by their creation day as text. GroupBy keeps the order in which
                // each day first appears, and rows keep their relative order inside a day.
                _dicHelpdesk = _lstHelpdesk.GroupBy(x => x.CreatedDate.ToString("dd-MM-yyyy")).ToDictionary(t => t.Key, t => t.ToList());

                if (_lstHelpdesk.Count > 0)
                {
                    // Flattened back to one item per row, each carrying its day key to the
                    // adapter.
                    _HelpDeskHeaderItems = new List<HelpDeskHeaderItems>();
                    foreach (var kvp in _dicHelpdesk)
                    {
                        for (int i = 0; i < kvp.Value.Count; i++)
                        {
                            var item = new HelpDeskHeaderItems();
                            item.HelpDeskItem = kvp.Value[i];
                            item.Headerkey = kvp.Key;

                            _HelpDeskHeaderItems.Add(item);
                        }
                    }

                    if (_lstHelpdesk != null && _lstHelpdesk.Count > 0)
                    {
                        listviewHelpDesk.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;


                        // The adapter is created on the first bind with rows; later binds pass new
                        // items to UpdateItems.
                        if (helpdeskadapter == null)
                        {
                            helpdeskadapter = new OpenCloseAdapter(Activity, _HelpDeskHeaderItems);
                            listviewHelpDesk.Adapter = helpdeskadapter;
                        }
                        else
                            helpdeskadapter.UpdateItems(_HelpDeskHeaderItems);
                    }
                }
                else
                {
                    // An empty list shows the empty view. The adapter keeps its previous items,
                    // which stay hidden along with the list.
                    listviewHelpDesk.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
                // The loader is hidden after any bind that got past the IsAttach check.
                lnrLoader.Visibility = ViewStates.Gone;

            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }
    }
}
