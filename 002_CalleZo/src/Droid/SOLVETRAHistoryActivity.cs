/*
 * Shows one chapter's summary figures (H2H, visitors, referrals received and passed, and two
 * ratios) for a date range the user picks, and can ask the server to send that report by mail.
 * OnCreate inflates and styles the views. If no last-week close date is stored and the network is
 * up, it first awaits one dashboard fetch, then sets the range to the year ending on that stored
 * date. The date pickers change the shared dtFrom and dtTo fields. The check icon loads figures
 * for that range through LoadApi and BindData, and the mail button sends the same range. Click
 * handlers are attached in OnResume and detached in OnPause.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using CalleZo.Droid;
using CalleZo;
using Toolbar = Android.Support.V7.Widget.Toolbar;


namespace CalleZo.Droid
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SOLVETRAHistoryActivity : BaseActivity
    {
        /// <summary>
        /// View references are resolved once in OnCreate and used by the handlers; the handlers
        /// only run after OnResume, so they are set by then.
        /// </summary>
        Toolbar toolbar;
        LinearLayout lnrFrom, lnrTo, lnrListView, lnrEmptyView, lnrSOLVETRAHistory, lnrLoader;
        TextView txtFromDate, txtFromYear, txtToDate, txtToYear, txtEmptyView, txtH2hValue, txtTotalVisitorsValue;
        TextView txtReffralsReceivedValue, txtReffralsPassedValue, txtH2hReffralRatioValue, txtThankyouReffralRatioValue;
        ImageView imgCheck;
        /// <summary>
        /// Shared date range: set in OnCreate, changed by the two pickers, and read by LoadApi and
        /// the mail request. The pickers keep dtFrom no later than dtTo.
        /// </summary>
        DateTime dtFrom, dtTo;
        RelativeLayout rltFilterData;
        Button btnSendMail;
        /// <summary>
        /// Init Method 
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // base.OnCreate and SetContentView must run before any FindViewById, or the
                // lookups find no views.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_solvetraHistory);

                toolbar = FindViewById<Toolbar>(Resource.Id.toolBar);
                TextView txtDateRang = FindViewById<TextView>(Resource.Id.txtDateRang);
                txtFromDate = FindViewById<TextView>(Resource.Id.txtFromDate);
                txtFromYear = FindViewById<TextView>(Resource.Id.txtFromYear);
                txtToDate = FindViewById<TextView>(Resource.Id.txtToDate);
                txtToYear = FindViewById<TextView>(Resource.Id.txtToYear);
                lnrFrom = FindViewById<LinearLayout>(Resource.Id.lnrFrom);
                lnrTo = FindViewById<LinearLayout>(Resource.Id.lnrTo);
                imgCheck = FindViewById<ImageView>(Resource.Id.imgCheck);
                // Tints the check icon white so it shows against the toolbar colouring set in
                // SetUpActionBar.
                imgCheck.SetColorFilter(Android.Graphics.Color.White);
                TextView txtSummary = FindViewById<TextView>(Resource.Id.txtSummary);
                txtH2hValue = FindViewById<TextView>(Resource.Id.txtH2hValue);
                TextView txtVisitors = FindViewById<TextView>(Resource.Id.txtVisitors);
                txtTotalVisitorsValue = FindViewById<TextView>(Resource.Id.txtTotalVisitorsValue);
                TextView txtRefferalHSB = FindViewById<TextView>(Resource.Id.txtRefferalHSB);
                txtReffralsReceivedValue = FindViewById<TextView>(Resource.Id.txtReffralsReceivedValue);
                TextView txtRefferalPassed = FindViewById<TextView>(Resource.Id.txtRefferalPassed);
                txtReffralsPassedValue = FindViewById<TextView>(Resource.Id.txtReffralsPassedValue);
                TextView txtH2hReffralRatio = FindViewById<TextView>(Resource.Id.txtH2hReffralRatio);
                TextView txtThankyouReffralRatio = FindViewById<TextView>(Resource.Id.txtThankyouReffralRatio);
                txtH2hReffralRatioValue = FindViewById<TextView>(Resource.Id.txtH2hReffralRatioValue);
                txtThankyouReffralRatioValue = FindViewById<TextView>(Resource.Id.txtThankyouReffralRatioValue);
                rltFilterData = FindViewById<RelativeLayout>(Resource.Id.rltFilterData);
                btnSendMail = FindViewById<Button>(Resource.Id.btnSendMail);
                lnrSOLVETRAHistory = FindViewById<LinearLayout>(Resource.Id.lnrSOLVETRAHistory);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                // SetUpActionBar installs the toolbar as the support action bar, so
                // SupportActionBar is only usable after this call.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                txtDateRang.Text = Resources.GetString(Resource.String.SOLVETRAHistory_Date);
                txtDateRang.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtFromDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtFromYear.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToYear.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSummary.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtVisitors.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtRefferalHSB.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtRefferalPassed.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtH2hValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTotalVisitorsValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReffralsReceivedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReffralsPassedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtH2hReffralRatioValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtThankyouReffralRatioValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtH2hReffralRatio.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtThankyouReffralRatio.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // The content is hidden and the loader shown only while the one-off dashboard
                // fetch runs. With no network the fetch is skipped, and the date is parsed from
                // whatever Settings holds.
                if (string.IsNullOrEmpty(Settings.LastWeekClosedate) && Utils.IsNetworkAvailable)
                {
                    lnrSOLVETRAHistory.Visibility = ViewStates.Gone;
                    lnrLoader.Visibility = ViewStates.Visible;

                    // Awaiting here yields the UI thread; the lines below run once the fetch
                    // completes.
                    await Utility.GetDashboard();
                    lnrLoader.Visibility = ViewStates.Gone;
                }
                // Shown on both paths, so the content becomes visible whether or not the fetch
                // ran.
                lnrSOLVETRAHistory.Visibility = ViewStates.Visible;
                // If the stored value cannot be parsed, or the date arithmetic below fails,
                // control jumps to the catch. That block still shows the content and hides the
                // loader.
                dtTo = Convert.ToDateTime(Settings.LastWeekClosedate);
                // The default range is exactly one year ending on the stored close date. Each end
                // is shown as a "dd MMM" label plus a separate "yyyy" label.
                dtFrom = dtTo.AddYears(-1);
                txtFromDate.Text = dtFrom.ToString("dd MMM");
                txtFromYear.Text = dtFrom.ToString("yyyy");
                txtToDate.Text = dtTo.ToString("dd MMM");
                txtToYear.Text = dtTo.ToString("yyyy");
            }
            catch (Exception ex)
            {
                // Restores the visible state even when the failure happened mid-fetch, so the
                // loader never stays on screen after an error.
                lnrSOLVETRAHistory.Visibility = ViewStates.Visible;
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Set the Action Bar
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                // TopNavBarForegroundColor is cast to int because SetTitleTextColor takes a packed
                // colour value.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // Replaces the default up arrow with the app's back drawable.
                // OnOptionsItemSelected routes that button to OnBackPressed.
                SupportActionBar.SetHomeAsUpIndicator(CalleZo.Droid.Resource.Drawable.ic_back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and removed in OnPause, so each resume adds exactly
                // one subscription and a click never fires a handler twice.
                lnrFrom.Click += LnrFrom_Click;
                lnrTo.Click += LnrTo_Click;
                imgCheck.Click += ImgCheck_Click;
                btnSendMail.Click += BtnSendMail_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Detaching mirrors OnResume; without it, every pause and resume cycle would add
                // another copy of each handler.
                lnrFrom.Click -= LnrFrom_Click;
                lnrTo.Click -= LnrTo_Click;
                imgCheck.Click -= ImgCheck_Click;
                btnSendMail.Click -= BtnSendMail_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish is called after the base back handling, and the exit animation is applied
                // after that.
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// notifies of action item selected
        /// </summary>
        /// <param name="item"></param>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                // The toolbar's up button arrives as Android.Resource.Id.Home. Sending it through
                // OnBackPressed gives it the same finish and exit animation as the hardware back
                // key.
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // On failure the item is still passed to the base class, so the menu call always
                // returns a value.
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Asks the server to mail the dashboard report for the current dtFrom–dtTo range of the
        /// stored chapter. The loading indicator covers the await.
        /// </summary>
        private async void BtnSendMail_Click(object sender, EventArgs e)
        {
            try
            {
                using (ChapterService objChapterService = new ChapterService())
                {
                    LoadingIndicator.Instance.Show(this);
                    var jResponset = await objChapterService.GetSendDashboardReport(Settings.ChapterId, dtFrom, dtTo, false);
                    LoadingIndicator.Instance.Dismiss();
                    // Any non-null response shows the success alert; the response's Result text is
                    // passed to ShowAlert with it. Status is not checked here, unlike in LoadApi.
                    if (jResponset != null)
                    {
                        Utils.ShowAlert(this, string.Empty, Resources.GetString(Resource.String.SendMailSuccessMessage), string.Empty, null, jResponset.Result.ToString()).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrFrom_Click(object sender, EventArgs e)
        {
            try
            {
                // The callback runs when a date is picked. A date after dtTo is rejected with a
                // toast and leaves dtFrom and its labels unchanged. The picker opens on the
                // current dtFrom.
                DatePickerFragment dialogFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time > dtTo)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.MsgFromDateToGraterThanToDate));
                        return;
                    }
                    dtFrom = time;
                    txtFromDate.Text = dtFrom.ToString("dd MMM");
                    txtFromYear.Text = dtFrom.ToString("yyyy");
                },
                    true, dtFrom);
                dialogFragment.Show(FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrTo_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of LnrFrom_Click: a picked date earlier than dtFrom is rejected with a
                // toast, otherwise it becomes dtTo and its two labels are updated.
                DatePickerFragment dialogFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    if (time < dtFrom)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.MsgToDateToLessThanFromDate));
                        return;
                    }
                    dtTo = time;
                    txtToDate.Text = dtTo.ToString("dd MMM");
                    txtToYear.Text = dtTo.ToString("yyyy");
                },
                    true, dtTo);
                dialogFragment.Show(FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Loads figures for the selected range after a network check and a range check. The inner
        /// catch dismisses the loading indicator that LoadApi may have left showing before it logs.
        /// </summary>
        private async void ImgCheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.NetworkUnavailable));
                    return;
                }
                try
                {
                    // The pickers already enforce the order; this repeats the check before the
                    // request is made.
                    if (dtTo < dtFrom)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.MsgToDateToLessThanFromDate));
                        return;
                    }
                    else if (dtFrom > dtTo)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.MsgFromDateToGraterThanToDate));
                        return;
                    }
                    await LoadApi(isLoader: true);
                }
                catch (Exception ex)
                {
                    LoadingIndicator.Instance.Dismiss();
                    ex.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Loads dashboard figures for dtFrom–dtTo and binds them. isLoader controls only whether
        /// the loading indicator is shown; it is dismissed unconditionally after the dashboard
        /// call.
        /// </summary>
        async System.Threading.Tasks.Task LoadApi(bool isLoader = true)
        {
            try
            {
                using (ChapterService objChapterService = new ChapterService())
                {
                    if (isLoader)
                    {
                        LoadingIndicator.Instance.Show(this);
                    }
                    // GetChapter is awaited before the dashboard request, and its result is not
                    // used here.
                    await objChapterService.GetChapter(Settings.ChapterId, false);
                    // Both ends of the range are sent as strings in month-day-year order with a
                    // time part, for example "MM-dd-yyyy hh:mm:ss" applied to each DateTime.
                    var jResponse = await objChapterService.GetChapterDashboard(Settings.ChapterId, dtFrom.ToString("MM-dd-yyyy hh:mm:ss"), dtTo.ToString("MM-dd-yyyy hh:mm:ss"), false);
                    LoadingIndicator.Instance.Dismiss();
                    // The filter panel is revealed and data bound only on a Success status with a
                    // non-null Result; any other outcome leaves the panel and values as they were.
                    if (jResponse != null && jResponse.Status == StatusType.Success && jResponse.Result != null)
                    {
                        rltFilterData.Visibility = ViewStates.Visible;
                        // Result is serialized back to text and deserialized as a list of
                        // ChapterDashboard, of which BindData uses only the first entry.
                        var _lstchapterDashboard = jResponse.Result.ToString().Deserialize<List<ChapterDashboard>>();
                        BindData(_lstchapterDashboard);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Writes the first dashboard entry into the six value labels. A null first entry writes
        /// "0" into each of them.
        /// </summary>
        private void BindData(List<ChapterDashboard> _lstchapterDashboard)
        {
            try
            {
                // An empty or null list throws here. The catch logs it and every label keeps its
                // previous text.
                var chapterDashboard = _lstchapterDashboard[0];
                if (chapterDashboard != null)
                {
                    // Counts go through ToFormatNumber, while the two ratios below use
                    // ToFormatNumberData.
                    txtH2hValue.Text = chapterDashboard.H2H.ToString().ToFormatNumber();
                    txtTotalVisitorsValue.Text = chapterDashboard.Visitor.ToString().ToFormatNumber();
                    txtReffralsReceivedValue.Text = chapterDashboard.BusinessClosed.ToString().ToFormatNumber();
                    txtReffralsPassedValue.Text = chapterDashboard.ReferralsPassed.ToString().ToFormatNumber();
                    // H2H ratio is ReferralsPassed divided by H2H. For example, 30 referrals over
                    // 10 H2H gives 3, which is then passed to ToFormatNumberData.
                    txtH2hReffralRatioValue.Text = (chapterDashboard.ReferralsPassed / chapterDashboard.H2H).ToString().ToFormatNumberData();
                    // The thank-you ratio is BusinessClosed over ReferralsPassed; BusinessClosed
                    // is the same figure shown as referrals received above.
                    txtThankyouReffralRatioValue.Text = (chapterDashboard.BusinessClosed / chapterDashboard.ReferralsPassed).ToString().ToFormatNumberData();
                }
                else
                {
                    txtH2hValue.Text = "0";
                    txtTotalVisitorsValue.Text = "0";
                    txtReffralsReceivedValue.Text = "0";
                    txtReffralsPassedValue.Text = "0";
                    txtH2hReffralRatioValue.Text = "0";
                    txtThankyouReffralRatioValue.Text = "0";
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
