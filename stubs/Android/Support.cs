// Stand-in of the Android support libraries: AppCompatActivity with its action bar and toolbar, fragments and
// their transactions, ViewPager (shows its adapter's current page) and DrawerLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Android.Views.View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded => Activity != null;
        public bool IsVisible => View != null && View.IsShown;
        public bool UserVisibleHint { get; set; } = true;
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;
        public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(Activity);
        public FragmentManager FragmentManager { get; internal set; }
        FragmentManager childManager;

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        /// <summary>
        /// Every permission is reported as granted, in a result posted to the main loop with no
        /// prompt; on Android the user is asked and may deny, and OnRequestPermissionsResult
        /// carries what they chose.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Platform.Post(() => OnRequestPermissionsResult(requestCode, permissions, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(permissions, p => Android.Content.PM.Permission.Granted))));
        public virtual void SetMenuVisibility(bool menuVisible) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        /// <summary>
        /// The flag is dropped, so it never causes OnCreateOptionsMenu to be called; on Android
        /// setting it makes the host activity call OnCreateOptionsMenu for this fragment.
        /// </summary>
        public void SetHasOptionsMenu(bool hasMenu) { }
        public string GetString(int resId) => Resources.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivity(Type type) => Activity.StartActivity(type);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);
        public void RunOnUiThread(Action action) => Activity.RunOnUiThread(action);

        /// <summary>Runs the fragment's lifecycle up to resumed and gives its view.</summary>
        internal Android.Views.View Attach(Android.App.Activity activity, ViewGroup container)
        {
            Activity = (FragmentActivity)activity;
            OnAttach(activity);
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            if (View != null) OnViewCreated(View, null);
            OnActivityCreated(null);
            OnStart();
            activity.Fragments.Add(this);
            Resumed = true;
            OnResume();
            return View;
        }

        internal bool Resumed;

        internal void Detach()
        {
            Activity?.Fragments.Remove(this);
            Resumed = false;
            OnPause();
            OnStop();
            OnDestroyView();
            OnDestroy();
            OnDetach();
        }
    }

    public class DialogFragment : Fragment
    {
        /// <summary>
        /// Added with container id 0, so the manager finds no container and the fragment's view is
        /// attached nowhere; Android's DialogFragment shows its view in a dialog window.
        /// </summary>
        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(0, this, tag).Commit();
        /// <summary>
        /// Runs the detach callbacks at once and leaves the fragment in its manager's list, so
        /// FindFragmentByTag still returns it; on Android dismissing removes the fragment with a
        /// transaction.
        /// </summary>
        public void Dismiss() => Detach();
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager manager;
        public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Android.App.Activity activity;
        internal readonly List<(int container, Fragment fragment, string tag)> Added = new List<(int, Fragment, string)>();
        public FragmentManager(Android.App.Activity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => Added.FirstOrDefault(a => a.tag == tag).fragment;
        public Fragment FindFragmentById(int id) => Added.LastOrDefault(a => a.container == id).fragment;
        public IList<Fragment> Fragments => Added.Select(a => a.fragment).ToList();
        /// <summary>
        /// Always 0 and PopBackStack does nothing, as AddToBackStack records nothing; on Android
        /// each committed transaction added to the back stack counts here and PopBackStack reverses
        /// the last one.
        /// </summary>
        public int BackStackEntryCount => 0;
        public void PopBackStack() { }

        internal void Put(int containerId, Fragment fragment, string tag, bool replace)
        {
            var container = containerId == 0 ? null : activity.FindViewById<ViewGroup>(containerId);
            if (replace)
            {
                foreach (var old in Added.Where(a => a.container == containerId).ToList()) { old.fragment.Detach(); Added.Remove(old); }
                container?.RemoveAllViews();
            }
            fragment.FragmentManager = this;
            Added.Add((containerId, fragment, tag));
            var view = fragment.Attach(activity, container);
            if (view != null && container != null) container.AddView(view);
        }

        internal void Remove(Fragment fragment)
        {
            var entry = Added.FirstOrDefault(a => a.fragment == fragment);
            if (entry.fragment == null) return;
            Added.Remove(entry);
            fragment.View?.Parent?.RemoveView(fragment.View);
            fragment.Detach();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> steps = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { steps.Add(() => manager.Put(containerViewId, fragment, tag, true)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { steps.Add(() => manager.Put(containerViewId, fragment, tag, false)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { steps.Add(() => manager.Remove(fragment)); return this; }
        public FragmentTransaction AddToBackStack(string name) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetTransition(int transit) => this;
        /// <summary>Runs on the main loop after the current work, as on Android.</summary>
        public int Commit() { Platform.Post(CommitNow); return 0; }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() { foreach (var s in steps) s(); }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        /// <summary>
        /// The manager is ignored and pages are never added to it; Android's FragmentPagerAdapter
        /// adds each page fragment to the given manager under a generated tag.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm) { }
        public abstract Fragment GetItem(int position);
        // The page a pager holds is given again until the pager lets it go.
        readonly Dictionary<int, Fragment> held = new Dictionary<int, Fragment>();
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position) => held.TryGetValue(position, out var f) ? f : held[position] = GetItem(position);
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj) => held.Remove(position);
    }

    /// <summary>
    /// Behaves exactly as FragmentPagerAdapter here; Android's state adapter removes pages that
    /// leave the pager and keeps their saved state to rebuild them.
    /// </summary>
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        /// <summary>
        /// Always false; on Android it can be true after the user has denied the permission.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
        public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();

        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        /// <summary>
        /// Always Granted; on Android a dangerous permission is Denied until the user grants it.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => new Android.Graphics.Drawables.Drawable();
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public event EventHandler Changed;
        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj) { }
        public virtual bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj) => view == obj;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual int GetItemPosition(Java.Lang.Object obj) => -1;
        public void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows its adapter's current page as its one child; a fragment page is run through its lifecycle.</summary>
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        PagerAdapter adapter;
        int current;
        Java.Lang.Object page;
        int pagePosition;

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter Adapter
        {
            get => adapter;
            set { adapter = value; current = 0; if (value != null) value.Changed += (s, e) => ShowPage(); ShowPage(); }
        }

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // An out-of-range item is ignored here; Android's ViewPager clamps it to the first or
            // last page.
            if (adapter == null || item < 0 || item >= adapter.Count) return;
            bool changed = item != current;
            current = item;
            ShowPage();
            if (changed) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        void ShowPage()
        {
            if (page is Android.Support.V4.App.Fragment oldFragment) oldFragment.Detach();
            if (page != null) adapter?.DestroyItem(this, pagePosition, page);
            RemoveAllViews();
            page = null;
            if (adapter == null || adapter.Count == 0) return;
            // Only the current page is made; Android's ViewPager also keeps up to
            // OffscreenPageLimit pages on each side.
            page = adapter.InstantiateItem(this, pagePosition = current);
            if (page is Android.Support.V4.App.Fragment fragment)
            {
                var host = (Android.App.Activity)(Context as Android.App.Activity ?? Platform.Top);
                var view = fragment.Attach(host, this);
                if (view != null) AddView(view);
            }
            else if (page is Android.Views.View v && v.Parent == null) AddView(v);
        }

        public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
        public class PageScrolledEventArgs : EventArgs { public int Position { get; set; } }
        public class PageScrollStateChangedEventArgs : EventArgs { public int State { get; set; } }
        public interface IOnPageChangeListener { }
        public void AddOnPageChangeListener(IOnPageChangeListener listener) { }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>The content is its first child; the drawer (the second) shows only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        Android.Views.View Drawer => ChildCount > 1 ? GetChildAt(1) : null;

        public override void AddView(Android.Views.View child, int index)
        {
            base.AddView(child, index);
            if (ChildCount > 1) GetChildAt(1).Visibility = ViewStates.Gone;
        }

        public bool IsDrawerOpen(int gravity) => Drawer?.Visibility == ViewStates.Visible;
        public void OpenDrawer(int gravity) { if (Drawer != null) Drawer.Visibility = ViewStates.Visible; }
        public void CloseDrawer(int gravity) { if (Drawer != null) Drawer.Visibility = ViewStates.Gone; }
        public void OpenDrawer(Android.Views.View drawer) => OpenDrawer(0);
        public void CloseDrawer(Android.Views.View drawer) => CloseDrawer(0);
        public void CloseDrawers() => CloseDrawer(0);
        public void SetDrawerLockMode(int mode) { }
        public void AddDrawerListener(Java.Lang.Object listener) { }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>Pull to refresh: the device pulls it with a tap on it, which raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Refreshing { get; set; }
        public event EventHandler Refresh;
        public void SetColorSchemeResources(params int[] colorResIds) { }
        public void SetColorSchemeColors(params int[] colors) { }
        public override bool PerformClick()
        {
            if (Refresh == null || !Enabled) return false;
            Refreshing = true;
            Refresh(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool DisplayHomeAsUp { get; private set; }
        public bool IsShowing { get; private set; } = true;
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowTitleEnabled(bool show) { }
        public void SetDisplayShowHomeEnabled(bool show) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetHomeAsUpIndicator(Android.Graphics.Drawables.Drawable indicator) { }
        public void SetElevation(float elevation) { }
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar();
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context) : base(context) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
        public int TitleTextColor { get; private set; }
        public void SetTitleTextColor(int color) => TitleTextColor = color;
        public void SetNavigationIcon(int resId) { }
        public event EventHandler NavigationClick;
        public void SetContentInsetsAbsolute(int left, int right) { }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
