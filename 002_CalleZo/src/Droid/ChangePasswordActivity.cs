/*
 * Runs the change-password screen. OnCreate binds three password fields and a Done button.
 * OnResume attaches the click and confirm-field listeners and OnPause detaches them, so the
 * handlers are not stacked across resume cycles. Typing in the confirm field only recolors the
 * Done button as a hint; the button stays clickable and BtnDone_Click does the actual checking.
 * When the inputs pass local checks and the network is up, the three values go to
 * UserService.ChangePassword as one JSON object. Success clears the fields and leaves through
 * OnBackPressed; failure shows the server's error message in an alert.
 */
using System;

using Android.App;
using Android.OS;

using System.Timers;
using Android.Content;

using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Util;
using Newtonsoft.Json.Linq;
using Android.Support.V7.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class ChangePasswordActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        EditText edtTxtCurrentPassword, edtTxtNewPassword, edtTxtConfirmPassword;
        Button btnDone;
        /// <summary>
        /// Only finds views and applies fonts; nothing reacts to input until OnResume wires the
        /// listeners. Any exception is logged and swallowed, so the activity still opens.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ChangePassword);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                txtTitleToolbar.Text = this.Resources.GetString(Resource.String.lbl_Change_Password);

                // SupportActionBar exists only after SetUpActionBar calls SetSupportActionBar, so
                // its built-in title is blanked afterwards and the visible title comes from
                // txtTitleToolbar.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);


                edtTxtCurrentPassword = FindViewById<EditText>(Resource.Id.edtTxtCurrentPassword);
                edtTxtCurrentPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                edtTxtNewPassword = FindViewById<EditText>(Resource.Id.edtTxtNewPassword);
                edtTxtNewPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                edtTxtConfirmPassword = FindViewById<EditText>(Resource.Id.edtTxtConfirmPassword);
                edtTxtConfirmPassword.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                btnDone = FindViewById<Button>(Resource.Id.btnDone);
                btnDone.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Subscribes here and unsubscribes in OnPause, so a pause/resume cycle leaves exactly one
        /// copy of each handler attached.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnDone.Click += BtnDone_Click;
                edtTxtConfirmPassword.TextChanged += this.EdtTxtConfirmPassword_TextChanged;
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
                btnDone.Click -= BtnDone_Click;
                edtTxtConfirmPassword.TextChanged -= this.EdtTxtConfirmPassword_TextChanged;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fires only for edits to the confirm field, so the tint reflects the other two fields as
        /// they were at that moment. The button turns dark green only when all three fields are
        /// non-empty; otherwise it falls back to theme_default_20.
        /// </summary>
        void EdtTxtConfirmPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtTxtCurrentPassword.Text.ToString()) && !string.IsNullOrEmpty(edtTxtNewPassword.Text.ToString()))
                {
                    if (string.IsNullOrEmpty(e.Text.ToString()))
                    {
                        btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(GetColor(Resource.Color.theme_default_20)));
                    }
                    else
                    {
                        btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(GetColor(Resource.Color.theme_darkgreen_100)));
                    }
                }
                else
                    btnDone.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(GetColor(Resource.Color.theme_default_20)));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first failure, each with its own toast:
        /// empty current, empty new, empty confirm, then new equal to current, then new different
        /// from confirm.
        /// </summary>
        async void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtTxtCurrentPassword.Text))
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_password_required));
                    return;
                }
                if (string.IsNullOrEmpty(edtTxtNewPassword.Text))
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_new_password_required));
                    return;
                }

                if (string.IsNullOrEmpty(edtTxtConfirmPassword.Text))
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_Confirm_password_required));
                    return;
                }
                if (!string.IsNullOrEmpty(edtTxtCurrentPassword.Text) && !string.IsNullOrEmpty(edtTxtNewPassword.Text) && !string.IsNullOrEmpty(edtTxtConfirmPassword.Text))
                {
                   
                       
                        // Plain ordinal string comparison, so "abc" and "ABC" count as different
                        // and pass this check.
                        if (edtTxtCurrentPassword.Text == edtTxtNewPassword.Text)
                        {
                            Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_old_and_new_password_cannot_be_same));
                            return;
                        }
                        if (edtTxtNewPassword.Text != edtTxtConfirmPassword.Text)
                        {
                            Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_confirm_password_not_match));
                            return;
                        }
                     // Network is checked only after every local rule has passed, so offline users
                     // still see input errors first.
                     if (Utils.IsNetworkAvailable)
                    {
                        using (var objUserService = new UserService())
                        {
                            // The server receives the key names OldPassword, NewPassword and
                            // ConfirmPassword, with the raw untrimmed field text.
                            JObject json = new JObject();
                            json.Add("OldPassword", edtTxtCurrentPassword.Text);
                            json.Add("NewPassword", edtTxtNewPassword.Text);
                            json.Add("ConfirmPassword", edtTxtConfirmPassword.Text);

                            // The indicator covers only the awaited request and is dismissed
                            // before the status is inspected.
                            LoadingIndicator.Instance.Show(this, null);
                            var response = await objUserService.ChangePassword(json);
                            LoadingIndicator.Instance.Dismiss();
                            // Only StatusType.Success counts as success; any other status shows
                            // response.ErrorMessage in an alert with a single OK button.
                            if (response.Status == StatusType.Success)
                            {
                                edtTxtCurrentPassword.Text = string.Empty;
                                edtTxtNewPassword.Text = string.Empty;
                                edtTxtConfirmPassword.Text = string.Empty;
                                Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_password_changed));
                                // Fields are cleared before leaving, so nothing typed remains in
                                // the views while the exit animation runs.
                                OnBackPressed();
                            }
                            else
                                Utils.ShowAlert(this, string.Empty, this.Resources.GetString(Resource.String.lbl_ok), string.Empty, null, response.ErrorMessage);
                        }
                    }
                    else
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_no_internet));
                }
                else
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_password_required));
                    return;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        #region MenuOption Methods

        /// <summary>
        /// The toolbar's up arrow reports Android.Resource.Id.Home; routing it to OnBackPressed
        /// gives it the same finish and exit animation as the hardware back key.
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

        /// <summary>
        /// Finish and Utils.ExitAnim run after the base handler, so the custom exit transition
        /// applies to both back paths.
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
                Utility.LogException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Must run after the toolbar field is assigned in OnCreate. It colors the toolbar and
        /// installs it as the support action bar, then enables the up arrow with the app's back
        /// drawable.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
