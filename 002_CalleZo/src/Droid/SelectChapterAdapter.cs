/*
 * Feeds a sticky-header list of chapters from one flat list of SelectChapterHeaderItems. Each
 * entry pairs a Headerkey string with a Chapter. GetHeaderId returns the Headerkey, so rows that
 * share a key are grouped under one header, and GetHeaderView shows that key. GetView shows the
 * chapter name and stores the row position in the Tag of the clickable layout. A tap sends the
 * chapter as JSON to SelectMemberByChapterActivity, started for a result with request code 1.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.refractored.components.stickylistheaders;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    public class SelectChapterAdapter : BaseAdapter<SelectChapterHeaderItems>, IStickyListHeadersAdapter
    {
        View view;
        Activity _context;
        /// <summary>
        /// Public and replaced wholesale by UpdateItem. Every position-based member reads from it.
        /// </summary>
        public List<SelectChapterHeaderItems> _HeaderItems;
        public List<SelectChapterHeaderItems> _chapterItems;

        Chapter _chapter = new Chapter();

        public override SelectChapterHeaderItems this[int index]
        {
            get
            {
                if (_HeaderItems != null)
                    return _HeaderItems[index];
                return null;
            }
        }

        public override int Count
        {
            get
            {
                // Throws when _HeaderItems is null, while the indexer returns null.
                return _HeaderItems.Count;
            }
        }

        public SelectChapterAdapter(Activity _context, List<SelectChapterHeaderItems> _items)
        {
            this._context = _context;
            this._HeaderItems = _items;
        }

        /// <summary>
        /// The header id is a string here. A grouping change is marked by a change in Headerkey
        /// from one row to the next.
        /// </summary>
        public string GetHeaderId(int position)
        {
            return _HeaderItems[position].Headerkey;
        }

        public void UpdateItem(List<SelectChapterHeaderItems> _items)
        {
            try
            {
                _HeaderItems = _items;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// A non-null convertView is assumed to carry a ChapterHeaderViewHolder in its Tag, which
        /// only this method sets.
        /// </summary>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                SelectChapterHeaderItems _headerItem = _HeaderItems[position];
                ChapterHeaderViewHolder holderHeader = null;
                if (convertView == null)
                {
                    holderHeader = new ChapterHeaderViewHolder();

                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.item_category_header, null);
                    holderHeader.txtHeader = convertView.FindViewById<TextView>(Resource.Id.txtHeader);

                    holderHeader.txtHeader.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);

                    convertView.Tag = holderHeader;
                }
                else
                {
                    holderHeader = convertView.Tag as ChapterHeaderViewHolder;
                }
                // A null Headerkey throws here. The exception is logged and the header view is
                // returned with its previous text.
                holderHeader.txtHeader.Text = _headerItem.Headerkey.ToString();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return convertView;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Read outside the try block, so an out-of-range position or a null ChapterItem throws
            // to the list instead of being logged.
            Chapter item = _HeaderItems[position].ChapterItem;
            view = convertView;
            ChapterListHolder holder = null;

            try
            {
                if (view != null)
                {
                    holder = view.Tag as ChapterListHolder;
                }
                if (holder == null)
                {
                    holder = new ChapterListHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_chapter, null);
                    holder.txtTitle = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                    holder.txtTitle.SetTypeface(FontFactory.GetRobotoRegular(_context), TypefaceStyle.Normal);
                    // Wired only at inflation, so a recycled row keeps a single handler.
                    holder.lnrMain.Click += LnrMain_Click;

                    view.Tag = holder;
                }
                // Refreshed on every bind because rows are recycled; LnrMain_Click reads it to
                // find the chapter.
                holder.lnrMain.Tag = position;
                holder.txtTitle.Text = item.Name;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }

        private void LnrMain_Click(object sender, EventArgs e)
        {

            try
            {
                LinearLayout sen = (LinearLayout)sender;
                int pos = (int)sen.Tag;

                var intent = new Intent(_context, typeof(SelectMemberByChapterActivity));
                // Despite the key name, the whole Chapter object is serialized, so the receiving
                // activity must deserialize JSON from this extra.
                intent.PutExtra("ChapterId", JsonConvert.SerializeObject(_HeaderItems[pos].ChapterItem));
                // Request code 1 is what the hosting activity's result callback receives when the
                // member selection returns.
                _context.StartActivityForResult(intent, 1);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        class ChapterHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtHeader { get; set; }
            public LinearLayout lnrHeader { get; set; }
        }

        class ChapterListHolder : Java.Lang.Object
        {
            public TextView txtTitle { get; set; }
            public LinearLayout lnrMain { get; set; }
        }
    }

    /// <summary>
    /// Row model for the list. It derives from Java.Lang.Object so it can be used in Android-facing
    /// collections.
    /// </summary>
    public class SelectChapterHeaderItems : Java.Lang.Object, ICloneable
    {
        public SelectChapterHeaderItems()
        {

        }
        /// <summary>
        /// A shallow copy: the clone shares the same Chapter instance as the original, so changes
        /// to ChapterItem's fields show in both.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }
        public string Headerkey { get; set; }
        public Chapter ChapterItem { get; set; }
    }
}
