// The phone, a stand-in for an Android device: starts the app as Android does (the Application's OnCreate, then
// the MainLauncher activity) and takes typed commands, one a line. What the phone shows as it happens (toasts,
// dialogs, started activities) is printed at once; `screen` prints the current activity's shown views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;

/// <summary>The server replacement, which stands for the phone's SMS gateway and push service too.</summary>
static class Server
{
    static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
    static readonly string url = Environment.GetEnvironmentVariable("CALLEZO_API_URL");

    /// <summary>The list the server answers to a GET of the path (asked for only when a server is set); none when it can't be read.</summary>
    public static List<T> List<T>(Func<string> path)
    {
        if (string.IsNullOrEmpty(url)) return new List<T>();
        try { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(http.GetStringAsync(url + path()).Result); }
        catch (Exception) { return new List<T>(); }
    }
}

/// <summary>
/// The phone's text messages: the server replacement stands for the SMS gateway too, and the phone
/// shows what it has sent since the phone started.
/// </summary>
static class Sms
{
    static int seen;

    static List<Newtonsoft.Json.Linq.JObject> Since(int index) => Server.List<Newtonsoft.Json.Linq.JObject>(() => "Sms/Outbox?since=" + index);

    public static void Skip() { foreach (var m in Since(seen)) seen = (int)m["Index"]; }

    public static void Show()
    {
        foreach (var m in Since(seen))
        {
            seen = (int)m["Index"];
            Console.WriteLine("sms to " + m["To"] + ": " + m["Text"]);
        }
    }
}

/// <summary>
/// The phone's push: the server replacement stands for the push service too. The phone reads the pushes sent to its
/// push token and shows each as the system does a push's notification; tapping it (`notify N`) starts the app's
/// launcher activity with the push's data as extras, in a new task.
/// </summary>
static class Push
{
    public static void Show()
    {
        var pushes = Server.List<Dictionary<string, string>>(() => "Push/Outbox?RegistrationId=" + Uri.EscapeDataString(Firebase.Iid.FirebaseInstanceId.Instance.Token));
        foreach (var data in pushes)
        {
            var intent = new Android.Content.Intent(Platform.App, Platform.Launcher);
            foreach (var kv in data) intent.PutExtra(kv.Key, kv.Value);
            intent.SetFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.ClearTask);
            data.TryGetValue("title", out var title);
            data.TryGetValue("Description", out var text);
            var notification = new Android.Support.V4.App.NotificationCompat.Builder(Platform.App).SetContentTitle(title).SetContentText(text)
                .SetContentIntent(PendingIntent.GetActivity(Platform.App, 0, intent, PendingIntentFlags.UpdateCurrent)).SetAutoCancel(true).Build();
            new NotificationManager().Notify(0, notification);
        }
    }

    /// <summary>Taps the N-th notification the phone has shown.</summary>
    public static void Tap(int n)
    {
        if (NotificationManager.Posted.Count < n) throw new InvalidOperationException("no notification " + n);
        var intent = NotificationManager.Posted[n - 1].ContentIntent?.Intent ?? throw new InvalidOperationException("the notification opens nothing");
        Platform.StartActivity(intent);
    }
}

