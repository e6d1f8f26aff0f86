/*
 * Pages through a list of image URLs, one TouchImageView per page. InstantiateItem inflates
 * ItemScale, hides its header, title and play icon, starts a Picasso load when the network is
 * available, adds the page to the container, and returns the page view as its key.
 * IsViewFromObject and DestroyItem both cast that key to LinearLayout, so ItemScale's root must be
 * a LinearLayout. imageView holds only the most recently created page's image view.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;

using Square.Picasso;
using Android.Views;

namespace CalleZo.Droid
{
    public class ScalePagerAdapter : PagerAdapter
    {
        List<string> listImages;
        private Activity context;
        LayoutInflater mlayoutinflator;
        TouchImageView imageView;

        public ScalePagerAdapter(Activity _context, List<string> _listImages)
        {
            listImages = _listImages;
            context = _context;
            // The inflater is fetched once and reused for every page.
            mlayoutinflator = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // The key returned from InstantiateItem is the page view itself, so a reference
            // comparison identifies the page.
            return (view == (LinearLayout)objectValue);
        }

        public override int Count
        {
            get
            {
                return listImages.Count;
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Inflated without attaching, because the view is added to the container explicitly
            // once it has been set up.
            View view = mlayoutinflator.Inflate(Resource.Layout.ItemScale, container, false);
            try
            {
                imageView = view.FindViewById<TouchImageView>(Resource.Id.imageView);
                ImageView imgPlay = view.FindViewById<ImageView>(Resource.Id.imgPlay);

                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtName);
                LinearLayout lnrHeader = view.FindViewById<LinearLayout>(Resource.Id.lnrHeader);
                // Header, title and play icon are all hidden, so the page shows only the zoomable
                // image.
                lnrHeader.Visibility = ViewStates.Gone;

                txtTitle.SetTypeface(FontFactory.GetRobotoRegular(context), TypefaceStyle.Normal);
                txtTitle.SetTextColor(Utils.TopNavBarForegroundColor);
                txtTitle.Visibility = ViewStates.Gone;
                var rltMain = view.FindViewById<RelativeLayout>(Resource.Id.rltMain);

                imgPlay.Visibility = ViewStates.Gone;
               
                    // Offline, no load is started and the image view keeps whatever the layout
                    // gives it.
                    if (Utils.IsNetworkAvailable)
                    {
                        Picasso.With(context).Load(listImages[position]).Placeholder(Resource.Drawable.DefaultBanner).Into(imageView);
                    }
                rltMain.Click += ImageView_Click;

                container.AddView(view);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        private void ImageView_Click(object sender, EventArgs e)
        {
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            try
            {
                // Removes the same view that InstantiateItem added, identified by the key it
                // returned.
                container.RemoveView((LinearLayout)objectValue);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
