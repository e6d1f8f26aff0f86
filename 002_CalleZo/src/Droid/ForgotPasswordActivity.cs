/*
 * Runs the forgot-password screen, which asks for a phone number. OnCreate sets up the toolbar and
 * fonts, and OnResume and OnPause attach and detach the text-change and click handlers. A tap
 * checks that the number has exactly 10 characters and that the network is up, then calls
 * UserService.ForgotPassword behind a loading indicator. On success it opens
 * VerificationNumberActivity with the number and a forgot-password flag; otherwise it shows an
 * alert with the server's error message.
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
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPasswordActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        EditText edtPhone;
        Button btnResetPassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_forgotpassword);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView toolbarTitle = FindViewById<TextView>(Resource.Id.title);
                SetUpActionBar();

                SupportActionBar.Title = string.Empty;
                toolbarTitle.Text = Resources.GetString(Resource.String.lable_forgotpassword);

                TextView txtEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);
                edtPhone = FindViewById<EditText>(Resource.Id.edtPhone);
                btnResetPassword = FindViewById<Button>(Resource.Id.btnResetpassword);

                txtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtPhone.SetTypeface(FontFactory.GetRobotoLight(this), Android.Graphics.TypefaceStyle.Normal);
                btnResetPassword.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                toolbarTitle.SetTypeface(FontFactory.GetRobotoBold(this), Android.Graphics.TypefaceStyle.Normal);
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
                // EdtEmail_TextChanged is attached to the phone field; it only switches the button
                // tint.
                edtPhone.TextChanged += EdtEmail_TextChanged;
                btnResetPassword.Click += BtnResetPassword_Click;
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
                // Detaching in OnPause stops duplicate handlers from piling up when OnResume runs
                // again.
                edtPhone.TextChanged -= EdtEmail_TextChanged;
                btnResetPassword.Click -= BtnResetPassword_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        async void BtnResetPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the number's presence and length are checked: an empty field shows the
                // fill-all message, and any length other than 10 (for example 9 digits) shows the
                // mobile-number message.
                if (String.IsNullOrEmpty(edtPhone.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.lbl_validation_allFill));
                }
                else if (!edtPhone.Text.Length.Equals(10))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.lbl_validation_mobile_number));
                }
                else
                {
                    // The connection is checked before any service call, so an offline tap shows
                    // the no-network toast and never shows the loading indicator.
                    if (Utils.IsNetworkAvailable)
                    {
                        using (var objUserService = new UserService())
                        {
                            LoadingIndicator.Instance.Show(this, null);
                            var request = await objUserService.ForgotPassword(edtPhone.Text);
                            LoadingIndicator.Instance.Dismiss();
                            // The server decides whether the number is known; any status other
                            // than Success goes to the alert branch.
                            if (request.Status == StatusType.Success)
                            {
                                Intent intent = new Intent(this, typeof(VerificationNumberActivity));
                                // The verification screen reads these extras by key, so
                                // "MobileNumber" and the spelling "IsFrogotPassword" must match
                                // there exactly.
                                intent.PutExtra("MobileNumber", edtPhone.Text);
                                intent.PutExtra("IsFrogotPassword", true);
                                StartActivity(intent);
                                Utils.EnterAnim(this);
                            }
                            else
                            {
                                // The alert shows the server's ErrorMessage, and the screen stays
                                // open so the number can be edited and sent again.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.lbl_wrong), "", null, request.ErrorMessage);
                            }
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.msg_No_network));
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        void EdtEmail_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // e.Text is the field's new content: any character makes the button look active,
                // and clearing the field makes it look inactive again. The button still takes taps
                // in both states.
                if (String.IsNullOrEmpty(e.Text.ToString()))
                {
                    btnResetPassword.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.button_inactive_color)));
                }
                else
                {
                    btnResetPassword.BackgroundTintList = ColorStateList.ValueOf(new Color(GetColor(Resource.Color.button_active_color)));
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
                switch (item.ItemId)
                {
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
        void SetUpActionBar()
        {
            try
            {
                // Colours are applied before SetSupportActionBar, and Utils.EditToolbar runs last,
                // after the action bar and its back icon have been set up.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor(Utils.TopNavBarForegroundColor);

                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
