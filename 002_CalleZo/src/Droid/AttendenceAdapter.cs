/*
 * Binds attendance records to swipeable list rows. Each row shows a name, a company, an avatar or
 * initials, and a status badge, and swiping the row reveals five buttons that mark the person
 * present, absent, substitute, medical or late. FillValues builds a holder, wires the click
 * handlers and stores the row position in each button's Tag, and the handlers read that Tag back
 * to find the record in _lstAttendence. Marking a status calls UpdateAttendanceAPIAsync on the
 * hosting AttendenceActivity and then closes the row's swipe layout. Absent goes through a
 * confirmation dialog, and its callback AttendanceClick depends on the record, sender and flag
 * that the opening click stored in fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Support.V7.Widget;
using AndroidSwipeLayout.Adapters;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace CalleZo.Droid
{
    /// <summary>
    /// Swipe adapter over a list of UserAttendance. BaseSwipeAdapter drives each row through Count,
    /// GenerateView, GetSwipeLayoutResourceId and FillValues.
    /// </summary>
    public class AttendenceAdapter : BaseSwipeAdapter
    {
        /// <summary>
        /// Hosting activity, used for resources, fonts and inflation. It is also cast to
        /// AttendenceActivity to send updates, so marking only works when it is that activity type.
        /// </summary>
        private Android.App.Activity _context;
        /// <summary>
        /// Records shown by the rows. The handlers change these same objects in place before
        /// sending them. Count reads this list, so it must not be null.
        /// </summary>
        private List<UserAttendance> _lstAttendence;
        public override int Count
		{
			get
			{
                return _lstAttendence.Count;
			}
		}
        /// <summary>
        /// Record awaiting an absent confirmation. The click that opens the dialog sets it, and
        /// AttendanceClick reads it when the user answers.
        /// </summary>
        UserAttendance attendanceabsent = new UserAttendance();
        public AttendenceAdapter(Android.App.Activity _context, List<UserAttendance> _lstAttendence)
        {
            this._context = _context;
            this._lstAttendence = _lstAttendence;

        }

        /// <summary>
        /// Swaps the backing list and asks the view to rebind. Each rebind runs FillValues, which
        /// rewrites every button's position Tag against the new list.
        /// </summary>
        public void UpdateItems(List<UserAttendance> _lstAttendence)
		{
			try
			{
                this._lstAttendence = _lstAttendence;
                NotifyDataSetChanged();
            }
			catch (Exception ex)
			{
                Utility.LogException(ex);
			}
		}

        /// <summary>
        /// Called for each visible row with its position. It gets or builds the holder, then sets
        /// the text, badge, swipe-panel width, button visibility and avatar from the record. Any
        /// exception lands in the catch, which puts the default profile drawable in imgUser. An
        /// empty name is one such case, because the initials step takes Substring(0, 1) of an empty
        /// string.
        /// </summary>
        public override void FillValues(int position, View convertView)
        {
            UserAttendance objAttendence = _lstAttendence[position];
            convertView.Tag = position;
            AttendenceHolder holder = null;
            try
            {
                if (convertView != null)
                {
                    holder = convertView.Tag as AttendenceHolder;
                }
                // Builds a new holder: each child view is looked up once, fonts are applied and
                // click handlers are attached.
                if (holder == null)
                {
                    holder = new AttendenceHolder();
                    // The action buttons live inside the swipe layout returned by
                    // GetSwipeLayoutResourceId, so they are searched from there. The remaining
                    // views are searched from the whole row.
                    var viewTree =
                        convertView.FindViewById<AndroidSwipeLayout.SwipeLayout>(
                        GetSwipeLayoutResourceId(position));
                    holder.lnrSwipeMain = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrSwipeMain);
                    holder.lnrAttendencePresent = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrAttendencePresent);
                    holder.lnrAttendenceAbsent = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrAttendenceAbsent);
                    holder.lnrAttendenceSubstitute = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrAttendenceSubstitute);
                    holder.lnrAttendenceMedical = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrAttendenceMedical);
                    holder.lnrAttendenceLate = viewTree.FindViewById<LinearLayout>(Resource.Id.lnrAttendenceLate);

                    holder.txtUserName = convertView.FindViewById<TextView>(Resource.Id.txtUserName);
                    holder.txtCompany = convertView.FindViewById<TextView>(Resource.Id.txtCompany);
                    holder.imgUser = convertView.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.lnrAttendence = convertView.FindViewById<LinearLayout>(Resource.Id.lnrAttendence);
                    holder.imgAttendence = convertView.FindViewById<ImageView>(Resource.Id.imgAttendence);

                    holder.txtIcon = convertView.FindViewById<TextView>(Resource.Id.txtIcon);


                    holder.txtUserName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtCompany.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    holder.txtIcon.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                    // Removing each handler before adding it stops a reused view from running the
                    // same handler more than once per tap.
                    holder.lnrAttendence.Click -= LnrAttendence_Click;
                    holder.lnrAttendencePresent.Click -= LnrAttendencePresent_Click;
                    holder.lnrAttendenceAbsent.Click -= LnrAttendenceAbsent_Click;
                    holder.lnrAttendenceSubstitute.Click -= LnrAttendenceSubstitute_Click;
                    holder.lnrAttendenceMedical.Click -= LnrAttendenceMedical_Click;
                    holder.lnrAttendenceLate.Click -= LnrAttendenceLate_Click;

                    holder.lnrAttendence.Click += LnrAttendence_Click;
                    holder.lnrAttendencePresent.Click += LnrAttendencePresent_Click;
                    holder.lnrAttendenceAbsent.Click += LnrAttendenceAbsent_Click;
                    holder.lnrAttendenceSubstitute.Click += LnrAttendenceSubstitute_Click;
                    holder.lnrAttendenceMedical.Click += LnrAttendenceMedical_Click;
                    holder.lnrAttendenceLate.Click += LnrAttendenceLate_Click;

                    convertView.Tag = holder;
                }
                // These Tags are written on every bind, not only when the holder is new, so a
                // recycled row's buttons point at the record it now shows. The handlers cast this
                // Tag back to int.
                holder.lnrAttendence.Tag = position;
                holder.lnrAttendencePresent.Tag = position;
                holder.lnrAttendenceAbsent.Tag = position;
                holder.lnrAttendenceSubstitute.Tag = position;
                holder.lnrAttendenceMedical.Tag = position;
                holder.lnrAttendenceLate.Tag = position;

                holder.txtUserName.Text = Utility.FirstCharToUpper(objAttendence.Name);
                holder.txtCompany.Text = objAttendence.CompanyName;
                holder.imgUser.Visibility = ViewStates.Gone;


                // The badge icon is first sized to 20 dp square; the unmarked case below enlarges
                // it to 35 dp.
                var layoutParameters = (LinearLayout.LayoutParams)holder.imgAttendence.LayoutParameters;
                layoutParameters.Width = Utils.DpToPixels(20);
                layoutParameters.Height = Utils.DpToPixels(20);
                holder.imgAttendence.LayoutParameters = layoutParameters;

                // An unmarked record gets the larger applicant icon and no background. Each code
                // P, A, S, M or L gets its own icon and colored background. Any other code changes
                // neither the icon nor the background here.
                if (string.IsNullOrEmpty(objAttendence.Attendance))
                {
                    var layoutParameters1 = (LinearLayout.LayoutParams)holder.imgAttendence.LayoutParameters;
                    layoutParameters1.Width = Utils.DpToPixels(35);
                    layoutParameters1.Height = Utils.DpToPixels(35);
                    holder.imgAttendence.LayoutParameters = layoutParameters1;
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_applicant);
                    holder.lnrAttendence.SetBackgroundResource(0);
                }
                else if (objAttendence.Attendance.Equals("P"))
                {
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_present);
                    holder.lnrAttendence.SetBackgroundResource(Resource.Drawable.drawCornerGreen);
                }
                else if (objAttendence.Attendance.Equals("A"))
                {
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_absent);
                    holder.lnrAttendence.SetBackgroundResource(Resource.Drawable.drawCornerRed);
                }
                else if (objAttendence.Attendance.Equals("S"))
                {
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_substitute);
                    holder.lnrAttendence.SetBackgroundResource(Resource.Drawable.drawCornerOrange);
                }
                else if (objAttendence.Attendance.Equals("M"))
                {
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_medical);
                    holder.lnrAttendence.SetBackgroundResource(Resource.Drawable.drawCornerBlue);
                }
                else if (objAttendence.Attendance.Equals("L"))
                {
                    holder.lnrAttendence.Visibility = ViewStates.Visible;
                    holder.imgAttendence.SetImageResource(Resource.Drawable.ico_late);
                    holder.lnrAttendence.SetBackgroundResource(Resource.Drawable.drawCornerGray);
                }

                // The swipe panel is 275 dp wide when no status is set and 220 dp otherwise. The
                // width drops by 55 dp, one fifth of 275, when one of the five buttons is hidden
                // below. The height is 60 dp either way.
                if (string.IsNullOrEmpty(objAttendence.Attendance))
                {
                    var param = holder.lnrSwipeMain.LayoutParameters;
                    param.Width = Dp2px(275);
                    param.Height = Dp2px(60);

                    holder.lnrSwipeMain.LayoutParameters = param;
                }
                else
                {
                    var param = holder.lnrSwipeMain.LayoutParameters;
                    param.Width = Dp2px(220);
                    param.Height = Dp2px(60);
                    holder.lnrSwipeMain.LayoutParameters = param;
                }

                // All five buttons are reset to visible first, so a recycled row does not keep a
                // button hidden from its previous record. Then only the button for the current
                // code is hidden, so the status already set is not offered again.
                holder.lnrAttendencePresent.Visibility = ViewStates.Visible;
                holder.lnrAttendenceAbsent.Visibility = ViewStates.Visible;
                holder.lnrAttendenceSubstitute.Visibility = ViewStates.Visible;
                holder.lnrAttendenceMedical.Visibility = ViewStates.Visible;
                holder.lnrAttendenceLate.Visibility = ViewStates.Visible;

                if(!string.IsNullOrEmpty(_lstAttendence[position].Attendance))
                {
                    if (_lstAttendence[position].Attendance.Equals("P"))
                    {
                        holder.lnrAttendencePresent.Visibility = ViewStates.Gone;
                    }
                    else if (_lstAttendence[position].Attendance.Equals("A"))
                    {
                        holder.lnrAttendenceAbsent.Visibility = ViewStates.Gone;
                    }
                    else if (_lstAttendence[position].Attendance.Equals("S"))
                    {
                        holder.lnrAttendenceSubstitute.Visibility = ViewStates.Gone;
                    }
                    else if (_lstAttendence[position].Attendance.Equals("M"))
                    {
                        holder.lnrAttendenceMedical.Visibility = ViewStates.Gone;
                    }
                    else if (_lstAttendence[position].Attendance.Equals("L"))
                    {
                        holder.lnrAttendenceLate.Visibility = ViewStates.Gone;
                    }
                }

                // When there is a ProfileUrl, the avatar is loaded remotely with the profile
                // drawable as placeholder. Otherwise the initials TextView is shown in its place.
                if (!string.IsNullOrEmpty(objAttendence.ProfileUrl))
                {
                    holder.imgUser.Visibility = ViewStates.Visible;
                    holder.txtIcon.Visibility = ViewStates.Gone;
                    Utils.SetRemoteImage(holder.imgUser, "http://api.businessnetwork.example/images/" + objAttendence.ProfileUrl, true, true, ContextCompat.GetDrawable(_context, Resource.Drawable.profile),100,0,3);
                }
                else
                {
                    holder.imgUser.Visibility = ViewStates.Gone;
                    holder.txtIcon.Visibility = ViewStates.Visible;
                    string displayName = string.Empty;
                    // Initials come from the first two space-separated parts. "john smith" gives
                    // "JS" and "john" gives "J". "john  smith", with two spaces, has an empty
                    // second part and so also gives "J".
                    string[] lstName = objAttendence.Name.Split(" ");
                    if (lstName.Length > 1)
                    {
                        if (!string.IsNullOrEmpty(lstName[1]))
                        {
                            displayName = lstName[0].Substring(0, 1) + lstName[1].Substring(0, 1);
                        }
                        else
                        {
                            displayName = lstName[0].Substring(0, 1);
                        }
                    }
                    else
                    {
                        displayName = lstName[0].Substring(0, 1);
                    }
                    holder.txtIcon.Text = displayName.ToUpper();
                }
            }
            catch (Exception ex)
            {
                // Puts the default profile drawable in the avatar view before logging the
                // exception.
                Utils.SetLocalImage(_context, Resource.Drawable.profile, holder.imgUser, null);
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Tap on the status badge. An absent record reopens the absent confirmation, with
        /// IsSwipeAbsent false because no swipe panel needs closing. Any other set code is resent
        /// unchanged, and a null code does nothing.
        /// </summary>
        private async void LnrAttendence_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the position that FillValues stored. The unboxing cast throws if the Tag
                // holds no int, and the catch logs the exception.
                var pos = (int)(sender as LinearLayout).Tag;
                UserAttendance userattendence = _lstAttendence[pos];

                if (userattendence.Attendance != null)
                {
                    if (userattendence.Attendance == "A")
                    {
                        attendanceabsent = userattendence;
                        absentsender = sender;
                        IsSwipeAbsent = false;
                        Utils.ShowAlert(_context, _context.Resources.GetString(Resource.String.Attendence_Alert_Title), _context.Resources.GetString(Resource.String.Attendence_Absent_Confirm), _context.Resources.GetString(Resource.String.Attendence_YES_Btn), AttendanceClick, _context.Resources.GetString(Resource.String.Attendence_Cancel_Button));
                    }
                    else
                    {

                        bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(userattendence);

                    }
                }


            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Marks the record present in place, sends it, then closes the row's swipe layout. The
        /// substitute, medical and late handlers follow the same steps and differ only in the code
        /// they write.
        /// </summary>
        private async void LnrAttendencePresent_Click(object sender, EventArgs e)
        {
            try
            {
                var pos = (int)(sender as LinearLayout).Tag;
                UserAttendance userattendence = _lstAttendence[pos];
                userattendence.Attendance = "P";
                bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(userattendence);
                // The SwipeLayout is taken to be the button's grandparent, so this cast throws if
                // the nesting in the row layout changes.
                var swipeLayout = (AndroidSwipeLayout.SwipeLayout)((LinearLayout)sender).Parent.Parent;
                if (swipeLayout != null)
                {
                    swipeLayout.Close();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The button that opened the absent dialog, kept so AttendanceClick can find its swipe
        /// layout and close it.
        /// </summary>
        object absentsender;
        /// <summary>
        /// Writes "A" onto the record, then stores the record, the sender and IsSwipeAbsent = true
        /// in fields, because the dialog callback AttendanceClick receives only the yes/no answer.
        /// The update is sent only after the user confirms.
        /// </summary>
        private async void LnrAttendenceAbsent_Click(object sender, EventArgs e)
        {
            try
            {
                var pos = (int)(sender as LinearLayout).Tag;
                attendanceabsent = _lstAttendence[pos];
                attendanceabsent.Attendance = "A";
                absentsender = sender;
                IsSwipeAbsent = true;
                Utils.ShowAlert(_context, _context.Resources.GetString(Resource.String.Attendence_Alert_Title), _context.Resources.GetString(Resource.String.Attendence_Absent_Confirm), _context.Resources.GetString(Resource.String.Attendence_YES_Btn), AttendanceClick, _context.Resources.GetString(Resource.String.Attendence_Cancel_Button));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// True when the pending absent came from the swipe button and false when it came from the
        /// badge. AttendanceClick uses it to decide whether to close a swipe layout.
        /// </summary>
        bool IsSwipeAbsent;
        /// <summary>
        /// Dialog callback, where obj is true for the confirm button. On confirmation it sends the
        /// stored record and, if the request came from the swipe button, closes that row's panel.
        /// On cancel nothing is sent.
        /// </summary>
        private async void AttendanceClick(bool obj)
        {
            try
            {
                if (obj)
                {
                    bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(attendanceabsent);
                    if (IsSwipeAbsent)
                    {
                        var swipeLayout = (AndroidSwipeLayout.SwipeLayout)((LinearLayout)absentsender).Parent.Parent;
                        if (swipeLayout != null)
                        {
                            swipeLayout.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Writes "S" onto the record, then sends it and closes the panel, as the present handler
        /// does.
        /// </summary>
        private async void LnrAttendenceSubstitute_Click(object sender, EventArgs e)
        {
            try
            {
                var pos = (int)(sender as LinearLayout).Tag;
                UserAttendance userattendence = _lstAttendence[pos];
                userattendence.Attendance = "S";
                bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(userattendence);
                var swipeLayout = (AndroidSwipeLayout.SwipeLayout)((LinearLayout)sender).Parent.Parent;
                if (swipeLayout != null)
                {
                    swipeLayout.Close();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Writes "M" onto the record, then sends it and closes the panel, as the present handler
        /// does.
        /// </summary>
        private async void LnrAttendenceMedical_Click(object sender, EventArgs e)
        {
            try
            {
                var pos = (int)(sender as LinearLayout).Tag;
                UserAttendance userattendence = _lstAttendence[pos];
                userattendence.Attendance = "M";
                bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(userattendence);
                var swipeLayout = (AndroidSwipeLayout.SwipeLayout)((LinearLayout)sender).Parent.Parent;
                if (swipeLayout != null)
                {
                    swipeLayout.Close();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Writes "L" onto the record, then sends it and closes the panel, as the present handler
        /// does.
        /// </summary>
        private async void LnrAttendenceLate_Click(object sender, EventArgs e)
        {
            try
            {
                var pos = (int)(sender as LinearLayout).Tag;
                UserAttendance userattendence = _lstAttendence[pos];
                userattendence.Attendance = "L";
                bool success = await (_context as AttendenceActivity).UpdateAttendanceAPIAsync(userattendence);
                var swipeLayout = (AndroidSwipeLayout.SwipeLayout)((LinearLayout)sender).Parent.Parent;
                if (swipeLayout != null)
                {
                    swipeLayout.Close();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Inflates a fresh row with no parent, which FillValues then fills.
        /// </summary>
        public override View GenerateView(int position, ViewGroup parent)
        {
            View v = Android.Views.LayoutInflater.From(_context).Inflate(Resource.Layout.RowAttendance, null);
            return v;
        }
        /// <summary>
        /// Every row uses the same swipe layout id, and FillValues uses it to locate the action
        /// buttons.
        /// </summary>
        public override int GetSwipeLayoutResourceId(int position)
        {
            return Resource.Id.attendsl_right;
        }
        /// <summary>
        /// Returns no item. The handlers and FillValues index _lstAttendence by position directly.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        /// <summary>
        /// The row id equals its position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Converts dp to pixels using the display density. For example, 60 dp at density 2.0 gives
        /// 120 px. The int cast drops fractions, so 60 dp at density 1.33 gives 79 px from 79.8.
        /// </summary>
        int Dp2px(int dp)
        {
            return (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, dp, _context.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Caches one row's views. It derives from Java.Lang.Object so it can be stored in a View's
    /// Tag.
    /// </summary>
    public class AttendenceHolder : Java.Lang.Object
    {
        public TextView txtUserName { get; set; }
        public TextView txtCompany { get; set; }
        public ImageView imgUser { get; set; }
        public LinearLayout lnrAttendence { get; set; }
        public ImageView imgAttendence { get; set; }
        public LinearLayout lnrAttendencePresent { get; set; }
        public LinearLayout lnrAttendenceAbsent { get; set; }
        public LinearLayout lnrAttendenceSubstitute { get; set; }
        public LinearLayout lnrAttendenceMedical { get; set; }
        public LinearLayout lnrSwipeMain { get; set; }
        public LinearLayout lnrAttendenceLate { get; set; }
        public TextView txtIcon { get; set; }
    }


}
