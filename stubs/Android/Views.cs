// Stand-in of android.view: views keep their state and fire their handlers, the inflater makes view trees from
// the app's layout files, menus keep their items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, Center = 17, CenterVertical = 16, CenterHorizontal = 1, Start = 8388611, End = 8388613 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, PointerDown = 5, PointerUp = 6 }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs, ys;
        public MotionEvent(MotionEventActions action, float x = 0, float y = 0, int pointerCount = 1)
            : this(action, Enumerable.Repeat(x, pointerCount).ToArray(), Enumerable.Repeat(y, pointerCount).ToArray()) { }
        /// <summary>A touch with a finger at each (xs[i], ys[i]): two for a pinch.</summary>
        public MotionEvent(MotionEventActions action, float[] xs, float[] ys) { Action = action; ActionMasked = action; this.xs = xs; this.ys = ys; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked { get; }
        public float X => xs[0];
        public float Y => ys[0];
        /// <summary>
        /// Same as X and Y here; on Android RawX and RawY are screen coordinates, not relative to
        /// the view.
        /// </summary>
        public float RawX => X;
        public float RawY => Y;
        public int PointerCount => xs.Length;
        public float GetX(int index = 0) => xs[index];
        public float GetY(int index = 0) => ys[index];
    }

    public enum Keycode { Back = 4, Del = 67, Enter = 66 }
    public enum KeyEventActions { Down = 0, Up = 1 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    [Flags] public enum WindowManagerFlags { TranslucentStatus = 0x4000000, DrawsSystemBarBackgrounds = unchecked((int)0x80000000), Fullscreen = 1024, KeepScreenOn = 128 }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public int StatusBarColor { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color.ToArgb();
        public void SetBackgroundDrawable(Drawable drawable) { }
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetLayout(int width, int height) { }
        public View DecorView { get; } = new View();
    }

    public class View : Java.Lang.Object
    {
        public View() { }
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; internal set; }
        public virtual int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; } = true;
        public bool Focusable { get; set; } = true;
        public bool Selected { get; set; }
        public bool SaveEnabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        /// <summary>
        /// Set by default here; on Android a view has no layout parameters until they are set or it
        /// is added to a parent.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(-1, -2);
        public Drawable Background { get; set; } = new RippleDrawable(null, null, null);
        public ColorStateList BackgroundTintList { get; set; }
        public int BackgroundColor { get; private set; }
        public float Alpha { get; set; } = 1f;
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float Elevation { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        /// <summary>
        /// Does nothing, and the size stays 1080 by 200 unless set; on Android Measure calls
        /// OnMeasure and a view's size is 0 until laid out.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public int Width { get; set; } = 1080;
        public int Height { get; set; } = 200;
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public IBinder WindowToken => null;
        public Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.Instance;
        public View RootView { get { View v = this; while (v.Parent != null) v = v.Parent; return v; } }
        public bool IsShown { get { for (View v = this; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false; return true; } }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;

        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        public void SetOnClickListener(IOnClickListener listener) => clickListener = listener;
        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;
        public void SetOnKeyListener(IOnKeyListener listener) { }
        public interface IOnKeyListener { bool OnKey(View v, Keycode keyCode, KeyEvent e); }
        public bool HasClickHandler => Click != null || clickListener != null;

        public virtual bool PerformClick()
        {
            // A disabled view does not click here; Android's PerformClick calls the listener
            // whatever the enabled state, which only stops touch from clicking.
            if (!Enabled) return false;
            if (Click == null && clickListener == null) return false;
            Click?.Invoke(this, EventArgs.Empty);
            clickListener?.OnClick(this);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (LongClick == null) return false;
            LongClick(this, new LongClickEventArgs(true));
            return true;
        }

        /// <summary>A touch on this view: its touch handlers first, and a tap (down then up) clicks it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null) { var args = new TouchEventArgs(true, e); Touch(this, args); if (args.Handled) return true; }
            if (OnTouchEvent(e)) return true;
            // Any Up clicks, with no Down needed and Clickable not read; Android's View clicks
            // only a clickable, enabled view on an Up inside its bounds that follows a Down.
            if (e.Action == MotionEventActions.Up) return PerformClick();
            return false;
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void DrawableStateChanged() { }
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { Width = measuredWidth; Height = measuredHeight; }

        public bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress == null) return false;
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress(this, args);
            return args.Handled;
        }

        /// <summary>
        /// Always true and raises FocusChange even for a view already focused or not focusable;
        /// Android returns false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus() { FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }
        public void ClearFocus() => FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        public void SetBackgroundColor(Color color) { BackgroundColor = color.ToArgb(); Background = new ColorDrawable(color); }
        public void SetBackgroundResource(int resid) { BackgroundResource = resid; }
        public int BackgroundResource { get; private set; }
        public void SetBackgroundDrawable(Drawable d) => Background = d;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void Invalidate() { }
        public void RequestLayout() { }
        public bool Post(Action action) { Platform.Post(action); return true; }
        public bool PostDelayed(Action action, long delay) { Platform.Post(action, delay); return true; }
        public void StartAnimation(Android.Views.Animations.Animation animation) { }
        public void ClearAnimation() { }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public virtual View FindViewWithId(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => FindViewWithId(id) as T;
        public View FindViewById(int id) => FindViewWithId(id);

        public interface IOnClickListener { void OnClick(View v); }
        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

        public class LongClickEventArgs : EventArgs { public LongClickEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
        public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
        public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
        public class KeyEventArgs : EventArgs { public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; } public bool Handled { get; set; } public Keycode KeyCode { get; } public KeyEvent Event { get; } }
    }

    public interface IBinder { }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        public ViewPropertyAnimator(View view) { this.view = view; }
        /// <summary>
        /// The value is set at once and the duration and Start do nothing; Android animates it from
        /// its current value over the duration.
        /// </summary>
        public ViewPropertyAnimator Alpha(float value) { view.Alpha = value; return this; }
        public ViewPropertyAnimator TranslationY(float value) { view.TranslationY = value; return this; }
        public ViewPropertyAnimator SetDuration(long ms) => this;
        public void Start() { }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup() { }
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public IReadOnlyList<View> Children => children;

        public virtual void AddView(View child) => AddView(child, children.Count);
        public virtual void AddView(View child, int index)
        {
            child.Parent?.RemoveView(child);
            child.Parent = this;
            if (child.LayoutParameters?.GetType() == typeof(LayoutParams)) child.LayoutParameters = GenerateLayoutParams(child.LayoutParameters);
            children.Insert(Math.Min(index, children.Count), child);
        }
        public void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child); }
        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }

        /// <summary>The layout parameters of this kind of layout, for a child that has plain ones.</summary>
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => new MarginLayoutParams(p.Width, p.Height);
        public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }

        public override View FindViewWithId(int id)
        {
            if (Id == id) return this;
            foreach (var c in children.ToList())
            {
                var found = c.FindViewWithId(id);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    /// <summary>Makes view trees from the app's layout files: android views, support views by their Java class name
    /// and the app's own views by full name; id, text, hint, visibility, src and checked come from the attributes.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var doc = Platform.LoadXml("layout", resource);
            var view = Make(doc.Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        View Make(XElement el)
        {
            // Tags with no view class, such as merge or fragment, throw here; Android's inflater
            // handles both specially.
            var type = FindType(el.Name.LocalName) ?? throw new InvalidOperationException("No view class for <" + el.Name.LocalName + ">");
            var attrs = new AttributeSet();
            foreach (var a in el.Attributes()) attrs.Values[a.Name.LocalName] = a.Value;
            View view = (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) != null
                ? Activator.CreateInstance(type, context, attrs)
                : Activator.CreateInstance(type, context));
            view.Context = context;
            Apply(view, el);
            if (view is ViewGroup group)
                foreach (var child in el.Elements())
                {
                    if (child.Name.LocalName == "include")
                    {
                        var layout = ((string)child.Attribute("layout")).Split('/')[1];
                        // Only the include's id is applied; Android also lets an include's layout_
                        // attributes and visibility override those of the included root.
                        var included = Make(Platform.LoadXml("layout", Platform.IdOf("Layout", layout)).Root);
                        var id = (string)child.Attribute(android + "id");
                        if (id != null) included.Id = Platform.IdOf("Id", id.Split('/')[1]);
                        group.AddView(included);
                    }
                    else if (child.Name.LocalName != "requestFocus")
                        group.AddView(Make(child));
                }
            return view;
        }

        static void Apply(View view, XElement el)
        {
            string A(string name) => (string)el.Attribute(android + name);
            if (A("id") is string id) view.Id = id.StartsWith("@android:id/") ? Android.Resource.IdOf("Id", Capitalize(id.Split('/')[1])) : Platform.IdOf("Id", id.Split('/')[1]);
            if (A("visibility") is string vis) view.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (A("enabled") == "false") view.Enabled = false;
            if (view is Android.Widget.TextView tv)
            {
                if (A("text") is string text) tv.Text = Platform.Resolve(text);
                if (A("hint") is string hint) tv.Hint = Platform.Resolve(hint);
            }
            if (view is Android.Widget.CompoundButton cb && A("checked") == "true") cb.Checked = true;
            if (view is Android.Widget.ImageView iv && A("src") is string src && src.StartsWith("@"))
            {
                var parts = src.TrimStart('@').Split('/');
                iv.SetImageResource(Platform.IdOf(Capitalize(parts[0]), parts[1]));
            }
        }

        static string Capitalize(string s) => string.Join("", s.Split('_').Select(p => p.Length == 0 ? p : char.ToUpper(p[0]) + p.Substring(1)));

        static readonly string[] androidPackages = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string tag)
        {
            lock (types)
            {
                if (types.TryGetValue(tag, out var t)) return t;
                var stubs = typeof(View).Assembly;
                if (!tag.Contains('.'))
                    t = androidPackages.Select(p => stubs.GetType(p + tag)).FirstOrDefault(x => x != null)
                        ?? new[] { stubs, Platform.AppAssembly }.Where(a => a != null).SelectMany(SafeTypes).FirstOrDefault(x => x.Name == tag && typeof(View).IsAssignableFrom(x));
                else
                {
                    // android.support.v7.widget.Toolbar -> Android.Support.V7.Widget.Toolbar; the app's own views by full name.
                    // Google's libraries: com.google.android.gms.maps.MapView -> Android.Gms.Maps.MapView.
                    var parts = (tag.StartsWith("com.google.android.") ? tag.Substring(11) : tag).Split('.');
                    var csharp = string.Join(".", parts.Take(parts.Length - 1).Select(Capitalize)) + "." + parts.Last();
                    t = stubs.GetType(csharp)
                        ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(csharp) ?? SafeTypes(a).FirstOrDefault(x => string.Equals(x.FullName, tag, StringComparison.OrdinalIgnoreCase)))
                            .FirstOrDefault(x => x != null && typeof(View).IsAssignableFrom(x));
                }
                return types[tag] = t;
            }
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch { return Enumerable.Empty<Type>(); }
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetActionView(View view);
        Android.Graphics.Drawables.Drawable Icon { get; }
        View ActionView { get; }
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
        public int ItemId { get; }
        public string TitleFormatted { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public int IconRes { get; private set; }
        public Android.Graphics.Drawables.Drawable Icon { get; } = new Android.Graphics.Drawables.Drawable();
        public View ActionView { get; set; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetIcon(int iconRes) { IconRes = iconRes; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        int Size();
        IMenuItem GetItem(int index);
        void Clear();
    }

    public class Menu : Java.Lang.Object, IMenu
    {
        public readonly List<MenuItem> Items = new List<MenuItem>();
        public Menu(Context context) { Context = context; }
        public Context Context { get; }
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItem(itemId, title); Items.Add(i); return i; }
        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        public void Clear() => Items.Clear();
    }

    /// <summary>Reads the app's menu files: each item's id, title, visibility and icon.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var el in Platform.LoadXml("menu", menuRes).Descendants("item"))
            {
                // Only id, title and visible are read, and items inside groups and submenus all go
                // into this one menu; Android keeps submenus apart and reads the other attributes
                // too.
                var item = (MenuItem)menu.Add(0, Platform.IdOf("Id", ((string)el.Attribute(android + "id")).Split('/')[1]), 0, Platform.Resolve((string)el.Attribute(android + "title")));
                if ((string)el.Attribute(android + "visible") == "false") item.SetVisible(false);
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, NotAlways = 2 }
    public enum ShowFlags { Implicit = 1, Forced = 2 }
    public enum ImeAction { Done = 6, Next = 5, Search = 3 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.Views.IBinder token, HideSoftInputFlags flags) => true;
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) => true;
        public void ToggleSoftInput(ShowFlags show, HideSoftInputFlags hide) { }
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object { public long Duration { get; set; } }
    public interface IInterpolator { float GetInterpolation(float input); }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0) + 0.5f;
    }
    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        readonly float tension;
        public OvershootInterpolator() : this(2f) { }
        public OvershootInterpolator(float tension) { this.tension = tension; }

        public float GetInterpolation(float t)
        {
            t -= 1f;
            return t * t * ((tension + 1) * t + tension) + 1f;
        }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and a blank animation with duration 0 is returned; Android loads the
        /// animation resource.
        /// </summary>
        public static Animation LoadAnimation(Android.Content.Context context, int id) => new Animation();
    }
}

