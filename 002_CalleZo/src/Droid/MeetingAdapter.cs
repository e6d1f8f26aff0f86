/*
 * Lists meetings by date and wires three actions on each row. Tapping the row opens the attendance
 * screen. "Finish" calls the meeting service and then reloads the owning MeetingActivity. The QR
 * code entry opens QrCodeActivity with the meeting serialized to JSON. Each action finds its
 * meeting through the row position stored in the tapped view's Tag at bind time, so the handlers
 * rely on _lstMeeting still matching what was bound. UpdateItem replaces the list and binds the
 * rows again.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    public class MeetingAdapter : BaseAdapter<Meeting>
    {
        Android.App.Activity _context;
        public List<Meeting> _lstMeeting;

        public MeetingAdapter(Android.App.Activity _context, List<Meeting> _lstMeeting)
        {
            this._context = _context;
            this._lstMeeting = _lstMeeting;
        }

        /// <summary>
        /// Returns null only when the list is null. An out-of-range index still throws.
        /// </summary>
        public override Meeting this[int index]
        {
            get
            {
                if (_lstMeeting != null)
                {
                    return this._lstMeeting[index];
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
                return this._lstMeeting.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public void UpdateItem(List<Meeting> _lstMeeting)
        {
            try
            {
                this._lstMeeting = _lstMeeting;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Caches a meeting row's child views in the view Tag so a recycled row can skip the
        /// lookups.
        /// </summary>
        class MeetingHolder : Java.Lang.Object
        {

            public TextView txtMeeting { get; set; }

            public LinearLayout lnrMeeting { get; set; }

            public TextView txtFinish { get; set; }

            public TextView txtQrCode { get; set; }

            public LinearLayout lnrFinishQrCode { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Meeting item = _lstMeeting[position];
            View view = convertView;

            MeetingHolder holder = null;

            try
            {
                if (view != null)
                {
                    holder = view.Tag as MeetingHolder;
                }

                // Handlers are subscribed only when a row is first inflated, so a recycled row
                // never collects duplicate subscriptions.
                if (holder == null)
                {
                    holder = new MeetingHolder();
                     view = LayoutInflater.From(_context).Inflate(Resource.Layout.meeting_list_item, null);
                    holder.txtMeeting = view.FindViewById<TextView>(Resource.Id.txtMeeting);
                    holder.lnrMeeting = view.FindViewById<LinearLayout>(Resource.Id.lnrMeetingItem);
                    holder.txtFinish = view.FindViewById<TextView>(Resource.Id.txtFinish);
                    holder.txtQrCode = view.FindViewById<TextView>(Resource.Id.txtQrCode);
                    holder.lnrFinishQrCode = view.FindViewById<LinearLayout>(Resource.Id.lnrFinishAttendenceQrCode);

                    holder.txtMeeting.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtFinish.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtQrCode.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                    holder.lnrMeeting.Click += LnrMeeting_Click;
                    holder.txtFinish.Click += TxtFinish_Click;
                    holder.txtQrCode.Click += TxtQrCode_Click;
                    view.Tag = holder;
                }

                // The position tags are refreshed on every bind, because a recycled row may have
                // shown a different meeting before.
                holder.lnrMeeting.Tag = position;
                holder.txtFinish.Tag = position;
                holder.txtQrCode.Tag = position;

                // Formats the date as a two-digit day, an abbreviated month name and a four-digit
                // year, using the current culture's month names.
                holder.txtMeeting.Text = item.MeetingDate.ToString("dd MMM yyyy");

                // A finished meeting hides both actions and their container. An unfinished meeting
                // always shows finish, and shows the QR code entry only when QRCode is non-empty.
                if (item.IsFinished)
                {
                    holder.txtFinish.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.txtFinish.Visibility = ViewStates.Visible;
                }

                if (!item.IsFinished && !string.IsNullOrEmpty(item.QRCode))
                {
                    holder.txtQrCode.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.txtQrCode.Visibility = ViewStates.Gone;
                }

                if (item.IsFinished)
                {
                    holder.lnrFinishQrCode.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.lnrFinishQrCode.Visibility = ViewStates.Visible;
                }

            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }

            return view;
        }

        /// <summary>
        /// The whole Meeting is passed as a JSON string in the "MeetingObj" extra, so the receiving
        /// activity has to deserialize that same shape. The bottom enter animation runs afterwards.
        /// </summary>
        void TxtQrCode_Click(object sender, EventArgs e)
        {
            try
            {
                int pos = (int)(sender as TextView).Tag;

                var activity = new Android.Content.Intent(_context, typeof(QrCodeActivity));
                activity.PutExtra("MeetingObj", JsonConvert.SerializeObject(_lstMeeting[pos]));
                this._context.StartActivity(activity);
                Utils.EnterBottomAnim(_context);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// This is async void because it is an event handler. Exceptions are caught inside it,
        /// since no caller awaits it.
        /// </summary>
        async void TxtFinish_Click(object sender, EventArgs e)
        {
            try
            {
                int pos = (int)(sender as TextView).Tag;

                using (var objChatService = new MettingService())
                {
                    LoadingIndicator.Instance.Show(_context);

                    var response = await objChatService.FinishMetting(_lstMeeting[pos].MeetingId);

                    // The list is reloaded only when a response exists and its Result is true.
                    // Result is cast to bool, so a Result that is not a bool throws and ends in
                    // the catch.
                    if (response != null && (bool)response.Result)
                    {
                        // Assumes the adapter's context is a MeetingActivity. The reload is
                        // awaited before Dismiss, so the loading indicator stays visible
                        // throughout it.
                        await (_context as MeetingActivity).LoadApi();
                    }
                    LoadingIndicator.Instance.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens AttendenceActivity with the meeting id in the "AttendanceId" extra and the date,
        /// as day-month-year separated by dashes, in "AttendanceDate".
        /// </summary>
        void LnrMeeting_Click(object sender, EventArgs e)
        {
            try
            {
                int pos = (int)(sender as LinearLayout).Tag;

                var activity1 = new Android.Content.Intent(_context, typeof(AttendenceActivity));
                activity1.PutExtra("AttendanceId", _lstMeeting[pos].MeetingId);
                activity1.PutExtra("AttendanceDate", _lstMeeting[pos].MeetingDate.ToString("dd-MM-yyyy"));
                this._context.StartActivity(activity1);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


    }
}
