/*
 * Runs the sign-up screen. OnCreate builds the toolbar, finds the five input fields and the
 * button, sets their fonts and turns the terms sentence into two tappable links that open
 * WebViewActivity. Handlers are attached in OnResume and removed in OnPause, so they are live only
 * while the screen is in front. A tap on sign-up checks the fields, registers through UserService
 * behind a loading indicator, and on success copies the auth token into Settings and opens
 * VerificationNumberActivity. Each method catches and logs its own exceptions, so a failure in one
 * step leaves the screen open rather than crashing it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateAccountActivity : BaseActivity
    {
        /// <summary>
        /// Assigned in OnCreate before SetUpActionBar runs, because SetUpActionBar hands it to
        /// SetSupportActionBar.
        /// </summary>
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView txtTermsConditions;
        EditText edtFirstName, edtLastName, edtRegisterMobileNumber, edtPassword, edtEmail;
        Button btnSignup;
        /// <summary>
        /// Kept as fields so the spans and the Click lambdas attached to them belong to the
        /// activity for as long as the sentence is shown.
        /// </summary>
        MyClickableSpan SpanClickTerms, SpanClickPrivacy;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Base setup must run before SetContentView and FindViewById, and SetUpActionBar
                // must run before SupportActionBar is used two lines later.
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_createaccount);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView toolbarTitle = FindViewById<TextView>(Resource.Id.title);
                SetUpActionBar();

                // The action bar's own title is blanked so that only the custom title TextView
                // from the layout shows the heading.
                SupportActionBar.Title = string.Empty;
                toolbarTitle.Text = Resources.GetString(Resource.String.signup);

                edtRegisterMobileNumber = FindViewById<EditText>(Resource.Id.edtRegisterMobile);
                edtFirstName = FindViewById<EditText>(Resource.Id.edtFirstName);
                edtLastName = FindViewById<EditText>(Resource.Id.edtLastName);
                edtEmail = FindViewById<EditText>(Resource.Id.edtEmail);
                edtPassword = FindViewById<EditText>(Resource.Id.edtpassword);
                txtTermsConditions = FindViewById<TextView>(Resource.Id.txttermsandconditions);
                btnSignup = FindViewById<Button>(Resource.Id.btnSignup);

                edtRegisterMobileNumber.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                edtPassword.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                edtFirstName.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                edtLastName.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                edtEmail.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                txtTermsConditions.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                toolbarTitle.SetTypeface(FontFactory.GetRobotoBold(this), Android.Graphics.TypefaceStyle.Normal);

                // Runs after txtTermsConditions has been found, since SpanClick writes the styled
                // text into it.
                SpanClick();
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
                // Subscribing here and unsubscribing in OnPause keeps exactly one subscription per
                // resume; adding in OnCreate as well would make one tap register twice.
                btnSignup.Click += BtnSignup_Click;
                edtPassword.TextChanged += EdtPassword_TextChanged;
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
                btnSignup.Click -= BtnSignup_Click;
                edtPassword.TextChanged -= EdtPassword_TextChanged;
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
                    // The Up arrow set in SetUpActionBar arrives as Home; finishing returns to the
                    // previous screen, and true marks the item as handled.
                    case Android.Resource.Id.Home:
                        Finish();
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
        async void BtnSignup_Click(object sender, EventArgs e)
        {
            try
            {
                // Names, email and password are checked only for being non-empty; the first check
                // that fails picks the toast, so an empty field is reported before a bad number.
                if (String.IsNullOrEmpty(edtFirstName.Text) || String.IsNullOrEmpty(edtLastName.Text) || String.IsNullOrEmpty(edtRegisterMobileNumber.Text) || String.IsNullOrEmpty(edtEmail.Text) || String.IsNullOrEmpty(edtPassword.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.lbl_validation_allFill));
                }
                else if (!edtRegisterMobileNumber.Text.Length.Equals(10))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.lbl_validation_mobile_number));
                }
                else
                {
                    // The entered values make the account on the server, which signs it in and
                    // sends the code that the verification screen asks for.
                    using (var objUserService = new UserService())
                    {
                        LoadingIndicator.Instance.Show(this);
                        var response = await objUserService.Register(edtFirstName.Text, edtLastName.Text, edtRegisterMobileNumber.Text, edtEmail.Text, edtPassword.Text);
                        LoadingIndicator.Instance.Dismiss();
                        // A null response and a non-success status are handled alike; the toast
                        // uses the server's ErrorMessage and falls back to the network-problem
                        // text when the response or its message is null.
                        if (response == null || response.Status != StatusType.Success)
                        {
                            Utils.CustomToast(this, response?.ErrorMessage ?? Resources.GetString(Resource.String.network_connection_problem));
                            // Returning inside the using block still disposes the service, and the
                            // screen stays open so the user can correct the input.
                            return;
                        }
                    }
                    // Stores whatever Utility.AuthToken holds after the register call into
                    // Settings before the verification screen starts.
                    Settings.AuthToken = Utility.AuthToken;
                    StartActivity(typeof(VerificationNumberActivity));
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Only recolours the button; it stays clickable either way, and the real checks happen in
        /// BtnSignup_Click.
        /// </summary>
        void EdtPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // The button turns active only when the password is non-empty and at least one
                // other field has text. Example: first name "A" and password "x" gives active;
                // password "x" with all other fields empty gives inactive.
                if (!String.IsNullOrEmpty(edtRegisterMobileNumber.Text.ToString()) || !String.IsNullOrEmpty(edtFirstName.Text.ToString()) || !String.IsNullOrEmpty(edtLastName.Text.ToString()) || !String.IsNullOrEmpty(edtEmail.Text.ToString()))
                {
                    // e.Text is the password field's new content, so this reacts to password edits
                    // only; typing in other fields does not retint the button.
                    if (String.IsNullOrEmpty(e.Text.ToString()))
                    {
                        btnSignup.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.button_inactive_color)));
                    }
                    else
                    {
                        btnSignup.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.button_active_color)));
                    }
                }
                else
                {
                    btnSignup.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.button_inactive_color)));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        void SetUpActionBar()
        {
            try
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // The custom back drawable replaces the default Up arrow; taps on it reach
                // OnOptionsItemSelected as Home.
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Back);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        void SpanClick()
        {
            try
            {
                string strFirstSpanClick = Resources.GetString(Resource.String.lbl_termsconditions);
                string strSecondSpanClick = Resources.GetString(Resource.String.lable_privacy);

                // Finds where the terms phrase starts inside the full sentence. If the phrase is
                // not in the sentence, IndexOf gives -1, SetSpan throws, and the catch logs it,
                // leaving the text unstyled.
                int FirstIndexSpanClick = Resources.GetString(Resource.String.lbl_terms_conditions).IndexOf(strFirstSpanClick);

                SpannableString span = new SpannableString(Resources.GetString(Resource.String.lbl_terms_conditions));

                SpanClickTerms = new MyClickableSpan(true);
                // Opens WebViewActivity with the terms page; the "Path" and "Title" extras are
                // read by name, so those keys must match what that activity expects.
                SpanClickTerms.Click += v =>
                {
                    try
                    {
                        Intent intent = new Intent(this, typeof(WebViewActivity));
                        intent.PutExtra("Path", "http://www.socialnetwork.example/termsandcondition");
                        intent.PutExtra("Title", Resources.GetString(Resource.String.lable_termsconditions));
                        StartActivity(intent);
                        Utils.EnterAnim(this);
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                };

                SpanClickPrivacy = new MyClickableSpan(true);
                // Same as the terms link, but for the privacy page, with the privacy label as the
                // title.
                SpanClickPrivacy.Click += v =>
                {
                    try
                    {
                        Intent intent = new Intent(this, typeof(WebViewActivity));
                        intent.PutExtra("Path", "http://www.socialnetwork.example/privacypolicy");
                        intent.PutExtra("Title", Resources.GetString(Resource.String.lable_privacy));
                        StartActivity(intent);
                        Utils.EnterAnim(this);

                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                };
                int SecondIndexSpanClick = Resources.GetString(Resource.String.lbl_terms_conditions).IndexOf(strSecondSpanClick);
                // Each phrase gets a click span and a blue colour span over the same start and
                // end. ExclusiveExclusive keeps any text added at either edge outside the link.
                span.SetSpan(SpanClickTerms, FirstIndexSpanClick, FirstIndexSpanClick + strFirstSpanClick.Length, SpanTypes.ExclusiveExclusive);
                span.SetSpan(SpanClickPrivacy, SecondIndexSpanClick, SecondIndexSpanClick + strSecondSpanClick.Length, SpanTypes.ExclusiveExclusive);
                span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.blue_text)), FirstIndexSpanClick, FirstIndexSpanClick + strFirstSpanClick.Length, SpanTypes.ExclusiveExclusive);
                span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.blue_text)), SecondIndexSpanClick, SecondIndexSpanClick + strSecondSpanClick.Length, SpanTypes.ExclusiveExclusive);
                // TextFormatted is used instead of Text so the spans are kept.
                txtTermsConditions.TextFormatted = span;

                // Without LinkMovementMethod, taps on the TextView are not passed to the
                // ClickableSpans and the links do nothing.
                txtTermsConditions.MovementMethod = new Android.Text.Method.LinkMovementMethod();
                // Sets the colour of the plain text around the links; the blue spans still
                // override it inside the two phrases.
                txtTermsConditions.SetTextColor(Resources.GetColor(Resource.Color.light_black_textcolor));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
