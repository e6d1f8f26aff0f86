/*
 * Binds a list of testimonial entries, each paired with a header key, to list rows and sticky
 * section headers, and opens a detail screen when a row is tapped. GetView inflates a row or
 * reuses one, keeps its child views in a TestimonialListHolder stored in the view's Tag, and then
 * fills in the status color, two names and two profile images. The row's position is stored on its
 * main layout so that one shared click handler can find the item. That handler builds the intent
 * extras from the user role, the list kind and the testimonial state. UpdateItem replaces the list
 * and the list kind together, then asks the list to redraw.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;
using Newtonsoft.Json;
using File = Java.IO.File;

namespace CalleZo.Droid
{
    /// <summary>
    /// Serves as both the row adapter and the header adapter for a sticky-header list, so a row and
    /// its header use the same _items index.
    /// </summary>
    public class TestimonialListAdapter : BaseAdapter<TestimonialHeaderItems>, IStickyListHeadersAdapter
    {
        private Activity _context;
        private List<TestimonialHeaderItems> _items;
        /// <summary>
        /// Decides which intent extras the click handler adds, and is replaced together with the
        /// items in UpdateItem.
        /// </summary>
        private TestimonialType testimonialtype;

        public TestimonialListAdapter(Activity _context, List<TestimonialHeaderItems> _items, TestimonialType testimonialtype)
        {
            this._context = _context;
            this._items = _items;
            this.testimonialtype = testimonialtype;
        }

        public override int Count => _items.Count;

        /// <summary>
        /// Returns null instead of throwing when the list itself is null, but still throws for an
        /// index out of range.
        /// </summary>
        public override TestimonialHeaderItems this[int index] => _items?[index];

        public override long GetItemId(int position)
        {
            // Ids are just positions, so an item's id changes if its index changes after
            // UpdateItem.
            return position;
        }

        public void UpdateItem(List<TestimonialHeaderItems> _items, TestimonialType testimonialtype)
        {
            try
            {
                this._items = _items;
                this.testimonialtype = testimonialtype;
                // Comes after both field updates so the redraw reads the new list and the new list
                // kind.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read outside the try, so an out-of-range position throws to the caller instead of
            // being logged.
            var item = _items[position].TestimonialItem;
            View view = convertView;
            try
            {

                TestimonialListHolder viewHolder = null;

                // A recycled view carries its holder in Tag, and a view without a holder is
                // treated as fresh and inflated again.
                if (view != null)
                    viewHolder = view.Tag as TestimonialListHolder;

                if (viewHolder == null)
                {
                    viewHolder = new TestimonialListHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.layout_testimonial_row, parent, false);
                    viewHolder.viewStatus = view.FindViewById<View>(Resource.Id.viewTestimonialStatus);
                    viewHolder.txtUserName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    viewHolder.txtFromMemberName = view.FindViewById<TextView>(Resource.Id.txtFromMemberName);
                    viewHolder.txtStatus = view.FindViewById<TextView>(Resource.Id.txtStatus);
                    viewHolder.imgUserIcon = view.FindViewById<ImageView>(Resource.Id.imgUserIcon);
                    viewHolder.imgFromMemberIcon = view.FindViewById<ImageView>(Resource.Id.imgFromMemberIcon);
                    viewHolder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                                                         

                    viewHolder.txtUserName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    viewHolder.txtFromMemberName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    viewHolder.txtStatus.SetTypeface(FontFactory.GetRobotoMedium(_context), TypefaceStyle.Normal);

                    // Attached only when a row is first inflated, and recycled rows keep it, so
                    // adding it again on reuse would make one tap open several screens.
                    viewHolder.lnrMain.Click += LnrMain_Click;


                    view.Tag = viewHolder;
                }

                // Set on every bind because the row may have been recycled from another position,
                // and LnrMain_Click reads it back as an int.
                viewHolder.lnrMain.Tag = position;


				// StatusColor must be a string that Color.ParseColor accepts, such as "#RRGGBB".
				// Otherwise the exception is caught and logged, and the fields below keep their
				// recycled values.
				viewHolder.viewStatus.SetBackgroundColor(Color.ParseColor(item.StatusColor));
                viewHolder.txtStatus.SetTextColor(Color.ParseColor(item.StatusColor));
				// txtUserName shows the sender (FromMemberUserName) and txtFromMemberName shows
				// the other member, and the two image views below are crossed in the same way.
				viewHolder.txtUserName.Text = item.FromMemberUserName;
				viewHolder.txtFromMemberName.Text = item.MemberUserName;
				viewHolder.txtStatus.Text = item.Status;

				// Without a URL the placeholder drawable is set locally, so a recycled row does
				// not keep the previous member's picture.
				if (!string.IsNullOrEmpty(item.MemberFromProfileUrl)) Utils.SetRemoteImage(viewHolder.imgUserIcon, item.MemberFromProfileUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile_bubble_small_new), 100, 0, 3, 0);
				else Utils.SetLocalImage(_context, Resource.Drawable.ic_profile_bubble_small_new, viewHolder.imgUserIcon);

                if (!string.IsNullOrEmpty(item.MemberProfileUrl)) Utils.SetRemoteImage(viewHolder.imgFromMemberIcon, item.MemberProfileUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile_bubble_small_new), 100, 0, 3, 0);
                else Utils.SetLocalImage(_context, Resource.Drawable.ic_profile_bubble_small_new, viewHolder.imgFromMemberIcon);

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        /// <summary>
        /// Holds the header TextView so that reused header views skip FindViewById, and derives
        /// from Java.Lang.Object so it can be stored in a view's Tag.
        /// </summary>
        class HelpDeskHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtHeader { get; set; }
            public LinearLayout lnrHeader { get; set; }
        }


        /// <summary>
        /// Finds the tapped item through the position stored on the row's LinearLayout and opens
        /// DetailTestimonialsActivity with that item's TestimonialId.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
				try
				{
                    var view = (LinearLayout)sender;
                    int position = (int)view.Tag;
                        Intent i = new Intent (_context, typeof(DetailTestimonialsActivity));
                    i.PutExtra("TestimonialId", _items[position].TestimonialItem.TestimonialId);
                    // A President gets Received for Chapter or MyReceive lists and for approved or
                    // declined items, and gets TestimonialList for items waiting for approval. For
                    // example, a waiting item in a MyGiven list gets only TestimonialList, while
                    // the same item in a Chapter list gets both extras. Other users get Received
                    // only for approved or declined items, whatever the list kind.
                    if (Settings.User.UserRole == UserRole.President)
                    {
                        if(testimonialtype == TestimonialType.Chapter)
                        {
                            i.PutExtra("Received", true);
                        }
                        else if (testimonialtype == TestimonialType.MyReceive)
                        {
                            i.PutExtra("Received", true);
                        }

                        if (_items[position].TestimonialItem.IsConfirmed == TestimonialState.WaitingforApprove)
                        {
                        i.PutExtra("TestimonialList", true);
                        }
                        else if (_items[position].TestimonialItem.IsConfirmed == TestimonialState.Approved)
                        {
                            i.PutExtra("Received", true);
                        }
                        else if (_items[position].TestimonialItem.IsConfirmed == TestimonialState.Declined)
                        {
                            i.PutExtra("Received", true);
                        }
                       
                    }
                    else
                    {
                        if (_items[position].TestimonialItem.IsConfirmed == TestimonialState.Approved)
                        {
                            i.PutExtra("Received", true);
                        }
                        else if (_items[position].TestimonialItem.IsConfirmed == TestimonialState.Declined)
                        {
                            i.PutExtra("Received", true);
                        }
                    }
                   
                    _context.StartActivity(i);
                    Utils.EnterAnim(_context);
				}
				catch (Exception ex)
				{
                    Utility.LogException(ex);
				}
        }

        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                var items = _items[position];
                HelpDeskHeaderViewHolder viewHolder = null;

                if (convertView == null)
                {
                    viewHolder = new HelpDeskHeaderViewHolder();
                    // Inflated with a null parent, unlike rows, so the header layout's root layout
                    // parameters are not applied.
                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.layout_active_inactive_header,null);
                    viewHolder.txtHeader = convertView.FindViewById<TextView>(Resource.Id.txtHeader);
                    viewHolder.txtHeader.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    convertView.Tag = viewHolder;
                }
                else viewHolder = convertView.Tag as HelpDeskHeaderViewHolder;

                var headertext = items.Headerkey.ToString();
                viewHolder.txtHeader.Text = headertext;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return convertView;
        }

        /// <summary>
        /// Each row's header key serves as its header id, so rows with the same key are treated as
        /// one section.
        /// </summary>
        public string GetHeaderId(int position)
        {
            return _items[position].Headerkey;
        }
    }

    public class TestimonialListHolder : Java.Lang.Object
    {
        public View viewStatus { get; set; }
        public TextView txtUserName { get; set; }
        public TextView txtFromMemberName { get; set; }
        public TextView txtStatus { get; set; }

        public ImageView imgUserIcon { get; set; }
        public ImageView imgFromMemberIcon { get; set; }

        public LinearLayout lnrMain { get; set; }
    }

    /// <summary>
    /// Clone is a shallow member copy, so the clone shares the same Testimonial instance.
    /// </summary>
    public class TestimonialHeaderItems : Java.Lang.Object, ICloneable
    {
        object ICloneable.Clone()
        {
            return MemberwiseClone();
        }

        public string Headerkey { get; set; }
        public Testimonial TestimonialItem { get; set; }
    }
}
