/*
 * Binds a list of Visitor records into rows of a ListView-style BaseAdapter. GetView reuses a row
 * through the ConfirmVisitorViewHolder stored in the view's Tag. On first inflation it looks up
 * the child views, sets fonts, icon text and fixed labels, and wires the row click. On every call
 * it writes the row position into the clickable layout's Tag and fills in the visitor's name,
 * profession, visit date and inviter. The profession name comes from matching the visitor's
 * CategoryId against the Category rows held by SQLClient. Tapping a row reads the position back
 * from the Tag and opens the visitor's detail screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using static Android.Views.ViewGroup;

namespace CalleZo.Droid
{
    public class ConfirmVisitorAdapter : BaseAdapter<Visitor>
    {
        /// <summary>
        /// The row view built or reused by GetView; it is only meaningful within a single call.
        /// </summary>
        View view;
        public Activity activity;
        public List<Visitor> _lstConfirmVisitor;

        public ConfirmVisitorAdapter(Activity _activity, List<Visitor> _lstConfirmVisitor)
        {
            activity = _activity;
            this._lstConfirmVisitor = _lstConfirmVisitor;
        }

        /// <summary>
        /// Returns null when the list reference is null instead of indexing it.
        /// </summary>
        public override Visitor this[int index]
        {
            get
            {
                if (_lstConfirmVisitor != null)
                {
                    return _lstConfirmVisitor[index];
                }

                return null;
            }
        }

        public override int Count
        {
            get { return _lstConfirmVisitor.Count; }
        }

        /// <summary>
        /// Row ids are just positions, so an id belongs to whatever record sits at that position
        /// after an update.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Swaps in the new list reference and asks the ListView to redraw every row.
        /// </summary>
        public void UpdateItems(List<Visitor> _lstConfirmVisitor)
        {
            this._lstConfirmVisitor = _lstConfirmVisitor;
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _lstConfirmVisitor[position];

            view = convertView;

            ConfirmVisitorViewHolder holder = null;

            try
            {
                // convertView is a recycled row whose Tag holds the holder built when it was first
                // inflated. A missing Tag, or one of another type, forces a fresh inflation.
                if (view != null)
                {
                    holder = view.Tag as ConfirmVisitorViewHolder;
                }

                if (holder == null)
                {
                    holder = new ConfirmVisitorViewHolder();

                    // Inflated without a parent, so the inflater does not apply layout parameters
                    // from the row's root element.
                    view = LayoutInflater.From(activity).Inflate(Resource.Layout.Custom_VisitorList_Item, null);
                    holder.txtUserIcon = view.FindViewById<TextView>(Resource.Id.txtUserIcon);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtNameValue = view.FindViewById<TextView>(Resource.Id.txtNameValue);
                    holder.txtProffesionIcon = view.FindViewById<TextView>(Resource.Id.txtProffesionIcon);
                    holder.txtProffesion = view.FindViewById<TextView>(Resource.Id.txtProffesion);
                    holder.txtProffesionValue = view.FindViewById<TextView>(Resource.Id.txtProffesionValue);
                    holder.txtVisitedDateIcon = view.FindViewById<TextView>(Resource.Id.txtVisitedDateIcon);
                    holder.txtVisitedDateIcon = view.FindViewById<TextView>(Resource.Id.txtVisitedDateIcon);
                    holder.txtVisitedDate = view.FindViewById<TextView>(Resource.Id.txtVisitedDate);
                    holder.txtVisitedDateValue = view.FindViewById<TextView>(Resource.Id.txtVisitedDateValue);
                    holder.imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
                    holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                    holder.txtInvitedIcon = view.FindViewById<TextView>(Resource.Id.txtInvitedIcon);
                    holder.txtInvitedBy = view.FindViewById<TextView>(Resource.Id.txtInvitedBy);
                    holder.txtInvitedByValue = view.FindViewById<TextView>(Resource.Id.txtInvitedByValue);

                    holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtNameValue.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtProffesion.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtProffesionValue.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtVisitedDate.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtVisitedDateValue.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtInvitedBy.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    holder.txtInvitedByValue.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                    // Icon views use the FontAwesome typeface, so the strings returned for "User",
                    // "Professions" and "VisitDate" are drawn in that font.
                    holder.txtUserIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    holder.txtProffesionIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    holder.txtVisitedDateIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    holder.txtInvitedIcon.SetTypeface(FontFactory.GetFontAwesome(activity), TypefaceStyle.Normal);
                    holder.txtUserIcon.Text = Strings.GetString("User");
                    holder.txtProffesionIcon.Text = Strings.GetString("Professions");
                    holder.txtVisitedDateIcon.Text = Strings.GetString("VisitDate");
                    holder.txtInvitedIcon.Text = Strings.GetString("User");
                    // Each label is the localized resource string followed by a colon.
                    holder.txtName.Text = String.Format("{0}{1}", activity.Resources.GetString(Resource.String.name), ":");
                    holder.txtProffesion.Text = String.Format("{0}{1}", activity.Resources.GetString(Resource.String.profession), ":");
                    holder.txtInvitedBy.Text = String.Format("{0}{1}", activity.Resources.GetString(Resource.String.invitedBy), ":");

                    // Subscribed only when a row is first inflated, so a recycled row never gets a
                    // second handler. The position it acts on comes from the Tag set below.
                    holder.lnrMain.Click += LnrMain_Click;

                    view.Tag = holder;
                }

                // Refreshed on every bind because a recycled row may now show a different
                // position.
                holder.lnrMain.Tag = position;
                holder.txtNameValue.Text = String.Format("{0} {1}", item.FirstName, item.LastName);
                // Reads all stored categories and keeps those whose CategoryId equals the
                // visitor's. The first match supplies the profession text; with no match the field
                // is left blank.
                var lstCategory = SQLClient<Category>.Instance.GetAll().Where(x => x.CategoryId.Equals(item.CategoryId)).ToList();
                if (lstCategory.Count > 0)
                {
                    holder.txtProffesionValue.Text = lstCategory[0].Name;
                }
                else
                {
                    holder.txtProffesionValue.Text = string.Empty;
                }
                // Prints the day and month as two digits each, day first, then the four-digit
                // year, separated by slashes.
                holder.txtVisitedDateValue.Text = item.CreatedDate.ToString("dd/MM/yyyy");
                holder.txtInvitedByValue.Text = item.InvitedByName;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }

            return view;
        }

        /// <summary>
        /// Opens VisitorDetailActivity with the tapped visitor's VisitorId as the "VisitorId"
        /// extra. A Tag that no longer indexes the list makes the lookup throw, which is caught and
        /// logged.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                var lnr = (LinearLayout)sender;
                int position = (int)lnr.Tag;
                Intent intent = new Intent(activity, typeof(VisitorDetailActivity));
                intent.PutExtra("VisitorId", _lstConfirmVisitor[position].VisitorId);
                activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Caches a row's child views in the row's Tag. It derives from Java.Lang.Object because
        /// View.Tag holds Java objects.
        /// </summary>
        public class ConfirmVisitorViewHolder : Java.Lang.Object
        {
            public TextView txtUserIcon { get; set; }
            public TextView txtName { get; set; }
            public TextView txtNameValue { get; set; }
            public TextView txtProffesionIcon { get; set; }
            public TextView txtProffesion { get; set; }
            public TextView txtProffesionValue { get; set; }
            public TextView txtVisitedDateIcon { get; set; }
            public TextView txtVisitedDate { get; set; }
            public TextView txtVisitedDateValue { get; set; }
            public ImageView imgNext { get; set; }
            public LinearLayout lnrMain { get; set; }
            public TextView txtInvitedIcon { get; set; }
            public TextView txtInvitedBy { get; set; }
            public TextView txtInvitedByValue { get; set; }
        }
    }
}
