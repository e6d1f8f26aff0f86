/*
 * Shows one user's profile header and that user's post timeline in a RecyclerView, and handles
 * picking or capturing a new profile or cover photo. OnCreate reads the "UserId" extra and sets up
 * the toolbar and an endless-scroll listener, then calls RetrivePeopleDetailCover, which fetches
 * the profile, sets HeaderHide and calls LoadAPI for the first page of posts. LoadAPI merges
 * fetched posts into feedList, using the oldest or newest UpdatedDate as the paging cursor, and
 * BindData pushes feedList to the adapter. IsApiInProgress stops a scroll-triggered LoadMore or a
 * reload in OnResume from starting a second request while one is running. The static PostService
 * change and delete events keep feedList in step with edits made elsewhere, and OnBackPressed
 * unsubscribes from them. Photo selection runs from PermissionDialog through
 * OnRequestPermissionsResult to OnActivityResult, linked by fixed request codes, and ends by
 * giving local image paths to the adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using Java.Util;
using Java.Text;
using System.Threading.Tasks;
using CalleZo.Droid.Helper;
using Uri = Android.Net.Uri;

namespace CalleZo.Droid
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class UserProfileActivity : BaseActivity
    {
        #region Properties

        /// <summary>
        /// Profile being shown. It is replaced only when GetProfile returns a non-null result. On
        /// the signed-in user's own profile, OnResume sets it to Settings.User.
        /// </summary>
        Users _user;
        /// <summary>
        /// Id of the viewed user, read from the "UserId" intent extra. It is used by GetProfile,
        /// GetTimeline and the analytics event.
        /// </summary>
        string userId;
        /// <summary>
        /// feedList count at the end of the previous BindData. The next BindData compares against
        /// it to tell whether the last request added any posts.
        /// </summary>
        int PreviousCount = 0;

        public Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Posts in display order. LoadMore appends older posts and PullToRefresh prepends newer
        /// ones, and its smallest or largest UpdatedDate is the cursor sent to the server.
        /// </summary>
        public List<Post> feedList;
        /// <summary>
        /// Set while LoadAPI has a request outstanding. LoadMore and OnResume check it so they
        /// don't start an overlapping fetch.
        /// </summary>
        bool IsApiInProgress = false;
        CustomLinearLayoutManager manager;
        RecyclerView peopleDetailRecyclerView;
        UserProfileRecyclerAdapter peopleAdapter;
        RecyclerEndlessScrollListener scrollListener;
        /// <summary>
        /// True on the signed-in user's own profile or when the "screentype" extra is present. It
        /// chooses between showing the edit or the info menu item, and it is passed to the adapter.
        /// </summary>
        bool HeaderHide = false;
        /// <summary>
        /// Set once a bind sees fewer posts than Utility.Limit. After that, LoadMore stops calling
        /// the API.
        /// </summary>
        bool IsAllDataLoaded = false;
        /// <summary>
        /// True when the last bind added no posts or when every post is loaded. BindData recomputes
        /// it on each call after the first.
        /// </summary>
        public bool loadComplete = false;
        /// <summary>
        /// Full-screen loader. It stays visible from OnCreate until profile loading or BindData
        /// hides it, including on their error paths.
        /// </summary>
        LinearLayout lytLoader;
        TextView txtTitleToolbar;
        #endregion

        #region Overrides
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Every setup step shares one try, so a failure partway through is only logged and the
            // screen keeps whatever views were already wired.
            try
            {

                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.UserProfileLayout);


                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);

                // Must be read before RetrivePeopleDetailCover runs, because both the profile and
                // the timeline requests use it.
                userId = Intent.GetStringExtra("UserId");
                lytLoader = FindViewById<LinearLayout>(Resource.Id.lytLoader);
                lytLoader.Visibility = ViewStates.Visible;

                SetUpActionBar();

                lnrMain = FindViewById<LinearLayout>(Resource.Id.lnrMain);

                peopleDetailRecyclerView = FindViewById<RecyclerView>(Resource.Id.userProfileDetailRecyclerView);

                manager = new CustomLinearLayoutManager(this, true);
                peopleDetailRecyclerView.SetLayoutManager(manager);

                //Scroll Event
                scrollListener = new RecyclerEndlessScrollListener(manager, null, this);
                // The listener raises LoadMore as the list nears its end; the handler attached
                // below routes that event to LoadMore().
                peopleDetailRecyclerView.AddOnScrollListener(scrollListener);

                //First time loading
                LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading));
                // RetrivePeopleDetailCover is async void, so it returns at its first await and
                // OnCreate carries on. The indicator is therefore dismissed before any data
                // arrives, and lytLoader is what covers the screen until loading finishes.
                RetrivePeopleDetailCover();

                //Load more
                scrollListener.LoadMore += (obj) => { LoadMore(); };

                LoadingIndicator.Instance.Dismiss();

                // These events are static, so the subscriptions keep this activity reachable until
                // OnBackPressed removes them.
                PostService.OnPostChange += Post_Service_PostChange;
                PostService.OnPostDeleted += Post_Service_PostDelete;

                #region Firebase Analytics

                // Analytics event tagged with the id of the profile being viewed.
                var dicEvent = new Dictionary<string, string>();
                dicEvent.Add("ByUserProfileId", userId);
                TrackScreen.SendEvent(TrackEvent.UserProfile, dicEvent);

                #endregion

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The fetch mode chooses both the cursor and the merge. FirstTime sends DateTime.MinValue
        /// and replaces feedList. LoadMore sends the oldest UpdatedDate and appends. PullToRefresh
        /// sends the newest and prepends. For example, with posts dated 10:00 and 09:00, LoadMore
        /// asks for posts relative to 09:00. BindData still runs when another request is already in
        /// flight, but not when the device is offline.
        /// </summary>
        public async Task LoadAPI(APIGetType getType)
        {
            List<Post> lstResult = null;
            // Ensures the list exists so the cursor and merge steps can run. Enumerable.Min and
            // Max throw InvalidOperationException on an empty sequence, and the catch below logs
            // it, so LoadMore and PullToRefresh need at least one post already loaded.
            if (feedList == null)
            {
                feedList = new List<Post>();
            }
            try
            {
                // When offline, the method returns before binding, so the adapter keeps its
                // current contents.
                if (!Utils.IsNetworkAvailable)
                {
                    return;
                }
                DateTime updateDate;
                if (!IsApiInProgress)
                {
                    IsApiInProgress = true;
                    using (PostService objPostService = new PostService())
                    {
                        updateDate = DateTime.MinValue;

                        switch (getType)
                        {

                            case APIGetType.LoadMore:
                                updateDate = feedList.Min(x => x.UpdatedDate);
                                break;
                            case APIGetType.PullToRefresh:
                                updateDate = feedList.Max(x => x.UpdatedDate);
                                break;
                        }

                        // Task.Run keeps the service call off the UI thread. The await resumes on
                        // the calling context, so the feedList changes and BindData below run
                        // where the views can be touched.
                        await Task.Run(async () =>
                        {
                            lstResult = await objPostService.GetTimeline(userId, getType, updateDate);
                        });

                        // A null result leaves feedList as it was, and the existing list is
                        // rebound.
                        if (lstResult != null)
                        {
                            switch (getType)
                            {
                                case APIGetType.LoadMore:
                                    // Drops incoming posts whose PostId is already in the feed.
                                    // For example, with ids 5 and 6 present and 6 and 7 returned,
                                    // only 7 is appended.
                                    lstResult = lstResult.Where(x => feedList.All(x1 => x1.PostId != x.PostId))
                                                   .ToList();
                                    feedList.AddRange(lstResult);
                                    break;
                                case APIGetType.PullToRefresh:
                                    lstResult = lstResult.Where(x => feedList.All(x1 => x1.PostId != x.PostId))
                                                   .ToList();
                                    // Inserting at index 0 keeps the newer posts above the ones
                                    // already shown.
                                    feedList.InsertRange(0, lstResult);
                                    break;
                                case APIGetType.FirstTime:
                                    // Replaces the list reference outright. BindData sorts it
                                    // newest-first when it creates the adapter.
                                    feedList = lstResult;
                                    break;
                            }
                        }
                    }

                    IsApiInProgress = false;

                }

                BindData();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Replaces the post at a given position and pushes the whole list to the adapter. An index
        /// outside feedList throws ArgumentOutOfRangeException, which is logged.
        /// </summary>
        public void ReloadData(int index, Post item)
        {
            try
            {
                feedList[index] = item;
                peopleAdapter.UpdateItem(feedList, _user);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Loads the profile, sets the toolbar title, decides HeaderHide, rebuilds the menu, then
        /// loads the first page of posts. Because it is async void, callers (OnCreate and OnResume)
        /// don't wait for it.
        /// </summary>
        public async void RetrivePeopleDetailCover()
        {
            try
            {
                UserProfileService objProfileService;
                using (objProfileService = new UserProfileService())
                {
                    if (Utils.IsNetworkAvailable)
                    {
                        Users res = await objProfileService.GetProfile(userId);
                        // A null response keeps the previously held _user.
                        if (res != null)
                        {
                            _user = res;
                        }
                        // Builds the title from the user's name followed by "'s " and the
                        // prefixLabel_Profile string. For a name "Ann", the title starts with
                        // "Ann's ".
                        txtTitleToolbar.Text = string.Format("{0}'s {1}", _user.Name, Resources.GetString(Resource.String.prefixLabel_Profile));
                        // Viewing your own account, or arriving with the "screentype" extra,
                        // switches the menu to edit mode and tells the adapter to hide its header.
                        if ((_user != null && _user.Id == Settings.User.Id) || Intent.HasExtra("screentype"))
                        {
                            HeaderHide = true;
                        }
                        else
                        {
                            HeaderHide = false;
                        }
                        // Makes the system call OnCreateOptionsMenu again, which reassigns edit
                        // and info to match the new HeaderHide.
                        InvalidateOptionsMenu();


                        // Connectivity is checked again after the profile request. If it was lost
                        // meanwhile, an adapter is bound to whatever feedList holds, and no posts
                        // request is made.
                        if (!Utils.IsNetworkAvailable)
                        {
                            if (feedList == null)
                            {
                                feedList = new List<Post>();
                            }
                            peopleAdapter = new UserProfileRecyclerAdapter(this, feedList, _user, HeaderHide, true);
                            peopleDetailRecyclerView.SetAdapter(peopleAdapter);
                        }
                        else
                        {
                            // Awaited, so the loader below is hidden only after the first page has
                            // been bound.
                            await LoadAPI(APIGetType.FirstTime);
                        }


                        lytLoader.Visibility = ViewStates.Gone;
                        // edit and info come from OnCreateOptionsMenu, so these calls rely on the
                        // menu already existing.
                        if (this.HeaderHide)
                        {
                            edit.SetVisible(true);
                            info.SetVisible(false);
                        }

                        info.SetVisible(false);
                    }
                }
            }
            catch (Exception ex)
            {
                lytLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        #region Post Load

        /// <summary>
        /// The first call builds the adapter from feedList sorted newest-first. Later calls hand
        /// the list to the existing adapter and set loadComplete by comparing the count with
        /// PreviousCount. For example, going from 20 to 40 posts leaves loadComplete false, and
        /// staying at 40 sets it true.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (peopleAdapter == null)
                {
                    // Sorting happens only when the adapter is created. Later merges rely on
                    // LoadAPI appending older posts and prepending newer ones.
                    feedList = feedList.OrderByDescending(x => x.UpdatedDate).ToList();
                    peopleAdapter = new UserProfileRecyclerAdapter(this, feedList, _user, HeaderHide, true);
                    peopleDetailRecyclerView.SetAdapter(peopleAdapter);
                }
                else
                {
                    if (PreviousCount != feedList.Count)
                    {
                        loadComplete = false;
                    }
                    else
                    {
                        loadComplete = true;
                    }
                    peopleAdapter.UpdateItem(feedList, _user);
                }

                // The total count is compared with the page size. For example, with Limit 20 and
                // only 12 posts, IsAllDataLoaded becomes true and scrolling no longer fetches.
                if (feedList.Count < Utility.Limit)
                {
                    IsAllDataLoaded = true;
                    loadComplete = true;
                    peopleAdapter.UpdateItem(feedList.OrderByDescending(x => x.UpdatedDate).ToList(), _user);
                }
                // Recorded after every bind, so the next call can tell whether the list grew.
                PreviousCount = feedList.Count;
                lytLoader.Visibility = ViewStates.Gone;

                ///////////////hide & show edit
                if (HeaderHide)
                {
                    // Your own profile offers edit and hides info; anyone else's profile shows
                    // info instead.
                    edit.SetVisible(true);
                    info.SetVisible(false);
                }
                else
                {
                    edit.SetVisible(false);
                    info.SetVisible(true);
                }

            }
            catch (Exception ex)
            {
                lytLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }
        #endregion

        private void SetUpActionBar()
        {
            try
            {

                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                SetSupportActionBar(toolbar);
                // The title is left empty because txtTitleToolbar shows the user's name.
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);

                Utils.EditToolbar(toolbar, this);

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Loaded More Items
        /// </summary>

        public async void LoadMore()
        {
            try
            {
                // Does nothing once all posts are loaded or while a request is running. LoadAPI
                // logs its own exceptions, so this catch mainly covers the call itself.
                if (!IsAllDataLoaded)
                {
                    if (!IsApiInProgress)
                    {
                        await LoadAPI(APIGetType.LoadMore);
                    }

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region Activity Method

        #region Events

        protected override void OnPause()
        {
            base.OnPause();

            try
            {

                // Stops the adapter's media playback so audio doesn't continue after the screen
                // leaves the foreground.
                if (peopleAdapter != null && peopleAdapter.mediaPlayer != null)
                {
                    peopleAdapter.mediaPlayer.Stop();
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                if (peopleAdapter != null && peopleAdapter.mediaPlayer != null)
                {
                    peopleAdapter.mediaPlayer.Stop();
                }
                // On your own profile, or with the "screenType" extra, the profile is reloaded
                // from Settings.User on each resume so changes made in ProfileActivity show up. On
                // the first resume, _user is normally still null, so only the extra can trigger
                // this.
                if ((_user != null && _user.Id == Settings.User.Id) || Intent.HasExtra("screenType"))
                {
                    _user = Settings.User;
                    if (!IsApiInProgress)
                    {
                        RetrivePeopleDetailCover();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                // edit and info are kept for the visibility toggles in BindData and
                // RetrivePeopleDetailCover.
                MenuInflater.Inflate(Resource.Menu.post_detail_menu, menu);
                edit = menu.FindItem(Resource.Id.menu_edit);
                info = menu.FindItem(Resource.Id.menu_info);
                if (HeaderHide)
                {
                    var drawable = menu.GetItem(0).Icon;
                    // Mutate gives this menu item its own drawable state, so the colour filter
                    // doesn't tint other users of the same icon resource.
                    drawable.Mutate().SetColorFilter(Utils.TopNavBarForegroundColor, Android.Graphics.PorterDuff.Mode.SrcAtop);
                }
                else
                {
                    var drawable = menu.GetItem(0).Icon;
                    drawable.Mutate().SetColorFilter(Utils.TopNavBarForegroundColor, Android.Graphics.PorterDuff.Mode.SrcAtop);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            // Returning true makes the inflated menu appear.
            return true;
        }

        #endregion


        private void ImgUser_Click(object sender, EventArgs e)
        {
        }
        #endregion

        private void Post_Service_PostChange(Post post)
        {
            try
            {
                // Posts that aren't in this feed are ignored. A match is replaced in place by
                // PostId, and the adapter is refreshed without re-sorting.
                if (feedList != null && feedList.Any(x => x.PostId == post.PostId))
                {
                    var index = feedList.FindIndex(x => x.PostId == post.PostId);

                    feedList[index] = post;
                    peopleAdapter.UpdateItem(feedList, _user);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        //Post Delete
        private void Post_Service_PostDelete(int postId)
        {
            try
            {
                // After removal, BindData recomputes loadComplete and IsAllDataLoaded, because the
                // count has changed.
                if (feedList != null && feedList.Any(x => x.PostId == postId))
                {
                    var index = feedList.FindIndex(x => x.PostId == postId);

                    feedList.RemoveAt(index);

                    BindData();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home goes back, edit opens ProfileActivity, and info opens BussinesProfileActivity
            // with _user serialised to JSON in the "User" extra.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;

                case Resource.Id.menu_edit:

                    StartActivity(typeof(ProfileActivity));
                    Utils.EnterAnim(this);
                    return true;
                case Resource.Id.menu_info:
                    var intent = new Intent(this, typeof(BussinesProfileActivity));
                    intent.PutExtra("User", JsonConvert.SerializeObject(_user));
                    StartActivity(intent);
                    Utils.EnterAnim(this);
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                // The handlers are detached here because the static events would otherwise keep
                // calling into this finished activity.
                PostService.OnPostChange -= Post_Service_PostChange;
                PostService.OnPostDeleted -= Post_Service_PostDelete;
                Finish();

                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region Image Edit
        /// <summary>
        /// Request code for the crop result handled in OnActivityResult.
        /// </summary>
        private int PIC_CROP = 12;
        /// <summary>
        /// "camImage" folder under the public Pictures directory. It is created on demand when a
        /// cropped image arrives.
        /// </summary>
        public static Java.IO.File mediaStorageDir { get; set; }
        /// <summary>
        /// The same array is requested for both camera and gallery. OnRequestPermissionsResult
        /// reads grantResults[0] for the camera and grantResults[1] for read storage, so the order
        /// of entries matters.
        /// </summary>
        private readonly string[] PermissionsStorage =
        {
            Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };
           /// <summary>
           /// Permission request codes. They also serve as the permissionType values accepted by
           /// PermissionDialog.
           /// </summary>
           public const int RequestCameraId = 0;
        public const int RequestReadExtId = 1;

        /// <summary>
        /// Whichever flag is set chooses whether a camera or gallery result is for the user photo
        /// (codes 3 and 2) or the cover (codes 5 and 4). OnActivityResult clears both.
        /// </summary>
        public bool CoverPhotoClicked = false;
        public bool UserPhotoClicked = false;

        private LinearLayout lnrMain;
        byte[] bytes;
        private Java.IO.File sendFile;
        string strImage;
        /// <summary>
        /// The user-image and cover paths are always passed together to SetUserImage, so updating
        /// one keeps the other.
        /// </summary>
        string path = string.Empty, pathUserImage = string.Empty, pathCoverImage = string.Empty;
        /// <summary>
        /// Tell the adapter whether the user image and the cover should be read from local paths.
        /// </summary>
        bool IsLocal = false, IsLocalCover = false;
        private IMenuItem edit, info;

        /// <summary>
        /// Saves the bitmap into MediaStore with the title "Title" and returns the content Uri
        /// parsed from the string it gives back.
        /// </summary>
        public Uri getImageUri(Android.Content.Context inContext, Android.Graphics.Bitmap inImage)
        {
            var path = Android.Provider.MediaStore.Images.Media.InsertImage(inContext.ContentResolver, inImage, "Title", null);
            return Uri.Parse(path);
        }
        /// <summary>
        /// Request codes map as follows: 2 is gallery user image, 3 is camera user image, 12 is
        /// crop, 4 is gallery cover and 5 is camera cover. Codes 1 and 6 carry a chosen file path
        /// in the "Path" extra for the user image and the cover, and they are applied only when
        /// resultCode is -1 (Result.Ok).
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 2)
                {   //gallery user image
                    try
                    {
                        bytes = null;
                        var uri = data.Data;
                        Java.IO.File file = new Java.IO.File(Utils.GetRealPathFromURI(uri, this));
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("error in retrivring gallery image-->" + ex);
                    }
                }
                else if (requestCode == 3)
                { //camera user image

                    if (data == null)
                        return;

                    // A capture intent started without an output Uri returns a small bitmap in the
                    // "data" extra, so it is stored in MediaStore to get a file path.
                    var extras = data.Extras;
                    var bitMapImage = (Android.Graphics.Bitmap)extras.Get("data");
                    var uri = getImageUri(this.ApplicationContext, bitMapImage);

                    Java.IO.File file = new Java.IO.File(Utils.GetRealPathFromURI(uri, this));
                }

                //CroppingImage
                else if (requestCode == PIC_CROP)
                {
                    try
                    {
                        Bundle extras3 = data.Extras;
                        // The cropped bitmap arrives as a parcelable under "data".
                        Android.Graphics.Bitmap thePic = (Android.Graphics.Bitmap)extras3.GetParcelable("data");

                        mediaStorageDir = new Java.IO.File(
                       Android.OS.Environment.GetExternalStoragePublicDirectory(
                             Android.OS.Environment.DirectoryPictures), "camImage");

                        if (!mediaStorageDir.Exists())
                        {
                            mediaStorageDir.Mkdirs();
                        }

                        // The file name is "IMG_", then the yyyyMMdd_HHmmss time, then ".png".
                        string timeStamp = new SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date());
                        sendFile = new Java.IO.File(mediaStorageDir.Path + Java.IO.File.Separator + "IMG_" + timeStamp + ".png");

                        string pa = Android.Provider.MediaStore.Images.Media.InsertImage(this.ContentResolver, thePic, "Title", null);
                        Android.Net.Uri uri = Android.Net.Uri.Parse(pa);

                        // The cropped image's MediaStore path becomes the user image and is shown
                        // at once through the adapter, with the cover path kept.
                        path = Utils.GetRealPathFromURI(uri, this);
                        IsLocal = true;
                        peopleAdapter.SetUserImage(path, pathCoverImage, IsLocal, IsLocalCover);

                        // Holds the string form of the chosen image produced by
                        // Utils.GetStringFromImage.
                        strImage = Utils.GetStringFromImage(path);
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }

                }
                if ((int)resultCode == 3)
                {
                    Bundle extras = data.Extras;
                    var data2 = extras.GetString("msg");
                }

                // -1 is the value of Result.Ok.
                if (requestCode == 1 && (int)resultCode == -1)
                {
                    var selectedImagePath = data.GetStringExtra("Path"); //The image file to be send to the server
                    pathUserImage = selectedImagePath;
                    IsLocal = true;
                    peopleAdapter.SetUserImage(pathUserImage, pathCoverImage, IsLocal, IsLocalCover);
                    strImage = Utils.GetStringFromImage(selectedImagePath);
                }

                //OnCoverphoto
                if (requestCode == 4)
                {   //gallery cover image
                    try
                    {
                        bytes = null;
                        var uri = data.Data;
                        Java.IO.File file = new Java.IO.File(Utils.GetRealPathFromURI(uri, this));
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("error in retrivring gallery image-->" + ex);
                    }
                }
                else if (requestCode == 5)
                { //camera cover image 

                    if (data == null)
                        return;

                    var extras = data.Extras;
                    var bitMapImage = (Android.Graphics.Bitmap)extras.Get("data");
                    var uri = getImageUri(this.ApplicationContext, bitMapImage);

                    Java.IO.File file = new Java.IO.File(Utils.GetRealPathFromURI(uri, this));
                }

                if (requestCode == 6 && (int)resultCode == -1)
                {
                    var selectedImagePath = data.GetStringExtra("Path"); //The image file to be send to the server
                    pathCoverImage = selectedImagePath;
                    IsLocalCover = true;
                    peopleAdapter.SetUserImage(pathUserImage, pathCoverImage, IsLocal, IsLocalCover);
                    strImage = Utils.GetStringFromImage(selectedImagePath);
                }

                // Resetting both flags means a later permission result can't reuse an old
                // user-photo or cover choice.
                UserPhotoClicked = false;
                CoverPhotoClicked = false;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// When the camera is granted, capture starts with code 3 or 5 depending on which photo was
        /// chosen. When read storage is granted, the gallery picker starts with code 2 or 4. A
        /// denial shows a Snackbar whose Allow action requests the whole set again.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:

                        if (grantResults[0] == Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {
                                Android.Content.Intent intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);

                                this.StartActivityForResult(intent, 3);

                            }
                            else if (CoverPhotoClicked)
                            {
                                Android.Content.Intent intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);

                                this.StartActivityForResult(intent, 5);
                            }
                        }
                        else
                        {
                            // The Snackbar is anchored to lnrMain, which OnCreate looks up.
                            Snackbar.Make(lnrMain, string.Format(this.Resources.GetString(Resource.String.txtPermissionMessage), this.Resources.GetString(Resource.String.txtPermissionCamera)), Snackbar.LengthShort)
                                .SetAction(this.Resources.GetString(Resource.String.txtButtonAllow), (v) =>
                                {
                                    RequestPermissions(PermissionsStorage, RequestCameraId);
                                })
                                .Show();
                        }

                        break;
                    case RequestReadExtId:

                        if (grantResults[1] == Permission.Granted)
                        {
                            if (this.UserPhotoClicked)
                            {

                                Android.Content.Intent galleryintent = new Android.Content.Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);

                                this.StartActivityForResult(galleryintent, 2);

                                Utils.EnterAnim(this);

                            }
                            else if (this.CoverPhotoClicked)
                            {
                                Android.Content.Intent galleryintent = new Android.Content.Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);

                                this.StartActivityForResult(galleryintent, 4);

                                Utils.EnterAnim(this);

                            }
                        }
                        else
                        {
                            Snackbar.Make(lnrMain, string.Format(this.Resources.GetString(Resource.String.txtPermissionMessage), this.Resources.GetString(Resource.String.txtPermissionGallery)), Snackbar.LengthShort)
                                .SetAction(this.Resources.GetString(Resource.String.txtButtonAllow), (v) =>
                                {
                                    RequestPermissions(PermissionsStorage, RequestReadExtId);
                                })
                                .Show();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Starting point for a photo change. The caller sets UserPhotoClicked or CoverPhotoClicked
        /// first; if neither is set, nothing launches. A granted permission opens the camera or
        /// gallery at once. Otherwise the full set is requested and the flow continues in
        /// OnRequestPermissionsResult.
        /// </summary>
        public void PermissionDialog(int permissionType)
        {
            try
            {
                switch (permissionType)
                {
                    case RequestCameraId:
                        if ((int)CheckSelfPermission(Android.Manifest.Permission.Camera) == (int)Permission.Granted)
                        {

                            if (UserPhotoClicked)
                            {
                                Android.Content.Intent intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);

                                this.StartActivityForResult(intent, 3);
                            }
                            else if (CoverPhotoClicked)
                            {
                                Android.Content.Intent intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);

                                this.StartActivityForResult(intent, 5);
                            }
                        }
                        else
                        {
                            RequestPermissions(PermissionsStorage, RequestCameraId);
                        }
                        break;
                    case RequestReadExtId:
                        // Only ReadExternalStorage is checked before opening the gallery, but a
                        // denial requests all three permissions together.
                        if ((int)CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == (int)Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {

                                Android.Content.Intent galleryintent = new Android.Content.Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);

                                this.StartActivityForResult(galleryintent, 2);


                            }
                            else if (CoverPhotoClicked)
                            {
                                Android.Content.Intent galleryintent = new Android.Content.Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);

                                this.StartActivityForResult(galleryintent, 4);
                            }
                        }
                        else
                        {
                            RequestPermissions(PermissionsStorage, RequestReadExtId);
                        }
                        break;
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
