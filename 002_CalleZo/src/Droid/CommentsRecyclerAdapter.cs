/*
 * Drives the comment list's RecyclerView from a list of CommentModel objects. When the list holds
 * more than Utility.Limit comments, an extra "load more" row sits at adapter position 0 and every
 * comment row moves down one place, so GetItemViewType, ItemCount and OnBindViewHolder must all
 * apply the same offset. Tapping that row asks the hosting CommentActivity to load more and
 * records the list size at that moment in previousCount. If a later UpdateItem brings back the
 * same size, the row's layout is hidden. Comment rows keep their list index in view tags so the
 * holders' click handlers can open a profile or a full-screen photo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text.Util;
using Android.Webkit;
using Newtonsoft.Json;
using Android.Support.V4.Content;
using Android.Text;

namespace CalleZo.Droid
{
    /// <summary>
    /// Mixes one optional loader row with comment rows. Errors in binding, holder setup, clicks and
    /// UpdateItem are caught and passed to Utility.LogException rather than thrown.
    /// </summary>
    public class CommentsRecyclerAdapter : RecyclerView.Adapter
    {
        public Activity activity;
        public List<CommentModel> _listComment;
        /// <summary>
        /// Serves both as the loader row's view type and as the one-position offset subtracted from
        /// adapter positions, so the index arithmetic relies on it staying 1.
        /// </summary>
        public int View_Header = 1;
        /// <summary>
        /// Left at its default of 0, which gives comment rows a view type distinct from
        /// View_Header.
        /// </summary>
        public int View_Item;
        /// <summary>
        /// List size at the last load-more tap. Starting at -1 means it cannot match a real count
        /// before the first tap.
        /// </summary>
        public int previousCount = -1;
        /// <summary>
        /// When true, the loader row's tappable layout is hidden on every bind.
        /// </summary>
        public bool hideLoader;
        public CommentsRecyclerAdapter(Activity context, List<CommentModel> listComment)
        {
            activity = context;
            _listComment = listComment;
        }

        /// <summary>
        /// The loader row appears only at position 0 and only when the list exceeds Utility.Limit.
        /// An empty or short list gets comment rows only.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0 && _listComment.Count > Utility.Limit)
            {
                return View_Header;
            }
            return View_Item;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is HeaderListHolder)
            {
                try
                {
                    var holders = (HeaderListHolder)holder;
                    // Each bind first resets to a known state (spinner hidden, message and layout
                    // shown) and then decides whether the layout stays visible.
                    holders.progressBar.Visibility = ViewStates.Gone;
                    holders.txt_LoadingMsg.Visibility = ViewStates.Visible;
                    holders.lyt_ProgressBar.Visibility = ViewStates.Visible;
                    // Hides the tappable layout in three cases: the last load-more returned no new
                    // comments (the count still equals previousCount), hideLoader is set, or the
                    // list is under Utility.Limit.
                    if (previousCount == _listComment.Count || hideLoader || _listComment.Count < Utility.Limit)
                    {
                        holders.lyt_ProgressBar.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holders.lyt_ProgressBar.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }
            else
            {
                try
                {
                    var holders = (CommentListHolder)holder;
                    // With an empty list, ItemCount still reports one row. That row lands here as
                    // a comment row and is hidden by the else branch.
                    if (_listComment.Count > 0)
                    {
                        CommentModel commentModel = new CommentModel();
                        // Example: if Utility.Limit were 10 and the list held 11 comments,
                        // ItemCount is 12, position 0 is the loader, and position 5 reads
                        // _listComment[4].
                        if (_listComment.Count > Utility.Limit)
                        {
                            commentModel = _listComment[position - View_Header];
                        }
                        else
                        {
                            commentModel = _listComment[position];
                        }
                        holders.lytComment.Visibility = ViewStates.Visible;
                        holders.userNameTxt.Text = commentModel.By.Name;
                        holders.UserCommentTxt.Text = commentModel.Comment;
                        // UpdatedDate is converted to local time before
                        // Utility.GetRelativeTimeComment formats it.
                        holders.txtCommentTime.Text = Utility.GetRelativeTimeComment(commentModel.UpdatedDate.ToLocalTime());
                        // A non-empty LocalProfileUrl is loaded remotely with the placeholder
                        // drawable passed along. An empty URL falls back to Utils.SetPlaceHolder
                        // instead.
                        if (!string.IsNullOrEmpty(commentModel.By.LocalProfileUrl))
                        {
                            holders.userDp.Visibility = ViewStates.Visible;
                            Utils.SetRemoteImage(holders.userDp, commentModel.By.LocalProfileUrl, true, false, ContextCompat.GetDrawable(activity, Resource.Drawable.placeholder));
                        }
                        else
                        {
                            Utils.SetPlaceHolder(activity, holders.userDp);
                        }
                        // Tags hold the list index, not the adapter position, so the click
                        // handlers can index _listComment directly without redoing the offset.
                        if (_listComment.Count > Utility.Limit)
                        {
                            holders.lytComment.Tag = position - View_Header;
                            holders.userDp.Tag = position - View_Header;
                        }
                        else
                        {
                            holders.lytComment.Tag = position;
                            holders.userDp.Tag = position;
                        }
                    }
                    else
                    {
                        holders.lytComment.Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }
        }

        /// <summary>
        /// The header view type gets the footer_progressbar layout. Every other type, including the
        /// single row shown for an empty list, gets CommentList_Item.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View v = null;
            
            if (viewType == View_Header)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.footer_progressbar, parent, false);
                HeaderListHolder header = new HeaderListHolder(v, activity, this);
                return header;
            }
            
            v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CommentList_Item, parent, false);
            CommentListHolder vh = new CommentListHolder(v, activity, this);
            return vh;
        }

        /// <summary>
        /// Returns count + 1 when the loader row is shown, the plain count otherwise, and 1 for an
        /// empty list so that a single hidden row is bound.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_listComment.Count > 0)
                {
                    if (_listComment.Count > Utility.Limit)
                    {
                        return (_listComment.Count + View_Header);
                    }
                    return _listComment.Count;
                }
                else
                {
                    return View_Header;
                }
            }
        }

        /// <summary>
        /// Stores the caller's list reference rather than copying it, then rebinds every row, which
        /// re-checks the loader row against previousCount.
        /// </summary>
        public void UpdateItem(List<CommentModel> commentList)
        {
            try
            {
                _listComment = commentList;
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Holder for the loader row. A click on its layout starts a load-more request.
        /// </summary>
        private class HeaderListHolder : RecyclerView.ViewHolder
        {
            Activity activity;
            CommentsRecyclerAdapter adapter;
            public ProgressBar progressBar { get; set; }
            public LinearLayout lyt_ProgressBar { get; set; }
            public TextView txt_LoadingMsg { get; set; }

            public HeaderListHolder(View v, Activity activity, CommentsRecyclerAdapter adapter) : base(v) 
            {
                try
                {
                    this.adapter = adapter;
                    this.activity = activity;
                    progressBar = v.FindViewById<ProgressBar>(Resource.Id.progress_bar);
                    lyt_ProgressBar = v.FindViewById<LinearLayout>(Resource.Id.lyt_Progress);
                    txt_LoadingMsg = v.FindViewById<TextView>(Resource.Id.txt_loadingmsg);
                    txt_LoadingMsg.SetTypeface(FontFactory.GetRobotoLight(adapter.activity), TypefaceStyle.Normal);
                    // Removing the handler before adding it keeps exactly one subscription on this
                    // view.
                    lyt_ProgressBar.Click -= txt_LoadimgMsg_Click;
                    lyt_ProgressBar.Click += txt_LoadimgMsg_Click;
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }

            /// <summary>
            /// If the activity is not a CommentActivity, the cast yields null and the resulting
            /// exception is caught and logged. previousCount is set only after the request is
            /// issued, and a later bind compares it with the new list size.
            /// </summary>
            private void txt_LoadimgMsg_Click(object sender, EventArgs e)
            {
                try
                {
                    (activity as CommentActivity).LoadAPI(APIGetType.LoadMore);
                    adapter.previousCount = adapter._listComment.Count;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Holder for one comment row. Both of its click handlers read the list index from the
        /// tapped view's Tag, which OnBindViewHolder sets.
        /// </summary>
        private class CommentListHolder : RecyclerView.ViewHolder
        {
            Activity activity;
            CommentsRecyclerAdapter adapter;
            public ImageView userDp { get; set; }
            public TextView userNameTxt { get; set; }
            public TextView UserCommentTxt { get; set; }
            public TextView userCommentTimeTxt { get; set; }
            public LinearLayout lytComment { get; set; }
            public TextView txtCommentTime { get; set; }

            public CommentListHolder(View v, Activity activity, CommentsRecyclerAdapter adapter) : base(v)
            {
                try
                {
                    this.activity = activity;
                    this.adapter = adapter;
                    userDp = v.FindViewById<ImageView>(Resource.Id.userDP);
                    userNameTxt = v.FindViewById<TextView>(Resource.Id.userName);
                    UserCommentTxt = v.FindViewById<TextView>(Resource.Id.userComment);
                    // userCommentTimeTxt and txtCommentTime look up the same id, so both refer to
                    // one view.
                    userCommentTimeTxt = v.FindViewById<TextView>(Resource.Id.userCommentTime);
                    lytComment = v.FindViewById<LinearLayout>(Resource.Id.lytComment);
                    txtCommentTime = v.FindViewById<TextView>(Resource.Id.userCommentTime);

                    userNameTxt.SetTypeface(FontFactory.GetRobotoBold(adapter.activity), TypefaceStyle.Normal);
                    UserCommentTxt.SetTypeface(FontFactory.GetRobotoLight(adapter.activity), TypefaceStyle.Normal);
                    userCommentTimeTxt.SetTypeface(FontFactory.GetRobotoLight(adapter.activity), TypefaceStyle.Normal);
                    txtCommentTime.SetTypeface(FontFactory.GetRobotoLight(adapter.activity), TypefaceStyle.Normal);
                    // Turns recognised link patterns in the comment text into links and colours
                    // them with the primary colour.
                    Linkify.AddLinks(UserCommentTxt, MatchOptions.All);
                    UserCommentTxt.SetLinkTextColor(adapter.activity.Resources.GetColor(Resource.Color.primary));
                    lytComment.Click -= lytComment_Click;
                    lytComment.Click += lytComment_Click;
                    userDp.Click -= HolderComment_userDp_Click;
                    userDp.Click += HolderComment_userDp_Click;
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }

            /// <summary>
            /// Opens UserProfileActivity for the comment's author, passing the author's Id as the
            /// "UserId" extra, then runs Utils.EnterAnim.
            /// </summary>
            private void lytComment_Click(object sender, EventArgs e)
            {
                try
                {
                    int position = 0;
                    var lyt = (LinearLayout)sender;
                    position = (int)lyt.Tag;

                    Intent intent = new Intent(activity, typeof(UserProfileActivity));
                    intent.PutExtra("UserId", adapter._listComment[position].By.Id);
                    activity.StartActivity(intent);
                    Utils.EnterAnim(activity);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            /// <summary>
            /// Shows the author's profile photo full screen. The call is skipped when the comment
            /// or its author is null.
            /// </summary>
            private void HolderComment_userDp_Click(object sender, EventArgs e)
            {
                try
                {
                    int position = 0;
                    var img = (ImageView)sender;
                    position = (int)img.Tag;
                    CommentModel objComment = adapter._listComment[position];
                    if (objComment != null && objComment.By != null)
                    {
                        Utils.ToFullScreen(activity, objComment.By.LocalProfileUrl);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
        }
    }
}
