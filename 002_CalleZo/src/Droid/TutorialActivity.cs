/*
 * Shows the tutorial pages in a ViewPager with a dot indicator and lets the user leave for login
 * or sign-up. OnCreate builds the pager from TutorialAdapter, styles the indicator and marks the
 * tutorial as shown. OnResume and OnPause attach and detach the click handlers, and each way out
 * starts its target activity and finishes this one.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.View;


namespace CalleZo.Droid
{
    [Activity(Theme = "@style/AppTheme",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TutorialActivity : BaseActivity
    {
        const string LogFilePath = "/Users/developer/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Activity/Login/TutorialActivity.cs";

        CirclePageIndicator circlePageIndicatorTutorial;
        TextView txtSkip, txtLogin, txtSignUp;
        RelativeLayout rltBottom;
        ViewPager pager;

        protected override void OnCreate (Bundle savedInstanceState)
        {
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.tutorial_activity);
				pager = FindViewById<ViewPager>(Resource.Id.pager);
				txtSkip = FindViewById<TextView>(Resource.Id.txtSkip);
				circlePageIndicatorTutorial = FindViewById<CirclePageIndicator>(Resource.Id.indicator);
				txtLogin = FindViewById<TextView>(Resource.Id.txt_login);
				txtSignUp = FindViewById<TextView>(Resource.Id.txt_signup);
				rltBottom = FindViewById<RelativeLayout>(Resource.Id.rlt_Bottom);
				// The indicator does not save or restore its own view state.
				circlePageIndicatorTutorial.SaveEnabled = false;
				TutorialAdapter tutorialAdapter = new TutorialAdapter(SupportFragmentManager);
				// TutorialAdapter supplies three pages, so a limit of 4 keeps every page built
				// while the user swipes.
				pager.OffscreenPageLimit = 4;
				pager.Adapter = tutorialAdapter;
				circlePageIndicatorTutorial.SetViewPager(pager);

				float density = Resources.DisplayMetrics.Density;
				circlePageIndicatorTutorial.SetBackgroundColor(Color.Transparent);
				// The radius is in pixels, so it is scaled by density to stay at 4dp: a density of
				// 2.0 gives 8 px and 3.0 gives 12 px.
				circlePageIndicatorTutorial.SetRadius(4 * density);
				circlePageIndicatorTutorial.SetPageColor(Resources.GetColor(Resource.Color.button_unselect_color));
				circlePageIndicatorTutorial.SetFillColor(Resources.GetColor(Android.Resource.Color.White));
				circlePageIndicatorTutorial.SetStrokeWidth(0);
				// The flag is set as soon as this screen is created, whether or not the user pages
				// through to the end.
				Settings.TutorialShown = true;

				txtLogin.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtSignUp.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtSkip.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtSkip.Text = Resources.GetString(Resource.String.lbl_button_next_up).ToUpper();

			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, "OnCreate", 55);
			}
		}
		

		protected override void OnResume()
		{
			try
			{
				base.OnResume();
				txtSkip.Click += TxtSkip_Click;
				rltBottom.Click += RltBottom_Click;
				txtSignUp.Click += TxtSignUp_Click;
				pager.PageSelected += Pager_PageSelected; ;
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, "OnResume", 70);
			}
		}

		protected override void OnPause()
		{
            try
            {
                base.OnPause();
				txtSkip.Click -= TxtSkip_Click;
				rltBottom.Click -= RltBottom_Click;
				txtSignUp.Click -= TxtSignUp_Click;
			}
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnPause", 85);
            }
        }

        void TxtSkip_Click(object sender, EventArgs e)
        {
            try
            {
				// Skip and the bottom bar both go to login; Finish removes the tutorial, so
				// pressing back does not return to it.
				StartActivity(typeof(LoginActivity));
				Finish();
				Utils.EnterAnim(this);
			}
            catch(System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtSkip_Click", 99);
            }
        }

        void RltBottom_Click(object sender, EventArgs e)
		{
			try
			{
				StartActivity(typeof(LoginActivity));
				Finish();
				Utils.EnterAnim(this);
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, "RltBottom_Click", 112);
			}
		}

		void TxtSignUp_Click(object sender, EventArgs e)
		{
			try
			{
				// Sign-up follows the same start, finish and animate steps toward a different
				// screen.
				StartActivity(typeof(SignUpActivity));
				Finish();
				Utils.EnterAnim(this);
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, "TxtSignUp_Click", 126);
			}
		}
		void Pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
		}

	}
}
