/*
 * Backs a gallery grid for choosing and previewing photos or videos before posting. AddAll
 * replaces the items and, outside post mode, records the positions of items already marked
 * selected. Tap handling goes through toggleSelection, which allows up to five photos in
 * multiple-pick mode or a single item otherwise, and keeps the chosen positions in order. GetView
 * loads each thumbnail from local storage through Universal Image Loader, shows a remove button in
 * post mode and, for each selected position, a number giving its place in the selection order.
 * Removing an item or clearing the list changes data, while selection changes only touch the saved
 * positions.
 */
using Android.Content;
using Android.Views;
using Java.Lang;
using System.Collections.Generic;
using String = Java.Lang.String;
using Exception = System.Exception;
using Android.Widget;
using Android.Provider;
using Android.Graphics;
using System.Linq;
using System.Collections;
using System;
using Android.App;
using UniversalImageLoader.Core;
using UniversalImageLoader.Core.Listener;
using Android.OS;

namespace CalleZo.Droid
{
    public class WritePostGalleryAdapter : BaseAdapter<CustomGallery>
    {
        /// <summary>
        /// Shared by all GetView calls; it holds only the holder of the row currently being bound.
        /// </summary>
        ViewHolder holder;
        bool IsPost;
        Activity mContext;
        /// <summary>
        /// Positions into data, in the order they were picked; a position's index in this list plus
        /// one is the number shown on its tile.
        /// </summary>
        List<int> _savedPositions;

        private LayoutInflater inflater;
        /// <summary>
        /// Public and replaced in place by AddAll and Clear, so callers holding the list see those
        /// changes.
        /// </summary>
        public List<CustomGallery> data;
        bool isActionMultiplePick;
        private bool isVideo;

        public int Selectedindex { get; set; }

        public WritePostGalleryAdapter(Activity c)
        {
            mContext = c;
            data = new List<CustomGallery>();
            inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            _savedPositions = new List<int>();
        }

        public override int Count
        {
            get
            {
                return data.Count;
            }
        }

