/*
 * Lets a user compose a feed post from a text description plus up to five photos or a video, with
 * an optional audio pick, and submit it to the server. OnCreate wires the views and can preload
 * media shared from another app. Camera, gallery, video and audio pickers all return through
 * OnActivityResult, which appends to GalleryData and redraws the thumbnail rows with ShowImage.
 * GalleryData, the adapter count and the description text decide whether the Post menu item is
 * enabled; menuPost and drawable exist only after OnCreateOptionsMenu has run. Tapping Post runs
 * PostComment, which uploads each file as Base64 through UploadMediaService, builds a
 * RequestPostModel from the returned URLs and saves it with PostService.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Application = Android.App.Application;
using File = Java.IO.File;
using Path = System.IO.Path;
using Point = Android.Graphics.Point;
using Uri = Android.Net.Uri;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-locked activity. All state lives in instance fields that the picker callbacks, the
    /// thumbnail builder and the upload routine read and write in turn.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WritePostActivity : BaseActivity
    {
        #region ================== Variables ==================
        private Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Created in init. Items are added to it only when media arrives from another app, and its
        /// Count is one of the inputs to the Post button's enabled state.
        /// </summary>
        WritePostGalleryAdapter adapter;
        private EditText edtDescription;
        private ImageView imgViewAddImages;
        /// <summary>
        /// The order is relied on: OnRequestPermissionsResult reads grantResults[1] for
        /// ReadExternalStorage and grantResults[2] for WriteExternalStorage.
        /// </summary>
        readonly string[] PermissionsStorage =
       {
            Manifest.Permission.Camera,
            Manifest.Permission.ReadExternalStorage,
            Manifest.Permission.WriteExternalStorage,
        };
        /// <summary>
        /// Full path of the file the camera is asked to write, built in TakePhotoForProfile.
        /// </summary>
        private string _filenameprofile = string.Empty;
        /// <summary>
        /// Receives the add-photo tile built by AddPhotos.
        /// </summary>
        List<View> lstPhoto = new List<View>();
        /// <summary>
        /// Mirrors the items ShowImage has drawn, in drawing order, so a clear button's Tag index
        /// points into this list and into GalleryData.
        /// </summary>
        List<CustomGallery> lstPath = new List<CustomGallery>();
        private LinearLayout lytMain, lytAudio;
        private TextView txtMic, txtAudioPath, txtAudioIcon;
        /// <summary>
        /// Request codes: RequestReadExtId is used for the permission request, and RequestMicId (4)
        /// matches the audio branch in OnActivityResult. The gallery (200), video (202) and camera
        /// (3) request codes are written as literals.
        /// </summary>
        private const int RequestCameraId = 0;
        private const int RequestReadExtId = 1;
        private const int RequestWriteExtId = 2;
        private const int RequestMicId = 4;
        /// <summary>
        /// Null until OnCreateOptionsMenu runs; every Post-button update dereferences it.
        /// </summary>
        private IMenuItem menuPost;
        /// <summary>
        /// Raw bytes of the audio file picked with request code 4. PostComment turns them into a
        /// one-item lstMediaData.
        /// </summary>
        private byte[] bytes;
        /// <summary>
        /// True means the post carries videos, false means photos.
        /// </summary>
        private bool mediaType;
        bool IsCamera = false;
        /// <summary>
        /// File paths PostComment uploads, taken from GalleryData when Post is tapped.
        /// </summary>
        string[] lst;
        /// <summary>
        /// Base64 strings of the uploaded photos, or of the audio bytes. PostComment's "nothing to
        /// post" check tests it for null.
        /// </summary>
        List<string> lstMediaData;
        List<Video> lstVideoData;
        List<ImagesPost> lstImagePost;
        /// <summary>
        /// Icon of the Post menu item. Alpha 255 marks it enabled and 100 marks it dimmed.
        /// </summary>
        Drawable drawable;
        int picCount;

        /// <summary>
        /// The central list of picked media, shared by every picker callback, ShowImage, the clear
        /// buttons and PostComment.
        /// </summary>
        List<CustomGallery> GalleryData = new List<CustomGallery>();
        /// <summary>
        /// lytAddView holds tiles 0–2 and lytAddView2 holds tiles 3–4, so at most five tiles fit in
        /// two rows of three.
        /// </summary>
        private LinearLayout lytAddView, lytAddView2, lytImage;
        /// <summary>
        /// The single add-photo tile. ShowImage detaches it with RemoveAllViews and re-attaches it
        /// to whichever row has room.
        /// </summary>
        private View viewAddPhoto;
        private RelativeLayout rltPhoto;
        private TextView txtTitleToolbar;
        /// <summary>
        /// Set before the camera starts and read when request code 3 returns, so the captured photo
        /// can be found without intent data.
        /// </summary>
        File photoprofile;
        #endregion

        #region ================== Methods ==================
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            try
            {
                // Every FindViewById below depends on this layout being set first.
                SetContentView(Resource.Layout.activity_write_post);

                #region Set Id
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.toolbar_title);
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Runs after txtTitleToolbar is found, because SetUpActionBar writes the title
                // text into it.
                SetUpActionBar();
                edtDescription = FindViewById<EditText>(Resource.Id.edDescriptionme);
                imgViewAddImages = FindViewById<ImageView>(Resource.Id.imgViewAddImages);
                lytMain = FindViewById<LinearLayout>(Resource.Id.lytMain);
                lytAudio = FindViewById<LinearLayout>(Resource.Id.lytAudio);
                txtMic = FindViewById<TextView>(Resource.Id.txtMic);
                txtAudioIcon = FindViewById<TextView>(Resource.Id.txtAudioIcon);
                txtAudioPath = FindViewById<TextView>(Resource.Id.txtAudioPath);
                txtMic.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtAudioIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtAudioPath.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtDescription.SetTextColor(Resources.GetColor(Resource.Color.comments_text));
                edtDescription.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtAudioIcon.Text = Strings.GetString("Play");
                lytAddView = FindViewById<LinearLayout>(Resource.Id.lytAddView);
                lytAddView2 = FindViewById<LinearLayout>(Resource.Id.lytAddView2);
                // Set by the caller when this screen opens with content shared from another app.
                bool AnotherApp = Intent.GetBooleanExtra("IsAnotherApp", false);
                #endregion
                // Must run before the shared-content block, which calls adapter.AddAll.
                init();
                // Places the add tile in the first row. ShowImage later clears both rows and
                // re-adds the tile where it fits.
                AddPhotos();

                #region Shared image from another location
                if (AnotherApp)
                {
                    var strSdCards = Intent.GetStringExtra("StrUploadVideoPhotoFile");

                    List<CustomGallery> list = new List<CustomGallery>();
                    // The extra is a JSON array of CustomGallery. An empty array makes list[0]
                    // throw; the outer catch logs it and skips the remaining setup.
                    list = JsonConvert.DeserializeObject<List<CustomGallery>>(strSdCards);
                    // The first entry's type decides how the whole share is handled. For a text
                    // share, its SdCardPath holds the shared text, which goes into the
                    // description.
                    if (list[0].mediaSelected == SelectedMedia.Text)
                    {
                        edtDescription.Text = list[0].SdCardPath;
                    }
                    else
                    {
                        // The adapter and picCount are filled before the size check below. So even
                        // an over-limit share leaves the adapter non-empty, and that enables Post
                        // in OnCreateOptionsMenu.
                        adapter.AddAll(list, true);
                        picCount = list.Count;

                        // A single video anywhere in the list marks the post as a video post.
                        if (list.Where(x => x.mediaSelected == SelectedMedia.Videos).Count() > 0)
                        {
                            mediaType = true;
                        }
                        else
                        {
                            mediaType = false;
                        }

                        // Six or more items: a toast is shown and the method returns before
                        // GalleryData is set or anything is drawn. The StrictMode lines below are
                        // skipped too.
                        if (list.Count > 5)
                        {
                            Utils.ToastMessage(this, "Select Maximum 5 photos");
                            return;
                        }
                        GalleryData = list;
                        ShowImage(list);
                    }
                }
                #endregion

                // Installs a VM policy with no detections, which drops the file-URI exposure
                // check. Without it, the Uri.FromFile passed to the camera in TakePhotoForProfile
                // throws on newer Android versions.
                StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private void init()
        {
            try
            {
                // The only place the adapter is created. If this fails, adapter stays null and the
                // shared-content path fails in turn.
                adapter = new WritePostGalleryAdapter(this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Called from OnOptionsItemSelected without being awaited, so every failure has to be
        /// handled in here. Uploads each picked file, then saves a post made of the description and
        /// the returned media URLs.
        /// </summary>
        private async Task PostComment()
        {
            try
            {
                // Offline: only a toast, with no loading indicator or cleanup.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.text_connection_error));
                    return;
                }
                // The first item's type decides the kind for all items. Only that kind's lists are
                // recreated, and the other kind's lists keep whatever they last held. With an
                // empty GalleryData, lst keeps its earlier value, which is null before any post.
                if (GalleryData.Count > 0)
                {
                    if (GalleryData[0].mediaSelected == SelectedMedia.Videos)
                    {
                        mediaType = true;
                        // For videos the upload path is videoSdCardPath, because SdCardPath holds
                        // the generated thumbnail. Example: one picked video gives lst = [that
                        // video's file path].
                        lst = GalleryData.Select(x => x.videoSdCardPath).ToArray();
                        lstVideoData = new List<Video>();
                    }
                    else
                    {
                        mediaType = false;
                        // Example: two picked photos give lst = [path1, path2] and fresh
                        // lstMediaData and lstImagePost.
                        lst = GalleryData.Select(x => x.SdCardPath).ToArray();
                        lstMediaData = new List<string>();
                        lstImagePost = new List<ImagesPost>();
                    }
                }
                // The uploads and the save run on a thread-pool thread. The "must post" toast and
                // the back navigation are posted back with RunOnUiThread.
                await Task.Run(async () =>
                {
                    RequestPostModel model;
                    try
                    {
                        LoadingIndicator.Instance.Show(this);
                        if (lst != null && lst.Count() > 0)
                        {
                            for (int i = 0; i < lst.Count(); i++)
                            {
                                ImagesPost imgPostobj = new ImagesPost();
                                // Each file is read whole into memory and sent as Base64, which is
                                // about 4/3 of the file size. A 3 MB photo becomes roughly a 4 MB
                                // string.
                                FileStream fs = new FileStream(lst[i], FileMode.Open, FileAccess.Read);
                                byte[] Bytes = new byte[fs.Length];
                                fs.Read(Bytes, 0, Convert.ToInt32(fs.Length));
                                fs.Close();
                                var Imgae = Convert.ToBase64String(Bytes);
                                if (!mediaType)
                                {
                                    lstMediaData.Add(Imgae);
                                    // Photos go to the "FeedImage" directory, with the extension
                                    // taken from the path, such as ".jpg".
                                    UploadMedia uploadMedia = new UploadMedia()
                                    {
                                        DirToSave = "FeedImage",
                                        FileEx = Path.GetExtension(lst[i]),
                                        Base64 = Imgae
                                    };

                                    using (UploadMediaService objUploadMedia = new UploadMediaService())
                                    {
                                        var postmediaResult = await objUploadMedia.UploadMedia(uploadMedia);
                                        if (postmediaResult != null)
                                        {
                                            if (postmediaResult.Status == StatusType.Success && postmediaResult.Result != null)
                                            {
                                                // The upload response is a JSON string, and its U
                                                // field becomes the image URL. On a failed status
                                                // only a toast is shown; imgPostobj is still added
                                                // below, with no url set.
                                                imgPostobj.url = postmediaResult.Result.ToString().Deserialize<UploadMediaResponse>().U;
                                            }
                                            else
                                            {
                                                Utils.CustomToast(this, postmediaResult.ErrorMessage);
                                            }
                                        }
                                    }
                                    // Two decodes: opt loads the pixels at half size (4000×3000
                                    // becomes 2000×1500) for the color sample. options with
                                    // InJustDecodeBounds reads only the header, so w and h below
                                    // are the full original size.
                                    BitmapFactory.Options options = new BitmapFactory.Options() { InJustDecodeBounds = true };
                                    BitmapFactory.Options opt = new BitmapFactory.Options() { InSampleSize = 2 };
                                    Bitmap bitmap1 = BitmapFactory.DecodeFile(lst[i], opt);
                                    BitmapFactory.DecodeFile(lst[i], options);
                                    int imageHeight = options.OutHeight;
                                    int imageWidth = options.OutWidth; 
                                    //calculation in color code start
                                    imgPostobj.w = imageWidth;
                                    imgPostobj.h = imageHeight;
                                    // The color is the top-left pixel of the half-size bitmap,
                                    // written as #RRGGBB. Example: red 255, green 128, blue 0
                                    // gives "#FF8000".
                                    int pixel = bitmap1.GetPixel(0, 0);
                                    int redValue = Color.GetRedComponent(pixel);
                                    int blueValue = Color.GetBlueComponent(pixel);
                                    int greenValue = Color.GetGreenComponent(pixel);
                                    string hex = "#" + redValue.ToString("X2") + greenValue.ToString("X2")+ blueValue.ToString("X2");
                                    imgPostobj.color = hex;
                                    lstImagePost.Add(imgPostobj);
                                }
                                else
                                {
                                    // Videos go to the "FeedVideos" directory.
                                    UploadMedia uploadMedia = new UploadMedia()
                                    {
                                        DirToSave = "FeedVideos",
                                        FileEx = Path.GetExtension(lst[i]),
                                        Base64 = Imgae
                                    };

                                    using (UploadMediaService objUploadMedia = new UploadMediaService())
                                    {
                                        var postmediaResult = await objUploadMedia.UploadMedia(uploadMedia);
                                        if (postmediaResult != null)
                                        {
                                            if (postmediaResult.Status == StatusType.Success && postmediaResult.Result != null)
                                            {
                                                // The response's U and T fields become the video URL
                                                // and its server thumbnail URL. A failed upload adds
                                                // nothing to lstVideoData.
                                                lstVideoData.Add(new Video()
                                                {
                                                    VideoUrl = postmediaResult.Result.ToString().Deserialize<UploadMediaResponse>().U,
                                                    VideoThumbnail = postmediaResult.Result.ToString().Deserialize<UploadMediaResponse>().T
                                                });
                                            }
                                            else
                                            {
                                                Utils.CustomToast(this, postmediaResult.ErrorMessage);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // Any exception in the upload loop is logged, and the post is still built
                        // from whatever was collected before it.
                        Utility.LogException(e);
                    }

                    // An audio pick replaces lstMediaData with the single audio string.
                    // model.Images comes from lstImagePost, so the photo URLs are unaffected.
                    if (bytes != null)
                    {
                        var Imgae = Convert.ToBase64String(bytes);
                        lstMediaData = new List<string>();
                        lstMediaData.Add(Imgae);
                    }

                    model = new RequestPostModel();
                    // A blank or whitespace-only description leaves Description unset.
                    if (!string.IsNullOrEmpty(edtDescription.Text.Trim()))
                    {
                        model.Description = edtDescription.Text.Trim();
                    }
                    // Images are sent only for a non-empty photo list. In every other case Videos
                    // is assigned, which may be null for a text-only post.
                    if (!mediaType && lst != null && lst.Length > 0)
                    {
                        model.Images = lstImagePost;
                    }
                    else
                    {
                        model.Videos = lstVideoData;
                    }

                    model.PostType = PostType.UserPost;

                    // Nothing to post means a blank description and both media lists null. A photo
                    // post makes lstMediaData non-null in the preparation step, so it passes even
                    // if every upload failed.
                    if ((string.IsNullOrEmpty(edtDescription.Text.Trim()))
                        && lstMediaData == null && lstVideoData == null)
                    {
                        RunOnUiThread(() => { Utils.CustomToast(this, Resources.GetString(Resource.String.text_must_post)); });
                        LoadingIndicator.Instance.Dismiss();
                        // This early return skips the photo-directory cleanup at the end.
                        return;
                    }
                    using (PostService objPostService = new PostService())
                    {
                        // Any exception from SavePost escapes the lambda, surfaces at the awaited
                        // Task.Run, and is handled by the outer catch.
                        var result = await objPostService.SavePost(model);
                        LoadingIndicator.Instance.Dismiss();
                        if (result.Status == StatusType.Success)
                        {
                            // On success the screen closes; OnBackPressed also calls Finish.
                            RunOnUiThread(() => { OnBackPressed(); });
                        }
                        else
                        {
                            Utils.ShowAlert(this, Resources.GetString(Resource.String.text_error), Resources.GetString(Resource.String.text_ok), "", null, result.ErrorMessage);
                        }
                    }

                    // Removes the temporary photo directory after both success and failure.
                    Utils.DeleteSolvetraPhotoDirectory();
                });
            }
            catch (Exception e)
            {
                // Catches errors raised before Task.Run or rethrown from it: hides the loader,
                // logs the error and cleans the photo directory.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(e);
                Utils.DeleteSolvetraPhotoDirectory();
            }
        }

        /// <summary>
        /// Click handler for the header add-image icon and the add tile. Below API 23, permissions
        /// are granted at install time, so the picker dialog opens directly.
        /// </summary>
        public void AddImagesToPost(object sender, EventArgs e)
        {
            try
            {
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    // The fifth argument is true here. PermissionDialog passes false once
                    // GalleryData holds a photo.
                    Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, true, TakeVideoFromGallery);
                }
                else
                {
                    PermissionDialog();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// No-op cancel callback required by CaptureImageDialog.
        /// </summary>
        private void CancelClick()
        {
        }

        private void PermissionDialog()
        {
            try
            {
                // Only the read permission is checked. If it is missing, all three in
                // PermissionsStorage are requested, and the answer arrives as RequestReadExtId.
                if ((CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted))
                {
                    if (GalleryData.Count > 0)
                    {
                        // FindIndex returns -1 when no photo is present, for example when
                        // GalleryData holds only a video.
                        int index = GalleryData.FindIndex(x => x.mediaSelected == SelectedMedia.Photos);
                        if (index != -1)
                        {
                            Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, false, TakeVideoFromGallery);
                        }
                        else
                        {
                            Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, true, TakeVideoFromGallery);
                        }
                    }
                    else
                    {
                        Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, true, TakeVideoFromGallery);
                    }
                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestReadExtId);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }



        /// <summary>
        /// Builds the add-photo tile as a square one third of the screen width wide; a 1080 px
        /// screen gives 360 px. Tapping its image opens the picker.
        /// </summary>
        private void AddPhotos()
        {
            try
            {
                viewAddPhoto = LayoutInflater.Inflate(Resource.Layout.layout_photo, null);
                ImageView imgViewPhoto = viewAddPhoto.FindViewById<ImageView>(Resource.Id.photo);
                rltPhoto = viewAddPhoto.FindViewById<RelativeLayout>(Resource.Id.rltPhoto);
                ViewGroup.LayoutParams lp = rltPhoto.LayoutParameters;
                lp.Width = (Utils.getSystemWidth(this) / 3);
                lp.Height = Utils.getSystemWidth(this) / 3;
                rltPhoto.LayoutParameters = lp;
                imgViewPhoto.Click += AddImagesToPost;
                int width = (Utils.getSystemWidth(this) / 3);
                // Sets the tile image to the same third-width square with a 10 dp top margin.
                using (RelativeLayout.LayoutParams buttonParams = new RelativeLayout.LayoutParams(width, width))
                {
                    int Top = Utils.DpToPixels(10);
                    int Right = Utils.DpToPixels(0);
                    buttonParams.SetMargins(0, Top, Right, 0);
                    imgViewPhoto.LayoutParameters = buttonParams;
                }

                // Called once from OnCreate; later placement is handled by ShowImage.
                lytAddView.AddView(viewAddPhoto);
                lstPhoto.Add(viewAddPhoto);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Redraws both rows from path. lstPath is cleared and refilled in the same order, and each
        /// clear button's Tag is its index in path. Callers pass either GalleryData or a copy of
        /// lstPath.
        /// </summary>
        private void ShowImage(List<CustomGallery> path)
        {
            try
            {
                lytAddView.RemoveAllViews();
                lytAddView2.RemoveAllViews();
                lstPath.Clear();
                for (int i = 0; i < path.Count; i++)
                {
                    // A tile is inflated for every item; for videos it is discarded, because
                    // ShowVideo builds its own preview.
                    View vv = LookPhotoView(i);
                    if (path[i].mediaSelected == SelectedMedia.Videos)
                    {
                        // SdCardPath is the video thumbnail and videoSdCardPath is the video file.
                        ShowVideo(path[i].SdCardPath, path[i].videoSdCardPath);
                        lstPath.Add(path[i]);
                    }
                    else
                    {
                        ImageView ImgFeedPost = vv.FindViewById<ImageView>(Resource.Id.photo);

                        // Loads the local file, center-cropped to the tile size. SkipMemoryCache
                        // forces a fresh decode on every redraw, and the error and placeholder
                        // drawables cover missing files and loading.
                        Square.Picasso.Picasso.With(this).Load("file://" + path[i].SdCardPath)
                            .CenterCrop()
                            .Resize(ImgFeedPost.LayoutParameters.Width, ImgFeedPost.LayoutParameters.Height)
                            .SkipMemoryCache()
                            .Error(Resource.Drawable.no_image_available)
                            .Placeholder(Resource.Drawable.loading_spinner)
                            .Into(ImgFeedPost);
                        lstPath.Add(path[i]);
                        ImageView imgViewClear = vv.FindViewById<ImageView>(Resource.Id.clear);
                        imgViewClear.Visibility = ViewStates.Visible;
                        imgViewClear.Tag = i;
                        // Removes entry pos from lstPath and GalleryData, then redraws from a copy
                        // of lstPath, which renumbers the Tags. The copy is needed because
                        // ShowImage clears lstPath first. Example: with three photos, clearing
                        // index 1 leaves two tiles tagged 0 and 1.
                        imgViewClear.Click += (object sender, EventArgs e) =>
                        {
                            ImageView imgCross = (ImageView)sender;
                            int pos = (int)imgCross.Tag;
                            lstPath.RemoveAt(pos);
                            if (GalleryData != null && GalleryData.Count > 0)
                            {
                                GalleryData.RemoveAt(pos);
                            }
                            List<CustomGallery> list = new List<CustomGallery>();
                            list.AddRange(lstPath);
                            ShowImage(list);
                            Utils.DeleteSolvetraPhotoDirectory();

                            // The same enable rule as edtComment_TextChanged: media or text
                            // enables Post.
                            if (GalleryData.Count > 0)
                            {
                                menuPost.SetEnabled(true);
                                drawable.Alpha = 255;
                            }
                            else
                            {
                                if (edtDescription.Text.Length > 0)
                                {
                                    menuPost.SetEnabled(true);
                                    drawable.Alpha = 255;
                                }
                                else
                                {
                                    menuPost.SetEnabled(false);
                                    drawable.Alpha = 100;
                                }
                            }
                        };
                        // Indexes 0–2 go to the first row and 3–4 to the second.
                        if (i != 0 && i > 2)
                        {
                            lytAddView2.AddView(vv);
                        }
                        else
                        {
                            lytAddView.AddView(vv);
                        }
                    }
                    // Each pass overwrites the add tile's image visibility, so the last item
                    // decides it. A selected photo leaves it visible; an unselected item or a
                    // video hides it.
                    if (path[i].IsSelected)
                    {
                        ImageView imgViewClear1 = viewAddPhoto.FindViewById<ImageView>(Resource.Id.photo);
                        imgViewClear1.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        ImageView imgViewClear1 = viewAddPhoto.FindViewById<ImageView>(Resource.Id.photo);
                        imgViewClear1.Visibility = ViewStates.Gone;
                    }
                    if (path[i].mediaSelected == SelectedMedia.Videos)
                    {
                        ImageView imgViewClear1 = viewAddPhoto.FindViewById<ImageView>(Resource.Id.photo);
                        imgViewClear1.Visibility = ViewStates.Gone;
                    }
                }
                // With five items there is no add tile. With 0–2 items it joins the first row, and
                // with 3–4 the second. Example: three photos fill row one, and the tile starts row
                // two.
                if (path.Count != 5)
                {
                    if (path.Count != 0 && path.Count > 2)
                    {
                        lytAddView2.AddView(viewAddPhoto);
                    }
                    else
                    {
                        lytAddView.AddView(viewAddPhoto);
                    }
                }
                // An empty list always shows the add tile's image again.
                if (path.Count == 0)
                {
                    ImageView imgViewClear1 = viewAddPhoto.FindViewById<ImageView>(Resource.Id.photo);
                    imgViewClear1.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Adds a 120×110 dp video preview with a play icon to the first row, loading the thumbnail
        /// file at strSdCard resized to 360×360. strThumbPath is not read here.
        /// </summary>
        private void ShowVideo(string strSdCard, string strThumbPath)
        {
            try
            {
                View vv = LayoutInflater.Inflate(Resource.Layout.layout_image_preview, null);
                ImageView imgView = vv.FindViewById<ImageView>(Resource.Id.play);
                BorderedImageView imgViewPreview = vv.FindViewById<BorderedImageView>(Resource.Id.photoPreview);
                TextView imgViewBelow = vv.FindViewById<TextView>(Resource.Id.txtBelow);
                RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)imgViewPreview.LayoutParameters;
                lp.Width = Utils.DpToPixels(120);
                lp.Height = Utils.DpToPixels(110);
                imgViewPreview.LayoutParameters = lp;
                imgViewBelow.Visibility = ViewStates.Gone;
                imgView.Visibility = ViewStates.Visible;
                imgViewPreview.isSelected = false;
                Square.Picasso.Picasso.With(this).Load("file://" + strSdCard)
                       .Resize(360, 360)
                       .Error(Resource.Drawable.no_image_available)
                       .Placeholder(Resource.Drawable.loading_spinner)
                       .Into(imgViewPreview);
                ImageView imgViewClear = vv.FindViewById<ImageView>(Resource.Id.clear);
                imgViewClear.Visibility = ViewStates.Visible;
                // Fixed at 0, so this clear button always removes the entry at index 0 of lstPath
                // and GalleryData.
                imgViewClear.Tag = 0;

                imgViewClear.Click += (object sender, EventArgs e) =>
                {
                    ImageView imgCross = (ImageView)sender;
                    int pos = (int)imgCross.Tag;
                    lstPath.RemoveAt(pos);
                    if (GalleryData != null && GalleryData.Count > 0)
                    {
                        GalleryData.RemoveAt(pos);
                    }

                    List<CustomGallery> list = new List<CustomGallery>();
                    list.AddRange(lstPath);
                    ShowImage(list);
                    Utils.DeleteSolvetraPhotoDirectory();

                    if (GalleryData.Count > 0)
                    {
                        menuPost.SetEnabled(true);
                        drawable.Alpha = 255;
                    }
                    else
                    {
                        if (edtDescription.Text.Length > 0)
                        {
                            menuPost.SetEnabled(true);
                            drawable.Alpha = 255;
                        }
                        else
                        {
                            menuPost.SetEnabled(false);
                            drawable.Alpha = 100;
                        }
                    }
                };
                lytAddView.AddView(vv);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The index checks depend on the order of PermissionsStorage.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {


            try
            {
                switch (requestCode)
                {
                    // Camera requests need no follow-up.
                    case RequestCameraId:
                        {
                            break;
                        }
                    case RequestReadExtId:
                        {
                            // Index 1 is ReadExternalStorage. On denial, a snackbar offers to
                            // request all three permissions again.
                            if (grantResults[1] == (int)Android.Content.PM.Permission.Granted)
                            {
                                Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, true, TakeVideoFromGallery);
                            }
                            else
                            {
                                Snackbar.Make(lytMain, string.Format(Resources.GetString(Resource.String.permission_not_granted), Resources.GetString(Resource.String.text_gallery)), Snackbar.LengthShort)
                                    .SetAction(Resources.GetString(Resource.String.text_ok), delegate { RequestPermissions(PermissionsStorage, RequestReadExtId); })
                                    .Show();
                            }
                        }
                        break;
                    case RequestWriteExtId:
                        {
                            // Index 2 is WriteExternalStorage.
                            if (grantResults[2] == (int)Android.Content.PM.Permission.Granted)
                            {
                                Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, true, TakeVideoFromGallery);
                            }
                        }
                        break;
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
                SetSupportActionBar(toolbar);
                // Empty so that only the custom centered title text view shows.
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = Resources.GetString(Resource.String.text_add_post);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_ab_back_material_light);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Dispatches on request codes: 200 gallery images, 202 video picker, 3 camera, 4 audio
        /// (RequestMicId). After any result, the Post button state is recomputed at the end.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 200 && resultCode == Result.Ok)
                {
                    // A gallery result hides the audio row, although bytes keeps any earlier
                    // audio.
                    lytAudio.Visibility = ViewStates.Gone;
                    // ClipData is present when several images were picked at once, as allowed by
                    // ExtraAllowMultiple.
                    if (data.ClipData != null)
                    {
                        // Example: 3 existing plus 3 picked gives 6 > 5, so a toast is shown and
                        // nothing is added. The early return also skips the Post-button update.
                        if ((data.ClipData.ItemCount + GalleryData.Count) > 5)
                        {
                            Utils.ToastMessage(this, "Select Maximum 5 photos");
                            return;
                        }
                        for (int i = 0; i < data.ClipData.ItemCount; i++)
                        {
                            GalleryData.Add(new CustomGallery()
                            {
                                IsSelected = true,
                                mediaSelected = SelectedMedia.Photos,
                                SdCardPath = Utils.GetPathToImage(this, data.ClipData.GetItemAt(i).Uri.ToString().Replace("file://", "")),
                            });
                        }
                    }
                    else
                    {
                        Uri uri = data.Data;
                        var str = Utils.GetPathToImage(this, uri.ToString());
                        string mineStr = Utils.GetMimeType(this, uri);
                        string[] list = new string[] { str };
                        if (!string.IsNullOrEmpty(str))
                        {
                            // The MIME type, not the file extension, decides between video and
                            // image.
                            if (Utils.IsIntentTypeVideo(mineStr))
                            {
                                // The whole video is read into memory only so IsVideoLarge can
                                // judge its size. The alert message is formatted with 15.
                                FileStream fs = new FileStream(list[0], FileMode.Open, FileAccess.Read);

                                byte[] bytes = new byte[fs.Length];
                                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                                fs.Close();
                                if (!Utils.IsVideoLarge(bytes))
                                {
                                    GalleryData.Add(new CustomGallery()
                                    {
                                        IsSelected = true,
                                        mediaSelected = SelectedMedia.Videos,
                                        SdCardPath = Utils.getThumnailPath(str.Replace("file://", "")), // VideoThumbnail
                                        videoSdCardPath = str.Replace("file://", "")// VideoUrl
                                    });
                                }
                                else
                                {
                                    Utils.ShowAlert(this, Resources.GetString(Resource.String.text_attention), Resources.GetString(Resource.String.text_ok), "", null, string.Format(Resources.GetString(Resource.String.text_file_should_be_less), 15));
                                    return;
                                }
                            }
                            else
                            {
                                string picturePath = string.Empty;
                                if (uri.ToString().StartsWith("content://", StringComparison.OrdinalIgnoreCase))
                                {
                                    picturePath = FileUtils.GetPath(uri.ToString());
                                }
                                else
                                {
                                    picturePath = Utils.GetPathToImage(this, uri.ToString().Replace("file://", ""));
                                }

                                GalleryData.Add(new CustomGallery()
                                {
                                    IsSelected = true,
                                    mediaSelected = SelectedMedia.Photos,
                                    SdCardPath = Utils.GetPathToImage(this, uri.ToString().Replace("file://", ""))
                                });

                            }
                        }
                    }
                    // Redraws from GalleryData itself, so ShowImage's lstPath ends up with the
                    // same items.
                    ShowImage(GalleryData);
                }
                // Video-picker result. A non-video MIME type is stored as a photo, using the
                // GetPathToImage overload that takes the Uri.
                if (requestCode == 202 && resultCode == Result.Ok)
                {
                    Uri uri = data.Data;
                    var str = Utils.GetPathToImage(this, uri.ToString().Replace("file://", ""));
                    string mineStr = Utils.GetMimeType(this, uri);
                    string[] list = new string[] { str };
                    if (Utils.IsIntentTypeVideo(mineStr))
                    {
                        FileStream fs = new FileStream(list[0], FileMode.Open, FileAccess.Read);

                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                        fs.Close();
                        if (!Utils.IsVideoLarge(bytes))
                        {
                            GalleryData.Add(new CustomGallery()
                            {
                                IsSelected = true,
                                mediaSelected = SelectedMedia.Videos,
                                SdCardPath = Utils.getThumnailPath(str.Replace("file://", "")), // VideoThumbnail
                                videoSdCardPath = str.Replace("file://", "")// VideoUrl
                            });
                        }
                        else
                        {
                            Utils.ShowAlert(this, Resources.GetString(Resource.String.text_attention), Resources.GetString(Resource.String.text_ok), "", null, string.Format(Resources.GetString(Resource.String.text_file_should_be_less), 15));
                            return;
                        }
                    }
                    else
                    {
                        GalleryData.Add(new CustomGallery()
                        {
                            IsSelected = true,
                            mediaSelected = SelectedMedia.Photos,
                            SdCardPath = Utils.GetPathToImage(this, uri)
                        });
                    }

                    ShowImage(GalleryData);
                }
                // The camera wrote straight to photoprofile through ExtraOutput, so data is not
                // consulted. The file path is rebuilt from a file Uri.
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    Uri contentUri = Android.Net.Uri.FromFile(photoprofile);
                    string path1 = System.IO.Path.GetFileName(contentUri.Path);
                    string str = contentUri.Path;
                    GalleryData.Add(new CustomGallery()
                    {
                        IsSelected = true,
                        mediaSelected = SelectedMedia.Photos,
                        SdCardPath = Utils.GetPathToImage(this, contentUri.ToString().Replace("file://", ""))
                    });
                    ShowImage(GalleryData);
                }
                // Audio result. uri.Path is opened as a filesystem path and copied whole into
                // bytes, which PostComment later Base64-encodes.
                if (requestCode == 4 && resultCode == Result.Ok)
                {
                    Uri uri = data.Data;
                    lytAudio.Visibility = ViewStates.Visible;
                    using (var streamReader = new StreamReader(uri.Path))
                    {
                        using (var memstream = new MemoryStream())
                        {
                            streamReader.BaseStream.CopyTo(memstream);
                            bytes = memstream.ToArray();
                        }
                    }
                    // Shows the last path segment as the file name, falling back to the full path.
                    if (!string.IsNullOrEmpty(data.Data.LastPathSegment))
                    {
                        txtAudioPath.Text = (data.Data.LastPathSegment).ToString();
                    }
                    else
                    {
                        txtAudioPath.Text = (uri.Path).ToString();
                    }
                }
                // Post is enabled if the adapter or GalleryData has items, and disabled otherwise.
                // The description text is not consulted here.
                if (adapter != null && adapter.Count > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
                else
                {
                    menuPost.SetEnabled(false);
                    drawable.Alpha = 100;
                }
                if (GalleryData.Count > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Captures the Post item and its icon for every later enable/disable. Post starts enabled
        /// if the adapter, GalleryData or the description already has content, which covers shared
        /// content loaded in OnCreate.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.menu_post, menu);
                IMenuItem item_Menu = menu.FindItem(Resource.Id.action_Post);
                menuPost = menu.GetItem(0);
                drawable = menu.GetItem(0).Icon;
                // Mutate gives this icon its own drawable state, so the tint and the alpha changes
                // don't spill onto other users of the same resource.
                drawable.Mutate().SetColorFilter(Utils.TopNavBarForegroundColor, PorterDuff.Mode.SrcAtop);
                menuPost.SetEnabled(false);
                drawable.Alpha = 100;
                if (adapter != null && adapter.Count > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
                else
                {
                    menuPost.SetEnabled(false);
                    drawable.Alpha = 100;
                }
                if (GalleryData.Count > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
                if (edtDescription.Text.Length > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // Returning true shows the menu.
            return true;
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause, so each resume adds exactly one of
        /// each. Without the detach, a second resume would fire AddImagesToPost twice per tap. The
        /// description text set in OnCreate comes before this subscription, so it triggers no
        /// handler.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgViewAddImages.Click += AddImagesToPost;
                edtDescription.TextChanged += edtComment_TextChanged;
                txtMic.Click += txt_Mic_Click;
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
                imgViewAddImages.Click -= AddImagesToPost;
                txtMic.Click -= txt_Mic_Click;
                edtDescription.TextChanged -= edtComment_TextChanged;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Text or any picked media enables Post. Example: clearing the text with one photo still
        /// picked keeps it enabled.
        /// </summary>
        private void edtComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (edtDescription.Text.Length > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
                else if (GalleryData.Count > 0)
                {
                    menuPost.SetEnabled(true);
                    drawable.Alpha = 255;
                }
                else
                {
                    menuPost.SetEnabled(false);
                    drawable.Alpha = 100;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void txt_Mic_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens any audio picker; the result arrives in OnActivityResult under
                // RequestMicId.
                Intent intent = new Intent();
                intent.SetType("audio/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(intent, RequestMicId);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
                case Resource.Id.action_Post:
                    // Fire-and-forget: the returned Task is discarded, so PostComment handles its
                    // own errors. The handler returns at once, while the upload is still running.
                    PostComment();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Finish and the exit animation follow the base call. PostComment reaches this on
                // a successful save.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Inflates one thumbnail tile for item i: view Id i, a hidden clear button tagged i, and a
        /// third-width square frame. The clear button is a ninth of the width, aligned to the end;
        /// a 1080 px screen gives a 360 px tile and a 120 px button.
        /// </summary>
        private View LookPhotoView(int i)
        {
            View v = LayoutInflater.Inflate(Resource.Layout.layout_photo, null);
            try
            {
                v.Id = (i);
                v.Tag = false;
                ImageView imgViewPhoto = v.FindViewById<ImageView>(Resource.Id.photo);
                ImageView imgViewClear = v.FindViewById<ImageView>(Resource.Id.clear);
                RelativeLayout rltPhoto = v.FindViewById<RelativeLayout>(Resource.Id.rltPhoto);

                imgViewClear.Tag = i;
                imgViewClear.Visibility = ViewStates.Gone;

                using (var lp = new LinearLayout.LayoutParams((Utils.getSystemWidth(this) / 3), Utils.getSystemWidth(this) / 3))
                {
                    lp.Height = Utils.getSystemWidth(this) / 3;
                    lp.Width = Utils.getSystemWidth(this) / 3;
                    rltPhoto.LayoutParameters = lp;
                }

                int width = Utils.getSystemWidth(this) / 9;
                using (RelativeLayout.LayoutParams buttonParams = new RelativeLayout.LayoutParams(width, width))
                {
                    buttonParams.AddRule(LayoutRules.AlignParentEnd);
                    imgViewClear.LayoutParameters = buttonParams;
                }

                int width1 = (Utils.getSystemWidth(this) / 3);
                using (RelativeLayout.LayoutParams buttonParams1 = new RelativeLayout.LayoutParams(width1, width1))
                {
                    // The margin_top dimension in pixels is converted to dp, rounded to a whole
                    // number by Convert.ToInt16, then converted back to pixels.
                    int Top = Utils.DpToPixels(Convert.ToInt16(Utils.PixelsToDpFloat(Resources.GetDimension(Resource.Dimension.margin_top))));
                    int Right = Utils.DpToPixels(0);
                    buttonParams1.SetMargins(0, Top, Right, 0);
                    imgViewPhoto.LayoutParameters = buttonParams1;
                }
            }
            catch (Exception e)
            {
                // The view is still returned, hidden, so callers never get null.
                Utility.LogException(e);
                v.Visibility = ViewStates.Gone;
            }
            return v;
        }

        /// <summary>
        /// Calls TakePhotoForProfile on every API level.
        /// </summary>
        public void TakePhotoFromCamera()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    TakePhotoForProfile();
                }
                else
                {
                    TakePhotoForProfile();

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void TakePhotoForProfile()
        {
            try
            {
                // Mkdirs also creates missing parent directories under the external storage root.
                string fullpath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/SOLVETRA/";
                File generalDir = new File(fullpath);
                if (!generalDir.Exists())
                {
                    generalDir.Mkdirs();
                }

                Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                // The name carries a timestamp to the second, so two captures within the same
                // second get the same file name.
                _filenameprofile = fullpath + "solvetra_feed" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
                photoprofile = new File(_filenameprofile);
                if (photoprofile != null)
                {
                    // ExtraOutput makes the camera write the full image to this file. The file Uri
                    // relies on the VM policy set in OnCreate, and request code 3 reads
                    // photoprofile back.
                    intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Uri.FromFile(photoprofile));
                    StartActivityForResult(intent, 3);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private void TakePhotoFromGallery()
        {
            try
            {
                List<Intent> cameraIntents = new List<Intent>();
                Intent galleryIntent = new Intent();
                // The second SetAction overwrites the first, so the query uses ActionGetContent.
                galleryIntent.SetAction(Intent.ActionPick);
                galleryIntent.SetType("image/*");
                galleryIntent.SetAction(Intent.ActionGetContent);
                galleryIntent.PutExtra(Intent.ExtraAllowMultiple, true);
                // Every activity that can return images is queried. Those whose package name
                // doesn't contain "gallery" each get an intent targeted at that package.
                IList<ResolveInfo> listGallery = PackageManager.QueryIntentActivities(galleryIntent, 0);
                for (int i = 0; i < listGallery.Count; i++)
                {
                    if (listGallery[i] != null)
                    {
                        var packageName = listGallery[i].ActivityInfo.PackageName;
                        if (!packageName.Contains("gallery"))
                        {
                            Intent intent1 = new Intent();
                            intent1.SetType("image/*");
                            intent1.SetAction(Intent.ActionGetContent);
                            intent1.PutExtra(Intent.ExtraAllowMultiple, true);
                            intent1.SetPackage(packageName);
                            cameraIntents.Add(intent1);
                        }
                    }
                }
                // The first collected intent becomes the chooser's main target, and the rest are
                // shown as extra entries. If none qualified, indexing [0] throws, the error is
                // logged, and no picker opens.
                var chooserIntent = Intent.CreateChooser(cameraIntents[0], "Select Picture");
                cameraIntents.RemoveAt(0);
                chooserIntent.PutExtra(Intent.ExtraInitialIntents, cameraIntents.ToArray());
                // The result returns as request code 200, with ClipData when several images are
                // picked.
                StartActivityForResult(chooserIntent, 200);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void TakeVideoFromGallery()
        {
            try
            {
                // Both branches build the same intent. The picked video returns as request code
                // 202.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Intent intent = new Intent(Intent.ActionPick, Android.Provider.MediaStore.Video.Media.ExternalContentUri);
                    intent.SetType("video/*");
                    StartActivityForResult(Intent.CreateChooser(intent, "Select Video"), 202);
                }
                else
                {
                    Intent intentNew = new Intent(Intent.ActionPick, Android.Provider.MediaStore.Video.Media.ExternalContentUri);
                    intentNew.SetType("video/*");
                    StartActivityForResult(Intent.CreateChooser(intentNew, "Select Video"), 202);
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
