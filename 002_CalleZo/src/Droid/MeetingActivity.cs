/*
 * Lists the chapter's meetings with the latest MeetingDate first, reading them from a local store
 * through SQLClient<Meeting>.Instance.GetAll() and refreshing them from the server. OnResume
 * attaches pull-to-refresh, then either shows a loader and awaits LoadApi when the store is empty,
 * or shows the stored rows at once and refreshes in the background. LoadApi calls
 * MettingService.GetMettings and, on success, reads the list again from the store rather than from
 * the response. BindData sorts that list, switches between the list and the empty view, creates
 * the adapter once and sends later lists to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidHUD;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MeetingActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Set while a pull-to-refresh is being handled, so a second pull is ignored until it is
        /// cleared.
        /// </summary>
        private bool refreshInProgress;
        /// <summary>
        /// lnrLoader is shown only during a first load with an empty store; lnrEmptyView replaces
        /// the list when there are no meetings.
        /// </summary>
        private LinearLayout lnrLoader, lnrEmptyView;
        ListView listMeeting;
        MeetingAdapter meetingadapter;
        /// <summary>
        /// Last list read from the store. BindData sorts a new copy, so this field keeps the
        /// store's order.
        /// </summary>
        List<Meeting> lstMeeting;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Meetings);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);

                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.my_meeting);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                listMeeting = FindViewById<ListView>(Resource.Id.listMeeting);

                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                // Colors of the refresh spinner.
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                var txtEmptySymbol = FindViewById<TextView>(Resource.Id.txtEmptySymbol);
                var txtEmptyText = FindViewById<TextView>(Resource.Id.txtEmptyText);
                // Empty state: a FontAwesome symbol from the "Frown" string key and a no-data
                // message, both in the top bar's color.
                txtEmptySymbol.Text = Strings.GetString("Frown");
                txtEmptySymbol.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtEmptySymbol.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmptyText.Text = Resources.GetString(Resource.String.common_no_data);
                txtEmptyText.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtEmptyText.SetTextColor(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// async void override. When the store has no rows, the loader is shown and LoadApi is
        /// awaited. Otherwise the stored rows are bound at once and LoadApi runs without being
        /// awaited, replacing them when it finishes.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            // Subscribed on every resume and removed in OnPause, so only one handler is attached
            // at a time.
            swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

            // A null result and an empty list both count as an empty store.
            if (SQLClient<Meeting>.Instance.GetAll() == null || SQLClient<Meeting>.Instance.GetAll().Count == 0)
            {
                lnrLoader.Visibility = ViewStates.Visible;
                await LoadApi();
            }
            else
            {
                lstMeeting = SQLClient<Meeting>.Instance.GetAll();
                BindData(lstMeeting);
                LoadApi();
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
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Ignores the pull while an earlier one is still marked in progress.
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
                            // Offline: shows a toast and rebinds from the store without contacting
                            // the server.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.message_network));
                            lstMeeting = SQLClient<Meeting>.Instance.GetAll();
                            BindData(lstMeeting);
                        }
                        // Clears the guard and stops the spinner after either branch.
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
                switch (item.ItemId)
                {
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

        #region Functions
        /// <summary>
        /// Returns a Task so OnResume can await it. Offline, it binds the list already held in the
        /// field and returns without touching the loader.
        /// </summary>
        async public System.Threading.Tasks.Task LoadApi()
        {
            try
            {
                if (Utils.IsNetworkAvailable == false)
                {
                   BindData(lstMeeting);
                    return;
                }

                using (var objChatService = new MettingService())
                {
                    // Requests the meetings for the chapter in Settings.ChapterId.
                    var response = await objChatService.GetMettings(Settings.ChapterId);
                    if (response != null)
                    {
                        if (response.Status.Equals(StatusType.Success))
                        {
                            // On success the list is read again from the store, not taken from the
                            // response.
                            lstMeeting = SQLClient<Meeting>.Instance.GetAll();

                        }
                        else
                            Utils.CustomToast(this, response.ErrorMessage);
                    }
                }
                // Reached after a success, a failed status or a null response, so the list is
                // rebound and the loader hidden in each case.
                BindData(lstMeeting);
                lnrLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                // On an exception the loader is hidden and the empty view is shown instead of the
                // list.
                lnrLoader.Visibility = ViewStates.Gone;
                EmptyView();
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Sorts by MeetingDate descending into a new list, so of three meetings the one with the
        /// latest date is shown first. Shows the list when it has rows and the empty view when it
        /// has none.
        /// </summary>
        private void BindData(List<Meeting> _lstMeetingwithsearch)
        {
            try
            {
                _lstMeetingwithsearch = _lstMeetingwithsearch.OrderByDescending(x => x.MeetingDate).ToList();

                if (_lstMeetingwithsearch.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    listMeeting.Visibility = ViewStates.Visible;

                    // The adapter is created and attached only once. Every call, including the
                    // first, then passes the sorted list through UpdateItem.
                    if (meetingadapter == null)
                    {
                        meetingadapter = new MeetingAdapter(this, _lstMeetingwithsearch);
                        listMeeting.Adapter = meetingadapter;

                    }
                    meetingadapter.UpdateItem(_lstMeetingwithsearch);
                }
                else
                {
                    // Zero meetings switch the screen to the empty view.
                    EmptyView();

                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Shows the empty state and hides the list; it is used both for an empty result and after
        /// a load exception.
        /// </summary>
        private void EmptyView()
        {
            try
            {
                lnrEmptyView.Visibility = ViewStates.Visible;
                listMeeting.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Colors the toolbar from Utils, installs it as the support action bar and enables the up
        /// arrow with the back drawable. Must run before SupportActionBar is used in OnCreate.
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
    }
}
