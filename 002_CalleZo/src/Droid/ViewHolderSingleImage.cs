/*
 * Extends the shared post card with one image. Binding fills the common fields through the base
 * class, shows the first image and registers zoom on it. A tap on the image opens the full-screen
 * pager, and a tap on the card opens the post detail.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Com.Jalvatix.Zoomy;

namespace CalleZo.Droid
{
    public class ViewHolderSingleImage : BaseViewHolder, ITapListener
    {
        /// <summary>
        /// This class keeps its own context and post. BindData sets item here, and OnTap reads it.
        /// </summary>
        Activity context;
        Post item;
        Android.Support.V7.Widget.RecyclerView.Adapter adapter;

        #region Define Control
        public FeedImageView imgFeed1 { get; set; }
        public LinearLayout lnrMainSingle { get; set; }
        #endregion

        public ViewHolderSingleImage(View v, Activity context, Android.Support.V7.Widget.RecyclerView.Adapter adapter) : base(v, context, adapter)
        {
            try
            {
                this.context = context;
                this.adapter = adapter;

                // Get Control Click Event
                imgFeed1 = v.FindViewById<FeedImageView>(Resource.Id.imgFeed1);
                lnrMainSingle = v.FindViewById<LinearLayout>(Resource.Id.lnrMainSingle);

                lnrMainSingle.Click += LnrMainSingle_Click;
            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }

        /// <summary>
        /// Hides the base BindData instead of overriding it, so it runs only when called through
        /// this type. A post with no images throws on Images[0], which is logged after the base
        /// fields are already bound.
        /// </summary>
        public void BindData(Post item)
        {
            try
            {
                base.BindData(item);

                this.item = item;

                imgFeed1.SetImageObject(item.Images[0], ImageModeType.SINGLE);

                // Zoom is registered on every bind with this holder as tap listener, so a plain
                // tap on the image reaches OnTap.
                var builder = new Zoomy.Builder(context).Target(imgFeed1).Interpolator(new OvershootInterpolator()).TapListener(this);
                builder.Register();

                imgFeed1.Tag = this;
                lnrMainSingle.Tag = this;
            }
            catch (System.Exception e)
            {
                Utility.LogException(e);
            }
        }


        #region Click Event

        void LnrMainSingle_Click(object sender, EventArgs e)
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

        /// <summary>
        /// Opens the pager at index 0 with every image URL of the post. It does nothing when the
        /// list is null or empty.
        /// </summary>
        public void OnTap(View p0)
        {
            try
            {
                if (item.Images != null && item.Images.Count > 0)
                    ScaleImageView(item.Images.Select(x => x.url).ToList(), 0);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }


        }
        #endregion
    }
}
