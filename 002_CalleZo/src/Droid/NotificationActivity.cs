/*
 * Shows the user's notification list on a portrait Android screen, built cache-first from a local
 * SQL table and topped up from the server. OnCreate sets up the toolbar and views, opens a detail
 * screen when launched from a push notification, then either binds cached rows and requests newer
 * ones after maxDate, or requests everything when the cache is empty. LoadAPI calls the push
 * service and, on success, clears the badge count and rebinds from the local table through
 * BindData. Swipe-to-refresh repeats that request, with its handler attached in OnResume and
 * detached in OnPause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    /// <summary>
    /// The screen is locked to portrait, so rotation never recreates it through an orientation
    /// change.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NotificationActivity : BaseActivity
    {
        #region Declaration

        /// <summary>
        /// Holds the rows last read from the local table; OnCreate and BindData replace it
        /// wholesale, and it is what the adapter receives.
        /// </summary>
        List<Notification> listnotification = new List<Notification>();

        private Toolbar toolbar;

        /// <summary>
        /// The empty, loader and list layouts are toggled so that normally only one of them is
        /// visible at a time.
        /// </summary>
        private LinearLayout lnrEmptyView;
        private LinearLayout lnrLoader;
        private LinearLayout lnrListView;

        private ListView lstNotification;

        private SwipeRefreshLayout swipeRefreshLayout;

        /// <summary>
        /// Newest CreatedDate among the cached rows when the screen opens, or DateTime.MinValue
        /// when the cache is empty; it is the last-sync time for both the startup request and every
        /// refresh, and only OnCreate sets it.
        /// </summary>
        private DateTime maxDate;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItem, so the
        /// ListView keeps a single adapter.
        /// </summary>
        private NotificationAdapter adapter;
        /// <summary>
        /// Stops a second swipe from starting another request while one is still awaited.
        /// </summary>
        private bool refreshInProgress;

        #endregion

        #region Methods
        /// <summary>
        /// Declared async void, so callers cannot await it; any exception is logged by the catch
        /// below and the rest of setup is skipped.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activityNotification);

                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);


                // Must come after the toolbar lookup because it reads the toolbar field, and
                // before the Title line because SupportActionBar is only set once
                // SetSupportActionBar has run.
                SetUpActionBar();

                //get text and font label data
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.notification_text);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                //get view by id

                lstNotification = FindViewById<ListView>(Resource.Id.lstNotification);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView iconEmpty = FindViewById<TextView>(Resource.Id.iconEmpty);
                TextView txtEmptyMessage = FindViewById<TextView>(Resource.Id.txtEmptyMessage);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

                //Set refrsh color schemes
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

                //text and font data

                txtEmptyMessage.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmptyMessage.Text = this.Resources.GetString(Resource.String.empty_notification_message);
                txtEmptyMessage.SetTextColor(Utils.TopNavBackgroundColor);

                iconEmpty.Text = Strings.GetString("Notification");
                iconEmpty.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                iconEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // The loader stays up until LoadAPI or a non-empty BindData hides it.
                lnrLoader.Visibility = ViewStates.Visible;

                //Check for Notification Intent
                bool IsFromNotification = Intent.GetBooleanExtra("IsFromNotification", false);
                // When opened from a push, the JSON in the "PushnotificationAlert" extra selects a
                // detail screen by Type, and OPID identifies the record. That screen is started on
                // top, and this list still loads underneath it.
                if (IsFromNotification)
                {
                    PushNotificationAlert objPushNotificationAlert = JsonConvert.DeserializeObject<PushNotificationAlert>(Intent.GetStringExtra("PushnotificationAlert"));
                    if (objPushNotificationAlert.Type == PushNotificationType.UserDetail)
                    {
                        Intent intentBussinesProfile = new Intent(this, typeof(BussinesProfileActivity));
                        intentBussinesProfile.PutExtra("IsUserId", true);
                        intentBussinesProfile.PutExtra("UserId", objPushNotificationAlert.OPID);
                        StartActivity(intentBussinesProfile);
                    }
                    else if (objPushNotificationAlert.Type == PushNotificationType.BusinessSlip)
                    {
                        Intent intentinviteFromSlip = new Intent(this, typeof(DetailThankYouSlipActivity));
                        // A non-numeric OPID makes Convert.ToInt32 throw; the outer catch logs it,
                        // and the list loading below never runs.
                        intentinviteFromSlip.PutExtra("BusinessSlipId", Convert.ToInt32(objPushNotificationAlert.OPID));
                        StartActivity(intentinviteFromSlip);
                    }
                    else if (objPushNotificationAlert.Type == PushNotificationType.Referral)
                    {
                        Intent intentinviteFromSlip = new Intent(this, typeof(DetailReferralSlipActivity));
                        intentinviteFromSlip.PutExtra("ReferralId", Convert.ToInt32(objPushNotificationAlert.OPID));
                        StartActivity(intentinviteFromSlip);
                    }
                    else if (objPushNotificationAlert.Type == PushNotificationType.Feed)
                    {
                        Intent intentfeedComments = new Intent(this, typeof(PostDetailActivity));
                        intentfeedComments.PutExtra("PostId", Convert.ToInt32(objPushNotificationAlert.OPID));
                        StartActivity(intentfeedComments);
                        Utils.EnterAnim(this);
                    }

                    // Runs for every push launch, including types that matched no branch and
                    // started nothing.
                    Utils.EnterAnim(this);
                }

                // The cache is read first so the list can show before any network call.
                listnotification = SQLClient<Notification>.Instance.GetAll();
                if (listnotification.Count > 0)
                {
                    // For example, cached rows created at 09:00 and 10:30 give maxDate 10:30, so
                    // only notifications newer than that are requested.
                    maxDate = listnotification.Max(x => x.CreatedDate);
                    BindData();
                    if (Utils.IsNetworkAvailable)
                    {
                        // Not awaited, so OnCreate finishes while the request runs and the cached
                        // list stays visible. When offline, no request is made at all.
                        LoadAPI(maxDate);
                    }
                }
                else
                {
                    // MinValue asks for notifications from the earliest time; the call is awaited,
                    // and the loader stays visible until it completes.
                    maxDate = DateTime.MinValue;
                    await LoadAPI(maxDate);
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

                // Attached here and removed in OnPause, so each resume adds exactly one handler
                // and refreshes never run twice.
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

        /// <summary>
        /// Pull-to-refresh handler: it asks for rows newer than maxDate, or rebinds the cache when
        /// there is no network.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    // Keeps the spinner showing while the request is awaited.
                    swipeRefreshLayout.Refreshing = true;

                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            await LoadAPI(maxDate);
                        }
                        else
                        {
                            // Offline, the user gets a toast and the list is rebound from whatever
                            // the local table holds.
                            Utils.CustomToast(this, Resources.GetString(Resource.String.no_internet_message));
                            BindData();
                        }

                        // Reset only after the request or rebind returns, so the next swipe is
                        // accepted and the spinner stops.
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

        /// <summary>
        /// Shared by OnCreate and refresh. On success the list is rebuilt by BindData from the
        /// local table rather than from the response object.
        /// </summary>
        public async Task LoadAPI(DateTime lastSyncTime)
        {
            try
            {
                using (var objPushService = new PushService())
                {
                    JResponse objJResponse = await objPushService.GetNotification(lastSyncTime, false);
                    // The loader is hidden whatever the outcome, including on error and on a null
                    // response.
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (objJResponse != null)
                    {
                        if (objJResponse.Status == StatusType.Success)
                        {
                            // Success clears the stored badge count and rebinds, so the list shows
                            // whatever the table holds after the call.
                            Settings.BadgeCount = 0;
                            BindData();
                        }
                        else
                    {
                        // A failed status only shows the server's error message, and the current
                        // list stays as it was.
                        Utils.CustomToast(this, objJResponse.ErrorMessage);
                    }
                    }
                    else
                    {
                        // A null response switches to the empty view even if cached rows were
                        // bound earlier.
                        lnrEmptyView.Visibility = ViewStates.Visible;
                        lnrLoader.Visibility = ViewStates.Gone;
                        lstNotification.Visibility = ViewStates.Gone;
                        lnrListView.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                // Keeps a thrown request from leaving the spinner on screen for good.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Reloads the whole table sorted newest-first and shows the list or the empty view; with
        /// zero rows the empty view is shown and the adapter is left untouched.
        /// </summary>
        private void BindData()
        {
            try
            {
                listnotification = SQLClient<Notification>.Instance.GetAll().OrderByDescending(x => x.CreatedDate).ToList();

                if (listnotification.Count > 0)
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    lstNotification.Visibility = ViewStates.Visible;
                    lnrListView.Visibility = ViewStates.Visible;
                    lnrEmptyView.Visibility = ViewStates.Gone;

                    // The first non-empty bind creates and attaches the adapter; later binds hand
                    // it the new list.
                    if (adapter == null)
                    {
                        adapter = new NotificationAdapter(this, listnotification);
                        lstNotification.Adapter = adapter;
                    }
                    else
                    {
                        adapter.UpdateItem(listnotification);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrLoader.Visibility = ViewStates.Gone;
                    lstNotification.Visibility = ViewStates.Gone;
                    lnrListView.Visibility = ViewStates.Gone;
                }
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
                int id = item.ItemId;
                // The toolbar's up arrow acts the same as the hardware back button.
                if (id == Android.Resource.Id.Home)//handel click event of back button at actionbar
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

        public override void OnBackPressed()
        {
            try
            {
                // Finish is called after the base back handling so that ExitAnim can apply the
                // closing transition to this activity.
                base.OnBackPressed();

                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Styles the toolbar, installs it as the support action bar and shows the custom back icon
        /// as the up indicator.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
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
