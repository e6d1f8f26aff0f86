/*
 * Shows the sign-up choice screen. OnCreate inflates the layout and sets up the toolbar through
 * SetUpActionBar. It then applies FontFactory typefaces and builds styled labels in which a word
 * inside each longer resource string is restyled. Tapping the email row opens
 * CreateAccountActivity, and tapping the sign-in words opens LoginActivity; both then call
 * Utils.EnterAnim. The email row's handler is attached in OnResume and removed in OnPause, so
 * rltEmail must be set by OnCreate first. The toolbar's up arrow and the back button both end in
 * OnBackPressed, which finishes the activity and calls Utils.ExitAnim.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AToolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
  [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignUpActivity : BaseActivity
  {
    #region Global Variable
    #region Layout Design
    AToolbar toolbar;
    /// <summary>
    /// rltEmail is kept as a field because OnResume and OnPause subscribe and unsubscribe its Click
    /// handler.
    /// </summary>
    RelativeLayout rltGoogle, rltFacebook, rltEmail;
    #endregion
    #endregion--------------------------------------------------------------

    #region FunctionalBehaviour
    #region OnCreate
    protected override void OnCreate(Bundle savedInstanceState)
    {
      // All setup shares one try block, so if any lookup or span call throws, the exception is
      // logged and every later step is skipped, leaving the screen partly styled.
      try
      {
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.SignUp);
        toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
        TextView SignUpText = FindViewById<TextView>(Resource.Id.toolbar_title);

        // This must run after toolbar is assigned and before SupportActionBar is used on the next
        // line, since SetSupportActionBar is what makes SupportActionBar available.
        SetUpActionBar();
        // Emptying the built-in title keeps it from showing alongside the toolbar_title text set
        // below.
        SupportActionBar.Title = string.Empty;
        SignUpText.Text = Resources.GetString(Resource.String.SignUpText);

        rltGoogle = FindViewById<RelativeLayout>(Resource.Id.rltGoogle);
        TextView txtGoogle = FindViewById<TextView>(Resource.Id.txtGoogle);

        rltFacebook = FindViewById<RelativeLayout>(Resource.Id.rltFacebook);
        TextView txtFacebook = FindViewById<TextView>(Resource.Id.txtFacebook);

        rltEmail = FindViewById<RelativeLayout>(Resource.Id.rltEmail);
        TextView txtEmail = FindViewById<TextView>(Resource.Id.txtEmail);


        TextView txtOR = FindViewById<TextView>(Resource.Id.txtOR);
        TextView txtAlreadyAccount = FindViewById<TextView>(Resource.Id.txtAlreadyAccount);


        txtGoogle.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtFacebook.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtEmail.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

        txtOR.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
        txtAlreadyAccount.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

        SignUpText.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

        //Google
        string GoogleContinue = Resources.GetString(Resource.String.Google);
        // Finds where the provider name sits inside the full label. The label must contain it, or
        // IndexOf returns -1, SetSpan rejects the negative start, and OnCreate ends in the catch
        // block. For example, a match at index 14 for a name of length 6 gives the span range 14
        // to 20.
        int indexContinue = Resources.GetString(Resource.String.ContinueWithGoogle).IndexOf(GoogleContinue);
        SpannableString ssContinue = new SpannableString(Resources.GetString(Resource.String.ContinueWithGoogle));
        // ExclusiveExclusive limits the black color and medium typeface to exactly that range; the
        // rest of the label keeps the light typeface set earlier.
        ssContinue.SetSpan(new ForegroundColorSpan(Resources.GetColor(Android.Resource.Color.Black)), indexContinue, indexContinue + GoogleContinue.Length, SpanTypes.ExclusiveExclusive);
        ssContinue.SetSpan(new CustomTypeFaceSpan("", FontFactory.GetRobotoMedium(this)), indexContinue, indexContinue + GoogleContinue.Length, SpanTypes.ExclusiveExclusive);
        txtGoogle.TextFormatted = ssContinue;

        //Facebook
        string FacebookContinue = Resources.GetString(Resource.String.Facebook);
        // Same pattern as the Google label, with the Facebook name highlighted.
        int indexContinue1 = Resources.GetString(Resource.String.ContinueWithFacebook).IndexOf(FacebookContinue);
        SpannableString ssContinue1 = new SpannableString(Resources.GetString(Resource.String.ContinueWithFacebook));
        ssContinue1.SetSpan(new ForegroundColorSpan(Resources.GetColor(Android.Resource.Color.Black)), indexContinue1, indexContinue1 + FacebookContinue.Length, SpanTypes.ExclusiveExclusive);
        ssContinue1.SetSpan(new CustomTypeFaceSpan("", FontFactory.GetRobotoMedium(this)), indexContinue1, indexContinue1 + FacebookContinue.Length, SpanTypes.ExclusiveExclusive);
        txtFacebook.TextFormatted = ssContinue1;


        //Email
        string Email = Resources.GetString(Resource.String.Email);
        // Same pattern again for the email row's label.
        int indexEmail = Resources.GetString(Resource.String.ContinueWithEmail).IndexOf(Email);
        SpannableString ssEmail = new SpannableString(Resources.GetString(Resource.String.ContinueWithEmail));
        ssEmail.SetSpan(new ForegroundColorSpan(Resources.GetColor(Android.Resource.Color.Black)), indexEmail, indexEmail + Email.Length, SpanTypes.ExclusiveExclusive);
        ssEmail.SetSpan(new CustomTypeFaceSpan("", FontFactory.GetRobotoMedium(this)), indexEmail, indexEmail + Email.Length, SpanTypes.ExclusiveExclusive);
        txtEmail.TextFormatted = ssEmail;

        // The click span handles taps on the sign-in words and opens LoginActivity with the enter
        // transition.
        MyClickableSpan objClick = new MyClickableSpan(false);
        objClick.Click += (obj) =>
        {

          StartActivity(typeof(LoginActivity));
          Utils.EnterAnim(this);

        };
        string SignIn = Resources.GetString(Resource.String.SignIn);
        int SignInSt = Resources.GetString(Resource.String.AlreadyHaveAnAccountSignIn).IndexOf(SignIn);
        SpannableString ssSignIn = new SpannableString(Resources.GetString(Resource.String.AlreadyHaveAnAccountSignIn));
        // Three spans share the same range on the sign-in words: click handling, the _Red color
        // and the bold typeface.
        ssSignIn.SetSpan(objClick, SignInSt, SignInSt + SignIn.Length, SpanTypes.ExclusiveExclusive);
        ssSignIn.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color._Red)), SignInSt, SignInSt + SignIn.Length, SpanTypes.ExclusiveExclusive);
        ssSignIn.SetSpan(new CustomTypeFaceSpan("", FontFactory.GetRobotoBold(this)), SignInSt, SignInSt + SignIn.Length, SpanTypes.ExclusiveExclusive);
        // Without LinkMovementMethod the TextView does not pass touches to a ClickableSpan, so the
        // sign-in words would not respond.
        txtAlreadyAccount.MovementMethod = new LinkMovementMethod();
        txtAlreadyAccount.TextFormatted = ssSignIn;
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region OnResume
    protected override void OnResume()
    {
      try
      {
        base.OnResume();
        // Subscribing here and unsubscribing in OnPause keeps at most one handler attached.
        // Without the matching removal, each return to the screen would add another, and one tap
        // would start CreateAccountActivity several times.
        rltEmail.Click += RltEmail_Click;
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region OnPause
    protected override void OnPause()
    {
      try
      {
        base.OnPause();
        rltEmail.Click -= RltEmail_Click;
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region OnOptionsItemSelected
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      try
      {
        int id = item.ItemId;
        // Android.Resource.Id.Home is the up arrow enabled in SetUpActionBar; routing it to
        // OnBackPressed gives both exits the same finish and transition.
        if (id == Android.Resource.Id.Home)
        {
          OnBackPressed();
          return true;
        }


        return base.OnOptionsItemSelected(item);
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
        // On failure the item falls back to the default handling.
        return base.OnOptionsItemSelected(item);
      }
    }
    #endregion

    #region OnBackPressed
    public override void OnBackPressed()
    {
      try
      {
        base.OnBackPressed();
        // After the base back handling, Finish closes the activity and Utils.ExitAnim is called
        // afterwards for the exit transition.
        Finish();
        Utils.ExitAnim(this);

      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion 

    #region RltEmail_Click
    void RltEmail_Click(object sender, EventArgs e)
    {
      try
      {
        // This activity is not finished here, so it stays on the back stack beneath the
        // account-creation screen.
        StartActivity(typeof(CreateAccountActivity));
        Utils.EnterAnim(this);

      }
      catch (Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion
    #endregion--------------------------------------------------------------

    #region UserDefinedFunction
    #region SetUpActionBar
    void SetUpActionBar()
    {
      try
      {
        toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
        toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
        SetSupportActionBar(toolbar);
        SupportActionBar.SetHomeButtonEnabled(true);
        SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        // Replaces the default up arrow with the back_white drawable; the colors come from the
        // same Utils values that SpecificAskActivity uses.
        SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_white);
        Utils.EditToolbar(toolbar, this);

      }
      catch (Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion
    #endregion
  }
}
