// Stand-in of android.widget: text, buttons, images and layouts keep their state; lists ask their adapter for
// each row's view when shown; toasts are printed by the device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        string text = string.Empty;
        Java.Lang.ICharSequence formatted;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                text = value ?? string.Empty;
                formatted = null;
                // The events fire only when the text differs, while Android notifies its watchers
                // on every text set.
                if (old != text)
                {
                    BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, text.Length));
                    TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
                }
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => formatted ?? new Java.Lang.String(text);
            set { Text = value?.ToString(); formatted = value; }
        }

        public string Hint { get; set; }
        public int CurrentTextColor { get; private set; }
        public Typeface Typeface { get; set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public int MaxLines { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public InputTypes InputType { get; set; }
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// The buffer type is ignored, whereas Android uses it to make the text spannable or
        /// editable.
        /// </summary>
        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(int resId) => Text = Context.GetString(resId);
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; TypefaceStyle = style; }
        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
        public void SetTextColor(int color) => CurrentTextColor = color;
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => CurrentTextColor = colors.DefaultColor;
        /// <summary>
        /// The unit is ignored and the raw size is stored, while Android converts it and reports
        /// TextSize in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetHintTextColor(Color color) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetLines(int lines) { }
        public void SetMaxLines(int lines) => MaxLines = lines;
        public void SetMaxWidth(int pixels) { }
        public void SetLinkTextColor(Color color) { }
        /// <summary>
        /// The current text is upper-cased once. Android instead shows the text in capitals through
        /// a transformation, which also covers later text and leaves Text itself unchanged.
        /// </summary>
        public void SetAllCaps(bool allCaps) { if (allCaps) Text = Text.ToUpper(); }
        public void SetSingleLine(bool singleLine) { }
        public void SetHorizontallyScrolling(bool whether) { }

        /// <summary>The editor's action key (done, next...) on this text field.</summary>
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            if (EditorAction == null) return false;
            var args = new EditorActionEventArgs(true, action, null);
            EditorAction(this, args);
            return args.Handled;
        }

        /// <summary>A tap on text with links runs the first link (ClickableSpan) when the view has no click handler.</summary>
        public override bool PerformClick()
        {
            if (base.PerformClick()) return true;
            // Android runs the link under the touch point, through the movement method's touch
            // handling; this stub runs the first link in the text.
            if (Enabled && formatted is SpannableString spans && MovementMethod != null)
            {
                var link = spans.GetSpans<Android.Text.Style.ClickableSpan>().FirstOrDefault();
                if (link != null) { link.OnClick(this); return true; }
            }
            return false;
        }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }

    public class EditorActionEventArgs : EventArgs
    {
        public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
        public bool Handled { get; set; }
        public Android.Views.InputMethods.ImeAction ActionId { get; }
        public KeyEvent Event { get; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int SelectionStart { get; private set; }
        public void SetSelection(int index) => SelectionStart = index;
        /// <summary>
        /// Ignored: Android applies these filters to entered text.
        /// </summary>
        public void SetFilters(IInputFilter[] filters) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        bool isChecked;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        /// <summary>
        /// A disabled button refuses the click here, but Android's performClick toggles it anyway;
        /// this stub also returns true even when no click handler exists.
        /// </summary>
        public override bool PerformClick() { if (!Enabled) return false; Checked = !Checked; base.PerformClick(); return true; }
        public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>
    /// Tapping a checked radio button unchecks it here, through the inherited toggle; Android's
    /// RadioButton stays checked.
    /// </summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Android.Content.Res.ColorStateList ThumbTintList { get; set; }
        public Android.Content.Res.ColorStateList TrackTintList { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>What the image shows: a resource name, a file or a URL, or "bitmap".</summary>
        public string ImageSource { get; set; }
        public int ColorFilter { get; private set; }
        public ScaleType ScaleTypeValue { get; private set; }
        /// <summary>
        /// Only SetImageDrawable sets this, while Android also gives a drawable after an image is
        /// set from a resource, bitmap or URI.
        /// </summary>
        public Drawable Drawable { get; private set; }

        public void SetImageResource(int resId) { ImageSource = resId == 0 ? null : Platform.NameOf(resId).name; }
        public void SetImageBitmap(Bitmap bitmap) { ImageSource = bitmap?.Source ?? "bitmap"; }
        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageSource = drawable == null ? null : "drawable"; }
        public void SetImageURI(Android.Net.Uri uri) { ImageSource = uri?.ToString(); }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color.ToArgb();
        public void SetColorFilter(Color color) => ColorFilter = color.ToArgb();
        public void ClearColorFilter() => ColorFilter = 0;
        public void SetScaleType(ScaleType type) => ScaleTypeValue = type;

        public enum ScaleType { CenterCrop, FitCenter, FitXy, Center, CenterInside, Matrix }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p.Width, p.Height);
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p.Width, p.Height);
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// Rules are ignored, while Android positions the child by them.
            /// </summary>
            public void AddRule(LayoutRules verb) { }
            public void AddRule(LayoutRules verb, int anchor) { }
        }
    }

    public enum LayoutRules { AlignParentEnd = 21, CenterInParent = 13, AlignParentBottom = 12, AlignParentTop = 10, Below = 3 }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void FullScroll(FocusSearchDirection direction) { }
        public void ScrollTo(int x, int y) { }
    }

    public enum FocusSearchDirection { Down = 130, Up = 33 }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Drawable IndeterminateDrawable { get; set; } = new ColorDrawable(Color.Black);
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public interface IAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public event EventHandler DataSetChanged;
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual Java.Lang.Object GetItem(int position) => null;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
        public void NotifyDataSetInvalidated() => NotifyDataSetChanged();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly List<T> items;
        /// <summary>
        /// The resource is ignored; Android inflates it for each row.
        /// </summary>
        public ArrayAdapter(Context context, int resource, IList<T> items) { this.context = context; this.items = items.ToList(); }
        public ArrayAdapter(Context context, int resource, T[] items) : this(context, resource, (IList<T>)items) { }
        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public override long GetItemId(int position) => position;
        /// <summary>
        /// Each call makes a new TextView and ignores convertView; Android reuses that view when
        /// one is passed.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(context) { Text = items[position]?.ToString() };
    }

    /// <summary>A list: rows are the adapter's views, made when the list is shown; a tap on a row raises ItemClick.</summary>
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        IListAdapter adapter;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual IListAdapter Adapter
        {
            get => adapter;
            set { adapter = value; Refresh(); if (value is BaseAdapter b) b.DataSetChanged += (s, e) => Refresh(); }
        }

        public int SelectedItemPosition { get; private set; } = -1;
        public IOnItemClickListener OnItemClickListener { get; set; }
        public interface IOnItemClickListener { void OnItemClick(AdapterView parent, View view, int position, long id); }
        /// <summary>
        /// Always 0, where Android gives the first row on screen.
        /// </summary>
        public int FirstVisiblePosition => 0;

        /// <summary>Asks the adapter again for every row.</summary>
        public void Refresh()
        {
            var old = Children.Where(RowClicks.ContainsKey).ToList(); // the rows to recycle, not the headers
            RowClicks.Clear();
            RemoveAllViews();
            foreach (var header in Headers) base.AddView(header);
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
            {
                // Every row is built at once, while Android builds only the rows on screen.
                var row = adapter.GetView(i, i < old.Count ? old[i] : null, this);
                if (row == null) continue;
                AddRow(i, row);
            }
        }

        protected virtual void AddRow(int position, View row)
        {
            base.AddView(row);
            RowClicks[row] = position;
        }

        internal readonly Dictionary<View, int> RowClicks = new Dictionary<View, int>();

        /// <summary>Views shown above the rows (a list view's headers).</summary>
        protected virtual IEnumerable<View> Headers => Enumerable.Empty<View>();

        /// <summary>The row that holds the view (a view inside a row counts as the row).</summary>
        public bool PerformItemClick(View view)
        {
            for (var v = view; v != null; v = v.Parent)
                if (v.Parent == this && RowClicks.TryGetValue(v, out int position))
                {
                    SelectedItemPosition = position;
                    if (ItemClick == null && OnItemClickListener == null) return false;
                    ItemClick?.Invoke(this, new ItemClickEventArgs(this, v, position, position));
                    OnItemClickListener?.OnItemClick(this, v, position, position);
                    // Unlike Android, a click also raises ItemSelected and sets the selected
                    // position; the id passed is always the position.
                    ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, v, position, position));
                    return true;
                }
            return false;
        }

        public void SetSelection(int position) { SelectedItemPosition = position; ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position)); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context) { }
        public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        readonly List<IOnScrollListener> scrollListeners = new List<IOnScrollListener>();
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        /// <summary>
        /// Each call adds another listener, while Android keeps only the last one set.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener listener) => scrollListeners.Add(listener);
        public TranscriptMode TranscriptMode { get; set; }

        /// <summary>The device scrolled to the end of the list.</summary>
        public void ScrollToEnd()
        {
            foreach (var l in scrollListeners.ToList()) { l.OnScroll(this, 0, ChildCount, ChildCount); l.OnScrollStateChanged(this, ScrollState.Idle); }
            Scroll?.Invoke(this, new ScrollEventArgs(this, 0, ChildCount, ChildCount));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public event EventHandler<ScrollEventArgs> Scroll;

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void AddHeaderView(View v) { headers.Add(v); Refresh(); }
        readonly List<View> headers = new List<View>();
        protected override IEnumerable<View> Headers => headers;
        public int HeaderViewsCount => headers.Count;
        public void RemoveHeaderView(View v) { headers.Remove(v); Refresh(); }
        /// <summary>
        /// Only headers and direct children are searched, while Android searches the whole tree,
        /// the list itself included.
        /// </summary>
        public View FindViewWithTag(Java.Lang.Object tag) => headers.Concat(Children).FirstOrDefault(h => Equals(h.Tag, tag));
        public void SetHeaderDividersEnabled(bool enabled) { }
        public void SmoothScrollToPosition(int position) { }
        /// <summary>
        /// Ignored: Android shows the footer below the rows.
        /// </summary>
        public void AddFooterView(View v) { }
        public Drawable Divider { get; set; }
        /// <summary>
        /// Only adapter rows are counted; Android also counts header and footer views.
        /// </summary>
        public int Count => Adapter?.Count ?? 0;
        public bool StackFromBottom { get; set; }
        public int DividerHeight { get; set; }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int NumColumns { get; set; }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum TranscriptMode { Disabled = 0, Normal = 1, AlwaysScroll = 2 }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));
        public View View { get; set; }
        public ToastLength Duration { get; set; }
        public void SetGravity(GravityFlags gravity, int x, int y) { }
        /// <summary>
        /// The duration, gravity and custom view are ignored; the text is only printed.
        /// </summary>
        public void Show() => Platform.Show("toast: " + text);
    }

    public class PopupWindow : Java.Lang.Object { }
}
