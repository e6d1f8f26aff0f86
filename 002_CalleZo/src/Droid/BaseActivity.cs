/*
 * Base class for the app's portrait activities. It colours the status bar on create and tints a
 * shared progress bar after every SetContentView. While resumed, it shows or hides a no-internet
 * banner as connectivity changes, if the layout contains one. OnResume subscribes to
 * AppStart.NetworkChangesReceiver and applies the current connectivity at once; OnPause
 * unsubscribes, so a paused activity gets no callbacks. Subclasses must call base.OnResume and
 * base.OnPause to keep this pairing.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using System;
using Android.Graphics;
using Android.Content.Res;
using Android.Util;
using static CalleZo.Droid.AppStart;
using static Android.Resource;
using static Android.Views.ViewGroup;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Provider;
using Android.Text;
using static Android.Views.View;
using static Android.Widget.AbsListView;
using Android.Graphics.Drawables;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
   public class BaseActivity: AppCompatActivity
    {
		#region Activity Methods

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            StatusbarColor();
        }

        public override void SetContentView(int layoutResID)
        {
            try
            {
                // The progress bar lookup only works after the layout is inflated; layouts without
                // pb_LoadPhotos skip the tint.
                base.SetContentView(layoutResID);
                var progressBarLoad = FindViewById<ProgressBar>(Resource.Id.pb_LoadPhotos);
                if (progressBarLoad != null)
                    progressBarLoad.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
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
                AppStart.NetworkChangesReceiver.NetworkChanged += NetworkChangesReceiver_NetworkChanged;
                // Applies the current state right away, so the banner matches connectivity without
                // waiting for a change event.
                this.NetworkChangesReceiver_NetworkChanged(Plugin.Connectivity.CrossConnectivity.Current.IsConnected);

                // Sets the app name, launch icon and toolbar colour for this task's entry in the
                // recent-apps screen, on every resume.
                var icon = BitmapFactory.DecodeResource(Resources, Resource.Drawable.launch_screen1);

                var taskDesc = new ActivityManager.TaskDescription
                    (Resources.GetString(Resource.String.app_name), icon, Utils.TopNavBackgroundColor);
                SetTaskDescription(taskDesc);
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
                AppStart.NetworkChangesReceiver.NetworkChanged -= NetworkChangesReceiver_NetworkChanged;
            }
			catch(Exception ex)
            {
                Utility.LogException(ex);
            }
		}

        private void NetworkChangesReceiver_NetworkChanged(bool IsConnected)
        {
            try
            {
                // The banner is optional, and layouts without lnrNoInternet are left alone. Fonts
                // and the icon text are set again on every call.
                if (FindViewById<LinearLayout>(Resource.Id.lnrNoInternet) != null)
                {
                    FindViewById<TextView>(Resource.Id.txtNoInternet).SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                    FindViewById<TextView>(Resource.Id.txtNoInternetIcon).SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                    FindViewById<TextView>(Resource.Id.txtNoInternetIcon).Text = Strings.GetString("wifi");

                    if (IsConnected)
                    {
                        FindViewById<LinearLayout>(Resource.Id.lnrNoInternet).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        FindViewById<LinearLayout>(Resource.Id.lnrNoInternet).Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Setting home as up if toolbar is visible
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool flag)
        {
            try
            {
                // SupportActionBar is null when no toolbar has been installed; in that case the
                // call does nothing.
                if (SupportActionBar != null)
                {
                    SupportActionBar.SetDisplayHomeAsUpEnabled(flag);
                    if (flag)
                        SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_arrow_back);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Set Statusbar Color
        /// </summary>
        void StatusbarColor()
        {
            try
            {
                // Status bar colouring needs Lollipop (API 21) or later, so older devices keep the
                // default. Clearing TranslucentStatus and adding DrawsSystemBarBackgrounds are
                // required for SetStatusBarColor to take effect.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    Window.SetStatusBarColor(Utils.StatusbarBackgroundColor);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

    }
}
