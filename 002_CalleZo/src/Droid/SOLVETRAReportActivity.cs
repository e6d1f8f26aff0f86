/*
 * Shows a summary report of visitor, referral, member and chapter figures, using the preview mode
 * of the pbnreport_layout. OnCreate finds and styles the label and value views, hides the opinions
 * section and the close-week button, shows the preview sections, and then calls LoadAPI. LoadAPI
 * fetches the report from ChapterService, stores it in previewweekclose and has BindData copy its
 * fields into the value views. The editprofile menu item reruns LoadAPI as a refresh, this time
 * checking connectivity first.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class SOLVETRAReportActivity : BaseActivity
	{
		#region Variables
		Toolbar toolbar;
		/// <summary>
		/// Value views that BindData fills from previewweekclose. The matching label views stay
		/// local to OnCreate, since only their font is set.
		/// </summary>
		TextView txtH2hValue, txtTotalVisitorsValue, txtReffralsReceivedValue, txtReffralsPassedValue, txtLastWeekcloseValue, txtTotalMembersValue, txtTotalChaptersValue;
		Button btnCloseWeek;
		/// <summary>
		/// Last successfully loaded report. It is replaced on each successful LoadAPI and read only
		/// by BindData.
		/// </summary>
		SolvetraAllReport previewweekclose;
		#endregion

		#region Constructors
		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.pbnreport_layout);
				toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
				var txt_toolbar_title = FindViewById<TextView>(Resource.Id.toolbar_title);
				SetUpActionBar();
				SupportActionBar.Title = string.Empty;
				txt_toolbar_title.Text = Resources.GetString(Resource.String.str_solvetra_report);
				txt_toolbar_title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				btnCloseWeek = FindViewById<Button>(Resource.Id.btncloseWeek);
				var txtview = FindViewById<TextView>(Resource.Id.txtPreview);
				txtH2hValue = FindViewById<TextView>(Resource.Id.txtH2nValue);
				var txtView4 = FindViewById<TextView>(Resource.Id.txtTotalVisitors);
				txtTotalVisitorsValue = FindViewById<TextView>(Resource.Id.txtTotalVisitorValue);
				var txtView5 = FindViewById<TextView>(Resource.Id.txtReferralsReceived);
				txtReffralsReceivedValue = FindViewById<TextView>(Resource.Id.txtReferralsReceivedValue);
				var txtView7 = FindViewById<TextView>(Resource.Id.txtReferralsPassed);
				txtReffralsPassedValue = FindViewById<TextView>(Resource.Id.txtReferralsPassedValue);
				var txtView11 = FindViewById<TextView>(Resource.Id.txtLastWeekclose);
				txtLastWeekcloseValue = FindViewById<TextView>(Resource.Id.txtLastWeekcloseValue);
				var opinionslayout = FindViewById<LinearLayout>(Resource.Id.opinions_bottom_layout);
				var previewopinionslayout = FindViewById<LinearLayout>(Resource.Id.previewBottomLayout);
				var topviewopinionslayout = FindViewById<LinearLayout>(Resource.Id.previewTopBottomLayout);
				var txtView9 = FindViewById<TextView>(Resource.Id.txtTotalMembers);
				txtTotalMembersValue = FindViewById<TextView>(Resource.Id.txtTotalMembersValue);
				var txtView10 = FindViewById<TextView>(Resource.Id.txtTotalChapters);
				txtTotalChaptersValue = FindViewById<TextView>(Resource.Id.txtTotalChaptersValue);
				txtview.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtView4.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtView5.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtView7.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtH2hValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtTotalVisitorsValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtReffralsReceivedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtReffralsPassedValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

				txtView11.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				txtLastWeekcloseValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

				txtView9.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtTotalMembersValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtView10.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txtTotalChaptersValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				btnCloseWeek.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				// Hides the opinions section and the close-week button and shows both preview
				// sections, so the screen is read-only figures.
				opinionslayout.Visibility = ViewStates.Gone;
				btnCloseWeek.Visibility = ViewStates.Gone;
				previewopinionslayout.Visibility = ViewStates.Visible;
				topviewopinionslayout.Visibility = ViewStates.Visible;

				// The first load does not pass IsCheckInternet, so it goes straight to the service
				// without the offline toast.
				LoadAPI();
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}
		public override void OnBackPressed()
		{
			try
			{
				base.OnBackPressed();
				this.Finish();
				Utils.ExitAnim(this);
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
			try
			{
				switch (item.ItemId)
				{
					case Android.Resource.Id.Home:
						OnBackPressed();
						return true;
					// The editprofile item from chaptermenu acts as a refresh here. It passes
					// true, so an offline device gets a toast instead of a request.
					case Resource.Id.editprofile:
						LoadAPI(true);
						return true;
					default:
						return base.OnOptionsItemSelected(item);
				}
			}
			catch (Exception e)
			{
				Utility.LogException(e);
				// After logging an exception, the item is handed to the base handler.
				return base.OnOptionsItemSelected(item);			
			}
		}
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Inflating chaptermenu supplies the editprofile item that OnOptionsItemSelected
			// treats as a refresh.
			MenuInflater.Inflate(Resource.Menu.chaptermenu, menu);
			IMenuItem editprofile = menu.FindItem(Resource.Id.editprofile);
			return base.OnCreateOptionsMenu(menu);
		}

		#endregion

		#region reguler methods
		async void LoadAPI(bool IsCheckInternet = false)
		{
			try
			{
				// Only the menu refresh sets IsCheckInternet; with it false, no connectivity check
				// takes place.
				if (IsCheckInternet)
				{
					if (!Utils.IsNetworkAvailable)
					{
						Utils.CustomToast(this, Resources.GetString(Resource.String.err_internet_connection));
						return;
					}
				}
				using (var objchapterservice = new ChapterService())
				{
					// The indicator is dismissed right after the await, before the result is
					// examined.
					LoadingIndicator.Instance.Show(this);
					var Objpbnallreport = await objchapterservice.SOLVETRAAllReport();
					LoadingIndicator.Instance.Dismiss();
					// A null response is dropped without any message. An unsuccessful one shows
					// its ErrorMessage as a toast and leaves the figures already shown in place.
					if (Objpbnallreport != null)
					{
						if (Objpbnallreport.Status == StatusType.Success)
						{
							// Result is turned into a string and parsed again as SolvetraAllReport,
							// so the shape of the payload has to match that type.
							previewweekclose = Objpbnallreport.Result.ToString().Deserialize<SolvetraAllReport>();
							// BindData runs only after previewweekclose has been set from a
							// successful response.
							BindData();
						}
						else
							Utils.CustomToast(this, Objpbnallreport.ErrorMessage);
					}
				}
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}
		void BindData()
		{
			try
			{
				// H2H, Visitor, BusinessClosed and ReferralsPassed go through ToFormatNumber,
				// while MemberCount and ChapterCount are assigned as they come. The view named for
				// referrals received is filled from BusinessClosed.
				txtH2hValue.Text = previewweekclose.H2H.ToFormatNumber();
				txtTotalVisitorsValue.Text = previewweekclose.Visitor.ToFormatNumber();
				txtReffralsReceivedValue.Text = previewweekclose.BusinessClosed.ToFormatNumber();
				txtReffralsPassedValue.Text = previewweekclose.ReferralsPassed.ToFormatNumber();
				txtTotalMembersValue.Text = previewweekclose.MemberCount;
				txtTotalChaptersValue.Text = previewweekclose.ChapterCount;
			}
			catch (Exception e)
			{
				// Any exception is logged, and views already set before it keep their new text.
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
