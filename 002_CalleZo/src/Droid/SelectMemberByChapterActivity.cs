/*
 * Lets the user pick one member of a chapter and hands that member back to the calling activity.
 * OnCreate reads the chapter passed as JSON in the intent. LoadApi then fetches its members, and
 * DbData re-marks the previously chosen name. BindData drops one reserved entry, sorts the list on
 * the first bind and feeds the adapter. The search box and pull-to-refresh filter the same
 * in-memory list by case-insensitive name substring, falling back to the full list when the text
 * is empty. CheckData records the choice and reveals the apply action, which returns the member as
 * JSON with Result.Ok.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections.Generic;
using System.Net.Http;
using Android.Net;
using Android.Runtime;
using CalleZo.Droid.Helper;
using Android.Support.Design.Widget;
using Plugin.CurrentActivity;
using Plugin.Permissions;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-locked. The apply action returns its data through SetResult, so a caller gets the
    /// member only when it starts this activity for a result.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectMemberByChapterActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch, lnrSOLVETRA;
        ListView lstMemberSelection;
        IMenuItem MemberItem;
        /// <summary>
        /// Full member list from the last successful load. DbData hands this very list to BindData,
        /// which may remove the reserved entry from it in place.
        /// </summary>
        List<Member> _lstMemberSelection = new List<Member>();
        /// <summary>
        /// DbData sets this to the same list object as _lstMemberSelection, not a copy. The search
        /// box rebinds it when its text is cleared.
        /// </summary>
        List<Member> _lstFilterMember;
        /// <summary>
        /// Member last reported through CheckData; it is serialized as the result when the apply
        /// action is tapped.
        /// </summary>
        Member objMember;
        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose, imgSOLVETRA;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Lets SwipeRefreshLayout_Refresh ignore a second pull while a load is still being
        /// awaited.
        /// </summary>
        bool refreshInProgress = false;
        View viewSearch;
        bool _isThankyouSlipPage;
        /// <summary>
        /// Name of the chosen member. DbData uses it to re-mark that member as selected after a
        /// reload, matching names exactly and case-sensitively.
        /// </summary>
        string _selectedMember;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItem.
        /// </summary>
        MemberSelectionAdapter adapter;
        Chapter objchapter;

        /// <summary>
        /// Declared async void, so OnCreate returns to the framework while LoadApi is still
        /// awaited, and the loader stays visible until the request completes.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.SelectMemberByChapterActivity);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var tvTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                tvTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                lstMemberSelection = FindViewById<ListView>(Resource.Id.lstMemberSelection);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                var txtIconEmpty = FindViewById<TextView>(Resource.Id.txtIconEmpty);
                var tvEmpty = FindViewById<TextView>(Resource.Id.tvEmpty);
                var tvMessageEmpty = FindViewById<TextView>(Resource.Id.tvMessageEmpty);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.viewSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgSearchViewClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearch);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                lnrSOLVETRA = FindViewById<LinearLayout>(Resource.Id.lnrSOLVETRA);
                imgSOLVETRA = FindViewById<ImageView>(Resource.Id.imgSOLVETRA);
                var tvSolvetraMember = FindViewById<TextView>(Resource.Id.tvSOLVETRA);
                var viewSolvetra = FindViewById<View>(Resource.Id.viewSolvetra);
                tvEmpty.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                tvEmpty.Text = Resources.GetString(Resource.String.fas_sentiment_dissatisfied);
                tvEmpty.SetTextColor(Utils.TopNavBackgroundColor);
                txtIconEmpty.Text = Strings.GetString("Frown");
                txtIconEmpty.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconEmpty.SetTextColor(Utils.TopNavBackgroundColor);
                tvTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                tvSolvetraMember.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                // The reserved-member row and its divider start hidden, and nothing in this class
                // shows them.
                lnrSOLVETRA.Visibility = ViewStates.Gone;
                viewSolvetra.Visibility = ViewStates.Gone;
                // The "ChapterId" extra holds a whole Chapter serialized as JSON, not just an id.
                // Its Name sets the title and its ChapterId drives the request.
                objchapter = JsonConvert.DeserializeObject<Chapter>(Intent.GetStringExtra("ChapterId"));
                tvTitle.Text = objchapter.Name;
                // Shown before the request. LoadApi hides it however the request ends, including
                // when it throws.
                lnrLoader.Visibility = ViewStates.Visible;
                await LoadApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "OnCreate", 91);
            }

        }
        /// <summary>
        /// Handlers are attached here and detached in OnPause, so each resume leaves exactly one
        /// subscription per event.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "OnResume", 107);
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
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "OnPause", 122);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The apply item starts hidden and only CheckData makes it visible, so nothing can be
            // returned before a member is picked.
            this.MenuInflater.Inflate(Resource.Menu.ChapterDetailActionbarMenu, menu);
            MemberItem = menu.FindItem(Resource.Id.action_primaryctaApply);
            MemberItem.SetVisible(false);
            return base.OnCreateOptionsMenu(menu);
        }

        public override void OnBackPressed()
        {
            try
            {
                // ExitAnim runs after finishing so the closing transition applies to this
                // activity.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "OnBackPressed", 143);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The toolbar up arrow behaves like the back key, including its exit
                    // animation.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    // Returns the chosen member as JSON under "MemberSelection". This is the only
                    // path that sets Result.Ok.
                    case Resource.Id.action_primaryctaApply:
                        Intent i = new Intent();
                        i.PutExtra("MemberSelection", JsonConvert.SerializeObject(objMember));
                        SetResult(Result.Ok, i);
                        this.Finish();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "OnOptionsItemSelected", 165);
                return base.OnOptionsItemSelected(item);
            }

        }

        /// <summary>
        /// Swaps the collapsed search bar for the edit box, focuses it and forces the soft keyboard
        /// open.
        /// </summary>
        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ShowSoftInput(edtSearchView, ShowFlags.Forced);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "LnrSearchView_Click", 181);
            }
        }

        /// <summary>
        /// Closing takes two steps. While the box holds text, a tap only clears it, which fires
        /// TextChanged and rebinds the full list. A tap on the empty box collapses the search UI
        /// and hides the keyboard.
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
                    edtSearchView.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "ImgClose_Click", 201);
            }
        }

        private void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    // Case-insensitive substring match on Name that skips members without a name.
                    // For example, "ta" matches "Beta" and "ZETA" but not "Gamma".
                    var lstFilterMemberSearch = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                    BindData(lstFilterMemberSearch);
                }
                else
                {
                    // Empty text restores the list DbData last set up rather than any filtered
                    // result.
                    BindData(_lstFilterMember);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "EdtSearchView_TextChanged", 220);
            }
        }

        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A pull that arrives while a previous refresh is still running is dropped.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            await LoadApi();
                            // LoadApi rebinds the full list through DbData, so a non-empty search
                            // is applied again afterwards to keep the list in step with the box.
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var lstFilterMemberSearch = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                                BindData(lstFilterMemberSearch);
                            }

                        }
                        else
                        {
                            // When offline, the cached list from the last load is kept and is only
                            // re-filtered or rebound.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.alert_NoInternet));
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var lstFilterMemberSearch = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())).ToList();
                                BindData(lstFilterMemberSearch);
                            }
                            else
                            {
                                DbData();
                            }
                        }
                        // Resetting the flag lets the next pull start a new refresh, and the
                        // spinner stops.
                        refreshInProgress = false;
                        if (swipeRefreshLayout != null)
                            swipeRefreshLayout.Refreshing = false;
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "SwipeRefreshLayout_Refresh", 261);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "SwipeRefreshLayout_Refresh", 267);
            }
        }

        /// <summary>
        /// Requests the chapter's members, passing false as the second argument. On success the
        /// parsed result replaces _lstMemberSelection and DbData binds it. A non-success status
        /// shows the service's error message and keeps the old list. A null result changes nothing
        /// except hiding the loader.
        /// </summary>
        private async Task LoadApi()
        {
            try
            {
                // The service is disposed when the block ends, after the result has been
                // processed.
                using (var objUserService = new MemberService())
                {
                    var result = await objUserService.GetAsyncMember(objchapter.ChapterId, false);
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (result != null)
                    {
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrSearch.Visibility = ViewStates.Visible;
                        viewSearch.Visibility = ViewStates.Visible;
                        if (result.Status == StatusType.Success)
                        {
                            // The result is converted to a string and parsed as a member list,
                            // which replaces the previous list object entirely.
                            _lstMemberSelection = Extensions.Deserialize<List<Member>>(result.Result.ToString());
                            DbData();
                        }
                        else
                            Utils.CustomToast(this, result.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // The loader is hidden here too, so a request that throws does not leave the
                // spinner showing.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "LoadApi", 298);
            }
        }

        private void DbData()
        {
            try
            {
                // This is an alias, not a copy, so later removals in BindData affect both fields.
                _lstFilterMember = _lstMemberSelection;
                // Restores the selection mark after a reload. If CheckData recorded "Beta", the
                // fresh "Beta" entry gets IsSelected = true. A null _selectedMember matches
                // nothing.
                int index = _lstMemberSelection.FindIndex(x => x.Name != null && x.Name.Equals(_selectedMember));
                if (index != -1)
                {
                    _lstMemberSelection[index].IsSelected = true;
                }
                BindData(_lstMemberSelection);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "DbData", 315);
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so everything inside works on the list
        /// passed in. That list may be the field itself, its alias in _lstFilterMember or a
        /// filtered copy.
        /// </summary>
        private void BindData(List<Member> _lstMemberSelection)
        {
            try
            {
                // _isThankyouSlipPage is never set in this class, so it stays false and the entry
                // named "solvetra" (trimmed, any case) is always dropped. Only the first such entry
                // is removed.
                if (!_isThankyouSlipPage && _lstMemberSelection != null && _lstMemberSelection.Count > 0)
                {
                    var objData = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.Trim().ToLower().Equals("solvetra")).FirstOrDefault();
                    if (objData != null)
                        _lstMemberSelection.Remove(objData);
                }
                // An empty list, whether from the service or from a search with no matches,
                // replaces the list with the empty-state view.
                if (_lstMemberSelection.Count > 0)
                {
                    if (adapter == null)
                    {
                        // Sorting by Name happens only when the adapter is first created, and the
                        // reassignment changes only the local list. Later binds hand the list to
                        // UpdateItem in the order given.
                        _lstMemberSelection = _lstMemberSelection.OrderBy(x => x.Name).ToList();
                        adapter = new MemberSelectionAdapter(this, _lstMemberSelection);
                        lstMemberSelection.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // The existing adapter is updated in place rather than replaced, so the
                        // ListView keeps the same adapter instance.
                        adapter.UpdateItem(_lstMemberSelection);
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
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "BindData", 359);
            }
        }

        /// <summary>
        /// Colours the toolbar, installs it as the support action bar and uses the custom back
        /// arrow as the up button. It must run before SupportActionBar is touched, because the bar
        /// exists only after SetSupportActionBar.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_go);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "SetUpActionBar", 376);
            }
        }

        /// <summary>
        /// Records a pick by showing the apply action, keeping the object for the result and
        /// keeping its name so a later reload can re-mark it. Each call replaces the previous pick,
        /// so only the last one is returned.
        /// </summary>
        public void CheckData(Member objMember)
        {
            try
            {
                MemberItem.SetVisible(true);
                this.objMember = objMember;
                _selectedMember = objMember.Name;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/SelectMemberByChapterActivity.cs", "CheckData", 389);
            }
        }
    }
}
