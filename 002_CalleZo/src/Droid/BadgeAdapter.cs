/*
 * Shows badge images in a RecyclerView, loading each BadgeMenu's Url into the row's image with a
 * gift drawable as placeholder. Each ViewHolderBadge looks up its image view once when created,
 * and OnBindViewHolder only reloads the image for the position being shown.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using static Android.Support.V7.Widget.RecyclerView;
using Color = Android.Graphics.Color;

namespace CalleZo.Droid
{
    public class BadgeAdapter : RecyclerView.Adapter
    {
        private Activity context;
        private List<BadgeMenu> _lstBadge;

        public BadgeAdapter(Activity context, List<BadgeMenu> lstBadge)
        {
            try
			{
                this.context = context;
                _lstBadge = lstBadge;
            }
			catch (Exception ex)
			{
                Utility.LogException(ex);
			}
        }

        /// <summary>
        /// Reads the list on each call, so the list passed to the constructor must not be null.
        /// </summary>
        public override int ItemCount => _lstBadge.Count;

        /// <summary>
        /// Stores the position in the image Tag and loads the remote image. Errors, such as a
        /// holder that is not a ViewHolderBadge, are logged instead of thrown.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                BadgeMenu menu = _lstBadge[position];
                BadgeAdapter.ViewHolderBadge viewHolder = holder as BadgeAdapter.ViewHolderBadge;
                viewHolder.imgBadge.Tag = position;
                Utils.SetRemoteImage(viewHolder.imgBadge, menu.Url, true, false, context.Resources.GetDrawable(Resource.Drawable.gift), 100, 0, 3);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passes the parent so the row gets layout params, with attachToRoot false because
            // RecyclerView attaches the view itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.RowBadge, parent, false);
            var vh = new BadgeAdapter.ViewHolderBadge(itemView, context);
            return vh;
        }

        /// <summary>
        /// Holds the image view of one badge row, looked up once when the holder is created.
        /// </summary>
        public class ViewHolderBadge : RecyclerView.ViewHolder
        {
            public ImageView imgBadge { get; set; }
            public ViewHolderBadge(View v, Activity context) : base(v)
            {
                try
                {
                   imgBadge = v.FindViewById<ImageView>(Resource.Id.imgBadge);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
        }
    }
}
