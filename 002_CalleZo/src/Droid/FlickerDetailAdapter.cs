/*
 * Pages a list of Flickr photo objects in a ViewPager, one full-screen page per photo.
 * InstantiateItem inflates FlickAlbumFullScreenImage, adds it to the container and returns it as
 * the page key. For that reason, IsViewFromObject and DestroyItem both treat the key as the
 * layout's root LinearLayout. Images load through Picasso from each photo's url_m, but only when a
 * network is reported available.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class FlickerDetailAdapter : Android.Support.V4.View.PagerAdapter
    {
        private List<FlickrPhotoObject> listImages;
        private Activity context;
        private LayoutInflater mlayoutinflator;
        /// <summary>
        /// The inflater is fetched once from the activity and reused for every page.
        /// </summary>
        public FlickerDetailAdapter(Activity _context, List<FlickrPhotoObject> _listImages)
        {
            this.listImages = _listImages;
            this.context = _context;
            mlayoutinflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == (LinearLayout)objectValue;
        }

        /// <summary>
        /// One page per list entry. The list is held by reference, so changes to it must be
        /// followed by NotifyDataSetChanged.
        /// </summary>
        public override int Count => listImages.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            View v = mlayoutinflator.Inflate(Resource.Layout.FlickAlbumFullScreenImage, container, false);
            try
            {
                TouchImageView imgFullImage = v.FindViewById<TouchImageView>(Resource.Id.imgFullImage);
                ImageView imgAlbumPlay = v.FindViewById<ImageView>(Resource.Id.imgAlbumPlay);
                TextView txtImageCaption = v.FindViewById<TextView>(Resource.Id.txtImageCaption);
                LinearLayout lnrCaption = v.FindViewById<LinearLayout>(Resource.Id.lnrCaption);
                // The caption row and the play icon start hidden. The caption text is still filled
                // in below, but it stays invisible while its row is Gone.
                lnrCaption.Visibility = ViewStates.Gone;
                txtImageCaption.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtImageCaption.SetTextColor(Utils.TopNavBarForegroundColor);
                RelativeLayout rlimgMain = v.FindViewById<RelativeLayout>(Resource.Id.rlimgMain);
                imgAlbumPlay.Visibility = ViewStates.Gone;
                // Without a network no load starts, and the image view stays empty.
                if (Utils.IsNetworkAvailable)
                {
                    Picasso.With(context).Load(listImages[position].url_m).Placeholder(Resource.Drawable.user_default).Into(imgFullImage);
                }

                if (!string.IsNullOrEmpty(listImages[position].title))
                {
                    txtImageCaption.Text = listImages[position].title;
                }

                rlimgMain.Click += ImageView_Click;
                // PagerAdapter requires the page to be added to the container here. If an earlier
                // step throws, the view is returned without being added.
                container.AddView(v);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
            return v;
        }

        void ImageView_Click(object sender, EventArgs e)
        {
           
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            try
            {
                // The cast matches the root layout that InstantiateItem returned as the key.
                container.RemoveView((LinearLayout)objectValue);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
