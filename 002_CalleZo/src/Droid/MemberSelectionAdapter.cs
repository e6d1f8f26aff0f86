/*
 * Shows members with a photo, name, company and checkbox image, and allows only one selection. A
 * tap clears IsSelected on every member, sets it on the tapped one, binds the rows again and
 * passes the chosen member to the hosting activity's CheckData. The selection is stored on the
 * Member objects themselves, so the caller's instances change as well. MemberSelectionActivity and
 * SelectMemberByChapterActivity are the two host types that receive the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class MemberSelectionAdapter : BaseAdapter<Member>
    {
        /// <summary>
        /// Holds the row view most recently returned by GetView, assigned from convertView on each
        /// call.
        /// </summary>
        View view;
        Android.App.Activity _context;
        List<Member> _lstMemberSelection;

        public MemberSelectionAdapter(Android.App.Activity _context, List<Member> _lstMemberSelection)
        {
            this._context = _context;
            this._lstMemberSelection = _lstMemberSelection;
        }

        public override Member this[int index]
        {
            get
            {
                if (_lstMemberSelection != null)
                {
                    return this._lstMemberSelection[index];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Requires the list to be non-null.
        /// </summary>
        public override int Count
        {
            get
            {
                return this._lstMemberSelection.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Swaps the list reference and binds the rows again. The selection marks shown come from
        /// the IsSelected flags of the new members.
        /// </summary>
        public void UpdateItem(List<Member> _lstMemberSelection)
        {
            this._lstMemberSelection = _lstMemberSelection;
            NotifyDataSetChanged();
        }

        class MemberSelectionViewHolder : Java.Lang.Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtName { get; set; }
            public TextView txtCompanyName { get; set; }
            public LinearLayout lnrMember { get; set; }
            public ImageView imgTik { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Member item = _lstMemberSelection[position];
            view = convertView;

            MemberSelectionViewHolder holder = null;

            try
            {
                if (view != null)
                {
                    holder = view.Tag as MemberSelectionViewHolder;
                }

                // The font and click handler are set only when a row is created, so recycled rows
                // do not collect extra handlers.
                if (holder == null)
                {
                    holder = new MemberSelectionViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.members_list_item, null);
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.lnrMember = view.FindViewById<LinearLayout>(Resource.Id.lnrMember);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtCompanyName = view.FindViewById<TextView>(Resource.Id.txtCompanyName);
                    holder.txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.imgTik = view.FindViewById<ImageView>(Resource.Id.imgTik);
                    holder.lnrMember.Click += LnrMember_Click;
                    view.Tag = holder;
                }

                // Refreshed on every bind so that a tap on a recycled row resolves to the member
                // it shows now.
                holder.lnrMember.Tag = position;

                holder.txtName.Text = item.Name;
                holder.txtCompanyName.Text = item.CompanyName;
                // BannerUrl is appended to a fixed image base address. When it is null or empty,
                // the default_user drawable is used.
                if (!string.IsNullOrEmpty(item.BannerUrl))
                {
                    Utils.SetRemoteImage(holder.imgUser, "http://api.example/images/" + item.BannerUrl, true, true, ContextCompat.GetDrawable(_context, Resource.Drawable.default_user));
                }
                else
                {
                    Utils.SetLocalImage(_context, Resource.Drawable.default_user, holder.imgUser, savetomemory: false);
                }
                // Both branches set the checkbox background, so a recycled row never keeps the
                // previous member's checked state.
                if (item.IsSelected)
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.checkbox_checked);
                }
                else
                {
                    holder.imgTik.SetBackgroundResource(Resource.Drawable.unchecked_checkbox);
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
                LinearLayout lnr = (LinearLayout)sender;
                int pos = (int)lnr.Tag;

                // Select is used for its side effect, and ToList forces the lambda to run for
                // every member, which clears each flag. The new list holds the same Member
                // objects. For example, with A, B and C where B is selected, tapping C at position
                // 2 leaves only C selected.
                _lstMemberSelection = _lstMemberSelection.Select(x => { x.IsSelected = false; return x; }).ToList();

                _lstMemberSelection[pos].IsSelected = true;
                NotifyDataSetChanged();

                // Each comparison is true when the context is of that activity type, so the
                // matching activity's CheckData receives the chosen member. Any other host is not
                // notified.
                if (_context == _context as MemberSelectionActivity)
                {
                    (_context as MemberSelectionActivity).CheckData(_lstMemberSelection[pos]);
                }
                else if (_context == _context as SelectMemberByChapterActivity)
                {
                    (_context as SelectMemberByChapterActivity).CheckData(_lstMemberSelection[pos]);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


    }
}
