/*
 * Renders a list of ConnectionFilter rows, each a checkbox icon and a name, and lets the user
 * toggle them as filters. The adapter keeps no selection of its own. Checked state is read from
 * and written to the hosting activity's FilterChapter or FilterCategory id lists, and which list
 * is used depends on whether a row's Category is "Chapter". GetView tags each row's container with
 * its position. The click handler reads that tag to find the item, toggles its id in the matching
 * activity list and calls NotifyDataSetChanged, so every visible row is redrawn from the updated
 * lists. The activity passed in must be an AddConnectionsFilterActivity; otherwise the casts yield
 * null and the resulting exceptions are caught and logged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class ConnectionsFilterCategoryDetailsAdapter : BaseAdapter<ConnectionFilter>
    {
        /// <summary>
        /// Holds the row returned by the latest GetView call; it is reassigned on every call.
        /// </summary>
        View view;
        public Android.App.Activity activity;
        public List<ConnectionFilter> lstAddConnection;
        /// <summary>
        /// Refers to whichever activity id list was last extended in a click; no code reads it
        /// between clicks.
        /// </summary>
        private List<int> _lstCat = new List<int>();

        public ConnectionsFilterCategoryDetailsAdapter(Android.App.Activity _activity, List<ConnectionFilter> lstAddConnection)
        {
            activity = _activity;
            this.lstAddConnection = lstAddConnection;
        }
        /// <summary>
        /// Returns null only when the list field is null; an out-of-range index still throws.
        /// </summary>
        public override ConnectionFilter this[int index]
        {
            get
            {
                if (lstAddConnection != null)
                    return lstAddConnection[index];
                return null;
            }
        }
        public override int Count
        {
            get
            {
                return lstAddConnection.Count;
            }
        }
        /// <summary>
        /// Row ids are plain positions, so they change meaning when the list is replaced.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Caches a row's child views in that row's Tag, so a recycled row skips the FindViewById
        /// lookups.
        /// </summary>
        public class ConnectionsFilterCategoryDetailsViewHolder : Java.Lang.Object
        {
            public ImageView imgCheckBox { get; set; }
            public TextView txtCategoryDetails { get; set; }
            public LinearLayout lnrCategoryDetails { get; set; }
        }

        /// <summary>
        /// Swaps in a new list and redraws; selection is untouched because it lives in the
        /// activity's filter lists.
        /// </summary>
        public void UpdateItem(List<ConnectionFilter> lstAddConnection)
        {
            try
            {
                this.lstAddConnection = lstAddConnection;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Connection/ConnectionsFilterCategoryDetailsAdapter.cs", "UpdateItem", 51);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read before the try block, so an out-of-range position throws to the caller instead
            // of being logged.
            var item = lstAddConnection[position];
            view = convertView;
            ConnectionsFilterCategoryDetailsViewHolder holder = null;
            try
            {
                // A recycled view is reused only if its Tag holds this holder type; otherwise a
                // new row is inflated and wired.
                if (view != null)
                    holder = view.Tag as ConnectionsFilterCategoryDetailsViewHolder;
                if (holder == null)
                {
                    holder = new ConnectionsFilterCategoryDetailsViewHolder();
                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.row_connection_category, null);
                    holder.imgCheckBox = view.FindViewById<ImageView>(Resource.Id.imgChBoxCategory);
                    holder.lnrCategoryDetails = view.FindViewById<LinearLayout>(Resource.Id.lnrCategoryDetail);
                    holder.txtCategoryDetails = view.FindViewById<TextView>(Resource.Id.txtCategory);
                    holder.txtCategoryDetails.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    // Attached once per inflated row, not once per bind, so recycling does not
                    // stack handlers; the row acted on comes from the position Tag set below.
                    holder.lnrCategoryDetails.Click += LnrCategoryDetails_Click;

                    view.Tag = holder;
                }
                // Must be refreshed on every bind because a recycled row may now show a different
                // position.
                holder.lnrCategoryDetails.Tag = position;
                holder.txtCategoryDetails.Text = item.CategoryName;
                // Exact, case-sensitive match: only Category "Chapter" consults FilterChapter, and
                // every other value, null included, consults FilterCategory.
                if (item.Category == "Chapter")
                {
                    // A row counts as checked when its Id is in the activity's list. Checked rows
                    // get the attachmenttitle colour and medium weight; unchecked rows get a
                    // pickerborder tint on the icon and regular weight.
                    if ((activity as AddConnectionsFilterActivity).FilterChapter.Contains(item.Id))
                    {
                        holder.imgCheckBox.SetImageResource(Resource.Mipmap.icon_check_small);
                        holder.txtCategoryDetails.SetTextColor(activity.Resources.GetColor(Resource.Color.attachmenttitle));
                        holder.txtCategoryDetails.SetTypeface(FontFactory.GetRobotoMedium(activity), TypefaceStyle.Normal);
                    }
                    else
                    {
                        holder.imgCheckBox.SetImageResource(Resource.Mipmap.icon_check_small);
                        holder.imgCheckBox.SetColorFilter(activity.Resources.GetColor(Resource.Color.pickerborder));
                        holder.txtCategoryDetails.SetTextColor(activity.Resources.GetColor(Resource.Color.textcompanydetails));
                        holder.txtCategoryDetails.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    }
                }
                else
                {
                    // Same scheme as chapter rows, except that unchecked text uses
                    // information_key_color instead of textcompanydetails.
                    if ((activity as AddConnectionsFilterActivity).FilterCategory.Contains(item.Id))
                    {
                        holder.imgCheckBox.SetImageResource(Resource.Mipmap.icon_check_small);
                        holder.txtCategoryDetails.SetTextColor(activity.Resources.GetColor(Resource.Color.attachmenttitle));
                        holder.txtCategoryDetails.SetTypeface(FontFactory.GetRobotoMedium(activity), TypefaceStyle.Normal);
                    }
                    else
                    {
                        holder.imgCheckBox.SetImageResource(Resource.Mipmap.icon_check_small);
                        holder.imgCheckBox.SetColorFilter(activity.Resources.GetColor(Resource.Color.pickerborder));
                        holder.txtCategoryDetails.SetTextColor(activity.Resources.GetColor(Resource.Color.information_key_color));
                        holder.txtCategoryDetails.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Connection/ConnectionsFilterCategoryDetailsAdapter.cs", "GetView", 117);
            }
            return view;
        }

        /// <summary>
        /// Toggles membership of the clicked item's Id, removing it if present and adding it
        /// otherwise, then redraws so GetView shows the new state.
        /// </summary>
        private void LnrCategoryDetails_Click(object sender, EventArgs e)
        {
            try
            {
                LinearLayout lnrUserDetails = (LinearLayout)sender;

                // The Tag was set to the bound position in GetView; unboxing to int throws if it
                // holds anything else.
                int position = (int)lnrUserDetails.Tag;

                if (lstAddConnection[position].Category == "Chapter")
                {
                    if ((activity as AddConnectionsFilterActivity).FilterChapter.Contains(lstAddConnection[position].Id))
                    {
                        (activity as AddConnectionsFilterActivity).FilterChapter.Remove(lstAddConnection[position].Id);
                    }
                    else
                    {
                        // Reads the activity's list, appends the id and hands the list back
                        // through the setter, so the activity ends up holding the extended list.
                        _lstCat = (activity as AddConnectionsFilterActivity).FilterChapter;
                        _lstCat.Add(lstAddConnection[position].Id);
                        (activity as AddConnectionsFilterActivity).FilterChapter = _lstCat;
                    }
                    // Only chapter rows clear IsChecked here; category rows leave it as it was.
                    lstAddConnection[position].IsChecked = false;
                }
                else
                {
                    if ((activity as AddConnectionsFilterActivity).FilterCategory.Contains(lstAddConnection[position].Id))
                    {
                        (activity as AddConnectionsFilterActivity).FilterCategory.Remove(lstAddConnection[position].Id);
                    }
                    else
                    {
                        _lstCat = (activity as AddConnectionsFilterActivity).FilterCategory;
                        _lstCat.Add(lstAddConnection[position].Id);
                        (activity as AddConnectionsFilterActivity).FilterCategory = _lstCat;
                    }
                }
                // Redraws every row; GetView rereads the activity lists to show the toggled state.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/Connection/ConnectionsFilterCategoryDetailsAdapter.cs", "LnrCategoryDetails_Click", 161);
            }
        }
    }
}