        /// <summary>
        /// Any index of 0 or less returns the first item; an empty list still throws.
        /// </summary>
        public override CustomGallery this[int index]
        {
            get
            {
                if (index > 0)
                    return data[index];
                return data[0];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public bool IsMultiplePick
        {
            get { return isActionMultiplePick; }
            set
            {
                isActionMultiplePick = value;
            }
        }

        /// <summary>
        /// The getter ignores the stored flag and reports whether any item has a video path set.
        /// </summary>
        public bool IsVideo
        {
            get
            {
                return data.Where(x => x.videoSdCardPath != null).Count() > 0;
            }
            set
            {
                isVideo = value;
            }
        }

        /// <summary>
        /// Sets IsSelected on every item and redraws; this flag is separate from _savedPositions,
        /// which drives the numbers shown on tiles.
        /// </summary>
        public void selectAll(bool selection)
        {
            try
            {
                for (int i = 0; i < data.Count; i++)
                {
                    data[i].IsSelected = selection;
                }
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        public bool AllSelected
        {
            get
            {
                return data.All(x => x.IsSelected);
            }
        }

        public bool AnySelected
        {
            get
            {
                return data.Any(x => x.IsSelected);
            }
        }


        public IEnumerable<CustomGallery> Selected
        {
            get
            {
                return data.Where(x => x.IsSelected).ToList();
            }
        }

        /// <summary>
        /// Replaces the items; the post flag is read by GetView only when it inflates new rows.
        /// </summary>
        public void AddAll(IEnumerable<CustomGallery> files, bool post)
        {
            try
            {
                data.Clear();
                data.AddRange(files);


                IsPost = post;

                // Outside post mode each preselected item's index is appended to _savedPositions,
                // which is not cleared here; for items where entries 1 and 3 are selected, 1 then
                // 3 are added and show as 1 and 2.
                var values = files.ToList();

                if (post == false)
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (values[i].IsSelected)
                        {
                            _savedPositions.Add(i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Utility.LogException(ex);
                return;
            }
            // Runs only when no exception occurred above, since the catch returns first.
            NotifyDataSetChanged();

        }

        /// <summary>
        /// Flips only the item's IsSelected flag; no redraw is triggered and _savedPositions is
        /// left as is.
        /// </summary>
        public void ChangeSelection(View v, int position)
        {
            try
            {
                data[position].IsSelected = !data[position].IsSelected;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            holder = null;
            try
            {
                CustomGallery item = data[position];

                // A recycled view must carry a ViewHolder in Tag; the cast throws otherwise and
                // the catch returns the view as is.
                if (convertView != null)
                {
                    holder = (ViewHolder)convertView.Tag;
                }

                if (convertView == null)
                {
                    // Inflated with no parent, so layout params come from the grid when the view
                    // is attached.
                    convertView = inflater.Inflate(Resource.Layout.gallery_item_view, null);
                    holder = new ViewHolder();
                    holder.ImgQueue = convertView.FindViewById<BorderedImageView>(Resource.Id.imgQueue);
                    holder.txtCount = convertView.FindViewById<TextView>(Resource.Id.txtCount);
                    holder.ImgRemoveImg = convertView.FindViewById<ImageView>(Resource.Id.removeimg);
                    holder.ImgVideoIcon = convertView.FindViewById<ImageView>(Resource.Id.ic_videoicon);
                    holder.ImgRemoveImg.SetBackgroundColor(Utils.TopNavBackgroundColor);
                    holder.txtCount.SetBackgroundColor(Utils.TopNavBackgroundColor);
                    holder.txtCount.SetTypeface(FontFactory.GetRobotoRegular(mContext), TypefaceStyle.Normal);

                    if (IsPost)
                    {
                        holder.ImgRemoveImg.Visibility = ViewStates.Visible;
                        holder.txtCount.Visibility = ViewStates.Gone;
                        // In post mode the image area's height is set to the screen width in
                        // pixels.
                        holder.ImgQueue.LayoutParameters.Height = mContext.Resources.DisplayMetrics.WidthPixels;
                        // Each dimension is turned to dp, rounded to a short, then back to pixels;
                        // left and right use writepost1_20 and top and bottom writepost1_5.
                        holder.ImgQueue.SetPadding(Utils.DpToPixels(Convert.ToInt16(
                            Utils.PixelsToDpFloat(
                             mContext.Resources.GetDimension(Resource.Dimension.writepost1_20))))
          , Utils.DpToPixels(Convert.ToInt16(
            Utils.PixelsToDpFloat(
             mContext.Resources.GetDimension(Resource.Dimension.writepost1_5))))


      , Utils.DpToPixels(Convert.ToInt16(
            Utils.PixelsToDpFloat(
       mContext.Resources.GetDimension(Resource.Dimension.writepost1_20))))


      , Utils.DpToPixels(Convert.ToInt16(
            Utils.PixelsToDpFloat(
       mContext.Resources.GetDimension(Resource.Dimension.writepost1_5))))

      );

                    }

                    else
                    {
                        holder.txtCount.Visibility = ViewStates.Visible;
                        holder.ImgRemoveImg.Visibility = ViewStates.Gone;
                    }

                    // Removing first keeps a single subscription per inflated row.
                    holder.ImgRemoveImg.Click -= RemoveImageFromSelection;
                    holder.ImgRemoveImg.Click += RemoveImageFromSelection;

                    convertView.Tag = holder;
                }

                // Both tags are reset on every bind so the remove handler and any reader of
                // txtCount see the current position of a recycled row.
                holder.txtCount.Tag = position;
                holder.ImgRemoveImg.Tag = position;

                try
                {
                    // The video marker is hidden only for photos; any other media type shows it.
                    if (item.mediaSelected == SelectedMedia.Photos)
                    {
                        holder.ImgVideoIcon.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.ImgVideoIcon.Visibility = ViewStates.Visible;
                    }

                    // Thumbnails are cached on disk but not in memory, decoded as RGB_565 and
                    // downsampled by an integer factor.
                    var options = new DisplayImageOptions.Builder()
                    .ShowImageOnLoading(Resource.Drawable.dummy)
                    .ShowImageForEmptyUri(Resource.Drawable.dummy)
                    .CacheInMemory(false)
                    .CacheOnDisk(true)
                    .BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565)
                    .ImageScaleType(UniversalImageLoader.Core.Assist.ImageScaleType.InSampleInt)
                    .Build();
                    // The image view's tag holds the path already shown, so a recycled row showing
                    // the same file skips a fresh load.
                    if (holder.ImgQueue.Tag == null || !holder.ImgQueue.Tag.Equals(item.SdCardPath))
                    {
                        ImageLoader.Instance.DisplayImage("file://" + item.SdCardPath, holder.ImgQueue, options
                            , new ImageLoadingListener((imageUri, view1, loadedImage) =>
                           {
                               // Disposes the Bitmap object handed to the completion callback; the
                               // other three callbacks do nothing.
                               loadedImage.Dispose();
                           }
                            , (imageUri, view1) =>
                            {
                            }
                            , (imageUri, view1, failReason) =>
                            {
                            },
                            (imageUri, view1) =>
                            {
                            }
                            ));
                        holder.ImgQueue.Tag = item.SdCardPath;
                    }
                    // -1 means this position is not picked: the number is hidden and the border
                    // cleared. Otherwise the number is its pick order; the third pick shows 3.
                    var counter = _savedPositions.IndexOf(position);
                    if (counter == -1)
                    {
                        holder.txtCount.Visibility = ViewStates.Gone;
                        holder.ImgQueue.isSelected = false;
                        holder.ImgQueue.Invalidate();
                    }

                    else

                    {
                        holder.txtCount.Visibility = ViewStates.Visible;
                        holder.txtCount.Text = (counter + 1).ToString();
                        holder.ImgQueue.isSelected = true;
                        holder.ImgQueue.Invalidate();
                    }
                }
                catch (System.Exception ex)
                {
                    Utility.LogException(ex);
                    return convertView;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return convertView;
            }
            return convertView;
        }

        /// <summary>
        /// Removes the item at the row's tagged position and redraws; _savedPositions is not
        /// changed here.
        /// </summary>
        private void RemoveImageFromSelection(object sender, EventArgs e)
        {
            try
            { 
                int value = (int)(sender as ImageView).Tag;
                data.RemoveAt(value);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        public void ClearCache()
        {
        }

        public void Clear()
        {
            try
            {
                data.Clear();
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        /// <summary>
        /// Photos in multiple-pick mode allow five picks: with five saved, only a saved position
        /// can be removed and any new one shows the limit toast. With four saved, a fifth can still
        /// be added.
        /// </summary>
        public void toggleSelection(int position, MediaType type)
        {
            try
            {
                if (type.mediaSelected != SelectedMedia.Videos)
                {
                    // In single-pick mode, and for videos below, one pick at most: once one is
                    // saved, tapping it again removes it and tapping another shows the one-video
                    // toast.
                    if (IsMultiplePick)
                    {
                        if (_savedPositions.Count > 4)
                        {
                            if (_savedPositions.IndexOf(position) > -1)
                            {
                                // Remove takes the position value, not an index, so it drops that
                                // entry and the numbers of later picks shift down by one.
                                _savedPositions.Remove(position);
                                NotifyDataSetChanged();
                            }
                            else
                            {
                                Utils.CustomToast(mContext, string.Format(mContext.Resources.GetString(Resource.String.You_selected_maximum_Images), 5));


                            }
                        }
                        else
                        {
                            // The flag is true only for a position not yet saved, so this adds it;
                            // a saved position is never passed with true.
                            selectView(position, _savedPositions.IndexOf(position) <= -1);
                        }
                    }
                    else
                    {

                        if (_savedPositions.Count > 0)
                        {
                            if (_savedPositions.IndexOf(position) > -1)
                            {
                                _savedPositions.Remove(position);
                                NotifyDataSetChanged();
                            }
                            else
                            {
                                Utils.CustomToast(mContext, mContext.Resources.GetString(Resource.String.You_selected_one_video));
                            }
                        }
                        else
                            selectView(position, _savedPositions.IndexOf(position) <= -1);
                    }
                }
                else
                {
                    if (_savedPositions.Count > 0)
                    {
                        if (_savedPositions.IndexOf(position) > -1)
                        {
                            _savedPositions.Remove(position);
                            NotifyDataSetChanged();
                        }
                        else
                        {
                            Utils.CustomToast(mContext, mContext.Resources.GetString(Resource.String.You_selected_one_video));
                        }
                    }
                    else
                        selectView(position, _savedPositions.IndexOf(position) <= -1);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        /// <summary>
        /// true appends the position, giving it the next number; false removes it by value. Passing
        /// true for a saved position adds it a second time.
        /// </summary>
        public void selectView(int position, bool value)
        {
            try
            {
                if (value)
                    _savedPositions.Add(position);
                else
                    _savedPositions.Remove(position);

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }

        }

        /// <summary>
        /// Counts saved positions, not items whose IsSelected flag is set.
        /// </summary>
        public int getSelectedCount()
        {
            return _savedPositions.Count;
        }

        /// <summary>
        /// Clears picks only; items and their IsSelected flags stay as they are.
        /// </summary>
        public void removeSelection()
        {
            try
            {
                _savedPositions.Clear();
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }
    }

    /// <summary>
    /// Intent action names for multiple-pick and single-pick gallery modes.
    /// </summary>
    public class ActionGallery
    {
        public const string ACTION_MULTIPLE_PICK = "org.solvetra.app.ACTION_MULTIPLE_PICK";
        public const string ACTION_PICK = "org.solvetra.app.ACTION_PICK";
    }

    /// <summary>
    /// One media entry: SdCardPath is loaded as the thumbnail, and a non-null videoSdCardPath is
    /// what makes IsVideo true.
    /// </summary>
    public class CustomGallery
    {
        public SelectedMedia mediaSelected { get; set; }
        public bool IsSelected { get; set; }
        public string SdCardPath { get; set; }
        public string videoSdCardPath { get; set; }
    }

    /// <summary>
    /// Java.Lang.Object subclass so it can be stored in a view's Tag and read back with a cast.
    /// </summary>
    public class ViewHolder : Java.Lang.Object
    {
        public TextView txtCount { get; set; }
        public BorderedImageView ImgQueue { get; set; }
        public ImageView ImgRemoveImg { get; set; }

        public ImageView ImgVideoIcon { get; set; }
        public RelativeLayout rltBorderLayout { get; set; }
    }
}
