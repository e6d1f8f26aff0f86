/*
 * Shows location search results in a RecyclerView and hands the tapped result back to the hosting
 * activity. The adapter keeps the current result list and builds each row from
 * row_add_address_search. When a row is bound, its holder stores that row's LocationResult and
 * displays the formatted address. Tapping the row passes the stored result to SearchAddAddress on
 * the activity, so the activity given to the adapter must be an AddAddressActivity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Models;
using System;
using System.Collections.Generic;

namespace CalleZo.Droid.Adapter
{
    public class AddAddressSearchAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// Held by reference and read by ItemCount and OnBindViewHolder. UpdateItem replaces it as
        /// a whole.
        /// </summary>
        List<LocationResult> _lstLocation;
        Activity _activity;

        public AddAddressSearchAdapter(Activity activity, List<LocationResult> lstLocation)
        {
            _activity = activity;
            _lstLocation = lstLocation;
        }

        public override int ItemCount
        {
            get { return _lstLocation.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var item = _lstLocation[position];
                AddAddressSearchViewHolder myHolder = holder as AddAddressSearchViewHolder;
                myHolder.BindData(item);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with attachToRoot false, so the row takes the parent's layout params while
            // RecyclerView does the attaching itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_add_address_search, parent, false);
            return new AddAddressSearchViewHolder(itemView, _activity);
        }

        public void UpdateItem(List<LocationResult> lstLocation)
        {
            try
            {
                _lstLocation = lstLocation;
                // Redraws every row, because the new list may differ in length and order from the
                // old one.
                NotifyDataSetChanged();
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
    }

    public class AddAddressSearchViewHolder : RecyclerView.ViewHolder
    {
        public TextView txtLocation { get; set; }
        public LinearLayout lnrMain { get; set; }

        Activity _context;
        LocationResult _item;

        public AddAddressSearchViewHolder(View itemView, Activity context) : base(itemView)
        {
            try
            {
                _context = context;
                txtLocation = itemView.FindViewById<TextView>(Resource.Id.txtLocation);
                lnrMain = itemView.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                txtLocation.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                // Removing the handler before adding it leaves exactly one Click subscription on
                // this view.
                lnrMain.Click -= LnrMain_Click;
                lnrMain.Click += LnrMain_Click;
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        /// <summary>
        /// Holders are recycled, so _item is whatever row was bound most recently. If the activity
        /// is not an AddAddressActivity, the cast yields null and the resulting exception is only
        /// logged.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as AddAddressActivity).SearchAddAddress(_item);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        public void BindData(LocationResult item)
        {
            try
            {
                // Stored so that LnrMain_Click reports the result currently shown in this row.
                _item = item;
                txtLocation.Text = _item.FormattedAddress;
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }
    }
}
