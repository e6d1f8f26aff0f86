/*
 * Lists testimonials for one TestimonialType in a list with sticky headers, with a loader, an
 * empty placeholder and pull-to-refresh. LoadApi fetches testimonials from the testimonial service
 * and deserializes them into lstTestimonial. It then passes them to BindData, or shows the empty
 * view when there is no network, no response or no items. BindData filters the list by the current
 * user and the type, sorts it and groups it into an upcoming section plus one section per meeting
 * date. It then flattens those sections into header-tagged rows for the adapter. Only the load
 * started when the view is created shows the loader; loads from OnResume and the refresh gesture
 * do not.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using System.Windows.Input;
using Android.Graphics;
using Android.Content;
using com.refractored.components.stickylistheaders;
using Plugin.LatestVersion;
using Xamarin.Essentials;

namespace CalleZo.Droid
{
    public class TestimonialListFragment : BaseFragment
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        StickyListHeadersListView lstDetail;
        SwipeRefreshLayout swipeRefreshLayout;
        bool refreshInProgress = false;
        private LinearLayout lnrEmptyView, lnrLoader, lnrListView;
        private TextView txtEmptyView;
        /// <summary>
        /// Last list received from the service, before filtering. The refresh handler binds it
        /// again when offline.
        /// </summary>
        List<Testimonial> lstTestimonial;
        TestimonialType testimonialtype;
        TestimonialListAdapter testimoniallistAdapter;
        /// <summary>
        /// Flattened rows given to the adapter. Each row holds one testimonial and the header text
        /// of its section.
        /// </summary>
        List<TestimonialHeaderItems> _TestimonialHeaderItems;

        public TestimonialListFragment(TestimonialType testimonialtype)
        {
            this.testimonialtype = testimonialtype;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.testimoniallistfragment, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                toolbar.Visibility = ViewStates.Gone;

                lstDetail = view.FindViewById<StickyListHeadersListView>(Resource.Id.lstDetail);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrListView = view.FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
                swipeRefreshLayout.SetColorSchemeResources(CalleZo.Utils.colorSchemes);
                lstDetail.SetBackgroundColor(Resources.GetColor(Resource.Color.ViewBackGround));
                lnrLoader.SetBackgroundColor(Resources.GetColor(Resource.Color.ViewBackGround));

                #region EmptyView
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txticon = view.FindViewById<TextView>(Resource.Id.txticon);
                txtEmptyView = view.FindViewById<TextView>(Resource.Id.txtempty);

                txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtEmptyView.Text = Resources.GetString(Resource.String.Lbl_testimonial_empty);
                txtEmptyView.SetTextColor(CalleZo.Utils.TopNavBackgroundColor);

                txticon.Text = Strings.GetString("Frown");
                txticon.SetTypeface(FontFactory.GetFontAwesome(Activity), TypefaceStyle.Normal);
                txticon.SetTextColor(CalleZo.Utils.TopNavBackgroundColor);

                // This formatted label replaces the Lbl_testimonial_empty text set above, so the
                // placeholder shows the generic empty message filled in with the testimonial
                // label.
                txtEmptyView.Text = string.Format(Resources.GetString(Resource.String.Lbl_myaccout_empty), Resources.GetString(Resource.String.Lbl_Testimonial));

                #endregion

                // The first load shows the loader. It is not awaited, and OnResume then starts
                // another load without the loader.
                LoadApi(true);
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
                LoadApi();
                // Attached here and detached in OnPause, so repeated resumes do not stack
                // handlers.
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
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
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
                // Refresh gestures that arrive while an earlier refresh is still running are
                // ignored.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        if (CalleZo.Utils.IsNetworkAvailable)
                        {
                            await LoadApi();
                        }
                        else
                        {
                            CalleZo.Utils.CustomToast(Activity, Resources.GetString(Resource.String.error_connection));
                            // When offline, the last fetched list is bound again. If nothing has
                            // been fetched yet, the list is null, the filtering call throws, and
                            // BindData's own catch logs it.
                            BindData(lstTestimonial);
                        }

                        // The guard and the spinner are cleared only after the load or the rebind
                        // has finished.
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

        async Task LoadApi(bool IsLoader = false)
        {
            try
            {
                // Without network, the placeholder switches to the network-error text and nothing
                // is requested.
                if (!CalleZo.Utils.IsNetworkAvailable)
                {
                    CalleZo.Utils.CustomToast(Activity, Resources.GetString(Resource.String.error_connection));
                    txtEmptyView.Text = Resources.GetString(Resource.String.Lbl_feed_error_network);
                    EmptyView();
                    return;
                }
                using (var objTestimonial = new TestimonialService())
                {
                    if (IsLoader)
                    {
                        // Only the first load passes IsLoader, so later loads keep the current
                        // content on screen.
                        lnrLoader.Visibility = ViewStates.Visible;
                    }
                    JResponse response = null;
                    response = await objTestimonial.GetTestimonial();
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            // Result is turned back into text and deserialized into a new list,
                            // which replaces the held one.
                            lstTestimonial = response.Result.ToString().Deserialize<List<Testimonial>>();
                            if (lstTestimonial.Count > 0)
                            {
                                BindData(lstTestimonial);
                            }
                            else
                            {
                                EmptyView();
                            }
                        }
                        else
                        {
                            // A failed status leaves the held list and the displayed rows
                            // unchanged.
                            CalleZo.Utils.CustomToast(Activity, response.ErrorMessage);
                        }
                    }
                    else
                    {
                        // A null response is treated as having no data.
                        EmptyView();
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception only the loader is removed; the list or placeholder stays as it
                // was.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        private void BindData(List<Testimonial> lstTestimonial)
        {
            try
            {
                // MyGiven and Given both keep items created by the user. MyReceive and Receive both
                // keep approved items addressed to the user. Any other type passes through
                // unfiltered.
                if (testimonialtype == TestimonialType.MyGiven)
                {
                    lstTestimonial = lstTestimonial.Where(x => x.CreatedBy == Settings.User.Id).ToList();

                }
                else if ((testimonialtype == TestimonialType.MyReceive))
                {
                    lstTestimonial = lstTestimonial.Where(x => x.MemberUserId == Settings.User.Id && x.IsConfirmed == TestimonialState.Approved).ToList();

                }
                else if (testimonialtype == TestimonialType.Given)
                {
                    lstTestimonial = lstTestimonial.Where(x => x.CreatedBy == Settings.User.Id).ToList();

                }
                else if (testimonialtype == TestimonialType.Receive)
                {
                    lstTestimonial = lstTestimonial.Where(x => x.MemberUserId == Settings.User.Id && x.IsConfirmed == TestimonialState.Approved).ToList();

                }

                // Sorts newest Date first. Where and GroupBy keep source order, so each section
                // inherits this order.
                lstTestimonial = lstTestimonial.OrderByDescending(x => x.Date).ToList();
                lstTestimonial = lstTestimonial.OrderByDescending(x => x.Date).ToList();

                // Items whose MeetingDate is still DateTime.MinValue, the default for an unset
                // DateTime, form the upcoming section. The rest are grouped by their exact
                // MeetingDate value.
                var UpcommingTestimonialItems = lstTestimonial.Where(x => x.MeetingDate == DateTime.MinValue).ToList();
                var PreviousTestimonial = lstTestimonial.Where(x => x.MeetingDate != DateTime.MinValue).GroupBy(x => x.MeetingDate).ToDictionary(t => t.Key, t => t.Select(x => x).ToList());

                Dictionary<string, List<Testimonial>> buckets = new Dictionary<string, List<Testimonial>>();
                // The upcoming section is added first, even when it is empty. An empty section
                // yields no rows, so its header is never shown.
                buckets.Add(Resources.GetString(Resource.String.Lbl_custom_upcoming), UpcommingTestimonialItems);
                foreach (var previous in PreviousTestimonial)
                {
                    // Each meeting date becomes a header key made of a two-digit day, an
                    // abbreviated month name and a four-digit year. Two MeetingDate values on the
                    // same day with different times give the same key, and Add then throws. The
                    // catch logs the error and the displayed rows stay unchanged.
                    buckets.Add(previous.Key.ToString("dd MMM yyyy"), previous.Value);
                }

                if (lstTestimonial.Count > 0)
                {
                    _TestimonialHeaderItems = new List<TestimonialHeaderItems>();
                    // Example: A has no meeting date, and B and C share one meeting date. This
                    // gives three rows: A under the upcoming header, then B and C under that
                    // date's header.
                    foreach (var _bucket in buckets)
                    {
                        for (int j = 0; j < _bucket.Value.Count; j++)
                        {
                            TestimonialHeaderItems objTestimonialHeaderItems = new TestimonialHeaderItems();
                            objTestimonialHeaderItems.TestimonialItem = _bucket.Value[j];
                            objTestimonialHeaderItems.Headerkey = _bucket.Key;
                            _TestimonialHeaderItems.Add(objTestimonialHeaderItems);
                        }
                    }
                    // The adapter is created once and afterwards refreshed through UpdateItem with
                    // the new rows and type.
                    if (testimoniallistAdapter == null)
                    {
                        testimoniallistAdapter = new TestimonialListAdapter(Activity, _TestimonialHeaderItems, testimonialtype);
                        lstDetail.Adapter = testimoniallistAdapter;

                        lstDetail.Visibility = ViewStates.Visible;
                        lnrListView.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        testimoniallistAdapter.UpdateItem(_TestimonialHeaderItems, testimonialtype);

                        lstDetail.Visibility = ViewStates.Visible;
                        lnrListView.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // Reached when the filter for this type removes every item.
                    EmptyView();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Shared by LoadApi and BindData to hide the list and show the placeholder. It does not
        /// change the placeholder text, so whichever message was set last stays.
        /// </summary>
        private void EmptyView()
        {
            try
            {
                lstDetail.Visibility = ViewStates.Gone;
                lnrEmptyView.Visibility = ViewStates.Visible;
                lnrListView.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
