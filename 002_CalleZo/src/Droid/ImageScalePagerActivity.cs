/*
 * Swipeable, zoomable gallery of several photos that opens at the index given by the "position"
 * extra. BindData picks one of two sources from the intent: with "ShowTitle", the "photo" extra is
 * JSON for a Flickr photo list shown through FlickerDetailAdapter; without it, the extra is a JSON
 * list of URL strings shown through ScalePagerAdapter. With the "From" extra, the string list
 * first gets a fixed base URL in front of any entry lacking "http". The header shows a one-based
 * "n of total" counter that ViewPager_PageSelected updates. Downloads use the same permission flow
 * as the single-photo screen, but take the URL from the string list at the current pager index.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImageScalePagerActivity : Activity
    {
        /// <summary>
        /// Matched in OnRequestPermissionsResult to recognise the answer to this screen's storage
        /// request.
        /// </summary>
        const int requestId = 1;//request id for storage..
        const string writeExtPermission = Manifest.Permission.WriteExternalStorage;
        readonly string[] PermissionsStorage = { Manifest.Permission.WriteExternalStorage };

        ExtendedViewPager viewPager;
        /// <summary>
        /// Only one of these two lists is filled, chosen by whether the "ShowTitle" extra is
        /// present.
        /// </summary>
        List<string> _lstString;
        List<FlickrPhotoObject> _lstFlicker;
        /// <summary>
        /// Zero-based start index; it defaults to 0 when the extra is missing.
        /// </summary>
        int position;
        public LinearLayout lytHeader;
        ImageView imgClose;
        TextView txtHeader, txtDownload;
        ScalePagerAdapter pagerAdapter;
        FlickerDetailAdapter flickerAdapter;
        Handler _handler = new Handler();
        Action _hideActionBar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Must precede base.OnCreate and SetContentView, because Android refuses window
                // features once content is set.
                RequestWindowFeature(WindowFeatures.NoTitle); // to remove title bar from activity.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ImageScalePagerLayout);
                viewPager = FindViewById<ExtendedViewPager>(Resource.Id.viewPager);
                lytHeader = FindViewById<LinearLayout>(Resource.Id.lytHeader);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                txtHeader.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtHeader.SetTextColor(Color.ParseColor(this.Resources.GetString(Resource.Color.white_color)));
                txtDownload = FindViewById<TextView>(Resource.Id.txtDownload);
                txtDownload.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtDownload.SetTextColor(Color.ParseColor(this.Resources.GetString(Resource.Color.white_color)));
                txtDownload.Text = Strings.GetString("Download");
                // The download button starts hidden, so its click handler is only reached once it
                // is made visible.
                txtDownload.Visibility = ViewStates.Gone;
                lytHeader.Visibility = ViewStates.Visible;
                // BindData needs viewPager and txtHeader, so it runs after all the lookups above.
                BindData();
                SetSingleTap();
                _hideActionBar = new Action(() =>
                {
                    if (lytHeader != null)
                        lytHeader.Visibility = ViewStates.Gone;
                });
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the intent, fills one list, attaches the matching adapter, jumps to the start page
        /// and writes the first header counter.
        /// </summary>
        private void BindData()
        {
            try
            {
                position = Intent.GetIntExtra("position", 0);
                if (Intent.HasExtra("ShowTitle"))
                {
                    // In this mode _lstString stays null, and ViewPager_PageSelected falls back to
                    // _lstFlicker.
                    _lstFlicker = JsonConvert.DeserializeObject<List<FlickrPhotoObject>>(Intent.GetStringExtra("photo"));
                    if (_lstFlicker != null && _lstFlicker.Count > 0)
                    {
                        flickerAdapter = new FlickerDetailAdapter(this, _lstFlicker);
                        viewPager.Adapter = flickerAdapter;
                        // With an index of 2, the pager opens on the third photo; smooth scrolling
                        // is requested.
                        viewPager.SetCurrentItem(position, true);
                    }
                    // With a start index of 2 and 5 photos this reads "3", then the "of" resource
                    // string, then "5". A null list makes this line throw, and the exception is
                    // logged below.
                    txtHeader.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.of) + " {1}", position + 1, _lstFlicker.Count);
                }
                else
                {
                    _lstString = JsonConvert.DeserializeObject<List<string>>(Intent.GetStringExtra("photo"));
                    // Entries without "http" are treated as relative names and get the base URL in
                    // front, so an entry that already holds "http" anywhere is left unchanged.
                    if (Intent.HasExtra("From"))
                    {
                        for (int i = 0; i < _lstString.Count; i++)
                        {
                            if (!_lstString[i].Contains("http"))
                            {
                                _lstString[i] = string.Format("{0}{1}", "http://api.memberhub.example/images/", _lstString[i]);
                            }
                        }
                    }
                    // The adapter is set only for a non-empty list; an empty list leaves the pager
                    // without an adapter.
                    if (_lstString != null && _lstString.Count > 0)
                    {
                        pagerAdapter = new ScalePagerAdapter(this, _lstString);
                        viewPager.Adapter = pagerAdapter;
                        viewPager.SetCurrentItem(position, true);
                    }
                    txtHeader.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.of) + " {1}", position + 1, _lstString.Count);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Removes the handlers added in OnResume, so repeated pause and resume cycles never stack
        /// duplicate subscriptions.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                viewPager.PageSelected -= ViewPager_PageSelected;
                imgClose.Click -= Image_Close_Click;
                txtDownload.Click -= TxtDownload_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Downloads the photo on the current page by reading _lstString at viewPager.CurrentItem,
        /// so it depends on the string-list mode being the active one.
        /// </summary>
        public void downloadFile()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.network_no_access));
                    return;
                }
                string url = _lstString[viewPager.CurrentItem];
                Android.App.DownloadManager.Request request = new Android.App.DownloadManager.Request(Android.Net.Uri.Parse(url));

                request.SetDescription(this.Resources.GetString(Resource.String.downloading_file));
                // The title and the file name each take the current millisecond (0 to 999)
                // separately, so the two numbers can differ.
                request.SetTitle(this.Resources.GetString(Resource.String.app_name) + System.DateTime.Now.Millisecond.ToString() + ".png");

                if ((int)Build.VERSION.SdkInt >= 11)
                {
                    request.AllowScanningByMediaScanner();
                    request.SetNotificationVisibility(DownloadVisibility.Visible);
                    // The request is only enqueued on API 11 and above; on older versions the
                    // method does nothing more.
                    request.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, this.Resources.GetString(Resource.String.app_name) + System.DateTime.Now.Millisecond.ToString() + ".png");
                    Android.App.DownloadManager manager = (Android.App.DownloadManager)GetSystemService(Context.DownloadService);
                    manager.Enqueue(request);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The page listener is attached here, so the header updates only while the screen is in
        /// the foreground.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                viewPager.PageSelected += ViewPager_PageSelected;
                imgClose.Click += Image_Close_Click;
                txtDownload.Click += TxtDownload_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// On API 23 and above the permission is checked first; otherwise the download starts at
        /// once.
        /// </summary>
        private void TxtDownload_Click(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                downloadFile();
            }
            else
            {
                if (CheckSelfPermission(writeExtPermission) == Permission.Granted)
                    downloadFile();
                else
                    RequestPermissions(PermissionsStorage, requestId);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                if (requestCode == requestId)
                {
                    // Only the first result is checked, as one permission was requested; an empty
                    // array throws and the exception is logged.
                    if (grantResults[0] == Permission.Granted)
                    {
                        downloadFile();
                    }
                    else
                    {
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.storage_permissions));
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Updates the header to the new one-based page number: selecting index 4 out of 10 shows
        /// "5", the "of" text, then "10".
        /// </summary>
        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                // A non-empty string list means string mode; any other case uses the Flickr list
                // for the total.
                if (_lstString != null && _lstString.Count > 0)
                {
                    txtHeader.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.of) + " {1}", e.Position + 1, _lstString.Count);
                }
                else
                {
                    txtHeader.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.of) + " {1}", e.Position + 1, _lstFlicker.Count);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void Image_Close_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                // A transition of 0, 0 closes the gallery with no animation.
                OverridePendingTransition(0, 0);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Whatever the current visibility, the header ends up Visible; OnCreate calls this after
        /// BindData.
        /// </summary>
        public void SetSingleTap()
        {
            try
            {
                switch (lytHeader.Visibility)
                {
                    case ViewStates.Visible:
                        lytHeader.Visibility = ViewStates.Visible;
                        break;
                    default:
                        lytHeader.Visibility = ViewStates.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
