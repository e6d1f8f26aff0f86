/*
 * Drives a grid or list of dashboard tiles, each showing a title, a formatted count and an icon,
 * and may end with a footer row. The view type decides which layout and holder are built: footer
 * items get a holder with a clickable "view history" text, and every other item gets a tile
 * holder. Tile holders get the adapter's own list, dashboard type and optional date range, so a
 * tapped tile can start the detail screen with those values. Bind only fills tile rows; the
 * footer's content is set once when its holder is built.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using static Android.Support.V7.Widget.RecyclerView;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleZo.Droid.Adapter;
using Square.Picasso;
using UniversalImageLoader.Core;
using UniversalImageLoader.Core.Assist;
using UniversalImageLoader.Core.Listener;

namespace CalleZo.Droid
{
    /// <summary>
    /// The list is shared by reference with every tile holder, so replacing or reordering it
    /// affects clicks on holders already built.
    /// </summary>
    public class WeeklyAdapter : RecyclerView.Adapter
    {
        Activity _context;
        List<MyDashboard> _lstMyDashboard;
        DashboardType dasboardType;

        /// <summary>
        /// Null unless given; both must be set for a custom range to be passed on to the detail
        /// screen.
        /// </summary>
        DateTime? StartDate;
        DateTime? EndDate;



        /// <summary>
        /// View-type codes; LAYOUT_FOOTER is never assigned and so stays 0, which keeps it distinct
        /// from LAYOUT_DASHBOARD's 1.
        /// </summary>
        public int LAYOUT_DASHBOARD = 1;
        public int LAYOUT_FOOTER;


        public WeeklyAdapter(Activity _context, List<MyDashboard> _lstMyDashboard,
            DashboardType dasboardType,
            DateTime? StartDate = null, DateTime? EndDate = null)
        {
            this._context = _context;
            this._lstMyDashboard = _lstMyDashboard;
            this.dasboardType = dasboardType;
            // Null arguments leave the fields at null, so callers may pass no range at all.
            if (StartDate != null)
                this.StartDate = StartDate.Value;
            if (EndDate != null)
                this.EndDate = EndDate.Value;
        }

        public override int ItemCount
        {
            get { return _lstMyDashboard.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Footer rows are skipped here because their holder already set their text and
                // click handling in its constructor.
                if (holder.ItemViewType == LAYOUT_DASHBOARD)
                {

                    var item = _lstMyDashboard[position];
                    var VHSuperPA = holder as WeeklyViewHolder;

                    // The position is kept in the tag because the holder's click handler is
                    // attached once and must learn which tile it is showing each time.
                    VHSuperPA.rltMain.Tag = position;
                    VHSuperPA.txtTitle.Text = item.Title;
                    // ToFormatNumber turns the raw count into display text.
                    VHSuperPA.txtCount.Text = item.Count.ToFormatNumber();

                    // A remote URL wins; Picasso fits it to the view and shows the dummy drawable
                    // until it arrives. Without a URL the item's drawable resource id is used.
                    if (item.ImageUrl != null)
                    {
                        Picasso.With(_context).Load(item.ImageUrl).Fit().Placeholder(Resource.Drawable.dummy).Into(VHSuperPA.imgIcon);
                    }
                    else
                    {
                        VHSuperPA.imgIcon.SetImageResource(item.ImageDrawable);
                    }

                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return;
            }
        }

        /// <summary>
        /// Only items typed Footer get the footer layout; every other dashboard type is a normal
        /// tile.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_lstMyDashboard[position].myDashboardType == MyDashboardType.Footer)
                return LAYOUT_FOOTER;

            return LAYOUT_DASHBOARD;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder vh = null;

            // Any other view type code falls to the else and builds a tile holder.
            if (viewType == LAYOUT_FOOTER)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_view_weekly_footer, parent, false);
                vh = new WeeklyFooterViewHolder(view, _context);
            }
            else
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_view_weekly, parent, false);
                vh = new WeeklyViewHolder(view, _context, _lstMyDashboard, dasboardType, StartDate, EndDate);
            }
            return vh;
        }

        /// <summary>
        /// Holder for the footer row; everything is wired once in the constructor since there is
        /// nothing to bind per position.
        /// </summary>
        public class WeeklyFooterViewHolder : RecyclerView.ViewHolder
        {
            Activity _context;
            public TextView txtViewhistorylogs { get; set; }
            MyClickableSpan SpanClickSignUp;
            public WeeklyFooterViewHolder(View itemView, Activity context) : base(itemView)
            {
                try
                {
                    this._context = context;

                    txtViewhistorylogs = itemView.FindViewById<TextView>(Resource.Id.txtViewhistorylogs);
                    SpanClickSignUp = new CalleZo.Droid.MyClickableSpan(true);
                    // Click is the whole string, so IndexOf finds it at 0 and every span below
                    // covers the full text, from 0 to its length.
                    string Click = _context.Resources.GetString(Resource.String.View_history_log);
                    int Click0 = _context.Resources.GetString(Resource.String.View_history_log).IndexOf(Click);
                    SpannableString s = new SpannableString(_context.Resources.GetString(Resource.String.View_history_log));
                    // Three spans on the same range make the text clickable, coloured and bold;
                    // ExclusiveExclusive keeps them from spreading to text inserted at either
                    // edge.
                    s.SetSpan(SpanClickSignUp, Click0, Click0 + Click.Length, SpanTypes.ExclusiveExclusive);
                    s.SetSpan(new ForegroundColorSpan(_context.Resources.GetColor(Resource.Color.medium_orchid)), Click0, Click0 + Click.Length, SpanTypes.ExclusiveExclusive);
                    s.SetSpan(new StyleSpan(TypefaceStyle.Bold), Click0, Click0 + Click.Length, SpanTypes.ExclusiveExclusive);
                    // LinkMovementMethod is what lets the TextView pass taps to the clickable
                    // span.
                    txtViewhistorylogs.MovementMethod = new LinkMovementMethod();
                    txtViewhistorylogs.TextFormatted = s;
                    txtViewhistorylogs.SetTypeface(FontFactory.GetRobotoItalic(_context), TypefaceStyle.Normal);
                    // The plain Click handler also opens the history screen, so a tap works even
                    // when it is not handled through the span.
                    txtViewhistorylogs.Click += TxtViewhistorylogs_Click;

                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                    return;
                }
            }

            private void TxtViewhistorylogs_Click(object sender, EventArgs e)
            {
                _context.StartActivity(typeof(LogActivityActivity));
                Utils.EnterAnim(_context);
            }
        }



        /// <summary>
        /// Tile holder that keeps its own references to the list, dashboard type and dates so its
        /// click handler can build the detail intent without the adapter.
        /// </summary>
        public class WeeklyViewHolder : RecyclerView.ViewHolder
        {
            public TextView txtTitle { get; set; }
            public TextView txtCount { get; set; }
            public ImageView imgIcon { get; set; }
            public RelativeLayout rltMain { get; set; }

            Activity _context;
            List<MyDashboard> _lstMyDashboard;
            DashboardType dasboardType;

            DateTime? StartDate;
            DateTime? EndDate;


            public WeeklyViewHolder(View itemView, Activity _context, List<MyDashboard> _lstMyDashboard,
                DashboardType dasboardType,
                DateTime? StartDate = null, DateTime? EndDate = null) : base(itemView)
            {

                this._context = _context;
                this._lstMyDashboard = _lstMyDashboard;
                this.dasboardType = dasboardType;
                if (StartDate != null)
                    this.StartDate = StartDate.Value;
                if (EndDate != null)
                    this.EndDate = EndDate.Value;

                txtTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                txtCount = itemView.FindViewById<TextView>(Resource.Id.txtCount);
                imgIcon = itemView.FindViewById<ImageView>(Resource.Id.imgIcon);
                rltMain = itemView.FindViewById<RelativeLayout>(Resource.Id.rltMain);
                txtTitle.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                txtCount.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);


                // Removing before adding keeps the handler subscribed exactly once.
                rltMain.Click -= RltMain_Click;
                rltMain.Click += RltMain_Click;
            }

            /// <summary>
            /// Looks up the tapped tile by the position set in OnBindViewHolder and sends its
            /// dashboard type and the overall dashboard type as ints.
            /// </summary>
            private void RltMain_Click(object sender, EventArgs e)
            {
                try
                {
                    var item = (RelativeLayout)sender;
                    var position = (int)item.Tag;
                    Intent intent = new Intent(_context, typeof(MyDashboardDetailActivity));
                    intent.PutExtra("MyDashboard", (int)_lstMyDashboard[position].myDashboardType);
                    intent.PutExtra("DashboardType", (int)dasboardType);
                    // The range is sent only for Custom dashboards with both ends set, formatted
                    // by DateTime.ToString with the current culture, so the reader must parse it
                    // in that culture.
                    if (dasboardType == DashboardType.Custom && StartDate != null && EndDate != null)
                    {
                        intent.PutExtra("StartDate", StartDate.Value.ToString());
                        intent.PutExtra("EndDate", EndDate.Value.ToString());
                    }
                    _context.StartActivity(intent);

                    Utils.EnterAnim(_context);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                    return;
                }
            }
        }
    }
}
