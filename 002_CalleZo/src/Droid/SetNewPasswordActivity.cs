/*
 * Collects a new password twice and submits it, together with the mobile number and code passed in
 * by the starting activity, to reset the account password. Click and text handlers are attached in
 * OnResume and detached in OnPause. Typing in the confirm box only changes the Done button's tint.
 * The click handler runs every check itself before calling UserService.ResetPassword, and on
 * success it opens the login screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using System;

using CalleZo.Droid.Helper;
using System.Net.Http;
using Android.Net;
using Android.Runtime;
using Newtonsoft.Json.Linq;
using Android.Graphics;
using Android.Text;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-locked screen that expects the "MobileNumber" and "Code" intent extras; they are
    /// read only when Done is tapped.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SetNewPasswordActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        EditText edtTxtNewPassword;
        EditText edtTxtConfirmPassword;
        Button btnDone;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.SetNewPasswordLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var tvTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                tvTitle.Text = Resources.GetString(Resource.String.str_ResetPassword);
                // SetUpActionBar must come before SupportActionBar.Title is cleared, because the
                // bar exists only after SetSupportActionBar.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                tvTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                edtTxtNewPassword = FindViewById<EditText>(Resource.Id.edtNewPassword);
                edtTxtNewPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
               
                edtTxtConfirmPassword = FindViewById<EditText>(Resource.Id.edtConfirmPassword);
                edtTxtConfirmPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnDone = FindViewById<Button>(Resource.Id.btnDone);
                btnDone.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "OnCreate", 46);
            }
        }

        /// <summary>
        /// Handlers are attached on resume and removed on pause, so each event keeps a single
        /// subscription.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnDone.Click += BtnDone_Click;
                edtTxtConfirmPassword.TextChanged += EdtTxtConfirmPassword_TextChanged;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "OnResume", 59);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnDone.Click -= BtnDone_Click;
                edtTxtConfirmPassword.TextChanged -= EdtTxtConfirmPassword_TextChanged;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "OnPause", 73);
            }
        }

        /// <summary>
        /// Gives Done the enabled tint only when both boxes hold text. For example, new "abc" with
        /// confirm "a" gives the enabled tint, and either box empty gives the disabled tint. Only
        /// the confirm box raises this event, so a later edit of the new-password box leaves the
        /// tint unchanged. The tint does not block clicks.
        /// </summary>
        private void EdtTxtConfirmPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtTxtNewPassword.Text.ToString()))
                {
                    // e.Text is the confirm box's full text after the change.
                    if (string.IsNullOrEmpty(e.Text.ToString()))
                    {
                        btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(GetColor(Resource.Color.PrimaryButtonDisable)));
                    }
                    else
                    {
                        btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(GetColor(Resource.Color.PrimaryButton)));
                    }
                }
                else
                {
                    btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(GetColor(Resource.Color.PrimaryButtonDisable)));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "EdtTxtConfirmPassword_TextChanged", 99);
            }
        }

        /// <summary>
        /// Validates in a fixed order: empty new password, empty confirmation, then mismatch. Each
        /// failure shows its own toast and stops.
        /// </summary>
        private async void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtTxtNewPassword.Text))
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.toast_Valid_password));
                    return;
                }
                if (string.IsNullOrEmpty(edtTxtConfirmPassword.Text))
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.toast_Valid_confirmpassword));
                    return;
                }
                if (!string.IsNullOrEmpty(edtTxtNewPassword.Text) && !string.IsNullOrEmpty(edtTxtConfirmPassword.Text))
                {
                    // Plain ordinal comparison, so case and spaces count: "Abc" and "abc" do not
                    // match.
                    if (edtTxtNewPassword.Text != edtTxtConfirmPassword.Text)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.toast_mandatory_passowrdnotmatch));
                        return;
                    }
                    // Connectivity is checked only after validation, so input errors are reported
                    // even when offline.
                    if (Utils.IsNetworkAvailable)
                    {
                        using (var objUserService = new UserService())
                        {
                            // The request body carries the mobile number and code from the intent
                            // extras, plus the new password as typed.
                            JObject resmodel = new JObject();
                            resmodel.Add("MobileNo", Intent.GetStringExtra("MobileNumber"));
                            resmodel.Add("NewPassword", edtTxtNewPassword.Text);
                            resmodel.Add("Code", Intent.GetStringExtra("Code"));
                            // The loading indicator is shown for the duration of the awaited reset
                            // call.
                            LoadingIndicator.Instance.Show(this);
                            var result = await objUserService.ResetPassword(resmodel);
                            LoadingIndicator.Instance.Dismiss();
                            // Success opens LoginActivity without finishing this activity, so this
                            // screen remains under the login screen.
                            if (result.Status == StatusType.Success)
                            {
                                var intent = new Intent(this, typeof(LoginActivity));
                                StartActivity(intent);
                                Utils.EnterAnim(this);
                            }
                            else
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.alert_SettingsUpdate), "", null, result.ErrorMessage);
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.alert_NoInternet));
                    }
                }
                else
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.toast_Valid_confirmOrNewpassword));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "BtnDone_Click", 164);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The up arrow routes to OnBackPressed so both ways out share the exit
                    // animation.
                    case Android.Resource.Id.Home:
                        this.OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "OnOptionsItemSelected", 184);
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Finishes the activity and plays ExitAnim after the base back handling.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "OnBackPressed", 198);
            }
        }

        /// <summary>
        /// Colours the toolbar, installs it as the support action bar with the custom back arrow as
        /// the up indicator, then passes it to Utils.EditToolbar.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_go);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Activity/Settings/SetNewPasswordActivity.cs", "SetUpActionBar", 215);
            }
        }
    }
}
