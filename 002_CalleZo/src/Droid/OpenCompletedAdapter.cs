/*
 * Lists asks under sticky date headers, with an optional loading row at the end, and opens a
 * detail screen when an ask is tapped. Each AsksHeaderItems carries a SpecifyAsk in PostItem and a
 * Headerkey. GetItemViewType marks a trailing element whose PostItem is null as a loader, and
 * GetView builds either an ask row or a loader row to match. Ask rows store their position in
 * lnrMain.Tag, so LnrMain_Click can serialize the matching PostItem and hand it to
 * DetailSpecificAskActivity, adding an Open flag depending on IsOpen. UpdateItems replaces the
 * list, the IsOpen flag and the fragment reference together before the list redraws.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using com.refractored.components.stickylistheaders;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Newtonsoft.Json;
using Android.Content;

namespace CalleZo.Droid
{
    public class OpenCompletedAdapter : BaseAdapter<AsksHeaderItems>, IStickyListHeadersAdapter
    {
        /// <summary>
        /// Row view built or reused by the latest GetView call.
        /// </summary>
        View view;

        OpenCompletedFragment _frag;

        public List<AsksHeaderItems> _lstAsksItems;
        Activity _context;

        /// <summary>
        /// View-type codes returned by GetItemViewType. View_Loader is left at the int default of
        /// 0, so ask rows are type 1 and the loader is type 0.
        /// </summary>
        public int View_Item = 1;

        public int View_Loader;

        /// <summary>
        /// Ask bound by the most recent GetView call; it is reassigned before each use.
        /// </summary>
        SpecifyAsk item;
        /// <summary>
        /// Whether the adapter is showing open asks; only LnrMain_Click reads it.
        /// </summary>
        bool IsOpen;

        /// <summary>
        /// Only stores its arguments; nothing is loaded or bound here.
        /// </summary>
        public OpenCompletedAdapter(Activity context, List<AsksHeaderItems> _lstAsksItems, bool IsOpen, OpenCompletedFragment frag)
        {
            try
            {
                this._context = context;
                this._lstAsksItems = _lstAsksItems;
                this.IsOpen = IsOpen;
                _frag = frag;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCompletedAdapter.cs", ".ctor");
            }
        }

        public override AsksHeaderItems this[int index] { get { return _lstAsksItems != null ? _lstAsksItems[index] : null; } }

        public override int Count => _lstAsksItems.Count;

        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Only the final element can be a loader, and only when its PostItem is null. Example:
        /// with five elements and position 4 holding a null PostItem, position 4 returns
        /// View_Loader (0). Positions 0 to 3, or position 4 with a PostItem, return View_Item (1).
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstAsksItems.Count - 1 && _lstAsksItems[position].PostItem == null)
            {
                return View_Loader;
            }
            else
            {
                return View_Item;
            }
        }

        /// <summary>
        /// Swaps in a new list and new IsOpen and fragment values together, so clicks after the
        /// refresh use the new flag; NotifyDataSetChanged then makes the list query Count and
        /// rebuild rows.
        /// </summary>
        public void UpdateItems(List<AsksHeaderItems> _lstAsksItems, bool IsOpen, OpenCompletedFragment frag)
        {
            try
            {
                this._lstAsksItems = _lstAsksItems;
                this.IsOpen = IsOpen;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCompletedAdapter.cs", "UpdateItems");
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            // Ask rows and the loader row use separate layouts and holders; the Tag type checks
            // below keep a view of one kind from being bound as the other.
            if (GetItemViewType(position) == View_Item)
            {
                item = _lstAsksItems[position].PostItem;
                view = convertView;
                CompletedAsksViewHolder holder = null;

                try
                {
                    if (view != null)
                        holder = view.Tag as CompletedAsksViewHolder;
                    // Inflating, setting fonts, writing the fixed labels and attaching the click
                    // handler happen only for a new row. The Name and Company labels never change
                    // from ask to ask, so each is written once as the localized string followed by
                    // a space and a colon.
                    if (holder == null)
                    {
                        holder = new CompletedAsksViewHolder();

                        view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_CompletedAsks, null);
                        holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                        holder.lnrSpecificAsks = view.FindViewById<LinearLayout>(Resource.Id.lnrSpecificAsks);
                        holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                        holder.txtNameValue = view.FindViewById<TextView>(Resource.Id.txtNameValue);
                        holder.txtCompany = view.FindViewById<TextView>(Resource.Id.txtCompany);
                        holder.txtCompanyValue = view.FindViewById<TextView>(Resource.Id.txtCompanyValue);
                        holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                        holder.txtOffering = view.FindViewById<TextView>(Resource.Id.txtOffering);
                        holder.txtCompanyValue = view.FindViewById<TextView>(Resource.Id.txtCompanyValue);
                        holder.lnrGeneralAsks = view.FindViewById<LinearLayout>(Resource.Id.lnrGeneralAsks);
                        holder.txtGeneralOffering = view.FindViewById<TextView>(Resource.Id.txtGeneralOffering);
                        holder.txtGeneralDescription = view.FindViewById<TextView>(Resource.Id.txtGeneralDescription);

                        holder.txtName.SetTypeface(FontFactory.GetRobotoMedium(_context), TypefaceStyle.Normal);
                        holder.txtNameValue.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtCompany.SetTypeface(FontFactory.GetRobotoMedium(_context), TypefaceStyle.Normal);
                        holder.txtCompanyValue.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtOffering.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtGeneralOffering.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtGeneralDescription.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                        holder.txtName.Text = string.Format("{0} {1}", _context.Resources.GetString(Resource.String.name), ":");
                        holder.txtCompany.Text = string.Format("{0} {1}", _context.Resources.GetString(Resource.String.company), ":");

                        holder.lnrMain.Click += LnrMain_Click;
                        view.Tag = holder;
                    }

                    // Rebound every time so a recycled row reports its current position when
                    // tapped.
                    holder.lnrMain.Tag = position;
                    // SpecifyAskType picks the layout. Type 1 shows the specific section with
                    // name, company and comment under the requesting label; types 2 and 3 show the
                    // general section with the comment under the offering or looking label. Each
                    // branch sets both sections' visibility because a recycled row may have shown
                    // the other one. Any other type value changes neither the sections nor the
                    // texts, so the row keeps what it last displayed.
                    if (item.SpecifyAskType == 2)
                    {
                        holder.lnrGeneralAsks.Visibility = ViewStates.Visible;
                        holder.lnrSpecificAsks.Visibility = ViewStates.Gone;

                        holder.txtGeneralOffering.Text = _context.Resources.GetString(Resource.String.offering);
                        holder.txtGeneralDescription.Text = item.Comment;
                    }
                    else if (item.SpecifyAskType == 1)
                    {
                        holder.lnrSpecificAsks.Visibility = ViewStates.Visible;
                        holder.lnrGeneralAsks.Visibility = ViewStates.Gone;

                        holder.txtOffering.Text = _context.Resources.GetString(Resource.String.requesting);
                        holder.txtNameValue.Text = item.Name;
                        holder.txtCompanyValue.Text = item.Companyname;
                        holder.txtDescription.Text = item.Comment;
                    }
                    else if (item.SpecifyAskType == 3)
                    {
                        holder.lnrGeneralAsks.Visibility = ViewStates.Visible;
                        holder.lnrSpecificAsks.Visibility = ViewStates.Gone;

                        holder.txtGeneralOffering.Text = _context.Resources.GetString(Resource.String.looking);
                        holder.txtGeneralDescription.Text = item.Comment;
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "OpenCompletedAdapter.cs", "GetView");
                }

                return view;
            }
            else
            {
                // A new loader row is inflated unless the view field already holds one tagged with
                // a CompletedAsksLoaderHolder. Its only binding is making lnrLoader visible.
                CompletedAsksLoaderHolder holder = null;

                try
                {
                    if (view != null)
                        holder = view.Tag as CompletedAsksLoaderHolder;
                    if (holder == null)
                    {
                        holder = new CompletedAsksLoaderHolder();
                        view = LayoutInflater.From(_context).Inflate(Resource.Layout.loader_projectlist, null);
                        holder.lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                        view.Tag = holder;
                    }
                    holder.lnrLoader.Visibility = ViewStates.Visible;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "OpenCompletedAdapter.cs", "GetView");
                }
                return view;
            }
        }

        /// <summary>
        /// Caches the child views of an ask row so rebinding skips FindViewById; it derives from
        /// Java.Lang.Object so it can be stored in the Android view's Tag.
        /// </summary>
        public class CompletedAsksViewHolder : Java.Lang.Object
        {
            public LinearLayout lnrMain { get; set; }
            public LinearLayout lnrSpecificAsks { get; set; }
            public TextView txtName { get; set; }
            public TextView txtNameValue { get; set; }
            public TextView txtCompany { get; set; }
            public TextView txtCompanyValue { get; set; }
            public TextView txtOffering { get; set; }
            public TextView txtDescription { get; set; }
            public LinearLayout lnrGeneralAsks { get; set; }
            public TextView txtGeneralOffering { get; set; }
            public TextView txtGeneralDescription { get; set; }
        }

        public class CompletedAsksLoaderHolder : Java.Lang.Object
        {
            public LinearLayout lnrLoader { get; set; }
        }

        /// <summary>
        /// Lnrs the main_ click.
        /// </summary>
        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                // The Tag set during GetView gives the position, and the ask is sent as JSON under
                // DetailSpecific. The Open extra is added, as true, only when IsOpen is false; for
                // an adapter showing open asks the extra is absent.
                LinearLayout tappedView = (LinearLayout)sender;
                int position = (int)tappedView.Tag;

                Intent intent = new Intent(_context, typeof(DetailSpecificAskActivity));
                intent.PutExtra("DetailSpecific", JsonConvert.SerializeObject(_lstAsksItems[position].PostItem));
                if (!IsOpen)
                    intent.PutExtra("Open", true);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCompletedAdapter.cs", "LnrMain_Click");
            }
        }

        public class CompletedAsksHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtHeader { get; set; }
            public LinearLayout lnrHeader { get; set; }
        }

        /// <summary>
        /// Builds the sticky header for the row at position, inflating row_specificaskheader only
        /// when convertView is null. A null or empty Headerkey hides the header text. Otherwise the
        /// upper-cased key is compared with today's and yesterday's dates formatted dd-MM-yyyy and
        /// replaced by the localized today or yesterday string on a match. Upper-casing leaves
        /// digits and hyphens unchanged, so date keys still match, while other keys are shown
        /// upper-cased.
        /// </summary>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                AsksHeaderItems item = _lstAsksItems[position];

                CompletedAsksHeaderViewHolder holder = null;
                if (convertView == null)
                {
                    holder = new CompletedAsksHeaderViewHolder();
                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.row_specificaskheader, null);
                    holder.txtHeader = convertView.FindViewById<TextView>(Resource.Id.txtHeader);
                    holder.txtHeader.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    convertView.Tag = holder;
                }
                else
                {
                    holder = convertView.Tag as CompletedAsksHeaderViewHolder;
                }

                if (!string.IsNullOrEmpty(item.Headerkey))
                {
                    string key = item?.Headerkey.ToString().ToUpper();
                    if (key == DateTime.Now.Date.ToString("dd-MM-yyyy"))
                        holder.txtHeader.Text = _context.Resources.GetString(Resource.String.today);
                    else if (key == DateTime.Now.AddDays(-1).Date.ToString("dd-MM-yyyy"))
                    {
                        holder.txtHeader.Text = _context.Resources.GetString(Resource.String.yesterday);
                    }
                    else
                    {
                        holder.txtHeader.Text = key;
                    }
                    holder.txtHeader.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.txtHeader.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "OpenCompletedAdapter.cs", "GetHeaderView");
            }
            return convertView;
        }

        /// <summary>
        /// The header id is the Headerkey itself, so rows with the same key share one header.
        /// </summary>
        public string GetHeaderId(int position)
        {
            return _lstAsksItems[position].Headerkey;
        }
    }
}
