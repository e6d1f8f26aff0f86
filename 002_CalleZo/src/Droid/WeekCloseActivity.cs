/*
 * Shows a chapter's week-close summary (head-to-head count, visitors, referral figures and the
 * last close time) and lets the user close the week. OnCreate builds the views, sets their fonts
 * and starts LoadAPI, which fetches the preview through ChapterService, stores it in
 * previewweekclose and calls BindData to fill the text views. Tapping the button opens a
 * confirmation alert built from the stored last-close date. Confirming calls CloseWeek, which
 * sends the close request, replaces previewweekclose with the returned data and binds it again.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Provider;
using Android.Text;
using Android.Text.Method;
using System.Web;
using Android.Support.V4.Widget;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Plugin.CurrentActivity;
using Android.Support.V7.App;

namespace CalleZo.Droid
{
    /// <summary>
    /// Locked to portrait, so a rotation does not recreate the activity or start the preview load
    /// again.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class WeekCloseActivity : BaseActivity
    {
        /// <summary>
        /// Found in OnCreate before SetUpActionBar runs, because SetUpActionBar styles it and
        /// installs it as the support action bar.
        /// </summary>
        Android.Support.V7.Widget.Toolbar toolbar;

        /// <summary>
        /// Kept as fields because BindData rewrites them after every successful load or close, long
        /// after OnCreate has returned.
        /// </summary>
        TextView txtH2hValue, txtTotalVisitorsValue, txtReffralsReceivedValue, txtReffralsPassedValue, txtLastWeekcloseValue;
        Button btnCloseWeek;
        /// <summary>
        /// The most recent preview returned by the server. It is null until LoadAPI succeeds, and
        /// CloseWeek replaces it. The click handler reads its last-close time and BindData reads
        /// all of its values.
        /// </summary>
        PreviewWeekClose previewweekclose;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any failure while building the screen is logged, and the activity stays open with
            // whatever was set up before the failure.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_weekclose);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView lblTitle = this.FindViewById<TextView>(Resource.Id.lblTitle);

                // Must run after the toolbar lookup above. If the toolbar were still null here,
                // SetUpActionBar would throw and only log the error.
                SetUpActionBar();
                // The action bar title is cleared so that only the custom lblTitle text appears in
                // the toolbar.
                SupportActionBar.Title = string.Empty;

                lblTitle.Text = Resources.GetString(Resource.String.str_weekclose);
                lblTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                btnCloseWeek = this.FindViewById<Button>(Resource.Id.btnCloseWeek);

                TextView lblH2h = FindViewById<TextView>(Resource.Id.lblH2h);
                txtH2hValue = FindViewById<TextView>(Resource.Id.txtH2hValue);
                TextView lblTotalVisitors = FindViewById<TextView>(Resource.Id.lblTotalVisitors);
                txtTotalVisitorsValue = FindViewById<TextView>(Resource.Id.txtTotalVisitorsValue);
                TextView lblReffralsReceived = FindViewById<TextView>(Resource.Id.lblReffralsReceived);
                txtReffralsReceivedValue = FindViewById<TextView>(Resource.Id.txtReffralsReceivedValue);
                TextView lblReffralsPassed = FindViewById<TextView>(Resource.Id.lblReffralsPassed);
                txtReffralsPassedValue = FindViewById<TextView>(Resource.Id.txtReffralsPassedValue);
                TextView lblLastWeekClose = FindViewById<TextView>(Resource.Id.lblLastWeekClose);
                txtLastWeekcloseValue = FindViewById<TextView>(Resource.Id.txtLastWeekcloseValue);

                lblH2h.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                lblTotalVisitors.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                lblReffralsReceived.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                lblReffralsPassed.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtH2hValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTotalVisitorsValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReffralsReceivedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReffralsPassedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                lblLastWeekClose.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLastWeekcloseValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                btnCloseWeek.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // LoadAPI is async void, so OnCreate returns before the response arrives. The
                // value fields stay as laid out until BindData runs.
                LoadAPI();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        protected override void OnResume()
        {
            base.OnResume();
            // Detaching before attaching keeps exactly one handler across repeated resumes.
            // Without this, each resume would add another handler, and one tap would open several
            // alerts.
            this.btnCloseWeek.Click -= BtnCloseWeek_Click;
            this.btnCloseWeek.Click += BtnCloseWeek_Click;
        }

        async void BtnCloseWeek_Click(object sender, EventArgs e)
        {
            try
            {
                // The message takes the stored last-close date and today's date, both as
                // dd/MM/yyyy. If no preview has loaded yet, previewweekclose is null, the
                // dereference throws, and the catch logs it without showing an alert.
                Utils.ShowAlert(this, Resources.GetString(Resource.String.alert_title), Resources.GetString(Resource.String.str_closeweek_title), Resources.GetString(Resource.String.str_ok), LogoutOkClicked, string.Format(Resources.GetString(Resource.String.str_closeweek_msg), previewweekclose.WeekCloseLastTime.ToString("dd/MM/yyyy"), System.DateTime.Now.ToString("dd/MM/yyyy")));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Callback given to the alert. Its flag says whether the user confirmed, and only a
        /// confirmation sends the close request.
        /// </summary>
        private void LogoutOkClicked(bool isClicked)
        {
            try
            {
                if (isClicked)
                {
                   
                    CloseWeek();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadAPI but calls the close endpoint. On success it also
        /// shows a confirmation toast.
        /// </summary>
        async void CloseWeek()
        {
            try
            {
                using (var objchapterservice = new ChapterService())
                {
                    // The indicator covers the await and is dismissed as soon as the response
                    // returns, before the response is checked.
                    LoadingIndicator.Instance.Show(this);

                    var response = await objchapterservice.CloseWeek(Settings.ChapterId);

                    LoadingIndicator.Instance.Dismiss();

                    // A null response leaves the screen unchanged and shows no message.
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            // The result is turned into a string and deserialized, replacing the
                            // old preview. A later tap then shows the new last-close time in its
                            // alert.
                            previewweekclose = response.Result.ToString().Deserialize<PreviewWeekClose>();
                            BindData();

                            Utils.ToastMessage(this, Resources.GetString(Resource.String.msg_weekclose));
                        }
                        else
                        {
                            Utils.CustomToast(this, response.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.Home, menu);

            var item = menu.FindItem(Resource.Id.OrderHistory);

            return base.OnCreateOptionsMenu(menu);
        }

        public override void OnBackPressed()
        {
            try
            {
                // The base call handles the back press, Finish ends the activity, and ExitAnim
                // applies the closing transition.
                base.OnBackPressed();
                Finish();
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
                    // This is the up arrow enabled in SetUpActionBar. It goes through
                    // OnBackPressed so it runs the same exit animation.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    case Resource.Id.OrderHistory:
                        // Opens the history screen on top of this one with the shared entry
                        // animation.
                        Intent intent = new Intent(this, typeof(SOLVETRAHistoryActivity));
                        this.StartActivity(intent);
                        Utils.EnterAnim(this);
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                // If handling throws, the selection falls back to the base implementation so the
                // menu still returns a result.
                return base.OnOptionsItemSelected(item);
            }
        }

        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                // The colors are applied before the toolbar becomes the support action bar. The
                // home-button settings must come after this call, because SupportActionBar is only
                // set once a toolbar is installed.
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

        /// <summary>
        /// Has no try/catch of its own. On a non-success status it shows the server's error message
        /// in a toast and leaves the fields unchanged.
        /// </summary>
        async void LoadAPI()
        {
            using (var objchapterservice = new ChapterService())
            {
                LoadingIndicator.Instance.Show(this);

                var response = await objchapterservice.GetPreviewWeekClose(Settings.ChapterId);

                LoadingIndicator.Instance.Dismiss();

                if (response != null)
                {
                    if (response.Status == StatusType.Success)
                    {
                        previewweekclose = response.Result.ToString().Deserialize<PreviewWeekClose>();
                        BindData();
                    }
                    else
                    {
                        Utils.CustomToast(this, response.ErrorMessage);
                    }
                }
            }
        }

        void BindData()
        {
            try
            {
                // Each preview value is assigned as-is to its text view. The last-close time is
                // the only value that gets formatted.
                txtH2hValue.Text = previewweekclose.H2H;
                txtTotalVisitorsValue.Text = previewweekclose.Visitor;
                txtReffralsReceivedValue.Text = previewweekclose.BusinessPassed;
                txtReffralsPassedValue.Text = previewweekclose.RefferalPassed;
                // Converted to device local time and shown on a 12-hour clock with an AM/PM
                // marker, so 14:30 appears as 02:30 PM.
                txtLastWeekcloseValue.Text = previewweekclose.WeekCloseLastTime.ToLocalTime().ToString("dd/MM/yyyy hh:mm tt");
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }

}
