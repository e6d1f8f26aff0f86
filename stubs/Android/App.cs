// Stand-in of android.app: Application, Activity with its lifecycle on the phone's activity stack, dialogs and
// the attributes the app declares its components with.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool ResizeableActivity { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { public bool Exported { get; set; } public string Name { get; set; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { public bool Enabled { get; set; } public bool Exported { get; set; } public string Permission { get; set; } }

    public class Application : ContextWrapper
    {
        public static Context Context { get; set; }

        public Application() { }
        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        internal static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : ContextWrapper
    {
        Android.Views.View content;
        Android.Views.Menu optionsMenu;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public Window Window { get; } = new Window();
        public FragmentManager FragmentManager { get; } = new FragmentManager();
        public IWindowManager WindowManager { get; } = new WindowManagerImpl();
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        public Application Application => Platform.App;
        public Activity Parent => null;
        public virtual string Title { get; set; }

        internal Activity Caller;
        internal int RequestCode;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        /// <summary>The activity's view tree; the device prints and taps it.</summary>
        public Android.Views.View ContentView => content;
        public Android.Views.Menu OptionsMenu => optionsMenu;

        #region Lifecycle

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual bool DispatchTouchEvent(MotionEvent e) => content?.DispatchTouchEvent(e) ?? false;

        static void Each(Action<Application.IActivityLifecycleCallbacks> a) { foreach (var c in Application.Callbacks.ToList()) a(c); }

        internal void PerformCreate()
        {
            OnCreate(null);
            Each(c => c.OnActivityCreated(this, null));
            if (IsFinishing) return;
            OnStart();
            Each(c => c.OnActivityStarted(this));
            PerformResume();
        }

        /// <summary>The support fragments shown in this activity, which pause and resume with it.</summary>
        internal readonly List<Android.Support.V4.App.Fragment> Fragments = new List<Android.Support.V4.App.Fragment>();

        /// <summary>A fragment whose view is still in this activity's views (not one left behind in a replaced screen).</summary>
        bool Shows(Android.Support.V4.App.Fragment f)
        {
            for (var v = f.View; v != null; v = v.Parent) if (v == content) return true;
            return false;
        }

        internal void PerformResume()
        {
            OnResume();
            Fragments.RemoveAll(f => !Shows(f));
            foreach (var f in Fragments.Where(f => !f.Resumed).ToList()) { f.Resumed = true; f.OnResume(); }
            OnPostResume();
            Each(c => c.OnActivityResumed(this));
            if (optionsMenu == null && content != null)
            {
                optionsMenu = new Android.Views.Menu(this);
                OnCreateOptionsMenu(optionsMenu);
                OnPrepareOptionsMenu(optionsMenu);
            }
        }

        internal void PerformPause()
        {
            foreach (var f in Fragments.Where(f => f.Resumed && Shows(f)).ToList()) { f.Resumed = false; f.OnPause(); }
            OnPause();
            Each(c => c.OnActivityPaused(this));
        }
        internal void PerformStop() { OnStop(); Each(c => c.OnActivityStopped(this)); }
        internal void PerformRestart() { OnRestart(); OnStart(); Each(c => c.OnActivityStarted(this)); PerformResume(); }
        internal void PerformDestroy()
        {
            IsDestroyed = true;
            foreach (var dialog in Platform.Dialogs.Where(d => d.Context == this).ToList()) dialog.Dismiss();
            OnDestroy();
            Each(c => c.OnActivityDestroyed(this));
        }
        internal void PerformDestroyFromStack() { IsFinishing = true; PerformStop(); PerformDestroy(); }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        /// <summary>The device chose a menu item: the options menu's, or the toolbar's home button.</summary>
        public bool SelectMenuItem(int id)
        {
            var item = optionsMenu?.FindItem(id) ?? new MenuItem(id, null);
            // An item shown as its own view (a Save button in the toolbar) is tapped as that view.
            if (item.ActionView is ViewGroup group && group.ChildCount > 0 && group.GetChildAt(0).PerformClick()) return true;
            if (item.ActionView != null && item.ActionView.PerformClick()) return true;
            return OnOptionsItemSelected(item);
        }

        #endregion

        #region Content

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(Android.Views.View view) { content = view; }
        public virtual T FindViewById<T>(int id) where T : Android.Views.View => content?.FindViewById<T>(id);
        public Android.Views.View FindViewById(int id) => FindViewById<Android.Views.View>(id);
        /// <summary>
        /// Only calls OnPrepareOptionsMenu again on the existing menu in this stub. On Android,
        /// invalidating the options menu makes OnCreateOptionsMenu run again too.
        /// </summary>
        public void InvalidateOptionsMenu() { if (optionsMenu != null) OnPrepareOptionsMenu(optionsMenu); }

        #endregion

        #region Navigation

        public override void StartActivity(Intent intent) => Platform.StartActivity(intent, this);
        public void StartActivityForResult(Intent intent, int requestCode) => Platform.StartActivity(intent, this, requestCode);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);
        public void SetResult(Result resultCode) { ResultCode = resultCode; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish()
        {
            IsFinishing = true;
            Platform.Finish(this);
        }

        public void FinishAffinity()
        {
            foreach (var a in Platform.Stack.ToList()) { a.IsFinishing = true; Platform.Finish(a); }
        }

        /// <summary>
        /// Empty in this stub, so no transition is played. On Android this sets the enter and exit
        /// animations of the next activity change.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        /// <summary>
        /// Always true with no effect in this stub. On Android it reports whether the feature was
        /// enabled, and it throws if called after the content is added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        /// <summary>
        /// Always posts the action here, even from the UI thread. On Android, a call made on the UI
        /// thread runs the action at once.
        /// </summary>
        public void RunOnUiThread(Action action) => Platform.Post(action);
        /// <summary>
        /// Grants every permission without asking in this stub. Android shows the system prompt,
        /// and the user may deny any permission.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Platform.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        public void SetTaskDescription(ActivityManager.TaskDescription description) { }
        /// <summary>
        /// Always Granted here. On Android the result is Denied until the user has granted the
        /// permission.
        /// </summary>
        public override Permission CheckSelfPermission(string permission) => Permission.Granted;

        #endregion
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class TaskDescription : Java.Lang.Object
        {
            public TaskDescription(string label, Android.Graphics.Bitmap icon, int color) { Label = label; }
            public string Label { get; }
        }
    }

    public enum NotificationImportance { Default = 3, High = 4, Low = 2 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
        public string Description { get; set; }
    }

    /// <summary>A dialog: shown dialogs are listed for the device, which prints them and presses their buttons.</summary>
    public class Dialog : Java.Lang.Object
    {
        public Dialog() { }
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public Android.Views.View View { get; protected set; }
        public event EventHandler DismissEvent;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Platform.Dialogs.Add(this);
            Platform.Show("dialog: " + Describe());
        }

        public virtual string Describe() => View != null ? "(view)" : "";

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Platform.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => Dismiss();
        /// <summary>
        /// Dismisses the dialog, raising DismissEvent. On Android, Hide only hides the dialog and
        /// keeps it, without dismissing it.
        /// </summary>
        public void Hide() => Dismiss();
        public void SetCancelable(bool flag) { Cancelable = flag; }
        public void SetCanceledOnTouchOutside(bool flag) { }
        public bool RequestWindowFeature(int featureId) => true;
        public virtual void SetContentView(int layoutResID) => View = LayoutInflater.From(Context).Inflate(layoutResID, null);
        public virtual void SetContentView(Android.Views.View view) { View = view; }
        public void SetView(Android.Views.View view) { View = view; }
        public T FindViewById<T>(int id) where T : Android.Views.View => View?.FindViewById<T>(id);

        /// <summary>The device pressed a button or an item of the dialog, by its text; false when it has none such.</summary>
        public virtual bool Press(string text) => false;
    }

    public class AlertDialog : Dialog
    {
        internal string title, message;
        internal readonly List<(string text, EventHandler<DialogClickEventArgs> handler, int which)> buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
        internal string[] items;
        internal EventHandler<DialogClickEventArgs> itemHandler;
        /// <summary>Single-choice items stay open until a button is pressed; plain items close the dialog.</summary>
        internal bool singleChoice;

        public AlertDialog(Context context) : base(context) { }

        public void SetTitle(string title) { this.title = title; }
        public void SetMessage(string message) { this.message = message; }
        public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler, which));

        public override string Describe() =>
            string.Join(" | ", new[] { title, message }.Where(s => !string.IsNullOrEmpty(s)))
            + (items != null ? " [" + string.Join(", ", items) + "]" : "")
            + (buttons.Count > 0 ? " {" + string.Join(", ", buttons.Select(b => b.text)) + "}" : "")
            + (View != null ? " (view)" : "");

        public override bool Press(string text)
        {
            var b = buttons.FirstOrDefault(x => string.Equals(x.text, text, StringComparison.OrdinalIgnoreCase));
            if (b.text != null) { Dismiss(); b.handler?.Invoke(this, new DialogClickEventArgs(b.which)); return true; }
            int i = items == null ? -1 : Array.FindIndex(items, x => string.Equals(x, text, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) { if (!singleChoice) Dismiss(); itemHandler?.Invoke(this, new DialogClickEventArgs(i)); return true; }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            /// <summary>
            /// The theme is ignored in this stub. Android styles the dialog with it.
            /// </summary>
            public Builder(Context context, int theme) : this(context) { }
            public Builder SetTitle(string title) { dialog.title = title; return this; }
            public Builder SetTitle(int id) => SetTitle(dialog.Context.GetString(id));
            public Builder SetMessage(string message) { dialog.message = message; return this; }
            public Builder SetMessage(int id) => SetMessage(dialog.Context.GetString(id));
            public Builder SetCancelable(bool flag) { dialog.SetCancelable(flag); return this; }
            public Builder SetView(Android.Views.View view) { dialog.SetView(view); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((text, handler, -1)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((text, handler, -2)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((text, handler, -3)); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemHandler = handler; return this; }
            /// <summary>
            /// checkedItem is ignored, so no item starts checked. Android marks that item as
            /// selected.
            /// </summary>
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { dialog.singleChoice = true; return SetItems(items, handler); }
            public AlertDialog Create() => dialog;
            /// <summary>
            /// Returns the same dialog on every call, and a second Show on a shown dialog does
            /// nothing. On Android, each Show creates and shows a new dialog.
            /// </summary>
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }
}

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly System.Collections.Generic.Dictionary<int, object> byId = new System.Collections.Generic.Dictionary<int, object>();

        /// <summary>The fragment a layout declares with that id (a map, here), made when first asked for.</summary>
        public T FindFragmentById<T>(int id) where T : class
        {
            // Creates an instance for any id not yet asked for. On Android, an id that no fragment
            // has gives null.
            if (!byId.TryGetValue(id, out var f)) byId[id] = f = Activator.CreateInstance(typeof(T));
            return f as T;
        }
    }

    /// <summary>A fragment that shows the dialog OnCreateDialog makes.</summary>
    public class DialogFragment : Java.Lang.Object
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        public Activity Activity => Platform.Top;
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog();

        /// <summary>
        /// The manager and tag are ignored in this stub. On Android they add the fragment to that
        /// manager under that tag.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }

        public void Dismiss() => Dialog?.Dismiss();
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Standard = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Views
{
    [Flags] public enum SoftInput { AdjustResize = 16, AdjustPan = 32, StateHidden = 2, StateAlwaysHidden = 3 }
}

namespace Android.App
{
    /// <summary>The platform's date picker dialog: keeps a date, and a tap on OK tells the listener.</summary>
    public class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton(-1, "OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            SetButton(-2, "CANCEL", null);
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public override string Describe() => DatePicker.Value.ToString("yyyy-MM-dd") + " " + base.Describe();

        /// <summary>A date typed as yyyy-MM-dd is picked (within the picker's max date); OK and CANCEL as buttons.</summary>
        public override bool Press(string text)
        {
            if (DateTime.TryParseExact(text, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var date))
            {
                DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
                return true;
            }
            return base.Press(text);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}

namespace Android.Widget
{
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        internal DateTime Value { get; private set; } = DateTime.Today;
        public long MaxDate { get; set; } = long.MaxValue;
        public int Year => Value.Year;
        public int Month => Value.Month - 1;
        public int DayOfMonth => Value.Day;

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            var date = new DateTime(year, month + 1, dayOfMonth);
            var max = MaxDate == long.MaxValue ? DateTime.MaxValue : DateTimeOffset.FromUnixTimeMilliseconds(MaxDate).LocalDateTime.Date;
            Value = date > max ? max : date;
        }
    }
}

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        /// <summary>
        /// Always the top activity of the stack in this stub. On Android it is the activity the
        /// fragment is attached to, or null when it is detached.
        /// </summary>
        public Activity Activity => Platform.Top;
    }
}
