/*
 * Shows the attendance list for one meeting of the signed-in user's chapter, with a name filter
 * and pull-to-refresh. OnCreate finds the views, shows the loader and starts LoadApi. LoadApi
 * fetches the list into _lstUserAttendances and sends it to BindData or EmptyView. The search box,
 * the refresh handler and each reload re-apply the current search text to that same cached list.
 * Handlers are attached in OnResume and detached in OnPause, so each is subscribed once while the
 * screen is in front. UpdateAttendanceAPIAsync posts one member's change and reloads the list when
 * the server accepts it.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Views.View;
using static Android.Widget.AbsListView;

namespace CalleZo.Droid
{
    /// <summary>
    /// AdjustPan pans the window to keep the focused search box visible when the keyboard opens,
    /// instead of resizing the layout.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AttendenceActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        Android.Widget.RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose;
        Android.Support.V4.Widget.SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Guards SwipeRefreshLayout_Refresh against handling a second pull while one is still
        /// flagged as running.
        /// </summary>
        bool refreshInProgress;
        View viewSearch;

        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrSearch;
        LinearLayout lnrAttendanceMain;
        RelativeLayout lnrListView;

        /// <summary>
        /// Built on the first BindData call and reused afterwards through UpdateItems, so the
        /// ListView keeps a single adapter instance.
        /// </summary>
        AttendenceAdapter adapter;
        /// <summary>
        /// Full, unfiltered list from the last successful load; it is null until LoadApi succeeds,
        /// and every name filter runs over it.
        /// </summary>
        List<UserAttendance> _lstUserAttendances;

        Button btnSubmit;
        /// <summary>
        /// Meeting id read from the "AttendanceId" intent extra; it is 0 when the extra is absent.
        /// </summary>
        int _meetingId;

        ListView listData;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Activity_Attendance);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // Must run after toolbar is assigned, because SetUpActionBar uses that field. It
                // must also run before SupportActionBar.Title is set, since SupportActionBar is
                // only available after SetSupportActionBar.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                _meetingId = Intent.GetIntExtra("AttendanceId", 0);
                var meetingDate = Intent.GetStringExtra("AttendanceDate");
                // The meeting date goes in parentheses right after the label, with no space. A
                // missing extra interpolates as empty, giving "()".
                txtTitle.Text = $"{Resources.GetString(Resource.String.lbl_Attendance)}({meetingDate})";

                txtTitle.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)18.0);
                lnrAttendanceMain = FindViewById<LinearLayout>(Resource.Id.lnrAttendanceMain);
                listData = FindViewById<ListView>(Resource.Id.listData);
                swipeRefreshLayout = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                lnrListView = FindViewById<RelativeLayout>(Resource.Id.lnrListView);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                TextView txtEmptyListIcons = FindViewById<TextView>(Resource.Id.txtEmptyListIcons);
                TextView txtEmptyMessage = FindViewById<TextView>(Resource.Id.txtEmptyMessage);
                TextView txtEmptyHeader = FindViewById<TextView>(Resource.Id.txtEmptyHeader);

                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearch);

                txtEmptyMessage.Text = Resources.GetString(Resource.String.empty_chapter_list_tag);
                txtEmptyMessage.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmptyMessage.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmptyListIcons.Text = Strings.GetString("Frown");
                txtEmptyListIcons.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtEmptyListIcons.SetTextColor(Utils.TopNavBackgroundColor);

                btnSubmit.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                // Submit starts hidden; EmptyView hides it again.
                btnSubmit.Visibility = ViewStates.Gone;

                // The loader covers the screen until LoadApi gets an answer and swaps it for
                // lnrAttendanceMain.
                lnrLoader.Visibility = ViewStates.Visible;
                lnrAttendanceMain.Visibility = ViewStates.Gone;

                // The returned Task is not awaited, so OnCreate returns while the request runs;
                // LoadApi handles its own exceptions.
                LoadApi();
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

                // Paired with the matching -= lines in OnPause, so a pause and resume cycle never
                // leaves duplicate handlers on these views.
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

                btnSubmit.Click += BtnSubmit_Click;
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

                lnrSearchView.Click -= LnrSearchView_Click;
                imgClose.Click -= ImgClose_Click;
                edtSearchView.TextChanged -= EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;

                btnSubmit.Click -= BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            // Also reached from the toolbar up arrow and after a failed load, so every exit from
            // this screen plays the same exit animation.
            base.OnBackPressed();
            Finish();
            Utils.ExitAnim(this);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled like
                // the back key.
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

        #region "EventClick"

        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the collapsed search bar for the editable one, focuses it and opens the
                // keyboard; ImgClose_Click reverses this.
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ShowSoftInput(edtSearchView, ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing takes two steps. The first tap on a non-empty box only clears the text,
                // which fires TextChanged and restores the full list. A tap on an empty box
                // collapses the search bar and hides the keyboard.
                if (string.IsNullOrEmpty(edtSearchView.Text))
                {
                    lnrSearchView.Visibility = ViewStates.Visible;
                    relSearchView.Visibility = ViewStates.Gone;
                    Utils.HideKeyboard(edtSearchView);
                }
                else
                    edtSearchView.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Case-insensitive substring match on Name that skips entries whose Name is null;
                // for example, "an" matches both "Anna" and "Ivan".
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    var response = _lstUserAttendances.Where(x => x.Name != null)
                                     .Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();

                    if (response.Count > 0)
                    {
                        BindData(response);
                    }
                    else
                    {
                        // With no match the empty view is shown, but the adapter keeps its
                        // previous rows; the next BindData makes them visible again.
                        EmptyView();
                    }
                }
                else
                {
                    // An empty box rebinds the whole cached list.
                    BindData(_lstUserAttendances);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {

        }

        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Pulls that arrive while the flag is set are ignored.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            // Online: reload from the server. LoadApi is not awaited, so the flag
                            // and spinner below are reset as soon as the request starts.
                            LoadApi();
                        }
                        else
                        {
                            // Offline: show a toast, then rebind the cached list through the
                            // current filter. Unlike TextChanged, a filter with no match leaves
                            // the current rows on screen instead of showing the empty view.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.alert_network_error_message));
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var response = _lstUserAttendances.Where(x => x.Name != null)
                                     .Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();

                                if (response.Count > 0)
                                {
                                    BindData(response);
                                }
                            }
                            else
                            {
                                BindData(_lstUserAttendances);
                            }
                        }

                        // Clears both the guard and the spinner so the next pull is handled.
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

        #endregion

        #region "Setup Methods"

        /// <summary>
        /// Colours the toolbar, installs it as the support action bar and turns on the up arrow
        /// with the app's back icon; toolbar must already be assigned.
        /// </summary>
        void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_arrow_back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region "API call and action"

        /// <summary>
        /// Fetches attendance for the meeting and chapter, replaces the loader with the content,
        /// caches the list and binds it through the current search filter. When offline it shows a
        /// toast and returns without changing any views.
        /// </summary>
        async Task LoadApi()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.alert_network_error_message));
                    return;
                }

                // The service is disposed by the using block after the awaited call completes.
                using (var objAttendance = new UserAttendanceService())
                {
                    JResponse response = null;                    

                    // When no "AttendanceId" extra was passed (_meetingId is 0), a fixed fallback
                    // id is sent in its place. The chapter comes from the signed-in user's
                    // Settings.
                    response = await objAttendance.GetUSersWithAttendanceOnChapter(_meetingId == 0 ? 225 : _meetingId, Settings.User.ChapterId);

                    lnrLoader.Visibility = ViewStates.Gone;
                    lnrAttendanceMain.Visibility = ViewStates.Visible;

                    if (response != null)
                    {

                        if (response.Status == StatusType.Success)
                        {
                            // Result is turned back into a string and deserialised into a typed
                            // list. This replaces the cache, so later filters work on the newest
                            // data.
                            _lstUserAttendances = response.Result.ToString().Deserialize<List<UserAttendance>>();

                            if (_lstUserAttendances.Count > 0)
                            {
                                if (!string.IsNullOrEmpty(edtSearchView.Text))
                                {
                                    var query = _lstUserAttendances.Where(x => x.Name != null)
                                         .Where(x => x.Name.ToLower()
                                         .Contains(edtSearchView.Text.ToString().ToLower())).ToList();

                                    // A filter with no match leaves the adapter showing whatever
                                    // was bound before.
                                    if (query.Count > 0)
                                    {
                                        BindData(query);
                                    }
                                }
                                else
                                {
                                    BindData(_lstUserAttendances);
                                }
                            }
                            else
                            {
                                EmptyView();
                            }
                        }
                        else
                        {
                            // A non-success status shows the server's message and closes the
                            // screen through OnBackPressed.
                            Utils.CustomToast(this, response.ErrorMessage);
                            OnBackPressed();
                        }
                    }
                    else
                    {
                        // A null response is shown the same way as an empty list.
                        EmptyView();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure hides the loader and shows the empty view before the exception is
                // logged.
                lnrLoader.Visibility = ViewStates.Gone;
                EmptyView();
                Utility.LogException(ex);
            }
        }

        void BindData(List<UserAttendance> _lstdata)
        {
            try
            {
                // The first call creates the adapter and attaches it to the ListView. Later calls
                // hand the new list to UpdateItems and keep the same instance.
                if (adapter == null)
                {
                    adapter = new AttendenceAdapter(this, _lstdata);
                    listData.Adapter = adapter;
                }
                else
                {
                    adapter.UpdateItems(_lstdata);
                }

                // Single mode of the swipe-layout library lets only one row be swiped open at a
                // time; it is set again on every bind.
                adapter.Mode = AndroidSwipeLayout.Util.Attributes.Mode.Single;
                lnrEmptyView.Visibility = ViewStates.Gone;
                listData.Visibility = ViewStates.Visible;
                lnrListView.Visibility = ViewStates.Visible;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void EmptyView()
        {
            try
            {
                // Hides the list container and the submit button together, so only the empty-state
                // message remains.
                lnrEmptyView.Visibility = ViewStates.Visible;
                listData.Visibility = ViewStates.Gone;
                lnrListView.Visibility = ViewStates.Gone;
                btnSubmit.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Sends one member's attendance and, on success, reloads the whole list from the server.
        /// When offline it returns false silently with no toast; true means the server took it.
        /// </summary>
        public async Task<bool> UpdateAttendanceAPIAsync(UserAttendance attendance)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return false;

                // The indicator is shown only after the network check passes. It is dismissed both
                // after the response and in the catch, so a failed call does not leave it on
                // screen.
                LoadingIndicator.Instance.Show(this);
                using (var objService = new AttendanceService())
                {
                    // Only the meeting id, attendance value and user id are sent.
                    var attendenceData = new UpdateAttendanceModel()
                    {
                        MeetingID = attendance.MeetingID,
                        Attendance = attendance.Attendance,
                        UserID = attendance.UserID
                    };

                    var response = await objService.UpdateAttendance(attendenceData);

                    LoadingIndicator.Instance.Dismiss();

                    if (response != null)
                    {
                        if (response.Status.Equals(StatusType.Success))
                        {
                            // The reload is awaited, so true is returned only after the refreshed
                            // list has been bound; the reload re-applies the current search text.
                            await LoadApi();
                            return true;
                        }
                        else
                        {
                            // A failure status shows the server's message and falls through to
                            // return false. A null response returns false with no message.
                            Utils.CustomToast(this, response.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
            return false;
        }
        #endregion
    }
}
