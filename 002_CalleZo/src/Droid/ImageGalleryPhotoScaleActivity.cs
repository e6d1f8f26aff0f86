/*
 * Full-screen zoomable view of one photo whose URL arrives in the "photo" intent extra, with a
 * close button and a download button. A download goes through a storage-permission check on API 23
 * and above, and resumes from OnRequestPermissionsResult once the user answers. The download
 * itself is queued with the system DownloadManager into the public Downloads folder. The close and
 * download handlers are attached in OnResume and removed in OnPause.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace CalleZo.Droid
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImageGalleryPhotoScaleActivity : Activity
    {
        TouchImageView imageView_Scale_Gallery;
        ImageView imgView_Close;
        TextView txtDownload;
        /// <summary>
        /// Passed to RequestPermissions and compared in OnRequestPermissionsResult, so the
        /// permission answer can be matched to this request.
        /// </summary>
        const int requestId = 1;//request id for storage..
        const string writeExtPermission = Manifest.Permission.WriteExternalStorage;
        /// <summary>
        /// Asks for the same single permission that writeExtPermission checks.
        /// </summary>
        readonly string[] PermissionsStorage = { Manifest.Permission.WriteExternalStorage };
        string strPhoto;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Has to run before base.OnCreate and SetContentView, because Android rejects
                // window feature requests once content has been added.
                RequestWindowFeature(WindowFeatures.NoTitle); // to remove title bar from activity.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ImageGalleryScaleLayout);
                imageView_Scale_Gallery = FindViewById<TouchImageView>(Resource.Id.imgView_Scale_Gallery);
                imgView_Close = FindViewById<ImageView>(Resource.Id.imgView_Close);
                txtDownload = FindViewById<TextView>(Resource.Id.txtDownload);
                txtDownload.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtDownload.SetTextColor(Color.ParseColor(this.Resources.GetString(Resource.Color.white_color)));
                txtDownload.Text = Strings.GetString("Download");
                // The download button starts hidden, so its handler fires only after something
                // makes it visible.
                txtDownload.Visibility = ViewStates.Gone;
                // The URL is stored so that downloadFile can use it later.
                strPhoto = Intent.GetStringExtra("photo");

                // With no network, no load is started and the view keeps its layout default;
                // downloadFile checks the network again on its own.
                if (Utils.IsNetworkAvailable)
                {
                    Picasso.With(this).Load(strPhoto).Placeholder(Resource.Drawable.placeholder).Into(imageView_Scale_Gallery);
                }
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
                imgView_Close.Click += Image_Close_Click;
                txtDownload.Click += TxtDownload_Click;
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
                imgView_Close.Click -= Image_Close_Click;
                txtDownload.Click -= TxtDownload_Click;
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

        private void TxtDownload_Click(object sender, EventArgs e)
        {
            // Below API 23 permissions are granted at install time, so the download starts
            // straight away.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                downloadFile();
            }
            else
            {
                // If the permission was already granted, no prompt is shown.
                if (CheckSelfPermission(writeExtPermission) == Permission.Granted)
                {
                    downloadFile();
                }
                else
                {
                    // The result comes back asynchronously through OnRequestPermissionsResult with
                    // requestId.
                    RequestPermissions(PermissionsStorage, requestId);
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                if (requestCode == requestId)
                {
                    // Only the first result is read, matching the single permission requested; an
                    // empty array throws and is logged by the catch below.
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
        /// Queues the stored URL with DownloadManager, which then shows a visible notification and
        /// saves the file to the public Downloads folder.
        /// </summary>
        public void downloadFile()
        {
            try
            {
                // Stops before building a request when offline and tells the user with a toast.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.network_no_access));
                    return;
                }
                string url = strPhoto;
                Android.App.DownloadManager.Request request = new Android.App.DownloadManager.Request(Android.Net.Uri.Parse(url));

                request.SetDescription(this.Resources.GetString(Resource.String.downloading_file));
                // The suffix is the current millisecond, 0 to 999, so a title might read app name
                // + "347.png".
                request.SetTitle(this.Resources.GetString(Resource.String.app_name) + System.DateTime.Now.Millisecond.ToString() + ".png");

                // Every step that enqueues the request sits inside this branch, so below API 11
                // nothing is downloaded.
                if ((int)Build.VERSION.SdkInt >= 11)
                {
                    request.AllowScanningByMediaScanner();
                    request.SetNotificationVisibility(DownloadVisibility.Visible);
                    // The file name's millisecond is read again here, so it can differ from the
                    // one in the title.
                    request.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, this.Resources.GetString(Resource.String.app_name) + System.DateTime.Now.Millisecond.ToString() + ".png");
                    Android.App.DownloadManager manager = (Android.App.DownloadManager)this.GetSystemService(Context.DownloadService);
                    manager.Enqueue(request);
                }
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
                // Passing 0, 0 turns off the closing transition animation.
                OverridePendingTransition(0, 0);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
