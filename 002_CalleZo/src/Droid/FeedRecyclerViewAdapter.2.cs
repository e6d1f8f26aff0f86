/*
 * Shows feed posts in a RecyclerView through four holders built on BaseViewHolder: two images,
 * three or more images, a video, and text only. Each constructor looks up the row's child views
 * once and wires their click handlers. The adapter then calls BindData for each post, which runs
 * the base BindData, stores the post in the item field and fills the media views. Click handlers
 * read that stored post, so they act on the post most recently bound to a recycled holder. Image
 * taps call ScaleImageView with all image URLs and the tapped index, and taps on the row container
 * call NavigateDetailView. Every method catches exceptions and logs them through
 * Utility.LogException instead of letting them escape.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using static Android.Widget.TextView;
namespace CalleZo.Droid
{
	/// <summary>
	/// Holder for posts shown with two image slots, both inside a container that opens the post
	/// detail.
	/// </summary>
	public class ViewHolderTwoImage : BaseViewHolder
    {
        private Activity context;
        /// <summary>
        /// The post last passed to BindData. The click handlers read it because a recycled holder
        /// shows different posts over time.
        /// </summary>
        private Post item;
        public FeedImageView imgFeedTwo1 { get; set; }
        public FeedImageView imgFeedTwo2 { get; set; }
        public LinearLayout lnrMainTwo { get; set; }
        /// <summary>
        /// View lookups and event subscriptions run once per holder, not once per bind, so
        /// rebinding never stacks extra handlers. If a lookup fails and a subscription throws, the
        /// exception is logged and the views after it stay unwired.
        /// </summary>
        public ViewHolderTwoImage(View v, Activity context,   Android.Support.V7.Widget.RecyclerView.Adapter adapter) : base(v, context,adapter)
        {
            try
            {
                this.context = context;
                imgFeedTwo1 = v.FindViewById<FeedImageView>(Resource.Id.imgFeedTwo1);
                imgFeedTwo2 = v.FindViewById<FeedImageView>(Resource.Id.imgFeedTwo2);
                lnrMainTwo = v.FindViewById<LinearLayout>(Resource.Id.lnrMainTwo);

                imgFeedTwo1.Click += ImgFeedTwo1_Click;
                imgFeedTwo2.Click += ImgFeedTwo2_Click;
                lnrMainTwo.Click += LnrMainTwo_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// viewType picks the image mode: ITEM_TYPE_TWO_V gives TWO_P to both slots, and any other
        /// value gives TWO_L. Images[0] and Images[1] must exist. With fewer images the indexer
        /// throws, the exception is logged, and the remaining slots and tags keep whatever an
        /// earlier bind left.
        /// </summary>
        public void BindData(Post item, int viewType)
        {
            try
            {
                // The base overload runs before item is stored. If it throws, item still refers to
                // the previous post.
                BindData(item);
                this.item = item;
                if (viewType == FeedRecyclerViewAdapter.ITEM_TYPE_TWO_V)
                {
                    imgFeedTwo1.SetImageObject(item.Images[0],ImageModeType.TWO_P );
                    imgFeedTwo2.SetImageObject(item.Images[1], ImageModeType.TWO_P);
                }
                else
                {
                    imgFeedTwo1.SetImageObject(item.Images[0], ImageModeType.TWO_L);
                    imgFeedTwo2.SetImageObject(item.Images[1], ImageModeType.TWO_L);
                }

                // Each clickable view carries this holder as its Tag.
                imgFeedTwo1.Tag = this;
                imgFeedTwo2.Tag = this;
                lnrMainTwo.Tag = this;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the viewer on the whole URL list, starting at index 0. For example, a post with
        /// three images gives a three-URL list opened on the first one.
        /// </summary>
        private void ImgFeedTwo1_Click(object sender, EventArgs e)
        {
            try
            {
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 0);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Uses the same URL list as the first slot but opens it at index 1. The guard only checks
        /// that at least one image exists.
        /// </summary>
        private void ImgFeedTwo2_Click(object sender, EventArgs e)
        {
            try
            {
               
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Taps on the container itself go to the post detail through the base class.
        /// </summary>
        private void LnrMainTwo_Click(object sender, EventArgs e)
        {
            try
            {
               NavigateDetailView();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Holder for posts shown with three image slots, plus a "+N" counter for images beyond the
    /// third.
    /// </summary>
    public class ViewHolderThreeImage : BaseViewHolder
    {
        private Activity context;
        private Post item;
        public FeedImageView imgFeedThree1 { get; set; }
        public FeedImageView imgFeedThree2 { get; set; }
        public FeedImageView imgFeedThree3 { get; set; }
        public TextView txtMoreNumberofPhotos { get; set; }
        public LinearLayout lnrMainThree { get; set; }

        public ViewHolderThreeImage(View v, Activity context, Android.Support.V7.Widget.RecyclerView.Adapter adapter) : base(v, context,adapter)
        {
            try
            {
                this.context = context;
                imgFeedThree1 = v.FindViewById<FeedImageView>(Resource.Id.imgFeedThree1);
                imgFeedThree2 = v.FindViewById<FeedImageView>(Resource.Id.imgFeedThree2);
                imgFeedThree3 = v.FindViewById<FeedImageView>(Resource.Id.imgFeedThree3);
                txtMoreNumberofPhotos = v.FindViewById<TextView>(Resource.Id.txtMoreNumberofPhotos);
                lnrMainThree = v.FindViewById<LinearLayout>(Resource.Id.lnrMainThree);

                imgFeedThree1.Click += ImgFeedThree1_Click;
                imgFeedThree2.Click += ImgFeedThree2_Click;
                imgFeedThree3.Click += ImgFeedThree3_Click;
                lnrMainThree.Click += LnrMainThree_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// ITEM_TYPE_THREE_V and ITEM_TYPE_FOUR_V both use THREE_P, and any other type uses
        /// THREE_L. Images[0] through Images[2] must exist. Otherwise the exception is logged and
        /// binding stops at the first missing index.
        /// </summary>
        public void BindData(Post item, int viewType)
        {
            try
            {
                BindData(item);
                this.item = item;
                if (viewType == FeedRecyclerViewAdapter.ITEM_TYPE_THREE_V || viewType == FeedRecyclerViewAdapter.ITEM_TYPE_FOUR_V)
                {

                    imgFeedThree1.SetImageObject(item.Images[0], ImageModeType.THREE_P);
                    imgFeedThree2.SetImageObject(item.Images[1], ImageModeType.THREE_P);
                    imgFeedThree3.SetImageObject(item.Images[2], ImageModeType.THREE_P);
                }
                else
                {
                    imgFeedThree1.SetImageObject(item.Images[0],  ImageModeType.THREE_L);
                    imgFeedThree2.SetImageObject(item.Images[1],  ImageModeType.THREE_L);
                    imgFeedThree3.SetImageObject(item.Images[2],  ImageModeType.THREE_L);
                }

                // The counter shows how many images are not displayed: five images give "+2". With
                // three or fewer images it is set to Gone. This matters because a recycled holder
                // may still be showing the counter from an earlier post.
                if (item.Images.Count > 3)
                {
                    txtMoreNumberofPhotos.Visibility = ViewStates.Visible;
                    txtMoreNumberofPhotos.Text = string.Format("+{0}", (item.Images.Count - 3).ToString());
                }
                else
                {
                    txtMoreNumberofPhotos.Visibility = ViewStates.Gone;
                }

                imgFeedThree1.Tag = this;
                imgFeedThree2.Tag = this;
                imgFeedThree3.Tag = this;
                lnrMainThree.Tag = this;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the full URL list at index 0, the first slot.
        /// </summary>
        private void ImgFeedThree1_Click(object sender, EventArgs e)
        {
            try
            {
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 0);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the full URL list at index 1, the second slot.
        /// </summary>
        private void ImgFeedThree2_Click(object sender, EventArgs e)
        {
            try
            {
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the full URL list at index 2, the third slot. The guard checks only that at least
        /// one image exists.
        /// </summary>
        private void ImgFeedThree3_Click(object sender, EventArgs e)
        {
            try
            {
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 2);
                }
               
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Taps on the container itself go to the post detail.
        /// </summary>
        private void LnrMainThree_Click(object sender, EventArgs e)
        {
            try
            {
                NavigateDetailView();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Holder for video posts. Only the first entry of Videos is used.
    /// </summary>
    public class ViewHolderVideo : BaseViewHolder
    {
        private Activity context;
        private Post item;
        public RelativeLayout relVideo { get; set; }
        public ImageView imgVideoThumbnail { get; set; }
        public ImageView imgPlay { get; set; }
        public LinearLayout lnrMainVideo { get; set; }
        public ViewHolderVideo(View v, Activity context, Android.Support.V7.Widget.RecyclerView.Adapter adapter) : base(v, context,adapter)
        {
            try
            {
                this.context = context;
                relVideo = v.FindViewById<RelativeLayout>(Resource.Id.relVideo);
                imgVideoThumbnail = v.FindViewById<ImageView>(Resource.Id.imgVideoThumbnail);
                imgPlay = v.FindViewById<ImageView>(Resource.Id.imgPlay);
                lnrMainVideo = v.FindViewById<LinearLayout>(Resource.Id.lnrMainVideo);
                relVideo.Click += RelVideo_Click;
                lnrMainVideo.Click += LnrMainVideo_Click;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Hides the video area when Videos is null or empty. Otherwise it loads the first video's
        /// thumbnail, with user_default as the fallback drawable, and shows the area. The hide
        /// branch also resets a recycled holder that earlier showed a video.
        /// </summary>
        public void BindData(Post item)
        {
            try
            {

                base.BindData(item);
                this.item = item;
                if (item.Videos != null && item.Videos.Count > 0)
                {
                    // The thumbnail path is appended to a fixed image base address, and the same
                    // string is written to standard error before loading.
                    Console.Error.WriteLine("video thumbnail -->{0}", "http://api.socialnetwork.example/images/" + item.Videos[0].VideoThumbnail);
                    Utils.SetRemoteImage(imgVideoThumbnail, "http://api.socialnetwork.example/images/" + item.Videos[0].VideoThumbnail, false, false, ContextCompat.GetDrawable(context, Resource.Drawable.user_default), 0, 0, 3, 0, null);
                    
                    // Sets the height to the screen width in pixels. On a 1080-pixel-wide screen,
                    // for example, the area becomes 1080 pixels tall.
                    relVideo.LayoutParameters.Height = context.Resources.DisplayMetrics.WidthPixels;
                    relVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    relVideo.Visibility = ViewStates.Gone;
                }
                relVideo.Tag = this;
                lnrMainVideo.Tag = this;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Starts PostVideoPlayerActivity with the first video's URL in the "VideoUri" extra. A
        /// null first entry shows the invalidvideourl alert with an ok button instead. The area is
        /// only visible when Videos has at least one entry, because BindData hides it otherwise.
        /// </summary>
        private void RelVideo_Click(object sender, EventArgs e)
        {
            try
            {
                if (item.Videos[0] != null)
                {
                    Intent intent = new Intent(context, typeof(PostVideoPlayerActivity));
                    intent.PutExtra("VideoUri", item.Videos[0].VideoUrl);
                    context.StartActivity(intent);

                }
                else
                {
                    Utils.ShowAlert(context, "", context.Resources.GetString(Resource.String.invalidvideourl), "", null, context.Resources.GetString(Resource.String.ok));
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Taps on the outer container go to the post detail.
        /// </summary>
        private void LnrMainVideo_Click(object sender, EventArgs e)
        {
            try
            {
                NavigateDetailView();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Holder for text-only posts. It also implements ITapListener, whose OnTap opens the post's
    /// images starting from the first.
    /// </summary>
    public class ViewHolderText : BaseViewHolder, Com.Jalvatix.Zoomy.ITapListener
    {
        private Activity context;
        private Post item;
        Android.Support.V7.Widget.RecyclerView.Adapter adapter;
        public LinearLayout lnrMainNormal { get; set; }

        public ViewHolderText(View v, Activity context, Android.Support.V7.Widget.RecyclerView.Adapter adapter) : base(v, context,adapter)
        {
            try
            {
                this.context = context;
                this.adapter = adapter;
                lnrMainNormal = v.FindViewById<LinearLayout>(Resource.Id.lnrMainNormal);
                lnrMainNormal.Click += LnrMainSingle_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Binds only the base content and the container tag. There are no media views to fill.
        /// </summary>
        public void BindData(Post item)
        {
            try
            {

                base.BindData(item);
                this.item = item;
                lnrMainNormal.Tag = this;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void LnrMainSingle_Click(object sender, EventArgs e)
        {
            try
            {
                NavigateDetailView();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Called through ITapListener. The tapped view is ignored, and all image URLs open at
        /// index 0 when the post has any images.
        /// </summary>
        public void OnTap(View p0)
        {
            try
            {
                
                if (item.Images != null && item.Images.Count > 0)
                {
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 0);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
