/*
 * Shows one tab of connections, choosing rows from the local SQLClient store by comparing each
 * row's ChapterId with Settings.ChapterId: MyChapter takes the matching rows and any other
 * ConnectionType takes the rest. BindData reads and sorts that subset into _lstConnections and
 * feeds the list adapter; LoadApi calls UserService.GetAllConnections and, on success, runs
 * BindData again to re-read the store. The search box filters _lstConnections in memory through
 * EditBindData without replacing it, so clearing the text restores the full tab. Click, text and
 * refresh handlers are attached in OnResume and removed in OnPause, and refreshInProgress keeps
 * swipe refreshes from overlapping.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;

using Android.Widget;
using Android.Support.V4.Widget;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Webkit;
using System.Linq;

namespace CalleZo.Droid
{
    public class ConnectionTabFragment : BaseFragment
    {
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrSearch, lnrListView;
        RelativeLayout relSearchView;
        ListView lstConnections;
        /// <summary>
        /// Sorted rows of this tab as last read by BindData; search results are always taken from
        /// this list.
        /// </summary>
        List<Connections> _lstConnections = new List<Connections>();
        public LeftMenu eventFeature;
        ImageView imgClose;
        EditText edtSearchView;
        /// <summary>
        /// Created on the first bind with rows, then reused through UpdateListItems for every later
        /// bind or search.
        /// </summary>
        ConnectionsAdapter adapter;
        ConnectionType connectionType;
        View viewSearch;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// True while a swipe refresh is awaiting LoadApi; further swipes in that time are ignored.
        /// </summary>
        bool refreshInProgress = false;
        public ConnectionTabFragment(ConnectionType connectionType)
        {
            this.connectionType = connectionType;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ConnectionTabsLayout, null);
            return view;
        }
        /// <summary>
        /// Runs as async void, so an exception after the first await is only caught by the catch
        /// here and nothing awaits the load.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                // All views must be looked up before BindData or LoadApi run below, because both
                // change their visibility.
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lstConnections = view.FindViewById<ListView>(Resource.Id.lstConnections);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                lnrSearchView = view.FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                lnrSearch = view.FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                TextView txtSearch = view.FindViewById<TextView>(Resource.Id.txtSearch);
                relSearchView = view.FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                imgClose = view.FindViewById<ImageView>(Resource.Id.imgClose);
                viewSearch = view.FindViewById<View>(Resource.Id.viewSearch);
                TextView txtNoData = view.FindViewById<TextView>(Resource.Id.txtNoData);
                TextView txtFrown = view.FindViewById<TextView>(Resource.Id.txtFrown);
                txtNoData.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtFrown.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtNoData.Text = Resources.GetString(Resource.String.no_data_text);
                txtNoData.SetTextColor(Utils.TopNavBackgroundColor);
                txtFrown.SetTextColor(Utils.TopNavBackgroundColor);
                txtFrown.Text = Strings.GetString("Frown");
                edtSearchView = view.FindViewById<EditText>(Resource.Id.edtSearchView);
                edtSearchView.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtSearch.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);

                // The count covers every stored row, not just this tab's subset, so a store
                // holding only the other tab's rows still takes the cached path and may show this
                // tab's empty view.
                var connections = SQLClient<Connections>.Instance.GetAll().ToList();
                if (connections.Count > 0)
                {
                    // Cached rows are shown at once; the network refresh that follows is started
                    // without await, so the list is rebound again when it finishes.
                    BindData();
                    if (Utils.IsNetworkAvailable)
                        LoadApi();
                }
                else
                {
                    // With nothing stored, the list and search bar stay hidden behind the loader
                    // until LoadApi finishes and restores them.
                    lstConnections.Visibility = ViewStates.Gone;
                    lnrSearch.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;
                    viewSearch.Visibility = ViewStates.Gone;
                    if (connectionType == ConnectionType.MyChapter)
                    {
                        await LoadApi();
                    }
                    else
                    {
                        await LoadApi();
                    }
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
                // Handlers are attached here and removed in OnPause, so each is attached once per
                // resume.
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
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
        /// <summary>
        /// Swaps the collapsed search row for the text box, focuses it and asks the input method to
        /// show the keyboard.
        /// </summary>
        void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                imm.ShowSoftInput(edtSearchView, Android.Views.InputMethods.ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Works in two stages: with text present the first tap only clears it, which raises
        /// TextChanged and restores the full list; a tap on an empty box collapses the search row
        /// and hides the keyboard.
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
        /// Matching is a case-insensitive substring test on Name, CompanyName or AboutMe, skipping
        /// null fields; for example typing "ann" keeps a row named "Joanna" or one whose
        /// CompanyName is "Annex", and drops a row whose three fields are null.
        /// </summary>
        void EdtSearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    var connections = _lstConnections.Where
                    (
                       x => (((x.Name != null) && (x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower()))) ||
                       ((x.CompanyName != null) && (x.CompanyName.ToLower().Contains(edtSearchView.Text.ToString().ToLower()))) ||
                       ((x.AboutMe != null) && (x.AboutMe.ToLower().Contains(edtSearchView.Text.ToString().ToLower()))))
                    ).ToList();
                    EditBindData(connections);
                }
                else
                {
                    // Empty text rebinds the whole tab list from the last BindData, not a fresh
                    // read of the store.
                    EditBindData(_lstConnections);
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
                // Guard against a second refresh starting while the first is still awaiting the
                // network.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            if (connectionType == ConnectionType.MyChapter)
                            {
                                await LoadApi();
                            }
                            else
                            {
                                await LoadApi();
                            }
                        }
                        else
                        {
                            // Offline, the user is told so and the list is rebound from the local
                            // store instead.
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.no_internet));
                            BindData();
                        }
                        // The flag and spinner are reset only on this success path; the null check
                        // on the layout keeps this line from throwing.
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
        /// <summary>
        /// Whatever the outcome, the loader is hidden once the call returns; the service is
        /// disposed at the end of the using block.
        /// </summary>
        private async System.Threading.Tasks.Task LoadApi()
        {
            try
            {
                using (var objUserService = new UserService())
                {
                    // Requests all connections with the argument false; both tabs issue this same
                    // call and differ only in how BindData filters rows.
                    var response = await objUserService.GetAllConnections(false);
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (response != null)
                    {
                        lstConnections.Visibility = ViewStates.Visible;
                        lnrSearch.Visibility = ViewStates.Visible;
                        viewSearch.Visibility = ViewStates.Visible;
                        // On a non-success status the message is shown as a toast and the list
                        // keeps whatever it already displays.
                        if (response.Status == StatusType.Success)
                        {
                            BindData();
                        }
                        else
                        {
                            Utils.CustomToast(Activity, response.ErrorMessage);
                        }
                    }
                    else
                    {
                        // A null response shows the empty view in place of the list.
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        lnrListView.Visibility = ViewStates.Gone;
                        lstConnections.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the list and search bar are made visible again so the screen
                // does not stay stuck on the loader.
                lnrLoader.Visibility = ViewStates.Gone;
                lstConnections.Visibility = ViewStates.Visible;
                lnrSearch.Visibility = ViewStates.Visible;
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Displays a search result without touching _lstConnections: it sorts the given rows by
        /// Name, shows the empty view when none match, and otherwise creates or updates the shared
        /// adapter.
        /// </summary>
        private void EditBindData(List<Connections> connection)
        {
            try
            {
                if (connection.Count > 0)
                {
                    connection = connection.OrderBy(x => x.Name).ToList();
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Visible;
                    lstConnections.Visibility = ViewStates.Visible;
                    if (adapter == null)
                    {
                        adapter = new ConnectionsAdapter(Activity, connection);
                        lstConnections.Adapter = adapter;
                    }
                    else
                    {
                        adapter.UpdateListItems(connection);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrListView.Visibility = ViewStates.Gone;
                    lstConnections.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Re-reads the whole local store each time and keeps only this tab's rows, so the two tab
        /// types show complementary subsets by ChapterId.
        /// </summary>
        private void BindData()
        {
            try
            {
                if (connectionType == ConnectionType.MyChapter)
                {
                    _lstConnections = SQLClient<Connections>.Instance.GetAll().Where(x => x.ChapterId.Equals(Settings.ChapterId)).ToList();
                }
                else
                {
                    _lstConnections = SQLClient<Connections>.Instance.GetAll().Where(x => !x.ChapterId.Equals(Settings.ChapterId)).ToList();
                }
                if (_lstConnections.Count > 0)
                {
                    // Sorting by Name with the default comparer places rows with a null Name
                    // first.
                    _lstConnections = _lstConnections.OrderBy(x => x.Name).ToList();
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Visible;
                    lstConnections.Visibility = ViewStates.Visible;
                    if (adapter == null)
                    {
                        adapter = new ConnectionsAdapter(Activity, _lstConnections);
                        lstConnections.Adapter = adapter;
                    }
                    else
                    {
                        adapter.UpdateListItems(_lstConnections);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrListView.Visibility = ViewStates.Gone;
                    lstConnections.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
