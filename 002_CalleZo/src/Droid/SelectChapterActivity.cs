/*
 * Lets the user pick a chapter other than their own from a list grouped under city headers.
 * OnCreate first shows any chapters stored in the local SQLClient table and starts a network
 * refresh when online; with nothing stored, it shows the loader and awaits that refresh. LoadApi
 * calls ChapterService and then re-reads the local table. LoadApi, the cached path and
 * pull-to-refresh all end in BindData, which builds the header rows and creates or updates the
 * adapter. When a screen started with request code 1 returns a member, that selection is passed
 * back to this activity's caller.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;
using Newtonsoft.Json;
using CalleZo;
using CalleZo.Droid.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectChapterActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        StickyListHeadersListView listviewSelectChapter;
        Android.Support.V4.Widget.SwipeRefreshLayout swipeRefreshLayout;
        private LinearLayout lnrLoader, lnrEmptyView;
        /// <summary>
        /// Guards SwipeRefreshLayout_Refresh so that a second pull while a load is running does not
        /// start another.
        /// </summary>
        private bool refreshInProgress = false;
        private bool IsAttach;
        /// <summary>
        /// Chapters last read from the local table; BindData replaces it with a copy that leaves
        /// out the user's own chapter.
        /// </summary>
        private List<Chapter> _lstAllChapter;
        Dictionary<string, List<Chapter>> _dicselectchapter = new Dictionary<string, List<Chapter>>();
        SelectChapterAdapter selectchapteradapter;
        /// <summary>
        /// Flattened rows for the sticky-header list: one entry per chapter, each tagged with its
        /// city header key.
        /// </summary>
        private List<SelectChapterHeaderItems> _SelectchapterHeaderItems;
        /// <summary>
        /// Checked in OnBackPressed; when false, back also calls Finish and plays the exit
        /// animation.
        /// </summary>
        private bool IsDataBack;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.SelectChapterLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar();
                // Clears the built-in title so that only the custom txtTitle view shows a heading.
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.txtTitle_ChooseChapter);

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                listviewSelectChapter = FindViewById<StickyListHeadersListView>(Resource.Id.listviewSelectChapter);
                swipeRefreshLayout = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.activity_main_swipe_refresh_layout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                TextView txtSadIcon = FindViewById<TextView>(Resource.Id.txtSadIcon);
                TextView txtNoData = FindViewById<TextView>(Resource.Id.txtNoData);
                txtNoData.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtNoData.Text = Resources.GetString(Resource.String.txt_NoChapters);
                txtNoData.SetTextColor(Utils.TopNavBackgroundColor);

                txtSadIcon.Text = Strings.GetString("Frown");
                txtSadIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtSadIcon.SetTextColor(Utils.TopNavBackgroundColor);

                // Cached chapters are bound at once, so the list appears without waiting on the
                // network.
                if (SQLClient<Chapter>.Instance.GetAll().ToList().Count > 0)
                {
                    _lstAllChapter = SQLClient<Chapter>.Instance.GetAll().ToList();
                    BindData();
                    if (Utils.IsNetworkAvailable)
                    {
                        // Not awaited: OnCreate returns with the cached list on screen, and the
                        // refresh rebinds when it completes.
                        LoadApi();
                    }
                }
                else
                {
                    // There is nothing to show yet, so the loader stays visible until LoadApi's
                    // BindData, or its catch, hides it.
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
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
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            if (!IsDataBack)
            {
                Finish();
                Utils.ExitAnim(this);
            }

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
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


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Only an OK result for request code 1 is handled: its "MemberSelection" JSON is
                // deserialized to Member, serialized again into a fresh intent, and this activity
                // finishes so the selection goes straight back to whoever started it.
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    var member = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    SetResult(Result.Ok, new Intent().PutExtra("MemberSelection", JsonConvert.SerializeObject(member)));
                    Finish();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        //************************* Event *************************

        async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A pull that arrives while refreshInProgress is true is ignored; the flag and the
                // spinner are reset only after the load or the offline rebind finishes.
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
                            // Offline, the user is told to check the connection and the list is
                            // rebound from the chapters already held in memory.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.msg_CheckInternet));
                            BindData();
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

        //************************* Function *************************

        private async Task LoadApi()
        {
            try
            {
                using (var objChapterService = new ChapterService())
                {
                    // The list is refreshed from the local table, not from response.Result. The
                    // table is re-read only for a non-null Success response with a non-null
                    // Result; otherwise the in-memory list is rebound as it is.
                    var response = await objChapterService.GetChapter(0, false);

                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            if (response.Result != null)
                            {
                                _lstAllChapter = SQLClient<Chapter>.Instance.GetAll().ToList();
                            }
                        }
                    }
                    BindData();
                }
            }
            catch (Exception ex)
            {
                // On failure BindData is skipped, so the loader is hidden here rather than left
                // spinning.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        private void BindData()
        {
            try
            {
                // Removes the signed-in user's own chapter; because the result replaces
                // _lstAllChapter, later calls filter an already-filtered list.
                _lstAllChapter = _lstAllChapter.Where(x => !x.ChapterId.Equals(Settings.User.ChapterId)).ToList();
                // Groups by CityId and keys each group by the CityName of its first chapter. For
                // example, chapters A and B in city 1 named "North" and C in city 2 named "South"
                // give {North: [A, B], South: [C]}. Two CityIds with the same name, or a null
                // name, make ToDictionary throw, and the catch only logs.
                _dicselectchapter = _lstAllChapter.GroupBy(x => x.CityId).ToDictionary(t => t.FirstOrDefault()?.CityName, t => t.Select(x => x).ToList());
                if (_lstAllChapter.Count > 0)
                {
                    _SelectchapterHeaderItems = new List<SelectChapterHeaderItems>();
                    // Each chapter becomes one row carrying its header key, so the example yields
                    // (A, North), (B, North), (C, South), with the rows of one city kept adjacent
                    // under a single header.
                    foreach (KeyValuePair<string, List<Chapter>> entry in _dicselectchapter)
                    {
                        for (int i = 0; i < entry.Value.Count; i++)
                        {
                            SelectChapterHeaderItems _objheader = new SelectChapterHeaderItems();
                            _objheader.ChapterItem = entry.Value[i];
                            _objheader.Headerkey = entry.Key;
                            _SelectchapterHeaderItems.Add(_objheader);
                        }
                    }
                    if (_lstAllChapter != null && _lstAllChapter.Count > 0)
                    {
                        listviewSelectChapter.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;

                        // The adapter is created once and reused; later binds pass the new rows to
                        // UpdateItem instead of replacing the list's adapter.
                        if (selectchapteradapter == null)
                        {
                            selectchapteradapter = new SelectChapterAdapter(this, _SelectchapterHeaderItems);
                            listviewSelectChapter.Adapter = selectchapteradapter;
                        }
                        else
                        {
                            selectchapteradapter.UpdateItem(_SelectchapterHeaderItems);
                        }
                    }
                }
                else
                {
                    // An empty filtered list hides the list and shows the no-chapters view with
                    // its icon and message.
                    listviewSelectChapter.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
                // Runs on both branches, so the loader shown by OnCreate is hidden after any
                // successful bind.
                lnrLoader.Visibility = ViewStates.Gone;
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
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                // Enables the up arrow, which OnOptionsItemSelected routes to OnBackPressed.
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_left);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

    }
}
