/*
 * Feeds a sticky-header list of asks. Each AsksHeaderItems entry carries a Headerkey date string
 * and an optional SpecifyAsk post. GetHeaderView turns the key into a Today label, a Yesterday
 * label or the upper-cased key. GetView splits on GetItemViewType: a last entry without a PostItem
 * becomes a loader row, and any other entry becomes an ask card. SpecifyAskType 1, 2 or 3 sets the
 * card's texts and button tint. The position stored in the Tags lets the profile area open
 * UserProfileActivity and the button open MessageDetailActivity, which also sends an analytics
 * event. UpdateItems replaces both the list and the fragment before rebinding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;
using Newtonsoft.Json;
using CalleZo.Droid.Helper;
using Square.Picasso;

namespace CalleZo.Droid
{
    public class AsksRecyclerViewAdapter : BaseAdapter<AsksHeaderItems>, IStickyListHeadersAdapter
    {
        /// <summary>
        /// The row produced or reused by the most recent GetView call; both branches return it.
        /// </summary>
        View view;
        /// <summary>
        /// Entries whose Headerkey matches are grouped under one header, because GetHeaderId
        /// returns that key.
        /// </summary>
        public List<AsksHeaderItems> _lstFeedItems;
        private Activity _context;
        private Android.Support.V4.App.Fragment _fragment;
        /// <summary>
        /// The SpecifyAsk bound by the latest card bind; it is overwritten at the start of each
        /// View_Item pass before any field is read.
        /// </summary>
        private SpecifyAsk item;

        /// <summary>
        /// View_Loader keeps its default of 0, so loader rows report view type 0 and ask cards
        /// report type 1.
        /// </summary>
        public int View_Loader;
        public int View_Item = 1;

        public AsksRecyclerViewAdapter(Activity context, List<AsksHeaderItems> _lstFeedItems, Android.Support.V4.App.Fragment _fragment, bool isFromDetail = false)
        {
            try
            {

                _context = context;
                this._lstFeedItems = _lstFeedItems;
                this._fragment = _fragment;

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override AsksHeaderItems this[int index] { get { if (_lstFeedItems != null) { return _lstFeedItems[index]; } return null; } }
        public override int Count { get { return _lstFeedItems.Count; } }
   

        /// <summary>
        /// The sticky-header component compares these strings to decide where a new header starts,
        /// so equal keys share one header.
        /// </summary>
        public string GetHeaderId(int position)
        {
            return _lstFeedItems[position].Headerkey;
        }

        /// <summary>
        /// Only the final position can be a loader. For example, with 5 entries, position 4 returns
        /// View_Loader (0) when its PostItem is null, and every other position returns View_Item
        /// (1).
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstFeedItems.Count - 1 && _lstFeedItems[position].PostItem == null)
            {
                return View_Loader;
            }
            return View_Item;
        }

        /// <summary>
        /// Also replaces the stored fragment, then redraws rows and headers against the new list.
        /// </summary>
        public void UpdateItems(List<AsksHeaderItems> lstFeedItems, Android.Support.V4.App.Fragment _fragment)
        {
            try
            {
                this._lstFeedItems = lstFeedItems;
                this._fragment = _fragment;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                AsksHeaderItems item = _lstFeedItems[position];
                AsksHeaderViewHolder holder = null;

                // Header reuse checks only convertView: a new header is inflated and its holder
                // cached, and a recycled header is expected to carry an AsksHeaderViewHolder.
                if (convertView == null)
                {
                    holder = new AsksHeaderViewHolder();
                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.NetworkingHeaderItem, null);

                    holder.txtHeader = convertView.FindViewById<TextView>(Resource.Id.txtHeader);
                    holder.txtHeader.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    convertView.Tag = holder;
                }
                else
                {
                    holder = convertView.Tag as AsksHeaderViewHolder;
                }

                if (!string.IsNullOrEmpty(item.Headerkey))
                {
                    // The key is upper-cased and compared as text with today's and yesterday's
                    // dates in dd-MM-yyyy form. Only a key in exactly that pattern becomes the
                    // Today or Yesterday string, and any other key is shown as the upper-cased
                    // text.
                    string headerdate = item.Headerkey.ToString().ToUpper();
                    if (headerdate.ToString() == DateTime.Now.Date.ToString("dd-MM-yyyy"))
                    {
                        holder.txtHeader.Text = _context.Resources.GetString(Resource.String.textToday);
                    }
                    else if (headerdate.ToString() == DateTime.Now.Date.AddDays(-1).Date.ToString("dd-MM-yyyy"))
                    {
                        holder.txtHeader.Text = _context.Resources.GetString(Resource.String.textYesterday);
                    }
                    else
                    {
                        holder.txtHeader.Text = headerdate;
                    }
                    holder.txtHeader.Visibility = ViewStates.Visible;
                }
                else
                {
                    // A null or empty key collapses the header view.
                    holder.txtHeader.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return convertView;
        }

        public override long GetItemId(int position) { return position; }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Cards and loader rows take separate paths; the card path reads PostItem, and the
            // loader path does not.
            if (GetItemViewType(position) == View_Item)
            {
                item = _lstFeedItems[position].PostItem;
                view = convertView;
                try
                {
                    AsksViewHolder holder = null;
                    // A convertView tagged with another holder type, such as a loader row, yields
                    // a null holder and so a fresh card inflate.
                    if (view != null)
                        holder = view.Tag as AsksViewHolder;

                    if (holder == null)
                    {
                        holder = new AsksViewHolder();
                        view = LayoutInflater.From(_context).Inflate(Resource.Layout.AsksRowItem, null);
                        #region Declaration
                        holder.imgProfile = view.FindViewById<ImageView>(Resource.Id.imgProfile);

                        holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                        holder.txtCompanyName = view.FindViewById<TextView>(Resource.Id.txtCompanyName);
                        holder.txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                        holder.txtOffering = view.FindViewById<TextView>(Resource.Id.txtOffering);
                        holder.btnInterested = view.FindViewById<Button>(Resource.Id.btnInterested);
                        holder.lnrUserMain = view.FindViewById<LinearLayout>(Resource.Id.lnrUserMain);
                        holder.txtInformation = view.FindViewById<TextView>(Resource.Id.txtInformation);

                        holder.txtName.SetTypeface(FontFactory.GetRobotoMedium(_context), TypefaceStyle.Normal);
                        holder.txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtDescription.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtOffering.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.btnInterested.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                        holder.txtInformation.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                        // Handlers are attached only on creation; the Tags set next tell them
                        // which position was tapped.
                        holder.lnrUserMain.Click += LnrUserMain_Click;
                        holder.btnInterested.Click += BtnInterested_Click;
                        view.Tag = holder;
                        #endregion
                    }
                    // Both clickable parts hold the current position, refreshed on every bind for
                    // recycled rows.
                    holder.lnrUserMain.Tag = position;
                    holder.btnInterested.Tag = position;
                    // Each type picks its own label text, button text and tint color from
                    // resources. A type other than 1, 2 or 3 leaves the recycled row's earlier
                    // text and tint in place.
                    if (item.SpecifyAskType == 2)
                    {
                        holder.txtOffering.Text = _context.Resources.GetString(Resource.String.AskOffering);
                        holder.btnInterested.Text = _context.Resources.GetString(Resource.String.AskInterested);
                        #region Drawabale
                        holder.btnInterested.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.EventBg)));
                        #endregion

                    }
                    else if (item.SpecifyAskType == 1)
                    {
                        holder.txtOffering.Text = _context.Resources.GetString(Resource.String.AskSeek);
                        holder.btnInterested.Text = _context.Resources.GetString(Resource.String.textProfile_CanConnect);
                        #region Drawabale
                        holder.btnInterested.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.AsksBg)));
                        #endregion
                    }
                    else if (item.SpecifyAskType == 3)
                    {
                        holder.txtOffering.Text = _context.Resources.GetString(Resource.String.textProfile_advice);
                        holder.btnInterested.Text = _context.Resources.GetString(Resource.String.textProfile_HappyToHelp);
                        #region Drawabale
                        holder.btnInterested.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.AsksHappytohelpBg)));
                        #endregion

                    }

                    // Poster picture, name, information line and company are bound only when By is
                    // present.
                    if (item.By != null)
                    {
                        // The sized URL is built first from the raw ProfileUrl. A value without
                        // "http" is treated as a bare name and prefixed with the image host, and
                        // both forms get the same w=100&h=100 query.
                        string imgUrl = string.Format("{0}?w=100&h=100", item.By.ProfileUrl);
                        if (!string.IsNullOrEmpty(item.By.ProfileUrl))
                        {
                            if (!item.By.ProfileUrl.Contains("http"))
                            {
                                imgUrl = string.Format("{0}{1}?w=100&h=100", "http://api.network.example/images/", item.By.ProfileUrl);
                            }

                            Utils.SetRemoteImage(holder.imgProfile, imgUrl, true, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.user_login));
                        }
                        else
                        {
                            Utils.SetLocalImage(_context, Resource.Drawable.user_login, holder.imgProfile);
                        }

                        holder.txtName.Text = item.By.Name;
                        // Only type 1 shows the information line: connection label, Name, optional
                        // ", Designation", " at " Companyname, ", ", then optional Location. For
                        // example, Name "A" with an empty Designation, Companyname "B" and an
                        // empty Location gives the label followed by " A at B, ", because the null
                        // pieces add nothing.
                        if (item.SpecifyAskType == 1)
                        {
                            holder.txtInformation.Visibility = ViewStates.Visible;
                            holder.txtInformation.Text = _context.Resources.GetString(Resource.String.textAsk_Connection) + " " + item.Name + (string.IsNullOrEmpty(item.Designation) ? null : ", " + item.Designation) + " at " + item.Companyname + ", " + (string.IsNullOrEmpty(item.Location) ? null : item.Location);

                        }
                        else
                        {
                            holder.txtInformation.Visibility = ViewStates.Gone;
                        }
                        // The company line collapses when By.Company is null or empty.
                        if (!string.IsNullOrEmpty(item.By.Company))
                        {
                            holder.txtCompanyName.Visibility = ViewStates.Visible;
                            holder.txtCompanyName.Text = item.By.Company;
                        }
                        else
                        {
                            holder.txtCompanyName.Visibility = ViewStates.Gone;
                        }
                    }
                    String description;
                    // The comment text is shown only when non-empty; otherwise the description
                    // line is collapsed.
                    if (!string.IsNullOrEmpty(item.Comment))
                    {
                        holder.txtDescription.Text = item.Comment;
                        holder.txtDescription.Visibility = ViewStates.Visible;
                        description = item.Comment;
                    }
                    else
                    {
                        holder.txtDescription.Visibility = ViewStates.Gone;
                    }


                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
                return view;
            }
            else
            {
                // The loader path checks the view field for an AsksLoaderHolder. If there is none,
                // it inflates LoaderRow, caches the holder and makes lnrLoader visible.
                AsksLoaderHolder holder = null;
                try
                {
                    if (view != null)
                        holder = view.Tag as AsksLoaderHolder;

                    if (holder == null)
                    {
                        holder = new AsksLoaderHolder();
                        view = LayoutInflater.From(_context).Inflate(Resource.Layout.LoaderRow, null);
                        holder.lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                        view.Tag = holder;
                    }
                    holder.lnrLoader.Visibility = ViewStates.Visible;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }

                return view;
            }
        }
        /// <summary>
        /// Builds a new By holding only Id, Name, ProfileUrl and Company from the ask's poster and
        /// serializes it as the "User" extra, so MessageDetailActivity receives just those fields.
        /// </summary>
        private void BtnInterested_Click(object sender, EventArgs e)
        {
            try
            {
                var chk = (Button)sender;
                int pos = (int)chk.Tag;
                Intent intent = new Intent(_context, typeof(MessageDetailActivity));
                SpecifyAsk askItem = _lstFeedItems[pos].PostItem;
                By senderUser = askItem.By;

                By User = new By();
                User.Id = senderUser.Id; ;
                User.Name = senderUser.Name;
                User.ProfileUrl = senderUser.ProfileUrl;
                User.Company = senderUser.Company;
                intent.PutExtra("User", JsonConvert.SerializeObject(User));
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
                // The analytics properties record the poster id and the "AsksView" source. The
                // activity is already started here, so a failure while tracking is logged after
                // navigation has begun.
                IDictionary<string, string> pro = new Dictionary<string, string>();
                pro.Add("UserById", senderUser.Id);
                pro.Add("View", "AsksView");
                // The event name follows SpecifyAskType; for a type outside 1 to 3 no event is
                // sent.
                if (askItem.SpecifyAskType == 2)   //Interested
                {
                    TrackScreen.SendEvent(TrackEvent.InterestedClick, pro);
                }
                else if (askItem.SpecifyAskType == 1)  //Can Connect
                {
                    TrackScreen.SendEvent(TrackEvent.CanConnectClick, pro);
                }
                else if (askItem.SpecifyAskType == 3)    //Happy to help
                {
                    TrackScreen.SendEvent(TrackEvent.HappyToHelpClick, pro);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Reads the position from the tapped layout's Tag and opens UserProfileActivity with that
        /// ask's poster Id as "UserId".
        /// </summary>
        private void LnrUserMain_Click(object sender, EventArgs e)
        {
            try
            {
                var chk = (LinearLayout)sender;
                int pos = (int)chk.Tag;
                Intent intent = new Intent(_context, typeof(UserProfileActivity));
                intent.PutExtra("UserId", _lstFeedItems[pos].PostItem.By.Id);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Caches the card's child views in the row Tag so a recycled card skips every FindViewById
        /// call.
        /// </summary>
        public class AsksViewHolder : Java.Lang.Object
        {
            public ImageView imgProfile { get; set; }
            public TextView txtName { get; set; }
            public TextView txtCompanyName { get; set; }
            public TextView txtDescription { get; set; }
            public TextView txtOffering { get; set; }
            public Button btnInterested { get; set; }
            public LinearLayout lnrUserMain { get; set; }
            public TextView txtInformation { get; set; }
        }


        /// <summary>
        /// Cached in a header view's Tag; GetHeaderView fills only txtHeader.
        /// </summary>
        public class AsksHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtHeader { get; set; }
            public LinearLayout lnrHeader { get; set; }
        }

    }

    /// <summary>
    /// One list entry: the date key for its header plus an optional ask, where a null ask at the
    /// end marks the loader row. Clone is an explicit interface member, so it is reached only
    /// through ICloneable. MemberwiseClone copies Headerkey and the PostItem reference, so a clone
    /// shares the same SpecifyAsk.
    /// </summary>
    public class AsksHeaderItems : Java.Lang.Object, ICloneable
    {
        #region ICloneable implementation

        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
        public string Headerkey { get; set; }
        public SpecifyAsk PostItem { get; set; }

    }
    /// <summary>
    /// Holds the loader row's layout, cached in the row Tag so GetView can tell loader rows from
    /// cards.
    /// </summary>
    public class AsksLoaderHolder : Java.Lang.Object
    {
        public LinearLayout lnrLoader { get; set; }
    }
}
