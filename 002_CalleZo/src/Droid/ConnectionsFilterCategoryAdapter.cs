/*
 * Renders a list of ConnectionFilter categories and highlights every row whose Category equals the
 * current selection string. The constructor selects the first entry, and SetSelection replaces the
 * selection and redraws. GetView restyles each row on every bind, so a reused row loses an earlier
 * highlight.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class ConnectionsFilterCategoryAdapter : BaseAdapter<ConnectionFilter>
    {
        View view;
        public Activity activity;
        public List<ConnectionFilter> lstAddConnection;
        /// <summary>
        /// Compared with each item's Category using case-sensitive string equality, so every row
        /// with an equal name is highlighted.
        /// </summary>
        string selection = string.Empty;
        public ConnectionsFilterCategoryAdapter(Activity _activity, List<ConnectionFilter> lstAddConnection)
        {
            activity = _activity;
            this.lstAddConnection = lstAddConnection;
            // Reading index 0 requires a non-empty list; an empty list throws here.
            selection = lstAddConnection[0].Category;
        }

        public override ConnectionFilter this[int index]
        {
            get
            {
                if (lstAddConnection != null)
                {
                    return lstAddConnection[index];
                }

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

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Accepts any string. A value matching no category leaves every row unhighlighted.
        /// </summary>
        public void SetSelection(string selection)
        {
            this.selection = selection;
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = lstAddConnection[position];

            view = convertView;

            ConnectionsFilterCategoryViewHolder holder = null;

            try
            {
                if (view != null)
                {
                    holder = view.Tag as ConnectionsFilterCategoryViewHolder;
                }

                if (holder == null)
                {
                    holder = new ConnectionsFilterCategoryViewHolder();

                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.Custom_ConnectionsFilterCategory_Item, null);
                    holder.viewSelected = view.FindViewById<View>(Resource.Id.viewSelected);
                    holder.lnrCategory = view.FindViewById<LinearLayout>(Resource.Id.lnrCategory);
                    holder.txtCategory = view.FindViewById<TextView>(Resource.Id.txtCategory);
                    holder.txtCategory.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    view.Tag = holder;
                }

                holder.txtCategory.Text = item.Category;
                // A null selection makes this call throw; the exception is caught and logged.
                if (selection.Equals(item.Category))
                {
                    holder.txtCategory.SetTextColor(activity.Resources.GetColor(Resource.Color.black87));
                    holder.txtCategory.SetTypeface(FontFactory.GetRobotoMedium(activity), TypefaceStyle.Normal);
                    // viewSelected stays invisible in both branches, so only text colour, font
                    // weight and background mark the selected row.
                    holder.viewSelected.Visibility = ViewStates.Invisible;
                    holder.lnrCategory.SetBackgroundResource(Resource.Color.selectedGray);
                }
                else
                {
                    holder.txtCategory.SetTextColor(activity.Resources.GetColor(Resource.Color.gray));
                    holder.txtCategory.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.viewSelected.Visibility = ViewStates.Invisible;
                    holder.lnrCategory.SetBackgroundResource(Resource.Color.white);
                }
                // Stores the row's current position on its layout on every bind.
                holder.lnrCategory.Tag = position;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return view;
        }

        public class ConnectionsFilterCategoryViewHolder : Java.Lang.Object
        {
            public View viewSelected { get; set; }
            public TextView txtCategory { get; set; }
            public LinearLayout lnrCategory { get; set; }
        }
    }
}
