// The phone's side of the Android stand-in: the one main loop (Handler posts, RunOnUiThread, await continuations),
// the activity stack, the app's resources (read from the Resources/ files embedded in the app) and what the phone
// shows the user (toasts, dialogs, started activities), which the device program prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace Android.Host
{
    public static class Platform
    {
        static readonly object gate = new object();
        static readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
        static long seq;
        static int pendingOperations;
        static readonly AutoResetEvent signal = new AutoResetEvent(false);

        /// <summary>The main thread's clock in milliseconds: it moves on only when the device waits.</summary>
        public static long Now { get; private set; }
        public static Thread MainThread { get; private set; }
        public static Assembly AppAssembly { get; private set; }
        public static string DataDir { get; private set; }
        public static Application App { get; private set; }
        /// <summary>The app's MainLauncher activity, which the phone starts.</summary>
        public static Type Launcher { get; private set; }
        public static readonly List<Activity> Stack = new List<Activity>();
        public static Activity Top => Stack.LastOrDefault();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();

        /// <summary>The phone's position, as the device's location command set it (the GPS answers it).</summary>
        public static (double lat, double lng)? Location { get; set; }

        /// <summary>What the camera reads, as the device's scan command set it.</summary>
        public static string ScannedText { get; set; }

        /// <summary>Set while a camera preview runs: it receives what the device's scan command reads.</summary>
        public static Action<string> Scanner { get; set; }

        /// <summary>Everything the phone shows as it happens (toasts, dialogs, started activities).</summary>
        public static event Action<string> Output;
        public static void Show(string line) => Output?.Invoke(line);


        #region Start

        public static void Start(Assembly app, string dataDir, Intent launch = null)
        {
            AppAssembly = app;
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainLoopContext());
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            App = appType != null
                ? (Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer)
                : new Application();
            Application.Context = App;
            App.OnCreate();
            Launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            launch ??= new Intent(Intent.ActionMain);
            launch.ComponentType = Launcher;
            StartActivity(launch);
            Settle();
        }

        #endregion

        #region Main loop

        public static void Post(Action action, long delayMs = 0)
        {
            lock (gate)
            {
                // Delays count on Now, not on real time as with Android's Handler, so a delayed
                // post runs only once Wait moves the clock to its due time.
                queue.Add((Now + Math.Max(0, delayMs), seq++, action));
            }
            signal.Set();
        }

        public static void OperationStarted() => Interlocked.Increment(ref pendingOperations);
        public static void OperationCompleted() { Interlocked.Decrement(ref pendingOperations); signal.Set(); }

        static (long due, long seq, Action action)? NextDue(long until)
        {
            lock (gate)
            {
                if (queue.Count == 0) return null;
                var next = queue.OrderBy(q => q.due).ThenBy(q => q.seq).First();
                if (next.due > until) return null;
                queue.Remove(next);
                return next;
            }
        }

        static void RunDue(long until)
        {
            while (NextDue(until) is { } item)
            {
                if (item.due > Now) Now = item.due;
                // An exception in a posted action is logged and the loop goes on, whereas on
                // Android it crashes the app.
                try { item.action(); }
                catch (Exception ex) { Android.Util.Log.Error("AndroidRuntime", ex.ToString()); }
            }
        }

        /// <summary>
        /// Runs what is due now, and waits (in real time, up to timeoutMs) for work in flight, such as
        /// a request to the server, whose continuation comes back to the main loop.
        /// </summary>
        public static void Settle(int timeoutMs = 15000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                RunDue(Now);
                if (Volatile.Read(ref pendingOperations) <= 0) { Thread.Sleep(20); RunDue(Now); if (Volatile.Read(ref pendingOperations) <= 0 && !HasDue()) return; }
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero) return;
                signal.WaitOne(left < TimeSpan.FromMilliseconds(100) ? left : TimeSpan.FromMilliseconds(100));
            }
        }

        static bool HasDue() { lock (gate) return queue.Any(q => q.due <= Now); }

        /// <summary>The device waits: the clock moves on by ms, running the delayed posts as they fall due, and that
        /// much real time passes too, for the app's own timers.</summary>
        public static void Wait(long ms)
        {
            var realEnd = DateTime.UtcNow.AddMilliseconds(ms);
            long until = Now + ms;
            while (true)
            {
                Settle();
                (long due, long seq, Action action)? next;
                lock (gate) next = queue.Count == 0 ? null : queue.OrderBy(q => q.due).First();
                if (next == null || next.Value.due > until) break;
                Now = next.Value.due;
            }
            Now = until;
            Settle();
            for (var left = realEnd - DateTime.UtcNow; left > TimeSpan.Zero; left = realEnd - DateTime.UtcNow)
            {
                signal.WaitOne(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
                RunDue(Now);
            }
            Settle();
        }

        sealed class MainLoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Platform.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) { if (Thread.CurrentThread == MainThread) d(state); else Platform.Post(() => d(state)); }
            public override void OperationStarted() => Platform.OperationStarted();
            public override void OperationCompleted() => Platform.OperationCompleted();
            public override SynchronizationContext CreateCopy() => this;
        }

        #endregion

        #region Activities

        public static void StartActivity(Intent intent, Activity caller = null, int requestCode = -1)
        {
            Post(() =>
            {
                if (intent.ComponentType == null) { OtherApp(intent, caller, requestCode); return; }
                var type = intent.ComponentType;
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                activity.Caller = requestCode >= 0 ? caller : null;
                activity.RequestCode = requestCode;
                // ClearTask alone clears the whole stack here; Android honours it only together
                // with NewTask.
                if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                    foreach (var old in Stack.ToList()) Destroy(old);
                var below = Top;
                if (below != null) below.PerformPause();
                Stack.Add(activity);
                Show("activity: " + type.Name);
                activity.PerformCreate();
                if (below != null)
                {
                    below.PerformStop();
                    if (below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(below);
                }
            });
        }

        /// <summary>
        /// An intent for another app of the phone. Its file picker (choosing content, or a chooser around it) offers the
        /// files of the data folder's gallery/ as a dialog, its contacts picker the phone's contacts; any other app only
        /// shows what it was asked to open.
        /// </summary>
        static void OtherApp(Intent intent, Activity caller, int requestCode)
        {
            var target = intent.Action == Intent.ActionChooser ? (Intent)intent.GetParcelableExtra(Intent.ExtraIntent) : intent;
            if (caller != null && requestCode >= 0 && target?.Action == Intent.ActionPick && target.Type == Android.Provider.ContactsContract.Contacts.ContentType)
            {
                var contacts = Android.Provider.ContactsContract.Query(Android.Provider.ContactsContract.Contacts.ContentUri, new[] { "_id", "display_name" }, null, null);
                var rows = new List<(string id, string name)>();
                while (contacts.MoveToNext()) rows.Add((contacts.GetString(0), contacts.GetString(1)));
                new AlertDialog.Builder(caller).SetTitle("Contacts")
                    .SetItems(rows.Select(r => r.name).ToArray(), (s, e) =>
                        caller.DeliverResult(requestCode, Result.Ok, new Intent { Data = Android.Net.Uri.Parse("content://com.android.contacts/contacts/" + rows[e.Which].id) }))
                    .SetNegativeButton("Cancel", (s, e) => caller.DeliverResult(requestCode, Result.Canceled, null))
                    .Show();
                return;
            }
            if (caller != null && requestCode >= 0 && (target?.Action == Intent.ActionGetContent || target?.Action == Intent.ActionPick))
            {
                var folder = Path.Combine(DataDir, "gallery");
                // The picker offers every file of the folder whatever the intent's MIME type,
                // where an Android picker filters by it.
                var files = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).ToArray() : new string[0];
                var picker = new AlertDialog.Builder(caller).SetTitle("Gallery")
                    .SetItems(files.Select(Path.GetFileName).ToArray(), (s, e) =>
                    {
                        var uri = Android.Net.Uri.FromFile(new Java.IO.File(files[e.Which]));
                        var data = new Intent { Data = uri, ClipData = new ClipData(uri) };
                        caller.DeliverResult(requestCode, Result.Ok, data);
                    })
                    .SetNegativeButton("Cancel", (s, e) => caller.DeliverResult(requestCode, Result.Canceled, null));
                picker.Show();
                return;
            }
            Show("open: " + (target?.Action ?? intent.Action) + (target?.Data != null ? " " + target.Data : ""));
        }

        public static void Finish(Activity activity)
        {
            Post(() =>
            {
                if (!Stack.Contains(activity)) return;
                bool top = activity == Top;
                if (top) activity.PerformPause();
                Stack.Remove(activity);
                if (top && Top != null)
                {
                    var result = activity;
                    if (result.Caller == Top) Top.DeliverResult(result.RequestCode, result.ResultCode, result.ResultData);
                    Top.PerformRestart();
                    Show("activity: " + Top.GetType().Name);
                }
                if (top) activity.PerformStop();
                activity.PerformDestroy();
            });
        }

        static void Destroy(Activity activity)
        {
            Stack.Remove(activity);
            activity.PerformDestroyFromStack();
        }

        #endregion

        #region Resources

        static Dictionary<int, (string kind, string name)> ids;
        static Dictionary<(string kind, string name), int> byName;
        static Dictionary<string, XElement> values;

        static void LoadIds()
        {
            if (ids != null) return;
            ids = new Dictionary<int, (string, string)>();
            byName = new Dictionary<(string, string), int>();
            var resource = AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            if (resource == null) return;
            foreach (var nested in resource.GetNestedTypes().Where(t => t.Name != "Styleable"))
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int v = (int)f.GetValue(null);
                    ids[v] = (nested.Name, f.Name);
                    byName[(nested.Name, f.Name)] = v;
                }
        }

        public static (string kind, string name) NameOf(int id)
        {
            LoadIds();
            if (ids.TryGetValue(id, out var n)) return n;
            return Android.Resource.NameOf(id);
        }

        public static int IdOf(string kind, string name)
        {
            LoadIds();
            return byName.TryGetValue((kind, name), out var v) ? v : Android.Resource.IdOf(kind, name);
        }

        public static Stream OpenResource(string path)
        {
            return AppAssembly?.GetManifestResourceStream("Resources/" + path);
        }

        public static XDocument LoadXml(string kind, int id)
        {
            var (_, name) = NameOf(id);
            using var s = OpenResource(kind + "/" + name + ".xml") ?? throw new Android.Content.Res.Resources.NotFoundException(kind + " " + id);
            return XDocument.Load(s);
        }

        /// <summary>A named value of Resources/values/*.xml (string, color, dimen...).</summary>
        public static XElement Value(string element, string name)
        {
            if (values == null)
            {
                values = new Dictionary<string, XElement>();
                foreach (var res in AppAssembly?.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/")) ?? Enumerable.Empty<string>())
                {
                    using var s = AppAssembly.GetManifestResourceStream(res);
                    foreach (var el in XDocument.Load(s).Root.Elements())
                        values[el.Name.LocalName + "/" + (string)el.Attribute("name")] = el;
                }
            }
            return values.TryGetValue(element + "/" + name, out var v) ? v : null;
        }

        /// <summary>Resolves @string/x, @color/x, @dimen/x references and unescapes the text.</summary>
        public static string Resolve(string text)
        {
            if (text == null) return null;
            if (text.StartsWith("@") && text.Contains('/'))
            {
                // An android: prefix is dropped, so a framework reference is looked up among the
                // app's own values and is returned as written when absent there.
                var parts = text.TrimStart('@').Replace("android:", "").Split('/');
                var el = Value(parts[0], parts[1]);
                if (el != null) return Resolve(el.Value);
            }
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        #endregion
    }
}
