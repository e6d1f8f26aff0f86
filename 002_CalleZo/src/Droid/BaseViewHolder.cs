/*
 * Fills the shared parts of a post card in a RecyclerView, such as the author header, the
 * description and the like, comment and share row, and turns taps on those views into navigation,
 * like toggles, and hide, delete or report requests. The constructor looks up the child views once
 * and attaches click handlers. BindData then runs for each bound position and stores the post in
 * item, which every handler reads afterwards. Handlers reach the owning adapter only through its
 * concrete type, FeedRecyclerViewAdapter or UserProfileRecyclerAdapter. They replace or remove
 * entries in its list and call NotifyDataSetChanged. PostService results are applied on the UI
 * thread, and each method body logs exceptions through Utility.LogException instead of throwing
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Jalvatix.Zoomy;
using Newtonsoft.Json;
using Java.Lang;
using Uri = Android.Net.Uri;

namespace CalleZo.Droid
{
    /// <summary>
    /// Base holder that image variants such as ViewHolderSingleImage extend. They pass the view,
    /// activity and adapter to this constructor and call base.BindData before binding their own
    /// controls.
    /// </summary>
    public class BaseViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Hosting activity. It supplies fonts, resources and activity launches, receives service
        /// results through RunOnUiThread, and BindData checks it to tell the detail screen apart.
        /// </summary>
        Activity context;
        /// <summary>
        /// Post from the most recent BindData call. Every click handler acts on this value, so it
        /// follows the holder as it is recycled, and LnrLike_Click replaces it with the post
        /// returned by the server.
        /// </summary>
        Post item;

        /// <summary>
        /// Owning adapter. Handlers test it against FeedRecyclerViewAdapter and
        /// UserProfileRecyclerAdapter to choose which list to update and whether navigation is
        /// allowed; for any other adapter type those adapter-specific steps do nothing.
        /// </summary>
        RecyclerView.Adapter adapter;
        /// <summary>
        /// Nothing in this class assigns it. LnrLike_Click uses it as the index where the updated
        /// post is written back into the adapter's list, so it has to match the position of item.
        /// </summary>
        public int itemPosition;

        #region Define Control

        public ImageView imgProfile { get; set; }

        public TextView txtName { get; set; }

        public TextView txtCompanyName { get; set; }

        public TextView txtTime { get; set; }

        public TextView txtDescription { get; set; }

        public LinearLayout lnrLike { get; set; }

        public ImageView imgLikeUnlike { get; set; }

        public TextView txtLikeCount { get; set; }

        public TextView txtLike { get; set; }

        public LinearLayout lnrComment { get; set; }

        public ImageView imgComment { get; set; }

        public TextView txtCommentCount { get; set; }

        public TextView txtComment { get; set; }

        public LinearLayout lnrShare { get; set; }

        public ImageView imgShare { get; set; }

        public TextView txtShare { get; set; }

        public ImageView imgOption { get; set; }

        #endregion

        /// <summary>
        /// Wires the holder once per inflated card: it finds every child view, applies fonts, hides
        /// the share row and attaches click handlers. If any lookup returns null, the exception is
        /// logged and the rest of the setup after that point is skipped.
        /// </summary>
        public BaseViewHolder(View v, Activity context, RecyclerView.Adapter adapter) : base(v)
        {
            try
            {
                this.context = context;
                this.adapter = adapter;

                // Get Control Click Event

                imgProfile = v.FindViewById<ImageView>(Resource.Id.imgProfile);
                txtName = v.FindViewById<TextView>(Resource.Id.txtName);
                txtCompanyName = v.FindViewById<TextView>(Resource.Id.txtCompanyName);
                txtTime = v.FindViewById<TextView>(Resource.Id.txtTime);
                txtDescription = v.FindViewById<TextView>(Resource.Id.txtDescription);
                lnrLike = v.FindViewById<LinearLayout>(Resource.Id.lnrLike);
                imgLikeUnlike = v.FindViewById<ImageView>(Resource.Id.imgLikeUnlike);
                txtLikeCount = v.FindViewById<TextView>(Resource.Id.txtLikeCount);
                txtLike = v.FindViewById<TextView>(Resource.Id.txtLike);
                lnrComment = v.FindViewById<LinearLayout>(Resource.Id.lnrComment);
                imgComment = v.FindViewById<ImageView>(Resource.Id.imgComment);
                txtCommentCount = v.FindViewById<TextView>(Resource.Id.txtCommentCount);
                txtComment = v.FindViewById<TextView>(Resource.Id.txtComment);
                txtComment = v.FindViewById<TextView>(Resource.Id.txtComment);
                lnrShare = v.FindViewById<LinearLayout>(Resource.Id.lnrShare);
                imgShare = v.FindViewById<ImageView>(Resource.Id.imgShare);
                txtShare = v.FindViewById<TextView>(Resource.Id.txtShare);
                imgOption = v.FindViewById<ImageView>(Resource.Id.imgOption);

                // Names and the like, comment and share labels use the medium font, while the
                // company, time, description and counts use the regular font.
                txtName.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtTime.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtLikeCount.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtCommentCount.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtLike.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                txtComment.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                txtShare.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);

                // Links rendered from the HTML description show in black instead of the theme's
                // link colour.
                txtDescription.SetLinkTextColor(Color.Black);

                // The share row is hidden for every card, and BindData never makes it visible
                // again.
                lnrShare.Visibility = ViewStates.Gone;

                // Handlers are attached here rather than in BindData, so rebinding a recycled
                // holder does not add a second subscription to the same view.
                lnrLike.Click += LnrLike_Click;
                lnrComment.Click += LnrComment_Click;
                lnrShare.Click += LnrShare_Click;
                imgOption.Click += ImgOption_Click;
                txtLikeCount.Click += TxtLikeCount_Click;
                txtDescription.Click += TxtDescription_Click;
            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Writes a post into the card and keeps it in item for the click handlers. When By is null
        /// the name, company and photo are left as the recycled views last showed them. Time,
        /// description, counts and like state are rewritten on every call unless an exception stops
        /// binding part way.
        /// </summary>
        public void BindData(Post item)
        {
            try
            {
                this.item = item;

                if (item.By != null)
                {
                    // Asks for a 100x100 version through query parameters. A ProfileUrl that
                    // already contains "http" is used as given. Otherwise it is appended to the
                    // fixed image base, so "abc.jpg" becomes that base plus "abc.jpg?w=100&h=100".
                    string ImageUrl = string.Format("{0}?w=100&h=100", item.By.ProfileUrl);

                    if (!string.IsNullOrEmpty(item.By.ProfileUrl))
                    {
                        if (!item.By.ProfileUrl.Contains("http"))
                            ImageUrl = string.Format("{0}{1}?w=100&h=100", "http://api.postnet.example/images/", item.By.ProfileUrl);

                        // Loads the image as a circle, with the user placeholder shown until the
                        // remote image arrives.
                        Utils.SetRemoteImage(imgProfile, ImageUrl, isCircular: true, placeholder: ContextCompat.GetDrawable(context, Resource.Drawable.placeholder_user));
                    }
                    else
                    {
                        // An empty ProfileUrl falls back to the placeholder, so a recycled card
                        // does not keep the previous author's photo.
                        Utils.SetLocalImage(context, Resource.Drawable.placeholder_user, imgProfile);
                    }
                    txtName.Text = item.By.Name;
                    // Visibility is set in both branches because the view may come from a post
                    // that had a company.
                    if (!string.IsNullOrEmpty(item.By.Company))
                    {
                        txtCompanyName.Visibility = ViewStates.Visible;
                        txtCompanyName.Text = item.By.Company;
                    }
                    else
                    {
                        txtCompanyName.Visibility = ViewStates.Gone;
                    }
                }
                // UpdatedDate is converted to local time before it is turned into relative text.
                txtTime.Text = Utility.GetRelativeTime(item.UpdatedDate.ToLocalTime());
                if (!TextUtils.IsEmpty(item.Description))
                {
                    // The description is HTML, so it is parsed with Html.FromHtml. On screens
                    // other than PostDetailActivity this text is replaced just below.
                    txtDescription.TextFormatted = Html.FromHtml(item.Description);
                    txtDescription.Visibility = ViewStates.Visible;

                    // Outside the detail screen a long description becomes a preview; the detail
                    // screen keeps the full text set above.
                    if (!(context is PostDetailActivity))
                    {
                        var match = item.Description;
                        //in case it has more than 250 characters do the job, other way return same txt
                        if (match.Length > 250)
                        {
                            // The limit counts characters of the HTML source, not displayed text.
                            // A 300-character description shows its first 250 characters followed
                            // by "...", and a 250-character one is shown unchanged.
                            string textn1 = match.Substring(0, 250) + "...";
                            // The grey "See More" hint is added as an HTML font tag, so the whole
                            // preview is parsed again.
                            txtDescription.TextFormatted = Html.FromHtml(textn1 + "<font color='#979A9A'> " + "See More" + "</font>");
                        }
                        else
                        {
                            txtDescription.TextFormatted = Html.FromHtml(item.Description);
                        }
                    }

                }
                else
                {
                    txtDescription.Visibility = ViewStates.Gone;
                }

                // When Commands is null, the clickable state of the like row is left as it was.
                if (item.Commands != null && !item.Commands.CanLike)
                {
                    lnrLike.Clickable = false;
                }

                if (item.Commands != null && !item.Commands.CanComment)
                {
                    lnrComment.Clickable = false;
                }

                // The singular label is used for counts below 2, so 0 and 1 take Lbl_Like and 2 or
                // more take Lbl_Likes.
                if (item.LikeCount < 2)
                {
                    txtLikeCount.Text = string.Format("{0} {1}", item.LikeCount.ToString(), context.Resources.GetString(Resource.String.Lbl_Like));
                }
                else
                {
                    txtLikeCount.Text = string.Format("{0} {1}", item.LikeCount.ToString(), context.Resources.GetString(Resource.String.Lbl_Likes));
                }


                // Same rule as the likes: Lbl_Comment for 0 and 1, Lbl_Comments from 2 up.
                if (item.CommentCount < 2)
                {
                    txtCommentCount.Text = string.Format("{0} {1}", item.CommentCount.ToString(), context.Resources.GetString(Resource.String.Lbl_Comment));
                }
                else
                {
                    txtCommentCount.Text = string.Format("{0} {1}", item.CommentCount.ToString(), context.Resources.GetString(Resource.String.Lbl_Comments));
                }

                // Selected mirrors the liked state, and LnrLike_Click reads it to decide whether
                // the next tap sends a like or an unlike.
                if (item.IsLike)
                {
                    imgLikeUnlike.Selected = true;
                    imgLikeUnlike.SetImageResource(Resource.Drawable.ic_like_fill);
                    imgLikeUnlike.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                    txtLike.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgLikeUnlike.Selected = false;
                    imgLikeUnlike.SetImageResource(Resource.Drawable.ic_like_unfill);
                    imgLikeUnlike.ClearColorFilter();
                    txtLike.SetTextColor(Color.ParseColor("#6f6f6f"));
                }

                // Each clickable view carries this holder as its tag, so a handler can recover the
                // holder, and with it itemPosition, from the sender.
                lnrLike.Tag = this;
                lnrComment.Tag = this;
                lnrShare.Tag = this;
                imgOption.Tag = this;
                txtLikeCount.Tag = this;
                txtDescription.Tag = this;

            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }


        /// <summary>
        /// A tap on the description follows the same adapter rules as NavigateDetailView.
        /// </summary>
        private void TxtDescription_Click(object sender, EventArgs e)
        {
            try
            {
                NavigateDetailView();
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region Click Event

        /// <summary>
        /// Toggles the like on the server and swaps the returned post into the adapter's list. It
        /// does nothing when offline. The requested state is the opposite of
        /// imgLikeUnlike.Selected, and the card changes only after the server answers. A null
        /// result is ignored, and a failed status shows its ErrorMessage as a toast.
        /// </summary>
        void LnrLike_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                LinearLayout lnrLike = (LinearLayout)sender;
                // The position is read from the tagged holder when the tap happens, before the
                // request starts, and the continuation uses that captured value.
                BaseViewHolder vholder = (BaseViewHolder)lnrLike.Tag;
                var position = vholder.itemPosition;

                using (PostService objPostService = new PostService())
                {
                    try
                    {
                        // The continuation can run off the UI thread, so every change to item and
                        // the adapter is wrapped in RunOnUiThread.
                        objPostService.LikePost(item.PostId, !vholder.imgLikeUnlike.Selected, true).ContinueWith((t) =>
                        {
                            context.RunOnUiThread(() =>
                            {
                                if (t.Result != null)
                                {
                                    if (t.Result.Status == StatusType.Success)
                                    {
                                        // The server's post replaces item and the list entry at
                                        // the captured position. NotifyDataSetChanged then rebinds
                                        // the cards, which redraws the like icon, colour and count
                                        // from the new post.
                                        item = t.Result.Result;
                                        if (adapter is FeedRecyclerViewAdapter)
                                        {
                                            var feedAdapter = (adapter as FeedRecyclerViewAdapter);
                                            feedAdapter._lstFeedItems[position] = item;
                                            (feedAdapter).NotifyDataSetChanged();
                                        }
                                        else if (adapter is UserProfileRecyclerAdapter)
                                        {
                                            var profileAdapter = (adapter as UserProfileRecyclerAdapter);
                                            profileAdapter._postList[position] = item;
                                            (profileAdapter).NotifyDataSetChanged();
                                        }
                                    }
                                    else
                                    {
                                        // On failure nothing is rebound, so the like icon keeps
                                        // its previous state.
                                        Utils.CustomToast(context, t.Result.ErrorMessage);
                                    }
                                }
                            });
                        });
                    }
                    catch (System.Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens CommentActivity with the post serialised to JSON under the "Post" extra. From the
        /// feed it does nothing when _isFromDetail is set; from the profile list it always opens;
        /// for any other adapter it does nothing.
        /// </summary>
        void LnrComment_Click(object sender, EventArgs e)
        {
            try
            {
                if (adapter is FeedRecyclerViewAdapter)
                {
                    if (!(adapter as FeedRecyclerViewAdapter)._isFromDetail)
                    {
                        Intent intent = new Intent(context, typeof(CommentActivity));
                        intent.PutExtra("Post", JsonConvert.SerializeObject(item));
                        context.StartActivity(intent);
                        Utils.EnterAnim(context);
                    }
                }
                else if (adapter is UserProfileRecyclerAdapter)
                {
                    Intent intent = new Intent(context, typeof(CommentActivity));
                    intent.PutExtra("Post", JsonConvert.SerializeObject(item));
                    context.StartActivity(intent);
                    Utils.EnterAnim(context);
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Shares only the description, as plain text, through the system chooser titled with
        /// lbl_share.
        /// </summary>
        void LnrShare_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraText, item.Description);
                intent.SetType("text/plain");
                context.StartActivity(Intent.CreateChooser(intent, context.Resources.GetString(Resource.String.lbl_share)));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the options dialog with hide, delete, report and cancel rows. A row is hidden
        /// when its Commands flag is false, and its handler checks the flag again before acting.
        /// When Commands is null no dialog is built or shown. Each action checks the network, shows
        /// a toast when offline, closes the dialog and runs the service call in an async lambda on
        /// the UI thread.
        /// </summary>
        void ImgOption_Click(object sender, EventArgs e)
        {
            try
            {
                Dialog dialog = new Dialog(context);
                // Removes the title bar and makes the window background transparent, so only the
                // custom layout is drawn.
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                dialog.SetContentView(Resource.Layout.Dailog_AdvancedPost);
                if (item.Commands != null)
                {
                    try
                    {
                        TextView txtHide = dialog.FindViewById<TextView>(Resource.Id.txtHide);
                        txtHide.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                        LinearLayout lnrHide = dialog.FindViewById<LinearLayout>(Resource.Id.lnr_Hide);
                        if (item.Commands != null && !item.Commands.CanHide)
                        {
                            lnrHide.Visibility = ViewStates.Gone;
                        }
                        // A new dialog is created on every tap, so these handlers never pile up on
                        // the same row.
                        lnrHide.Click += ((sr, ev) =>
                        {
                            if (item.Commands != null && item.Commands.CanHide)
                            {
                                if (!Utils.IsNetworkAvailable)
                                {
                                    Utils.CustomToast(context, context.Resources.GetString(Resource.String.Msg_CheckInternet));
                                    return;
                                }
                                try
                                {
                               
                                    // The dialog closes before the request starts.
                                    dialog.Dismiss();
                                    using (PostService objPostService = new PostService())
                                    {
                                        context.RunOnUiThread(async () =>
                                        {
                                            // On success the post is removed from the list the
                                            // adapter holds and the list is redrawn; otherwise the
                                            // status name is shown in an alert.
                                            var response = await objPostService.HidePost(item.PostId);
                                            if (response.Status == StatusType.Success)
                                            {
                                                if (adapter is FeedRecyclerViewAdapter)
                                                {
                                                    (adapter as FeedRecyclerViewAdapter)._lstFeedItems.Remove(item);
                                                    (adapter as FeedRecyclerViewAdapter).NotifyDataSetChanged();
                                                }
                                                else if (adapter is UserProfileRecyclerAdapter)
                                                {
                                                    (adapter as UserProfileRecyclerAdapter)._postList.Remove(item);
                                                    (adapter as UserProfileRecyclerAdapter).NotifyDataSetChanged();
                                                }
                                            }
                                            else
                                            {
                                                Utils.ShowAlert(context, "", "OK", "", null, response.Status.ToString());
                                            }
                                            LoadingIndicator.Instance.Dismiss();
                                        });
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Utility.LogException(ex);
                                }
                            }
                        });

                        TextView txtDelete = dialog.FindViewById<TextView>(Resource.Id.txtDelete);
                        txtDelete.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                        LinearLayout lnrDelete = dialog.FindViewById<LinearLayout>(Resource.Id.lnr_Delete);
                        if (item.Commands != null && !item.Commands.CanDelete)
                        {
                            lnrDelete.Visibility = ViewStates.Gone;
                        }
                        lnrDelete.Click += ((sr, ev) =>
                        {
                            if (item.Commands != null && item.Commands.CanDelete)
                            {
                                if (!Utils.IsNetworkAvailable)
                                {
                                    Utils.CustomToast(context, context.Resources.GetString(Resource.String.Msg_CheckInternet));
                                    return;
                                }
                                try
                                {
                                 
                                    dialog.Dismiss();
                                    using (PostService objPostService = new PostService())
                                    {
                                        context.RunOnUiThread(async () =>
                                        {
                                            // The loading indicator shows before the request and
                                            // is dismissed in each adapter branch and on failure.
                                            LoadingIndicator.Instance.Show(context);
                                            var response = await objPostService.DeletePost(item.PostId);
                                            if (response.Status == StatusType.Success)
                                            {
                                                if (adapter is FeedRecyclerViewAdapter)
                                                {
                                                    // When the feed adapter belongs to the detail
                                                    // screen, the deleted post is that screen's subject,
                                                    // so the activity is closed with the exit animation
                                                    // instead of a list entry being removed.
                                                    if (!(adapter as FeedRecyclerViewAdapter)._isFromDetail)
                                                    {
                                                        (adapter as FeedRecyclerViewAdapter)._lstFeedItems.Remove(item);
                                                        (adapter as FeedRecyclerViewAdapter).NotifyDataSetChanged();
                                                        LoadingIndicator.Instance.Dismiss();
                                                    }
                                                    else
                                                    {
                                                        context.OnBackPressed();
                                                        Utils.ExitAnim(context);
                                                        LoadingIndicator.Instance.Dismiss();
                                                    }
                                                }
                                                else if (adapter is UserProfileRecyclerAdapter)
                                                {
                                                    (adapter as UserProfileRecyclerAdapter)._postList.Remove(item);
                                                    (adapter as UserProfileRecyclerAdapter).NotifyDataSetChanged();
                                                    LoadingIndicator.Instance.Dismiss();
                                                }

                                                // The success toast appears for any adapter type
                                                // once the server confirms the deletion.
                                                Utils.ToastMessage(context, context.Resources.GetString(Resource.String.Lbl_Delete_Post_Success));
                                            }
                                            else
                                            {
                                                LoadingIndicator.Instance.Dismiss();
                                            }
                                        });
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Utility.LogException(ex);
                                }
                            }
                        });

                        TextView txtReport = dialog.FindViewById<TextView>(Resource.Id.txtReport);
                        txtReport.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                        LinearLayout lnrReport = dialog.FindViewById<LinearLayout>(Resource.Id.lnr_Report);
                        if (item.Commands != null && !item.Commands.CanBeFlagged)
                        {
                            lnrReport.Visibility = ViewStates.Gone;
                        }

                        lnrReport.Click += ((sr, ev) =>
                        {
                            if (item.Commands != null && item.Commands.CanBeFlagged)
                            {
                                if (!Utils.IsNetworkAvailable)
                                {
                                    Utils.CustomToast(context, context.Resources.GetString(Resource.String.Msg_CheckInternet));
                                    return;
                                }
                                try
                                {
                                  
                                    dialog.Dismiss();
                                    using (PostService objPostService = new PostService())
                                    {
                                        context.RunOnUiThread(async () =>
                                        {
                                            LoadingIndicator.Instance.Show(context);
                                            // Reporting changes no list; success only shows a
                                            // confirmation toast, and failure just dismisses the
                                            // indicator.
                                            var response = await objPostService.ReportPost(item.PostId);
                                            if (response.Status == StatusType.Success)
                                            {
                                                Utils.CustomToast(context, context.Resources.GetString(Resource.String.Lbl_Report_Post_Success));
                                                LoadingIndicator.Instance.Dismiss();

                                            }

                                            else
                                            {
                                                LoadingIndicator.Instance.Dismiss();
                                            }

                                        });
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Utility.LogException(ex);
                                }
                            }
                        });

                        TextView txtCancel = dialog.FindViewById<TextView>(Resource.Id.txtCancel);
                        txtCancel.SetTypeface(FontFactory.GetRobotoMedium(context), TypefaceStyle.Normal);
                        LinearLayout lnrCancel = dialog.FindViewById<LinearLayout>(Resource.Id.lnr_Cancel);
                        // Cancel only closes the dialog.
                        lnrCancel.Click += ((sr, ev) =>
                        {
                            dialog.Dismiss();
                        });

                        item.Commands.CanHide = true;

                        if (item.Commands != null)
                        {
                            if (!item.Commands.CanHide && !item.Commands.CanDelete && !item.Commands.CanBeFlagged)
                            {
                                lnrCancel.Visibility = ViewStates.Gone;
                                dialog.Dismiss();
                            }
                            else
                            {
                                dialog.Show();
                            }
                        }
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens LikersActivity with just the post id under "PostId". It does nothing when offline.
        /// </summary>
        void TxtLikeCount_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                Intent intent = new Intent(context, typeof(LikersActivity));
                intent.PutExtra("PostId", item.PostId);
                context.StartActivity(intent);
                Utils.EnterAnim(context);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the author's profile in UserProfileActivity, but only when the card belongs to the
        /// feed adapter.
        /// </summary>
        void LnrUserMain_Click(object sender, EventArgs e)
        {
            try
            {
                if (adapter is FeedRecyclerViewAdapter)
                {
                    Intent intent = new Intent(context, typeof(UserProfileActivity));
                    intent.PutExtra("UserId", item.By.Id);
                    context.StartActivity(intent);
                    Utils.EnterAnim(context);
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the full-screen image pager at the given index. It passes the URL list as JSON,
        /// sets "From" to "Post", and turns off the transition animation with
        /// OverridePendingTransition(0, 0). ViewHolderSingleImage calls it from an image tap.
        /// </summary>
        public void ScaleImageView(List<string> lstImageUrl, int position)
        {
            try
            {
                Intent intent = new Intent(context, typeof(ImageScalePagerActivity));
                intent.PutExtra("photo", JsonConvert.SerializeObject(lstImageUrl));
                intent.PutExtra("position", position);
                intent.PutExtra("From", "Post");
                context.StartActivity(intent);
                context.OverridePendingTransition(0, 0);
            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Opens PostDetailActivity for the post's id. For a feed adapter whose _isFromDetail is
        /// set, meaning the detail screen is already showing, it does nothing. The profile list
        /// always opens the detail screen, and other adapter types do nothing.
        /// </summary>
        public void NavigateDetailView()
        {
            try
            {
                if (adapter is FeedRecyclerViewAdapter)
                {
                    if (!(adapter as FeedRecyclerViewAdapter)._isFromDetail)
                    {
                        Intent intent = new Intent(context, typeof(PostDetailActivity));
                        intent.PutExtra("PostId", item.PostId);
                        context.StartActivity(intent);
                        Utils.EnterAnim(context);
                    }
                }
                else if (adapter is UserProfileRecyclerAdapter)
                {
                    Intent intent = new Intent(context, typeof(PostDetailActivity));
                    intent.PutExtra("PostId", item.PostId);
                    context.StartActivity(intent);
                    Utils.EnterAnim(context);
                }
            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }
        #endregion
    }
}
