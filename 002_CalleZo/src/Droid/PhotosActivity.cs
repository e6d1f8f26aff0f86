/*
 * Shows a two-column grid of photo or video items, chosen by the "Social" intent extra, with a
 * swipe-to-refresh gesture and an empty-state view. OnCreate finds and styles the views, sets up
 * the toolbar, picks the title from the extra, and finally calls BindData. BindData builds a fixed
 * list of six items and attaches a new PhotosAdapter, then shows either the list or the empty
 * view. The refresh handler is attached in OnResume and detached in OnPause, so it only fires
 * while the activity is in the foreground, and the refreshInProgress flag makes it ignore a
 * refresh that arrives while one is running.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class PhotosActivity : BaseActivity
	{
		Android.Support.V7.Widget.Toolbar toolbar;
		LinearLayout lnrLoader, lnrEmptyView, lnrListView;
		RecyclerView recyclerViewPhotos;
		/// <summary>
		/// "Photos" selects the photo title and the photo items. Any other value selects the video
		/// title and the video items.
		/// </summary>
		string socialType = "";
		SwipeRefreshLayout swipeRefreshLayout;
		/// <summary>
		/// Set while the refresh handler runs, so a second Refresh event during that time is
		/// ignored.
		/// </summary>
		bool refreshInProgress = false;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);

				SetContentView(CalleZo.Droid.Resource.Layout.PhotosLayout);

				toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(CalleZo.Droid.Resource.Id.toolbar);
				TextView txt_Title = FindViewById<TextView>(Resource.Id.txt_Title);

				// Must follow the toolbar lookup because SetUpActionBar uses the toolbar field.
				// The action bar title is then blanked so that only txt_Title shows text.
				SetUpActionBar();
				SupportActionBar.Title = string.Empty;

				txt_Title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

				lnrLoader = FindViewById<LinearLayout>(Resource.Id.lyt_Loader);
				lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
				TextView txt_frown = FindViewById<TextView>(Resource.Id.txt_frown);
				TextView txt_no_data = FindViewById<TextView>(Resource.Id.txt_no_data);
				lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);

				swipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.SwipeRefresh);
				swipeRefreshLayout.SetColorSchemeResources(Utils.colorSchemes);

				recyclerViewPhotos = FindViewById<RecyclerView>(Resource.Id.recyclerViewPhotos);
				// A span count of 2 lays the items out two per row, scrolling vertically.
				GridLayoutManager layoutManager = new GridLayoutManager(this.ApplicationContext, 2);
				layoutManager.Orientation = LinearLayoutManager.Vertical;
				recyclerViewPhotos.SetLayoutManager(layoutManager);
				recyclerViewPhotos.SetItemAnimator(new DefaultItemAnimator());

				txt_no_data.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
				txt_no_data.Text = this.Resources.GetString(Resource.String.lbl_no_data);
				txt_no_data.SetTextColor(Utils.TopNavBackgroundColor);

				txt_frown.Text = Strings.GetString("Frown");
				txt_frown.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txt_frown.SetTextColor(Utils.TopNavBackgroundColor);

				socialType = Intent.GetStringExtra("Social");
				// Read before BindData, which uses the same value to choose between the photo list
				// and the video list.
				if (socialType.Equals("Photos"))
				{
					txt_Title.Text = Resources.GetString(Resource.String.lbl_photo);
				}
				else
				{
					txt_Title.Text = Resources.GetString(Resource.String.lbl_video);
				}

				// Runs last because it needs socialType and the recycler, list and empty views
				// assigned above.
				BindData();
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

				// Paired with the removal in OnPause, so the handler is attached once per
				// foreground period. Without the removal, each resume would add another copy and
				// one pull would run it several times.
				swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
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
				swipeRefreshLayout.Refresh -= SwipeRefreshLayout_Refresh;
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
				var itemId = item.ItemId;
				// Home is the up arrow that SetUpActionBar enables. It goes through OnBackPressed
				// so the exit animation is applied there too.
				if (itemId == Android.Resource.Id.Home)
				{
					OnBackPressed();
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

		void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
		{
			try
			{
				// Re-entry guard. The flag is cleared further down on the normal path.
				if (!refreshInProgress)
				{
					refreshInProgress = true;
					swipeRefreshLayout.Refreshing = true;
					try
					{
						// The grid is rebuilt only when Utils.IsNetworkAvailable is false.
						// Otherwise the spinner is simply cleared.
						if (!Utils.IsNetworkAvailable)
						{
							BindData();
						}
						// Reached in both branches. BindData logs its own exceptions, so the flag
						// and the spinner are reset even when binding fails.
						refreshInProgress = false;
						if (swipeRefreshLayout != null)
							swipeRefreshLayout.Refreshing = false;
					}
					catch (Exception ex)
					{
						Utility.LogException(ex);
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		void BindData()
		{
			try
			{
				// A fresh list on each call, so a refresh replaces the grid contents rather than
				// appending to them.
				List<PhotoImages> listImages = new List<PhotoImages>();
				if (socialType.Equals("Photos"))
				{
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=1", IsVideo = false });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=21", IsVideo = false });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=3", IsVideo = false });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=50", IsVideo = false });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=10", IsVideo = false });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=12", IsVideo = false });
				}
				else
				{
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=60", IsVideo = true });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=31", IsVideo = true });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=30", IsVideo = true });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=40", IsVideo = true });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=16", IsVideo = true });
					listImages.Add(new PhotoImages { ImageUrl = "https://picsum.photos/300/300?image=52", IsVideo = true });
				}

				// Both branches above add six items, so the count is 6 here. The empty view is
				// shown only for a list with no items.
				if (listImages.Count > 0)
				{
					// A new adapter is attached on each call.
					var adapter = new PhotosAdapter(this, listImages);
					recyclerViewPhotos.SetAdapter(adapter);
					lnrListView.Visibility = ViewStates.Visible;

					recyclerViewPhotos.Visibility = ViewStates.Visible;
					lnrEmptyView.Visibility = ViewStates.Gone;
				}
				else
				{
					lnrListView.Visibility = ViewStates.Gone;
					recyclerViewPhotos.Visibility = ViewStates.Gone;
					lnrEmptyView.Visibility = ViewStates.Visible;
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		private void SetUpActionBar()
		{
			try
			{
				toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
				toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
				// SupportActionBar exists only after SetSupportActionBar, so the calls that follow
				// must stay after it.
				SetSupportActionBar(toolbar);
				SupportActionBar.SetHomeButtonEnabled(true);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				// Replaces the default up indicator with the white back-arrow drawable.
				SupportActionBar.SetHomeAsUpIndicator(CalleZo.Droid.Resource.Drawable.ic_arrow_back_white_36dp);

				Utils.EditToolbar(toolbar, this);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
	}
}
