/*
 * Hosts a two-tab pager of specific asks, with tabs labeled Open and Completed, and a floating
 * action menu whose button starts SpecificAskActivity. When the pager changes page, the handler
 * shows the host activity's mySpecificAskItem only on the second page and has that page's
 * OpenCompletedFragment filter its data. The page handler is attached in OnResume and removed in
 * OnPause.
 */
using System;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    public class MySpecificAskFragment : BaseFragment, View.IOnClickListener
    {
        #region "Variable"
        Clans.Fab.FloatingActionMenu fabWrite;
        public LeftMenu eventFeature;
        Android.Support.V4.View.ViewPager _pager;
        /// <summary>
        /// Public flag, reset to false whenever the second page is selected.
        /// </summary>
        public bool isFilterValue = false;
        /// <summary>
        /// Index of the page last selected, read from the pager.
        /// </summary>
        int current;
        #endregion

        #region "Event"
        public MySpecificAskFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.MySpecificAskLayout, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TabLayout tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
                _pager = view.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.viewPager);
                fabWrite = view.FindViewById<Clans.Fab.FloatingActionMenu>(Resource.Id.material_design_android_floating_action_menu);

                MySpecificAskPagerAdapter adapter = new MySpecificAskPagerAdapter(Activity.SupportFragmentManager);
                _pager.Adapter = adapter;
                // SetupWithViewPager creates the tabs from the adapter, so their text has to be
                // set after it; GetTabAt(0) and GetTabAt(1) expect the adapter to supply at least
                // two pages.
                tabs.SetupWithViewPager(_pager);
                tabs.SetBackgroundColor(Utils.TopNavBackgroundColor);
                tabs.GetTabAt(0).SetText(Resources.GetString(Resource.String.Open).ToUpper());
                tabs.GetTabAt(1).SetText(Resources.GetString(Resource.String.Completed).ToUpper());
                // The first color is for unselected tabs, the second for the selected tab.
                tabs.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.white_transparent), ContextCompat.GetColor(Activity, Android.Resource.Color.White));
                // Taps on the menu button go to this fragment's OnClick.
                fabWrite.SetOnMenuButtonClickListener(this);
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

        public void _pager_PageSelected(object sender, Android.Support.V4.View.ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                current = _pager.CurrentItem;

                // Casting Activity to MainActivity means the fragment must be hosted by
                // MainActivity; otherwise the cast throws and the exception is logged.
                if (current == 1)
                {
                    ((MainActivity)Activity).mySpecificAskItem.SetVisible(true);
                }
                else
                {
                    ((MainActivity)Activity).mySpecificAskItem.SetVisible(false);
                }

                if (current == 1)
                {
                    // InstantiateItem with the current index yields the fragment for the Completed
                    // page, which is cast to OpenCompletedFragment before filtering.
                    OpenCompletedFragment fragment = (OpenCompletedFragment)_pager.Adapter.InstantiateItem(_pager, _pager.CurrentItem);
                    fragment.IsFilter = true;
                    fragment.FilterData();
                    isFilterValue = false;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Receives the floating menu's button click and opens SpecificAskActivity with the shared
        /// enter animation.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                Activity.StartActivity(typeof(SpecificAskActivity));
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
    }
}
