/*
 * Supplies list rows for a list of AboutSOLVETRA items, each showing its Title and opening a web
 * view screen when tapped. GetView reuses a recycled row when its Tag already holds a view holder.
 * Otherwise it inflates a new row, sets its typeface, ripple tint and click handler once, and
 * caches the holder in the row's Tag. On every bind the row's position is written into the
 * clickable layout's Tag, and LnrMain_Click reads it back to choose the item whose Url and Title
 * go into the Intent.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class AboutSOLVETRAAdapter : BaseAdapter<AboutSOLVETRA>
    {
        /// <summary>
        /// Holds the row built by the most recent GetView call; each call overwrites it and then
        /// returns it.
        /// </summary>
        View view;
        public Activity activity;
        public List<AboutSOLVETRA> lstAboutSolvetra;
        public AboutSOLVETRAAdapter(Activity _activity, List<AboutSOLVETRA> lstAboutSolvetra)
        {
            activity = _activity;
            this.lstAboutSolvetra = lstAboutSolvetra;
        }

        /// <summary>
        /// Returns null when no list has been set, instead of indexing into it.
        /// </summary>
        public override AboutSOLVETRA this[int index] { get { if (lstAboutSolvetra != null) { return lstAboutSolvetra[index]; } return null; } }
        public override int Count { get { return lstAboutSolvetra.Count; } }
        public override long GetItemId(int position) { return position; }

        /// <summary>
        /// Replaces the whole backing list rather than merging into it, so later clicks index into
        /// the new list, and NotifyDataSetChanged makes the list view rebind its visible rows.
        /// </summary>
        public void UodateItem(List<AboutSOLVETRA> lstAboutSolvetra)
        {
            try
            {
                this.lstAboutSolvetra = lstAboutSolvetra;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            AboutSOLVETRA item = lstAboutSolvetra[position];
            view = convertView;
            AboutSOLVETRAViewHolder holder = null;
            try
            {
                // A null convertView, or one whose Tag is not an AboutSOLVETRAViewHolder, leaves
                // holder null, which forces a fresh inflate below.
                if (view != null)
                    holder = view.Tag as AboutSOLVETRAViewHolder;


                if (holder == null)
                {
                    holder = new AboutSOLVETRAViewHolder();
                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.AboutSOLVETRARowItem, null);

                    holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);

                    holder.txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                    holder.txtTitle.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    #region Ripple Drawable
                    // A one-entry ColorStateList keyed on the enabled state gives the row's ripple
                    // background a single fixed color.
                    RippleDrawable drw = (RippleDrawable)holder.lnrMain.Background;
                    int[][] states = new int[][]{
                       new int[] { global::Android.Resource.Attribute.StateEnabled } }; // enabled

                    int[] colors = new int[] { Color.ParseColor("#f5f0f0")};

                    Android.Content.Res.ColorStateList colorStatelist = new Android.Content.Res.ColorStateList(states, colors);
                    drw.SetColor(colorStatelist);
                    #endregion
                    // The handler is attached only when the row is first created, so a reused row
                    // keeps one subscription; which item it opens depends on the Tag set below.
                    holder.lnrMain.Click += LnrMain_Click;

                    view.Tag = holder;
                }

                holder.txtTitle.Text = item.Title;
                // Stored as a boxed int so LnrMain_Click can cast it back; it is refreshed on
                // every bind because recycled rows move between positions.
                holder.lnrMain.Tag = position;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                // For example, a tap on the row bound at position 3 gives Tag 3, so the Intent
                // carries item 3's Url as "Path" and its Title as "Title".
                var chk = (LinearLayout)sender;
                int pos = (int)chk.Tag;
                Intent intent = new Intent(activity, typeof(WebViewActivity));
                intent.PutExtra("Path", lstAboutSolvetra[pos].Url);
                intent.PutExtra("Title", lstAboutSolvetra[pos].Title);
                activity.StartActivity(intent);
                Utils.EnterAnim(activity);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Derives from Java.Lang.Object so that it can be stored in a View's Tag.
        /// </summary>
        class AboutSOLVETRAViewHolder : Java.Lang.Object
        {
            public TextView txtTitle { get; set; }
            public LinearLayout lnrMain { get; set; }
        }

    }
}
