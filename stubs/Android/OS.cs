// Stand-in of android.os: Bundle, Handler and Looper on the phone's main loop, Build.
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.OS
{
    public class BaseBundle : Java.Lang.Object
    {
        protected readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public ICollection<string> KeySet() => map.Keys;
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public object Get(string key) => map.TryGetValue(key, out var v) ? v : null;
        public void PutString(string key, string value) => map[key] = value;
        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
        public void PutInt(string key, int value) => map[key] = value;
        public int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is bool b ? b : defaultValue;
        public void PutLong(string key, long value) => map[key] = value;
        public long GetLong(string key, long defaultValue = 0) => Get(key) is long l ? l : defaultValue;
        public int Size() => map.Count;
        public bool IsEmpty => map.Count == 0;
    }

    public class Bundle : BaseBundle
    {
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.map) map[kv.Key] = kv.Value; }
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;
        public void PutAll(Bundle other) { foreach (var kv in other.map) map[kv.Key] = kv.Value; }
        internal Dictionary<string, object> Map => map;
    }

    public interface IParcelable { }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => MainLooper;
    }

    /// <summary>Posts run on the phone's main loop; delayed posts when the device has waited that long.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { Platform.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable runnable) { Platform.Post(runnable.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Platform.Post(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) { Platform.Post(runnable.Run, delayMillis); return true; }
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29 }

    public static class Build
    {
        public static string Manufacturer => "CalleZo";
        public static string Model => "Device";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";
        public static string DirectoryDownloads => "Download";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Platform.DataDir, "sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Platform.DataDir, "sdcard", type));
    }
}

namespace Android.OS
{
    public static class StrictMode
    {
        public static void SetVmPolicy(VmPolicy policy) { }
        public class VmPolicy : Java.Lang.Object
        {
            public class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.OS.Storage { public class StorageManager : Java.Lang.Object { } }
