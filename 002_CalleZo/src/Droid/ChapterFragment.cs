/*
 * Shows a chapter dashboard: the chapter's start date and member count, plus head-to-head, visitor
 * and referral figures for one of three time periods. The user picks the period by tapping the
 * last-week, current-LT or lifetime labels. Figures come from the local
 * SQLClient<ChapterDashboard> store: on view creation any cached rows are shown at once, then
 * LoadAPI fetches chapter and dashboard data through ChapterService and binds again. Each period
 * handler records the choice in _currentSelectedTimePeriod, restyles the three labels and calls
 * BindData, and LoadAPI replays the matching handler so a refresh keeps the chosen period.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;

namespace CalleZo.Droid
{
    public class ChapterFragment : BaseFragment
    {
        TextView txtCharterDateValue, txtCurrentStrengthValue, txtLastWeek, txtCurrentLT, txtLifeTime, txtH2hValue, txtTotalVisitorsValue;
        public LeftMenu eventFeature;
        TextView txtReffralsReceivedValue, txtReffralsPassedValue, txtH2hReffralRatioValue, txtThankyouReffralRatioValue;
        Button btnViewHistory;
        LinearLayout lyt_solvetraReport;
        /// <summary>
        /// Period currently shown; it starts at LastWeek, so the first bind and any LoadAPI refresh
        /// before a tap both use last-week figures. Only the three period handlers write it.
        /// </summary>
        ChapterDashboardTimePeriod _currentSelectedTimePeriod = ChapterDashboardTimePeriod.LastWeek;
        public ChapterFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated from the Activity with no parent; the framework attaches the
            // returned view to the container.
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.ChapterLayout, null);
            return view;
        }

        /// <summary>
        /// Looks up the views, applies fonts, then binds cached data and starts the refresh; this
        /// order matters because BindData and the period handlers write to the value fields found
        /// here.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                // Label views kept as locals are only styled here; the value views and period
                // labels go into fields because later methods update them.
                TextView txtCharterDate = view.FindViewById<TextView>(Resource.Id.txtCharterDate);
                txtCharterDateValue = view.FindViewById<TextView>(Resource.Id.txtCharterDateValue);
                TextView txtCurrentStrength = view.FindViewById<TextView>(Resource.Id.txtCurrentStrength);
                txtCurrentStrengthValue = view.FindViewById<TextView>(Resource.Id.txtCurrentStrengthValue);
                txtLastWeek = view.FindViewById<TextView>(Resource.Id.txtLastWeek);
                txtCurrentLT = view.FindViewById<TextView>(Resource.Id.txtCurrentLT);
                txtLifeTime = view.FindViewById<TextView>(Resource.Id.txtLifeTime);
                ImageView imgFilterIcon = view.FindViewById<ImageView>(Resource.Id.imgFilterIcon);
                btnViewHistory = view.FindViewById<Button>(Resource.Id.btnViewHistory);

                TextView txtH2h = view.FindViewById<TextView>(Resource.Id.txtH2h);
                txtH2hValue = view.FindViewById<TextView>(Resource.Id.txtH2hValue);
                TextView txtTotalVisitors = view.FindViewById<TextView>(Resource.Id.txtTotalVisitors);
                txtTotalVisitorsValue = view.FindViewById<TextView>(Resource.Id.txtTotalVisitorsValue);
                TextView txtReffralsReceived = view.FindViewById<TextView>(Resource.Id.txtReffralsReceived);
                txtReffralsReceivedValue = view.FindViewById<TextView>(Resource.Id.txtReffralsReceivedValue);
                TextView txtReffralsPassed = view.FindViewById<TextView>(Resource.Id.txtReffralsPassed);
                txtReffralsPassedValue = view.FindViewById<TextView>(Resource.Id.txtReffralsPassedValue);
                TextView txtH2hReffralRatio = view.FindViewById<TextView>(Resource.Id.txtH2hReffralRatio);
                TextView txtThankyouReffralRatio = view.FindViewById<TextView>(Resource.Id.txtThankyouReffralRatio);
                txtH2hReffralRatioValue = view.FindViewById<TextView>(Resource.Id.txtH2hReffralRatioValue);
                txtThankyouReffralRatioValue = view.FindViewById<TextView>(Resource.Id.txtThankyouReffralRatioValue);

                lyt_solvetraReport = view.FindViewById<LinearLayout>(Resource.Id.lyt_solvetraReport);
                ImageView imgMenu = view.FindViewById<ImageView>(Resource.Id.imgMenu);
                imgMenu.SetColorFilter(Resources.GetColor(Resource.Color.white));
                TextView txtSOLVETRAReport = view.FindViewById<TextView>(Resource.Id.txtSOLVETRAReport);

                // Labels get the medium Roboto face and value fields the regular face.
                txtCharterDate.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtCharterDateValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtCurrentStrength.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtCurrentStrengthValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtLastWeek.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtCurrentLT.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtLifeTime.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtH2h.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtH2hValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtTotalVisitors.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtTotalVisitorsValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtReffralsReceived.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtReffralsReceivedValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtReffralsPassed.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtReffralsPassedValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtH2hReffralRatio.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtH2hReffralRatioValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                txtThankyouReffralRatio.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtThankyouReffralRatioValue.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
                btnViewHistory.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);
                txtSOLVETRAReport.SetTypeface(FontFactory.GetRobotoMedium(Activity), TypefaceStyle.Normal);

                // isZeroRecord is true only when the local dashboard table has no rows. Example:
                // with an empty table nothing is bound here and LoadAPI(true) shows the loading
                // indicator; with cached rows the last-week figures appear at once and
                // LoadAPI(false) refreshes without the indicator.
                bool isZeroRecord = false;
                if (SQLClient<ChapterDashboard>.Instance.GetAll().Count == 0)
                {
                    isZeroRecord = true;
                }
                else
                {
                    // Passing null sender and args works because the handler reads neither; it is
                    // called for its effect of selecting and binding the last-week period.
                    TxtLastWeek_Click(null, null);
                }

                // LoadAPI is not awaited, so OnViewCreated returns while the requests run, and
                // LoadAPI logs its own failures. IsInternet keeps its default false, so the
                // offline toast is not shown from this call.
                LoadAPI(isZeroRecord);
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
                // Handlers are added on resume and removed in OnPause, so each tap runs one
                // handler even after several pause/resume cycles, and taps are ignored while the
                // fragment is paused.
                txtLastWeek.Click += TxtLastWeek_Click;
                txtCurrentLT.Click += TxtCurrentLT_Click;
                txtLifeTime.Click += TxtLifeTime_Click;
                btnViewHistory.Click += BtnViewHistory_Click;
                lyt_solvetraReport.Click += Lyt_solvetraReport_Click;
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
                txtLastWeek.Click -= TxtLastWeek_Click;
                txtCurrentLT.Click -= TxtCurrentLT_Click;
                txtLifeTime.Click -= TxtLifeTime_Click;
                btnViewHistory.Click -= BtnViewHistory_Click;
                lyt_solvetraReport.Click -= Lyt_solvetraReport_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The chosen label gets the rounded navigation background and white text, the other two
        /// lose their background (resource 0 clears it) and turn gray, then BindData fills the
        /// figures for that period. The two sibling handlers follow the same pattern for their own
        /// period.
        /// </summary>
        void TxtLastWeek_Click(object sender, EventArgs e)
        {
            try
            {
                _currentSelectedTimePeriod = ChapterDashboardTimePeriod.LastWeek;
                txtLastWeek.SetBackgroundResource(Resource.Drawable.round_bg_navigation);
                txtCurrentLT.SetBackgroundResource(0);
                txtLifeTime.SetBackgroundResource(0);
                txtLastWeek.SetTextColor(Resources.GetColor(Resource.Color.white));
                txtCurrentLT.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                txtLifeTime.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                BindData(ChapterDashboardTimePeriod.LastWeek);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void TxtCurrentLT_Click(object sender, EventArgs e)
        {
            try
            {
                _currentSelectedTimePeriod = ChapterDashboardTimePeriod.CurrentLT;
                txtCurrentLT.SetBackgroundResource(Resource.Drawable.round_bg_navigation);
                txtLastWeek.SetBackgroundResource(0);
                txtLifeTime.SetBackgroundResource(0);
                txtCurrentLT.SetTextColor(Resources.GetColor(Resource.Color.white));
                txtLastWeek.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                txtLifeTime.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                BindData(ChapterDashboardTimePeriod.CurrentLT);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void TxtLifeTime_Click(object sender, EventArgs e)
        {
            try
            {
                _currentSelectedTimePeriod = ChapterDashboardTimePeriod.Lifetime;
                txtLifeTime.SetBackgroundResource(Resource.Drawable.round_bg_navigation);
                txtLastWeek.SetBackgroundResource(0);
                txtCurrentLT.SetBackgroundResource(0);
                txtLifeTime.SetTextColor(Resources.GetColor(Resource.Color.white));
                txtLastWeek.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                txtCurrentLT.SetTextColor(Resources.GetColor(Resource.Color.textgray));
                BindData(ChapterDashboardTimePeriod.Lifetime);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the historical LT data screen and plays the shared enter animation.
        /// </summary>
        void BtnViewHistory_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(HistoricalLTDataActivity));
                StartActivity(intent);
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the SOLVETRA report screen the same way.
        /// </summary>
        void Lyt_solvetraReport_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(SOLVETRAReportActivity));
                StartActivity(intent);
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fills the chapter header from Settings.CurrentChapter and the statistics from the first
        /// cached ChapterDashboard row whose TimePeriod matches the argument; an exception is
        /// logged and may leave the fields partly filled.
        /// </summary>
        void BindData(ChapterDashboardTimePeriod chapterDashboardTimePeriod)
        {
            try
            {
                if (Settings.CurrentChapter != null)
                {
                    // This inner try keeps a failure in the chapter header from skipping the
                    // statistics below.
                    try
                    {
                        // The pattern gives a two-digit day, abbreviated month name and four-digit
                        // year, separated by spaces.
                        string format = "dd MMM yyyy";
                        txtCharterDateValue.Text = Settings.CurrentChapter.ChapterStartDate.ToString(format);
                        txtCurrentStrengthValue.Text = Settings.CurrentChapter.NoOfMember.ToString();
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
                else
                {
                    // Without a current chapter only the strength shows "0"; the charter date
                    // keeps whatever text it had.
                    txtCurrentStrengthValue.Text = "0";
                }

                // GetAll loads every row and the first one for the period is used; if none
                // matches, the else branch sets all six figures to "0".
                var objChapterDashboard = SQLClient<ChapterDashboard>.Instance.GetAll().FirstOrDefault(x => x.TimePeriod == chapterDashboardTimePeriod);
                if (objChapterDashboard != null)
                {
                    // Each count is turned to a string and passed through ToFormatNumber; the
                    // received-referrals field shows BusinessClosed.
                    txtH2hValue.Text = objChapterDashboard.H2H.ToString().ToFormatNumber();
                    txtTotalVisitorsValue.Text = objChapterDashboard.Visitor.ToString().ToFormatNumber();
                    txtReffralsReceivedValue.Text = objChapterDashboard.BusinessClosed.ToString().ToFormatNumber();
                    txtReffralsPassedValue.Text = objChapterDashboard.ReferralsPassed.ToString().ToFormatNumber();
                    // The ratios divide referrals passed by H2H and business closed by referrals
                    // passed, then format the result with ToFormatNumberData.
                    txtH2hReffralRatioValue.Text = ((objChapterDashboard.ReferralsPassed / objChapterDashboard.H2H).ToString()).ToFormatNumberData();
                    txtThankyouReffralRatioValue.Text = ((objChapterDashboard.BusinessClosed / objChapterDashboard.ReferralsPassed).ToString()).ToFormatNumberData();

                    // These checks run after the ratio texts are written and replace a ratio with
                    // "0" when both of its operands are zero.
                    if (objChapterDashboard.ReferralsPassed == 0 && objChapterDashboard.H2H == 0)
                        txtH2hReffralRatioValue.Text = "0";

                    if (objChapterDashboard.BusinessClosed == 0 && objChapterDashboard.ReferralsPassed == 0)
                        txtThankyouReffralRatioValue.Text = "0";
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
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Offline, it binds the cached figures for the selected period again and returns. Online,
        /// it awaits GetChapter and then GetChapterDashboard for Settings.ChapterId, dismisses the
        /// indicator and binds again. isLoader controls only whether the indicator is shown, and
        /// IsInternet only whether the offline toast appears.
        /// </summary>
        public async System.Threading.Tasks.Task LoadAPI(bool isLoader = true, bool IsInternet = false)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    // Running the handler for the stored period again binds cached data and keeps
                    // the label highlight in step; the same chain repeats after the requests
                    // complete.
                    if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.LastWeek)
                    {
                        TxtLastWeek_Click(null, null);
                    }
                    else if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.CurrentLT)
                    {
                        TxtCurrentLT_Click(null, null);
                    }
                    else if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.Lifetime)
                    {
                        TxtLifeTime_Click(null, null);
                    }
                    if (IsInternet)
                    {
                        Utils.CustomToast(Activity, Resources.GetString(Resource.String.SomethingErrorContactSupport));
                    }
                    return;
                }

                using (ChapterService objChapterService = new ChapterService())
                {
                    if (isLoader)
                    {
                        LoadingIndicator.Instance.Show(Activity);
                    }
                    // The two requests run one after another, chapter first.
                    await objChapterService.GetChapter(Settings.ChapterId);
                    await objChapterService.GetChapterDashboard(Settings.ChapterId);
                    // Dismiss is called even when isLoader was false and the indicator was never
                    // shown.
                    LoadingIndicator.Instance.Dismiss();

                    // Binding after both awaits reads the local store again, so any rows the
                    // service calls stored become visible for the selected period.
                    if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.LastWeek)
                    {
                        TxtLastWeek_Click(null, null);
                    }
                    else if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.CurrentLT)
                    {
                        TxtCurrentLT_Click(null, null);
                    }
                    else if (_currentSelectedTimePeriod == ChapterDashboardTimePeriod.Lifetime)
                    {
                        TxtLifeTime_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismissing here keeps a failed request from leaving the loading indicator on
                // screen.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }


    }
}