namespace Android.Views
{
    public interface ISurfaceHolder { void AddCallback(ISurfaceHolderCallback callback); }

    public interface ISurfaceHolderCallback
    {
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    /// <summary>A camera preview's surface: made as soon as a callback is added.</summary>
    public class SurfaceView : View, ISurfaceHolder
    {
        public SurfaceView(Context context) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ISurfaceHolder Holder => this;
        /// <summary>
        /// Only SurfaceCreated is called, once, posted to the main loop; Android follows it with
        /// SurfaceChanged and calls SurfaceDestroyed when the surface goes.
        /// </summary>
        public void AddCallback(ISurfaceHolderCallback callback) => Platform.Post(() => callback.SurfaceCreated(this));
    }
}

namespace Android.Graphics
{
    public enum Format { Unknown = 0, Rgba8888 = 1 }
}

namespace Android.Views
{
    public interface IWindowManager { Display DefaultDisplay { get; } }

    class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics metrics)
        {
            var m = Android.Content.Res.Resources.Instance.DisplayMetrics;
            // Copies only width, height and density, leaving the other fields of the metrics as
            // they were; Android fills all of them.
            metrics.WidthPixels = m.WidthPixels; metrics.HeightPixels = m.HeightPixels; metrics.Density = m.Density;
        }
    }
}
