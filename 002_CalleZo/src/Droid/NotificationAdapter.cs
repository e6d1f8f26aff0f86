/*
 * Binds a list of Notification records to list rows and opens a matching screen when a row is
 * tapped. GetView inflates row_notification only when the recycled view carries no
 * NotificationViewHolder. It caches the row's child views in that holder and rebinds text, time
 * and icon on every call. Each row's tappable container stores its current position in Tag, and
 * LnrNotification_Click reads it back to find the notification in _lstNotification. UpdateItem
 * swaps the whole list and asks the list to redraw, so that list reference is the state that
 * binding and clicks share.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;

namespace CalleZo.Droid
{
    /// <summary>
    /// Notification adapter
    /// </summary>
    public class NotificationAdapter : BaseAdapter<Notification>
    {
        /// <summary>
        /// Last row view built or reused by GetView; it is reassigned at the start of every call
        /// and returned at the end, so it carries nothing from one row to the next.
        /// </summary>
        View view;

        Activity _context;

        List<Notification> _lstNotification;

        public NotificationAdapter(Activity _context, List<Notification> _lstNotification)
        {
            this._context = _context;
            this._lstNotification = _lstNotification;
        }

        /// <summary>
        /// Returns null when no list has been set.
        /// </summary>
        public override Notification this[int index] { get { return _lstNotification != null ? _lstNotification[index] : null; } }

        public override int Count => _lstNotification.Count;

        /// <summary>
        /// The row position doubles as the item id, so an id names a slot in the current list
        /// rather than a particular notification once UpdateItem swaps the list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Replaces the backing list rather than merging into it; NotifyDataSetChanged then makes
        /// the list query Count and call GetView again with the new data.
        /// </summary>
        public void UpdateItem(List<Notification> _lstNotification)
        {
            this._lstNotification = _lstNotification;
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            var Notification = _lstNotification[position];
            view = convertView;

            // A missing convertView, or one whose Tag is not a NotificationViewHolder, falls
            // through to a fresh inflate, so only rows built here are reused.
            NotificationViewHolder holder = null;
            try
            {
                if (view != null)
                    holder = view.Tag as NotificationViewHolder;
                if (holder == null)
                {
                    holder = new NotificationViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_notification, null);
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                    holder.lnrNotification = view.FindViewById<LinearLayout>(Resource.Id.lnrNotification);
                    holder.txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                    holder.txtTitle.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtTime = view.FindViewById<TextView>(Resource.Id.txtTime);
                    holder.txtTime.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                    // The cast throws if lnrNotification's background is not a RippleDrawable, and
                    // the catch below logs it. Otherwise the ripple colour is replaced by a
                    // one-state list holding #f5f0f0 for the enabled state.
                    RippleDrawable rippleBackground = (RippleDrawable)holder.lnrNotification.Background;
                    int[][] states = new int[][] { new int[] { global::Android.Resource.Attribute.StateEnabled } };
                    int[] colors = new int[] { Color.ParseColor("#f5f0f0")};
                    ColorStateList colorStateList = new ColorStateList(states, colors);
                    rippleBackground.SetColor(colorStateList);

                    // The handler is attached once per inflated view, not once per bind. Because
                    // recycled rows keep it, the tapped item is found through the Tag set at the
                    // end of each bind instead of being captured here.
                    holder.lnrNotification.Click += LnrNotification_Click;

                    view.Tag = holder;
                }

                holder.txtTitle.Text = Notification.Desc;
                // Notifications from today's calendar day show a 12-hour clock time such as 03:45
                // PM; older ones get the relative text from Utility.GetRelativeTimeComment.
                if (Notification.CreatedDate.Date == System.DateTime.Now.Date)
                    holder.txtTime.Text = Notification.CreatedDate.ToLocalTime().ToString("hh:mm tt");
                else
                    holder.txtTime.Text = Utility.GetRelativeTimeComment(Notification.CreatedDate.ToLocalTime());

                // WeekClose rows show the fixed icon and hide the user picture. Every other type
                // shows the sender's picture, falling back to the bundled user_icon drawable when
                // LocalProfileUrl is null or empty. Both branches set both visibilities because a
                // recycled row may come from the other kind.
                if (Notification.Type == PushNotificationType.WeekClose)
                {
                    holder.imgIcon.Visibility = ViewStates.Visible;
                    holder.imgUser.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.imgIcon.Visibility = ViewStates.Gone;
                    holder.imgUser.Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(Notification.LocalProfileUrl))
                        Utils.SetRemoteImage(holder.imgUser, Notification.LocalProfileUrl, true, true, ContextCompat.GetDrawable(_context, Resource.Drawable.user_icon));
                    else
                        Utils.SetLocalImage((_context), Resource.Drawable.user_icon, holder.imgUser);
                }

                // Written on every bind, not only on inflate, so a recycled row points at its new
                // position when tapped.
                holder.lnrNotification.Tag = position;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "NotificationAdapter.cs", "GetView");
            }

            return view;
        }

        private class NotificationViewHolder : Java.Lang.Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtTitle { get; set; }
            public TextView txtTime { get; set; }
            public LinearLayout lnrNotification { get; set; }
            public ImageView imgIcon { get; set; }
        }

        /// <summary>
        /// Maps the tapped notification's Type to a destination screen. UserDetail passes FromId as
        /// UserId, BusinessSlip, Referral and Feed each pass OPID converted to int under their own
        /// extra key, and SpecificAsk reopens MainActivity with IsNotificationList set. Any other
        /// type does nothing. A failed cast or an OPID that Convert.ToInt32 cannot convert is
        /// caught and logged.
        /// </summary>
        private void LnrNotification_Click(object sender, EventArgs e)
        {
            try
            {
                int pos = (int)(sender as LinearLayout).Tag;
                if (_lstNotification[pos].Type == PushNotificationType.UserDetail)
                {
                    Android.Content.Intent ss = new Android.Content.Intent(_context, typeof(BussinesProfileActivity));
                    ss.PutExtra("IsUserId", true);
                    ss.PutExtra("UserId", _lstNotification[pos].FromId);
                    _context.StartActivity(ss);
                    Utils.EnterAnim(_context);
                }
                else if (_lstNotification[pos].Type == PushNotificationType.BusinessSlip)
                {
                    Android.Content.Intent ss = new Android.Content.Intent(_context, typeof(DetailThankYouSlipActivity));
                    ss.PutExtra("BusinessSlipId", Convert.ToInt32(_lstNotification[pos].OPID));
                    _context.StartActivity(ss);
                    Utils.EnterAnim(_context);
                }
                else if (_lstNotification[pos].Type == PushNotificationType.Referral)
                {
                    Android.Content.Intent ss = new Android.Content.Intent(_context, typeof(DetailReferralSlipActivity));
                    ss.PutExtra("ReferralId", Convert.ToInt32(_lstNotification[pos].OPID));
                    _context.StartActivity(ss);
                    Utils.EnterAnim(_context);
                }
                else if (_lstNotification[pos].Type == PushNotificationType.Feed)
                {
                    Android.Content.Intent ss = new Android.Content.Intent(_context, typeof(PostDetailActivity));
                    ss.PutExtra("PostId", Convert.ToInt32(_lstNotification[pos].OPID));
                    _context.StartActivity(ss);
                    Utils.EnterAnim(_context);
                }
                else if ((_lstNotification[pos].Type == PushNotificationType.SpecificAsk))
                {
                    Android.Content.Intent ss = new Android.Content.Intent(_context, typeof(MainActivity));
                    ss.PutExtra("IsNotificationList", true);
                    _context.StartActivity(ss);
                    // Unlike the other branches, this one plays the exit animation after starting
                    // MainActivity.
                    Utils.ExitAnim(_context);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "NotificationAdapter.cs", "LnrNotification_Click");
            }
        }
    }
}
