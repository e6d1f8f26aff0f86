/*
 * Builds the signed-in main screen and switches the content container between screens. OnCreate
 * makes one LeftMenu per LeftMenuName value and binds them to the drawer list. It then opens
 * either the asks screen or the activity feed through ShowMenu, and afterwards starts the
 * notifications or profile screen when the launching intent asks for it. ShowMenu updates the menu
 * selection, toolbar title and dashboard filter item, then replaces the fragment in content_frame.
 * Because ShowMenu first runs before the options menu exists, dashboardShown holds the filter
 * item's visibility until the item is found. A filter result for the asks comes back through
 * OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    /// <summary>
    /// The main screen once signed in: the toolbar, the left menu with one entry for each
    /// LeftMenuName, and the container where the chosen entry's screen is shown. The menu items
    /// that the screens turn on and off (connectionItem, mySpecificAskItem, refreshQrItem) live here,
    /// and the dashboard's Custom item (FilterMyDashboardActivity), shown while My Dashboard is.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        DrawerLayout drawerLayout;
        ListView lstLeftMenu;
        TextView txtTitle;
        LeftNavigationAdapter leftNavigationAdapter;
        List<LeftMenu> leftMenus;

        /// <summary>
        /// These stay null until OnCreateOptionsMenu finds them in the inflated menu.
        /// </summary>
        public IMenuItem connectionItem, mySpecificAskItem, refreshQrItem;
        IMenuItem dashboardFilterItem;
        /// <summary>
        /// This records whether My Dashboard is the shown screen. It is kept apart from the menu
        /// item so the visibility chosen in ShowMenu survives until the menu is inflated.
        /// </summary>
        bool dashboardShown;
        /// <summary>
        /// The request code links the OpenCompletedFilterActivity start in OnOptionsItemSelected to
        /// its check in OnActivityResult.
        /// </summary>
        const int FilterMySpecificAsk = 1;

        #region Activity Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_main);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                lstLeftMenu = FindViewById<ListView>(Resource.Id.lstLeftMenu);
                txtTitle = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                FindViewById<TextView>(Resource.Id.txtUserName).Text = Settings.User?.Name;

                // Each enum value needs a string resource named "menu_" plus the value's name as
                // declared, and a drawable named "menu_" plus the lower-cased name. For example,
                // MyChapter reads string menu_MyChapter and icon menu_mychapter. A missing string
                // gives identifier 0, GetString throws, and the catch below logs it before any
                // adapter is set.
                leftMenus = Enum.GetValues(typeof(LeftMenuName)).Cast<LeftMenuName>().Select(name => new LeftMenu
                {
                    MenuName = name,
                    Name = Resources.GetString(Resources.GetIdentifier("menu_" + name, "string", PackageName)),
                    Image = "menu_" + name.ToString().ToLower()
                }).ToList();
                leftNavigationAdapter = new LeftNavigationAdapter(this, leftMenus);
                lstLeftMenu.Adapter = leftNavigationAdapter;
                lstLeftMenu.ItemClick += LstLeftMenu_ItemClick;

                // A specific ask's row in the notifications list opens the asks (NotificationAdapter).
                if (Intent.GetBooleanExtra("IsNotificationList", false))
                    ShowMenu(leftMenus.First(x => x.MenuName == LeftMenuName.MySpecificAsk));
                else
                    SetDefaultFeed();

                // A tapped push notification, as SplashActivity hands it on: the notifications screen opens
                // the screen that it points to.
                if (Intent.GetBooleanExtra("IsFromNotification", false))
                {
                    var notification = new Intent(this, typeof(NotificationActivity));
                    notification.PutExtra("IsFromNotification", true);
                    // The alert text from the launching intent is passed on unchanged.
                    notification.PutExtra("PushnotificationAlert", Intent.GetStringExtra("PushnotificationAlert"));
                    StartActivity(notification);
                }

                // The member chose, after confirming the mobile number, to complete the profile now.
                if (Intent.GetBooleanExtra("IsFromVerification", false))
                {
                    StartActivity(typeof(ProfileActivity));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The filter item's visibility comes from dashboardShown, because ShowMenu may already
        /// have chosen a screen before this item existed.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.main_menu, menu);
                connectionItem = menu.FindItem(Resource.Id.action_connection);
                mySpecificAskItem = menu.FindItem(Resource.Id.action_my_specific_ask);
                refreshQrItem = menu.FindItem(Resource.Id.action_refresh_qr);
                dashboardFilterItem = menu.FindItem(Resource.Id.action_dashboard_filter);
                dashboardFilterItem.SetVisible(dashboardShown);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // Returning true lets the inflated menu be shown.
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // The home button opens the drawer rather than going back.
                drawerLayout.OpenDrawer((int)GravityFlags.Start);
                return true;
            }
            if (item.ItemId == Resource.Id.action_connection)
            {
                StartActivity(typeof(AddConnectionActivity));
                Utils.EnterAnim(this);
                return true;
            }
            if (item.ItemId == Resource.Id.action_my_specific_ask)
            {
                // It is started for a result so that OnActivityResult can react when the filter is
                // applied.
                StartActivityForResult(new Intent(this, typeof(OpenCompletedFilterActivity)), FilterMySpecificAsk);
                Utils.EnterAnim(this);
                return true;
            }
            if (item.ItemId == Resource.Id.action_dashboard_filter)
            {
                StartActivity(typeof(FilterMyDashboardActivity));
                Utils.EnterAnim(this);
                return true;
            }
            if (item.ItemId == Resource.Id.action_settings)
            {
                StartActivity(typeof(SettingsActivity));
                Utils.EnterAnim(this);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// A filter applied to my asks (OpenCompletedFilterActivity answers Ok): the Completed page
        /// filters again, as when it is selected.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // This acts only when the asks screen is still in the container. If another screen has
            // replaced it meanwhile, the result is dropped.
            if (requestCode == FilterMySpecificAsk && resultCode == Result.Ok && SupportFragmentManager.FindFragmentById(Resource.Id.content_frame) is MySpecificAskFragment asks)
            {
                // The flag is set first so the page-selected handler called next sees it. Null is
                // passed as that handler's event args.
                asks.isFilterValue = true;
                asks._pager_PageSelected(this, null);
            }
        }

        public override void OnBackPressed()
        {
            // Back first closes an open drawer, and leaves the activity only when the drawer is
            // already closed.
            if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start))
                drawerLayout.CloseDrawer((int)GravityFlags.Start);
            else
                base.OnBackPressed();
        }

        #endregion

        #region Left menu

        private void LstLeftMenu_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // leftMenus is the list given to the adapter, so the clicked row's position picks the
            // same entry.
            ShowMenu(leftMenus[e.Position]);
        }

        /// <summary>
        /// Opens the activity feed, the screen the app starts on and returns to.
        /// </summary>
        public void SetDefaultFeed()
        {
            // ActivityFeed is present because leftMenus holds every LeftMenuName value.
            ShowMenu(leftMenus.First(x => x.MenuName == LeftMenuName.ActivityFeed));
        }

        /// <summary>
        /// Marks the entry in the menu, shows its name in the toolbar and puts its screen in the
        /// container.
        /// </summary>
        private void ShowMenu(LeftMenu item)
        {
            try
            {
                leftNavigationAdapter.SetSelection(item.Name);
                txtTitle.Text = item.Name;
                drawerLayout.CloseDrawer((int)GravityFlags.Start);
                // This is set before the fragment is built, so the filter item follows the chosen
                // entry even if building the screen fails.
                dashboardShown = item.MenuName == LeftMenuName.MyDashboard;
                // The item is null before the options menu exists. dashboardShown carries the
                // value over to OnCreateOptionsMenu.
                dashboardFilterItem?.SetVisible(dashboardShown);
                Android.Support.V4.App.Fragment fragment;
                switch (item.MenuName)
                {
                    case LeftMenuName.ActivityFeed:
                        if (Intent.GetBooleanExtra("IsAnotherApp", false))
                        {
                            // Media shared into the app from another one open a new post, once.
                            var gallery = JsonConvert.DeserializeObject<List<CustomGallery>>(Intent.GetStringExtra("StrUploadVideoPhotoFile"));
                            // Writing false back into this activity's own intent is what limits
                            // the shared media to one post. Later visits to the feed take the
                            // branch below.
                            Intent.PutExtra("IsAnotherApp", false);
                            fragment = new SOLVETRASocialFragment(item, gallery, true);
                        }
                        else
                        {
                            // The notification flag of the launching intent is never cleared here,
                            // so every later visit to the feed passes true as well.
                            fragment = new SOLVETRASocialFragment(item, Intent.GetBooleanExtra("IsFromNotification", false));
                        }
                        break;
                    case LeftMenuName.Connections:
                        fragment = new ConnectionFragment(item);
                        break;
                    case LeftMenuName.MyChapter:
                        fragment = new ChapterFragment(item);
                        break;
                    case LeftMenuName.Meeting:
                        fragment = new AttendMeetingFragment(item);
                        break;
                    case LeftMenuName.LogActivity:
                        // LogActivityFragment, like NearByGPSFragment below, is built without the
                        // menu entry.
                        fragment = new LogActivityFragment();
                        break;
                    case LeftMenuName.Testimonial:
                        fragment = new TestimonialTabFragment(item);
                        break;
                    case LeftMenuName.Visitor:
                        fragment = new VisitorFragment(item);
                        break;
                    case LeftMenuName.MySpecificAsk:
                        fragment = new MySpecificAskFragment(item);
                        break;
                    case LeftMenuName.MyDashboard:
                        fragment = new DashboardFragment(item);
                        break;
                    case LeftMenuName.Messages:
                        fragment = new MessagesFragment(item);
                        break;
                    case LeftMenuName.AboutSOLVETRA:
                        fragment = new AboutSOLVETRAFragment(item);
                        break;
                    case LeftMenuName.NearBy:
                        fragment = new NearByGPSFragment();
                        break;
                    default:
                        // A value with no case leaves the current screen in place, although the
                        // title, selection and filter item have already changed.
                        fragment = null;
                        break;
                }
                if (fragment != null)
                {
                    // Replace with no back stack entry means Back does not return to the
                    // previously chosen menu screen.
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment).Commit();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion
    }
}
