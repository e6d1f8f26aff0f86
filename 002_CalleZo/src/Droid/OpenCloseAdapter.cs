/*
 * Shows help-desk entries in a list with sticky date headers and opens a detail screen for a
 * tapped entry. Each HelpDeskHeaderItems pairs a ContactUs entry with a Headerkey string. GetView
 * binds the entry into a recycled or newly inflated row_helpDesk row, while GetHeaderView and
 * GetHeaderId use the key to label and group rows. The row's position is kept in lnrMain.Tag, so
 * LnrMain_Click can look the entry up in _HeaderItems, serialize it to JSON and pass it to
 * DetailsHelpDeskActivity. UpdateItems replaces _HeaderItems, which every other member reads.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Graphics;
using Newtonsoft.Json;
using Android.Content;
using Android.Support.V4.Content;
using com.refractored.components.stickylistheaders;

namespace CalleZo.Droid
{
    public class OpenCloseAdapter : BaseAdapter<HelpDeskHeaderItems>, IStickyListHeadersAdapter
    {
        View view;
        Activity _context;
        Fragment sponsorFragment;
        /// <summary>
        /// Backing list read by Count, the indexer, both view builders and the click handler;
        /// UpdateItems replaces it wholesale.
        /// </summary>
        public List<HelpDeskHeaderItems> _HeaderItems;
        public List<HelpDeskHeaderItems> _helpdeskItems;
        ContactUs _helpdesk = new ContactUs();

        public OpenCloseAdapter(Activity _context, List<HelpDeskHeaderItems> _items)
        {
            this._context = _context;
            this._HeaderItems = _items;
        }

        public override HelpDeskHeaderItems this[int index] { get { return _HeaderItems != null ? _HeaderItems[index] : null; } }

        public override int Count => _HeaderItems.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public void UpdateItems(List<HelpDeskHeaderItems> _items)
        {
            _HeaderItems = _items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Reuses convertView only when its Tag is a HelpDeskListHolder; otherwise it inflates a
        /// row, sets its fonts and attaches the click handler once. Position, texts and icon are
        /// rebound on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var HelpDeskItem = _HeaderItems[position].HelpDeskItem;
            view = convertView;
            HelpDeskListHolder holder = null;

            try
            {
                if (view != null)
                    holder = view.Tag as HelpDeskListHolder;
                if (holder == null)
                {
                    holder = new HelpDeskListHolder();

                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_helpDesk, null);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtDestination = view.FindViewById<TextView>(Resource.Id.txtDestination);
                    holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                    holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                    holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
              
                    holder.txtDestination.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                    holder.lnrMain.Click += LnrMain_Click;
                    view.Tag = holder;
                }

                holder.lnrMain.Tag = position;
                holder.txtName.Text = HelpDeskItem.Title;
                holder.txtDestination.Text = HelpDeskItem.Purpose;
                holder.txtDescription.Text = HelpDeskItem.Desc;

                // The icon is tinted white with SrcAtop over a circular gradient background, and
                // every row gets the same bundled question-answer drawable, so only the three
                // texts vary between entries.
                holder.imgIcon.SetColorFilter(_context.Resources.GetColor(Resource.Color.white), PorterDuff.Mode.SrcAtop);
                holder.imgIcon.SetBackgroundResource(Resource.Drawable.circle_view_gradient_bg);

                Utils.SetLocalImage(_context, Resource.Drawable.ic_question_answer_white_24dp, holder.imgIcon);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCloseAdapter.cs", "GetView");
            }

            return view;
        }

        /// <summary>
        /// Lnr main click.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                // The position written into Tag during GetView identifies the entry. The whole
                // ContactUs object travels as JSON under the HelpDesk extra, so
                // DetailsHelpDeskActivity receives a serialized copy of the entry rather than an
                // index.
                LinearLayout tappedView = (LinearLayout)sender;
                int position = (int)tappedView.Tag;
                Intent intent = new Intent(_context, typeof(DetailsHelpDeskActivity));
                intent.PutExtra("HelpDesk", JsonConvert.SerializeObject(_HeaderItems[position].HelpDeskItem));
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCloseAdapter.cs", "LnrMain_Click");
            }
        }

        private class HelpDeskListHolder : Java.Lang.Object
        {
            public ImageView imgIcon { get; set; }
            public TextView txtName { get; set; }
            public TextView txtDestination { get; set; }
            public TextView txtDescription { get; set; }
            public LinearLayout lnrMain { get; set; }
        }

        private class HelpDeskHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtHeader { get; set; }
            public LinearLayout lnrHeader { get; set; }
        }

        /// <summary>
        /// Builds the sticky header for the row at position. A header view is inflated only when
        /// convertView is null; otherwise its Tag is taken as the holder. Keys equal to today's or
        /// yesterday's date formatted dd-MM-yyyy are shown as the localized today or yesterday
        /// strings. Any other key, including one in a different format, is shown as it stands.
        /// </summary>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                HelpDeskHeaderItems item = _HeaderItems[position];

                HelpDeskHeaderViewHolder holder = null;
                if (convertView == null)
                {
                    holder = new HelpDeskHeaderViewHolder();
                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.row_helpDeskHeader, null);
                    holder.txtHeader = convertView.FindViewById<TextView>(Resource.Id.txtHeader);
                    holder.txtHeader.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    convertView.Tag = holder;
                }
                else
                {
                    holder = convertView.Tag as HelpDeskHeaderViewHolder;
                }

                string key = item.Headerkey.ToString();

                if (key == DateTime.Now.Date.ToString("dd-MM-yyyy"))
                    holder.txtHeader.Text = _context.Resources.GetString(Resource.String.today);
                else if (key == DateTime.Now.AddDays(-1).Date.ToString("dd-MM-yyyy"))
                {
                    holder.txtHeader.Text = _context.Resources.GetString(Resource.String.yesterday);
                }
                else
                {
                    holder.txtHeader.Text = key;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCloseAdapter.cs", "GetHeaderView");
            }
            return convertView;
        }

        /// <summary>
        /// Returns the row's Headerkey as its header id, so rows with the same key share one
        /// header.
        /// </summary>
        public string GetHeaderId(int position)
        {
            return _HeaderItems[position].Headerkey;
        }
    }

    /// <summary>
    /// List element pairing one ContactUs entry with the header key it is grouped under.
    /// </summary>
    public class HelpDeskHeaderItems : Java.Lang.Object, ICloneable
    {
        public HelpDeskHeaderItems()
        {
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone gets the same Headerkey string and the
        /// same ContactUs instance, not a copy of it.
        /// </summary>
        object ICloneable.Clone()
        {
            return (object)(this.MemberwiseClone());
        }

        public String Headerkey { get; set; }
        public ContactUs HelpDeskItem { get; set; }
    }
}
