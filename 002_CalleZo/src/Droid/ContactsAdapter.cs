/*
 * Shows phone contacts as rows with a photo, a name and a number, and lets the user pick one at a
 * time. GetView tags each row with its position. The click handler uses that position to clear
 * every contact's IsSelected and mark the tapped one. It also stores a digits-only copy of the
 * number, capped at the last 15 digits, in LocalNumber, then redraws the list and passes the
 * contact to the hosting ContactsActivity through CheckData. The context passed in must be a
 * ContactsActivity for that last call to succeed; otherwise the exception is caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics;

namespace CalleZo.Droid
{
    internal class ContactsAdapter : BaseAdapter<Contacts>
    {
        View view;
        private Activity _context;
        private List<Contacts> _lstContacts;

        public ContactsAdapter(Activity _context, List<Contacts> _lstMemberSelection)
        {
            this._context = _context;
            _lstContacts = _lstMemberSelection;
        }
        public override Contacts this[int index]
        {
            get
            {
                if (_lstContacts != null)
                    return _lstContacts[index];
                return null;
            }
        }
        public override int Count
        {
            get
            {
                return _lstContacts.Count;
            }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Replaces the list reference and redraws; selection flags travel with the Contacts items
        /// themselves.
        /// </summary>
        public void UpdateItems(List<Contacts> _lstMemberSelection)
        {
            try
            {
                _lstContacts = _lstMemberSelection;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/ContactsAdapter.cs", "UpdateItems", 53);
            }
        }

        private class MemberSelectionViewHolder : Java.Lang.Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtName { get; set; }
            public TextView txtCompanyName { get; set; }
            public LinearLayout lnrMember { get; set; }
            public ImageView imgTik { get; set; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _lstContacts[position];
            view = convertView;
            MemberSelectionViewHolder holder = null;
            try
            {
                // Reuses a recycled row only when its Tag holds this holder; otherwise inflates
                // and wires a fresh one.
                if (view != null)
                    holder = view.Tag as MemberSelectionViewHolder;
                if (holder == null)
                {
                    holder = new MemberSelectionViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_member_selection, null);
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.lnrMember = view.FindViewById<LinearLayout>(Resource.Id.lnrMember);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtCompanyName = view.FindViewById<TextView>(Resource.Id.txtCompanyName);
                    holder.txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.imgTik = view.FindViewById<ImageView>(Resource.Id.imgTik);

                    // Attached once per inflated row, so recycling reuses the handler; the row
                    // acted on comes from the position Tag set below.
                    holder.lnrMember.Click += LnrMember_Click;

                    view.Tag = holder;
                }
                // Reset on every bind, since a recycled row may now stand for another position.
                holder.lnrMember.Tag = position;
                holder.txtName.Text = item.Name;
                // The second text line shows the contact's Number, not a company name.
                holder.txtCompanyName.Text = item.Number;
                // Without a thumbnail URI the placeholder is set directly, so a recycled row does
                // not keep the previous contact's photo.
                if (!String.IsNullOrEmpty(item.PhotoUriThumbnail))
                {
                    Utils.SetRemoteImage(holder.imgUser, item.PhotoUriThumbnail, true, true, Android.Support.V4.Content.ContextCompat.GetDrawable(_context,Resource.Mipmap.graphicpostimageplaceholder), 100);
                }
                else
                {
                    Utils.SetLocalImage(_context, Resource.Mipmap.graphicpostimageplaceholder, holder.imgUser, null);
                }
                // The tick background marks selection: round_red when IsSelected, round_normal
                // otherwise.
                if (item.IsSelected)
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.round_red);
                }
                else
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.round_normal);
                }
                
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/ContactsAdapter.cs", "GetView", 107);
            }
            return view;
        }

        private void LnrMember_Click(object sender, EventArgs e)
        {
            try
            {
                LinearLayout lnrMember = (LinearLayout)sender;

                int position = (int)lnrMember.Tag;

                // Clears IsSelected on every item so at most one stays selected. ToList also
                // replaces _lstContacts with a new list holding the same items, so a list passed
                // to UpdateItems is no longer the one the adapter holds.
                _lstContacts = _lstContacts.Select((x) => { x.IsSelected = false; return x; }).ToList();

                string number = _lstContacts[position].Number;
                // Strips every non-digit character, e.g. "+1 (555) 010-2030" becomes
                // "15550102030".
                var rgx = new Regex("[^\\d]");
                number = rgx.Replace(number, "");

                // Keeps only the trailing 15 digits, e.g. the 18 digits "123456789012345678"
                // become "456789012345678".
                if (number.Length > 15)
                {
                    number = number.Substring(number.Length - 15, 15);
                }
                _lstContacts[position].IsSelected = true;
                _lstContacts[position].LocalNumber = number;

                // Redraws so the tick moves to the tapped row; the activity then receives the
                // contact with LocalNumber already set.
                NotifyDataSetChanged();

                (_context as ContactsActivity).CheckData(_lstContacts[position]);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "/Users/dev/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/ContactsAdapter.cs", "LnrMember_Click", 135);
            }
        }
    }
}
