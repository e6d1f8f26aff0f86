/*
 * Supplies list rows for Connections. Each row shows a name, an optional company line, optional
 * about text, a status icon and a profile picture, and opens a business profile screen when
 * tapped. GetView inflates and wires a row only when the recycled view has no
 * AddAddConnectionsViewHolder in its Tag, then rebinds every field from the item at that position.
 * The position is kept in the clickable layout's Tag, so LnrAddConnection_Click can serialize that
 * item to JSON for the next screen. UpdateListItems replaces the list and triggers a rebind.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Square.Picasso;

namespace CalleZo.Droid
{
    class AddConnectionAdapter : BaseAdapter<Connections>
    {
        /// <summary>
        /// The row produced by the latest GetView call; it is overwritten on every call.
        /// </summary>
        View view;
        public Activity activity;
        public List<Connections> lstAddConnection;

        public AddConnectionAdapter(Activity _activity, List<Connections> lstAddConnection)
        {
            activity = _activity;
            this.lstAddConnection = lstAddConnection;
        }

        public override int Count { get { return lstAddConnection.Count; } }

        /// <summary>
        /// Gives null when the list is unset rather than indexing into it.
        /// </summary>
        public override Connections this[int index] { get { if (lstAddConnection != null) { return lstAddConnection[index]; } return null; } }

        public override long GetItemId(int position) { return position; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Connections item = lstAddConnection[position];
            view = convertView;
            AddAddConnectionsViewHolder holder = null;

            try
            {
                if (view != null)
                    holder = view.Tag as AddAddConnectionsViewHolder;


                // Only a freshly inflated row reaches this block, so lookups, typefaces, ripple
                // tint and the click subscription happen once per row and not on every scroll.
                if (holder == null)
                {
                    holder = new AddAddConnectionsViewHolder();
                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.AddConnectionRowItem, null);
                    #region Declaration
                    holder.imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.imgAdd = view.FindViewById<ImageView>(Resource.Id.imgAdd);
                    holder.lnrAddConnection = view.FindViewById<LinearLayout>(Resource.Id.lnrAddConnection);
                    holder.txtUserName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    holder.txtUserName.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    holder.txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
                    holder.txtLocation.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                    holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);

                    #region Ripple Drawable
                    // Casts the layout's background to RippleDrawable and sets its color through a
                    // one-entry ColorStateList for the enabled state.
                    RippleDrawable drw = (RippleDrawable)holder.lnrAddConnection.Background;
                    int[][] states = new int[][]{
                       new int[] { global::Android.Resource.Attribute.StateEnabled } }; // enabled

                    int[] colors = new int[] { Color.ParseColor("#f5f0f0") };

                    Android.Content.Res.ColorStateList colorStatelist = new Android.Content.Res.ColorStateList(states, colors);
                    drw.SetColor(colorStatelist);
                    #endregion
                    // Subscribed once per created row; the target item is resolved at click time
                    // from the Tag set at the end of GetView.
                    holder.lnrAddConnection.Click += LnrAddConnection_Click;

                    view.Tag = holder;
                    #endregion
                }
                holder.txtUserName.Text = item.Name;
                // An empty or null company hides the line with Gone, so it takes no space. The
                // Visible branch is needed because a recycled row may have been hidden for an
                // earlier item.
                if (!string.IsNullOrEmpty(item.CompanyName))
                {
                    holder.txtLocation.Visibility = ViewStates.Visible;
                    holder.txtLocation.Text = item.CompanyName;
                }
                else
                {
                    holder.txtLocation.Visibility = ViewStates.Gone;
                }
                // Same show-or-collapse rule for AboutMe, applied to the description line.
                if (!string.IsNullOrEmpty(item.AboutMe))
                {
                    holder.txtDescription.Visibility = ViewStates.Visible;
                    holder.txtDescription.Text = item.AboutMe;
                }
                else
                {
                    holder.txtDescription.Visibility = ViewStates.Gone;
                }
                // Status is the integer form of a ConnectionStatus. Each of the four matched
                // values picks its own icon, and any other value leaves imgAdd as the recycled row
                // last had it.
                if (item.Status == (int)ConnectionStatus.Blank)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.add_box_wtBg);
                }
                else if ((int)ConnectionStatus.Accepted == item.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.CheckBlue);
                }
                else if ((int)ConnectionStatus.RequestSent == item.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.ic_pending);
                }
                else if ((int)ConnectionStatus.RequestReceived == item.Status)
                {
                    holder.imgAdd.SetImageResource(Resource.Drawable.AcceptIcon);
                }


                // A non-empty LocalProfileUrl is loaded through Utils.SetRemoteImage, with the
                // user_login drawable passed along. Otherwise that same drawable is set locally.
                if (!string.IsNullOrEmpty(item.LocalProfileUrl))
                {
                    Utils.SetRemoteImage(holder.imgUser, item.LocalProfileUrl, true, true, Android.Support.V4.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.user_login));
                }
                else
                {
                    Utils.SetLocalImage(activity, Resource.Drawable.user_login, holder.imgUser);
                }

                // Refreshed on each bind so that a recycled row points at the item it now shows.
                holder.lnrAddConnection.Tag = position;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }
        /// <summary>
        /// Serializes the whole Connections item with Json.NET into the "User" extra, so
        /// BussinesProfileActivity receives a text copy and not the list object itself.
        /// </summary>
        private void LnrAddConnection_Click(object sender, EventArgs e)
        {
            try
            {
                var chk = (LinearLayout)sender;
                int pos = (int)chk.Tag;
                Intent intent = new Intent(activity, typeof(BussinesProfileActivity));
                intent.PutExtra("User", JsonConvert.SerializeObject(lstAddConnection[pos]));
                activity.StartActivity(intent);
                Utils.EnterAnim(activity);
            }
            catch (Exception ex)
            {
                // If anything in the launch throws, the shared LoadingIndicator instance is
                // dismissed before the exception is logged.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Caches the row's child views in the row Tag; it derives from Java.Lang.Object so Android
        /// can hold it there.
        /// </summary>
        public class AddAddConnectionsViewHolder : Java.Lang.Object
        {
            public ImageView imgUser { get; set; }
            public TextView txtUserName { get; set; }
            public TextView txtLocation { get; set; }
            public TextView txtDescription { get; set; }
            public ImageView imgAdd { get; set; }
            public LinearLayout lnrAddConnection { get; set; }
        }

        /// <summary>
        /// Swaps in a new list wholesale and asks the list view to redraw; later clicks index into
        /// this new list.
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

    }
}
