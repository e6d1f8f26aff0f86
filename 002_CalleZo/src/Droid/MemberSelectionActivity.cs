/*
 * Shows a searchable list of members from the signed-in user's chapter, lets the user pick one,
 * and returns that member as JSON to the calling screen. OnCreate shows cached rows from the local
 * SQL store at once when some exist, and it always asks the member service for fresh data. Each
 * successful fetch, pull-to-refresh or offline fallback rereads the store through DbData. DbData
 * hands the rows to BindData, which creates or updates the list adapter. The adapter's choice
 * reaches CheckData, which shows the toolbar's next item that returns the pick. The chapter
 * chooser is a second way to pick, and its result is passed straight back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.Widget;
using Newtonsoft.Json;
using Plugin.Settings;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MemberSelectionActivity : BaseActivity
    {
        /// <summary>
        /// Its support action bar is set in SetUpActionBar, which must run before SupportActionBar
        /// is used.
        /// </summary>
        Toolbar toolbar;
        LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch, lnrSOLVETRA;
        ListView lstMemberSelection;
        IMenuItem MemberItem;
        /// <summary>
        /// Full member list from the last DbData call; the search filter always works on this list.
        /// </summary>
        List<Member> _lstMemberSelection = new List<Member>();
        /// <summary>
        /// Holds the same list object as _lstMemberSelection after DbData, not a copy; it is
        /// rebound whenever the search text becomes empty.
        /// </summary>
        List<Member> _lstFilterMember;
        /// <summary>
        /// Member chosen through CheckData. It stays null until then, and the next action
        /// serializes it as the result.
        /// </summary>
        Member objMember = null;

        RelativeLayout relSearchView;
        EditText edtSearchView;
        ImageView imgClose, imgSOLVETRA;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Set while a pull-to-refresh is running, so that a second refresh gesture does nothing.
        /// </summary>
        bool refreshInProgress = false;
        View viewSearch;
        bool _isThankyouSlipPage;
        /// <summary>
        /// Name of the member to show as selected. It starts from the "Membername" extra and is
        /// replaced by CheckData.
        /// </summary>
        string _selectedMember;
        MemberSelectionAdapter adapter;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.MemberSelection);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtTitle.Text = Resources.GetString(Resource.String.lblWhoMeetings);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                lstMemberSelection = FindViewById<ListView>(Resource.Id.lstMemberSelection);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                TextView txtEmpty = FindViewById<TextView>(Resource.Id.txtEmpty);
                TextView lblEmpty = FindViewById<TextView>(Resource.Id.lblEmpty);
                TextView txtSOLVETRA = FindViewById<TextView>(Resource.Id.txtSOLVETRA);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);

                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);

                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                lnrSOLVETRA = FindViewById<LinearLayout>(Resource.Id.lnrSOLVETRA);
                imgSOLVETRA = FindViewById<ImageView>(Resource.Id.imgSOLVETRA);
                TextView txtMemberdown = FindViewById<TextView>(Resource.Id.txtMemberdown);
                View viewSOLVETRA = FindViewById<View>(Resource.Id.viewSOLVETRA);

                lblEmpty.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                lblEmpty.Text = Resources.GetString(Resource.String.lblAWOLEmptyText);
                lblEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmpty.Text = Strings.GetString("Frown");
                txtEmpty.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtSOLVETRA.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
           

               
                // Both extras are optional: a missing name leaves _selectedMember null, which
                // matches no row, and a missing flag means the normal flow.
                _selectedMember = this.Intent.GetStringExtra("Membername");
                _isThankyouSlipPage = Intent.GetBooleanExtra("IsThankyouSlipPage", false);
                // Only the thank-you slip flow shows the entry that opens the chapter chooser.
                // BindData also keeps the "solvetra" row only for this flow.
                if (_isThankyouSlipPage)
                {
                    lnrSOLVETRA.Visibility = ViewStates.Visible;
                    viewSOLVETRA.Visibility = ViewStates.Visible;
                }
                else
                {
                    lnrSOLVETRA.Visibility = ViewStates.Gone;
                    viewSOLVETRA.Visibility = ViewStates.Gone;
                }

                // Counts cached members in the user's chapter, the user included. With any cached
                // rows, they are shown now and the service call runs without being awaited. With
                // none, the list and search are hidden behind the loader until the call ends.
                if ((from x in SQLClient<Member>.Instance.GetAll() where x.ChapterId == Settings.User.ChapterId select x).ToList().Count > 0)
                {
                    DbData();
                    LoadApi();
                }
                else
                {
                    lstMemberSelection.Visibility = ViewStates.Gone;
                    lnrSearch.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;
                    viewSearch.Visibility = ViewStates.Gone;
                    await LoadApi();
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are added here and removed in OnPause, so each resume attaches each
                // handler exactly once.
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
                swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
                lnrSOLVETRA.Click += LnrSOLVETRA_Click;

            }
            catch (Exception e)
            {
                Utility.LogException(e);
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
                lnrSOLVETRA.Click -= LnrSOLVETRA_Click;

            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.menu_item_next, menu);
            MemberItem = menu.FindItem(Resource.Id.action_next);
            // The next item stays hidden until CheckData runs, so it can only be tapped after a
            // member has been chosen.
            MemberItem.SetVisible(false);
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
                   
                    case Resource.Id.action_next:
                        {
                            // The caller reads the chosen member from the "MemberSelection" extra
                            // as JSON, the same key used when the chapter chooser's result is
                            // forwarded.
                            this.SetResult(Result.Ok, (new Intent().PutExtra("MemberSelection", JsonConvert.SerializeObject(objMember))));
                            this.Finish();
                            Utils.ExitAnim(this);
                            return true;
                        }

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
                return base.OnOptionsItemSelected(item);
            }

        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Request code 1 is used only by LnrSOLVETRA_Click. A member chosen in the chapter
                // chooser is forwarded unchanged to this screen's caller, and this screen then
                // closes too. A cancelled result leaves this screen open.
                if (requestCode == 1)
                {
                    if ((int)resultCode == (int)Result.Ok)
                    {
                        Member member = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                        this.SetResult(Result.Ok, (new Intent().PutExtra("MemberSelection", JsonConvert.SerializeObject(member))));
                        this.Finish();
                        Utils.ExitAnim(this);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Finish is called after the base handling so that the exit animation from
                // Utils.ExitAnim plays on every back path, including the toolbar's home button.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        #region Click Event

        /// <summary>
        /// Swaps the collapsed search row for the edit box, focuses it and asks the keyboard to
        /// show.
        /// </summary>
        void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                imm.ShowSoftInput(edtSearchView, ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Closes in two steps. With text present it only clears it, which fires TextChanged and
        /// brings back the full list. With the box already empty it collapses the search and hides
        /// the keyboard.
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

        /// <summary>
        /// Matches the typed text anywhere in a member's name, ignoring case; members with a null
        /// name never match. For example, "an" keeps "Anand" and "Jan" but not "Ravi". An empty box
        /// rebinds _lstFilterMember, the full list from the last DbData call.
        /// </summary>
        private void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtSearchView.Text))
                {
                    var _lstFilter = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToLower())).ToList();
                    BindData(_lstFilter);
                }
                else
                {
                    BindData(_lstFilterMember);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Refreshes from the service when online, otherwise from the local store. In both cases
        /// the current search text is applied again, because a plain rebind would show every
        /// member.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            // LoadApi ends with DbData on success, which binds the whole list. The
                            // block below narrows it again to the active search.
                            await LoadApi();
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var _lstFilter = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToLower())).ToList();
                                BindData(_lstFilter);
                            }
                        }
                        else
                        {
                            Utils.CustomToast(this, Resources.GetString(Resource.String.lblNoInternetMessage));
                            if (!string.IsNullOrEmpty(edtSearchView.Text))
                            {
                                var _lstFilter = _lstMemberSelection.Where(x => x.Name != null).Where(x => x.Name.ToLower().Contains(edtSearchView.Text.ToLower())).ToList();
                                BindData(_lstFilter);
                            }
                            else
                                DbData();

                        }
                        // Clearing the flag and the spinner here lets the next pull start a new
                        // refresh.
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

        void LnrSOLVETRA_Click(object sender, EventArgs e)
        {
            try
            {
                // Request code 1 is the code OnActivityResult checks for the chapter chooser's
                // result.
                Intent intent = new Intent(this, typeof(SelectChapterActivity));
                StartActivityForResult(intent, 1);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Asks the member service for the member list and hides the loader once the call returns.
        /// On a successful status the rows shown are read back from the local store through DbData,
        /// not taken from the response. A failed status shows the service's error message as a
        /// toast. A null response only hides the loader and leaves the other views as they were.
        /// </summary>
        async System.Threading.Tasks.Task LoadApi()
        {
            try
            {
                using (MemberService objUserService = new MemberService())
                {
                    JResponse myMemberList = await objUserService.GetAsyncMember();

                    lnrLoader.Visibility = ViewStates.Gone;
                    if (myMemberList != null)
                    {
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrSearch.Visibility = ViewStates.Visible;
                        viewSearch.Visibility = ViewStates.Visible;
                        if (myMemberList.Status == StatusType.Success)
                        {
                            DbData();
                        }
                        else
                        {
                            Utils.CustomToast(this, myMemberList.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The loader is hidden on failure as well, so it does not spin forever after an
                // exception.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(e);
            }

        }

        /// <summary>
        /// Rereads the cached members of the user's chapter, leaving the signed-in user out, and
        /// makes this the new full list for searching. It marks the first row whose name equals
        /// _selectedMember exactly (case-sensitive) as selected before binding.
        /// </summary>
        void DbData()
        {
            try
            {
                // Each call builds a new list, so earlier IsSelected flags on the replaced rows
                // are not carried over.
                _lstMemberSelection = (from x in SQLClient<Member>.Instance.GetAll() where x.Id != Settings.User.Id && x.ChapterId == Settings.User.ChapterId select x).ToList();
                _lstFilterMember = _lstMemberSelection;

                var index = _lstMemberSelection.FindIndex(x => x.Name != null && x.Name.Equals(_selectedMember));
                if (index != -1)
                    _lstMemberSelection[index].IsSelected = true;
                BindData(_lstMemberSelection);

            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. The removal below therefore changes
        /// whichever list is passed in, and after DbData that list is shared with both list fields.
        /// </summary>
        void BindData(List<Member> _lstMemberSelection)
        {

            try
            {


                // Outside the thank-you slip flow, the row named "solvetra" is taken out. The name
                // is trimmed and compared without regard to case. Only the first such row is
                // removed.
                if (!_isThankyouSlipPage && _lstMemberSelection != null && _lstMemberSelection.Count > 0)
                {
                    var solvetraMember = _lstMemberSelection.Where(x => x.Name != null && x.Name.Trim().ToLower().Equals("solvetra")).FirstOrDefault();
                    if (solvetraMember != null)
                        _lstMemberSelection.Remove(solvetraMember);
                }
               

              
                // An empty list, after any removal, shows the empty view in place of the list.
                if (_lstMemberSelection.Count > 0)
                {
                    // Sorting by name happens only when the adapter is first created. Later calls
                    // give UpdateItem the rows in the order they arrive, which is the order of the
                    // cached or filtered list.
                    if (adapter == null)
                    {
                        // OrderBy makes a new list, so only the adapter receives the sorted rows
                        // and the list fields keep their order.
                        _lstMemberSelection = _lstMemberSelection.OrderBy(x => x.Name).ToList();
                        adapter = new MemberSelectionAdapter(this, _lstMemberSelection);
                        lstMemberSelection.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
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
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        void SetUpActionBar()
        {
            try
            {
                // The toolbar colours come from Utils, and SetSupportActionBar must run before the
                // home-button calls that use SupportActionBar.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)(Utils.TopNavBarForegroundColor));
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // The home-as-up arrow is handled in OnOptionsItemSelected as a back press.
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.BackWhiteArrow);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }

        /// <summary>
        /// Records the chosen member and shows the next action so the choice can be returned. Its
        /// name also replaces _selectedMember, so a later DbData, such as after a refresh, marks
        /// the same member as selected again. MemberItem is set only in OnCreateOptionsMenu, so
        /// this relies on the menu having been created.
        /// </summary>
        public void CheckData(Member objMember)
        {
            try
            {
                MemberItem.SetVisible(true);
                this.objMember = objMember;
                _selectedMember = objMember.Name;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

        }

        #endregion
    }
}
