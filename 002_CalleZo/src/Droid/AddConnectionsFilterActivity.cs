/*
 * Builds a two-pane filter screen. The left list holds one row per kind of filter ("Category" and
 * "Chapter"), and the right list holds the named items of the selected kind. Items come from the
 * local Category and Chapter tables, sorted by name. OnCreate copies the saved ids from Settings
 * into FilterCategory and FilterChapter, builds the lists with BindData, and opens the first kind.
 * Handlers are attached in OnResume and removed in OnPause. The search box narrows the right list,
 * pull-to-refresh fetches fresh data and rebuilds, Apply writes the ids back to Settings and
 * returns Result.Ok, and Clear empties them without leaving.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AddConnectionsFilterActivity : BaseActivity
    {
        /// <summary>
        /// Flat list of every filter item from both tables, each tagged "Category" or "Chapter" in
        /// its Category field; BindData fills it once and RefreshData clears and refills it.
        /// </summary>
        List<ConnectionFilter> _lstConnectionfilter = new List<ConnectionFilter>();
        /// <summary>
        /// One representative item per tag, in the order the tags first appear in
        /// _lstConnectionfilter; its positions match the rows of lstCategory, so
        /// LstCategory_ItemClick indexes it with e.Position.
        /// </summary>
        List<ConnectionFilter> _lstConnectionfilterCategory = new List<ConnectionFilter>();
        private Android.Support.V7.Widget.Toolbar toolbar;
        private LinearLayout lnrSearchView;
        private LinearLayout lnrEmptyView;
        private ListView lstCategory;
        private ListView lstCategoryDetails;
        private RelativeLayout relSearchView;
        private EditText edtSearchView;
        private ImageView imgClose;
        private TextView txtClear;
        private TextView txtApply;
        private ConnectionsFilterCategoryAdapter connectionfiltercategoryadapter;
        private ConnectionsFilterCategoryDetailsAdapter connectionsfiltercategorydetailsadapter;
        /// <summary>
        /// Working copy of the selected ids, seeded from Settings in OnCreate; only BtnApply_Click
        /// assigns it back, so leaving with Back or Home does not change Settings.
        /// </summary>
        public List<int> FilterCategory = new List<int>();
        public List<int> FilterChapter = new List<int>();
        /// <summary>
        /// Unsearched items of the kind shown in the right pane, set by BindCategoryDetailsData;
        /// typing always filters this list, never the adapter's current rows, so deleting
        /// characters widens the results again.
        /// </summary>
        private List<ConnectionFilter> _lstFilterDetails;

        private SwipeRefreshLayout swipeRefreshLayout;

        /// <summary>
        /// Set while a refresh is awaiting its service calls; pull events that arrive in the
        /// meantime are ignored.
        /// </summary>
        private bool refreshInProgress;

        /// <summary>
        /// Tag ("Category" or "Chapter") of the kind shown in the right pane; RefreshData rebuilds
        /// the same pane from it.
        /// </summary>
        private string SelectCategory;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.AddConnectionsFilterLayout);
                //Initialize toolbar
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);
                TextView title = FindViewById<TextView>(Resource.Id.title);

                // SetUpActionBar uses the toolbar field, so the toolbar lookup must come first.
                SetUpActionBar();
                // The built-in title is blanked so only the custom title TextView shows.
                this.SupportActionBar.Title = string.Empty;

                title.Text = this.Resources.GetString(Resource.String.lblConnectionLocator);
                title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                //Initiate Listview
                lstCategory = FindViewById<ListView>(Resource.Id.lstCategory);
                lstCategoryDetails = FindViewById<ListView>(Resource.Id.lstCategoryDetails);

                //Initiate Widget
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);

                //Initiate linear layout
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                //Initiate Textview
                TextView txtEmptyIcon = FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmpty = FindViewById<TextView>(Resource.Id.txtEmpty);
                txtClear = FindViewById<TextView>(Resource.Id.txtClear);
                txtApply = FindViewById<TextView>(Resource.Id.txtApply);

                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                ImageView imgSearch = FindViewById<ImageView>(Resource.Id.imgSearch);
                imgSearch.SetColorFilter(this.Resources.GetColor(Resource.Color.iconpurple));

                // AddRange copies the saved ids into this activity's own lists; a null saved value
                // leaves the matching list empty.
                if (Settings.FilterChapter != null)
                {
                    FilterChapter.AddRange(Settings.FilterChapter);
                }
                if (Settings.FilterCategory != null)
                {
                    FilterCategory.AddRange(Settings.FilterCategory);
                }

                // BindData must fill _lstConnectionfilter before the check below; if both tables
                // are empty, no details are bound and SelectCategory stays null.
                BindData();
                if (_lstConnectionfilter.Count > 0)
                {
                    // Categories are added before chapters, so the first item's tag is "Category"
                    // whenever any category exists. With 3 categories and 2 chapters, the right
                    // pane opens on the categories; with 0 categories and 2 chapters, it opens on
                    // "Chapter".
                    BindCategoryDetailsData(_lstConnectionfilter[0].Category);
                    this.SelectCategory = _lstConnectionfilter[0].Category;
                }

                txtEmpty.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmpty.Text = this.Resources.GetString(Resource.String.lblNoConnections);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                // The empty-view icon is a glyph looked up by key and drawn in the FontAwesome
                // typeface set on the next line.
                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);

                title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtApply.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtClear.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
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
                // Each handler is attached here and detached in OnPause in matching pairs, so it
                // is hooked exactly once while the activity is in the foreground; a new handler
                // needs a line in both methods.
                lstCategory.ItemClick += LstCategory_ItemClick;
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                txtApply.Click += BtnApply_Click;
                txtClear.Click += TxtClear_Click;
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
                lstCategory.ItemClick -= LstCategory_ItemClick;
                lnrSearchView.Click -= LnrSearchView_Click;
                imgClose.Click -= ImgClose_Click;
                edtSearchView.TextChanged -= EdtSearchView_TextChanged;
                txtApply.Click -= BtnApply_Click;
                txtClear.Click -= TxtClear_Click;
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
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
                // Handle the action bar buttons
                switch (item.ItemId)
                {
                    // Home is the up arrow enabled in SetUpActionBar and acts like Back.
                    case Android.Resource.Id.Home:
                        {
                            OnBackPressed();
                            return true;
                        }
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                // After a logged failure the item is still passed to the base class.
                return base.OnOptionsItemSelected(item);
            }

        }

        public override void OnBackPressed()
        {
            try
            {
                // No result is set and Settings is not written, so unapplied changes are dropped;
                // ExitAnim then plays the closing transition.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region  "SwipeRefreshLayout_Refresh"

        /// <summary>
        /// async void event handler: every exception, including those from the awaited services, is
        /// caught and logged here because nothing else could observe it.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    // Online, both services fetch fresh data before RefreshData rereads the local
                    // tables. Offline, a toast is shown and the pane is rebuilt from what is
                    // already stored.
                    if (Utils.IsNetworkAvailable)
                    {
                        //Refresh Category Data....
                        using (CategoryService objChategory = new CategoryService())
                        {
                            await objChategory.GetCategory(false);
                        }

                        //Refresh Chapter Data....
                        using (ChapterService objChapter = new ChapterService())
                        {
                            await objChapter.GetChapter(0, false);
                        }

                        //Bind Data....
                        RefreshData();
                    }
                    else
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.errorInternetConnection));
                        RefreshData();
                    }

                    refreshInProgress = false;

                    // The spinner is stopped only after both fetches and the rebuild have
                    // finished.
                    if (swipeRefreshLayout != null)
                    {
                        swipeRefreshLayout.Refreshing = false;
                    }

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region  "RefreshData"
        private void RefreshData()
        {
            try
            {
                // Refills the flat list the same way BindData does, but the left adapter and
                // _lstConnectionfilterCategory are not rebuilt, so the left pane keeps its earlier
                // rows.
                _lstConnectionfilter.Clear();

                // Add Category Item....
                List<Category> lstCategory = SQLClient<Category>.Instance.GetAll();
                lstCategory = lstCategory.OrderBy(x => x.Name).ToList();
                foreach (Category item in lstCategory)
                {
                    _lstConnectionfilter.Add(new ConnectionFilter
                    {
                        Id = item.CategoryId,
                        Category = "Category",
                        CategoryName = item.Name,
                        IsChecked = false
                    });
                }

                // Add Chapter Item....
                List<Chapter> lstChapter = SQLClient<Chapter>.Instance.GetAll();
                lstChapter = lstChapter.OrderBy(x => x.Name).ToList();
                foreach (Chapter item in lstChapter)
                {
                    _lstConnectionfilter.Add(new ConnectionFilter
                    {
                        Id = item.ChapterId,
                        Category = "Chapter",
                        CategoryName = item.Name,
                        IsChecked = false
                    });
                }

                //Search
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    Dictionary<string, List<ConnectionFilter>> subMenuCategories = _lstConnectionfilter.GroupBy(x => x.Category)
                    .ToDictionary(t => t.Key, t => t.Select(x => x).ToList());

                    List<ConnectionFilter> lstMember = subMenuCategories[this.SelectCategory].ToList();

                    // Case-insensitive substring match: the text "net" keeps "Network" and
                    // "INTERNET" but drops "Nexus".
                    List<ConnectionFilter> lstmember = lstMember.Where(x => x.CategoryName.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                    SearchCategoryDetails(lstmember);
                }
                else
                {
                    BindCategoryDetailsData(this.SelectCategory);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region "Events"

        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the collapsed search bar for the edit field, focuses it and asks the input
                // method to show the keyboard.
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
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
                // Two-step close: a tap with text present only clears it, which raises TextChanged
                // and restores the full list. A tap on an empty field collapses the search bar and
                // hides the keyboard.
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

        private void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    // Filters _lstFilterDetails, the full list of the current kind, with the same
                    // case-insensitive substring test used in RefreshData; empty text shows that
                    // full list.
                    List<ConnectionFilter> lstMember = _lstFilterDetails.Where(x => x.CategoryName.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                    SearchCategoryDetails(lstMember);
                }
                else
                {
                    SearchCategoryDetails(_lstFilterDetails);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void TxtClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the working lists are emptied; Settings keeps the old ids until Apply is
                // tapped. The current rows are then passed back to the adapter so it redraws them.
                if (FilterChapter != null)
                {
                    FilterChapter.Clear();
                }
                if (FilterCategory != null)
                {
                    FilterCategory.Clear();
                }
                SearchCategoryDetails(_lstFilterDetails);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Stores the working lists in Settings and returns Result.Ok to the caller before
                // closing.
                Settings.FilterChapter = FilterChapter;
                Settings.FilterCategory = FilterCategory;
                SetResult(Result.Ok);
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        private void LstCategory_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (connectionfiltercategoryadapter != null)
                {
                    // e.Position indexes _lstConnectionfilterCategory, the same list the left
                    // adapter was built from, so the tag read here is the tag of the tapped row.
                    connectionfiltercategoryadapter.SetSelection(_lstConnectionfilterCategory[e.Position].Category);
                }
                //Bind categories details data
                BindCategoryDetailsData(_lstConnectionfilterCategory[e.Position].Category);
                this.SelectCategory = _lstConnectionfilterCategory[e.Position].Category;

                // The search is reset on every kind switch. BindCategoryDetailsData runs first, so
                // the TextChanged raised by clearing the text filters the new kind's list and
                // shows it in full.
                edtSearchView.Text = string.Empty;
                lnrSearchView.Visibility = ViewStates.Visible;
                relSearchView.Visibility = ViewStates.Gone;
                Utils.HideKeyboard(edtSearchView);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void BindData()
        {
            try
            {
                // Add Category Item....
                List<Category> lstCategory = SQLClient<Category>.Instance.GetAll();
                lstCategory = lstCategory.OrderBy(x => x.Name).ToList();
                foreach (Category item in lstCategory)
                {
                    _lstConnectionfilter.Add(new ConnectionFilter
                    {
                        Id = item.CategoryId,
                        Category = "Category",
                        CategoryName = item.Name,
                        IsChecked = false
                    });
                }

                // Add Chapter Item....
                List<Chapter> lstChapter = SQLClient<Chapter>.Instance.GetAll();
                lstChapter = lstChapter.OrderBy(x => x.Name).ToList();
                foreach (Chapter item in lstChapter)
                {
                    _lstConnectionfilter.Add(new ConnectionFilter
                    {
                        Id = item.ChapterId,
                        Category = "Chapter",
                        CategoryName = item.Name,
                        IsChecked = false
                    });
                }

                // ToLookup groups items by tag in order of first appearance, and First keeps one
                // item per tag. For example, categories A and B plus chapter C give [A
                // ("Category"), C ("Chapter")], which becomes the left pane's rows.
                if (_lstConnectionfilter.Count > 0)
                {
                    List<ConnectionFilter> lstNewMem = new List<ConnectionFilter>(_lstConnectionfilter
                    .ToLookup(p => p.Category)
                    .Select(coll => coll.First())
                    .ToList());
                    _lstConnectionfilterCategory = lstNewMem;
                    connectionfiltercategoryadapter = new ConnectionsFilterCategoryAdapter(this, lstNewMem);
                    this.lstCategory.Adapter = connectionfiltercategoryadapter;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void BindCategoryDetailsData(string selectcategory)
        {
            try
            {

                // Regroups all items by tag and takes the list for selectcategory. A tag with no
                // items is absent from the dictionary, so the indexer throws KeyNotFoundException;
                // it is logged and the pane stays as it was.
                Dictionary<string, List<ConnectionFilter>> subMenuCategories = _lstConnectionfilter.GroupBy(x => x.Category)
                                    .ToDictionary(t => t.Key, t => t.Select(x => x).ToList());
                _lstFilterDetails = subMenuCategories[selectcategory];
                if (_lstFilterDetails.Count > 0)
                {
                    // The details adapter is created once, on the first bind, and afterwards
                    // reused through UpdateItem so the ListView keeps the same adapter.
                    if (connectionsfiltercategorydetailsadapter == null)
                    {
                        connectionsfiltercategorydetailsadapter = new ConnectionsFilterCategoryDetailsAdapter(this, _lstFilterDetails);
                        lstCategoryDetails.Adapter = connectionsfiltercategorydetailsadapter;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                        lstCategoryDetails.Visibility = ViewStates.Visible;

                    }
                    else
                    {
                        connectionsfiltercategorydetailsadapter.UpdateItem(_lstFilterDetails);
                        lnrEmptyView.Visibility = ViewStates.Gone;
                        lstCategoryDetails.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstCategoryDetails.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Shows the rows it is given with the same adapter and empty-view logic as
        /// BindCategoryDetailsData, but leaves _lstFilterDetails untouched, so search results never
        /// become the base of the next search.
        /// </summary>
        private void SearchCategoryDetails(List<ConnectionFilter> lstMember)
        {
            try
            {
                if (lstMember.Count > 0)
                {
                    if (connectionsfiltercategorydetailsadapter == null)
                    {
                        connectionsfiltercategorydetailsadapter = new ConnectionsFilterCategoryDetailsAdapter(this, lstMember);
                        lstCategoryDetails.Adapter = connectionsfiltercategorydetailsadapter;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                        lstCategoryDetails.Visibility = ViewStates.Visible;

                    }
                    else
                    {
                        connectionsfiltercategorydetailsadapter.UpdateItem(lstMember);
                        lnrEmptyView.Visibility = ViewStates.Gone;
                        lstCategoryDetails.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // No matches shows the "no connections" view with the frown icon instead of
                    // the list.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lstCategoryDetails.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void SetUpActionBar()
        {
            try
            {
                // SetSupportActionBar has to run before SupportActionBar is used for the up-arrow
                // settings below, here and in OnCreate.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                this.toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                this.SupportActionBar.SetHomeButtonEnabled(true);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                this.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_arrow);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }
    }
}
