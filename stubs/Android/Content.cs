// Stand-in of android.content: Context, Intent, receivers, the content resolver, shared preferences (kept in a
// file in the device's data folder) and the app's resources (read from the app's Resources/ files).
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Newtonsoft.Json;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string VibratorService = "vibrator";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string DownloadService = "download";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Resources Resources => Resources.Instance;
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual string PackageName => "com.callezo.droid";
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Java.IO.File FilesDir => Dir("files");
        public virtual Java.IO.File CacheDir => Dir("cache");
        public virtual Resources.Theme Theme { get; } = new Resources.Theme();
        public virtual PackageManager PackageManager { get; } = new PackageManager();

        static Java.IO.File Dir(string name)
        {
            var f = new Java.IO.File(Path.Combine(Platform.DataDir ?? Path.GetTempPath(), name));
            f.Mkdirs();
            return f;
        }

        public virtual string GetString(int resId) => Resources.GetString(resId);
        public virtual string GetString(int resId, params object[] args) => Resources.GetString(resId, args);
        public virtual Android.Graphics.Color GetColor(int resId) => Resources.GetColor(resId);

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                case LocationService: return new Android.Locations.LocationManager();
                case NotificationService: return new Android.App.NotificationManager();
                case DownloadService: return new Android.App.DownloadManager();
                case VibratorService: return new Android.OS.Vibrator();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => Platform.StartActivity(intent, this as Android.App.Activity);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            BroadcastReceiver.Registered.Add((receiver, filter));
            return null;
        }

        /// <summary>
        /// A receiver that was never registered is passed over here without error, unlike Android,
        /// which throws IllegalArgumentException.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastReceiver.Registered.RemoveAll(r => r.receiver == receiver);

        /// <summary>
        /// Every permission is reported granted in this stub, whereas Android gives Denied for a
        /// runtime permission the user has not granted.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        /// <summary>The values a layout element gives for the attributes of a styleable, by their index.</summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray(set, attrs);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, FromBackground = 4, NewTask = 0x10000000, ClearTask = 0x8000, ClearTop = 0x4000000, SingleTop = 0x20000000, NoHistory = 0x40000000 }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        readonly Bundle extras = new Bundle();

        public Intent() { }
        /// <summary>A chooser: the phone asks which app handles the target intent.</summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target);
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { ComponentType = type; }

        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public string Type { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras => extras.Size() == 0 ? null : extras;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        /// <summary>
        /// Categories are ignored in this stub, unlike Android, which adds them to the intent.
        /// </summary>
        public Intent AddCategory(string category) => this;
        public ClipData ClipData { get; set; }
        public string Package { get; private set; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent PutExtra(string name, IParcelable[] value) { extras.Map[name] = value; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { extras.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { extras.PutLong(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { extras.Map[name] = value; return this; }
        public string[] GetStringArrayExtra(string name) => extras.Get(name) as string[];
        public Intent PutExtras(Bundle bundle) { extras.PutAll(bundle); return this; }
        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras.GetLong(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => extras.Get(name) as Java.Lang.Object;
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras.Get(name) as IList<IParcelable>;
    }

    /// <summary>Several items handed over at once, such as the pictures picked in the gallery.</summary>
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();
        public ClipData(params Android.Net.Uri[] uris) { foreach (var u in uris) items.Add(new Item(u)); }
        public int ItemCount => items.Count;
        public Item GetItemAt(int index) => items[index];
        public class Item : Java.Lang.Object { public Item(Android.Net.Uri uri) { Uri = uri; } public Android.Net.Uri Uri { get; } }
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public readonly List<string> Actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }
        public void AddAction(string action) => Actions.Add(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> Registered = new List<(BroadcastReceiver, IntentFilter)>();
        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>Sends the intent to each registered receiver whose filter has its action.</summary>
        public static void Broadcast(Context context, Intent intent)
        {
            foreach (var (receiver, filter) in Registered.ToList())
                if (filter.Actions.Contains(intent.Action)) receiver.OnReceive(context, intent);
        }
    }

    /// <summary>Content URIs of the phone: file paths, and the device's data folder's files.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>
        /// Gives null for every URI in this stub, whereas Android asks the content provider for the
        /// MIME type.
        /// </summary>
        public string GetType(Android.Net.Uri uri) => null;

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            uri.ToString().StartsWith("content://com.android.contacts") ? Android.Provider.ContactsContract.Query(uri, projection, selection, selectionArgs)
            : Android.Provider.MediaStore.Query(uri, projection);

        /// <summary>
        /// A path that does not exist gives null here; Android throws FileNotFoundException
        /// instead.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            var path = uri.Path;
            return path != null && File.Exists(path) ? File.OpenRead(path) : null;
        }
    }

    public interface ISharedPreferences : IDisposable
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>Preferences kept as JSON in shared_prefs/NAME.json in the device's data folder.</summary>
    class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string file;
        Dictionary<string, object> values;

        SharedPreferences(string name)
        {
            file = Path.Combine(Platform.DataDir, "shared_prefs", name + ".json");
            values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
        }

        public static SharedPreferences Open(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var p)) open[name] = p = new SharedPreferences(name);
                return p;
            }
        }

        T Get<T>(string key, T defValue)
        {
            // A stored value of another type is converted here, where Android throws
            // ClassCastException.
            lock (values) return values.TryGetValue(key, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T)) : defValue;
        }

        ISharedPreferencesEditor Put(string key, object value) { lock (values) values[key] = value; return this; }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        /// <summary>
        /// The editor is the preferences object itself, so puts are seen by readers before Commit,
        /// unlike Android, where changes wait until Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
        public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
        public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
        public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
        public ISharedPreferencesEditor Remove(string key) { lock (values) values.Remove(key); return this; }
        public ISharedPreferencesEditor Clear() { lock (values) values.Clear(); return this; }

        /// <summary>
        /// Always gives true in this stub; Android gives false when the write fails.
        /// </summary>
        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            lock (values) File.WriteAllText(file, JsonConvert.SerializeObject(values));
            return true;
        }

        /// <summary>
        /// Writes to disk at once, unlike Android, where Apply writes in the background.
        /// </summary>
        public void Apply() => Commit();
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32 }
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Any package name gives the same fixed info in this stub; Android throws
        /// NameNotFoundException for an unknown package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo();
        /// <summary>The phone's one app for choosing content: its documents app.</summary>
        public IList<Android.Content.ResolveInfo> QueryIntentActivities(Intent intent, int flags) =>
            intent.Action == Intent.ActionGetContent || intent.Action == Intent.ActionPick ? new List<Android.Content.ResolveInfo> { new Android.Content.ResolveInfo() } : new List<Android.Content.ResolveInfo>();
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; } = "com.android.documentsui";
        public string Name { get; set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        /// <summary>
        /// Fixed values in this stub; Android reads them from the installed package.
        /// </summary>
        public string VersionName => "1.0.0";
        public int VersionCode => 1;
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object { }

    /// <summary>The app's resources: names from its Resource class, values from Resources/values/*.xml.</summary>
    public class Resources : Java.Lang.Object
    {
        public static Resources Instance { get; } = new Resources();
        public static Resources System => Instance;

        public class NotFoundException : global::System.Exception { public NotFoundException(string message) : base(message) { } }
        public class Theme : Java.Lang.Object { }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        XElementValue Find(string element, int id)
        {
            var (_, name) = Platform.NameOf(id);
            var el = Platform.Value(element, name) ?? throw new NotFoundException(element + " " + name);
            return new XElementValue(Platform.Resolve(el.Value));
        }

        struct XElementValue { public string Text; public XElementValue(string t) { Text = t; } }

        /// <summary>A string; any other value (a colour, a dimension) as its text, as Android coerces it.</summary>
        public string GetString(int id)
        {
            var (kind, name) = Platform.NameOf(id);
            string element = kind == "Color" ? "color" : kind == "Dimension" ? "dimen" : "string";
            return Find(element, id).Text;
        }
        public string GetString(int id, params object[] args) => string.Format(GetString(id), args);
        public string[] GetStringArray(int id)
        {
            var (_, name) = Platform.NameOf(id);
            return Platform.Value("string-array", name)?.Elements().Select(e => Platform.Resolve(e.Value)).ToArray() ?? new string[0];
        }

        public Android.Graphics.Color GetColor(int id)
        {
            var (kind, name) = Platform.NameOf(id);
            var el = Platform.Value("color", name);
            if (el == null) return new Android.Graphics.Color(Android.Resource.ColorValue(id));
            return Android.Graphics.Color.ParseColor(Platform.Resolve(el.Value));
        }

        public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);
        /// <summary>
        /// Always a blank drawable in this stub, whatever the id, whereas Android loads the
        /// resource and throws NotFoundException for an unknown id.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable();

        public float GetDimension(int id)
        {
            var text = Find("dimen", id).Text.Trim();
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float value = float.Parse(number, global::System.Globalization.CultureInfo.InvariantCulture);
            return text.EndsWith("px") ? value : value * DisplayMetrics.Density;
        }

        public int GetDimensionPixelSize(int id) => (int)(GetDimension(id) + 0.5f);

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            string kind = defType switch
            {
                "drawable" => "Drawable", "mipmap" => "Mipmap", "string" => "String", "layout" => "Layout",
                "id" => "Id", "color" => "Color", "dimen" => "Dimension", "menu" => "Menu", _ => defType
            };
            return Platform.IdOf(kind, name);
        }

        public string GetResourceEntryName(int id) => Platform.NameOf(id).name;
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly Android.Util.IAttributeSet set;
        readonly int[] attrs;
        public TypedArray(Android.Util.IAttributeSet set, int[] attrs) { this.set = set; this.attrs = attrs; }
        string Raw(int index) => set == null || index >= attrs.Length ? null : set.GetAttributeValue(null, Platform.NameOf(attrs[index]).name);
        public int GetInt(int index, int defValue) => int.TryParse(Raw(index), out var v) ? v : defValue;
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public int DefaultColor { get; }
        public ColorStateList(int color) { DefaultColor = color; }
        public ColorStateList(int[][] states, int[] colors) { DefaultColor = colors.Length > 0 ? colors[colors.Length - 1] : 0; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color.ToArgb());
    }
}
