/*
 * Collects a four-digit one-time code typed into four single-character boxes and sends it to a
 * user service. Without the IsFrogotPassword intent flag it verifies the signed-in user's number;
 * with the flag it verifies a forgot-password code for the MobileNumber extra. OnCreate binds the
 * views and starts a one-second timer that counts cnt down from 30, after which the resend link
 * replaces the countdown text. Handlers attached in OnResume and removed in OnPause move focus and
 * enabled state forward and back between the boxes, and filling the fourth box submits the code.
 * The resend and submit paths share the timer, cnt and the four boxes.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Text;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-only screen. It implements IOnTouchListener so that a touch on the root layout can
    /// hide the soft keyboard.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VerificationNumberActivity : BaseActivity, View.IOnTouchListener
    {
        #region UI Elements

        TextView txtTitleToolbar;
        TextView txtResend;
        /// <summary>
        /// txtSendingCode shows the countdown text. txtSend is bound to the txtShowPassword view
        /// and is only given a font here.
        /// </summary>
        TextView txtSend,txtSendingCode;
        Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Four single-digit boxes. Their texts are joined in order 1 to 4 to form the code that is
        /// sent.
        /// </summary>
        EditText edtOtp1, edtOtp2, edtOtp3, edtOtp4;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler changes views
        /// only through RunOnUiThread.
        /// </summary>
        System.Timers.Timer _timerCode;
        /// <summary>
        /// Set false on each tick and true once the countdown reaches zero.
        /// </summary>
        private bool isTimerStop=false;
        /// <summary>
        /// Seconds left before resend is offered. It is reset to 30 whenever a timer is started and
        /// drops by one on each tick.
        /// </summary>
        private int cnt = 30;
        /// <summary>
        /// Read from the launching intent in OnCreate. It picks the forgot-password service calls
        /// for resend and submit, and it decides whether the back key works.
        /// </summary>
        bool IsFrogotPassword = false;

        #endregion

        RelativeLayout rltMain;

        #region Activity LifeCycle Events & Methods

        // Activity Create
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.VerificationNumberLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

                // txtTitleToolbar must be found before SetUpActionBar runs, because that method
                // writes the toolbar title into it.
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                TextView txtCodeSend = FindViewById<TextView>(Resource.Id.txtCodeSent);
                TextView txtVerficationNote = FindViewById<TextView>(Resource.Id.txtVerificationCodeNote);

                txtSendingCode = FindViewById<TextView>(Resource.Id.txtSendingCode);
                txtSend = FindViewById<TextView>(Resource.Id.txtShowPassword);
                edtOtp1 = FindViewById<EditText>(Resource.Id.edtOtp1);
                edtOtp2 = FindViewById<EditText>(Resource.Id.edtOtp2);
                edtOtp3 = FindViewById<EditText>(Resource.Id.edtOtp3);
                edtOtp4 = FindViewById<EditText>(Resource.Id.edtOtp4);
                txtResend = FindViewById<TextView>(Resource.Id.txtResend);
                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);

                // set toolbar
                SetUpActionBar();

                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtCodeSend.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtVerficationNote.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtOtp1.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtOtp2.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtOtp3.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtOtp4.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtResend.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtSend.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtSendingCode.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);


                txtResend.SetTextColor(Utils.TopNavBackgroundColor);
                // The resend label is shown in upper case and in the top bar colour.
                txtResend.Text = this.Resources.GetString(Resource.String.lbl_resend_code).ToUpper();

                // The default is false when the extra is absent, which selects the signed-in user
                // verification path.
                IsFrogotPassword = Intent.GetBooleanExtra("IsFrogotPassword", false);

                // Starts the 30-second countdown as soon as the screen is created. After 30 ticks
                // of 1000 ms, cnt is 0 and the resend link is shown. Until the first tick,
                // txtSendingCode keeps its layout text.
                _timerCode = new System.Timers.Timer();
                _timerCode.Interval = 1000;
                cnt = 30;
                _timerCode.Elapsed += _timerCode_Elapsed;
                _timerCode.Start();

                // Resend stays hidden until the countdown handler reveals it.
                txtResend.Visibility = ViewStates.Gone;
                // Any touch on the root layout goes to OnTouch, which hides the keyboard.
                rltMain.SetOnTouchListener(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }       

        // Activity Resume
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and detached in OnPause, so each resume leaves
                // exactly one subscription per event. Adding them anywhere else would make them
                // fire twice. Box 1 has no KeyPress handler because there is no earlier box to
                // step back to.
                txtResend.Click += TxtResend_Click;
                edtOtp1.TextChanged += EdtOtp1_TextChanged;
                edtOtp2.TextChanged += EdtOtp2_TextChanged;
                edtOtp3.TextChanged += EdtOtp3_TextChanged;
                edtOtp4.TextChanged += EdtOtp4_TextChanged;
                edtOtp2.KeyPress += EdtOtp2_KeyPress;
                edtOtp3.KeyPress += EdtOtp3_KeyPress;
                edtOtp4.KeyPress += EdtOtp4_KeyPress;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        // Activity Pause
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Mirrors OnResume one for one. Any handler added there must also be removed here.
                txtResend.Click -= TxtResend_Click;
                edtOtp1.TextChanged -= EdtOtp1_TextChanged;
                edtOtp2.TextChanged -= EdtOtp2_TextChanged;
                edtOtp3.TextChanged -= EdtOtp3_TextChanged;
                edtOtp4.TextChanged -= EdtOtp4_TextChanged;
                edtOtp2.KeyPress -= EdtOtp2_KeyPress;
                edtOtp3.KeyPress -= EdtOtp3_KeyPress;
                edtOtp4.KeyPress -= EdtOtp4_KeyPress;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        // On Backbutton Pressed
        public override void OnBackPressed()
        {
            // Outside the forgot-password flow the back key does nothing, so the user cannot leave
            // this screen that way. In the forgot flow the default back runs, then the exit
            // animation plays and the activity finishes.
            if (!IsFrogotPassword)
            {
            }
            else
            {
                base.OnBackPressed();
                Utils.ExitAnim(this);
                this.Finish();
            }
        }
        #endregion

        #region TextChange Events

        /// <summary>
        /// Chooses how to request a new code. SendOtp is used for the signed-in user, and
        /// ResendOtp, which calls ForgotPassword again, is used in the forgot flow.
        /// </summary>
        private void TxtResend_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsFrogotPassword)
                {
                    SendOtp();
                }
                else
                {
                    ResendOtp();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// With one character, box 1 is highlighted and box 2 is enabled and focused. When empty,
        /// box 1 goes back to normal and box 2 is disabled. With more than one character, the text
        /// is cut to its first character; setting Text raises TextChanged again with length 1,
        /// which then runs the advance branch. For example, pasting "12" leaves "1" and moves focus
        /// to box 2.
        /// </summary>
        private void EdtOtp1_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp1.Text.Length == 1)
                {
                    edtOtp1.SetBackgroundResource(Resource.Drawable.otpenter);
                    edtOtp2.Enabled = true;
                    edtOtp2.RequestFocus();
                }
                else if (edtOtp1.Text.Length == 0)
                {
                    edtOtp1.SetBackgroundResource(Resource.Drawable.otpnormal);
                    edtOtp2.Enabled = false;
                }
                else if (edtOtp1.Text.Length > 1)
                {
                    edtOtp1.Text = edtOtp1.Text.Substring(0, 1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtOtp2_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp2.Text.Length == 1)
                {
                    edtOtp2.SetBackgroundResource(Resource.Drawable.otpenter);
                    edtOtp3.Enabled = true;
                    edtOtp3.RequestFocus();
                    // Once box 2 holds a digit, box 1 is locked, so only the newest box and the
                    // next one can be edited.
                    edtOtp1.Enabled = false;
                }
                else if (edtOtp2.Text.Length == 0)
                {
                    edtOtp2.SetBackgroundResource(Resource.Drawable.otpnormal);
                    // When box 2 is emptied, the cursor goes to the end of box 1 and box 1 is
                    // unlocked. Box 3 is disabled so it cannot be filled while box 2 is empty.
                    edtOtp1.SetSelection(edtOtp1.Text.Length);
                    edtOtp2.Enabled = true;
                    edtOtp1.Enabled = true;
                    edtOtp3.Enabled = false;
                }
                else if (edtOtp2.Text.Length > 1)
                {
                    edtOtp2.Text = edtOtp2.Text.Substring(0, 1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtOtp3_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp3.Text.Length == 1)
                {
                    edtOtp3.SetBackgroundResource(Resource.Drawable.otpenter);
                    edtOtp4.Enabled = true;
                    edtOtp4.RequestFocus();
                    edtOtp2.Enabled = false;
                }
                else if (edtOtp3.Text.Length == 0)
                {
                    edtOtp3.SetBackgroundResource(Resource.Drawable.otpnormal);
                    // Same step-back as for box 2: box 2 is re-enabled with its cursor at the end,
                    // and box 4 is locked.
                    edtOtp2.SetSelection(edtOtp2.Text.Length);
                    edtOtp3.Enabled = true;
                    edtOtp4.Enabled = false;
                    edtOtp2.Enabled = true;

                }
                else if (edtOtp3.Text.Length > 1)
                {
                    edtOtp3.Text = edtOtp3.Text.Substring(0, 1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Only lengths 1 and 0 are handled for the last box. A single character here is what
        /// triggers submission of the whole code.
        /// </summary>
        private void EdtOtp4_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp4.Text.Length == 1)
                {
                    edtOtp4.SetBackgroundResource(Resource.Drawable.otpenter);
                    edtOtp3.Enabled = false;

                    // Submits through the forgot-password check or the signed-in user check, using
                    // the same flag as resend.
                    if (IsFrogotPassword)
                    {
                        SendDataForgot();
                    }
                    else
                    {
                        SendData();
                    }
                }
                else if (edtOtp4.Text.Length == 0)
                {
                    edtOtp4.SetBackgroundResource(Resource.Drawable.otpnormal);
                    // Emptying box 4 unlocks box 3 with its cursor at the end, so deleting goes
                    // backwards. A new digit in box 4 submits again.
                    edtOtp3.SetSelection(edtOtp3.Text.Length);
                    edtOtp4.Enabled = true;
                    edtOtp3.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        /// <summary>
        /// The Delete key in box 2 clears it, returns focus to the end of box 1, and leaves only
        /// box 1 editable. Clearing Text first runs EdtOtp2_TextChanged's empty branch, which
        /// re-enables box 2. The Enabled writes below run after that handler, so they decide the
        /// final state. Handled true stops the EditText from also processing the key.
        /// </summary>
        private void EdtOtp2_KeyPress(object sender, View.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keycode.Del)
                {
                    edtOtp2.Text = "";
                    edtOtp2.SetBackgroundResource(Resource.Drawable.otpnormal);
                    edtOtp1.RequestFocus();
                    edtOtp1.SetSelection(edtOtp1.Text.Length);
                    edtOtp2.Enabled = false;
                    edtOtp3.Enabled = false;
                    edtOtp1.Enabled = true;
                    e.Handled = true; // if you don't want characters to get enter
                }
                else
                {
                    e.Handled = false; // this was not written in comment so new person can think why we are making it false.
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtOtp3_KeyPress(object sender, View.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keycode.Del)
                {
                    // Same as for box 2, one position later. Box 3 is cleared, box 2 gets focus
                    // and stays the only editable box, and box 4 is locked.
                    edtOtp3.Text = "";
                    edtOtp3.SetBackgroundResource(Resource.Drawable.otpnormal);
                    edtOtp2.RequestFocus();
                    edtOtp2.SetSelection(edtOtp2.Text.Length);
                    edtOtp3.Enabled = false;
                    edtOtp4.Enabled = false;
                    edtOtp2.Enabled = true;
                    e.Handled = true; // if you don't want characters to get enter
                }
                else
                {
                    e.Handled = false; // this was not written in comment so new person can think why we are making it false.
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtOtp4_KeyPress(object sender, View.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keycode.Del)
                {
                    // Clearing box 4 and focusing box 3 does not submit, since submission happens
                    // only when box 4 reaches one character.
                    edtOtp4.Text = "";
                    edtOtp4.SetBackgroundResource(Resource.Drawable.otpnormal);
                    edtOtp3.RequestFocus();
                    edtOtp3.SetSelection(edtOtp3.Text.Length);
                    edtOtp4.Enabled = false;
                    edtOtp3.Enabled = true;
                    e.Handled = true; // if you don't want characters to get enter
                }
                else
                {
                    e.Handled = false; // this was not written in comment so new person can think why we are making it false.
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Forgot-flow resend. It calls ForgotPassword again with the MobileNumber extra. On
        /// success it clears the boxes, restarts the 30-second countdown, and swaps the resend link
        /// for the countdown text. On failure it shows the server's ErrorMessage.
        /// </summary>
        private async void ResendOtp()
        {
            try
            {
                // Without a network only a toast is shown and no request is made.
                if (Utils.IsNetworkAvailable)
                {
                    using (var objUserService = new UserService())
                    {
                        LoadingIndicator.Instance.Show(this);
                        var resp = await objUserService.ForgotPassword(this.Intent.GetStringExtra("MobileNumber"));
                        LoadingIndicator.Instance.Dismiss();

                        if (resp.Status == StatusType.Success)
                        {
                            // Each clear raises that box's TextChanged empty branch, which resets
                            // backgrounds and enabled states before focus returns to box 1.
                            edtOtp1.Text = string.Empty;
                            edtOtp2.Text = string.Empty;
                            edtOtp3.Text = string.Empty;
                            edtOtp4.Text = string.Empty;

                            // A new timer is assigned to the field and cnt goes back to 30, so the
                            // countdown restarts from the beginning.
                            _timerCode = new System.Timers.Timer();
                            _timerCode.Interval = 1000;
                            cnt = 30;
                            _timerCode.Elapsed += _timerCode_Elapsed;
                            _timerCode.Start();

                            txtSendingCode.Visibility = ViewStates.Visible;
                            txtResend.Visibility = ViewStates.Gone;

                            edtOtp1.RequestFocus();
                        }
                        else
                        {
                            Utils.ShowAlert(this, string.Empty, Resources.GetString(Resource.String.commonerror), string.Empty, null, resp.ErrorMessage);
                        }
                    }
                }
                else
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.checkyourinternetconnection));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Signed-in resend. It builds a RequestOtp from Settings.User, sending Username as
        /// MobileNo. On success it resets the boxes and the countdown the same way ResendOtp does.
        /// </summary>
        private async void SendOtp()
        {
            try
            {
                if (Utils.IsNetworkAvailable)
                {
                    using (var objUserService = new UserService())
                    {
                        RequestOtp requestOtp = new RequestOtp();
                        requestOtp.UserId = Settings.User.Id;
                        requestOtp.MobileNo = Settings.User.Username;
                        LoadingIndicator.Instance.Show(this);
                        var resp = await objUserService.SendOtp(requestOtp);
                        LoadingIndicator.Instance.Dismiss();

                        if (resp.Status == StatusType.Success)
                        {
                            edtOtp1.Text = string.Empty;
                            edtOtp2.Text = string.Empty;
                            edtOtp3.Text = string.Empty;
                            edtOtp4.Text = string.Empty;

                            _timerCode = new System.Timers.Timer();
                            _timerCode.Interval = 1000;
                            cnt = 30;
                            _timerCode.Elapsed += _timerCode_Elapsed;
                            _timerCode.Start();

                            txtSendingCode.Visibility = ViewStates.Visible;
                            txtResend.Visibility = ViewStates.Gone;

                            edtOtp1.RequestFocus();
                        }
                        else
                        {
                            Utils.ShowAlert(this, string.Empty, Resources.GetString(Resource.String.commonerror), string.Empty, null, resp.ErrorMessage);
                        }
                    }
                }
                else
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.checkyourinternetconnection));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Verifies the signed-in user's code. All four boxes must be non-empty, or the otpnotvalid
        /// toast is shown. The code is the four texts joined, so "4", "0", "7", "1" becomes "4071".
        /// </summary>
        private async void SendData()
        {
            try
            {
                if (!string.IsNullOrEmpty(edtOtp1.Text)
                && !string.IsNullOrEmpty(edtOtp2.Text)
                && !string.IsNullOrEmpty(edtOtp3.Text)
                 && !string.IsNullOrEmpty(edtOtp4.Text))
                {

                    // The keyboard is hidden before the request. The failure branch forces it open
                    // again.
                    Utils.HideKeyboard(edtOtp4);
                    if (Utils.IsNetworkAvailable)
                    {
                        using (var objUserService = new UserService())
                        {

                            VerifyOtp objOtp = new VerifyOtp();
                            objOtp.UserId = Settings.User.Id;
                            objOtp.MobileNo = Settings.User.Username;
                            objOtp.OTP = string.Format("{0}{1}{2}{3}", edtOtp1.Text, edtOtp2.Text, edtOtp3.Text, edtOtp4.Text);

                            LoadingIndicator.Instance.Show(this);
                            var resp = await objUserService.VerifyOtp(objOtp);
                            LoadingIndicator.Instance.Dismiss();
                            if (resp.Status == StatusType.Success)
                            {
                                // The login flag is set only after the server confirms the code,
                                // and push registration follows.
                                Settings.IsLogin = true;
                                Utils.DeviceRegisterForPush(this);
                                // Only a value of exactly 100 goes straight to MainActivity. Any
                                // other value shows the profile-setup dialog.
                                if (Settings.User.ProfileCompletePerc == 100)
                                {
                                    // Finishing before starting MainActivity takes this screen off
                                    // the back stack, so going back from MainActivity does not
                                    // return here.
                                    Finish();
                                    StartActivity(typeof(MainActivity));
                                    Utils.EnterAnim(this);
                                }
                                else
                                {
                                    // The dialog cannot be cancelled by the back key or by an
                                    // outside touch. The user has to pick one of its two buttons,
                                    // and both lead to MainActivity.
                                    View view = LayoutInflater.Inflate(Resource.Layout.dialog_Post_Layout, null);
                                    Android.App.AlertDialog alert = new Android.App.AlertDialog.Builder(this).Create();
                                    alert.SetView(view);
                                    alert.SetCancelable(false);
                                    alert.SetCanceledOnTouchOutside(false);
                                    TextView txttitle = view.FindViewById<TextView>(Resource.Id.txtPostResultTitle);
                                    TextView txtmessage = view.FindViewById<TextView>(Resource.Id.txttop);
                                    txtmessage.Text = this.Resources.GetString(Resource.String.profilesetupmsg);
                                    txttitle.Text = this.Resources.GetString(Resource.String.profilesetup);
                                    TextView btnLater = view.FindViewById<TextView>(Resource.Id.btnCancel);
                                    TextView btncomplete = view.FindViewById<TextView>(Resource.Id.btnok);
                                    txtmessage.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                                    txttitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                                    btnLater.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                                    btncomplete.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                                    // Later opens MainActivity with no extras.
                                    btnLater.Click += async delegate
                                    {
                                        Finish();
                                        StartActivity(typeof(MainActivity));
                                        Utils.EnterAnim(this);
                                    };

                                    // Complete opens MainActivity with IsFromVerification set to
                                    // true.
                                    btncomplete.Click += async delegate
                                    {
                                        Finish();
                                        Intent intent = new Intent(this, typeof(MainActivity));
                                        intent.PutExtra("IsFromVerification",true);
                                        StartActivity(intent);
                                        Utils.EnterAnim(this);
                                    };

                                    alert.SetCanceledOnTouchOutside(false);
                                    alert.Show();

                                    // Clears the dialog window's default background so that only
                                    // the inflated layout is drawn.
                                    alert.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

                                }
                            }
                            else
                            {
                                // On a rejected code all boxes are cleared. The chained assignment
                                // sets them innermost first, in the order box 1, 2, 4, 3, and each
                                // triggers its TextChanged handler. Then the error is shown, box 1
                                // is focused, and the soft keyboard is forced open again.
                                edtOtp3.Text = edtOtp4.Text = edtOtp2.Text = edtOtp1.Text = string.Empty;
                                Utils.ShowAlert(this, string.Empty, Resources.GetString(Resource.String.commonerror), string.Empty, null, resp.ErrorMessage);
                                edtOtp1.RequestFocus();
                                InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                            }
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.checkyourinternetconnection));
                    }
                }
                else
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.otpnotvalid));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Verifies a forgot-password code. It sends a JSON object holding MobileNo from the intent
        /// and the joined four-digit OTP. The same four-box check and the same network check apply
        /// as in SendData.
        /// </summary>
        private async void SendDataForgot()
        {
            try
            {
                if (!string.IsNullOrEmpty(edtOtp1.Text)
                 && !string.IsNullOrEmpty(edtOtp2.Text)
                 && !string.IsNullOrEmpty(edtOtp3.Text)
                 && !string.IsNullOrEmpty(edtOtp4.Text))
                {
                    Utils.HideKeyboard(edtOtp4);
                    if (Utils.IsNetworkAvailable)
                    {
                        using (var objUserService = new UserService())
                        {
                            var obj = new Newtonsoft.Json.Linq.JObject();
                            obj.Add("MobileNo", this.Intent.GetStringExtra("MobileNumber"));
                            obj.Add("OTP", string.Format("{0}{1}{2}{3}", edtOtp1.Text, edtOtp2.Text, edtOtp3.Text, edtOtp4.Text));

                            LoadingIndicator.Instance.Show(this);
                            var resp = await objUserService.ForgotPasswordVerifyOTP(obj);
                            LoadingIndicator.Instance.Dismiss();

                            if (resp.Status == StatusType.Success)
                            {
                                // On success it opens SetNewPasswordActivity, passing the flag,
                                // the mobile number and resp.Result as the Code string. This
                                // activity is not finished, so it stays on the back stack.
                                Intent intent = new Intent(this, typeof(SetNewPasswordActivity));
                                intent.PutExtra("IsFrogotPassword", true);
                                intent.PutExtra("MobileNumber", this.Intent.GetStringExtra("MobileNumber"));
                                intent.PutExtra("Code", resp.Result.ToString());
                                StartActivity(intent);
                                Utils.EnterAnim(this);

                            }
                            else
                            {
                                // Unlike SendData, a rejected forgot-password code leaves the
                                // boxes filled.
                                Utils.ShowAlert(this, string.Empty, Resources.GetString(Resource.String.commonerror), string.Empty, null, resp.ErrorMessage);
                            }
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.checkyourinternetconnection));
                    }
                }
                else
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.otpnotvalid));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on the timer thread once per second. It decrements cnt and posts the label update,
        /// using the singular resource at 1 and the plural one otherwise. Starting from 30, the
        /// first tick shows 29. At 0 the label is set with 0, then the timer stops and a second
        /// post hides the countdown and shows resend. Both posts run on the UI thread in the order
        /// they were posted.
        /// </summary>
        protected void _timerCode_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                cnt--;
                isTimerStop = false;
                RunOnUiThread(() =>
                {
                    if (cnt == 1)
                    {
                        txtSendingCode.Text = string.Format(Resources.GetString(Resource.String.lbl_second), cnt);
                    }
                    else
                    {
                        txtSendingCode.Text = string.Format(Resources.GetString(Resource.String.lbl_seconds), cnt);
                    }
                });

                if (cnt == 0)
                {
                    _timerCode.Stop();
                    isTimerStop = true;
                    RunOnUiThread(() =>
                    {
                        txtSendingCode.Visibility = ViewStates.Gone;
                        txtResend.Visibility = ViewStates.Visible;
                    });
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void ProceedClicked(bool isClicked)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        // Set up actionbar
        void SetUpActionBar()
        {
            try
            {
                // Applies the shared top-bar colours and empties the built-in title so that only
                // txtTitleToolbar shows the heading. No home or up arrow is displayed.
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = this.Resources.GetString(Resource.String.lbl_friendnumautheticate);
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
        /// <summary>
        /// Hides the keyboard for the touched view. Returning false leaves the touch unconsumed, so
        /// normal handling still happens.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            Utils.HideKeyboard(v);
            return false;
        }
    }
}
