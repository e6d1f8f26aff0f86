/*
 * Displays one image from a feed post, sizing itself from the screen's pixel dimensions and the
 * post's stored image size, then loading the picture with Picasso. A caller passes the post image
 * and a layout mode to SetImageObject. adjustImageAspect rewrites this view's layout parameters,
 * and in some modes its parent's, then hands the chosen width to SetImageUrlWidthHeight. That
 * method paints the post colour as the background and builds the request URL for setImageUrl,
 * which stores it and starts the Picasso load into this view. After each layout pass,
 * loadImageIfNecessary shows the default resource, or nothing, when no URL has been stored.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class FeedImageView : ImageView
    {
        ResponseObserver mObserver;
        /// <summary>
        /// Last URL passed to setImageUrl; when it is null or empty, a sized layout pass falls back
        /// to the default image.
        /// </summary>
        string mUrl;
        /// <summary>
        /// Drawable resource id for the no-URL case; 0 means none, so the bitmap is cleared
        /// instead.
        /// </summary>
        int mDefaultImageId;
        int mErrorImageId;
        /// <summary>
        /// Post image whose w, h, url and color drive sizing and the request; assigned before
        /// adjustImageAspect because SetImageUrlWidthHeight reads it.
        /// </summary>
        ImagesPost objImage;
        /// <summary>
        /// Callback contract with one method for a failed load and one for a successful load.
        /// </summary>
        public interface ResponseObserver
        {
            void OnError();
            void OnSuccess();
        }

        public void setResponseObserver(ResponseObserver observer)
        {
            mObserver = observer;
        }

        public FeedImageView(Context context) : this(context, null)
        {
        }

        public FeedImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public FeedImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            //do nothing
        }

        /// <summary>
        /// Entry point for sizing and loading: the image is stored first so the URL builder reached
        /// at the end of adjustImageAspect can use it.
        /// </summary>
        public void SetImageObject(ImagesPost objImage, ImageModeType imgCount)
        {
            this.objImage = objImage;
            adjustImageAspect(objImage.w, objImage.h, imgCount);
        }

        public void setImageUrl(String url)
        {
            mUrl = url;
            // Uses the application context, so the request is not bound to an activity; Picasso
            // decodes the result and sets it on this view.
            Picasso.With(Android.App.Application.Context.ApplicationContext).Load(url).Into(this);
        }

        public void setDefaultImageResId(int defaultImage)
        {
            mDefaultImageId = defaultImage;
        }

        public void setErrorImageResId(int errorImage)
        {
            mErrorImageId = errorImage;
        }

        private bool IsInLayoutPass;
        /// <summary>
        /// Runs after every layout. It returns while the view still has no size (both 0) unless
        /// both layout dimensions are WrapContent. Otherwise, with no URL stored, it shows the
        /// default image; with a URL present it does nothing more, since setImageUrl has already
        /// started the load.
        /// </summary>
        private void loadImageIfNecessary(bool isInLayoutPass)
        {
            IsInLayoutPass = isInLayoutPass;
            int width = Width;
            int height = Height;

            bool wrapWidth = false, wrapHeight = false;
            if (LayoutParameters != null)
            {
                wrapWidth = LayoutParameters.Height == ViewGroup.LayoutParams.WrapContent;
                wrapHeight = LayoutParameters.Width == ViewGroup.LayoutParams.WrapContent;
            }

            // if the view's bounds aren't known yet, and this is not a wrap-content/wrap-content
            // view, hold off on loading the image.
            bool isFullyWrapContent = wrapWidth && wrapHeight;
            if (width == 0 && height == 0 && !isFullyWrapContent)
            {
                return;
            }

            // if the URL to be loaded in this view is empty, clear the
            // currently loaded image.
            if (TextUtils.IsEmpty(mUrl))
            {
                setDefaultImageOrNull();
                return;
            }
        }

        private void setDefaultImageOrNull()
        {
            // A resource id of 0 counts as no default, so the bitmap is cleared to null rather
            // than loading a missing resource.
            if (mDefaultImageId != 0)
            {
                SetImageResource(mDefaultImageId);
            }
            else
            {
                SetImageBitmap(null);
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Called after the base layout so Width and Height hold the new bounds.
            loadImageIfNecessary(true);
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
        }

        protected override void DrawableStateChanged()
        {
            base.DrawableStateChanged();
            // Redraws so state-dependent drawables, such as pressed or focused states, show their
            // new state.
            Invalidate();
        }

        /// <summary>
        /// Sizes the view by mode from the screen's pixel width rather than the parent's. It
        /// returns early when either source dimension is 0, which also keeps the integer divisions
        /// by bWidth from throwing. SINGLE, TWO_P and TWO_L request the image even with other
        /// parameter types. THREE_P and THREE_L request it only for LinearLayout or RelativeLayout
        /// parameters.
        /// </summary>
        private void adjustImageAspect(int bWidth, int bHeight, ImageModeType imageModeType)
        {
            if (bWidth == 0 || bHeight == 0)
            {
                return;
            }
            DisplayMetrics displayMetrics = Resources.DisplayMetrics;

            int width = displayMetrics.WidthPixels;
            int height = displayMetrics.HeightPixels;

            if (imageModeType == ImageModeType.SINGLE)
            {
                // Integer arithmetic multiplies before dividing, so the result truncates: a 1080
                // px screen and an 800×600 image give 1080*600/800 = 810.
                int nh = (int)(width * bHeight / bWidth);
                if (LayoutParameters is LinearLayout.LayoutParams)
                {
                    LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                    lp.Width = width;
                    lp.Height = nh;
                    // Reassigning LayoutParameters makes the view request a new layout at the
                    // changed size.
                    LayoutParameters = lp;
                }
                SetImageUrlWidthHeight(width);
            }
            else if (imageModeType == ImageModeType.TWO_P)
            {

                // Two portrait images share the screen: each is half as wide (540 px on a 1080 px
                // screen) and 1.37 times as tall (739 px).
                int newImageWidth = (int)(width * 0.50);
                int hiegt = (int)(newImageWidth * 1.370);




                if (LayoutParameters is LinearLayout.LayoutParams)
                {

                    // The post_ph1 slot changes only its width and keeps its layout height; other
                    // slots take both the half width and the fixed 1.37 ratio height.
                    if (Id == Resource.Id.post_ph1_imageView)
                    {
                        int nh = (int)(newImageWidth * bHeight / bWidth);
                        LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                        lp.Width = newImageWidth;
                        LayoutParameters = lp;

                    }
                    else
                    {
                        LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                        lp.Width = newImageWidth;
                        lp.Height = hiegt;
                        LayoutParameters = lp;
                    }

                }

                SetImageUrlWidthHeight(newImageWidth);
            }
            else if (imageModeType == ImageModeType.THREE_P)
            {
                if (LayoutParameters is LinearLayout.LayoutParams)
                {
                    // The large image takes 60 percent of the screen width (648 of 1080 px) and 45
                    // percent of its height. The post_phl slot instead resizes its parent
                    // LinearLayout to the remaining 40 percent (432 px) and requests the image at
                    // that width.
                    int newImageWidth = (int)(width * 0.60);
                    if (Id == Resource.Id.post_phl_imageView)
                    {
                        LinearLayout.LayoutParams linearLayoutParams = (LinearLayout.LayoutParams)((LinearLayout)Parent).LayoutParameters;
                        linearLayoutParams.Width = width - newImageWidth;
                        ((LinearLayout)Parent).LayoutParameters = linearLayoutParams;

                        SetImageUrlWidthHeight(linearLayoutParams.Width);
                    }
                    else
                    {
                        LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                        lp.Width = newImageWidth;
                        lp.Height = (int)(height * 0.45);
                        LayoutParameters = lp;
                        SetImageUrlWidthHeight(lp.Width);
                    }
                }
                else if (LayoutParameters is RelativeLayout.LayoutParams)
                {
                    int newImageWidth = (int)(width * 0.60);
                    // The parent is a RelativeLayout, but its own parameters are cast to
                    // LinearLayout.LayoutParams, so this path expects that RelativeLayout to sit
                    // inside a LinearLayout.
                    LinearLayout.LayoutParams linearLayoutParams = (LinearLayout.LayoutParams)((RelativeLayout)Parent).LayoutParameters;
                    linearLayoutParams.Width = width - newImageWidth;
                    ((RelativeLayout)Parent).LayoutParameters = linearLayoutParams;

                    SetImageUrlWidthHeight(linearLayoutParams.Width);
                }
            }
            else if (imageModeType == ImageModeType.TWO_L)
            {

                // Landscape pair stacked at full width, each half the screen width tall, e.g.
                // 1080×540.
                int newImageWidth = width / 2;
                if (LayoutParameters is LinearLayout.LayoutParams)
                {
                    LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                    lp.Width = width;
                    lp.Height = newImageWidth;
                    LayoutParameters = lp;
                }
                SetImageUrlWidthHeight(width);

            }
            else if (imageModeType == ImageModeType.THREE_L)
            {
                int newImageWidth = width / 2;
                if (LayoutParameters is LinearLayout.LayoutParams)
                {
                    if (Id == Resource.Id.post_phl_imageView)
                    {

                        // The post_phl slot is half the screen wide but uses the full-width aspect
                        // height, and its parent row is given that same height so both line up.
                        int nh = (int)(width * bHeight / bWidth);
                        LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                        lp.Width = newImageWidth;
                        lp.Height = nh;
                        LayoutParameters = lp;

                        LinearLayout ll = ((LinearLayout)Parent);
                        LinearLayout.LayoutParams lp2 = (LinearLayout.LayoutParams)ll.LayoutParameters;
                        lp2.Height = nh;
                        ll.LayoutParameters = lp2;

                        SetImageUrlWidthHeight(lp.Width);
                    }
                    else
                    {
                        int nh = (int)(width * bHeight / bWidth);
                        LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)LayoutParameters;
                        lp.Width = width;
                        lp.Height = nh;
                        LayoutParameters = lp;

                        SetImageUrlWidthHeight(lp.Width);
                    }




                }
                else if (LayoutParameters is RelativeLayout.LayoutParams)
                {
                    // A RelativeLayout-hosted slot resizes its parent to half the screen width and
                    // requests the image at that width.
                    LinearLayout.LayoutParams linearLayoutParams = (LinearLayout.LayoutParams)((RelativeLayout)Parent).LayoutParameters;
                    linearLayoutParams.Width = newImageWidth;
                    ((RelativeLayout)Parent).LayoutParameters = linearLayoutParams;

                    SetImageUrlWidthHeight(linearLayoutParams.Width);
                }


            }


        }

        /// <summary>
        /// Paints the post colour as the background while loading, then builds the URL. A value
        /// already containing "http" is used as is; otherwise it is appended to the fixed image
        /// base address with a ?w= query giving the target pixel width, e.g. w=540 for a TWO_P
        /// slot. Any exception, such as a colour string Color.ParseColor rejects, is logged, and no
        /// image is requested.
        /// </summary>
        private void SetImageUrlWidthHeight(int w)
        {
            try
            {

                this.SetBackgroundColor(Color.ParseColor(objImage.color));

                string _url = objImage.url;

                if (!objImage.url.Contains("http"))
                    _url = string.Format("{0}{1}?w={2}", "http://api.socialnetwork.example/images/", objImage.url, w);

                setImageUrl(_url);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


    }
}
