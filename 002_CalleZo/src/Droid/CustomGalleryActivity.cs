/*
 * Shows a portrait grid of the device's photos or videos, read from the MediaStore, and returns
 * the user's choice to the calling activity. OnCreate reads the intent action and an optional JSON
 * list of paths that are already selected. init then sets the adapter to single or multiple pick,
 * and RetriveMedia loads one media kind on a background task. Taps toggle selection in the
 * adapter, and the toolbar swaps between an OK button and the switch-media and take-photo items.
 * The OK button serialises the selection into the result intent; the camera path returns the path
 * of a fixed file under external storage instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Newtonsoft.Json;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;


using static Android.Widget.AdapterView;

namespace CalleZo.Droid
{
    /// <summary>
    /// Holds the media kind currently shown. The activity keeps one instance in its mediaType
    /// field, changes it when switching, and hands the same object to adapter.toggleSelection.
    /// </summary>
    public class MediaType
    {
        /// <summary>
        /// Keeps the enum's default value until OnCreate or syncIconMenu assigns it, and loading in
        /// init reads it.
        /// </summary>
        public SelectedMedia mediaSelected { get; set; }
    }

    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { "org.solvetra.app.ACTION_MULTIPLE_PICK", "org.solvetra.app.ACTION_PICK" },
        Categories = new[] { Intent.CategoryDefault })]
    public class CustomGalleryActivity : BaseActivity, IOnItemClickListener
    {
        #region Widget GUI Parameters

        private Android.Support.V7.Widget.Toolbar toolbar;
        private GridView gridGallery;
        private Handler handler;
        // Owns the grid's items and selection state; OkHandle, the click handlers and the menu
        // logic all query it.
        private WritePostGalleryAdapter adapter;
        private ImageView imgNoMedia;
        // Each loader refills this list and returns it to the adapter, then reverses it so the
        // newest rows come first.
        private List<CustomGallery> galleryList;
        // Assigned only in OnCreateOptionsMenu; showDone, onHasNoSelected and syncMediaOptions
        // assume that has already run.
        private IMenuItem mMediaSwitcher, mDone, mtake_photo;
        private LinearLayout lytMain;
        private MediaType mediaType = new MediaType();

        // Projection for the video thumbnails table, read back in GetThumbnailPathForLocalFile.
        public static string[] thumbColumns = { MediaStore.Video.Thumbnails.Data };
        // Projection that GetFileId uses to read a video row's id back from its content URI.
        public static string[] mediaColumns = { MediaStore.Video.Media.InterfaceConsts.Id };

        // Paths the caller already chose, taken from the "photo" extra. They pre-mark grid items,
        // and when the list is non-empty the OK button shows from the start.
        private List<string> selectGalleryList = new List<string>();

        // The starting intent's action. init uses it to pick single or multiple mode, and OkHandle
        // uses it to pick the result format.
        private string action;
        // Request code for the camera flow, used with RequestPermissions and matched in
        // OnRequestPermissionsResult.
        const int RequestCameraId = 0;
        const int RequestReadExtId = 1;

        // Both permission requests send this whole array, so grantResults follows this order:
        // index 0 is camera, index 1 is read storage, index 2 is write storage.
        readonly string[] PermissionsStorage =
        {
            Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage,
        };

        private TextView txtTitleToolbar;
        // Set by TakePhoto before the camera starts; OnActivityResult builds the returned path
        // from it.
        Java.IO.File photo;
        string _filename = string.Empty;
        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // Read before init, because init compares it against the two pick actions.
                action = Intent.Action;
                SetContentView(Resource.Layout.custom_gallery_layout);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                imgNoMedia = FindViewById<ImageView>(Resource.Id.imgNoMedia);
                gridGallery = FindViewById<GridView>(Resource.Id.gridGallery);
                lytMain = FindViewById<LinearLayout>(Resource.Id.lytMain);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoBold(this), TypefaceStyle.Normal);

                // Must run before the next line, because SupportActionBar is only set once
                // SetSupportActionBar has been called on the toolbar.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                if (action == null)
                {
                    // Finish only schedules the activity to close, so the rest of OnCreate still
                    // runs after it.
                    Finish();
                }

                txtTitleToolbar.Visibility = ViewStates.Visible;
                txtTitleToolbar.Text = Resources.GetString(Resource.String.txt_select_media);

                // Pre-selection needs both extras and a non-empty "photo" string holding a JSON
                // array of path strings, such as ["/sdcard/DCIM/a.jpg"].
                if (Intent.HasExtra("photo") && Intent.HasExtra("mediaType") &&
                !string.IsNullOrEmpty(Intent.GetStringExtra("photo")))
                {
                    selectGalleryList = JsonConvert.DeserializeObject<List<string>>(Intent.GetStringExtra("photo"));

                    var media = Intent.GetBooleanExtra("mediaType", false);
                    // Whatever the boolean extra holds, the grid opens on photos when pre-selected
                    // paths are given.
                    mediaType.mediaSelected = SelectedMedia.Photos;
                }

                // Runs after the views and mediaType are set, because it starts loading right away
                // using mediaType.mediaSelected.
                init();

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
                handler = new Handler();
                galleryList = new List<CustomGallery>();
                adapter = new WritePostGalleryAdapter(this);
                // Starts the adapter's Selectedindex at -1 before any item is tapped.
                adapter.Selectedindex = -1;

                // The multiple-pick action is compared ignoring case and the single-pick action
                // exactly. For any other action no click listener is attached, so taps on the grid
                // do nothing.
                if (string.Compare(action, "org.solvetra.app.ACTION_MULTIPLE_PICK", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    gridGallery.OnItemClickListener = this;
                    adapter.IsMultiplePick = true;
                }
                else if (action.Equals("org.solvetra.app.ACTION_PICK"))
                {
                    gridGallery.OnItemClickListener = this;
                    adapter.IsMultiplePick = false;
                }

                adapter.NotifyDataSetChanged();

                // Shows the spinner; the loader dismisses it once its background work finishes
                // without an exception.
                LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading_colored));
                RetriveMedia(mediaType.mediaSelected);

                // Attached after loading has started; the items arrive later, when the loader's
                // continuation calls AddAll.
                gridGallery.Adapter = adapter;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        {
                            // Index 0 matches Camera in PermissionsStorage.
                            if (grantResults[0] == Permission.Granted)
                            {
                                // Unlike TakePhoto, this capture intent carries no ExtraOutput
                                // file.
                                Intent intent = new Intent(MediaStore.ActionImageCapture);
                                StartActivityForResult(intent, PostCreationActivity.CAMERA_PICK);
                            }
                            else
                            {
                                // On denial, the Snackbar's OK action requests the whole
                                // permission array again under RequestReadExtId, not
                                // RequestCameraId.
                                Snackbar.Make(lytMain, string.Format(Resources.GetString(Resource.String.error_camera_storage_permission), Resources.GetString(Resource.String.txt_camera)), Snackbar.LengthShort).SetAction(Resources.GetString(Resource.String.action_ok), v =>
                                {
                                    RequestPermissions(PermissionsStorage, RequestReadExtId);
                                }).Show();
                            }
                        }
                        break;

                    case RequestReadExtId:
                        {
                            // Index 1 matches ReadExternalStorage in PermissionsStorage.
                            if (grantResults[1] == Permission.Granted)
                            {
                                // Opens the system image picker; its result comes back under the
                                // SELECT_PHOTO request code.
                                var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(intent, PostCreationActivity.SELECT_PHOTO);
                                Utils.EnterAnim(this);
                            }
                            else
                            {
                                Snackbar.Make(lytMain, string.Format(Resources.GetString(Resource.String.error_external_storage_permission), Resources.GetString(Resource.String.txt_camera)), Snackbar.LengthShort).SetAction(Resources.GetString(Resource.String.action_ok), v =>
                                {
                                    RequestPermissions(PermissionsStorage, RequestReadExtId);
                                }).Show();
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Handled without checking resultCode. The path comes from the photo field that
                // TakePhoto set. For example, with storage at /storage/emulated/0 the "media"
                // extra becomes /storage/emulated/0/SOLVETRA/solvetra.jpg and _filename becomes
                // solvetra.jpg.
                if (requestCode == PostCreationActivity.CAMERA_PICK)
                {
                    var uri = Android.Net.Uri.FromFile(photo);
                    _filename = System.IO.Path.GetFileName(uri.Path);
                    var filePath = uri.Path;
                    var intent = new Intent();
                    // The caller reads the path from "media" and the IsCamera flag to tell a
                    // capture from a gallery pick.
                    intent.PutExtra("media", filePath);
                    intent.PutExtra("IsCamera", true);
                    SetResult(Result.Ok, intent);
                    Finish();
                }
                // Please check photo picker callback value. if resultCode comes back as "Ok" then we know sure user has chooser some image file.


                if (requestCode == RequestReadExtId && (int)resultCode == (int)Android.App.Result.Ok)
                {
                    // Takes the chosen image's path from a "Path" string extra in the returned
                    // intent.
                    string photoPath = data.GetStringExtra("Path");
                    var intent = new Intent();
                    intent.PutExtra("media", photoPath);
                    intent.PutExtra("IsCamera", true);
                    SetResult(Result.Ok, intent);
                    Finish();
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public void RetriveMedia(SelectedMedia type)
        {
            try
            {
                // Photos loads images; any other value loads videos.
                if (type == SelectedMedia.Photos)
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading_colored));
                    // The async lambda resumes on the UI thread after the loader's Task.Run
                    // finishes, so AddAll touches the adapter on the UI thread. Exceptions after
                    // the await are outside this try block, so the loaders catch and log their
                    // own.
                    this.RunOnUiThread(async () =>
                    {
                        List<CustomGallery> gallerList = await getGalleryPhotos();
                        adapter.AddAll(gallerList, false);
                    });
                }
                else
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading_colored));
                    this.RunOnUiThread(async () =>
                    {
                        List<CustomGallery> gallerList = await GetGalleryVideos();
                        adapter.AddAll(gallerList, false);
                    });
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private void checkImageStatus()
        {
            try
            {
                // Shows the no-media image while the adapter has no items and hides it otherwise.
                if (adapter.IsEmpty)
                {
                    imgNoMedia.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgNoMedia.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
        private async System.Threading.Tasks.Task<List<CustomGallery>> getGalleryPhotos()
        {
            try
            {
                await System.Threading.Tasks.Task.Run(()=>
                {
                    // Replaces the shared list so rows from an earlier load, such as videos before
                    // a switch, do not mix with the new ones.
                    if (galleryList.Count > 0 && galleryList != null)
                    {
                        galleryList.Clear();
                        galleryList = null;
                        galleryList = new List<CustomGallery>();
                    }

                    // Only the file path and the id are needed. Rows are sorted by id in ascending
                    // order and reversed at the end, so ids 3, 7 and 12 come back as 12, 7, 3.
                    string[] columns = { MediaStore.Images.Media.InterfaceConsts.Data,
                            MediaStore.Images.Media.InterfaceConsts.Id };
                    string orderBy = MediaStore.Images.Media.InterfaceConsts.Id;
                    var imagecursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, columns, null, null, orderBy);  // Show the most recent photo/Video

                    if (imagecursor != null && imagecursor.Count > 0)
                    {

                        // Each row becomes one item whose SdCardPath is the image's file path.
                        while (imagecursor.MoveToNext())
                        {
                            CustomGallery item = new CustomGallery();

                            int dataColumnIndex = imagecursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data);
                            item.SdCardPath = imagecursor.GetString(dataColumnIndex);
                            item.mediaSelected = SelectedMedia.Photos;
                            galleryList.Add(item);

                        }
                    }

                    // Marks an item when a caller path contains the item's path as a substring.
                    // For example, "/sdcard/a.jpg" marks the item with that exact path.
                    for (int i = 0; i < selectGalleryList.Count; i++)
                    {
                        for (int j = 0; j < galleryList.Count; j++)
                        {
                            if (selectGalleryList[i].Contains(galleryList[j].SdCardPath))
                            {
                                galleryList[j].IsSelected = true;
                            }
                        }
                    }
                });

                LoadingIndicator.Instance.Dismiss();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            // Runs even after a caught exception, so whatever rows were collected are still
            // returned, newest first.
            galleryList.Reverse();
            return galleryList;
        }

        public async System.Threading.Tasks.Task<List<CustomGallery>> GetGalleryVideos()
        {
            try
            {
               await System.Threading.Tasks.Task.Run(() =>
               {
                    // Same reset as in getGalleryPhotos, so switching kinds starts from an empty
                    // list.
                    if (galleryList.Count > 0 && galleryList != null)
                    {
                        galleryList.Clear();
                        galleryList = null;
                        galleryList = new List<CustomGallery>();
                    }

                    ICursor cursor;
                    String[] projection = {
                        MediaStore.Video.Media.InterfaceConsts.Data,
                        MediaStore.Video.Media.InterfaceConsts.Id,
                        MediaStore.Video.Media.InterfaceConsts.Data,
                        MediaStore.Video.Media.InterfaceConsts.MiniThumbMagic
                    };

                    string orderBy = MediaStore.Images.Media.InterfaceConsts.Id;
                    cursor = ContentResolver.Query(MediaStore.Video.Media.ExternalContentUri, projection, null, null, orderBy);

                    if (cursor != null && cursor.Count > 0)
                    {

                        while (cursor.MoveToNext())
                        {
                            CustomGallery item = new CustomGallery();

                            int dataColumnIndex = cursor.GetColumnIndex(MediaStore.Video.Media.InterfaceConsts.Data);

                            // The real video file goes in videoSdCardPath. SdCardPath gets the
                            // thumbnail image so the grid can show a picture; OkHandle later
                            // counts videoSdCardPath to tell videos apart.
                            item.videoSdCardPath = cursor.GetString(dataColumnIndex);

                            int id = cursor.GetInt(cursor.GetColumnIndexOrThrow(MediaStore.Video.Media.InterfaceConsts.Id));
                            // Builds the row's content URI, e.g. id 42 gives the video media URI
                            // with "/42" appended, so the thumbnail lookup can find the row.
                            var uriLocal = Android.Net.Uri.WithAppendedPath(
                            MediaStore.Video.Media.ExternalContentUri, id.ToString());
                            var thumbPathLocal = GetThumbnailPathForLocalFile(this, uriLocal);

                            // Null when MediaStore has no thumbnail row for this video.
                            item.SdCardPath = thumbPathLocal;
                            item.mediaSelected = SelectedMedia.Videos;
                            galleryList.Add(item);
                            // Writes each loaded row to standard error for debugging.
                            Console.Error.WriteLine("data-->{0}", item.videoSdCardPath + ", " + item.SdCardPath + ", " + item.mediaSelected.ToString());
                        }
                    }

                    for (int i = 0; i < selectGalleryList.Count; i++)
                    {
                        for (int j = 0; j < galleryList.Count; j++)
                        {
                            // For videos the caller paths are compared exactly with SdCardPath,
                            // which holds the thumbnail path, not the video path.
                            if (string.Equals(selectGalleryList[i], galleryList[j].SdCardPath))
                            {
                                galleryList[j].IsSelected = true;
                            }
                        }
                    }
                });

                LoadingIndicator.Instance.Dismiss();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            galleryList.Reverse();
            return galleryList;
        }

        private string GetThumbnailPathForLocalFile(Android.App.Activity context, Android.Net.Uri fileUri)
        {
            // Reads the numeric id back from the URI's row; it is 0 when the row is missing or the
            // query fails.
            var fileId = GetFileId(context, fileUri);

            // Asking for a micro thumbnail makes MediaStore create one if it is missing. The
            // returned bitmap is discarded; only the thumbnails table row it leaves behind is
            // used.
            MediaStore.Video.Thumbnails.GetThumbnail(context.ContentResolver, fileId, VideoThumbnailKind.MicroKind, null);

            ICursor thumbCursor = null;

            try
            {
                // Selects by pasting the numeric id into the clause, e.g. "video_id = 42". The id
                // is a long, so no quoting is needed.
                thumbCursor = context.ContentResolver.Query(MediaStore.Video.Thumbnails.ExternalContentUri, thumbColumns, MediaStore.Video.Thumbnails.VideoId + " = " + fileId, null, null);



                // Only the first matching thumbnail row is used; with no rows the method falls
                // through and returns null.
                if (thumbCursor.MoveToFirst())
                {
                    string thumbPath = thumbCursor.GetString(thumbCursor.GetColumnIndex(MediaStore.Video.Thumbnails.Data));
                    return thumbPath;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return null;
        }

        private long GetFileId(Android.App.Activity context, Android.Net.Uri fileUri)
        {
            try
            {
                // Queries the single-row content URI for its _id column only.
                ICursor cursor = context.ContentResolver.Query(fileUri, mediaColumns, null, null, null);

                if (cursor.MoveToFirst())
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(BaseColumns.Id);
                    // The id is read as an int and widened to the long return type.
                    int fileId = cursor.GetInt(columnIndex);
                    return fileId;
                }

                return 0;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
                return 0;
            }
        }

        public void OkHandle(object sender, EventArgs e)
        {
            try
            {
                // Single pick returns the last item of the adapter's selection as a one-element
                // string array in the "path" extra. An empty selection throws on index -1; the
                // catch logs it and the activity stays open.
                if (action == "org.solvetra.app.ACTION_PICK")
                {
                    var list = adapter.Selected.ToList();
                    var obj = list[list.Count - 1];
                    string[] all_path = { obj.SdCardPath };

                    var data = new Intent().PutExtra(@"path", all_path);

                    SetResult(Android.App.Result.Ok, data);

                    Finish();
                }
                else
                {
                    var list = adapter.Selected.ToList();
                    // When any selected item is a video, only the first item is returned;
                    // otherwise up to five. For example, seven selected photos send the first
                    // five.
                    if (list.Where(x => x.videoSdCardPath != null).Count() > 0)
                    {
                        list = list.Take(1).ToList();
                    }
                    else
                    {
                        list = list.Take(5).ToList();
                    }

                    var data = new Intent();
                    // The caller receives the chosen CustomGallery objects as one JSON array in
                    // the "media" extra.
                    data.PutExtra(@"media", JsonConvert.SerializeObject(list));

                    SetResult(Android.App.Result.Ok, data);

                    Finish();
                }
            }
            catch (Exception exc)
            {
                Utility.LogException(exc);
            }
        }

        void IOnItemClickListener.OnItemClick(AdapterView parent, View view, int position, long id)
        {
            try
            {
                // Toggles first, so the count read on the next line already includes this tap.
                ActionBarSelected(position);

                bool isMultiselectable = adapter.getSelectedCount() > 0;
                if (isMultiselectable)
                {
                    // With at least one item selected, the tapped view's look is updated; when the
                    // last selection is cleared, every item is deselected instead.
                    adapter.ChangeSelection(view, position);
                }
                else
                {
                    adapter.selectAll(false);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public void ActionBarSelected(int position)
        {
            try
            {
                // Passes the shared mediaType so the adapter knows which kind the tapped item
                // belongs to.
                adapter.toggleSelection(position, mediaType);

                bool isMultiselectable = adapter.getSelectedCount() > 0;

                if (isMultiselectable)
                {
                    onHasSelected();
                    SupportActionBar.Title = string.Empty;
                    // Shows the count in the custom title, e.g. "3 Selected"; the support title
                    // stays empty so it does not overlap.
                    txtTitleToolbar.Text = adapter.getSelectedCount().ToString() + " Selected";
                }
                else if (isMultiselectable.Equals(false))
                {
                    onHasNoSelected();
                    SupportActionBar.Title = string.Empty;
                    // With nothing selected, the toolbar returns to the default prompt and
                    // onHasNoSelected brings back the switch and camera items.
                    txtTitleToolbar.Text = Resources.GetString(Resource.String.txt_select_media);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                // After this call SupportActionBar refers to this toolbar, which the two calls
                // below need.
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SetDisplayHomeAsUpEnabled(true);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                this.MenuInflater.Inflate(Resource.Menu.galleryImages, menu);
                try
                {
                    mDone = menu.FindItem(Resource.Id.menu_upload);

                    // Replaces the done item with a custom OK view whose click runs OkHandle, so
                    // selecting menu_upload itself does nothing.
                    View ok = LayoutInflater.Inflate(Resource.Layout.ok_button_layout, null, false);
                    TextView tv = (TextView)ok.FindViewById<TextView>(Resource.Id.btnOk);
                    tv.Text = Resources.GetString(Resource.String.action_ok);
                    tv.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                    tv.SetTextColor(Utils.TopNavBarForegroundColor);
                    tv.TextSize = Utils.PixelsToDpFloat(Resources.GetDimension(Resource.Dimension.tooltext_text_size));
                    tv.Click += OkHandle;

                    mDone.SetActionView(ok);
                    //here is one hidden item which switches the photo and video

                    mMediaSwitcher = menu.FindItem(Resource.Id.menu_photo_or_video);
                    mtake_photo = menu.FindItem(Resource.Id.menu_take_photo);

                    // With caller-supplied selections the OK button shows at once and the switch
                    // and camera items stay hidden.
                    if (selectGalleryList != null && selectGalleryList.Count > 0)
                    {
                        showDone();
                        mMediaSwitcher.SetVisible(false);
                        mtake_photo.SetVisible(false);
                    }
                    else
                    {
                        // The switch icon shows the kind the user would switch to: the video icon
                        // while photos are shown, and the reverse.
                        if (mediaType.mediaSelected == SelectedMedia.Photos)
                        {
                            mMediaSwitcher.SetIcon(Resource.Mipmap.ic_video);
                        }
                        else
                        {
                            mMediaSwitcher.SetIcon(Resource.Mipmap.ic_photo);
                        }

                        mMediaSwitcher.SetVisible(true);
                        mtake_photo.SetVisible(true);
                    }
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            // Always reaches the base call, even when inflating or setting up the items failed and
            // was logged.
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;

                    case Resource.Id.menu_photo_or_video:
                        {
                            // Flips from the current kind; syncIconMenu updates the icon and
                            // reloads the grid.
                            syncIconMenu(mediaType.mediaSelected);
                        }

                        return true;

                    case Resource.Id.menu_take_photo:
                        {
                            TakePhotoFromCamera();
                        }
                        return true;

                    case Resource.Id.menu_upload:
                        // Consumed here; the OK view's click handler does the actual work.
                        return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
                return base.OnOptionsItemSelected(item);
            }

        }

        public void syncIconMenu(SelectedMedia type)
        {
            try
            {
                // For Photos, the icon becomes the photo icon, the kind becomes Videos and videos
                // reload; Videos does the reverse. The icon always offers the kind that a next tap
                // would load.
                switch (type)
                {
                    case SelectedMedia.Photos:                        
                        mMediaSwitcher.SetIcon(Resource.Mipmap.ic_photo);
                        mediaType.mediaSelected = SelectedMedia.Videos;
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading_colored));
                        RetriveMedia(mediaType.mediaSelected);
                        break;

                    case SelectedMedia.Videos:
                        mMediaSwitcher.SetIcon(Resource.Mipmap.ic_video);
                        mediaType.mediaSelected = SelectedMedia.Photos;
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading_colored));
                        RetriveMedia(mediaType.mediaSelected);
                        break;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public void onHasNoSelected()
        {
            try
            {
                mDone.SetVisible(false);
                // Restores the switch and camera items that showDone hid.
                syncMediaOptions();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public void onHasSelected()
        {
            try
            {
                showDone();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        // The OK button and the switch and camera items never show together; this is the
        // selected-state half of that swap.
        private void showDone()
        {
            try
            {
                mDone.SetVisible(true);
                mMediaSwitcher.SetVisible(false);
                mtake_photo.SetVisible(false);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private void syncMediaOptions()
        {
            try
            {
                mMediaSwitcher.SetVisible(true);
                mtake_photo.SetVisible(true);

                // Picks the icon from the adapter's IsVideo flag rather than from mediaType.
                if (adapter.IsVideo == true)
                {
                    mMediaSwitcher.SetIcon(Resource.Mipmap.ic_photo);
                }
                else
                {
                    mMediaSwitcher.SetIcon(Resource.Mipmap.ic_video);
                }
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
                // The base call already finishes the activity; the exit animation is applied
                // afterwards.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public void TakePhotoFromCamera()
        {
            try
            {
                // Below API 23 permissions are granted at install time, so the camera opens
                // directly.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    TakePhoto();
                }
                else
                {
                    // On API 23 and later, PermissionDialog checks the camera permission and
                    // requests it if needed.
                    PermissionDialog(RequestCameraId);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        void TakePhoto()
        {
            try
            {
                // The folder is created when missing so the camera app can write into it.
                string root = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/SOLVETRA/";
                Java.IO.File myDir = new Java.IO.File(root);
                if (!myDir.Exists())
                {
                    myDir.Mkdirs();
                }

                var intent = new Intent(MediaStore.ActionImageCapture);

                // A fixed file name, so each capture overwrites the previous one.
                _filename = root + "solvetra.jpg";
                photo = new Java.IO.File(_filename);

                if (photo != null)
                {
                    // ExtraOutput makes the camera app write the full-size image to this file,
                    // whose path OnActivityResult returns.
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo));
                    StartActivityForResult(intent, PostCreationActivity.CAMERA_PICK);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        void PermissionDialog(int permissionType)
        {
            try
            {
                switch (permissionType)
                {
                    case RequestCameraId:
                        {
                            // Only the camera permission is checked, but when it is missing all
                            // three permissions in the array are requested.
                            if (CheckSelfPermission(Android.Manifest.Permission.Camera) == Permission.Granted)
                            {
                                TakePhoto();
                            }
                            else
                            {
                                RequestPermissions(PermissionsStorage, RequestCameraId);
                            }
                        }
                        break;

                    case RequestReadExtId:
                        {
                            if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted)
                            {
                                // Launches the system image picker directly when read permission
                                // is already granted.
                                var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(intent, PostCreationActivity.SELECT_PHOTO);
                            }
                            else
                            {
                                RequestPermissions(PermissionsStorage, RequestReadExtId);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public Android.Net.Uri getImageUri(Context inContext, Bitmap inImage)
        {
            // Saves the bitmap into the MediaStore image collection with the title "Title" and no
            // description, then parses the URI string it returns.
            string path = Android.Provider.MediaStore.Images.Media.InsertImage(inContext.ContentResolver, inImage, "Title", null);

            return Android.Net.Uri.Parse(path);
        }
    }
}
