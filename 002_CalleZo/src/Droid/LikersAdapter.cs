/*
 * Binds a list of Likers to rows that show each liker's name, company and profile picture, plus
 * one trailing loader row while more data is still expected. Every Count query reads whether that
 * loader row exists from the owning LikersActivity's LoadComplete flag, so the adapter must be
 * created with a LikersActivity. GetItemViewType tells the two row kinds apart by position, and
 * GetView builds each kind with its own holder cached in the view Tag. Tapping a row opens that
 * user's profile, and tapping the picture opens it full screen. UpdateListItems swaps the list and
 * refreshes.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    class LikersAdapter : BaseAdapter<Likers>
    {
        /// <summary>
        /// Holds the row view most recently returned by GetView. The loader branch starts from this
        /// field, not from convertView.
        /// </summary>
        View view;
        public Android.App.Activity activity;
        public List<Likers> likerList;
        /// <summary>
        /// The liker bound by the most recent item-row GetView call. It is kept as a field shared
        /// across calls, not as a local.
        /// </summary>
        Likers item;
        /// <summary>
        /// These are the view type codes returned by GetItemViewType. View_Item keeps the default 0
        /// for liker rows. View_Loader is 1, and it is also the number of extra rows that Count
        /// adds.
        /// </summary>
        public int View_Item;
        public int View_Loader = 1;

        public LikersAdapter(Android.App.Activity _activity, List<Likers> _items)
        {
            activity = _activity;
            likerList = _items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// With 10 likers and LoadComplete false, Count gives 11: positions 0 to 9 are likers and
        /// position 10 is the loader. Once LoadComplete is true, Count drops back to 10. The cast
        /// assumes the activity is a LikersActivity.
        /// </summary>
        public override int Count
        {
            get
            {
                if ((activity as LikersActivity).LoadComplete)
                {
                    return this.likerList.Count;
                }
                else
                {
                    return this.likerList.Count + View_Loader;
                }
            }
        }

        /// <summary>
        /// Returns null only when the list itself is null. An index past the end, such as the
        /// loader position, still throws.
        /// </summary>
        public override Likers this[int index]
        {
            get
            {
                if (this.likerList != null)
                {
                    return this.likerList[index];
                }
                else
                {
                    return (Likers)null;
                }
            }
        }

        public override int GetItemViewType(int position)
        {
            if (this.isfooter(position))
                return View_Loader;
            else
                return View_Item;
        }

        /// <summary>
        /// True only for the position just past the last liker. That position exists only while
        /// Count is adding the loader row.
        /// </summary>
        public bool isfooter(int position)
        {
            return position == this.likerList.Count;
        }

        /// <summary>
        /// Caches a liker row's child views in the view Tag so a recycled row can skip the
        /// FindViewById lookups.
        /// </summary>
        private class LikersListHolder : Java.Lang.Object
        {
            public ImageView imgLiker { get; set; }

            public TextView txtLikersName { get; set; }

            public TextView txtLikerDesignation { get; set; }

            public TextView likerLocation { get; set; }

            public ImageView imgViewAddLiker { get; set; }

            public RelativeLayout relEmpty { get; set; }

            public TextView txtEmpty { get; set; }

            public LinearLayout lnrLiker { get; set; }

        }

        private class LoaderHolder : Java.Lang.Object
        {
            public LinearLayout lnrLoader { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (GetItemViewType(position) == View_Item)
            {
                item = likerList[position];
                view = convertView;

                LikersListHolder holder = null;

                try
                {
                    if (view != null)
                    {
                        holder = view.Tag as LikersListHolder;
                    }

                    // Fonts, tints and click handlers are set once, when the row is created.
                    // Binding a recycled row again only updates text, images, visibility and tags,
                    // so the handlers are not added again to the same view.
                    if (holder == null)
                    {
                        holder = new LikersListHolder();
                         view = LayoutInflater.From(activity).Inflate(Resource.Layout.liker_item, null);

                        holder.imgLiker = view.FindViewById<ImageView>(Resource.Id.imgLiker);
                        holder.lnrLiker = view.FindViewById<LinearLayout>(Resource.Id.lnrLiker);
                        holder.txtLikersName = view.FindViewById<TextView>(Resource.Id.txtLikersName);
                        holder.txtLikersName.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                        holder.txtLikerDesignation = view.FindViewById<TextView>(Resource.Id.txtLikerDesignation);
                        holder.txtLikerDesignation.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                        holder.likerLocation = view.FindViewById<TextView>(Resource.Id.txtLikerLocation);
                        holder.likerLocation.SetTypeface(FontFactory.GetRobotoMedium(activity), TypefaceStyle.Normal);
                        holder.imgViewAddLiker = view.FindViewById<ImageView>(Resource.Id.imgAddLiker);
                        holder.imgViewAddLiker.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                        holder.relEmpty = view.FindViewById<RelativeLayout>(Resource.Id.relLike);

                        var background = holder.relEmpty.Background;
                        background.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
                        holder.txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
                        holder.txtEmpty.SetTypeface(FontFactory.GetRobotoRegular(activity), TypefaceStyle.Normal);
                        holder.txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);

                        holder.lnrLiker.Click += lytLiker_Click;
                        // Removing the handler before adding it keeps at most one subscription of
                        // it on the image.
                        holder.imgLiker.Click -= Holder_likerDp_Click;
                        holder.imgLiker.Click += Holder_likerDp_Click;
                        holder.imgViewAddLiker.Click += imgViewAddLiker_Click;
                        view.Tag = holder;
                    }

                    holder.txtLikersName.Text = item.By.Name;
                    // When LocalProfileUrl is set, the relEmpty layout is hidden and the picture
                    // is loaded remotely, with default_user shown as the fallback drawable.
                    // Otherwise default_user is set directly, without caching it in memory.
                    if (!string.IsNullOrEmpty(item.By.LocalProfileUrl))
                    {
                        holder.relEmpty.Visibility = ViewStates.Gone;
                        holder.imgLiker.Visibility = ViewStates.Visible;
                        Utils.SetRemoteImage(holder.imgLiker, item.By.LocalProfileUrl, true, true, ContextCompat.GetDrawable(activity,Resource.Drawable.default_user));
                    }
                    else
                    {
                        Utils.SetLocalImage(activity, Resource.Drawable.default_user, holder.imgLiker, savetomemory: false);
                    }

                    // The add button and the location text are hidden for every liker in this
                    // list.
                    holder.imgViewAddLiker.Visibility = ViewStates.Gone;

                    // A company line is shown only when Company is non-empty. Otherwise it is
                    // removed with Gone so the name keeps the row to itself.
                    if (!string.IsNullOrEmpty(item.By.Company))
                    {
                        holder.txtLikerDesignation.Text = item.By.Company;
                        holder.txtLikerDesignation.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.txtLikerDesignation.Visibility = ViewStates.Gone;
                    }

                    holder.likerLocation.Visibility = ViewStates.Gone;

                    // The position is written into each clickable view's Tag on every bind, so a
                    // recycled row reports the liker it is showing now. The click handlers read it
                    // back with an int cast.
                    holder.imgViewAddLiker.Tag = position;
                    holder.lnrLiker.Tag = position;
                    holder.imgLiker.Tag = position;
                }
                catch (System.Exception ex)
                {
                    Utility.LogException(ex);
                }

                return view;
            }
            else
            {
                // The loader row is built from the loader layout, and its lnrLoader content is set
                // to Gone on every bind.
                LoaderHolder holder = null;

                try
                {
                    if (view != null)
                    {
                        holder = view.Tag as LoaderHolder;
                    }

                    if (holder == null)
                    {
                        holder = new LoaderHolder();
                        view = LayoutInflater.From(activity).Inflate(Resource.Layout.loader, null);
                        holder.lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                        view.Tag = holder;
                    }

                    holder.lnrLoader.Visibility = ViewStates.Gone;
                }
                catch (System.Exception ex)
                {
                    Utility.LogException(ex);
                }
                return view;
            }
        }

        /// <summary>
        /// Reads the position from the image's Tag and opens that liker's LocalProfileUrl full
        /// screen through Utils.ToFullScreen. Any exception, such as a position that is no longer
        /// valid, is only logged.
        /// </summary>
        void Holder_likerDp_Click(object sender, EventArgs e)
        {
            try
            {
                ImageView v = (ImageView)sender;
                int pos = (int)v.Tag;

                Likers item = likerList[pos];
                if (item != null)
                {
                    Utils.ToFullScreen(activity, item.By.LocalProfileUrl);
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Starts UserProfileActivity with the liker's By.Id in the "UserId" extra, then runs the
        /// enter animation on the hosting activity.
        /// </summary>
        void lytLiker_Click(object sender, EventArgs e)
        {
            try
            {
                LinearLayout v = (LinearLayout)sender;
                int pos = (int)v.Tag;

                var activity1 = new Android.Content.Intent(this.activity, typeof(UserProfileActivity));
                activity1.PutExtra("UserId", likerList[pos].By.Id);
                activity.StartActivity(activity1);
                Utils.EnterAnim(activity);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void imgViewAddLiker_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Replaces the list reference without copying it, then triggers a rebind. Count then
        /// reflects the new list together with the current LoadComplete flag.
        /// </summary>
        public void UpdateListItems(List<Likers> _likerList)
        {
            try
            {
                likerList = _likerList;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }

        }
    }
}
