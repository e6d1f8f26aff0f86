/*
 * Shows a searchable, filterable list of connections fetched through UserService, with a toolbar,
 * pull-to-refresh and an empty-state view. OnCreate finds the views and does a first load with the
 * loader shown. Later loads from resume, typing and refresh pass no loader, so the current list
 * stays on screen while the request runs. Each request sends the lowercased search text with
 * chapter and category id lists, which are empty unless IsFilter was set when the filter screen
 * returned Ok. In that case they come from Settings.FilterChapter and FilterCategory. LoadApi
 * deserializes a successful result into _lstAddConnection, and BindData puts a new adapter on the
 * list or shows the empty view.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo.Droid
{
    //class AddConnectionActivity
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddConnectionActivity : BaseActivity
    {
        #region Variable

        Android.Support.V7.Widget.Toolbar toolbar;
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch;
        ListView lstAddConnection;
        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose;
        /// <summary>
        /// Last list returned by a successful load; the refresh handler rebinds it when there is no
        /// network.
        /// </summary>
        List<Connections> _lstAddConnection = new List<Connections>();

        AddConnectionAdapter adapter;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Guards the swipe handler so that a second Refresh event, arriving while a load is still
        /// running, is ignored.
        /// </summary>
        bool refreshInProgress = false;
        View viewSearch;
        /// <summary>
        /// Set when the filter screen returns Ok; from then on every reload goes through FilterData
        /// so the chosen chapter and category ids are kept. Nothing in this class sets it back to
        /// false.
        /// </summary>
        bool IsFilter = false;
        #endregion

        #region OverrideMethod

        /// <summary>
        /// Looks up every view before the first load because LoadApi and BindData touch the loader,
        /// list, search bar and empty view; an exception anywhere here is logged and the remaining
        /// setup is skipped.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.AddConnectionLayout);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);

                // SetUpActionBar uses the toolbar field, so this call must stay after the toolbar
                // lookup above.
                SetUpActionBar();
                // Clears the built-in title; the custom txtTitle view shows the heading instead.
                SupportActionBar.Title = string.Empty;
                txtTitle.Text = Resources.GetString(Resource.String.AddConnection);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                lstAddConnection = FindViewById<ListView>(Resource.Id.lstAddConnection);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);

                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView textIcon = FindViewById<TextView>(Resource.Id.noIcon);
                TextView textView = FindViewById<TextView>(Resource.Id.noMessage);
                TextView txtSearch = FindViewById<TextView>(Resource.Id.txtSearch);
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);
                textView.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textView.Text = Resources.GetString(Resource.String.NoConnection);
                textView.SetTextColor(Utils.TopNavBackgroundColor);
                textIcon.Text = Strings.GetString("Frown");
                textIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                textIcon.SetTextColor(Utils.TopNavBackgroundColor);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // First load with no chapter or category ids and an empty search; IsLoader
                // defaults to true, so the loader replaces the list and search bar until the
                // response arrives.
                await LoadApi(new List<int>(), new List<int>(), "");
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Also runs right after OnCreate, so the list is requested again each time the activity
        /// becomes visible, this time without the loader.
        /// </summary>
        protected async override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and removed in OnPause, so each is registered once
                // per visible period and not stacked on every resume.
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

                if (IsFilter)
                {
                    FilterData();
                }
                else
                {
                    await LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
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
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Inflates the shared top menu; its action_filter item opens the filter screen handled
            // below.
            this.MenuInflater.Inflate(Resource.Menu.TopNavMenu, menu);
            var item = menu.FindItem(Resource.Id.action_filter);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        this.OnBackPressed();
                        return true;
                    case Resource.Id.action_filter:
                        {
                            // Request code 1 is what OnActivityResult checks to recognise the
                            // return from the filter screen.
                            Intent intent = new Intent(this, typeof(AddConnectionsFilterActivity));
                            this.StartActivityForResult(intent, 1);
                            Utils.EnterAnim(this);
                            return true;
                        }
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Only an Ok result from the filter screen switches to filtered mode; any other
                // result leaves the mode and the list as they were.
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        IsFilter = true;
                        FilterData();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Clears the shared filter selections held in Settings, so the next visit to this
                // screen starts with no chapter or category ids even though the lists themselves
                // stay allocated.
                if (Settings.FilterChapter != null)
                {
                    Settings.FilterChapter.Clear();
                }
                if (Settings.FilterCategory != null)
                {
                    Settings.FilterCategory.Clear();
                }
                this.Finish();
                Utils.ExitAnim(this);


            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Swaps the collapsed search bar for the edit box and opens the soft keyboard on it.
        /// </summary>
        void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Works in two steps: with text present it only clears the text, which fires TextChanged
        /// and reloads with an empty search; with the box already empty it collapses back to the
        /// bar and hides the keyboard.
        /// </summary>
        void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtSearchView.Text))
                {
                    lnrSearchView.Visibility = ViewStates.Visible;
                    relSearchView.Visibility = ViewStates.Gone;
                    Utils.HideKeyboard(edtSearchView);
                }
                else
                {
                    edtSearchView.Text = string.Empty;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fires on every keystroke, so each edit sends a request; typing A then b sends "a" and
        /// then "ab".
        /// </summary>
        async void EdtSearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (IsFilter)
                {
                    FilterData();
                }
                else
                {
                    await LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A refresh that arrives while the flag is set does nothing further.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // With no network, no request is made; a toast is shown and the last
                        // loaded list is bound again.
                        if (Utils.IsNetworkAvailable)
                        {
                            if (IsFilter)
                                FilterData();
                            else
                            {
                                await LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                            }
                        }
                        else
                        {
                            Utils.CustomToast(this, Resources.GetString(Resource.String.NoInternetConnectAlert));
                            BindData(_lstAddConnection);
                        }

                        // The flag and the spinner are reset only after the branch above returns,
                        // so a later swipe can start a new refresh.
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

        #region UserDefineMethod

        /// <summary>
        /// Chooses which id lists to send. Each of Settings.FilterChapter and FilterCategory is
        /// used when non-null, and a null one is replaced by an empty list; with chapters set and
        /// categories null, for example, the chapter ids go with an empty category list. Every
        /// branch passes the current search text and false for the loader.
        /// </summary>
        void FilterData()
        {
            try
            {
                if (Settings.FilterChapter != null && Settings.FilterCategory != null)
                {
                    LoadApi(Settings.FilterChapter, Settings.FilterCategory, edtSearchView.Text.ToString().ToLower(), false);
                }
                else if (Settings.FilterChapter != null && Settings.FilterCategory == null)
                {
                    LoadApi(Settings.FilterChapter, new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
                else if (Settings.FilterChapter == null && Settings.FilterCategory != null)
                {
                    LoadApi(new List<int>(), Settings.FilterCategory, edtSearchView.Text.ToString().ToLower(), false);
                }
                else
                {
                    LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a SearchUserConnection request and awaits GetSearchUserConnection, then sets
        /// visibility by outcome. On success it deserializes Result into _lstAddConnection and
        /// binds it. A non-success status shows its ErrorMessage in a toast and leaves the previous
        /// list bound. A null response shows the empty view.
        /// </summary>
        private async Task LoadApi(List<int> _ChapterId, List<int> _CategoryId, string search, bool IsLoader = true)
        {
            try
            {
                using (var objUserService = new UserService())
                {
                    var ResSearch = new SearchUserConnection();
                    ResSearch.ChapterIds = _ChapterId;
                    ResSearch.CategoryIds = _CategoryId;
                    ResSearch.Search = search;

                    // Reloads pass false here so the existing list stays visible while the request
                    // is in flight.
                    if (IsLoader)
                    {
                        lnrLoader.Visibility = ViewStates.Visible;
                        lstAddConnection.Visibility = ViewStates.Gone;
                        lnrSearch.Visibility = ViewStates.Gone;
                        viewSearch.Visibility = ViewStates.Gone;
                    }

                    var response = await objUserService.GetSearchUserConnection(ResSearch);

                    // Hidden whatever the response, so the loader from the first load does not
                    // stay up.
                    lnrLoader.Visibility = ViewStates.Gone;

                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            lstAddConnection.Visibility = ViewStates.Visible;
                            lnrSearch.Visibility = ViewStates.Visible;
                            viewSearch.Visibility = ViewStates.Visible;
                            // Replaces the cached list, so the offline refresh path rebinds the
                            // newest data.
                            _lstAddConnection = Extensions.Deserialize<List<Connections>>(response.Result.ToString());
                            BindData(_lstAddConnection);

                        }
                        else
                        {
                            Utils.CustomToast(this, response.ErrorMessage);
                        }
                    }
                    else
                    {
                        lnrLoader.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        lstAddConnection.Visibility = ViewStates.Gone;
                        lnrListView.Visibility = ViewStates.Gone;
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // On an exception, brings back the list and search bar that a loader-showing call
                // hid, leaving whatever adapter was bound before.
                lnrLoader.Visibility = ViewStates.Gone;
                lstAddConnection.Visibility = ViewStates.Visible;
                lnrSearch.Visibility = ViewStates.Visible;
                viewSearch.Visibility = ViewStates.Visible;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// A non-empty list gets a new AddConnectionAdapter each time rather than an update to the
        /// old one. An empty list hides the list area and shows the no-connection message set up in
        /// OnCreate.
        /// </summary>
        private void BindData(List<Connections> connections)
        {
            try
            {
                if (connections.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Visible;
                    lstAddConnection.Visibility = ViewStates.Visible;

                    adapter = new AddConnectionAdapter(this, connections);
                    lstAddConnection.Adapter = adapter;
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstAddConnection.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Colors the toolbar, makes it the support action bar and enables the back arrow; its Home
        /// item is sent by OnOptionsItemSelected to OnBackPressed.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.BackIcon);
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
