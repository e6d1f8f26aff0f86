/*
 * Builds and runs the settings screen: it looks up the layout's rows, applies icon and text fonts,
 * shows or hides rows by user role, and shows the app version. Each tappable row opens another
 * activity. Logout asks for confirmation, then clears data, unregisters push and restarts at
 * login. Click and switch handlers are attached in OnResume and detached in OnPause, so they are
 * live only while the screen is in the foreground. One bool field, pvtmsg, holds the
 * private-message on/off state for both the checkbox image and the switch.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleZo.Droid;
using PushSharp.Client;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;

namespace CalleZo.Droid
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsActivity : BaseActivity
    {
       /// <summary>
       /// Shared on/off state for private messages, starting off. Both PvtMsgOnOF_Click and
       /// Switchpvt_CheckedChange flip it, so a tap on either control changes what the other
       /// handler does on its next call.
       /// </summary>
       bool pvtmsg = false;
        Android.Support.V7.Widget.Toolbar toolbar;
       ImageView pvtMsgOnOF;
        LinearLayout LytNotification;
        LinearLayout lytEditProfile;
        LinearLayout lytChangeEmailPassword;
        LinearLayout lytChangeLang;
        LinearLayout lytLogOut;
        LinearLayout lytPrivacy;
        LinearLayout lytTerms;
        LinearLayout lyt_weekclose;
        LinearLayout lyt_Helpdesk;
        LinearLayout lyt_Attendance;
        Android.Widget.RelativeLayout lytAbout;
        TextView txtTitleToolbar, txtLblProfile, txtLblSettings, txtLblAbout,txtLblLogout, txtChangeLang,txtChangeLangIcon;
        TextView txtEdtProfile, txtChangePass,txtNotification, txtPvtMsg,txtPrivacy,txtTerms;
        Android.Widget.Switch switchpvt;
     

        /// <summary>
        /// Finds every view once, styles it and fixes row visibility. The fields it fills must be
        /// set before OnResume, which attaches handlers to them.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
          
            base.OnCreate(savedInstanceState);

            // The layout must be inflated first, because each FindViewById below searches this
            // content view.
            SetContentView(Resource.Layout.activity_settings);
            // Any exception in this block is logged and the rest of setup is skipped,
            // SetUpActionBar included. Later lines can therefore leave views unstyled or the
            // toolbar unset.
            try
            {
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                lytEditProfile = FindViewById<LinearLayout>(Resource.Id.lytEditProfile);
                TextView txtIconEditProfile = FindViewById<TextView>(Resource.Id.txtIconEditProfile);
                // Icon TextViews show a glyph: the FontAwesome typeface is set, and the text is a
                // string looked up by key from Strings.
                txtIconEditProfile.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconEditProfile.Text = Strings.GetString("PencilEdit");
                lytChangeEmailPassword = FindViewById<LinearLayout>(Resource.Id.lytChangeEmailPassword);
                TextView txtIconChangeEmailPassword = FindViewById<TextView>(Resource.Id.txtIconChangeEmailPassword);
                txtIconChangeEmailPassword.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconChangeEmailPassword.Text = Strings.GetString("Key");
                LytNotification = FindViewById<LinearLayout>(Resource.Id.lyt_NotificationFeed);
                TextView txtIconNotification = FindViewById<TextView>(Resource.Id.txtIconNotification);
                txtIconNotification.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconNotification.Text = Strings.GetString("Notification");
                pvtMsgOnOF = FindViewById<ImageView>(Resource.Id.pvtMsgOnOF);
                TextView txtIconprivamsg = FindViewById<TextView>(Resource.Id.txtIconprivamsg);
                txtIconprivamsg.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconprivamsg.Text = Strings.GetString("Message");
                txtChangeLang = FindViewById<TextView>(Resource.Id.txtChangeLang);
                txtChangeLangIcon = FindViewById<TextView>(Resource.Id.txtChangeLangIcon);
                // Only the language row and its two text views are found here. The row is hidden
                // further down.
                lytChangeLang = FindViewById<LinearLayout>(Resource.Id.lytChangeLang);
               

                lytTerms = FindViewById<LinearLayout>(Resource.Id.lytTerms);
                lytPrivacy = FindViewById<LinearLayout>(Resource.Id.lytPrivacy);
                lytAbout = FindViewById<Android.Widget.RelativeLayout>(Resource.Id.lytAbout);
                lyt_weekclose = FindViewById<LinearLayout>(Resource.Id.lyt_weekclose);
                lytLogOut = FindViewById<LinearLayout>(Resource.Id.logoutBtn);
                TextView txtLogout = FindViewById<TextView>(Resource.Id.txtLogout);
                txtLogout.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtLblProfile = FindViewById<TextView>(Resource.Id.txtLblProfile);
                txtEdtProfile = FindViewById<TextView>(Resource.Id.txtEdtProfile);
                txtChangePass = FindViewById<TextView>(Resource.Id.txtChangePass);
                txtLblSettings = FindViewById<TextView>(Resource.Id.txtLblSettings);
                txtNotification = FindViewById<TextView>(Resource.Id.txtNotification);
                txtLblAbout = FindViewById<TextView>(Resource.Id.txtLblAbout);
                txtTerms = FindViewById<TextView>(Resource.Id.txtTerms);
                txtPvtMsg = FindViewById<TextView>(Resource.Id.txtPvtMsg);
                txtLblLogout = FindViewById<TextView>(Resource.Id.txtLblLogout);
                txtPrivacy = FindViewById<TextView>(Resource.Id.txtPrivacy);

                // This Switch is a second private-message control next to the pvtMsgOnOF image.
                // Both are driven by the pvtmsg field.
                switchpvt = FindViewById<Android.Widget.Switch>(Resource.Id.switchpvmsg);

               

                TextView txtIconWeekclose = FindViewById<TextView>(Resource.Id.txtIconWeekclose);
                TextView txtIconNotfi = FindViewById<TextView>(Resource.Id.txtIconNotfi);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                View lvw_WeekDivider = FindViewById<View>(Resource.Id.lvw_WeekDivider);
                TextView txtIconHelp = FindViewById<TextView>(Resource.Id.txtIconHelp);
                TextView txtHelp = FindViewById<TextView>(Resource.Id.txtHelp);
                lyt_Helpdesk = FindViewById<LinearLayout>(Resource.Id.lyt_Helpdesk);
                View lvw_PrivacyDivider = FindViewById<View>(Resource.Id.lvw_PrivacyDivider);
                TextView txt_Helpdesk = FindViewById<TextView>(Resource.Id.txt_Helpdesk);
                TextView txtIcon_Helpdesk = FindViewById<TextView>(Resource.Id.txtIcon_Helpdesk);
                lyt_Attendance = FindViewById<LinearLayout>(Resource.Id.lyt_Attendance);
                TextView txt_Attendance = FindViewById<TextView>(Resource.Id.txt_Attendance);




                // Heading labels use Roboto Medium and row labels use Roboto Light. Icon views get
                // FontAwesome in the next group.
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLblProfile.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtEdtProfile.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtChangePass.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtLblSettings.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtNotification.SetTypeface(FontFactory.GetRobotoLight(this),TypefaceStyle.Normal);
                txtLblAbout.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtTerms.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtPvtMsg.SetTypeface(FontFactory.GetRobotoLight(this),TypefaceStyle.Normal);
                txtLblLogout.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtPrivacy.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtChangeLang.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtIconWeekclose.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconHelp.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtHelp.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                // txt_Helpdesk gets the icon font and the "Attendance" glyph below.
                // txtIcon_Helpdesk gets a text font.
                txt_Helpdesk.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIconNotfi.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtChangeLangIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtIcon_Helpdesk.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txt_Attendance.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                txtIconWeekclose.Text = Strings.GetString("WeekClose");
                txtLogout.Text = Strings.GetString("Logout");
                txtChangeLangIcon.Text = Strings.GetString("Language");
                txt_Helpdesk.Text = Strings.GetString("Attendance");



                // Terms, privacy and about rows are always visible. The following group is always
                // hidden, whatever the role.
                lytTerms.Visibility = ViewStates.Visible;
                lytPrivacy.Visibility = ViewStates.Visible;
                lytAbout.Visibility = ViewStates.Visible;

                // Hidden rows still get click handlers in OnResume. A view set to Gone cannot be
                // tapped, so those handlers do not fire.
                lytChangeLang.Visibility = ViewStates.Gone;
                lvw_PrivacyDivider.Visibility = ViewStates.Gone;
                lyt_Attendance.Visibility = ViewStates.Gone;

                // The week-close row and its divider appear only for users whose role equals
                // UserRole.VP. For every other role both are Gone.
                if (Settings.User.UserRole.Equals(UserRole.VP))
                {
                    lyt_weekclose.Visibility = ViewStates.Visible;
                    lvw_WeekDivider.Visibility = ViewStates.Visible;
                }
                else
                {
                    lyt_weekclose.Visibility = ViewStates.Gone;
                    lvw_WeekDivider.Visibility = ViewStates.Gone;
                }
                // Reads this app's own package info to show the version. Flag 0 asks for no extra
                // data.
                PackageInfo pInfo = this.PackageManager.GetPackageInfo(this.ApplicationContext.PackageName, 0);
                string version = pInfo.VersionName;
                int versionCode = pInfo.VersionCode;

                // Shows the version as "v", the version name, then the version code in brackets.
                // For example, name "2.1" and code 14 give "v2.1 (14)".
                txt_Attendance.Text = string.Format("{0}{1} ({2})", "v", version, versionCode);



                // Runs last because it uses toolbar and txtTitleToolbar, which are found above.
                SetUpActionBar();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens WebViewActivity with two extras: "Path", the page to load, and "Title", a
        /// localized string resource.
        /// </summary>
        private void lytPrivacy_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(WebViewActivity));
                i.PutExtra("Path", "http://www.company.example/privacypolicy");
                i.PutExtra("Title", this.Resources.GetString(Resource.String.Privacy_Policy));
                StartActivity(i);
                // The enter animation is applied right after StartActivity, so it runs as the new
                // activity comes in.
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Same pattern as lytPrivacy_Click, but with the terms page path and the terms title
        /// resource.
        /// </summary>
        private void lytTerms_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(WebViewActivity));
                i.PutExtra("Path", "http://www.company.example/termsandcondition");
                i.PutExtra("Title", this.Resources.GetString(Resource.String.Terms_Conditions));
                StartActivity(i);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the profile screen. This activity stays on the back stack, so Back returns here.
        /// </summary>
        private void LytEditProfile_Click(object sender, EventArgs e)
        {
            try
            {
                StartActivity(typeof(ProfileActivity));
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void lytChangeEmailPassword_Click(object sender, EventArgs e)
        {
            try
            {
                StartActivity(typeof(ChangePasswordActivity));
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        /// <summary>
        /// Public, unlike the other row handlers, but it is attached and detached the same way in
        /// OnResume and OnPause.
        /// </summary>
        public void LytNotificationClicked(object sender, EventArgs e)
        {
            try
            {
                StartActivity(typeof(NotificationSettingsActivity));
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }
        /// <summary>
        /// Shows a yes/no confirmation and does not log out by itself. LogoutOkClicked is passed as
        /// the callback, and the real work happens there.
        /// </summary>
        private void logout(object sender, EventArgs e)
        {
            try
            {
                // Arguments are: the activity, the title resource, the yes text, the no text, the
                // callback, and the message text.
                Utils.ShowAlert(this, this.Resources.GetString(Resource.String.Personal_Binder_Name), this.Resources.GetString(Resource.String.Yes), this.Resources.GetString(Resource.String.No), LogoutOkClicked, this.Resources.GetString(Resource.String.Settings_Logout_Text));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the dialog's result as isClicked. Nothing happens unless it is true.
        /// </summary>
        private void LogoutOkClicked(bool isClicked)
        {
            try
            {
                if (isClicked)
                {
                    // Local data is cleared first. If any PushClient call below throws, the catch
                    // logs it, and data is already gone even though the login screen never opens.
                    Utility.CleanAllData();
                    // PushClient calls that check the device, check the manifest and then
                    // unregister from push, all for this context.
                    var regid = PushClient.GetRegistrationId(this);
                    PushClient.CheckDevice(this);
                    PushClient.CheckManifest(this);
                    PushClient.UnRegister(this);
                    var i = new Intent(this, typeof(LoginActivity));
                    // ClearTask with NewTask starts LoginActivity as the root of a fresh task and
                    // removes this activity and everything under it. Back from login therefore
                    // cannot return to settings.
                    i.AddFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    StartActivity(i);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Toggles the checkbox image from pvtmsg. When it turns on, it shows the selected drawable
        /// tinted with the top-bar colour. When it turns off, it shows the normal drawable and
        /// removes the tint.
        /// </summary>
        private void PvtMsgOnOF_Click(object sender, EventArgs e)
        {
           
            try
            {
                
                if (pvtmsg == false)
                {
                    pvtMsgOnOF.SetImageResource(Resource.Drawable.ic_settings_checkbox_selected);
                    // Multiply mode multiplies the drawable's pixels by the bar colour, tinting it
                    // while keeping its shape and alpha.
                    pvtMsgOnOF.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                    pvtmsg = true;
                }
                else
                {
                    pvtMsgOnOF.SetImageResource(Resource.Drawable.ic_settings_checkbox_normal);
                    pvtMsgOnOF.ClearColorFilter();
                    pvtmsg = false;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Styles the support toolbar and makes it the action bar. The title is drawn by
        /// txtTitleToolbar, not by the toolbar itself.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                // The colour value is cast to int because SetTitleTextColor takes an int colour.
                this.toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                // The built-in title is emptied so it does not show next to the custom
                // txtTitleToolbar text set on the next line.
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = this.Resources.GetString(Resource.String.Personal_Binder_Settings);
                // These three calls show a home/up button with a custom back drawable. Tapping it
                // reaches OnOptionsItemSelected as Android.Resource.Id.Home.
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.img_back_selector);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Attaches every handler each time the screen comes to the front. OnPause removes the same
        /// set, so a pause/resume cycle never attaches a handler twice. Add or remove handlers in
        /// both methods as a pair.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                // The base call runs first, inside the try. If it throws, no handlers are
                // attached.
                base.OnResume();
                lytEditProfile.Click += LytEditProfile_Click;
                lytChangeEmailPassword.Click += lytChangeEmailPassword_Click;
                LytNotification.Click += LytNotificationClicked;
                pvtMsgOnOF.Click += PvtMsgOnOF_Click;
                lytLogOut.Click += logout;
                lytTerms.Click += lytTerms_Click;
                lytPrivacy.Click += lytPrivacy_Click;
                lytChangeLang.Click += LytChangeLang_Click;
              
                // CheckedChange, not Click, is used for the switch, so it also fires when Checked
                // is set in code.
                switchpvt.CheckedChange += Switchpvt_CheckedChange;
                lyt_weekclose.Click += Lyt_weekclose_Click;
                lyt_Helpdesk.Click += Lyt_Helpdesk_Click;
                lyt_Attendance.Click += Lyt_Attendance_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void LytChangeLang_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Mirrors OnResume line for line with -=. An exception partway through leaves the later
        /// handlers attached until the next OnPause.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                lytEditProfile.Click -= LytEditProfile_Click;
                lytChangeEmailPassword.Click -= lytChangeEmailPassword_Click;
                LytNotification.Click -= LytNotificationClicked;
                pvtMsgOnOF.Click -= PvtMsgOnOF_Click;
                lytLogOut.Click -= logout;
                lytTerms.Click -= lytTerms_Click;
                lytPrivacy.Click -= lytPrivacy_Click;
                lytChangeLang.Click -= LytChangeLang_Click;
                
                switchpvt.CheckedChange -= Switchpvt_CheckedChange;
                lyt_weekclose.Click -= Lyt_weekclose_Click;
                lyt_Helpdesk.Click -= Lyt_Helpdesk_Click;
                lyt_Attendance.Click -= Lyt_Attendance_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the help desk screen with the same start-then-animate steps as the other rows.
        /// </summary>
        private void Lyt_Helpdesk_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(HelpDeskActivity));
                StartActivity(i);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Reachable only for the VP role, because OnCreate hides this row for every other role.
        /// </summary>
        private void Lyt_weekclose_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(WeekCloseActivity));
                StartActivity(i);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Attached to lyt_Attendance, which OnCreate sets to Gone, so this handler cannot fire
        /// from a tap.
        /// </summary>
        private void Lyt_Attendance_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(AttendenceActivity));
                StartActivity(i);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The new state comes from pvtmsg, not from e.IsChecked. Each call flips pvtmsg, sets
        /// Checked to match, and tints the thumb and track.
        /// </summary>
        private void Switchpvt_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                
                
                if (pvtmsg == false)

                {
                    
                    // Setting Checked inside this handler can raise CheckedChange again while the
                    // handler is still subscribed.
                    switchpvt.Checked = true;
              // When on, the thumb uses the top-bar colour and the track uses a fixed ARGB hex
              // colour parsed by Color.ParseColor.
              switchpvt.ThumbTintList=Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    switchpvt.TrackTintList=Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor("#B3ff5e3a"));
                    pvtmsg = true;
                }
                else
                {
                    switchpvt.Checked = false;
                    // When off, both tints come from colour resources instead of hard-coded
                    // values.
                    switchpvt.ThumbTintList=Android.Content.Res.ColorStateList.ValueOf(this.Resources.GetColor(Resource.Color.settingsThumgTintNormal));
                    switchpvt.TrackTintList=Android.Content.Res.ColorStateList.ValueOf(this.Resources.GetColor(Resource.Color.settingsTrackTintNormal));

                    pvtmsg = false;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handles only the home/up button, by running the same path as the Back key. Any other
        /// item also returns true, marking it handled without any action.
        /// </summary>
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            int i = item.ItemId;
            if (i == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            else
            {
                return true;
            }
        }
		/// <summary>
		/// Runs the base back handling, then Finish and the exit animation, so the activity closes
		/// with the custom transition. Any exception is logged instead of thrown.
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
	}
}
