/*
 * Shows one chat conversation with a user passed as JSON in the launching intent, listing that
 * thread's messages from the local SQL store as rows grouped under per-day date headers. A
 * System.Timers.Timer polls the chat service at a fixed interval, and each poll then rebuilds the
 * rows on the UI thread from the local store. Sending text or an image goes through the same
 * service and is followed by a poll. Images come from the gallery or the camera, are read into a
 * string, uploaded, and the returned path is posted as an image message. OnResume attaches the
 * named event handlers and restarts the timer, and OnPause detaches them and stops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Clans.Fab;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using static Android.Graphics.Paint;

using Android.Content.Res;
using Android.Views.Animations;
using static Android.Support.V4.Content.ContextCompat;
using Java.IO;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait is locked, and AdjustResize shrinks the window when the soft keyboard opens, so the
    /// input bar stays above the keyboard.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MessageDetailActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView txtDate, txtTitleToolbar;
        EditText edtMsg;
        LinearLayout lytDateSection;
     

        /// <summary>
        /// Messages of the current thread taken from the local store and sorted by CreatedDate;
        /// BindData replaces this list on every call.
        /// </summary>
        List<ChatMessage> _lstChatMsg;
        Timer timer;
        /// <summary>
        /// Flattened rows handed to the adapter: one Date row for each calendar day, followed by
        /// that day's Message rows.
        /// </summary>
        List<MessageDetail> lstCustomChatMessage = new List<MessageDetail>();
        /// <summary>
        /// Holds the row list that was last assigned at the end of BindData; the adapter refresh
        /// block in BindData runs only when this list's count differs from the newly built list's
        /// count.
        /// </summary>
        List<MessageDetail> _lsttempChatMessage = new List<MessageDetail>();
        /// <summary>
        /// Filters local messages and is sent to the chat service. It comes from the "MsgThreadId"
        /// extra or from GetRecentThread, and stays 0 when neither sets it.
        /// </summary>
        int MessageThreadId;

        By objUser;
        Handler mUiHandler = new Handler();
        /// <summary>
        /// IsApiInProgress keeps timer ticks from starting a fetch while one is running;
        /// IsDateViewShown records whether the floating date label is currently shown.
        /// </summary>
        bool IsApiInProgress = false, IsDateViewShown = false;
        private ListView listView;
        private MessageDetailAdapter adapter;
        /// <summary>
        /// Both hold the top pixel offset of the first visible list child. ScrollEvent and BindData
        /// record it so consecutive scroll events can be compared.
        /// </summary>
        int PreviousContentOffset, scrolly;

        ImageView imgCamera, imgGallery, imgSend, imgUserProfile;
        RelativeLayout rltUserProfile;
        /// <summary>
        /// This one array is requested for both the camera and the gallery paths, so the user is
        /// asked for all three permissions either way.
        /// </summary>
        readonly string[] PermissionsStorage = { Manifest.Permission.Camera, Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
        /// <summary>
        /// Request codes shared by permission requests and activity results; RequestGalleryId is
        /// used for both kinds of callback.
        /// </summary>
        const int RequestCameraId = 0, RequestGalleryId = 1;
        const int RequestCaptureId = 2;
        /// <summary>
        /// Set to the full camera output path in TakePhotoIntent, then replaced by the file name
        /// alone when the capture result arrives.
        /// </summary>
        string _filename = string.Empty;

        bool isFabOpen = false;
        /// <summary>
        /// The file the camera app is told to write to. OnActivityResult reads it back for
        /// RequestCaptureId, so it must still hold the same file when the result returns.
        /// </summary>
        Java.IO.File photo;
        /// <summary>
        /// Holds DateTime.Now.Millisecond from the last touch scroll. That is only the millisecond
        /// part of the clock (0–999), not a full timestamp.
        /// </summary>
        int lastIdleTime;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MessageDetailActivity);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                edtMsg = FindViewById<EditText>(Resource.Id.edtMsg);
                listView = FindViewById<ListView>(Resource.Id.listView);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.toolbar_title);
                rltUserProfile = FindViewById<RelativeLayout>(Resource.Id.rltUserProfile);
                imgUserProfile = FindViewById<ImageView>(Resource.Id.imgUserProfile);
                rltUserProfile.Visibility = ViewStates.Visible;
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                edtMsg.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                imgCamera = FindViewById<ImageView>(Resource.Id.imgCamera);
                imgGallery = FindViewById<ImageView>(Resource.Id.imgGallery);
                imgSend = FindViewById<ImageView>(Resource.Id.imgSend);

                imgSend.SetColorFilter(Utils.TopNavBackgroundColorAlpha, PorterDuff.Mode.SrcAtop);

                // The "User" extra must hold JSON. If it is missing, this step or a later use of
                // objUser throws, and the catch below skips the rest of setup.
                objUser = JsonConvert.DeserializeObject<By>(Intent.GetStringExtra("User"));
                if (Intent.HasExtra("MsgThreadId"))
                {
                    MessageThreadId = Intent.GetIntExtra("MsgThreadId", 0);
                }
                else
                {
                    // The task is not awaited, so OnCreate carries on after GetRecentThread
                    // reaches its first await. MessageThreadId keeps its default until the fetch
                    // finishes, and timer polls that run after that use the new id.
                    GetRecentThread();
                }
                SetUpActionBar();
                SetListViewHeader();
                // Binds right away only when the local store already has messages for this thread;
                // otherwise the first timer poll does the first bind.
                if (SQLClient<ChatMessage>.Instance.GetAll().Count(x => x.MessageThreadId == MessageThreadId) > 0)
                {
                    BindData();
                }
                // OnResume runs after OnCreate and also calls Start on this timer.
                SetTimer();

                // A stored profile URL is loaded with the default profile drawable as its
                // placeholder; without one the default drawable is shown directly.
                if (!string.IsNullOrEmpty(objUser.LocalProfileUrl))
                {
                    Utils.SetRemoteImage(imgUserProfile, objUser.LocalProfileUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.default_profile), 0, 0, 3, 0);
                }
                else
                {
                    Utils.SetLocalImage(this, Resource.Drawable.default_profile, imgUserProfile, null, 0, 0, false, null);
                }

                StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void SetListViewHeader()
        {
            try
            {
                txtDate = FindViewById<TextView>(Resource.Id.txtDate);
                // The SetTextColor call two lines below overrides this colour.
                txtDate.SetTextColor(Color.Argb(150, 0, 0, 0));
                txtDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                lytDateSection = FindViewById<LinearLayout>(Resource.Id.lytDateSection);
                txtDate.SetTextColor(Utils.TopNavBarForegroundColor);
                txtDate.Background = this.Resources.GetDrawable(Resource.Drawable.calendar_note_2);
                Drawable background = txtDate.Background;
                // Tints the label's background drawable with the top navigation colour so it
                // matches the toolbar.
                background.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Calls the service's GetThread, then searches the local ChatThread table for the first
        /// thread whose last message's sender Id equals objUser.Id and takes its id. Without
        /// network it returns at once and leaves MessageThreadId unchanged.
        /// </summary>
        public async Task GetRecentThread()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    return;
                }
                using (ChatService objChatService = new ChatService())
                {
                    await objChatService.GetThread();
                }

                // A match depends on who sent a thread's last message, so a thread whose last
                // message came from another sender is not found here.
                if (SQLClient<ChatThread>.Instance.GetAll().Any(x => x.LastMessage.By.Id == objUser.Id))
                {
                    MessageThreadId = SQLClient<ChatThread>.Instance.GetAll().First(x => x.LastMessage.By.Id == objUser.Id).MessageThreadId;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Rebuilds the rows from the local store. For example, two messages on one day and one on
        /// the next give five rows: Date, Message, Message, Date, Message.
        /// </summary>
        public void BindData()
        {
            try
            {
                lstCustomChatMessage.Clear();
                _lstChatMsg = SQLClient<ChatMessage>.Instance.GetAll().Where(x => x.MessageThreadId == MessageThreadId).OrderBy(x => x.CreatedDate).ToList();
                // Groups by the calendar day of CreatedDate and ignores the time. Because the
                // input is already sorted, each group lists its day's messages in time order.
                var m = _lstChatMsg.GroupBy(x => x.CreatedDate.Date).ToDictionary(t => t.Key, t => t.ToList());

                foreach (var item in m)
                {
                    lstCustomChatMessage.Add(new MessageDetail { Type = ChatDetailType.Date, Date = item.Key });

                    foreach (var childItem in item.Value)
                    {
                        lstCustomChatMessage.Add(new MessageDetail { Type = ChatDetailType.Message, MessageItem = childItem, Date = item.Key, });
                    }
                }
                // Stores the current offset so the next ScrollEvent compares against the position
                // at this rebind.
                PreviousContentOffset = scrolly;

                if (_lsttempChatMessage.Count != lstCustomChatMessage.Count)
                {
                    // The first refresh creates the adapter and attaches it. Later refreshes pass
                    // the rebuilt list to UpdateItem.
                    if (adapter != null)
                    {
                        adapter.UpdateItem(lstCustomChatMessage);
                    }
                    else
                    {
                        adapter = new MessageDetailAdapter(lstCustomChatMessage, this);
                        listView.Adapter = adapter;
                    }

                    // With AlwaysScroll and StackFromBottom, the NotifyDataSetChanged below
                    // scrolls to the newest message. The mode is set back to Normal at the end of
                    // the method, where the list only follows new data if the last item is already
                    // visible.
                    listView.TranscriptMode = TranscriptMode.AlwaysScroll;

                    listView.StackFromBottom = true;
                    adapter.NotifyDataSetChanged();
                }
                // This assigns the same list object, not a copy, so both fields now refer to the
                // list that the next BindData clears and refills.
                _lsttempChatMessage = lstCustomChatMessage;
                listView.TranscriptMode = TranscriptMode.Normal;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Enables the send button only when the trimmed text is not empty, and switches its tint
        /// between the full and the alpha navigation colour. Input of only spaces trims to "" and
        /// disables it.
        /// </summary>
        private void edtComment_TextChaged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (e.Text.ToString().Trim().Count() > 0)
                {
                    imgSend.Enabled = true;
                    imgSend.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);

                }
                else
                {
                    imgSend.Enabled = false;
                    imgSend.SetColorFilter(Utils.TopNavBackgroundColorAlpha, PorterDuff.Mode.SrcAtop);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// The interval is set in seconds and multiplied to milliseconds, so 5 gives 5000 ms.
        /// Elapsed runs on a thread-pool thread, which is why LoadAPI hands BindData to the UI
        /// thread.
        /// </summary>
        public void SetTimer()
        {
            try
            {
                timer = new Timer();
                timer.Interval = Utility.CommentTimerInterval * 1000;
                timer.Start();
                timer.Elapsed += async (a, b) =>
                 {
                     // Skips the tick while an earlier fetch is still marked in progress.
                     if (!IsApiInProgress)
                     {
                         await LoadAPI();
                     }
                 };
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Fetches the thread's messages through the chat service on a background task, then
        /// rebuilds the rows from the local store. Without network it returns before rebinding.
        /// </summary>
        public async Task LoadAPI()
        {
            List<ChatMessage> lstResult = null;
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    return;
                }

                // When a fetch is already running, this call skips its own fetch but still rebinds
                // below.
                if (!IsApiInProgress)
                {
                    IsApiInProgress = true;
                    using (ChatService objChatService = new ChatService())
                    {
                        // Task.Run moves the service call off the calling thread, so when
                        // PostAttachments calls this from the UI thread the network work still
                        // runs on the pool.
                        await Task.Run(async () =>
                        {
                            lstResult = await objChatService.GetMessage(MessageThreadId);
                        });
                    }
                    IsApiInProgress = false;
                }
                // BindData touches views, so it is posted to the UI thread; timer ticks reach this
                // line on a pool thread.
                RunOnUiThread(() => { BindData(); });
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Colours the toolbar, clears the built-in title in favour of the custom title view
        /// showing the user's name, and enables the up arrow, whose taps arrive in
        /// OnOptionsItemSelected.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = objUser.Name;
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SetDisplayHomeAsUpEnabled(true);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Every menu item, including the up arrow, is handled as a back press.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnBackPressed();
            return true;
        }
        /// <summary>
        /// Hides the keyboard, plays the exit transition, and finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Utils.HideKeyboard(edtMsg);
                Utils.ExitAnim(this);
                Finish();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Detaches the named handlers that OnResume attaches, so pause and resume cycles do not
        /// stack them, and stops polling while the screen is not in front.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                listView.Scroll -= ScrollEvent;
                edtMsg.TextChanged -= edtComment_TextChaged;
                imgUserProfile.Click -= imgUserProfile_Click;
                txtTitleToolbar.Click -= imgUserProfile_Click;

                imgGallery.Click -= ImgGallery_Click;
                imgCamera.Click -= ImgCamera_Click;
                imgSend.Click -= ImgSend_Click;

                if (timer != null)
                {
                    timer.Stop();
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
                listView.Scroll += ScrollEvent;
                edtMsg.TextChanged += edtComment_TextChaged;
                imgUserProfile.Click += imgUserProfile_Click;
                txtTitleToolbar.Click += imgUserProfile_Click;

                imgGallery.Click += ImgGallery_Click;
                imgCamera.Click += ImgCamera_Click;
                imgSend.Click += ImgSend_Click;

                // Shows the date label while the user drags the list and hides it four seconds
                // after scrolling stops.
                listView.ScrollStateChanged += async (sender, e) =>
                {
                    try
                    {
                        if (e.ScrollState == ScrollState.Idle)
                        {
                            // Compares only the millisecond parts of the two clock readings. A
                            // touch at .950 and an idle at .100 give |100−950| = 850, so the label
                            // is hidden later; a difference of 200 or less returns and leaves the
                            // label showing.
                            int timeDifference = DateTime.Now.Millisecond - lastIdleTime;
                            timeDifference = Math.Abs(timeDifference);
                            if (timeDifference <= 200)
                            {
                                return;
                            }
                            // If another drag sets IsDateViewShown during this wait, the flag is
                            // still true when the wait ends, so the label is hidden anyway.
                            await Task.Delay(4000);
                            if (IsDateViewShown)
                            {
                                IsDateViewShown = false;
                                lytDateSection.Visibility = ViewStates.Gone;
                            }
                        }
                        else if (e.ScrollState == ScrollState.TouchScroll)
                        {
                            IsDateViewShown = true;
                            lastIdleTime = DateTime.Now.Millisecond;
                            lytDateSection.Visibility = ViewStates.Visible;
                        }
                    }
                    catch(Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                };

                // Restarts the polling that OnPause stopped.
                if (timer != null)
                {

                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Posts the typed text as a Text message with an empty media URL.
        /// </summary>
        private void ImgSend_Click(object sender, EventArgs e)
        {
            try
            {
                PostAttachments();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void ImgCamera_Click(object sender, EventArgs e)
        {
            try
            {
                OpenCamera();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void ImgGallery_Click(object sender, EventArgs e)
        {
            try
            {
                // Runtime permissions do not exist below Android 6.0 (M), so the gallery opens
                // directly there.
                if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    OpenGallery(this, RequestGalleryId);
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
        /// Gallery results resolve the picked content URI to a file path. Camera results use the
        /// photo field. Either image is read into a string and handed to UploadMediaAttachments.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == RequestGalleryId && resultCode == Result.Ok)
                {
                    Android.Net.Uri _imageUri = data.Data;
                    string picturePath = Utils.GetRealPathFromURI(_imageUri, this);
                    var photo = new Java.IO.File(picturePath);
                    // Nothing happens when the resolved path does not point to an existing file.
                    if (photo.Exists())
                    {
                        string strGalleryImg = Utils.GetStringFromImage(picturePath);
                        Bitmap bit = BitmapFactory.DecodeFile(photo.AbsolutePath);
                        
                        UploadMediaAttachments(picturePath, strGalleryImg);
                    }
                }
                else if (requestCode == RequestCaptureId && resultCode == Result.Ok)
                {
                    // The camera wrote to the file named in TakePhotoIntent, so its path is
                    // rebuilt from the photo field rather than taken from the result intent.
                    Android.Net.Uri _uri = Android.Net.Uri.FromFile(photo);
                    _filename = System.IO.Path.GetFileName(_uri.Path);
                    string path = _uri.Path;
                    string strCameraOriginal = Utils.GetStringFromImage(path);
                    UploadMediaAttachments(path, strCameraOriginal);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens UserProfileActivity for this conversation's user, identified by Id.
        /// </summary>
        private void imgUserProfile_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(UserProfileActivity));
                intent.PutExtra("UserId", objUser.Id);
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Being async void, callers do not wait for it. It shows a loading indicator during the
        /// upload, then posts an Image message carrying the U value parsed from the response. A
        /// failed status shows the server's error message, a null response shows nothing, and an
        /// exception dismisses the indicator and logs.
        /// </summary>
        async void UploadMediaAttachments(string path, string strImage)
        {
            try
            {
                var uploadMedia = new UploadMedia()
                {
                    DirToSave = "SendImage",
                    FileEx = System.IO.Path.GetExtension(path),
                    Base64 = strImage,
                };

                using (UploadMediaService objUploadMedia = new UploadMediaService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.updating_image));
                    var jResponse = await objUploadMedia.UploadMedia(uploadMedia);
                    LoadingIndicator.Instance.Dismiss();

                    if (jResponse != null)
                    {
                        if (jResponse.Status == StatusType.Success && jResponse.Result != null)
                        {
                            // Result is turned into a string and parsed as UploadMediaResponse;
                            // its U value becomes the MediaUrl of the posted message.
                            var UploadedPath = jResponse.Result.ToString().Deserialize<UploadMediaResponse>().U;
                            Utils.DeleteSolvetraPhotoDirectory();
                            // Whatever text is in edtMsg at this moment is sent with the image,
                            // and the box is then cleared.
                            PostAttachments(MessageType.Image, UploadedPath);
                        }
                        else
                        {
                            Utils.CustomToast(this, jResponse.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Runs on every scroll step and keeps the date label in step with the first visible row.
        /// An empty list or a missing adapter makes it do nothing.
        /// </summary>
        private void ScrollEvent(object sender, AbsListView.ScrollEventArgs e)
        {
            try
            {
                if (listView != null && adapter != null && listView.Count > 0)
                {
                    scrolly = listView.GetChildAt(0).Top;
                    // When the first child's top fell by more than 30 px since the last event (for
                    // example 0 to −40 gives 40), the label text is left as it is; otherwise it is
                    // updated.
                    if (PreviousContentOffset - scrolly > 30)
                    {
                    }
                    else
                    {
                        var dt = adapter[listView.FirstVisiblePosition].Date;
                        if (dt.Date == DateTime.Now.Date)
                        {
                            // "Today" is written only while the label is shown; the other two
                            // branches write even when it is hidden.
                            if (IsDateViewShown)
                                txtDate.Text = Resources.GetString(Resource.String.Today);
                        }
                        else if (dt.Date == DateTime.Now.AddDays(-1).Date)
                        {
                            txtDate.Text = Resources.GetString(Resource.String.Yesterday);
                        }
                        else
                        {
                            // Older days show as a two-digit day, the full month name in the
                            // current culture, and a four-digit year.
                            txtDate.Text = dt.ToString("dd MMMM yyyy");
                        }
                    }
                    // When every row fits on screen there is nothing to scroll past, so the label
                    // is hidden.
                    if (listView.Count <= e.VisibleItemCount)
                    {
                        IsDateViewShown = false;
                        lytDateSection.Visibility = ViewStates.Gone;

                    }
                    PreviousContentOffset = scrolly;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Saves a message (trimmed box text, the user's Id, the thread id, the type as an int, and
        /// the media URL) through the chat service. It then clears the box, polls, and scrolls to
        /// the newest row. Without network it only shows a toast.
        /// </summary>
        private async void PostAttachments(MessageType messagetype = MessageType.Text, string MediaUrl = "")
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.no_internet));
                    return;
                }
                using (ChatService objChatService = new ChatService())
                {
                    await objChatService.SaveMessage(edtMsg.Text.ToString().Trim(), objUser.Id, MessageThreadId, (int)messagetype, MediaUrl).ContinueWith((t) =>
                    {
                       RunOnUiThread(() =>
                       {
                           if (MessageThreadId != 0)
                           {
                               if (t.Result != null)
                               {
                                   _ = t.Result.Status;
                               }
                           }
                       });
                    });
                }
                // Clearing the box fires TextChanged, which disables the send button while the
                // handlers are attached.
                edtMsg.Text = "";
                // Awaits a poll so the saved message is fetched before scrolling. If a timer poll
                // is already running, this call only rebinds.
                await LoadAPI();
                listView.StackFromBottom = true;
                // AlwaysScroll stays in force until the next BindData sets it back to Normal.
                listView.TranscriptMode = TranscriptMode.AlwaysScroll;
                adapter.NotifyDataSetChanged();
                // Jumps to the end of the list and then smooth-scrolls there so the newest row is
                // in view.
                listView.SetSelection(adapter.Count);
                listView.SmoothScrollToPosition(listView.Count);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        //* Open Gallery
        private void PermissionDialog()
        {
            // Only read-storage is checked, but the whole PermissionsStorage set is requested, and
            // the answer comes back under RequestGalleryId.
            if ((int)ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadExternalStorage) == (int)Permission.Granted)
            {
                OpenGallery(this, RequestGalleryId);
            }
            else
            {
                RequestPermissions(PermissionsStorage, RequestGalleryId);
            }
        }
        /// <summary>
        /// Picks from external images through a chooser titled "Select Image"; the pick returns to
        /// OnActivityResult with GalleryrequestCode.
        /// </summary>
        private void OpenGallery(Activity activity, int GalleryrequestCode)
        {
            try
            {
                var intent = new Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);
                intent.SetType("image/*");
                activity.StartActivityForResult(Intent.CreateChooser(intent, "Select Image"), GalleryrequestCode);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Both branches ask for any type but restrict the choice to PDF and Word documents through
        /// EXTRA_MIME_TYPES. Below KitKat the intent is openable and wrapped in a chooser; from
        /// KitKat on it is launched directly.
        /// </summary>
        private void OpenDocument(Activity act, int requestcode)
        {
            try
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    Intent intent = new Intent();
                    intent.SetType("*/*");
                    String[] mimeTypes = { "application/pdf", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", };
                    intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
                    intent.AddCategory(Intent.CategoryOpenable);
                    intent.SetAction(Intent.ActionGetContent);
                    act.StartActivityForResult(Intent.CreateChooser(intent, "Select File"), requestcode);
                }
                else
                {
                    Intent intent = new Intent(Intent.ActionGetContent);
                    intent.SetType("*/*");
                    String[] mimeTypes = { "application/pdf", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", };
                    intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
                    act.StartActivityForResult(intent, requestcode);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Only grantResults[0] is read, which is the result for the first entry of the requested
        /// array. An empty result array throws, and the catch logs it.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        if (grantResults[0] == Permission.Granted)
                        {
                            OpenCamera();
                        }
                        else
                        {
                            Toast.MakeText(this, "Please Allow Camera Permission", ToastLength.Short).Show();
                        }
                        break;
                    case RequestGalleryId:
                        if (grantResults[0] == Permission.Granted)
                        {
                            OpenGallery(this, RequestGalleryId);
                        }
                        else
                        {
                            Toast.MakeText(this, "Please Allow Gallery Permission", ToastLength.Short).Show();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        //* Open Camera
        private void OpenCamera()
        {
            // Above Android 6.0 the camera permission is checked first, and the full
            // PermissionsStorage set is requested when it is missing; otherwise the capture starts
            // right away.
            try
            {
                if (Build.VERSION.SdkInt > BuildVersionCodes.M)
                {
                    //Camera Permission
                    try
                    {
                        if ((int)ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) == (int)Permission.Granted)
                        {
                            TakePhotoIntent();
                        }
                        else
                        {
                            RequestPermissions(PermissionsStorage, RequestCameraId);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
                else
                {
                    TakePhotoIntent();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void TakePhotoIntent()
        {
            try
            {
                string dataPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/SOLVETRA/";
                Java.IO.File fl = new Java.IO.File(dataPath);
                if (!fl.Exists())
                {
                    fl.Mkdirs();
                }
                var intent = new Intent(MediaStore.ActionImageCapture);
                _filename = dataPath + "solvetra.jpg";
                photo = new Java.IO.File(_filename);
                if (photo != null)
                {
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo));
                    StartActivityForResult(intent, RequestCaptureId);

                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Assumes the clicked view's parent is a FloatingActionMenu, and toggles it with
        /// animation; any other parent makes the cast throw, and the catch logs it.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                FloatingActionMenu menu = (FloatingActionMenu)v.Parent;

                if (menu.Id == Resource.Id.fabSelector)
                {
                    var isOpened = menu.IsOpened;
                }
                menu.Toggle(true);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
