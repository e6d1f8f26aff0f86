/*
 * Backs a side navigation list in which each LeftMenu entry becomes a row with a name, a drawable
 * icon, an optional badge count and a selection bar. The adapter holds one menu name as the
 * current selection. SetSelection and UpdateItem replace that state and call NotifyDataSetChanged,
 * so every row is bound again through GetView, which highlights the row whose Name equals the
 * selection. Rows are inflated once and then reused through a holder kept in the view's Tag.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class LeftNavigationAdapter : BaseAdapter<LeftMenu>
    {
        List<LeftMenu> items;
        Context context;
        /// <summary>
        /// GetView compares this with LeftMenu.Name by exact, case-sensitive equality. Until
        /// SetSelection is called, the entry named "Dashboard" is shown as selected.
        /// </summary>
        string selection = "Dashboard";

        public LeftNavigationAdapter(Context context, List<LeftMenu> items)
        {
            this.context = context;
            this.items = items;
        }

        public void SetSelection(string selection)
        {
            this.selection = selection;
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override LeftMenu this[int index]
        {
            get { return items[index]; }
        }

        public void UpdateItem(List<LeftMenu> items)
        {
            try
            {
                this.items = items;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Caches a row's child views so a recycled row can skip the FindViewById lookups. It
        /// derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class LeftNavHolder : Java.Lang.Object
        {
            public LinearLayout lnrParent { get; set; }

            public View bar { get; set; }

            public TextView txtName { get; set; }

            public ImageView imgIcon { get; set; }

            public TextView txtBadge { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LeftMenu item = items[position];
            View view = convertView;

            try
            {
                LeftNavHolder holder = null;

                if (view != null)
                {
                    holder = view.Tag as LeftNavHolder;
                }

                // A null convertView, or one whose Tag is not this holder type, gets a newly
                // inflated row. The font and bar colour are set only here because they do not
                // change from item to item.
                if (holder == null)
                {
                    holder = new LeftNavHolder();
                    view = LayoutInflater.From(context).Inflate(Resource.Layout.left_navigation_item, null);
                  
                    holder.lnrParent = view.FindViewById<LinearLayout>(Resource.Id.lnrParent);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                    holder.bar = view.FindViewById<View>(Resource.Id.bar);
                    holder.txtBadge = view.FindViewById<TextView>(Resource.Id.txtBadgeCount);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoLight(context), TypefaceStyle.Normal);
                    holder.bar.SetBackgroundColor(Utils.TopNavBackgroundColor);

                    view.Tag = holder;
                }

                holder.txtName.Text = item.Name;

                // item.Image is a drawable resource name that is looked up at runtime. Android's
                // GetIdentifier returns 0 when no drawable has that name.
                int res = context.Resources.GetIdentifier(item.Image, "drawable", context.PackageName);

                holder.imgIcon.SetImageResource(res);

                // A count of zero or below hides the badge with Gone, so it takes no space. A
                // count of 3 shows the text "3".
                if (item.BadgeCount > 0)
                {
                    holder.txtBadge.Visibility = ViewStates.Visible;
                    holder.txtBadge.Text = item.BadgeCount.ToString();
                }
                else
                {
                    holder.txtBadge.Visibility = ViewStates.Gone;
                }

                // Both branches set the icon filter, the text colour and the bar visibility,
                // because a recycled row may still carry the previous item's highlight. Invisible
                // keeps the bar's space, so the text does not shift between the selected and
                // unselected states.
                if (selection.Equals(item.Name))
                {
                    // Clearing first removes whatever filter the recycled icon already had before
                    // the new tint is applied.
                    holder.imgIcon.ClearColorFilter();
                    holder.imgIcon.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                    holder.txtName.SetTextColor(Utils.TopNavBackgroundColor);
                    holder.bar.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.imgIcon.ClearColorFilter();
                    // Unselected rows use one fixed hex colour for both the icon tint and the
                    // text.
                    holder.imgIcon.SetColorFilter(Color.ParseColor("#636161"), PorterDuff.Mode.SrcAtop);
                    holder.txtName.SetTextColor(Color.ParseColor("#636161"));
                    holder.bar.Visibility = ViewStates.Invisible;
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }

            return view;
        }
    }
}
