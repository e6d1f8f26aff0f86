/*
 * Binds Connections records into ListView rows showing name, company, about text and profile
 * photo. GetView reuses rows through a ConnectionsViewHolder kept in the view's Tag. Fonts, the
 * ripple colour and the click handler are set only when a row is first inflated, while text,
 * visibility, image and the position Tag are refreshed on each call. A tap reads that position
 * back, serializes the whole Connections record to JSON and hands it to the business profile
 * screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    class ConnectionsAdapter : BaseAdapter<Connections>
    {
        View view;
        public Activity activity;
        public List<Connections> lstConnection;

        public ConnectionsAdapter(Activity _activity, List<Connections> _items)
        {
            activity = _activity;
            lstConnection = _items;
        }

        /// <summary>
        /// Positions double as row ids.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return lstConnection.Count;
            }
        }

        /// <summary>
        /// Returns null when the list reference is null instead of indexing it.
        /// </summary>
        public override Connections this[int index]
        {
            get
            {
                if (lstConnection != null)
                {
                    return lstConnection[index];
                }

                return null;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = lstConnection[position];

            view = convertView;

            ConnectionsViewHolder holder = null;

            try
            {
                // A recycled row carries its holder in Tag. Otherwise a new row is inflated and
                // its child views are looked up once.
                if (view != null)
                {
                    holder = view.Tag as ConnectionsViewHolder;
                }

                if (holder == null)
                {
                    holder = new ConnectionsViewHolder();

                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.Custom_ConnectionList_Item, null);
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.lnrConnection = view.FindViewById<LinearLayout>(Resource.Id.lnrConnection);
                    holder.txtUserName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    holder.txtUserName.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
                    holder.txtLocation.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                    holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    // Casts the layout's background to RippleDrawable and gives the ripple one
                    // colour tied to the enabled state. If the background is not a RippleDrawable,
                    // the cast throws and the exception is caught and logged.
                    RippleDrawable drawable = (RippleDrawable)holder.lnrConnection.Background;
                    int[][] states = { new int[] { Android.Resource.Attribute.StateEnabled } };
                    int[] colors = { Color.ParseColor("#f5f0f0") };
                    ColorStateList newColorList = new ColorStateList(states, colors);
                    drawable.SetColor(newColorList);

                    // Subscribed once per inflated row. A tap uses whatever position the Tag holds
                    // at that moment.
                    holder.lnrConnection.Click += LnrConnection_Click;
                    view.Tag = holder;
                }

                holder.txtUserName.Text = item.Name;
                // The company name goes into txtLocation. A null or empty value sets it to Gone so
                // the row takes no space for it.
                if (!String.IsNullOrEmpty(item.CompanyName))
                {
                    holder.txtLocation.Visibility = ViewStates.Visible;
                    holder.txtLocation.Text = item.CompanyName;
                }
                else
                {
                    holder.txtLocation.Visibility = ViewStates.Gone;
                }

                // The about text follows the same rule: shown when present, Gone when null or
                // empty.
                if (!String.IsNullOrEmpty(item.AboutMe))
                {
                    holder.txtDescription.Visibility = ViewStates.Visible;
                    holder.txtDescription.Text = item.AboutMe;
                }
                else
                {
                    holder.txtDescription.Visibility = ViewStates.Gone;
                }

                // Without a profile URL, the placeholder drawable is set as a local image instead
                // of starting a remote load.
                if (!String.IsNullOrEmpty(item.LocalProfileUrl))
                {
                    Utils.SetRemoteImage(holder.imgUser, item.LocalProfileUrl, true, true, ContextCompat.GetDrawable(activity, Resource.Drawable.placeholder));
                }
                else
                {
                    Utils.SetLocalImage(activity, Resource.Drawable.placeholder, holder.imgUser);
                }
                // Set on each bind so a recycled row points at its current position.
                holder.lnrConnection.Tag = position;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return view;
        }

        /// <summary>
        /// Passes the whole record as the JSON "User" extra rather than an id, so the receiving
        /// activity has to deserialize a Connections object.
        /// </summary>
        private void LnrConnection_Click(object sender, EventArgs e)
        {
            try
            {
                var lnr = (LinearLayout)sender;
                int position = (int)lnr.Tag;
                Intent intent = new Intent(activity, typeof(BussinesProfileActivity));
                intent.PutExtra("User", JsonConvert.SerializeObject(lstConnection[position]));
                activity.StartActivity(intent);
                Utils.EnterAnim(activity);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Replaces the list reference and redraws all rows.
        /// </summary>
        public void UpdateListItems(List<Connections> _connectionList)
        {
            try
            {
                lstConnection = _connectionList;
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        private class ConnectionsViewHolder : Java.Lang.Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtUserName { get; set; }
            public TextView txtLocation { get; set; }
            public TextView txtDescription { get; set; }
            public LinearLayout lnrConnection { get; set; }
        }
    }
}
