/*
 * Shows one detail list from the user's dashboard, chosen by integer extras in the launching
 * intent. OnCreate reads the "MyDashboard" and "DashboardType" extras and optional start and end
 * date strings, sets the toolbar title, and calls LoadApi. LoadApi picks one of four loaders by
 * the MyDashboard value: 1 LoadH2hApi, 2 LoadInvitingVisitorsApi, 3 and 4 LoadReferralApi, 5 and 6
 * LoadBusinessApi. Each loader calls its service and maps the returned records into
 * MyDashboardDetail rows held in the shared _lstMyDashboard field, then hands them to BindData or
 * switches to EmptyView with a matching message. OnResume loads again and attaches the
 * swipe-to-refresh handler that OnPause detaches; an offline refresh rebinds whatever
 * _lstMyDashboard still holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalleZo.Droid.Adapter;
using CalleZo.Models;
using Android.Support.V4.Widget;
using System.Threading.Tasks;
using System.Net.Http;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MyDashboardDetailActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        ListView lstDetail;
        SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// Guards SwipeRefreshLayout_Refresh so that a second pull while one refresh is still
        /// running is ignored; it is set before the reload and cleared after it.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Three panels whose visibility is switched as a group: BindData and EmptyView show either
        /// the list panel or the empty-message panel, and the loaders show the loader panel only
        /// when asked to.
        /// </summary>
        private LinearLayout lnrEmptyView, lnrLoader, lnrListView;
        /// <summary>
        /// Selects which record kind is listed and which title and empty-message label are used;
        /// read from the "MyDashboard" extra, -1 when absent, with 1 to 6 as the handled values.
        /// </summary>
        int mydashboardtype;
        /// <summary>
        /// Passed through to every service call; only the value 6 makes the loaders send StartDate
        /// and EndDate as well.
        /// </summary>
        int dashboardtype;
        TextView txtEmptyView;
        /// <summary>
        /// Optional range sent with the request when dashboardtype is 6; filled from string extras
        /// in OnCreate.
        /// </summary>
        DateTime? StartDate, EndDate;
        /// <summary>
        /// Shared result buffer: each successful load clears and refills it, and an offline swipe
        /// refresh binds it again, so it holds the rows of the most recent successful load.
        /// </summary>
        List<MyDashboardDetail> _lstMyDashboard = new List<MyDashboardDetail>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any exception during setup, including a date string that Convert.ToDateTime cannot
            // parse, is logged and ends OnCreate early, so the first LoadApi call below is then
            // skipped.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MyDashboardDetail);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // SetUpActionBar must run after the toolbar lookup above, since it styles and
                // installs that toolbar; clearing the built-in title afterwards leaves txtTitle as
                // the only visible heading.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;


                lstDetail = FindViewById<ListView>(Resource.Id.lstDetail);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);


                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtFrown = FindViewById<TextView>(Resource.Id.txtFrown);
                txtEmptyView = FindViewById<TextView>(Resource.Id.txtEmptyView);
                txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                // Default empty text; the loaders replace it with a message naming the list kind,
                // and LoadApi replaces it with an offline message.
                txtEmptyView.Text = this.Resources.GetString(Resource.String.msg_NoRecordFound);
                txtEmptyView.SetTextColor(Utils.TopNavBackgroundColor);
                // The frown text from Strings.GetString is drawn in the FontAwesome typeface and
                // shown above the empty message in the same panel.
                txtFrown.Text = Strings.GetString(@"Frown");
                txtFrown.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtFrown.SetTextColor(Utils.TopNavBackgroundColor);
                // Both extras fall back to -1 when the intent lacks them; with -1 for MyDashboard
                // no title is set and LoadApi finds no matching branch, so nothing loads.
                mydashboardtype = Intent.GetIntExtra("MyDashboard", -1);
                dashboardtype = this.Intent.GetIntExtra("DashboardType", -1);
                // Convert.ToDateTime returns DateTime.MinValue for a null string, so both fields
                // hold a value even when the extras are missing, and whether the range is sent
                // then depends on dashboardtype alone.
                StartDate = Convert.ToDateTime(Intent.GetStringExtra("StartDate"));
                EndDate = Convert.ToDateTime(Intent.GetStringExtra("EndDate"));
                // Title mapping for values 1 to 6; any other value leaves txtTitle with the text
                // from the layout.
                if (mydashboardtype == 1)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_h2h);
                }

                else if (mydashboardtype == 2)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_title_inviting_visitor);
                }
                else if (mydashboardtype == 3)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_title_my_thankyou);
                }
                else if (mydashboardtype == 4)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_title_received_thankyou);
                }
                else if (mydashboardtype == 5)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_title_my_bn);
                }
                else if (mydashboardtype == 6)
                {
                    txtTitle.Text = this.Resources.GetString(Resource.String.lbl_title_received_bn);
                }

                // IsLoader true shows the loader panel for this first load only; the call is not
                // awaited, and OnResume, which Android runs after OnCreate, starts another load
                // without the loader.
                LoadApi(true);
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
                // Reloads each time the activity comes to the foreground, without the loader
                // panel; the handler is attached here and detached in OnPause so one subscription
                // exists while the activity is visible.
                LoadApi();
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
                // Detaching pairs with the += in OnResume; without it every resume would add
                // another subscription and a single pull would run the handler several times.
                swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // base.OnBackPressed finishes the activity by default; Finish is also called
                // explicitly, and Utils.ExitAnim then applies the exit transition. The loaders
                // call this method too, to leave the screen when the server reports a failure.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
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
                switch (item.ItemId)
                {
                    // The toolbar's up arrow, enabled in SetUpActionBar, reports the platform Home
                    // id and is handled as Back.
                    case global::Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                // If handling throws, the exception is logged and the base class gets the item
                // instead.
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Handles a pull on the swipe layout: online it reloads through LoadApi, offline it
        /// rebinds the rows already in _lstMyDashboard without a network call.
        /// </summary>
        private async void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    // The spinner and the flag are turned on together here and turned off together
                    // below once the reload or rebind returns.
                    swipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (Utils.IsNetworkAvailable)
                        {
                            // LoadApi returns as soon as it has started the matching loader, whose
                            // own async work keeps running, so the spinner below is turned off
                            // before that loader's results arrive.
                            await LoadApi();
                        }
                        else
                        {
                            // Offline path reuses the last successful rows; if nothing has loaded
                            // yet, this binds an empty list, which shows the list panel with no
                            // rows rather than the empty view.
                            BindData(_lstMyDashboard);
                        }
                        // Reached only when the reload or rebind returns normally.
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
        /// Load API
        /// </summary>
        private async Task LoadApi(bool IsLoader = false)
        {
            // Dispatches to the loader for mydashboardtype and adds the date range only when
            // dashboardtype is 6 and both dates are set. The referral and business loaders also
            // receive a type constant that separates list 3 from 4 and list 5 from 6. Example:
            // MyDashboard 4 with DashboardType 6 calls LoadReferralApi with
            // AllThankYouCreatedForMe and both dates. Offline it shows a toast and the empty view
            // with the no-internet text.
            try
            {
                if (Utils.IsNetworkAvailable)
                {
                    if (mydashboardtype == 1)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadH2hApi(IsLoader, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadH2hApi(IsLoader, this.dashboardtype);
                        }

                    }
                    else if (mydashboardtype == 2)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadInvitingVisitorsApi(IsLoader, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadInvitingVisitorsApi(IsLoader, this.dashboardtype);
                        }


                    }
                    else if (mydashboardtype == 3)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadReferralApi(IsLoader, (int)TypeDashboardThankYou.MyAllThankYou, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadReferralApi(IsLoader, (int)TypeDashboardThankYou.MyAllThankYou, this.dashboardtype);

                        }

                    }
                    else if (mydashboardtype == 4)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadReferralApi(IsLoader, (int)TypeDashboardThankYou.AllThankYouCreatedForMe, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadReferralApi(IsLoader, (int)TypeDashboardThankYou.AllThankYouCreatedForMe, this.dashboardtype);

                        }

                    }
                    else if (mydashboardtype == 5)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadBusinessApi(IsLoader, (int)TypeDashboardBusinessRefferal.MyBusiness, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadBusinessApi(IsLoader, (int)TypeDashboardBusinessRefferal.MyBusiness, this.dashboardtype);

                        }

                    }
                    else if (mydashboardtype == 6)
                    {
                        if (this.dashboardtype == 6 && StartDate != null && EndDate != null)
                        {
                            LoadBusinessApi(IsLoader, (int)TypeDashboardBusinessRefferal.CreatedForMe, this.dashboardtype, StartDate, EndDate);
                        }
                        else
                        {
                            LoadBusinessApi(IsLoader, (int)TypeDashboardBusinessRefferal.CreatedForMe, this.dashboardtype);

                        }

                    }
                }
                else
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.no_internet));
                    // The empty text keeps this no-internet message until a later online load sets
                    // its own text.
                    txtEmptyView.Text = this.Resources.GetString(Resource.String.msg_no_internet);
                    EmptyView();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        /// <summary>
        /// Call API For Get h2h
        /// </summary>
        private async void LoadH2hApi(bool IsLoader, int dashboardtype, DateTime? StartDate = null, DateTime? EndDate = null)
        {
            // Fetches H2h records, passing -1 as the first argument and false as the third in the
            // ranged call, and turns them into dashboard rows. The service is disposed when the
            // using block ends, after the awaited call has finished.
            try
            {
                using (Heart2HeartService objSpecificAsk = new Heart2HeartService())
                {
                    // Only the first load from OnCreate asks for the loader; it is hidden right
                    // after the call either way.
                    if (IsLoader == true)
                        lnrLoader.Visibility = ViewStates.Visible;

                    JResponse objResponse = null;
                    // Same gate as in LoadApi, repeated here because the dates arrive as optional
                    // parameters that default to null.
                    if (dashboardtype == 6 && StartDate != null && EndDate != null)
                    {
                        objResponse = await objSpecificAsk.GetHeart2Heart(-1, dashboardtype, false, StartDate, EndDate);
                    }
                    else
                    {
                        objResponse = await objSpecificAsk.GetHeart2Heart(-1, dashboardtype);

                    }
                    lnrLoader.Visibility = ViewStates.Gone;
                    // Three outcomes: a null response shows the empty view, a non-success status
                    // shows the server message and closes the screen, and success maps the
                    // records.
                    if (objResponse != null)
                    {
                        if (objResponse.Status == StatusType.Success)
                        {
                            // Result is turned into a string and deserialized as a list before the
                            // shared buffer is cleared, so an exception from deserialization
                            // leaves the previous rows in place.
                            List<Heart2Heart> lstHeart2Heart = objResponse.Result.ToString().Deserialize<List<Heart2Heart>>();
                            _lstMyDashboard.Clear();
                            MyDashboardDetail objMyDashboard = null;
                            if (lstHeart2Heart.Count > 0)
                            {
                                for (int i = 0; i < lstHeart2Heart.Count; i++)
                                {
                                    objMyDashboard = new MyDashboardDetail();
                                    // Id and RefId both carry the H2h id, and H2hDate becomes
                                    // CreatedDate, which BindData sorts on.
                                    objMyDashboard.Id = lstHeart2Heart[i].H2hId;
                                    objMyDashboard.MemberUserId = lstHeart2Heart[i].MemberUserId;
                                    objMyDashboard.Name = lstHeart2Heart[i].MemberUserName;
                                    objMyDashboard.RefId = lstHeart2Heart[i].H2hId;
                                    objMyDashboard.CreatedDate = lstHeart2Heart[i].H2hDate;
                                    _lstMyDashboard.Add(objMyDashboard);
                                }
                                BindData(_lstMyDashboard);
                            }
                            else
                            {
                                // With zero records, the no-records format string is filled with
                                // this list's label, the same text the null-response case below
                                // uses.
                                txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_h2h));
                                EmptyView();
                            }

                        }

                        else
                        {
                            // The toast is raised before OnBackPressed closes the screen, so the
                            // server's error text is shown as the user is sent back.
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                            OnBackPressed();

                        }

                    }
                    else
                    {
                        txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_h2h));
                        EmptyView();

                    }

                }
            }
            catch (Exception ex)
            {
                // Hides the loader on any failure so it is not left spinning; the list and empty
                // panels keep whatever state they already had.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Call API For Get Inviting Visitors
        /// </summary>
        private async void LoadInvitingVisitorsApi(bool isLoader, int dashboard, DateTime? StartDate = null, DateTime? EndDate = null)
        {
            // Same flow as LoadH2hApi for visitor records. The range check reads the activity
            // field dashboardtype while the request sends the parameter dashboard; LoadApi passes
            // that field as the argument, so the two hold the same value.
            try
            {
                using (VisitorService objVisitors = new VisitorService())
                {
                    if (isLoader == true)
                        lnrLoader.Visibility = ViewStates.Visible;

                    JResponse objResponse = null;
                    if (dashboardtype == 6 && StartDate != null && EndDate != null)
                    {
                        objResponse = await objVisitors.GetVisitor(-1, dashboard, false, StartDate, EndDate);

                    }
                    else
                    {
                        objResponse = await objVisitors.GetVisitor(-1, dashboard);

                    }

                    lnrLoader.Visibility = ViewStates.Gone;

                    if (objResponse != null)
                    {

                        if (objResponse.Status == StatusType.Success)
                        {
                            List<Visitor> lstHeart2Heart = objResponse.Result.ToString().Deserialize<List<Visitor>>();
                            _lstMyDashboard.Clear();
                            MyDashboardDetail objMyDashboard = null;
                            if (lstHeart2Heart.Count > 0)
                            {
                                for (int i = 0; i < lstHeart2Heart.Count; i++)
                                {
                                    objMyDashboard = new MyDashboardDetail();
                                    objMyDashboard.Id = lstHeart2Heart[i].VisitorId;
                                    // Visitors carry no member user id, so MemberUserId keeps its
                                    // default. The name joins first and last name with one space:
                                    // "A" and "B" give "A B", and a null last name leaves "A "
                                    // with a trailing space.
                                    objMyDashboard.Name = (lstHeart2Heart[i].FirstName +" "+ lstHeart2Heart[i].LastName);
                                    objMyDashboard.RefId = lstHeart2Heart[i].VisitorId;
                                    objMyDashboard.CreatedDate = lstHeart2Heart[i].CreatedDate;
                                    _lstMyDashboard.Add(objMyDashboard);
                                }
                                BindData(_lstMyDashboard);
                            }
                            else
                            {
                                // Same label for the zero-record and null-response cases, built
                                // from the inviting-visitor title.
                                txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_inviting_visitor));
                                EmptyView();
                            }

                        }

                        else
                        {
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                            OnBackPressed();

                        }

                    }
                    else
                    {
                        txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_inviting_visitor));
                        EmptyView();

                    }

                }
            }
            catch (Exception ex)
            {
                // Hides the loader on failure, as in the other loaders.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Call API For Get ThankYou list
        /// </summary>
        private async void LoadReferralApi(bool isLoader, int type, int dashboardtype, DateTime? StartDate = null, DateTime? EndDate = null)
        {

            // Serves list kinds 3 and 4. The type argument, a TypeDashboardThankYou constant
            // chosen in LoadApi, decides which referrals the service returns, while
            // mydashboardtype decides which label goes into empty messages.
            try
            {
                using (ReferralService objRefferal = new ReferralService())
                {
                    if (isLoader == true)
                        lnrLoader.Visibility = ViewStates.Visible;
                    JResponse objResponse = null;
                    if (dashboardtype == 6 && StartDate != null && EndDate != null)
                    {

                        objResponse = await objRefferal.GetReferral(-1, type, dashboardtype, false, StartDate, EndDate);
                    }

                    else
                    {
                        objResponse = await objRefferal.GetReferral(-1, type, dashboardtype);
                    }
                    lnrLoader.Visibility = ViewStates.Gone;
                    if (objResponse != null)
                    {
                        if (objResponse.Status == StatusType.Success)
                        {
                            // Deserialized before the clear, as in LoadH2hApi; ReferralId fills
                            // both Id and RefId.
                            List<Referral> lstHeart2Heart = objResponse.Result.ToString().Deserialize<List<Referral>>();
                            _lstMyDashboard.Clear();
                            MyDashboardDetail objMyDashboard = null;
                            if (lstHeart2Heart.Count > 0)
                            {
                                for (int i = 0; i < lstHeart2Heart.Count; i++)
                                {
                                    objMyDashboard = new MyDashboardDetail();
                                    objMyDashboard.Id = lstHeart2Heart[i].ReferralId;
                                    objMyDashboard.MemberUserId = lstHeart2Heart[i].MemberUserId;
                                    objMyDashboard.Name = lstHeart2Heart[i].MemberUserName;
                                    objMyDashboard.RefId = lstHeart2Heart[i].ReferralId;
                                    objMyDashboard.CreatedDate = lstHeart2Heart[i].CreatedDate;
                                    _lstMyDashboard.Add(objMyDashboard);
                                }
                                BindData(_lstMyDashboard);
                            }
                            else
                            {
                                // Any value other than 3 gets the received label; only 3 and 4 are
                                // routed here by LoadApi.
                                if (mydashboardtype == 3)
                                {
                                    txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_my_thankyou));
                                }
                                else
                                {
                                    txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_received_thankyou));
                                }
                                EmptyView();
                            }

                        }

                        else
                        {
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                            OnBackPressed();

                        }

                    }
                    else
                    {
                        if (mydashboardtype == 3)
                        {
                            txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_my_thankyou));
                        }
                        else
                        {
                            txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_received_thankyou));
                        }
                        EmptyView();

                    }

                }
            }
            catch (Exception ex)
            {
                // Hides the loader on failure, as in the other loaders.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Call API For Get Business List
        /// </summary>
        private async void LoadBusinessApi(bool isLoader, int type, int dashboardtype, DateTime? StartDate = null, DateTime? EndDate = null)
        {
            // Serves list kinds 5 and 6 the same way, using TypeDashboardBusinessRefferal
            // constants and BusinessSlipService records, with the label chosen by whether
            // mydashboardtype is 5.
            try
            {

                using (BusinessSlipService objBusiness = new BusinessSlipService())
                {
                    if (isLoader == true)
                        lnrLoader.Visibility = ViewStates.Visible;

                    JResponse objResponse = null;

                    if (dashboardtype == 6 && StartDate != null && EndDate != null)
                    {
                        objResponse = await objBusiness.GetBuisnessSlip(-1, type, dashboardtype, false, StartDate, EndDate);
                    }
                    else
                    {

                        objResponse = await objBusiness.GetBuisnessSlip(-1, type, dashboardtype);
                    }
                    lnrLoader.Visibility = ViewStates.Gone;

                    if (objResponse != null)
                    {

                        if (objResponse.Status == StatusType.Success)
                        {
                            List<BusinessSlip> lstBusinessSlip = objResponse.Result.ToString().Deserialize<List<BusinessSlip>>();
                            _lstMyDashboard.Clear();
                            MyDashboardDetail objMyDashboard = null;
                            if (lstBusinessSlip.Count > 0)
                            {
                                for (int i = 0; i < lstBusinessSlip.Count; i++)
                                {
                                    objMyDashboard = new MyDashboardDetail();
                                    // BusinessSlipId fills both Id and RefId, as the id fields are
                                    // filled in the other loaders.
                                    objMyDashboard.Id = lstBusinessSlip[i].BusinessSlipId;
                                    objMyDashboard.MemberUserId = lstBusinessSlip[i].MemberUserId;
                                    objMyDashboard.Name = lstBusinessSlip[i].MemberUserName;
                                    objMyDashboard.RefId = lstBusinessSlip[i].BusinessSlipId;
                                    objMyDashboard.CreatedDate = lstBusinessSlip[i].CreatedDate;
                                    _lstMyDashboard.Add(objMyDashboard);
                                }
                                BindData(_lstMyDashboard);
                            }
                            else
                            {
                                // Any value other than 5 gets the received label; only 5 and 6 are
                                // routed here by LoadApi.
                                if (mydashboardtype == 5)
                                {
                                    txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_my_bn));
                                }
                                else
                                {
                                    txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_received_bn));

                                }
                                EmptyView();
                            }

                        }

                        else
                        {
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                            OnBackPressed();

                        }

                    }
                    else
                    {
                        if (mydashboardtype == 5)
                        {
                            txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_my_bn));
                        }
                        else
                        {
                            txtEmptyView.Text = string.Format(this.Resources.GetString(Resource.String.msg_general_NoRecords), this.Resources.GetString(Resource.String.lbl_title_received_bn));
                        }
                        EmptyView();

                    }

                }
            }
            catch (Exception ex)
            {
                // Hides the loader on failure, as in the other loaders.
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Bind data in listview
        /// </summary>
        /// <param name="lstMyDashboard"></param>
        private void BindData(List<MyDashboardDetail> lstMyDashboard)
        {
            // Sorts a new list newest first by CreatedDate and gives it to a fresh adapter
            // together with mydashboardtype. The caller's list, usually _lstMyDashboard, keeps its
            // original order because only the parameter is reassigned. Example: rows arriving with
            // times 1, 3, 2 are shown as 3, 2, 1.
            try
            {
                lstMyDashboard = lstMyDashboard.OrderByDescending(x => x.CreatedDate).ToList();
                MyDashboardDetailAdapter objAdapter = new MyDashboardDetailAdapter(this, lstMyDashboard, mydashboardtype);
                // A new adapter replaces the old one on each call, so the list view shows exactly
                // the rows bound last.
                lstDetail.Adapter = objAdapter;
                // List panel shown and empty panel hidden; EmptyView makes the opposite changes,
                // and whichever of the two runs last decides what is visible.
                lstDetail.Visibility = ViewStates.Visible;
                lnrListView.Visibility = ViewStates.Visible;
                lnrEmptyView.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Set empty view
        /// </summary>
        private void EmptyView()
        {
            // Makes the opposite visibility changes to BindData and leaves the adapter and the
            // buffer untouched, so txtEmptyView must be set before this is called.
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

        /// <summary>
        /// Setting up action bar
        /// </summary>
        private void SetUpActionBar()
        {
            // Colors the toolbar, installs it as the support action bar and turns on the up arrow
            // with the back_arrow drawable, whose taps OnOptionsItemSelected sends to
            // OnBackPressed; it must run after the toolbar field is assigned in OnCreate.
            try
            {

                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_arrow);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

    }
}
