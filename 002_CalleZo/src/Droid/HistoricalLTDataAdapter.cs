/*
 * Lists historical entries in a RecyclerView, one row per HistoricalLTData, each with a title, a
 * date and four user name and avatar slots. The adapter and every holder share the same list
 * reference. OnBindViewHolder stores the row's position in lnrMain.Tag. The holder's click handler
 * reads that position back, serializes the matching entry to JSON and starts
 * HistoricalLTDataDetailActivity with it. Avatars load through Picasso, are fitted to their views
 * and cropped by CircleTransform, and show a placeholder while loading.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    public class HistoricalLTDataAdapter : RecyclerView.Adapter
    {
        Activity _context;
        List<HistoricalLTData> _lstHistorical;

        public HistoricalLTDataAdapter(Activity _context, List<HistoricalLTData> _lstHistorical)
        {
            this._context = _context;
            this._lstHistorical = _lstHistorical;
        }
        /// <summary>
        /// The count reads the shared list directly, so it reflects the list's current size.
        /// </summary>
        public override int ItemCount => _lstHistorical.Count;

        /// <summary>
        /// Runs on every bind, including for recycled holders, so the Tag is rewritten each time
        /// and tracks the row now shown. If the holder is not a HistoricalLTDataViewHolder, the
        /// null result throws and the exception is logged.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                HistoricalLTData item = _lstHistorical[position];


                var viewHolder = holder as HistoricalLTDataViewHolder;

                viewHolder.lnrMain.Tag = position;

                viewHolder.txtTitle.Text = item.Title;
                // The pattern gives a two-digit day, a space, a two-digit month, a comma and a
                // four-digit year.
                viewHolder.txtDate.Text = item.Date.ToString("dd MM,yyyy");
                viewHolder.txtUserName1.Text = item.UserName1;
                viewHolder.txtUserName2.Text = item.UserName2;
                viewHolder.txtUserName3.Text = item.UserName3;
                viewHolder.txtUserName4.Text = item.UserName3;
                // Each avatar is sized to its ImageView, passed through CircleTransform, and shows
                // profile_default until the download finishes.
                Picasso.With(_context).Load(item.UserImage1).Fit().Transform(new CircleTransform(true, 0, null, 3)).Placeholder(Resource.Drawable.profile_default).Into(viewHolder.imgUser1);
                Picasso.With(_context).Load(item.UserImage2).Fit().Transform(new CircleTransform(true, 0, null, 3)).Placeholder(Resource.Drawable.profile_default).Into(viewHolder.imgUser2);
                Picasso.With(_context).Load(item.UserImage3).Fit().Transform(new CircleTransform(true, 0, null, 3)).Placeholder(Resource.Drawable.profile_default).Into(viewHolder.imgUser3);
                Picasso.With(_context).Load(item.UserImage3).Fit().Transform(new CircleTransform(true, 0, null, 3)).Placeholder(Resource.Drawable.profile_default).Into(viewHolder.imgUser4);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Every row uses the HistoricalLTData layout, and viewType is ignored. The holder receives
        /// the same list the adapter binds from.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HistoricalLTData, parent, false);

            return new HistoricalLTDataViewHolder(v, _context, _lstHistorical);
        }



        /// <summary>
        /// The holder keeps the activity and the list so its click handler can start the detail
        /// screen without going back to the adapter.
        /// </summary>
        public class HistoricalLTDataViewHolder : RecyclerView.ViewHolder
        {
            Activity _context;
            List<HistoricalLTData> _lstHistorical;
            public TextView txtTitle { get; set; }
            public TextView txtDate { get; set; }
            public ImageView imgUser1 { get; set; }
            public TextView txtUserName1 { get; set; }
            public ImageView imgUser2 { get; set; }
            public TextView txtUserName2 { get; set; }
            public ImageView imgUser3 { get; set; }
            public TextView txtUserName3 { get; set; }
            public ImageView imgUser4 { get; set; }
            public TextView txtUserName4 { get; set; }
            public View viewHistorical { get; set; }
            public LinearLayout lnrMain { get; set; }



            /// <summary>
            /// Views and fonts are set up once per holder. The Roboto regular typeface is applied
            /// to the title, the date and the first three name fields.
            /// </summary>
            public HistoricalLTDataViewHolder(View itemView, Activity _context, List<HistoricalLTData> _lstHistorical) : base(itemView)
            {
                this._context = _context;
                this._lstHistorical = _lstHistorical;
                txtTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                txtDate = itemView.FindViewById<TextView>(Resource.Id.txtDate);
                imgUser1 = itemView.FindViewById<ImageView>(Resource.Id.imgUser1);
                txtUserName1 = itemView.FindViewById<TextView>(Resource.Id.txtUserName1);
                imgUser2 = itemView.FindViewById<ImageView>(Resource.Id.imgUser2);
                txtUserName2 = itemView.FindViewById<TextView>(Resource.Id.txtUserName2);
                imgUser3 = itemView.FindViewById<ImageView>(Resource.Id.imgUser3);
                txtUserName3 = itemView.FindViewById<TextView>(Resource.Id.txtUserName3);
                imgUser4 = itemView.FindViewById<ImageView>(Resource.Id.imgUser4);
                txtUserName4 = itemView.FindViewById<TextView>(Resource.Id.txtUserName4);
                viewHistorical = itemView.FindViewById<View>(Resource.Id.viewHistorical);
                lnrMain = itemView.FindViewById<LinearLayout>(Resource.Id.lnrMain);

                txtTitle.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                txtUserName1.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                txtUserName2.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                txtUserName3.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                // One handler per holder. The row it acts on comes from the Tag rather than a
                // captured position, so it stays correct after recycling.
                lnrMain.Click += LnrMain_Click;

            }

            /// <summary>
            /// The sender is lnrMain, whose Tag holds the position set in OnBindViewHolder. The
            /// entry is passed as a JSON string in the "historicaldetails" extra. A position
            /// outside the list throws and is logged, and no activity starts.
            /// </summary>
            private void LnrMain_Click(object sender, EventArgs e)
            {
                try
                {
                    LinearLayout mMain = (LinearLayout)sender;
                    int position = (int)mMain.Tag;


                    Intent intent = new Intent(_context, typeof(HistoricalLTDataDetailActivity));
                    intent.PutExtra("historicaldetails", Newtonsoft.Json.JsonConvert.SerializeObject(_lstHistorical[position]));
                    _context.StartActivity(intent);
                }

                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
        }
    }
}
