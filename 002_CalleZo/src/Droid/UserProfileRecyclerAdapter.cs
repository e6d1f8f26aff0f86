/*
 * Feeds a user profile screen's RecyclerView: row 0 is a profile header, then one row per post,
 * then a loading footer while more posts are still expected. GetItemViewType picks a view type for
 * each position from the post's videos and images, OnCreateViewHolder inflates the matching layout
 * and holder, and OnBindViewHolder fills it. The list length and the footer both depend on the
 * hosting UserProfileActivity's loadComplete flag, read on every call. The header holder reads and
 * changes the adapter's shared user object, calls the user service for connection requests, and
 * rebinds row 0 through NotifyItemChanged(0) after a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Permissions;
using Square.Picasso;

namespace CalleZo.Droid
{
    /// <summary>
    /// Post rows map to list index position minus one, because position 0 is always the header.
    /// </summary>
    public class UserProfileRecyclerAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// Distinct view type ids. View_Header also serves as the number of header rows in
        /// ItemCount and isfooter, so changing its value shifts every row count and the footer
        /// position.
        /// </summary>
        public static int View_Header = 1;
        public static int ITEM_TYPE_NORMAL = 2;
        public static int ITEM_TYPE_SINGLE = 3;
        public static int ITEM_TYPE_TWO_H = 4;
        public static int ITEM_TYPE_TWO_V = 5;
        public static int ITEM_TYPE_THREE_H = 6;
        public static int ITEM_TYPE_THREE_V = 7;
        public static int ITEM_TYPE_FOUR_H = 8;
        public static int ITEM_TYPE_FOUR_V = 9;
        public static int ITEM_TYPE_VIDEO = 10;
        public static int View_Loader = 11;

        Activity _activity;

        /// <summary>
        /// Passed to the header's BindData and read there through the adapter. It decides whether
        /// the connect-status row is shown.
        /// </summary>
        bool HeaderHide;
        /// <summary>
        /// Holds the caller's list by reference; UpdateItem swaps the reference and does not copy.
        /// </summary>
        public List<Post> _postList;
        Users _user;

        public MediaPlayer mediaPlayer;

        public JResponse response;

        /// <summary>
        /// ItemCount, GetItemViewType and OnBindViewHolder read loadComplete through a cast of this
        /// activity to UserProfileActivity, so the activity passed in must be of that type.
        /// </summary>
        public UserProfileRecyclerAdapter(Activity activity, List<Post> listPost, Users user, bool HeaderHide,bool LoaderHide)
        {

            _postList = listPost;
            _activity = activity;
            this.HeaderHide = HeaderHide;
            _user = user;

        }


        /// <summary>
        /// Set by SetUserImage. When IsLocal is true, the header's BindData loads ProfileUrl as a
        /// local image instead of LocalProfileUrl from the network.
        /// </summary>
        bool IsLocal;
        bool IsLocalCover;

        /// <summary>
        /// Each view type maps to one layout and one holder class, and the holder class must match
        /// the cast OnBindViewHolder makes for the same type. Several types share a holder class
        /// and differ only in layout. Any type not listed here, including View_Loader, falls to the
        /// footer layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            View layoutView = null;

            if (viewType == View_Header)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.my_profile_header_item, parent, false);
                var vh = new HeaderViewHolder(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_SINGLE)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_single_image_item, parent, false);
                var vh = new ViewHolderSingleImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_TWO_H)
            {

                // Both two-image orientations use ViewHolderTwoImage. BindData receives the type
                // so the holder can tell which layout it got.
                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_two_image_item, parent, false);
                var vh = new ViewHolderTwoImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_TWO_V)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_two_image_v_item, parent, false);
                var vh = new ViewHolderTwoImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_THREE_H)
            {

                // The three- and four-image types all use ViewHolderThreeImage, with one layout
                // per orientation. The type is passed to BindData as well.
                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_four_image_item, parent, false);
                var vh = new ViewHolderThreeImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_THREE_V)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_four_image_v_item, parent, false);
                var vh = new ViewHolderThreeImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_FOUR_H)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_four_image_item, parent, false);
                var vh = new ViewHolderThreeImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_FOUR_V)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_four_image_v_item, parent, false);
                var vh = new ViewHolderThreeImage(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_NORMAL)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_normal_item, parent, false);
                var vh = new ViewHolderText(layoutView, _activity, this);
                return vh;

            }
            else if (viewType == ITEM_TYPE_VIDEO)
            {

                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.linear_feed_single_video_item, parent, false);
                var vh = new ViewHolderVideo(layoutView, _activity, this);
                return vh;

            }
            else
            {
                // Reached for View_Loader (11) and for any unknown type.
                layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.Default_feed_footer, parent, false);
                var vh = new LoaderHolder(layoutView);
                return vh;
            }
        }

        /// <summary>
        /// Header plus posts, plus one footer row while loading is still in progress. For example,
        /// 5 posts with loadComplete true gives 6 rows, and with loadComplete false gives 7. With
        /// no posts there is only the header row, and no footer, whatever loadComplete says.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_postList.Count > 0 && ( _activity as UserProfileActivity).loadComplete)
                {
                    return _postList.Count + View_Header;
                }
                else if (_postList.Count > 0 && !  (_activity as UserProfileActivity).loadComplete)
                {
                    return _postList.Count + View_Header + 1;
                }
                else
                {
                    return View_Header;
                }
            }
        }


        /// <summary>
        /// Checks run in order: header at position 0, then the footer, then video, then the number
        /// of images. A post with both videos and images is shown as video. Images that are
        /// non-null but empty fall through to ITEM_TYPE_NORMAL, as does a post with neither videos
        /// nor images.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int feedPos = position;
            // Index into _postList for post rows. It is -1 for the header, which returns before it
            // is used.
            feedPos = position - 1;

            if (position == 0)
            {
                return View_Header;
            }
            else if (_postList.Count > 0 &&  !  (_activity as UserProfileActivity).loadComplete && isfooter(position))
            {
                return View_Loader;
            }
            else if (feedPos < _postList.Count && _postList[feedPos].Videos != null && _postList[feedPos].Videos.Count > 0)
            {
                return ITEM_TYPE_VIDEO;
            }
            else if (feedPos < _postList.Count && _postList[feedPos].Images != null)
            {
                var Images = _postList[feedPos].Images;
                if (Images.Count == 1)
                {
                    return ITEM_TYPE_SINGLE;
                }
                else if (Images.Count == 2)
                {
                    var first = Images[0];
                    // Orientation comes from the first image only. A first image of 800x600 gives
                    // TWO_H. A square image, where w equals h, is not wider than it is tall, so it
                    // gives the vertical type.
                    if (first.w > first.h)
                    {
                        return ITEM_TYPE_TWO_H;
                    }
                    else
                    {
                        return ITEM_TYPE_TWO_V;
                    }
                }
                else if (Images.Count == 3)
                {
                    var first = Images[0];
                    if (first.w > first.h)
                    {
                        return ITEM_TYPE_THREE_H;
                    }
                    else
                    {
                        return ITEM_TYPE_THREE_V;
                    }
                }
                else if (Images.Count > 3)
                {
                    var first = Images[0];
                    if (first.w > first.h)
                    {
                        return ITEM_TYPE_FOUR_H;
                    }
                    else
                    {
                        return ITEM_TYPE_FOUR_V;
                    }
                }
            }
            return ITEM_TYPE_NORMAL;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The type is computed again from position instead of read from the holder. The
                // casts below hold only while this agrees with the type used in OnCreateViewHolder
                // for the same position, so the list and loadComplete must not change between
                // creating and binding without a notify call.
                var type = GetItemViewType(position);

                int feedPos = position;
                feedPos = position - 1;

                // The header returns before itemPosition is set, because HeaderViewHolder derives
                // straight from RecyclerView.ViewHolder and not from BaseViewHolder.
                if (type == View_Header)
                {
                    ((HeaderViewHolder)holder).BindData(_user, _postList.Count, HeaderHide);
                    
                    return;
                }
                else if (type == ITEM_TYPE_SINGLE)
                {
                    ((ViewHolderSingleImage)holder).BindData(_postList[feedPos]);
                }
                else if (type == ITEM_TYPE_TWO_H || type == ITEM_TYPE_TWO_V)
                {
                    ((ViewHolderTwoImage)holder).BindData(_postList[feedPos], type);
                }
                else if (type == ITEM_TYPE_THREE_H || type == ITEM_TYPE_THREE_V || type == ITEM_TYPE_FOUR_H || type == ITEM_TYPE_FOUR_V)
                {
                    ((ViewHolderThreeImage)holder).BindData(_postList[feedPos], type);
                }
                else if (type == ITEM_TYPE_NORMAL)
                {

                    ((ViewHolderText)holder).BindData(_postList[feedPos]);
                }
                else if (type == ITEM_TYPE_VIDEO)
                {
                    ((ViewHolderVideo)holder).BindData(_postList[feedPos]);
                }
                else
                {
                    // loadComplete is checked again at bind time, so a footer row bound after
                    // loading finished is hidden rather than shown.
                    LoaderHolder LoaderHolder = (LoaderHolder)holder;
                    if ((_activity as UserProfileActivity).loadComplete)
                        LoaderHolder.lyt_loader.Visibility = ViewStates.Gone;
                    else
                        LoaderHolder.lyt_loader.Visibility = ViewStates.Visible;
                    // Like the header, the footer holder is not a BaseViewHolder, so the method
                    // returns before the itemPosition cast.
                    return;
                }
                ((BaseViewHolder)holder).itemPosition = feedPos;
            }
            catch (Exception ex)
            {
                // A failing bind is only logged, so the row keeps whatever its recycled views last
                // showed.
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Replaces the list and user references and redraws every row. ItemCount and the footer
        /// are worked out again from the new list.
        /// </summary>
        public void UpdateItem(List<Post> _lstPost, Users user)
        {
            try
            {
                _postList = _lstPost;
                _user = user;

                // A full refresh is used because the new list may differ in length and in the view
                // type at every position.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Stores both flags for the header's BindData. A null or empty path leaves the current URL
        /// as it is. If both flags are false, no URL is changed, but the header is still rebound.
        /// </summary>
        public void SetUserImage(string path,string coverPath,bool IsLocal,bool IsLocalCover)
        {
            try
            {
                this.IsLocal = IsLocal;
                this.IsLocalCover = IsLocalCover;

                if (IsLocal)
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        _user.ProfileUrl = path;
                    }
                    if (!string.IsNullOrEmpty(coverPath))
                    {
                        _user.BannerUrl = coverPath;
                    }
                }
                else if (IsLocalCover)
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        _user.ProfileUrl = path;
                    }
                    if (!string.IsNullOrEmpty(coverPath))
                    {
                        _user.BannerUrl = coverPath;
                    }
                }
                // Position 0 is always the header, so only the profile header row is rebound.
                NotifyItemChanged(0);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// True only for the single position right after the last post, which is Count +
        /// View_Header. For 5 posts that is position 6.
        /// </summary>
        public bool isfooter(int position)
        {
            return position == _postList.Count + View_Header;
        }

        /// <summary>
        /// Holder for the profile header. It shows the user's picture, name, company and chapter,
        /// an empty-feed message, and the controls for connection requests. Click handlers read
        /// adapter._user when clicked, not when the holder was built, so they act on whichever user
        /// is bound.
        /// </summary>
        class HeaderViewHolder : RecyclerView.ViewHolder
        {
            public ImageView imgUser { get; set; }
            public TextView txtUserName { get; set; }

            public TextView txtDescription { get; set; }
            public ImageView imgEmail { get; set; }
            public ImageView imgFacebook { get; set; }
            public ImageView imgTwitter { get; set; }
            public ImageView imgInstagram { get; set; }

            public LinearLayout lnrEmptyView { get; set; }
            public LinearLayout lnrUserHeaderDetail { get; set; }
            public LinearLayout lnrAcceptDecline { get; set; }
            public TextView txtEmptyViewIcon { get; set; }
            public TextView txtEmptyView { get; set; }
            public LinearLayout lnrUserConnectStatus { get; set; }
            public TextView txtTitleStatus { get; set; }
            public TextView txtCategory { get; set; }

            public LinearLayout lnrUserDetail { get; set; }

            public Button btnAccept { get; set; }
            public Button btnDecline { get; set; }

            UserProfileRecyclerAdapter adapter;

            Activity activity;

            /// <summary>
            /// View lookups, fonts and click subscriptions run once per holder. A recycled holder
            /// rebinds through BindData without adding the handlers again, so each click fires its
            /// handler once.
            /// </summary>
            public HeaderViewHolder(View v, Activity activity, UserProfileRecyclerAdapter adapter) : base(v)
            {
                try
                {
                    this.activity = activity;
                    this.adapter = adapter;

                    imgUser = v.FindViewById<ImageView>(Resource.Id.imgUser);
                    txtUserName = v.FindViewById<TextView>(Resource.Id.txtUserName);
                    txtDescription = v.FindViewById<TextView>(Resource.Id.txtDescription);
                    
                    imgEmail = v.FindViewById<ImageView>(Resource.Id.imgEmail);
                    imgFacebook = v.FindViewById<ImageView>(Resource.Id.imgFacebook);
                    imgTwitter = v.FindViewById<ImageView>(Resource.Id.imgTwitter);
                    imgInstagram = v.FindViewById<ImageView>(Resource.Id.imgInstagram);

                    lnrEmptyView = v.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                    lnrUserHeaderDetail = v.FindViewById<LinearLayout>(Resource.Id.lnrUserHeaderDetail);
                    lnrAcceptDecline = v.FindViewById<LinearLayout>(Resource.Id.lnrAcceptDecline);

                    txtEmptyViewIcon = v.FindViewById<TextView>(Resource.Id.txtEmptyViewIcon);
                    txtEmptyView = v.FindViewById<TextView>(Resource.Id.txtEmptyView);

                    lnrUserConnectStatus = v.FindViewById<LinearLayout>(Resource.Id.lnrUserConnectStatus);
                    txtTitleStatus = v.FindViewById<TextView>(Resource.Id.txtTitleStatus);
                    txtCategory = v.FindViewById<TextView>(Resource.Id.txtCategory);
                    lnrUserDetail = v.FindViewById<LinearLayout>(Resource.Id.lnrUserDetail);

                    btnAccept = v.FindViewById<Button>(Resource.Id.btnAccept);
                    btnDecline = v.FindViewById<Button>(Resource.Id.btnDecline);


                    // The empty-feed label and icon get fixed text here. BindData only toggles
                    // their visibility.
                    txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    txtEmptyView.Text = activity.Resources.GetString(Resource.String.lbl_title_feed_empty);
                    txtEmptyView.SetTextColor(Utils.TopNavBackgroundColor);

                    txtEmptyViewIcon.Text = Strings.GetString("Frown");
                    txtEmptyViewIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    txtEmptyViewIcon.SetTextColor(Utils.TopNavBackgroundColor);

                    txtTitleStatus.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    txtUserName.SetTypeface(FontFactory.GetRobotoBold(activity), TypefaceStyle.Normal);
                    txtDescription.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    imgEmail.Click += ImgEmail_Click;
                    imgFacebook.Click += ImgFacebook_Click;
                    imgTwitter.Click += ImgTwitter_Click;
                    imgInstagram.Click += ImgInstagram_Click;
                    lnrUserConnectStatus.Click += LnrUserConnectStatus_Click;
                    imgUser.Click += ImgUser_Click;
                    btnAccept.Click += BtnAccept_Click;
                    btnDecline.Click += BtnDecline_Click;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }


            }

            /// <summary>
            /// Replies to a received connection request with code 3 through the user service. On
            /// success it updates the views directly: the status row is shown with the connect
            /// label and the accept/decline row is hidden. adapter._user.Status is not changed, so
            /// a later rebind of the header sets these views again from the stored status.
            /// </summary>
            async private void BtnDecline_Click(object sender, EventArgs e)
            {
                try
                {
                    using (var objConnectionRequestReplay = new UserService())
                    {

                        // The service call runs on a thread-pool thread. View changes are sent
                        // back through RunOnUiThread because Android views may only be touched on
                        // the UI thread.
                        await Task.Run(async () =>
                        {
                            LoadingIndicator.Instance.Show(activity);
                            var response = await objConnectionRequestReplay.ConnectRequestReply(adapter._user.Id, 3);
                            LoadingIndicator.Instance.Dismiss();

                            activity.RunOnUiThread(() =>
                            {
                                // A null response or a non-success status leaves the header as it
                                // was, with no message to the user.
                                if (response != null)
                                {
                                    if (response.Status == StatusType.Success)
                                    {
                                        lnrUserConnectStatus.Visibility = ViewStates.Visible;
                                        txtTitleStatus.Text = activity.Resources.GetString(Resource.String.lbl_status_connect);
                                        lnrAcceptDecline.Visibility = ViewStates.Gone;
                                    }
                                }

                            });
                        });

                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            /// <summary>
            /// Replies with code 2. On success it sets the shared user's status to Accepted and
            /// rebinds row 0, so BindData shows the connected label.
            /// </summary>
            async private void BtnAccept_Click(object sender, EventArgs e)
            {
                try
                {
                    // The using block disposes the service only after the awaited Task.Run, and
                    // with it the reply, has finished.
                    using (var objConnectionRequestReplay = new UserService())
                    {
                        await Task.Run(async () =>
                        {
                            LoadingIndicator.Instance.Show(activity);
                            var response = await objConnectionRequestReplay.ConnectRequestReply(adapter._user.Id, 2);
                            LoadingIndicator.Instance.Dismiss();
                            activity.RunOnUiThread(() =>
                            {
                                if (response != null && response.Status == StatusType.Success)
                                {
                                    adapter._user.Status = ConnectionStatus.Accepted;
                                    adapter.NotifyItemChanged(0);
                                }
                            });
                        });
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            private void ImgBg_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!string.IsNullOrEmpty(adapter._user.LocalBannerUrl))
                    {
                        Utils.ToFullScreen(activity, adapter._user.LocalBannerUrl);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            /// <summary>
            /// Opens the full-screen viewer only when a remote profile URL exists. If it is empty,
            /// the tap does nothing.
            /// </summary>
            private void ImgUser_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!string.IsNullOrEmpty(adapter._user.LocalProfileUrl))
                    {
                        Utils.ToFullScreen(activity, adapter._user.LocalProfileUrl);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            /// <summary>
            /// The action depends on the current connection status. Blank sends a new request and,
            /// on success, moves to RequestSent and rebinds the header. Accepted opens the message
            /// screen. Any other status makes the tap do nothing.
            /// </summary>
            async private void LnrUserConnectStatus_Click(object sender, EventArgs e)
            {
                try
                {
                    if (adapter._user.Status == ConnectionStatus.Blank)
                    {
                        using (var objConnectionRequest = new UserService())
                        {

                            await Task.Run(async () =>
                            {
                                LoadingIndicator.Instance.Show(activity);
                                var response = await objConnectionRequest.ConnectRequest(adapter._user.Id);
                                LoadingIndicator.Instance.Dismiss();

                                activity.RunOnUiThread(() =>
                                {
                                    if (response != null && response.Status == StatusType.Success)
                                    {
                                        adapter._user.Status = ConnectionStatus.RequestSent;
                                        adapter.NotifyItemChanged(0);
                                    }
                                });
                            });
                        }

                    }
                    else if (adapter._user.Status == ConnectionStatus.Accepted)
                    {
                        // The message screen gets the user as a JSON-serialized By object in the
                        // "User" extra, carrying id, name, profile URL and company name.
                        var intent = new Intent(activity, typeof(MessageDetailActivity));
                        By BuddyDetail = new CalleZo.By();
                        BuddyDetail.Id = adapter._user.Id;
                        BuddyDetail.Name = adapter._user.Name;
                        BuddyDetail.ProfileUrl = adapter._user.ProfileUrl;
                        BuddyDetail.Company = adapter._user.CompanyName;
                        intent.PutExtra("User", JsonConvert.SerializeObject(BuddyDetail));
                        activity.StartActivity(intent);
                        Utils.EnterAnim(activity);
                    }

                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            private void ImgInstagram_Click(object sender, EventArgs e)
            {
            }

            private void ImgTwitter_Click(object sender, EventArgs e)
            {
            }

            private void ImgFacebook_Click(object sender, EventArgs e)
            {
            }

            private void ImgEmail_Click(object sender, EventArgs e)
            {
            }

            private void ImgEditProfile_Click(object sender, EventArgs e)
            {
                try
                {
                    (activity as UserProfileActivity).UserPhotoClicked = true;
                    Utils.CaptureImageDialog(activity, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick, false, null);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            void CancelClick()
            {
                try
                {
                    (activity as UserProfileActivity).UserPhotoClicked = false;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            void TakePhotoFromGallery()
            {
                try
                {
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        Intent intent = new Intent();

                        intent.SetType("image/*");
                        intent.SetAction(Intent.ActionGetContent);
                        activity.StartActivityForResult(Intent.CreateChooser(intent, "Choose Image"), 2);
                    }
                    else
                    {
                        (activity as UserProfileActivity).PermissionDialog(1);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            public void TakePhotoFromCamera()
            {
                try
                {
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                        activity.StartActivityForResult(intent, 3);
                    }
                    else
                    {
                        (activity as UserProfileActivity).PermissionDialog(0);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            private void LnrEdit_Click(object sender, EventArgs e)
            {
                try
                {

                    (activity as UserProfileActivity).UserPhotoClicked = false;
                    (activity as UserProfileActivity).CoverPhotoClicked = true;

                    Utils.CaptureImageDialog(activity, TakePhotoFromCameraCover, TakePhotoFromGalleryCover, CancelClickCover, false, null);


                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            void CancelClickCover()
            {
                try
                {
                    (activity as UserProfileActivity).CoverPhotoClicked = false;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            void TakePhotoFromGalleryCover()
            {
                try
                {
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        Intent intent = new Intent();

                        intent.SetType("image/*");
                        intent.SetAction(Intent.ActionGetContent);
                        activity.StartActivityForResult(Intent.CreateChooser(intent, "Choose Image"), 4);
                    }
                    else
                    {
                        (activity as UserProfileActivity).PermissionDialog(1);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            public void TakePhotoFromCameraCover()
            {

                try
                {
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                        activity.StartActivityForResult(intent, 5);
                    }
                    else
                    {
                        (activity as UserProfileActivity).PermissionDialog(0);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            /// <summary>
            /// Fills the header from the user and the post count. It sets the picture, then the
            /// text fields, then the layout for the empty-feed state, and finally the connection
            /// status. The status step runs last so that a RequestReceived status can override the
            /// visibility set by the feed-count step.
            /// </summary>
            public void BindData(Users _user, int FeedCount, bool HeaderHide)
            {

                try
                {
                    // Three sources for the picture, in order: a local file path after
                    // SetUserImage set IsLocal, then the remote LocalProfileUrl, then the bundled
                    // homeicon drawable made circular with a white border.
                    if (adapter.IsLocal)
                    {
                        Utils.SetLocalImage(activity, 0, imgUser, _user.ProfileUrl);
                    }
                    else if (!string.IsNullOrEmpty(_user.LocalProfileUrl))
                    {
                        Utils.SetRemoteImage(imgUser, !string.IsNullOrEmpty(_user.LocalProfileUrl) ? _user.LocalProfileUrl : string.Empty, true, true,
                                      activity.Resources.GetDrawable(Resource.Drawable.homeicon), 100, 0, 5, 0, Android.Graphics.Color.White);
                    }
                    else
                    {
                        Picasso.With(activity).Load(Resource.Drawable.homeicon).Fit().Transform(new CircleTransform(true, 0, Android.Graphics.Color.White, 5)).Placeholder(Resource.Drawable.homeicon).Into(imgUser);
                    }

                    // A null or empty name shows as blank text, not as a hidden view.
                    txtUserName.Text = !string.IsNullOrEmpty(_user.Name) ? _user.Name : string.Empty;


                    // Company and chapter each hide their view when empty, so no blank gap is left
                    // in the header.
                    if (string.IsNullOrEmpty(_user.CompanyName))
                    {
                        txtDescription.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        txtDescription.Visibility = ViewStates.Visible;
                        txtDescription.Text = _user.CompanyName;

                    }
                    if (string.IsNullOrEmpty(_user.ChapterName))
                    {
                        txtCategory.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        txtCategory.Visibility = ViewStates.Visible;
                        txtCategory.Text = _user.ChapterName;
                    }
                    Android.Widget.LinearLayout.LayoutParams param = (Android.Widget.LinearLayout.LayoutParams)lnrEmptyView.LayoutParameters;

                    // Four cases from FeedCount and HeaderHide. With no posts, the header
                    // stretches to the parent's height and shows the empty-feed message. With
                    // posts, the message is hidden. HeaderHide controls only the connect-status
                    // row. For example, FeedCount 0 with HeaderHide false reaches the last branch:
                    // the status row is visible and the empty message fills the screen.
                    if (FeedCount == 0 && adapter.HeaderHide)
                    {
                        lnrUserConnectStatus.Visibility = ViewStates.Gone;
                        ViewGroup.LayoutParams layoutParams = lnrUserHeaderDetail.LayoutParameters;
                        layoutParams.Height = ViewGroup.LayoutParams.MatchParent;
                        lnrUserHeaderDetail.LayoutParameters = layoutParams;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                    }
                    else if (FeedCount > 0 && adapter.HeaderHide)
                    {
                        lnrUserConnectStatus.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else if (FeedCount > 0 &&  ! adapter.HeaderHide)
                    {
                        lnrUserConnectStatus.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lnrUserConnectStatus.Visibility = ViewStates.Visible;
                        ViewGroup.LayoutParams layoutParams = lnrUserHeaderDetail.LayoutParameters;
                        layoutParams.Height = ViewGroup.LayoutParams.MatchParent;
                        lnrUserHeaderDetail.LayoutParameters = layoutParams;
                        lnrEmptyView.Visibility = ViewStates.Visible;
                    }

                    // Maps each connection status to its label. RequestReceived gets no label
                    // here, because its status row is hidden just below.
                    if (_user.Status == ConnectionStatus.Blank)
                    {
                        txtTitleStatus.Text = activity.Resources.GetString(Resource.String.lbl_status_connect);
                    }
                    else if (_user.Status == ConnectionStatus.Accepted)
                    {
                        txtTitleStatus.Text = activity.Resources.GetString(Resource.String.lbl_status_connected);
                    }
                    else if (_user.Status == ConnectionStatus.RequestSent)
                    {
                        txtTitleStatus.Text = activity.Resources.GetString(Resource.String.lbl_status_sent);
                    }
                    else if (_user.Status == ConnectionStatus.Decline)
                    {
                        txtTitleStatus.Text = activity.Resources.GetString(Resource.String.lbl_status_declined);
                    }
                    // A received request swaps the status row for the accept/decline buttons. This
                    // runs after the feed-count branches and so overrides the status-row
                    // visibility they set.
                    if (_user.Status.Equals(ConnectionStatus.RequestReceived))
                    {
                        lnrUserConnectStatus.Visibility = ViewStates.Gone;
                        lnrAcceptDecline.Visibility = ViewStates.Visible;
                    }

                    // Stores this holder on the status row as its view tag.
                    lnrUserConnectStatus.Tag = this;

                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }



        }

        /// <summary>
        /// Footer row. The adapter shows or hides lyt_loader on each bind, according to
        /// loadComplete.
        /// </summary>
        class LoaderHolder : RecyclerView.ViewHolder
        {
            public LinearLayout lyt_loader { get; set; }

            public LoaderHolder(View v) : base(v)
            {
                lyt_loader = v.FindViewById<LinearLayout>(Resource.Id.lyt_loader);
            }
        }
    }
}
