/*
 * Shows the activity log in two tabs, sent and received, and lets the user open the detail screen
 * for any entry. The pager adapter builds one ReceivedFragment per tab, passing Given or Received.
 * The list adapter binds each LogActivityItem to a reused row: date, name and an icon chosen by
 * activity type. Each row's position is stored in the row's tag, so the single click handler can
 * find the tapped item. The click handler starts a detail activity chosen by the item's type,
 * passes its RefId and, on the received side, a Received flag.
 */
using System;
using Android.Support.V4.App;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using static Android.Support.V7.Widget.RecyclerView;
using static CalleZo.Droid.WeeklyAdapter;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace CalleZo.Droid
{
    #region  LogActivityTabAdapter
    /// <summary>
    /// Pager adapter with a fixed two-page layout; FragmentStatePagerAdapter may destroy and
    /// recreate pages, so GetItem must be able to rebuild either one at any time.
    /// </summary>
    public class LogActivityTabAdapter : FragmentStatePagerAdapter
    {
        public LogActivityTabAdapter(FragmentManager fm) : base(fm)
        {
        }

        public override int Count
        {
            // Must match the cases in GetItem; raising it without adding a case makes the extra
            // pages plain empty fragments.
            get { return 2; }
        }

        /// <summary>
        /// Position 0 is the Given tab and position 1 the Received tab; any other position falls to
        /// default and returns the empty Fragment created up front.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            Fragment fragment = new Fragment();
            switch (position)
            {
                case 0:
                    fragment = new ReceivedFragment(LogActivityLogType.Given);
                    return fragment;
                case 1:
                    fragment = new ReceivedFragment(LogActivityLogType.Received);
                    return fragment;
                default:
                    return fragment;
            }
        }
    }
    #endregion

    #region  ReceivedAdapter
    /// <summary>
    /// List adapter for one tab. The log type passed in decides the referral icon and whether
    /// detail screens get the Received extra, so it must agree with the list it is given.
    /// </summary>
    public class ReceivedAdapter : BaseAdapter<LogActivityItem>
    {
        Activity _context;
        List<LogActivityItem> _items;
        LogActivityLogType logactivitytype;
        /// <summary>
        /// Only stores references: the list is not copied, so later changes by the caller show on
        /// the next redraw.
        /// </summary>
        public ReceivedAdapter(Activity _context, List<LogActivityItem> _items, LogActivityLogType logactivitytype)
        {
            try
            {
                this._items = _items;
                this._context = _context;
                this.logactivitytype = logactivitytype;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }

        }

        /// <summary>
        /// Returns null only when no list was ever set; an index out of range still throws from the
        /// list.
        /// </summary>
        public override LogActivityItem this[int index]
        {
            get
            {
                if (_items != null)
                    return _items[index];
                else
                    return null;
            }
        }

        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Swaps in a new list and log type together and redraws, so the icon and click rules stay
        /// in step with the data.
        /// </summary>
        public void UpdateItem(List<LogActivityItem> _items, LogActivityLogType logactivitytype)
        {
            try
            {
                this._items = _items;
                this.logactivitytype = logactivitytype;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }


        /// <summary>
        /// The row's position is its id, so ids are not stable across data changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Uses the view-holder pattern: a recycled view carries its ReceivedHolder in Tag, and
        /// only a missing holder leads to inflating and wiring a new row.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            try
            {
                ReceivedHolder holder = null;
                if (view != null)
                    holder = view.Tag as ReceivedHolder;

                // Also true when a recycled view has no holder tag, so such a view is replaced by
                // a fresh one instead of reused.
                if (holder == null)
                {
                    holder = new ReceivedHolder();
                    var inflater = LayoutInflater.From(_context);
                    view = inflater.Inflate(Resource.Layout.custom_view_log_activity, parent, false);
                    holder.txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                    holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);

                    holder.txtDate.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);


                    ((RippleDrawable)holder.lnrMain.Background).SetColor(new ColorStateList(
                        new int[][] { new int[] { Android.Resource.Attribute.StateEnabled } },
                        new int[] { Color.ParseColor("#f5f0f0").ToArgb() }));
                    // Subscribed once per inflated row, not per bind, so a recycled row never
                    // fires the handler twice.
                    holder.lnrMain.Click += LnrMain_Click;
                    view.Tag = holder;
                }

                // Rebound on every call because a recycled row may now show another position; the
                // click handler reads this value to find its item.
                holder.lnrMain.Tag = position;
                // Converted to the device's local time, then written as day, full month name and
                // year.
                holder.txtDate.Text = item.CreatedDate.ToLocalTime().ToString("dd MMMM, yyyy");
                holder.txtName.Text = item.Name;
                if(item.ActivityType==LogActivityActivityType.H2h)
                {
                    holder.imgIcon.SetImageResource(Resource.Drawable.ic_log_h2h);
                }
            
                else if (item.ActivityType == LogActivityActivityType.BusinessSlip)
                {
                    holder.imgIcon.SetImageResource(Resource.Drawable.ic_log_thankyouslip);
                }
              
                else if (item.ActivityType == LogActivityActivityType.Testimonial)
                {
                    holder.imgIcon.SetImageResource(Resource.Drawable.ic_log_testimonial);
                }
                else if(item.ActivityType == LogActivityActivityType.Referral)
                {
                    // Referral is the only type whose icon depends on the tab: Given shows the
                    // given icon, any other log type the received one.
                    if (LogActivityLogType.Given == logactivitytype)
                    {
                        holder.imgIcon.SetImageResource(Resource.Drawable.ic_log_referralgiven);
                    }
                    else
                        holder.imgIcon.SetImageResource(Resource.Drawable.ic_log_referralreceived);
                }
                    

            }
            catch (Exception ex)
            {
                // On any failure the row is still returned, possibly only partly bound, so the
                // list keeps drawing.
                Utility.LogException(ex);
                return view;
            }
            return view;
        }

        /// <summary>
        /// Reads the position stored in the row's tag during GetView and chooses the detail screen
        /// by the item's activity type; the extra's key differs per screen.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                var LnrMain = (LinearLayout)sender;
                var position = (int)LnrMain.Tag;
                if (_items[position].ActivityType == LogActivityActivityType.H2h)
                {
                    Intent intent = new Intent(_context, typeof(DetailHeartTwoHeartActivity));
                    intent.PutExtra("RefId", _items[position].RefId);
                    // The flag is added only on the Received tab; without it the flag is simply
                    // absent from the intent.
                    if (LogActivityLogType.Received == logactivitytype)
                        intent.PutExtra("Received", true);
                    _context.StartActivity(intent);
                }
                else if (_items[position].ActivityType == LogActivityActivityType.Testimonial)
                {
                    Intent intent = new Intent(_context, typeof(DetailTestimonialsActivity));
                    intent.PutExtra("TestimonialId", _items[position].RefId);
                    intent.PutExtra("Received", true);
                    _context.StartActivity(intent);
                }
                else if (_items[position].ActivityType == LogActivityActivityType.Referral)
                {
                    Intent intent = new Intent(_context, typeof(DetailReferralSlipActivity));
                    intent.PutExtra("ReferralId", _items[position].RefId);
                    if (LogActivityLogType.Received == logactivitytype)
                        intent.PutExtra("Received", true);
                    _context.StartActivity(intent);
                }
                else if (_items[position].ActivityType == LogActivityActivityType.BusinessSlip)
                {
                    Intent intent = new Intent(_context, typeof(DetailThankYouSlipActivity));
                    intent.PutExtra("BusinessSlipId", _items[position].RefId);
                    if (LogActivityLogType.Received == logactivitytype)
                        intent.PutExtra("Received", true);
                    _context.StartActivity(intent);
                }
                // Runs after any branch, including when the type matched none of the four.
                Utils.EnterAnim(_context);

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }
    }

    /// <summary>
    /// Java.Lang.Object subclass so it can be stored in View.Tag and read back with a cast.
    /// </summary>
    public class ReceivedHolder : Java.Lang.Object
    {
        public TextView txtDate { get; set; }
        public TextView txtName { get; set; }
        public ImageView imgIcon { get; set; }
        public LinearLayout lnrMain { get; set; }
    }
    #endregion
}
