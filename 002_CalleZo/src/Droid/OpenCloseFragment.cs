/*
 * Lists ContactUs rows that are either open or closed, as chosen by the constructor flag, in a
 * sticky-header list grouped by creation day, newest first. Cached rows are bound at once while a
 * server fetch runs in the background. An empty table shows a loader until the first fetch
 * finishes. Pull-to-refresh is live only between OnResume and OnPause. LoadApi re-reads the local
 * table after a successful call and does not change any row. BindData filters by IsClosed before
 * grouping, so each instance shows one part of the table.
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
    public class OpenCloseFragment : BaseFragment
    {
        StickyListHeadersListView listviewOpen;
        SwipeRefreshLayout swipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        /// <summary>
        /// Guards pull-to-refresh against overlapping runs; cleared after each load or offline
        /// rebind.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Fixed at construction: false keeps rows whose IsClose is false, and true keeps the
        /// closed rows.
        /// </summary>
        private bool IsClosed;
        /// <summary>
        /// Set in OnAttach and cleared in OnDetach; BindData and HandleRefresh check it before
        /// touching Activity or the views.
        /// </summary>
        private bool IsAttach;
        /// <summary>
        /// Holds every row from the table, unfiltered. BindData filters its own parameter, not this
        /// field, so the offline rebind in HandleRefresh can apply the filter again.
        /// </summary>
        private List<ContactUs> _lstHelpdesk = new List<ContactUs>();

        Dictionary<string, List<ContactUs>> _dicHelpdesk = new Dictionary<string, List<ContactUs>>();
        List<HelpDeskHeaderItems> _HelpDeskHeaderItems;

        /// <summary>
        /// Created on the first non-empty bind, then reused through UpdateItems.
        /// </summary>
        OpenCloseAdapter opencloseadapter;

        /// <summary>
        /// Takes the open or closed choice that BindData applies on every bind.
        /// </summary>
        public OpenCloseFragment(bool IsClosed)
        {
            this.IsClosed = IsClosed;
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.opencloseview, null);
            return view;
        }

        public override async void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                listviewOpen = view.FindViewById<StickyListHeadersListView>(Resource.Id.lstHelpDesk);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);


                TextView txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);

                txtEmpty.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmpty.Text = Activity.Resources.GetString(Resource.String.not_enough_Tickets);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);


                Activity.InvalidateOptionsMenu();

                // With stored rows, the list binds at once and LoadApi runs without being awaited.
                // Otherwise the list stays hidden behind the loader until the awaited first fetch
                // completes.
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
                    listviewOpen.Visibility = ViewStates.Gone;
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

                // Added here and removed in OnPause, so the handler is attached at most once while
                // the fragment is in the foreground.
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
                            // Offline, a toast is shown and the in-memory list is rebound through
                            // the same filter.
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.check_internet));

                            BindData(_lstHelpdesk);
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
                    // Only Status and ErrorMessage are read from the response; on success the rows
                    // come back from the local table.
                    var response = await objContactus.GetContactUS(false);
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            _lstHelpdesk = SQLClient<ContactUs>.Instance.GetAll().ToList();

                            BindData(_lstHelpdesk);
                        }
                        else
                        {

                            // A failed status only shows the message, and the list on screen is
                            // left as it was.
                            Utils.CustomToast(Activity, response.ErrorMessage);
                        }

                    }
                    else
                    {
                        // A null response replaces the list with the empty view.
                        lnrLoader.Visibility = ViewStates.Gone;
                        listviewOpen.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                    }

                }
            }
            catch (Exception ex)
            {
                // On an exception only the loader is hidden.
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

                // Filters, then sorts by CreatedDate, newest first. Example: with IsClosed false,
                // rows open-older, closed and open-newer become open-newer then open-older.
                if (!IsClosed)
                {
                    _lstHelpdesk = _lstHelpdesk.Where(x => !x.IsClose).OrderByDescending(x => x.CreatedDate).ToList();
                }
                else
                {
                    _lstHelpdesk = _lstHelpdesk.Where(x => x.IsClose).OrderByDescending(x => x.CreatedDate).ToList();
                }

                // Groups by the dd-MM-yyyy text of CreatedDate. GroupBy keeps first-appearance
                // order and the input is newest first, so the groups are built from the latest day
                // backwards.
                _dicHelpdesk = _lstHelpdesk.GroupBy(x => x.CreatedDate.ToString("dd-MM-yyyy")).ToDictionary(t => t.Key, t => t.ToList());

                if (_lstHelpdesk.Count > 0)
                {
                    // One header item per row, carrying its day key to the adapter.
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
                        listviewOpen.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;

                        if (opencloseadapter == null)
                        {
                            opencloseadapter = new OpenCloseAdapter(Activity, _HelpDeskHeaderItems);
                            listviewOpen.Adapter = opencloseadapter;
                        }
                        else
                            opencloseadapter.UpdateItems(_HelpDeskHeaderItems);
                    }
                }
                else
                {
                    // No rows are left after filtering, for example in the open view when every
                    // row is closed, so the empty view is shown.
                    listviewOpen.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
                // The loader is hidden whenever binding got past the IsAttach check.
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
