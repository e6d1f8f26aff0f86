/*
 * Shows the user's connections in a searchable, pull-to-refresh list fetched from UserService,
 * with optional chapter and category filters. OnViewCreated wires up the views and makes a first
 * load with no filters. OnResume attaches the listeners and reloads, and OnPause detaches them.
 * Typing, clearing, refreshing and FilterData all lead to LoadApi, which sends the lowercased
 * search text with the chapter and category id lists. BindData then shows either the results or
 * the empty view. When IsFilter is set, the filter ids stored in Settings replace the empty lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Droid.Helper;

namespace CalleZo.Droid.Fragments.Connection
{
    public class AllConnectionFragment : BaseFragment
    {
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch;
        ListView lstAddConnection;
        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose;
        /// <summary>
        /// The last list received from the server. BindData reuses it when a refresh is attempted
        /// while offline.
        /// </summary>
        List<Connections> _lstAddConnection = new List<Connections>();
        AllConnectionListAdapter adapter;
        Android.Support.V4.Widget.SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Stops pull-to-refresh requests from overlapping. It is set before the load and cleared
        /// after it.
        /// </summary>
        bool refreshInProgress = false;
        View viewSearch;
        /// <summary>
        /// Set from outside. When true, every reload goes through FilterData instead of an
        /// unfiltered LoadApi.
        /// </summary>
        public bool IsFilter = false;
        bool _v;

        public AllConnectionFragment(bool v)
        {
            _v = v;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var View = inflater.Inflate(Resource.Layout.layout_add_connection, null);
            return View;
        }

        public async override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lstAddConnection = view.FindViewById<ListView>(Resource.Id.lstAddConnection);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrSearch = view.FindViewById<LinearLayout>(Resource.Id.lnrSearch);

                viewSearch = view.FindViewById<View>(Resource.Id.viewSearch);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                var txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                var txtEmptyText = view.FindViewById<TextView>(Resource.Id.txtEmptyText);
                var lblSearch = view.FindViewById<TextView>(Resource.Id.lblSearch);

                relSearchView = view.FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = view.FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = view.FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = view.FindViewById<EditText>(Resource.Id.edtSearchView);

                txtEmptyText.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmptyText.Text = Resources.GetString(Resource.String.ContactNotFound);
                txtEmptyText.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);

                // The first load uses the default IsLoader of true, so the loader covers the list
                // and search bar until the response arrives.
                await LoadApi(new List<int>(), new List<int>(), "");
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public async override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and removed in OnPause, so each one is subscribed
                // only once while the fragment is resumed.
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

                // Reloads on every resume, keeping the current search text, without showing the
                // full-screen loader.
                if (IsFilter)
                {
                    FilterData();
                }
                else
                {
                    await LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        // Call reset in pause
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
            catch (Exception ex) { Utility.LogException(ex); }
        }

        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the collapsed search bar for the text field and opens the keyboard on it.
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
                imm.ShowSoftInput(edtSearchView, Android.Views.InputMethods.ShowFlags.Implicit);

            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                // A tap on close first clears any text. A tap when the field is already empty
                // collapses the search bar and hides the keyboard.
                if (string.IsNullOrEmpty(edtSearchView.Text))
                {
                    lnrSearchView.Visibility = ViewStates.Visible;
                    relSearchView.Visibility = ViewStates.Gone;
                    Utils.HideKeyboard(edtSearchView);
                }
                else
                {
                    // Clearing the text raises TextChanged, which reloads the list with an empty
                    // search.
                    edtSearchView.Text = string.Empty;
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        /// <summary>
        /// Runs on every keystroke, so each change sends a new request with the lowercased text.
        /// </summary>
        private async void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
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
            catch (Exception ex) { Utility.LogException(ex); }
        }

        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A pull that arrives while a refresh is running is ignored.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        // When offline, the cached list is rebound instead of calling the server,
                        // so the previous results stay on screen.
                        if (Utils.IsNetworkAvailable)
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
                        else
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.network_error_msg));
                            BindData(_lstAddConnection);
                        }
                        // On the unfiltered path the await means this runs after the reload has
                        // finished. FilterData starts its load without waiting for it.
                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                            swipeRefreshLayout.Refreshing = false;
                    }
                    catch (Exception ex) { Utility.LogException(ex); }
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public void FilterData()
        {
            try
            {
                // Each filter that is missing in Settings becomes an empty list. For example, a
                // chapter filter of [3] with no category filter sends chapter ids [3] and category
                // ids [].
                if (Settings.FilterChapter != null && Settings.FilterCategory != null)
                {
                    // Shown here because LoadApi is called with IsLoader false and only hides the
                    // loader when it finishes.
                    lnrLoader.Visibility = ViewStates.Visible;
                    // LoadApi is started without being awaited, so FilterData returns before the
                    // response arrives.
                    LoadApi(Settings.FilterChapter, Settings.FilterCategory, edtSearchView.Text.ToString().ToLower(), false);
                }
                else if (Settings.FilterChapter != null && Settings.FilterCategory == null)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    LoadApi(Settings.FilterChapter, new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
                else if (Settings.FilterChapter == null && Settings.FilterCategory != null)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    LoadApi(new List<int>(), Settings.FilterCategory, edtSearchView.Text.ToString().ToLower(), false);
                }
                else
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    LoadApi(new List<int>(), new List<int>(), edtSearchView.Text.ToString().ToLower(), false);
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Sends the id lists and the search text, and on success replaces _lstAddConnection and
        /// rebinds the list. With IsLoader true, the list and search bar are hidden and the loader
        /// is shown during the call. With false, the current list stays visible. A non-success
        /// status shows the server's error message as a toast, and a null response shows the empty
        /// view.
        /// </summary>
        private async Task LoadApi(List<int> _ChapterId, List<int> _CategoryId, string search, bool IsLoader = true)
        {
            try
            {
                using (var objUserService = new UserService())
                {
                    var param = new SearchUserConnection();
                    param.ChapterIds = _ChapterId;
                    param.CategoryIds = _CategoryId;
                    param.Search = search;


                    if (IsLoader)
                    {
                        lnrLoader.Visibility = ViewStates.Visible;
                        lstAddConnection.Visibility = ViewStates.Gone;
                        lnrSearch.Visibility = ViewStates.Gone;
                        viewSearch.Visibility = ViewStates.Gone;
                    }


                    JResponse response = await objUserService.GetSearchUserConnection(param);

                    // Hidden on every completed call, including calls where FilterData showed it.
                    lnrLoader.Visibility = ViewStates.Gone;

                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            lstAddConnection.Visibility = ViewStates.Visible;
                            lnrSearch.Visibility = ViewStates.Visible;
                            viewSearch.Visibility = ViewStates.Visible;
                            // The response's Result is turned into a string and then deserialised
                            // into the connection list.
                            _lstAddConnection = response.Result.ToString().Deserialize<List<Connections>>();
                            BindData(_lstAddConnection);
                        }
                        else
                        {
                            Utils.CustomToast(Activity, response.ErrorMessage);
                        }
                    }
                    else
                    {
                        lnrLoader.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        lstAddConnection.Visibility = ViewStates.Gone;
                        lnrListView.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the loader is removed and the list and search bar are shown
                // again, with whatever was bound before.
                lnrLoader.Visibility = ViewStates.Gone;
                lstAddConnection.Visibility = ViewStates.Visible;
                lnrSearch.Visibility = ViewStates.Visible;
                viewSearch.Visibility = ViewStates.Visible;
                Utility.LogException(ex);
            }
        }

        private void BindData(List<Connections> connections)
        {
            try
            {
                // An empty result shows the empty view and hides the list area.
                if (connections.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Visible;
                    lstAddConnection.Visibility = ViewStates.Visible;
                    // A new adapter is created on every bind instead of updating the existing one.
                    adapter = new AllConnectionListAdapter(Activity, connections);
                    lstAddConnection.Adapter = adapter;
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstAddConnection.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
    }
}
