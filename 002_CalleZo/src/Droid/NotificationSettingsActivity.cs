/*
 * Shows and changes the signed-in user's push and sound notification preferences with two
 * switches. OnCreate finds and styles the views, then Init copies Settings.User into userAccount
 * and into the notification and sound flags, and sets each switch and icon to match. The click
 * handlers are attached in OnResume and detached in OnPause, so they run only while the screen is
 * in the foreground. Each click sends the opposite of the stored flag to UserService. Only on a
 * successful reply does it flip the flag, repaint the switch and write the updated user back to
 * Settings.User.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class NotificationSettingsActivity : BaseActivity
	{
		#region Variables

		Toolbar toolbar;
		/// <summary>
		/// Working copy of Settings.User. After a successful server update, the click handlers
		/// change one flag on it and store it back as Settings.User.
		/// </summary>
		Users userAccount;
		/// <summary>
		/// Last server-confirmed preference values. Each click sends their negation, so they must
		/// stay in step with what the server holds.
		/// </summary>
		bool notification, sound;
		TextView txtView_soundIcon, txtView_notifyIcon, txtViewPush, txtViewSound;
		ImageView imgViewNotify, imgViewSound;
		Switch switchSound, switchNotify;

		#endregion

		#region Constructors

		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.settingsnotification_layout);
				toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
				var txt_toolbar_title = FindViewById<TextView>(Resource.Id.toolbar_title);
				// Runs only after toolbar has been found, because SetUpActionBar styles that
				// toolbar and installs it as the support action bar.
				SetUpActionBar();
				// Cleared after SetUpActionBar so that only the custom toolbar_title view shows a
				// title.
				SupportActionBar.Title = string.Empty;
				txt_toolbar_title.Text = Resources.GetString(Resource.String.str_tab_btn_settings);
				txt_toolbar_title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtView_soundIcon = FindViewById<TextView>(Resource.Id.txtView_soundIcon);
				txtView_soundIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtView_notifyIcon = FindViewById<TextView>(Resource.Id.txtView_notifyIcon);
				txtView_notifyIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				imgViewNotify = FindViewById<ImageView>(Resource.Id.imgViewNotification);
				imgViewSound = FindViewById<ImageView>(Resource.Id.imgViewSound);

				txtView_notifyIcon.Text = Strings.GetString("Notification");
				txtView_soundIcon.Text = Strings.GetString("Sound");
			
				txtViewPush = FindViewById<TextView>(Resource.Id.txtViewPush);
				txtViewSound = FindViewById<TextView>(Resource.Id.txtViewSound);
				switchSound = FindViewById<Switch>(Resource.Id.switchSound);
				switchNotify = FindViewById<Switch>(Resource.Id.switchNotify);
				txtViewPush.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtViewSound.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				// Init uses the switches and image views found above, so it has to come last.
				Init();
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		protected override void OnResume()
		{
			try
			{
				base.OnResume();
				// Subscribing here and unsubscribing in OnPause keeps one handler per switch
				// across repeated pause and resume cycles. Adding the handlers in OnCreate as well
				// would make each click fire twice.
				switchSound.Click += SwitchSound_Click;
				switchNotify.Click += SwitchNotify_Click;
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		protected override void OnPause()
		{
			try
			{
				base.OnPause();
				switchSound.Click -= SwitchSound_Click;
				switchNotify.Click -= SwitchNotify_Click;
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		#endregion

		#region override events
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// The toolbar back arrow takes the same exit path as the hardware back button,
				// including the exit animation.
				case Android.Resource.Id.Home:
					OnBackPressed();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
		public override void OnBackPressed()
		{
			base.OnBackPressed();
			this.Finish();
			Utils.ExitAnim(this);
		}
		#endregion

		#region reguler methods

		async void SwitchSound_Click(object sender, EventArgs e)
		{
			try
			{
				// A Switch has already toggled itself by the time Click is raised. Toggling it
				// back keeps it showing the stored value until the server confirms the change, and
				// leaves it unchanged when there is no network.
				switchSound.Checked = !switchSound.Checked;
				if (!Utils.IsNetworkAvailable)
				{
					Utils.CustomToast(this, Resources.GetString(Resource.String.err_internet_connection));
					return;
				}
				using (var objSettinsPreferenceService = new UserService())
				{
					LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.str_loading));
					// Sends the requested new value, the negation of sound. For example, with
					// sound false the call asks for true.
					var objSettinsPreference = await objSettinsPreferenceService.SetSoundNotification(Settings.User.Id, !sound);
					LoadingIndicator.Instance.Dismiss();
					if (objSettinsPreference.Status == StatusType.Success)
					{
						// sound still holds the old value here, so this branch means sound was off
						// and is now on: the thumb takes the top bar color and the track takes
						// SwitchKnover. The else branch uses the two SwitchKnoff colors.
						if (!sound)
						{
							sound = true;
							switchSound.Checked = true;
							switchSound.ThumbTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
							switchSound.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnover));

						}
						else
						{
							sound = false;
							switchSound.Checked = false;
							switchSound.ThumbTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff));
							switchSound.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff2));
						}
						// Storing the whole user object keeps Settings.User in step with sound, so
						// Init shows the same state the next time the screen opens.
						userAccount.IsSoundNotification = sound;
						Settings.User = userAccount;
					}
					else
						Utils.ShowAlert(this, "", Resources.GetString(Resource.String.str_notification_not_updated), "", null, objSettinsPreference.ErrorMessage).Show();
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
		async void SwitchNotify_Click(object sender, EventArgs e)
		{
			try
			{
				// Follows the same steps as SwitchSound_Click, applied to the push setting and the
				// notification flag.
				switchNotify.Checked = !switchNotify.Checked;
				if (!Utils.IsNetworkAvailable)
				{
					Utils.CustomToast(this, Resources.GetString(Resource.String.err_internet_connection));
					return;
				}
				using (var objSettinsPreferenceService = new UserService())
				{
					LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.str_loading));
					// Asks for !notification, the opposite of the last confirmed push setting.
					var objSettinsPreference = await objSettinsPreferenceService.SetPushNotification(Settings.User.Id, !notification);
					LoadingIndicator.Instance.Dismiss();
					if (objSettinsPreference.Status == StatusType.Success)
					{
						if (!notification)
						{
							notification = true;
							switchNotify.Checked = true;
							switchNotify.ThumbTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
							switchNotify.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnover));

						}
						else
						{
							notification = false;
							switchNotify.Checked = false;
							switchNotify.ThumbTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff));
							switchNotify.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff2));
						}
						userAccount.IsPushNotification = notification;
						Settings.User = userAccount;
					}
					else
						Utils.ShowAlert(this, "", Resources.GetString(Resource.String.str_notification_not_updated), "", null, objSettinsPreference.ErrorMessage).Show();
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
		public void Init()
		{
			try
			{
				// Each branch below sets the flag, the switch state, both tint colors and the
				// fullList or emptyList icon, so the screen starts from the saved user rather than
				// from the layout's defaults.
				userAccount = Settings.User;
				if (userAccount.IsPushNotification)
				{
					notification = true;
					Utils.SetLocalImage(this, Resource.Drawable.fullList, imgViewNotify);
					switchNotify.Checked = true;
					switchNotify.ThumbTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
					switchNotify.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnover));
				}
				else
				{
					notification = false;
					Utils.SetLocalImage(this, Resource.Drawable.emptyList, imgViewNotify);
					switchNotify.Checked = false;
					switchNotify.ThumbTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff));
					switchNotify.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff2));
				}

				if (userAccount.IsSoundNotification)
				{
					sound = true;
					Utils.SetLocalImage(this, Resource.Drawable.fullList, imgViewSound);
					switchSound.Checked = true;
					switchSound.ThumbTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
					switchSound.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnover));
				}
				else
				{
					sound = false;
					Utils.SetLocalImage(this, Resource.Drawable.emptyList, imgViewSound);
					switchSound.Checked = false;
					switchSound.ThumbTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff));
					switchSound.TrackTintList = ColorStateList.ValueOf(Resources.GetColor(Resource.Color.SwitchKnoff2));

				}
			}
			catch (Exception e)
			{
				// A failure here is only logged, and any views not yet reached keep their layout
				// state.
				Utility.LogException(e);
			}
		}

		void SetUpActionBar()
		{
			try
			{
				// SetSupportActionBar must run before the SupportActionBar calls below, because
				// those calls act on the bar it installs.
				toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
				toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
				SetSupportActionBar(toolbar);
				SupportActionBar.SetHomeButtonEnabled(true);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
				Utils.EditToolbar(toolbar, this);
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		#endregion

	}


}
