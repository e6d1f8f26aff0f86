/*
 * Shows a sign-in form for a mobile number and password, prefilled from saved settings when the
 * remember toggle is on. OnCreate binds views, applies fonts and builds clickable sign-up, terms
 * and privacy text. OnResume attaches the button, password, forgot-password and toggle handlers,
 * and OnPause detaches them, so they fire only while the screen is in the foreground. The login
 * click checks the input and connectivity, then awaits the user service token call. On success it
 * saves or clears the stored credentials according to the remember flag, stores the auth token,
 * and replaces this screen with either the verification screen or the main screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    /// <summary>
    /// The screen is locked to portrait, so no landscape layout is involved.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView txtTermsConditions;
        EditText edtRegisterMobileNumber, edtPassword;
        Button btnLogin;
        TextView txtForgotPassword;
        /// <summary>
        /// These spans are fields so their Click lambdas stay referenced by the activity as well as
        /// by the spannable text.
        /// </summary>
        MyClickableSpan SpanClickTerms, SpanClickPrivacy, SpanClickSignUp;
        RelativeLayout rltRemember;
        ImageView imgRemember;
        /// <summary>
        /// In-memory copy of Settings.RememberMe; RltRemember_Click updates both together so the
        /// icon, this flag and the stored setting agree.
        /// </summary>
        bool IsRemember;
        /// <summary>
        /// Every step runs inside one try, so a failure part way through logs the exception and
        /// leaves later views unbound or unstyled.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.LoginLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txt_HeaderTitle = FindViewById<TextView>(Resource.Id.vText_Primary);
                // This must come after toolbar is assigned, because SetUpActionBar dereferences
                // it; SupportActionBar only exists once that call has run, which the next line
                // relies on.
                SetUpActionBar();
                // The built-in title is blanked so that only the custom header text view shows the
                // screen title.
                SupportActionBar.Title = string.Empty;
                txt_HeaderTitle.Text = Resources.GetString(Resource.String.title_activity_login);
                edtRegisterMobileNumber = FindViewById<EditText>(Resource.Id.edtRegisterMobileNumber);
                edtPassword = FindViewById<EditText>(Resource.Id.edtPassword);
                txtForgotPassword = FindViewById<TextView>(Resource.Id.txtForgotPassword);
                txtTermsConditions = FindViewById<TextView>(Resource.Id.txtTermsConditions);
                TextView txtDontHaveAccount = FindViewById<TextView>(Resource.Id.txtDontHaveAccount);
                btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
                rltRemember = FindViewById<RelativeLayout>(Resource.Id.rltRemember);
                imgRemember = FindViewById<ImageView>(Resource.Id.imgRemember);
                TextView txtRemember = FindViewById<TextView>(Resource.Id.txtRemember);
                edtRegisterMobileNumber.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtPassword.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtForgotPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTermsConditions.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDontHaveAccount.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txt_HeaderTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtRemember.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                // The saved number and password are put back only when remember-me is on;
                // otherwise both fields start empty.
                if (Settings.RememberMe)
                {
                    edtRegisterMobileNumber.Text = Settings.RegisterMobileNumber;
                    edtPassword.Text = Settings.Password;
                }
                IsRemember = Settings.RememberMe;
                // The toggle icon shows the restored state: green arrow for on, gray circle for
                // off.
                if (IsRemember)
                {
                    imgRemember.SetImageResource(Resource.Mipmap.green_right_arrow);
                }
                else
                {
                    imgRemember.SetImageResource(Resource.Mipmap.gray_circle);
                }
                SpanClickSignUp = new MyClickableSpan(false);
                // Sign-up opens on top of this screen without finishing it, so Back returns to the
                // login form.
                SpanClickSignUp.Click += v =>
                {
                    Intent intent = new Intent(this, typeof(SignUpActivity));
                    StartActivity(intent);
                    Utils.EnterAnim(this);
                };

                string signup = Resources.GetString(Resource.String.signup);
                string strTermsConditions = Resources.GetString(Resource.String.txt_dont_have_account_desc);
                // Finds where the sign-up word sits inside the full sentence. For example, with a
                // sentence "Don't have an account? Sign Up" and a word "Sign Up", the index is 23
                // and the spans cover characters 23 to 30.
                int intSignup = strTermsConditions.IndexOf(signup);
                SpannableString spanStringSignup = new SpannableString(Resources.GetString(Resource.String.txt_dont_have_account_desc));
                // The click, colour and bold spans share the same range; ExclusiveExclusive keeps
                // text inserted at either edge outside the span.
                spanStringSignup.SetSpan(SpanClickSignUp, intSignup, intSignup + signup.Length, SpanTypes.ExclusiveExclusive);
                spanStringSignup.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color.lightBlue)), intSignup, intSignup + signup.Length, SpanTypes.ExclusiveExclusive);
                spanStringSignup.SetSpan(new StyleSpan(TypefaceStyle.Bold), intSignup, intSignup + signup.Length, SpanTypes.ExclusiveExclusive);

                // A ClickableSpan receives taps only when the TextView has a LinkMovementMethod,
                // so without this the sign-up link would not respond.
                txtDontHaveAccount.MovementMethod = new LinkMovementMethod();
                txtDontHaveAccount.TextFormatted = spanStringSignup;

                SpanClick();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so they are not added a second time
        /// each time the activity resumes.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnLogin.Click += BtnLogin_Click;
                edtPassword.TextChanged += EdtPassword_TextChanged;
                txtForgotPassword.Click += TxtForgotPassword_Click;
                rltRemember.Click += RltRemember_Click;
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
                btnLogin.Click -= BtnLogin_Click;
                edtPassword.TextChanged -= EdtPassword_TextChanged;
                txtForgotPassword.Click -= TxtForgotPassword_Click;
                rltRemember.Click -= RltRemember_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The toolbar's home/up arrow acts like the hardware Back button.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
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
                // Finish is called explicitly after the base back handling, so the activity
                // closes.
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Flips the flag, the stored setting and the icon together. The setting is written
        /// immediately, so the choice persists even if the user never logs in, and BtnLogin_Click
        /// later reads Settings.RememberMe rather than IsRemember.
        /// </summary>
        private void RltRemember_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsRemember)
                {
                    IsRemember = false;
                    Settings.RememberMe = false;
                    imgRemember.SetImageResource(Resource.Mipmap.gray_circle);
                }
                else
                {
                    IsRemember = true;
                    Settings.RememberMe = true;
                    imgRemember.SetImageResource(Resource.Mipmap.green_right_arrow);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Runs as an async void event handler, so the outer try is what keeps exceptions from
        /// escaping to the UI thread.
        /// </summary>
        async void BtnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // Emptiness is checked first, so the length check below only sees non-empty text.
                if (string.IsNullOrEmpty(edtRegisterMobileNumber.Text) || string.IsNullOrEmpty(edtPassword.Text))
                {
                    Utils.ToastMessage(this, this.Resources.GetString(Resource.String.enter_id_password));
                    return;
                }
                // Only the character count is tested: a 9- or 11-character entry is rejected,
                // while any 10 characters pass here.
                if (!edtRegisterMobileNumber.Text.Length.Equals(10))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.invalid_mobile_number));
                    return;
                }
                // Connectivity is checked before the loading indicator appears, so an offline tap
                // shows only the toast.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.network_connection_problem));
                    return;
                }
                try
                {
                    // The service is disposed when the block exits, after the awaited call has
                    // completed.
                    using (var objUserService = new UserService())
                    {
                        // The indicator is shown before the await and dismissed right after it.
                        // The inner catch also dismisses it if PostToken throws.
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.msg_logging_in));
                        JResponse objLogin = await objUserService.PostToken(edtRegisterMobileNumber.Text, edtPassword.Text);
                        LoadingIndicator.Instance.Dismiss();
                        // A null response falls through with no message; the indicator has already
                        // been dismissed.
                        if (objLogin != null)
                        {
                            if (objLogin.Status == StatusType.Success)
                            {
                                // Credentials are written only when remember-me is on; otherwise
                                // they are cleared so an earlier saved pair is not prefilled on
                                // the next launch.
                                if (Settings.RememberMe)
                                {
                                    Settings.RegisterMobileNumber = edtRegisterMobileNumber.Text;
                                    Settings.Password = edtPassword.Text;
                                }
                                else
                                {
                                    Settings.RegisterMobileNumber = string.Empty;
                                    Settings.Password = string.Empty;
                                }
                                Utils.DeviceRegisterForPush(this);
                                // The token held in Utility.AuthToken after the token call is
                                // copied into persistent settings.
                                Settings.AuthToken = Utility.AuthToken;
                                // Settings.User.ShowOTPScreen chooses the next screen.
                                // Settings.IsLogin is set only on the main-screen path, so a user
                                // sent to verification is not yet marked as logged in.
                                if (Settings.User.ShowOTPScreen)
                                {
                                    // Finishing before starting the next activity removes the
                                    // login screen from the back stack.
                                    Finish();
                                    StartActivity(typeof(VerificationNumberActivity));
                                    Utils.EnterAnim(this);
                                }
                                else
                                {
                                    Settings.IsLogin = true;
                                    Finish();
                                    StartActivity(typeof(MainActivity));
                                    Utils.EnterAnim(this);
                                }
                            }
                            else
                            {
                                // The indicator was already dismissed above; the server-provided
                                // error message is then shown as a toast.
                                LoadingIndicator.Instance.Dismiss();
                                Utils.CustomToast(this, objLogin.ErrorMessage);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The button is tinted active only when both fields are non-empty. Because only password
        /// edits call this, typing in the number field alone does not retint the button.
        /// </summary>
        private void EdtPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtRegisterMobileNumber.Text.ToString()))
                {
                    // e.Text is the password field's new content, so an emptied password greys the
                    // button.
                    if (string.IsNullOrEmpty(e.Text.ToString()))
                    {
                        btnLogin.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.btn_gray_login)));
                    }
                    else
                    {
                        btnLogin.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.btn_bg_login)));
                    }
                }
                else
                {
                    btnLogin.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.btn_gray_login)));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Forgot-password opens without finishing this screen, so Back returns to the login form.
        /// </summary>
        private void TxtForgotPassword_Click(object sender, EventArgs e)
        {
            try
            {
                StartActivity(typeof(ForgotPasswordActivity));
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// The toolbar colours are applied before it becomes the support action bar, and
        /// Utils.EditToolbar then adjusts it further.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)(Utils.TopNavBarForegroundColor));
                SetSupportActionBar(toolbar);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Builds the terms text with two tappable ranges, one for terms and one for privacy, each
        /// opening WebViewActivity with a "Path" and a "Title" extra.
        /// </summary>
        private void SpanClick()
        {
            try
            {
                string terms = Resources.GetString(Resource.String.terms_conditions);
                string privacy = Resources.GetString(Resource.String.privacy_policy);

                string strTermsConditions = Resources.GetString(Resource.String.txt_terms_and_conditions_desc);
                // The offsets are looked up in the resource string, and the SpannableString below
                // is built from the same resource, so the offsets line up with its characters.
                int intTerms = strTermsConditions.IndexOf(terms);
                SpannableString spanStringTerms = new SpannableString(Resources.GetString(Resource.String.txt_terms_and_conditions_desc));


                SpanClickTerms = new MyClickableSpan(true);
                SpanClickTerms.Click += v =>
                {
                    Intent intent = new Intent(this, typeof(WebViewActivity));
                    intent.PutExtra("Path", "http://www.socialportal.example/termsandcondition");
                    intent.PutExtra("Title", Resources.GetString(Resource.String.terms_conditions));
                    StartActivity(intent);
                    Utils.EnterAnim(this);
                };

                SpanClickPrivacy = new MyClickableSpan(true);
                SpanClickPrivacy.Click += v =>
                {
                    Intent intent = new Intent(this, typeof(WebViewActivity));
                    intent.PutExtra("Path", "http://www.socialportal.example/privacypolicy");
                    intent.PutExtra("Title", Resources.GetString(Resource.String.privacy_policy));
                    StartActivity(intent);
                    Utils.EnterAnim(this);
                };

                int intSecondTerms = strTermsConditions.IndexOf(privacy);
                // Each range gets a click span and then a colour span over identical bounds, so
                // the link and its colour cover the same characters.
                spanStringTerms.SetSpan(SpanClickTerms, intTerms, intTerms + terms.Length, SpanTypes.ExclusiveExclusive);
                spanStringTerms.SetSpan(SpanClickPrivacy, intSecondTerms, intSecondTerms + privacy.Length, SpanTypes.ExclusiveExclusive);
                spanStringTerms.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color.lightBlue)), intTerms, intTerms + terms.Length, SpanTypes.ExclusiveExclusive);
                spanStringTerms.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color.lightBlue)), intSecondTerms, intSecondTerms + privacy.Length, SpanTypes.ExclusiveExclusive);

                txtTermsConditions.TextFormatted = spanStringTerms;
                // LinkMovementMethod makes the two click spans respond to taps.
                txtTermsConditions.MovementMethod = new LinkMovementMethod();
                // Sets the base colour for the non-link text; the ForegroundColorSpans still
                // colour the two link ranges.
                txtTermsConditions.SetTextColor(Resources.GetColor(Resource.Color.secondTextColor));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
