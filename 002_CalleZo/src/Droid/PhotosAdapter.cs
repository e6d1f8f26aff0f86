/*
 * Binds a list of PhotoImages to RecyclerView cells built from item_image. OnCreateViewHolder
 * inflates a cell and gives its view holder the list reference that the adapter holds.
 * OnBindViewHolder loads the picture with Picasso, shows or hides a play icon, and stores the
 * position in the cell's Tag. The holder's click handler reads that Tag back to find the item in
 * the same list, and opens non-video items full screen.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class PhotosAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<PhotoImages> _lstPhotoImages;

        public PhotosAdapter(Activity _context, List<PhotoImages> _lstPhotoImages)
        {
            this._context = _context;
            this._lstPhotoImages = _lstPhotoImages;
        }

        public override int ItemCount
        {
            get
            {
                // Reads the list directly, so a null list passed to the constructor throws here.
                return _lstPhotoImages.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                PhotoImages item = _lstPhotoImages[position];

                PhotosViewHolder vh = holder as PhotosViewHolder;
                // Holders are recycled across positions, so the Tag is rewritten on every bind;
                // RltMain_Click depends on it being current.
                vh.rltMain.Tag = position;
                // With a null URL no load is started, so the ImageView keeps whatever it last
                // displayed.
                if (item.ImageUrl != null)
                {
                    // Fit() scales the image to the ImageView's measured size, and the placeholder
                    // drawable shows until the download finishes.
                    Picasso.With(_context).Load(item.ImageUrl).Fit().Placeholder(Resource.Drawable.Placeholder).Into(vh.imgIcon);
                }
                // Both branches set the visibility because a recycled holder may still show the
                // play icon from a video item.
                if (item.IsVideo)
                {
                    vh.imgPlay.Visibility = ViewStates.Visible;
                }
                else
                {
                    vh.imgPlay.Visibility = ViewStates.Gone;
                }
                
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failing item leaves its cell partly
                // bound.
                Utility.LogException(ex);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_image, parent, false);
            // The holder receives the same list instance, so its click lookups see the items the
            // adapter binds.
            return new PhotosViewHolder(itemView, _context, _lstPhotoImages);
        }

        public class PhotosViewHolder : RecyclerView.ViewHolder
        {
            Activity _context;
            List<PhotoImages> _lstPhotoImages;

            public ImageView imgPlay { get; set; }
            public ImageView imgIcon { get; set; }
            public RelativeLayout rltMain { get; set; }

            public CardView card_view { get; set; }

            public PhotosViewHolder(View itemView, Activity _context, List<PhotoImages> _lstPhotoImages) : base(itemView)
            {
                try
                {
                    this._context = _context;
                    this._lstPhotoImages = _lstPhotoImages;

                    card_view = itemView.FindViewById<CardView>(Resource.Id.card_view);
                    imgIcon = itemView.FindViewById<ImageView>(Resource.Id.imgIcon);
                    imgPlay = itemView.FindViewById<ImageView>(Resource.Id.imgPlay);
                    rltMain = itemView.FindViewById<RelativeLayout>(Resource.Id.rltMain);
                    // Removing the handler before adding it keeps exactly one subscription on this
                    // layout.
                    rltMain.Click -= RltMain_Click;
                    rltMain.Click += RltMain_Click;               
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }

            private void RltMain_Click(object sender, EventArgs e)
            {
                try
                {
                    RelativeLayout sen = (RelativeLayout)sender;
                    // Recovers the position written into the Tag by OnBindViewHolder.
                    int pos = (int)sen.Tag;
                    // Video items do nothing on tap; only still images go to the full-screen
                    // viewer.
                    if (!_lstPhotoImages[pos].IsVideo)
                    {
                        Utils.ToFullScreen(_context, _lstPhotoImages[pos].ImageUrl);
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
