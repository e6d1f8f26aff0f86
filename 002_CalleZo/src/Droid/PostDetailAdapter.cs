/*
 * Backs a ListView of post comments. GetView reuses a row when its Tag holds a CommentListHolder,
 * and otherwise inflates a new row, styles it and wires the click handlers once. Each bind fills
 * in the author name, the comment text, a relative time and the avatar, and stores the position in
 * the Tags of the row layout and the avatar. The click handlers read those Tags to find the
 * comment in _items. A row tap opens the author's profile, and an avatar tap shows the profile
 * image full screen. UpdateItem swaps in a new list and redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class PostDetailAdapter : BaseAdapter<CommentModel>
    {
        private List<CommentModel> _items;
        private Activity _context;

        public PostDetailAdapter(List<CommentModel> items, Activity context)
        {
            try
            {
                _items = items;
                _context = context;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Throws when _items is null, unlike the indexer below, which returns null in that case.
        /// </summary>
        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public override CommentModel this[int index]
        {
            get
            {
                if (_items != null)
                    return _items[index];
                return null;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read before the try block, so an out-of-range position throws to the ListView rather
            // than being logged.
            var comment = _items[position];
            View view = convertView;
            try
            {
                CommentListHolder holder = null;
                if (view != null)
                {
                    // The as-cast yields null for a view tagged with anything else, which falls
                    // through to inflating a fresh row.
                    holder = view.Tag as CommentListHolder;
                }
                if (holder == null)
                {
                    holder = new CommentListHolder();                    
                    // Inflating with a null root means the root layout_ attributes of the row are
                    // not resolved against the parent.
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.activity_feed_comment_list_item, null);
                       holder.userDp = view.FindViewById<ImageView>(Resource.Id.userDP);
                       holder.userNameTxt = view.FindViewById<TextView>(Resource.Id.userNameTxt);
                       holder.UserCommentTxt = view.FindViewById<TextView>(Resource.Id.comment_body);
                       holder.userCommentTimeTxt = view.FindViewById<TextView>(Resource.Id.postCommentTimeTxt);
                       holder.lytComment = view.FindViewById<LinearLayout>(Resource.Id.lytComment);
					   holder.userNameTxt.SetTypeface(FontFactory.GetRobotoMedium(_context), TypefaceStyle.Normal);
					   holder.UserCommentTxt.SetTypeface(FontFactory.GetRobotoLight(_context), TypefaceStyle.Normal);
					   holder.UserCommentTxt.SetLinkTextColor(Color.Black);
                		Android.Text.Util.Linkify.AddLinks(holder.UserCommentTxt, Android.Text.Util.MatchOptions.All);
					   holder.userCommentTimeTxt.SetTypeface(FontFactory.GetRobotoLight(_context), TypefaceStyle.Normal);
                       // Storing the holder in the Tag lets later calls reuse the row without
                       // repeating the FindViewById lookups.
                       view.Tag = holder;
                       // Handlers are wired only when a row is first inflated, so a recycled row
                       // never gains a second subscription. The -= before each += also guards
                       // against repeats.
                       holder.lytComment.Click -= lytComment_Click;
                       holder.lytComment.Click += lytComment_Click;
                        holder.userDp.Click -= HolderComment_userDp_Click;
                       holder.userDp.Click += HolderComment_userDp_Click;                   
                }

                var allCommentes = _items[position];
                holder.userNameTxt.Text = allCommentes.By.Name;
                holder.UserCommentTxt.Text = allCommentes.Comment;
                // UpdatedDate is converted to local time before it is turned into a relative time
                // string.
                holder.userCommentTimeTxt.Text = Utility.GetRelativeTimeComment(allCommentes.UpdatedDate.ToLocalTime());

                // The remote avatar is loaded only when the author has a non-empty
                // LocalProfileUrl; otherwise the placeholder helper fills the image.
                if (!string.IsNullOrEmpty(allCommentes.By.LocalProfileUrl))
                {
                    holder.userDp.Visibility = ViewStates.Visible;
                    Utils.SetRemoteImage(holder.userDp, allCommentes.By.LocalProfileUrl, true, true, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.RoundImage), 100, 0, 3);
                }
                else
                {
                    Utils.SetPlaceHolder(_context, holder.userDp);                
                }
                  // Both Tags are refreshed on every call because recycled rows move between
                  // positions. The click handlers rely on this to find the right comment.
                  holder.lytComment.Tag = position;
                holder.userDp.Tag = position;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return view;
        }

        private void lytComment_Click(object sender, EventArgs e)
        {
            try
            {
                LinearLayout lin = (LinearLayout)sender;
                int pos = (int)lin.Tag;
                var intent = new Intent(_context, typeof(UserProfileActivity));
                // Passes the comment author's Id under the key UserId.
                intent.PutExtra("UserId", _items[pos].By.Id);
                _context.StartActivity(intent);
                // The transition animation is applied right after the activity is started.
                Utils.EnterAnim(_context);
          
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void HolderComment_userDp_Click(object sender, EventArgs e)
        {
            try
            {
                ImageView img = (ImageView)sender;
                int position = (int)img.Tag;

                var temp = _items[position];
                // Guards against a missing comment or author. An empty LocalProfileUrl is still
                // passed on.
                if (temp != null && temp.By != null)
                    Utils.ToFullScreen(_context, temp.By.LocalProfileUrl);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps the caller's list reference instead of a copy, then tells the ListView to rebind
        /// every visible row.
        /// </summary>
        public void UpdateItem(List<CommentModel> _listComment)
        {
            try
            {
                _items = _listComment;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
        /// </summary>
        class CommentListHolder : Java.Lang.Object
        {
            public ImageView userDp { get; set; }
            public TextView userNameTxt { get; set; }
            public TextView UserCommentTxt { get; set; }
            public TextView userCommentTimeTxt { get; set; }
            public LinearLayout lytComment { get; set; }              
        }
    }
}
