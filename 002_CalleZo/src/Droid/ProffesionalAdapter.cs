/*
 * Shows Category items as a single-choice list, with a tick or untick image on each row. GetView
 * reuses rows through a holder kept in the view's Tag and stores the row position in the Tag of
 * the clickable layout. A tap clears IsSelected on every item, marks the tapped one, redraws the
 * list, and passes the chosen Category to the hosting activity's CheckData. The context must be a
 * ProffesionalActivity for that call; otherwise the null result throws after the selection has
 * already changed, and the error is only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace CalleZo.Droid
{
    public class ProffesionalAdapter : BaseAdapter<Category>
    {
        View view;
        Activity _context;
        List<Category> _lstProffesional;

        public override Category this[int index]
        {
            get
            {
                if (_lstProffesional != null)
                    return _lstProffesional[index];
                return null;
            }
        }

        public override int Count
        {
            get
            {
                // Throws when the list is null, while the indexer returns null.
                return _lstProffesional.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
      
        public ProffesionalAdapter(Activity _context, List<Category> _lstMemberSelection)
        {
            this._context = _context;
            this._lstProffesional = _lstMemberSelection;
        }

        /// <summary>
        /// Replaces the list reference and redraws. The selection state is whatever IsSelected the
        /// new items carry.
        /// </summary>
        public void UpdateItems(List<Category> _lstMemberSelection)
        {
            try
            {
                this._lstProffesional = _lstMemberSelection;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read outside the try block, so a bad position throws to the caller instead of being
            // logged.
            Category item = _lstProffesional[position];
            view = convertView;
            ProffesionalViewHolder holder = null;

            try
            {
                if (view != null)
                {
                    holder = view.Tag as ProffesionalViewHolder;
                }
                if (holder == null)
                {
                    holder = new ProffesionalViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_proffesional, null);
                    holder.lnrMember = view.FindViewById<LinearLayout>(Resource.Id.lnrMember);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.imgTik = view.FindViewById<ImageView>(Resource.Id.imgTik);
                    // Attached only when a row is inflated, so each row view carries exactly one
                    // handler.
                    holder.lnrMember.Click += LnrMember_Click;

                    view.Tag = holder;
                }
                // Rewritten on every bind because recycled rows change position, and
                // LnrMember_Click reads it.
                holder.lnrMember.Tag = position;
                holder.txtName.Text = item.Name;
                // Both branches set the background because a recycled row may still show the
                // previous item's tick.
                if (item.IsSelected)
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.RadioTick);
                }
                else
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.RadioUnTick);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        private void LnrMember_Click(object sender, EventArgs e)
        {
            try
            {
                LinearLayout lnrMember = (LinearLayout)sender;
                int pos = (int)lnrMember.Tag;
                _lstProffesional = _lstProffesional.Select(x =>
                {
                    x.IsSelected = false;
                    return x;
                }).ToList();
                _lstProffesional[pos].IsSelected = true;
                // Redraws the ticks before the activity is told about the choice.
                NotifyDataSetChanged();
                (_context as ProffesionalActivity).CheckData(_lstProffesional[pos]);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        class ProffesionalViewHolder : Java.Lang.Object
        {
            public TextView txtName { get; set; }
            public LinearLayout lnrMember { get; set; }
            public ImageView imgTik { get; set; }
        }
    }
}
