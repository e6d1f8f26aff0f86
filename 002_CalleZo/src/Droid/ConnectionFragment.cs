/*
 * Builds a two-tab pager screen whose tab labels come from string resources and whose selected
 * page decides whether the hosting MainActivity shows its connection menu item. The page-change
 * handler is attached in OnResume and removed in OnPause, so it only reacts while the fragment is
 * resumed. The public isFilterValue flag, when true at the moment page 1 is selected, makes that
 * page's AllConnectionFragment apply its filter once, after which the flag is cleared.
 */
using System;

using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;

using Android.Widget;
using Android.Support.V4.Widget;
using Android.Content;
using Android.Support.V7.Widget;
using CalleZo.Droid.Fragments.Connection;
using Android.Text;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Views.InputMethods;

namespace CalleZo.Droid
{
    public class ConnectionFragment : BaseFragment
    {
        public LeftMenu eventFeature;
        ViewPager _pager;
        public bool isFilterValue = false;
        int current;
        public ConnectionFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                View view = inflater.Inflate(Resource.Layout.ConnectionViewpagerLayout, null);

                TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
                _pager = view.FindViewById<ViewPager>(Resource.Id.pager);
                // The pager's page fragments are handed to the activity's support fragment manager
                // rather than to a child manager of this fragment.
                ConnectionPagerAdapter adapter = new ConnectionPagerAdapter(Activity.SupportFragmentManager);
                _pager.Adapter = adapter;
                tabLayout.SetupWithViewPager(_pager);
                tabLayout.SetBackgroundColor(Utils.TopNavBackgroundColor);
                // Tabs are created from the adapter's pages by SetupWithViewPager, so labels can
                // only be set after that call, and indexes 0 and 1 assume the adapter reports at
                // least two pages.
                tabLayout.GetTabAt(0).SetText(Resources.GetString(Resource.String.my_chapter).ToUpper());
                tabLayout.GetTabAt(1).SetText(Resources.GetString(Resource.String.all_connections).ToUpper());
                _pager.CurrentItem = 0;
                // First colour is for unselected tabs, second (white) for the selected tab.
                tabLayout.SetTabTextColors(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.tabunselected), Android.Support.V4.Content.ContextCompat.GetColor(Activity, Android.Resource.Color.White));
                return view;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return null;
            }
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Paired with the removal in OnPause so the handler is never attached twice across
                // pause and resume cycles.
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
        public void _pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                // Reads the pager's current index instead of the event position; index 1 is the
                // second tab, the only page that shows the menu item.
                current = _pager.CurrentItem;
                if (current == 1)
                {
                    ((MainActivity)Activity).connectionItem.SetVisible(true);
                }
                else
                {
                    ((MainActivity)Activity).connectionItem.SetVisible(false);
                }
                if (isFilterValue && current == 1)
                {
                    // Asks the adapter for the page-1 item and casts it; a page of another type
                    // throws here and is only logged by the catch below.
                    AllConnectionFragment fragment = (AllConnectionFragment)_pager.Adapter.InstantiateItem(_pager, _pager.CurrentItem);
                    fragment.IsFilter = true;
                    fragment.FilterData();
                    // Clearing the flag makes the filter run once per time it is set, not on every
                    // later visit to page 1.
                    isFilterValue = false;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
