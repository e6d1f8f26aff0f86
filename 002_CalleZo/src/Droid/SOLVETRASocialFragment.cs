/*
 * Shows the social feed by hiding the tab layout and pager and placing a new FeedFragment in the
 * lnrFeedList frame. The floating action menu's main button opens SpecificAskActivity when
 * IsSpecific is set and WritePostActivity otherwise. IsSpecific is set by the pager's
 * page-selected handler, which is attached in OnResume and detached in OnPause. When the fragment
 * is built through the gallery constructor with IsAnotherApp true, it launches WritePostActivity
 * as soon as its view is created and passes it the gallery as JSON.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using Clans.Fab;
using Plugin.Settings;
using Android.App;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Android.Support.V7.App;
using Android.Content.PM;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    public class SOLVETRASocialFragment : BaseFragment, View.IOnClickListener
    {
        public LeftMenu eventFeature;
        FloatingActionMenu fabWrite;
        ViewPager _pager;
        bool IsSpecific;
        List<CustomGallery> _lstGallery;
        bool IsAnotherApp;
        bool IsFromNotification;

        /// <summary>
        /// Stores the notification flag and leaves the gallery null and IsAnotherApp false.
        /// </summary>
        public SOLVETRASocialFragment(LeftMenu _eventFeature, bool IsFromNotification)
        {
            this.eventFeature = _eventFeature;
            this.IsFromNotification = IsFromNotification;
        }
        /// <summary>
        /// Stores a gallery list and the IsAnotherApp flag. The gallery is only read when that flag
        /// is true.
        /// </summary>
        public SOLVETRASocialFragment(LeftMenu _eventFeature, List<CustomGallery> _lstGallery, bool IsAnotherApp)
        {
            this.eventFeature = _eventFeature;
            this._lstGallery = _lstGallery;
            this.IsAnotherApp = IsAnotherApp;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.pbnsocial_activity, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout_latest_popular);
                _pager = view.FindViewById<ViewPager>(Resource.Id.pager_latest_popular);
                fabWrite = view.FindViewById<FloatingActionMenu>(Resource.Id.fabWrite);
                FrameLayout lnrFeedList = view.FindViewById<FrameLayout>(Resource.Id.lnrFeedList);

                tabLayout.Visibility = ViewStates.Gone;
                _pager.Visibility = ViewStates.Gone;
                lnrFeedList.Visibility = ViewStates.Visible;

                FeedFragment feedFragment = new FeedFragment();
                // Replace removes whatever fragment the frame already holds, so creating the view
                // again does not stack feed fragments.
                Activity.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.lnrFeedList, feedFragment).Commit();

                // The fragment is itself the listener, so OnClick below handles the menu button.
                fabWrite.SetOnMenuButtonClickListener(this);

                if (IsAnotherApp)
                {
                    Intent intent = new Intent(Activity, typeof(WritePostActivity));
                    intent.PutExtra("IsAnotherApp", true);
                    // The gallery is passed as a JSON string under StrUploadVideoPhotoFile,
                    // together with the IsAnotherApp extra, for WritePostActivity to read.
                    intent.PutExtra("StrUploadVideoPhotoFile", JsonConvert.SerializeObject(_lstGallery));
                    Activity.StartActivity(intent);
                    CalleZo.Utils.EnterAnim(Activity);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();

                // Attached here and detached in OnPause so that one handler is attached while the
                // fragment is visible.
                _pager.PageSelected += _pager_PageSelected;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();

                _pager.PageSelected -= _pager_PageSelected;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void _pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                // Page index 1 selects the specific-ask action; every other page selects writing a
                // post.
                if (_pager.CurrentItem == 1)
                {
                    IsSpecific = true;
                }
                else
                {
                    IsSpecific = false;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void OnClick(View v)
        {
            try
            {
                // IsSpecific starts false, so the button opens WritePostActivity until page 1 is
                // selected.
                if (IsSpecific)
                {
                    Activity.StartActivity(typeof(SpecificAskActivity));
                    CalleZo.Utils.EnterAnim(Activity);
                }
                else
                {
                    Activity.StartActivity(typeof(WritePostActivity));
                    CalleZo.Utils.EnterAnim(Activity);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
