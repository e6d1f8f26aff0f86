/*
 * Shows the signed-in user's SpecifyAsk items, filtered to open or completed, in a sticky-header
 * list grouped by update day, with pull-to-refresh and endless-scroll loading. OnViewCreated binds
 * stored items at once when the user has any and starts a LoadMore fetch; otherwise it shows a
 * loader and awaits a first fetch. OnResume starts another LoadMore fetch each time. LoadAPI runs
 * one service call at a time, and on success BindData re-reads and filters the local table rather
 * than the response. BindData compares each new count with the previous bind to decide whether to
 * append an extra empty item, and FilterData switches open/completed from a shared setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;
using CalleZo.Droid;
using Plugin.CurrentActivity;
using Plugin.Settings;

namespace CalleZo.Droid
{
    public class OpenCompletedFragment : BaseFragment
    {
        StickyListHeadersListView listviewCompleted;
        SwipeRefreshLayout swipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        /// <summary>
        /// Set while one pull-to-refresh runs, so further swipes are ignored until it finishes.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Set around each service call. LoadAPI skips the call entirely while it is true, so
        /// resume, scrolling and pull-to-refresh cannot start overlapping requests.
        /// </summary>
        bool IsinApiProgress;
        /// <summary>
        /// True selects completed items and false selects open ones; set by the constructor and
        /// overwritten by FilterData.
        /// </summary>
        private bool IsCompleted;
        /// <summary>
        /// Rebuilt from the local table on every BindData.
        /// </summary>
        private List<SpecifyAsk> _lstCompleted;

        List<AsksHeaderItems> _AsksHeaderItems;
        OpenCompletedAdapter opencompletedadapter;

        public bool IsFilter;

        ListEndlessScrollListener scrollListener;

        public bool LoadComplete;
        /// <summary>
        /// Set to true whenever a response has a non-null Result.
        /// </summary>
        public bool IsAllDataLoaded;
        Dictionary<string, List<SpecifyAsk>> _dicAsks = new Dictionary<string, List<SpecifyAsk>>();
        public MySpecificAskType _mySpecificAsk;

        /// <summary>
        /// Item count of the bind in progress. It is compared with _currentCount, the count the
        /// adapter last received, to decide on the extra empty item.
        /// </summary>
        int PreviousCount;
        int _currentCount;

        public OpenCompletedFragment(bool IsCompleted)
        {
            this.IsCompleted = IsCompleted;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.open_completed_fragment, null);
            return view;
        }

        public override async void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                listviewCompleted = view.FindViewById<StickyListHeadersListView>(Resource.Id.lstCompleted);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                TextView txtEmptyIcon = view.FindViewById<TextView>(Resource.Id.txtEmptyIcon);
                TextView txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);

                txtEmpty.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmpty.Text = Activity.Resources.GetString(Resource.String.not_enough_specificAsk);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtEmptyIcon.Text = Strings.GetString("Frown");
                txtEmptyIcon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txtEmptyIcon.SetTextColor(Utils.TopNavBackgroundColor);


                // The endless-scroll listener gets the refresh layout and the list; its LoadMore
                // event is hooked up at the end of this method, after the first-load decision.
                scrollListener = new ListEndlessScrollListener(swipeRefreshLayout, listviewCompleted, true);
                listviewCompleted.SetOnScrollListener(scrollListener);

                Activity.InvalidateOptionsMenu();

                // Starts in the open view and publishes that through Settings.IsMySepcificAsk,
                // which FilterData reads later.
                _mySpecificAsk = MySpecificAskType.Open;
                Settings.IsMySepcificAsk = _mySpecificAsk.ToString();

                // Only items authored by the current user count when deciding whether stored data
                // can be shown before any fetch.
                var listMyAsk = SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id == Settings.User.Id).ToList();
                if (listMyAsk.Count > 0)
                {
                    _lstCompleted = SQLClient<SpecifyAsk>.Instance.GetAll().ToList();
                    BindData();

                    if (Utils.IsNetworkAvailable)
                    {
                        // Fetched in the background without awaiting, as a LoadMore request.
                        LoadAPI(APIGetType.LoadMore);
                    }
                }
                else
                {
                    listviewCompleted.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadAPI();
                }

                // Each scroll-triggered LoadMore runs LoadAPI through LoadMore; the lambda does
                // not await it.
                scrollListener.LoadMore += async (obj) =>
                {
                    LoadMore();
                };

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void FilterData()
        {
            try
            {
                // Any other setting value leaves both IsCompleted and the list unchanged.
                if (Settings.IsMySepcificAsk == MySpecificAskType.Open.ToString())
                {
                    IsCompleted = false;
                    BindData();
                }
                else if (Settings.IsMySepcificAsk == MySpecificAskType.Fulfilled.ToString())
                {
                    IsCompleted = true;
                    BindData();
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
                swipeRefreshLayout.Refresh += HandleRefresh;

                // Fetches again on every resume, including the first resume right after
                // OnViewCreated; IsinApiProgress drops the call if a fetch is already running.
                LoadAPI(APIGetType.LoadMore);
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

                swipeRefreshLayout.Refresh -= HandleRefresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async void HandleRefresh(object sender, EventArgs e)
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

                            await LoadAPI(APIGetType.PullToRefresh);

                        }
                        else
                        {
                            Utils.CustomToast(Activity, Resources.GetString(Resource.String.check_internet));

                            // Offline, a toast is shown and the stored items are rebound as a
                            // pull-to-refresh, which never appends the extra empty item.
                            BindData(APIGetType.PullToRefresh);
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

        public async void LoadMore()
        {
            try
            {
                await LoadAPI(APIGetType.LoadMore);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private async Task LoadAPI(APIGetType aPIGetType = APIGetType.FirstTime)
        {
            try
            {
                // Offline, the empty view is shown before the call below is attempted.
                if (!Utils.IsNetworkAvailable)
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    listviewCompleted.Visibility = ViewStates.Gone;
                }
                if (!IsinApiProgress)
                {

                    IsinApiProgress = true;
                    using (var objSpecific = new SpecifyAskService())
                    {
                        // The service gets the load type, a default DateTime and the current
                        // user's id.
                        var response = await objSpecific.GetSpecific(false, aPIGetType, new DateTime(), Settings.User.Id);
                        if (response != null)
                        {
                            if ((response.Result != null))
                            {
                                IsAllDataLoaded = true;

                            }
                            LoadComplete = true;
                            if (response.Status == StatusType.Success)
                            {
                                // On success the list is rebuilt from the local table, and the
                                // load type is passed on to BindData.
                                BindData(aPIGetType);

                            }
                            else
                            {
                                lnrLoader.Visibility = ViewStates.Gone;
                                Utils.CustomToast(Activity, response.ErrorMessage);
                            }
                        }
                        else
                        {
                            // A null response hides the loader and the list and shows the empty
                            // view.
                            lnrLoader.Visibility = ViewStates.Gone;
                            lnrEmptyView.Visibility = ViewStates.Visible;
                            listviewCompleted.Visibility = ViewStates.Gone;
                        }

                    }

                    IsinApiProgress = false;
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        public void BindData(APIGetType aPIGetType = APIGetType.FirstTime)
        {
            try
            {
                if (_lstCompleted == null)
                    _lstCompleted = new List<SpecifyAsk>();

                // Reads every stored item authored by the current user, most recently updated
                // first; items with no author are left out.
                _lstCompleted = SQLClient<SpecifyAsk>.Instance.GetAll().Where(x => x.By != null && x.By.Id.Equals(Settings.User.Id)).OrderByDescending(x => x.UpdatedDate).ToList();

                if (!IsCompleted)
                {
                    _lstCompleted = _lstCompleted.Where(x => !x.IsCompleted).ToList(); ;
                }
                else
                {
                    _lstCompleted = _lstCompleted.Where(x => x.IsCompleted).ToList(); ;
                }

                // Groups by the dd-MM-yyyy text of UpdatedDate. The input is newest first, so the
                // groups are built from the latest day backwards.
                _dicAsks = _lstCompleted.GroupBy(x => x.UpdatedDate.ToString("dd-MM-yyyy")).ToDictionary(t => t.Key, t => t.ToList());

                _AsksHeaderItems = new List<AsksHeaderItems>();
                foreach (var kvp in _dicAsks)
                {
                    for (int i = 0; i < kvp.Value.Count; i++)
                    {
                        var item = new AsksHeaderItems();
                        item.PostItem = kvp.Value[i];
                        item.Headerkey = kvp.Key;

                        _AsksHeaderItems.Add(item);
                    }
                }

                // Example: the previous bind gave the adapter 5 items and 8 rows are found now. 8
                // differs from 5 and is larger, so an empty item is appended and 9 go to the
                // adapter. If the next bind finds 8 again, 8 is below 9, so nothing is appended
                // and _currentCount drops to 8.
                PreviousCount = _AsksHeaderItems.Count;
                if (aPIGetType != APIGetType.PullToRefresh && PreviousCount != _currentCount)
                {
                    if (PreviousCount > _currentCount)
                    {
                        _AsksHeaderItems.Add(new AsksHeaderItems());
                    }
                }

                // The count includes any appended empty item, so a bind can show the list even
                // with no rows.
                if (_AsksHeaderItems.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    listviewCompleted.Visibility = ViewStates.Visible;

                    if (opencompletedadapter == null)
                    {
                        // The adapter receives the current IsCompleted and the fragment itself,
                        // both when created and on each UpdateItems.
                        opencompletedadapter = new OpenCompletedAdapter(Activity, _AsksHeaderItems, IsCompleted, this);
                        listviewCompleted.Adapter = opencompletedadapter;
                    }
                    else
                        opencompletedadapter.UpdateItems(_AsksHeaderItems, IsCompleted, this);

                    PreviousCount = _AsksHeaderItems.Count;
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    listviewCompleted.Visibility = ViewStates.Gone;
                }
                lnrLoader.Visibility = ViewStates.Gone;
                // Remembered for the next bind's comparison, counting any appended empty item.
                _currentCount = _AsksHeaderItems.Count;
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }
    }
}
