/*
 * Shows a searchable list of categories and returns the one the user picks. The initial list is
 * parsed from JSON in the "Proffesional" intent extra; if that list is empty, OnResume loads
 * categories through CategoryService and then reads them from the local SQL store, sorted by name.
 * Search text filters the full list by a case-insensitive substring of Name, and BindData either
 * refreshes the shared adapter or shows the empty view. CheckData records the chosen category and
 * reveals the confirm menu item. Choosing that item returns the category serialized under
 * "ObjPreffesional" with Result.Ok. Event handlers are attached in OnResume and detached in
 * OnPause, and pull-to-refresh reloads without the full-screen loader, guarded by
 * refreshInProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProffesionalActivity : BaseActivity
    {
        #region Variables

        Toolbar toolbar;
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch;
        ListView lstMemberSelection;
        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose;
        View viewSearch;
        /// <summary>
        /// Unfiltered source list; search results are derived copies, and only LoadAPI replaces
        /// this list.
        /// </summary>
        List<Category> _lstProffesional = new List<Category>();
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItems, so the
        /// ListView keeps one adapter.
        /// </summary>
        ProffesionalAdapter adapter;
        /// <summary>
        /// Confirm-selection menu item; it stays null until OnCreateOptionsMenu has run.
        /// </summary>
        IMenuItem MemberItem;
        /// <summary>
        /// Currently chosen category; LoadAPI re-marks it by CategoryId after a reload, and the
        /// confirm action serializes it.
        /// </summary>
        Category objProffesional;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Prevents overlapping refreshes when several pull gestures arrive before a load finishes.
        /// </summary>
        bool refreshInProgress;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_proffesional);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtTitleMemberShipBenefits = FindViewById<TextView>(Resource.Id.txtTitleMemberShipBenefits);
                SetUpActionBar();
                // The toolbar title is blanked because the separate title TextView shows the
                // heading.
                SupportActionBar.Title = string.Empty;
                txtTitleMemberShipBenefits.Text = Resources.GetString(Resource.String.lbl_ProfessionalCategory);
                txtTitleMemberShipBenefits.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                // Expects a JSON array of Category objects; any IsSelected flags in it decide the
                // initial selection below.
                _lstProffesional = JsonConvert.DeserializeObject<List<Category>>(Intent.GetStringExtra("Proffesional"));
                lstMemberSelection = FindViewById<ListView>(Resource.Id.lstMemberSelection);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyIcon = FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmptyMessage = FindViewById<TextView>(Resource.Id.txtEmptyMessage);
                TextView txtClubsCount = FindViewById<TextView>(Resource.Id.txtClubsCount);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                LinearLayout lnrInviteButton = FindViewById<LinearLayout>(Resource.Id.lnrInviteButton);
                View viewInvite = FindViewById<View>(Resource.Id.viewInvite);
                // This screen reuses a layout that has an invite row, so the row and its divider
                // are hidden.
                lnrInviteButton.Visibility = ViewStates.Gone;
                viewInvite.Visibility = ViewStates.Gone;
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                //do this to set the color of the progress indicator.
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                txtEmptyMessage.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyMessage.Text = Resources.GetString(Resource.String.lbl_searchText);
                txtEmptyMessage.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);
                txtTitleMemberShipBenefits.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                // An empty list is not bound here; OnResume will fetch from the service instead.
                if (_lstProffesional.Count > 0)
                {
                    BindData(_lstProffesional);
                }
                // The first item already flagged IsSelected becomes the current choice, so
                // confirming without a new tap returns it.
                int Index = _lstProffesional.FindIndex(x => x.IsSelected == true);
                if (Index != -1)
                {
                    objProffesional = _lstProffesional[Index];
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Because the load is awaited first, the click, text and refresh handlers are attached
        /// only after the initial fetch completes.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Fetches only when the intent supplied no categories.
                if (_lstProffesional.Count == 0)
                {
                    await LoadAPI();
                }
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
            try
            {
                MenuInflater.Inflate(Resource.Menu.member_selection, menu);
                MemberItem = menu.FindItem(Resource.Id.menu_member_selection);
                // The confirm item starts visible only if some category is already selected;
                // CheckData shows it later otherwise.
                MemberItem.SetVisible(_lstProffesional.Any(x => x.IsSelected == true) ? true : false);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return base.OnCreateOptionsMenu(menu);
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
                    // Returns the selection to the caller; if objProffesional is null, JsonConvert
                    // writes the text "null".
                    case Resource.Id.menu_member_selection:
                        {
                            Intent objIntent = new Intent();
                            objIntent.PutExtra("ObjPreffesional", JsonConvert.SerializeObject(objProffesional));
                            SetResult(Result.Ok, objIntent);
                            this.Finish();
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
        #region Event
        /// <summary>
        /// Swaps the collapsed search bar for the edit box and opens the soft keyboard on it.
        /// </summary>
        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager keyboard = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                keyboard.ShowSoftInput(edtSearchView, ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Acts in two stages: with text present, the first tap clears it, which raises TextChanged
        /// and rebinds the full list; a tap with empty text collapses the search and hides the
        /// keyboard.
        /// </summary>
        private void ImgClose_Click(object sender, EventArgs e)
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
        private void EdtSearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    // Names are lowercased on both sides, so "den" matches "Dentist"; items with a
                    // null or empty Name are never shown while searching.
                    var lstfilteredProffesional = _lstProffesional.Where(x => !string.IsNullOrEmpty(x.Name) && x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                    BindData(lstfilteredProffesional);
                }
                else
                {
                    BindData(_lstProffesional);
                }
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
                // A refresh that arrives while one is running is ignored rather than queued.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            // Passes false because the swipe spinner already shows progress;
                            // LoadAPI rebinds with the current filter on its own.
                            await LoadAPI(false);
                        }
                        else
                        {
                            // Offline, the existing list is rebound with the same filter as the
                            // search box so the view stays consistent.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.lbl_network_error));
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var lstfilteredProffesional = _lstProffesional.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                                BindData(lstfilteredProffesional);
                            }
                            else
                            {
                                BindData(_lstProffesional);
                            }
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
        #endregion

        #region Method
        /// <summary>
        /// Shows the loader only when IsLoader is true, then calls GetCategory(false) and hides the
        /// loader. A null response leaves the list unchanged, and a failure status shows its
        /// ErrorMessage in a toast. On success the list is rebuilt from the local store. Rebinding
        /// runs after the try block, so it happens even when the call throws.
        /// </summary>
        private async Task LoadAPI(bool IsLoader = true)
        {
            try
            {
                using (CategoryService objChategory = new CategoryService())
                {
                    if (IsLoader)
                    {
                        lnrLoader.Visibility = ViewStates.Visible;
                    }
                    var item = await objChategory.GetCategory(false);
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (item != null)
                    {
                        if (item.Status == StatusType.Success)
                        {
                            // The new list comes from the local Category table, not from the
                            // response object, and is ordered by Name.
                            _lstProffesional = SQLClient<Category>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                            // The reloaded objects are new instances, so the previous choice is
                            // found by CategoryId and re-flagged; -1 means no choice or no match.
                            var IndexOfSelected = objProffesional == null ? -1 : _lstProffesional.FindIndex(x => x.CategoryId == objProffesional.CategoryId);
                            if (IndexOfSelected != -1)
                            {
                                _lstProffesional[IndexOfSelected].IsSelected = true;
                            }
                        }
                        else
                            Utils.CustomToast(this, item.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
            // Reapplies the current search text so a reload does not discard the user's filter.
            if (!string.IsNullOrEmpty(edtSearchView.Text))
            {
                var lstfilteredProffesional = _lstProffesional.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                BindData(lstfilteredProffesional);
            }
            else
            {
                BindData(_lstProffesional);
            }
        }
        /// <summary>
        /// An empty list switches to the empty-state view; otherwise the list is shown and the
        /// single adapter is created once or updated in place.
        /// </summary>
        void BindData(List<Category> lstOfProffesional)
        {
            try
            {
                if (lstOfProffesional.Count > 0)
                {
                    if (adapter == null)
                    {
                        adapter = new ProffesionalAdapter(this, lstOfProffesional);
                        lstMemberSelection.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        adapter.UpdateItems(lstOfProffesional);
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    lnrListView.Visibility = ViewStates.Gone;
                    lstMemberSelection.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Called with the chosen category; MemberItem must already exist from OnCreateOptionsMenu
        /// for the confirm item to appear.
        /// </summary>
        public void CheckData(Category objProffesional)
        {
            try
            {
                MemberItem.SetVisible(true);
                this.objProffesional = objProffesional;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Leaving without confirming sets no result, and the exit animation is applied after
        /// finishing.
        /// </summary>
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
        /// <summary>
        /// Applies the app's top-bar colors, installs the toolbar as the support action bar and
        /// enables the back arrow that OnOptionsItemSelected handles as Home.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.nav_back_arrow_blue);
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
