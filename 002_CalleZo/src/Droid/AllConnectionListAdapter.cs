/*
 * Binds a list of Connections to rows of a list view and opens a profile screen when a row is
 * tapped. GetView reuses a row when its Tag holds a view holder; otherwise it inflates a new row,
 * looks up its child views once and stores the holder in the Tag. Each call then fills the row
 * from the connection at that position and writes the position into the clickable layout's Tag.
 * The tap handler reads that position back to pick the connection. UpdateListItems swaps in a new
 * list and asks the list view to redraw.
 */
using System;
using System.Collections.Generic;

using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Object = Java.Lang.Object;

namespace CalleZo.Droid
{
    /// <summary>
    /// Every public member reads lstAddConnection, so a non-null list must be passed in before the
    /// list view asks for rows.
    /// </summary>
    public class AllConnectionListAdapter : BaseAdapter<Connections>
    {
        /// <summary>
        /// Shared across GetView calls and overwritten on each one, so it only holds the row of the
        /// most recent call.
        /// </summary>
        View view;
        public Android.App.Activity _activity;

        /// <summary>
        /// Kept as the caller's own list, not a copy, so changes the caller makes to it show up
        /// after the next redraw.
        /// </summary>
        public List<Connections> lstAddConnection;
        public AllConnectionListAdapter(Android.App.Activity activity, List<Connections> connections)
        {
            try
            {
                _activity = activity;
                lstAddConnection = connections;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Returns null when there is no list, but throws for an index outside the list's range.
        /// </summary>
        public override Connections this[int index]
        {
            get
            {
                if (lstAddConnection != null)
                {
                    return lstAddConnection[index];
                }
                return null;
            }
        }
        /// <summary>
        /// Unlike the indexer, this has no null check, so it throws if the list is null.
        /// </summary>
        public override int Count
        {
            get
            {
                return lstAddConnection.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns convertView refilled when it carries an AddAddConnectionsViewHolder, or a newly
        /// inflated row otherwise; if binding throws, the exception is logged and the row is
        /// returned as far as it got.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read outside the try block, so an out-of-range position throws to the list view
            // instead of being logged.
            Connections dataModel = lstAddConnection[position];
            view = convertView;
            AddAddConnectionsViewHolder holder = null;
            try
            {
                if (view != null)
                {
                    holder = view.Tag as AddAddConnectionsViewHolder;
                }
                if (holder == null)
                {
                    holder = new AddAddConnectionsViewHolder();
                    var inflater = Android.Views.LayoutInflater.From(_activity);
                    view = inflater.Inflate(Resource.Layout.TempAddAddConnectionsListRow, null);
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.imgAdd = view.FindViewById<ImageView>(Resource.Id.imgAdd);
                    holder.lnrAddConnection = view.FindViewById<LinearLayout>(Resource.Id.lnrAddConnection);

                    holder.txtUserName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    holder.txtUserName.SetTypeface(FontFactory.GetRobotoRegular(_activity), Android.Graphics.TypefaceStyle.Normal);
                    holder.txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
                    holder.txtLocation.SetTypeface(FontFactory.GetRobotoRegular(_activity), Android.Graphics.TypefaceStyle.Normal);
                    holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                    holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(_activity), Android.Graphics.TypefaceStyle.Normal);
                    // Assumes the layout's background is a RippleDrawable; the state list pairs
                    // one state (enabled) with one colour, so the ripple uses that colour.
                    var drawable = (Android.Graphics.Drawables.RippleDrawable)holder.lnrAddConnection.Background;
                    var myList = new[]
                    {
                        new[] {Android.Resource.Attribute.StateEnabled}
                    };
                    var colors = new[]
                    {
                            (int)Android.Graphics.Color.ParseColor("#f5f0f0")
                    };
                    var colorState = new Android.Content.Res.ColorStateList(myList, colors);

                    drawable.SetColor(colorState);

                    // Attached only when a row is first inflated, so a recycled row never gets a
                    // second handler.
                    holder.lnrAddConnection.Click += LnrAddConnection_Click;
                    view.Tag = holder;
                }

                holder.txtUserName.Text = dataModel.Name;
                if (!string.IsNullOrEmpty(dataModel.CompanyName))
                {
                    holder.txtLocation.Visibility = ViewStates.Visible;
                    holder.txtLocation.Text = dataModel.CompanyName;
                }
                else
                {
                    holder.txtLocation.Visibility = ViewStates.Gone;
                }
                if (!string.IsNullOrEmpty(dataModel.AboutMe))
                {
                    holder.txtDescription.Visibility = ViewStates.Visible;
                    holder.txtDescription.Text = dataModel.AboutMe;
                }
                else
                {
                    holder.txtDescription.Visibility = ViewStates.Gone;
                }
                // Statuses 0 to 3 each pick an icon; any other value sets none, and a recycled row
                // keeps the icon it showed before.
                if (dataModel.Status == 0)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.ic_connect_unfilled_with_plus_sign);
                }
                else if (1 == dataModel.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.ic_connect_pending);
                }
                else if (2 == dataModel.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.ic_connect_connected);
                }
                else if (3 == dataModel.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.ic_local);
                }
                // With no URL, the local circle_user drawable is shown; the same drawable is
                // passed as the placeholder for the remote load.
                if (!string.IsNullOrEmpty(dataModel.LocalProfileUrl))
                {
                    Utils.SetRemoteImage(holder.imgUser, dataModel.LocalProfileUrl, true, true, ContextCompat.GetDrawable(_activity, Resource.Drawable.circle_user));
                }
                else
                {
                    Utils.SetLocalImage(_activity, Resource.Drawable.circle_user, holder.imgUser);
                }

                // Refreshed on every bind because the single click handler is shared by recycled
                // rows and must see the current position.
                holder.lnrAddConnection.Tag = position;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        /// <summary>
        /// Casts Tag back to int and looks the connection up in the current list, so a list swapped
        /// by UpdateListItems changes which item a tap opens.
        /// </summary>
        private void LnrAddConnection_Click(object sender, EventArgs e)
		{
			try
			{
        LinearLayout lin = (LinearLayout)sender;
				int pos = (int)lin.Tag;

				var intent = new Android.Content.Intent(_activity, typeof(BussinesProfileActivity));
				// The whole connection is sent to the profile screen as a JSON string under the
				// "User" key.
				intent.PutExtra("User", JsonConvert.SerializeObject(lstAddConnection[pos]));
				_activity.StartActivity(intent);
				Utils.EnterAnim(_activity);
			}
			catch (Exception ex)
			{
        LoadingIndicator.Instance.Dismiss();
        Utility.LogException(ex);
			}
		}

		/// <summary>
		/// Replaces the reference, not the contents; NotifyDataSetChanged then makes the list view
		/// call Count and GetView again.
		/// </summary>
		public void UpdateListItems(List<Connections> lstAddConnection)
        {
            try
            {
                this.lstAddConnection = lstAddConnection;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);

            }
        }
        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in View.Tag, which only accepts Java
        /// objects.
        /// </summary>
        public class AddAddConnectionsViewHolder : Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtUserName { get; set; }
            public TextView txtLocation { get; set; }
            public TextView txtDescription { get; set; }
            public ImageView imgAdd { get; set; }
			public LinearLayout lnrAddConnection { get; set; }
		}
    }
}
