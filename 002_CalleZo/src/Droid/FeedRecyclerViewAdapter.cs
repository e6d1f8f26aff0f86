/*
 * Binds a list of Post objects to a RecyclerView and picks a row layout for each post from its
 * media. GetItemViewType maps each position to one of the static view-type ids. Videos come first,
 * then image posts, split by image count and by whether the first image is wider than tall;
 * positions with no matching post get View_Loader. OnCreateViewHolder inflates the layout and
 * holder for that id, and OnBindViewHolder passes the post to the holder's BindData and records
 * its index. UpdateItems and UpdateItem replace data and redraw everything; a nested header holder
 * shows meeting details and an empty-feed notice.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Support.V7.Widget;

namespace CalleZo.Droid
{
    public class FeedRecyclerViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Public and reassigned by UpdateItems; every count and view-type decision reads it
        /// directly.
        /// </summary>
        public List<Post> _lstFeedItems;
        private Activity _context;
        private Android.Support.V4.App.Fragment _fragment;
		/// <summary>
		/// View-type ids shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder. They
		/// are mutable statics, so a change applies to every adapter. View_Header also serves as
		/// the one-row count in ItemCount and as the offset in Isfooter.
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
        /// <summary>
        /// When true, GetItemViewType skips the footer loader check; UpdateItem overwrites it.
        /// </summary>
        public bool _isFromDetail;

        public FeedRecyclerViewAdapter(Activity context, List<Post> lstFeedItems, Android.Support.V4.App.Fragment fragment, bool isFromDetail = false)
        {
            try
            {
                this._context = context;
                this._lstFeedItems = lstFeedItems;
                this._fragment = fragment;
                this._isFromDetail = isFromDetail;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", ".ctor", 51);
            }
        }
        /// <summary>
        /// Wraps the View_Loader row; OnBindViewHolder only makes its container visible.
        /// </summary>
        private class LoaderHolder : RecyclerView.ViewHolder
        {
            public LinearLayout lnrLoader { get; set; }
            public LoaderHolder(View v) : base(v)
            {
                lnrLoader = v.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
            }
        }

        /// <summary>
        /// Wraps the header_author_card layout. Its constructor styles the views once, and BindData
        /// sets meeting and empty-state content on each bind.
        /// </summary>
        private class HeaderHolder : RecyclerView.ViewHolder
        {
            public ImageView imgWritePost { get; set; }
            public TextView txtWritePost { get; set; }
            public ImageView imgVideo { get; set; }
            public ImageView imgCamera { get; set; }
            public RelativeLayout relWritePost { get; set; }
            public TextView txtEventDateIcon { get; set; }
            public TextView txtEventDate { get; set; }
            public LinearLayout lnrEventLocation { get; set; }
            public TextView txtEventLocationIcon { get; set; }
            public TextView txtEventLocation { get; set; }
            public ImageView imgHeader { get; set; }
            public ImageView imgAddPost { get; set; }
            public ImageView imgArrow { get; set; }
            public TextView txt_EmptyView { get; set; }
            public LinearLayout lyt_EmptyView { get; set; }
            public LinearLayout lnrEventDetail { get; set; }
            public LinearLayout lnrEventDate { get; set; }
            private Activity activity;
            /// <summary>
            /// All lookups and styling happen once per created holder. The add and arrow icons and
            /// the icon-font labels are tinted with Utils.TopNavBackgroundColor.
            /// </summary>
            public HeaderHolder(View v, Activity activity) : base(v)
            {
                try
                {
                    this.activity = activity;
                    imgWritePost = v.FindViewById<ImageView>(Resource.Id.imgWritePost);
                    txtWritePost = v.FindViewById<TextView>(Resource.Id.txtWritePost);
                    imgVideo = v.FindViewById<ImageView>(Resource.Id.imgVideo);
                    imgCamera = v.FindViewById<ImageView>(Resource.Id.imgCamera);
                    relWritePost = v.FindViewById<RelativeLayout>(Resource.Id.relWritePost);
                    txtEventDate = v.FindViewById<TextView>(Resource.Id.txtEventDate);
                    txtEventDateIcon = v.FindViewById<TextView>(Resource.Id.txtEventDateIcon);
                    lnrEventDate = v.FindViewById<LinearLayout>(Resource.Id.lnrEventDate);
                    lnrEventLocation = v.FindViewById<LinearLayout>(Resource.Id.lnrEventLocation);
                    txtEventLocation = v.FindViewById<TextView>(Resource.Id.txtEventLocation);
                    txt_EmptyView = v.FindViewById<TextView>(Resource.Id.txt_EmptyView);
                    imgHeader = v.FindViewById<ImageView>(Resource.Id.imgHeader);
                    imgAddPost = v.FindViewById<ImageView>(Resource.Id.imgAddPost);
                    imgArrow = v.FindViewById<ImageView>(Resource.Id.imgArrow);
                    lyt_EmptyView = v.FindViewById<LinearLayout>(Resource.Id.lyt_EmptyView);
                    txtEventLocationIcon = v.FindViewById<TextView>(Resource.Id.txtEventLocationIcon);
                    lnrEventDetail = v.FindViewById<LinearLayout>(Resource.Id.lnrEventDetail);
                    imgAddPost.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                    imgArrow.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                    // Starts hidden; BindData toggles the enclosing lyt_EmptyView, not this text
                    // view.
                    txt_EmptyView.Visibility = ViewStates.Gone;
                    txt_EmptyView.SetTypeface(FontFactory.GetRobotoLight(activity), TypefaceStyle.Normal);
                    txt_EmptyView.SetTextColor(activity.Resources.GetColor(Resource.Color.message_name));
                    txtEventDate.SetTypeface(FontFactory.GetRobotoLight(activity), TypefaceStyle.Normal);
                    txtEventDateIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    txtEventLocation.SetTypeface(FontFactory.GetRobotoLight(activity), TypefaceStyle.Normal);
                    txtEventLocationIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    txtEventDateIcon.SetTextColor(Utils.TopNavBackgroundColor);
                    txtEventLocationIcon.SetTextColor(Utils.TopNavBackgroundColor);
                    txtEventDate.SetTextColor(activity.Resources.GetColor(Resource.Color.information_key_color));
                    txtEventLocation.SetTextColor(activity.Resources.GetColor(Resource.Color.information_key_color));
                    // Attached once per holder, so rebinding does not add more handlers.
                    relWritePost.Click += RelWritePost_Click;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", ".ctor", 345);
                }
            }

            /// <summary>
            /// FeedCount is the number of posts; 0 makes the empty-state layout visible and any
            /// other value hides it.
            /// </summary>
            public void BindData(int FeedCount)
            {
                try
                {
                    // Settings.Meeting is read on each bind. When present, its date is shown as
                    // abbreviated month, day and year in local time, and its street, city and
                    // state are joined by commas with no spaces.
                    if (Settings.Meeting != null)
                    {
                        lnrEventDetail.Visibility = ViewStates.Visible;
                        txtEventDateIcon.Text = Strings.GetString("Clock");
                        txtEventLocationIcon.Text = Strings.GetString("Location");
                        txtEventDate.Text = String.Format("{0:MMM dd yyyy}", Settings.Meeting.MeetingDate.ToLocalTime());
                        txtEventLocation.Text = $"{Settings.Meeting.StreetAddress},{Settings.Meeting.City},{Settings.Meeting.State}";
                    }
                    else
                    {
                        lnrEventDetail.Visibility = ViewStates.Gone;
                    }

                    lnrEventDetail.Visibility = ViewStates.Gone;

                    if (FeedCount == 0)
                    {
                        lyt_EmptyView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        lyt_EmptyView.Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", "BindData", 377);
                }
            }

            /// <summary>
            /// Opens WritePostActivity from the holder's activity and runs Utils.EnterAnim on it.
            /// </summary>
            private void RelWritePost_Click(object sender, EventArgs e)
            {
                try
                {
                    activity.StartActivity(typeof(WritePostActivity));
                    Utils.EnterAnim(activity);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", "RelWritePost_Click", 390);
                }
            }
        }
        /// <summary>
        /// With a fragment, an empty list still reports one row because View_Header is 1;
        /// GetItemViewType(0) then returns View_Loader, so that row is a loader row. Without a
        /// fragment the count is exactly the number of posts, zero included.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_fragment != null)
                {
                    if (_lstFeedItems.Count > 0)
                        return _lstFeedItems.Count;
                    else
                        return View_Header;
                }

                return _lstFeedItems.Count;
            }
        }
        /// <summary>
        /// Header and loader rows return early; every post row ends with its index stored on the
        /// holder.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var count = GetItemViewType(position);
                // Subtracting zero leaves the post index equal to the adapter position.
                int actualpos = position - 0;
                // OnCreateViewHolder built the holder for this same type, so each cast matches. A
                // mismatch would yield null and the resulting exception would be logged by the
                // catch. Three- and four-image posts share ViewHolderThreeImage, and the view type
                // is passed so that holder can tell them apart.
                if (count == View_Header)
                {
                    (holder as HeaderHolder).BindData(_lstFeedItems.Count);
                    return;
                }
                else if (count == ITEM_TYPE_SINGLE)
                {
                    (holder as ViewHolderSingleImage).BindData(_lstFeedItems[actualpos]);
                }
                else if (count == ITEM_TYPE_TWO_H || count == ITEM_TYPE_TWO_V)
                {
                    (holder as ViewHolderTwoImage).BindData(_lstFeedItems[actualpos], count);
                }
                else if (count == ITEM_TYPE_THREE_H || count == ITEM_TYPE_THREE_V || count == ITEM_TYPE_FOUR_H || count == ITEM_TYPE_FOUR_V)
                {
                    (holder as ViewHolderThreeImage).BindData(_lstFeedItems[actualpos], count);
                }
                else if (count == ITEM_TYPE_NORMAL)
                {
                    (holder as ViewHolderText).BindData(_lstFeedItems[actualpos]);
                }
                else if (count == ITEM_TYPE_VIDEO)
                {
                    (holder as ViewHolderVideo).BindData(_lstFeedItems[actualpos]);
                }
                else
                {
                    // Any type not matched above, View_Loader included, is treated as a loader
                    // row.
                    LoaderHolder vh = (holder as LoaderHolder);
                    vh.lnrLoader.Visibility = ViewStates.Visible;
                    return;

                }
                (holder as BaseViewHolder).itemPosition = actualpos;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", "OnBindViewHolder", 117);
            }
        }
        /// <summary>
        /// Each view type gets its own layout and holder. Three- and four-image types share a
        /// layout per orientation and the ViewHolderThreeImage class; any unlisted id falls back to
        /// the loader layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View v;
            if (viewType == View_Header)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.header_author_card, parent, false);

                // The header holder gets the adapter's activity rather than parent.Context; it
                // uses that activity for fonts, colours and starting WritePostActivity.
                return new HeaderHolder(v, _context);
            }
            else if (viewType == ITEM_TYPE_SINGLE)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_1, parent, false);

                // Post holders also receive this adapter.
                return new ViewHolderSingleImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_TWO_H)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_2_h, parent, false);

                return new ViewHolderTwoImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_TWO_V)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_2_v, parent, false);

                return new ViewHolderTwoImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_THREE_H)
            {
                // The three-image and four-image horizontal types inflate the same layout.
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_3_h_4_h, parent, false);

                return new ViewHolderThreeImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_THREE_V)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_3_v_4_v, parent, false);

                return new ViewHolderThreeImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_FOUR_H)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_3_h_4_h, parent, false);

                return new ViewHolderThreeImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_FOUR_V)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_3_v_4_v, parent, false);

                return new ViewHolderThreeImage(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_NORMAL)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_text, parent, false);

                return new ViewHolderText(v, _context, this);
            }
            else if (viewType == ITEM_TYPE_VIDEO)
            {
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_feed_image_video, parent, false);

                return new ViewHolderVideo(v, _context, this);
            }
            else
            {
                // Every other id, View_Loader included, gets the loader row.
                v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_loader, parent, false);

                return new LoaderHolder(v);
            }
        }

        /// <summary>
        /// Order matters: the footer check runs first, then videos, which win over images when a
        /// post has both.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int actualPosition = position - 0;

            // Applies only to a non-empty list and only when _isFromDetail is false.
            if (_lstFeedItems.Count > 0 && Isfooter(position) && !_isFromDetail)
            {
                return View_Loader;
            }
            else if (actualPosition < _lstFeedItems.Count && _lstFeedItems[actualPosition].Videos != null && _lstFeedItems[actualPosition].Videos.Count > 0)
            {
                return ITEM_TYPE_VIDEO;
            }
            else if (actualPosition < _lstFeedItems.Count && _lstFeedItems[actualPosition].Images != null)
            {
                // The first image's sides pick the orientation. For example, w 800 and h 600 gives
                // ITEM_TYPE_TWO_H in a two-image post, while w 600 and h 600 gives the vertical
                // type, because equal sides do not count as wider.
                List<ImagesPost> lstItems = _lstFeedItems[actualPosition].Images;
                // One image maps to single, two to the two-image types, three to the three-image
                // types, and four or more to the four-image types.
                if (lstItems.Count == 1)
                {
                    return ITEM_TYPE_SINGLE;
                }
                else if (lstItems.Count == 2)
                {
                    ImagesPost objImage = lstItems[0];
                    if (objImage.w > objImage.h)
                        return ITEM_TYPE_TWO_H;
                    else
                        return ITEM_TYPE_TWO_V;
                }
                else if (lstItems.Count == 3)
                {
                    ImagesPost objImage = lstItems[0];
                    if (objImage.w > objImage.h)
                        return ITEM_TYPE_THREE_H;
                    else
                        return ITEM_TYPE_THREE_V;
                }
                else if (lstItems.Count > 3)
                {
                    ImagesPost objImage = lstItems[0];
                    if (objImage.w > objImage.h)
                        return ITEM_TYPE_FOUR_H;
                    else
                        return ITEM_TYPE_FOUR_V;
                }
            }
            else
            {
                // Reached for a position past the end of the list, or for a post with no videos
                // and a null Images list.
                return View_Loader;
            }

            // Reached for a post whose Images list is non-null but empty.
            return ITEM_TYPE_NORMAL;
        }

        /// <summary>
        /// Replaces the list reference and redraws all rows without any diffing.
        /// </summary>
        public void UpdateItems(List<Post> _list)
        {
            try
            {
                _lstFeedItems = _list;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", "UpdateItems", 247);
            }
        }

        /// <summary>
        /// Overwrites the post at index 0 and sets _isFromDetail; with an empty list the index
        /// throws and the exception is logged instead of propagating.
        /// </summary>
        public void UpdateItem(Post objPost, bool isFromDetail = false)
        {
            try
            {
                _isFromDetail = isFromDetail;
                _lstFeedItems[0]= objPost;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Activity Feed/FeedRecyclerViewAdapter.cs", "UpdateItem", 260);
            }
        }

        /// <summary>
        /// True when position equals the post count plus View_Header, e.g. position 6 for five
        /// posts.
        /// </summary>
        public bool Isfooter(int position)
        {
            return position == _lstFeedItems.Count + View_Header;
        }
    }
}