static class Program
{
    static int Main(string[] args)
    {
        string data = "phone-data", share = null;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--share") share = args[i + 1];
        }
        Platform.Output += line => Console.WriteLine(line);
        Sms.Skip();
        Platform.Start(typeof(CalleZo.Droid.AppStart).Assembly, data, share == null ? null : Share(share));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception ex) { Console.WriteLine("error: " + ex.Message); }
            Platform.Settle();
            Sms.Show();
            Push.Show();
        }
        return 0;
    }

    static void Run(string line)
    {
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg(int i) => parts.Length > i ? parts[i] : throw new ArgumentException("usage: see README");
        switch (parts[0])
        {
            case "screen": Screen(); break;
            case "tap": Tap(arg(1), parts.Length > 2 ? int.Parse(parts[2]) : 1); break;
            case "type": Find<TextView>(arg(1), 1).Text = parts.Length > 2 ? parts[2] : ""; break;
            case "back": Back(); break;
            case "scroll": Scroll(Find<View>(arg(1), 1)); break;
            case "menu": Menu(arg(1)); break;
            case "dialog":
                var dialog = Platform.Dialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog");
                if (!dialog.Press(line.Substring(7).Trim())) throw new InvalidOperationException("no such button or item");
                break;
            case "wait": Platform.Wait(long.Parse(arg(1))); break;
            case "notify": Push.Tap(parts.Length > 1 ? int.Parse(parts[1]) : 1); break;
            case "location": Platform.Location = (double.Parse(arg(1)), double.Parse(arg(2))); Console.WriteLine("location set"); break;
            case "scan":
                Platform.ScannedText = line.Substring(5).Trim();
                Console.WriteLine("scanned");
                Platform.Scanner?.Invoke(Platform.ScannedText); // a running camera preview reads it
                break;
            default: throw new ArgumentException("unknown command " + parts[0]);
        }
    }

    /// <summary>Another app shares a picture or video file into this one, which the phone starts with it.</summary>
    static Android.Content.Intent Share(string path)
    {
        var file = new Java.IO.File(path);
        var type = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(file.AbsolutePath).ToLower());
        var intent = new Android.Content.Intent(Android.Content.Intent.ActionSend) { Type = type };
        intent.PutExtra(Android.Content.Intent.ExtraStream, Android.Net.Uri.FromFile(file));
        return intent;
    }

    static Activity Top => Platform.Top ?? throw new InvalidOperationException("no activity");

    /// <summary>The views the user sees: a shown dialog's, else the current activity's.</summary>
    static View Root => Platform.Dialogs.LastOrDefault(d => d.View != null)?.View ?? Top.ContentView;

    static IEnumerable<View> Shown(View v)
    {
        if (v == null || v.Visibility != ViewStates.Visible) yield break;
        yield return v;
        if (v is ViewGroup g)
            foreach (var c in g.Children.ToList())
                foreach (var x in Shown(c)) yield return x;
    }

    static T Find<T>(string id, int n) where T : View
    {
        var found = Shown(Root).Where(v => v.Id != -1 && Platform.NameOf(v.Id).name == id).ToList();
        if (found.Count < n) throw new InvalidOperationException("no shown view " + id + (n > 1 ? " " + n : ""));
        return found[n - 1] as T ?? throw new InvalidOperationException(id + " is a " + found[n - 1].GetType().Name);
    }

    /// <summary>A tap: the view takes it if it has a handler, else its parent, up to a list row, which the list takes.</summary>
    static void Tap(string id, int n)
    {
        // On a map, the N-th marker.
        if (Find<View>(id, 1) is Android.Gms.Maps.MapView map) { map.Map.ClickMarker(map.Map.Markers[n - 1]); return; }
        for (View v = Find<View>(id, n); v != null; v = v.Parent)
        {
            if (!v.Enabled) return;
            if (v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down)) | v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up))) return;
            if (v.Parent is AdapterView list && list.PerformItemClick(v)) return;
        }
    }

    /// <summary>Scrolls a list to its end: its scroll listeners are told, as when the user flings it there.</summary>
    static void Scroll(View list)
    {
        if (list is Android.Support.V7.Widget.RecyclerView r) r.ScrollToEnd();
        else if (list is AbsListView l) l.ScrollToEnd();
        else throw new InvalidOperationException("not a list");
    }

    static void Back()
    {
        var dialog = Platform.Dialogs.LastOrDefault();
        if (dialog != null) { if (dialog.Cancelable) dialog.Dismiss(); return; }
        Top.OnBackPressed();
    }

    static void Menu(string id)
    {
        int itemId = id == "home" ? Android.Resource.Id.Home : Platform.IdOf("Id", id);
        var item = Top.OptionsMenu?.Items.FirstOrDefault(i => i.ItemId == itemId);
        if (id != "home" && (item == null || !item.IsVisible)) throw new InvalidOperationException("no menu item " + id);
        Top.SelectMenuItem(itemId);
    }

    static void Screen()
    {
        Console.WriteLine("screen: " + Top.GetType().Name);
        foreach (var dialog in Platform.Dialogs) Console.WriteLine("  dialog: " + dialog.Describe());
        Print(Root, 1);
        foreach (var item in Top.OptionsMenu?.Items.Where(i => i.IsVisible) ?? Enumerable.Empty<MenuItem>())
            Console.WriteLine("  menu " + Platform.NameOf(item.ItemId).name + " \"" + item.TitleFormatted + "\"");
    }

    static void Print(View v, int depth)
    {
        if (v == null || v.Visibility != ViewStates.Visible) return;
        var line = Describe(v);
        if (line != null) Console.WriteLine(new string(' ', depth * 2) + line);
        if (v is ViewGroup g)
        {
            int row = 0;
            bool list = IsList(g);
            foreach (var c in g.Children.ToList())
            {
                if (list) Console.WriteLine(new string(' ', depth * 2 + 2) + "[" + ++row + "]");
                Print(c, depth + (line != null ? 1 : 0) + (list ? 1 : 0));
            }
        }
    }

    /// <summary>A list whose children are its rows, numbered on the screen.</summary>
    static bool IsList(View v) => v is AdapterView || v is Android.Support.V7.Widget.RecyclerView;

    static string Describe(View v)
    {
        string id = v.Id > 0 ? Platform.NameOf(v.Id).name + " " : "";
        string text = v switch
        {
            EditText e => "\"" + e.Text + "\"" + (string.IsNullOrEmpty(e.Hint) ? "" : " hint=\"" + e.Hint + "\""),
            TextView t => string.IsNullOrEmpty(t.Text) ? (id == "" ? null : "") : "\"" + t.Text.Replace("\n", " ") + "\"",
            ImageView i => i.ImageSource == null ? (id == "" ? null : "") : "image=" + i.ImageSource,
            Android.Webkit.WebView w => "url=" + w.Url,
            Com.UniversalVideoViewLib.UniversalVideoView vv => "video=" + vv.VideoPath + (vv.IsPlaying ? " playing" : ""),
            Android.Gms.Maps.MapView m => "camera " + m.Map.CameraPosition.Target + string.Concat(m.Map.Markers.Select((k, i) => " [" + (i + 1) + "] " + k.Position)),
            ViewGroup l when IsList(l) => "(" + l.ChildCount + " items)",
            CalleZo.Droid.CirclePageIndicator p => "page " + (p.CurrentPage + 1) + "/" + p.PageCount,
            _ => id == "" ? null : ""
        };
        if (text == null) return null;
        if (v is CompoundButton cb && cb.Checked) text += " [checked]";
        if (!v.Enabled) text += " [disabled]";
        return string.Join(" ", new[] { id.Trim(), v.GetType().Name, text.Trim() }.Where(x => x != ""));
    }
}
