// Stand-in of android.net (Uri, connectivity), android.provider, android.media and the Manifest's permission names.
using System;
using Android.Content;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri.text.TrimEnd('/') + "/" + pathSegment);
        public string Scheme { get { int i = text.IndexOf(':'); return i > 0 && i < 10 ? text.Substring(0, i) : null; } }
        public string Path
        {
            get
            {
                if (Scheme == null) return text;
                if (System.Uri.TryCreate(text, UriKind.Absolute, out var u)) return System.Uri.UnescapeDataString(u.AbsolutePath);
                return text.Substring(text.IndexOf(':') + 1);
            }
        }
        public string LastPathSegment => System.IO.Path.GetFileName(Path);
        public string Host => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.Host : null;
        public string Authority => Host;
        public string GetQueryParameter(string key) => System.Web.HttpUtility.ParseQueryString(new System.Uri(text).Query)[key];
        public override string ToString() => text;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        public const string ExtraNetworkInfo = "networkInfo";
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo(true);
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public NetworkInfo(bool connected) { IsConnected = connected; }
        public bool IsConnected { get; }
        public State GetState() => IsConnected ? State.Connected : State.Disconnected;
        public class State : Java.Lang.Object
        {
            public static readonly State Connected = new State();
            public static readonly State Disconnected = new State();
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The phone's id: made once and kept in the device's data folder.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                var file = System.IO.Path.Combine(Android.Host.Platform.DataDir, "android_id");
                if (!System.IO.File.Exists(file)) System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return System.IO.File.ReadAllText(file);
            }
        }
    }

    public static class BaseColumns
    {
        public const string Id = "_id";
    }

    public enum ThumbnailKind { MiniKind = 1, MicroKind = 3 }

    public static partial class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Media
{
    public static class ThumbnailUtils
    {
        /// <summary>A still of the video: here the video file's first bytes stand for its picture.</summary>
        public static Android.Graphics.Bitmap CreateVideoThumbnail(string path, Android.Provider.ThumbnailKind kind) =>
            System.IO.File.Exists(path) ? new Android.Graphics.Bitmap(96, 96, path, new byte[0]) : null;
    }

    /// <summary>A player for a media file; the stand-in reads no media, so a file plays for no time.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public static MediaPlayer Create(Android.Content.Context context, Android.Net.Uri uri) => new MediaPlayer();
        public int Duration => 0;
        public void Release() { }
        public void Stop() { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string CallPhone = "android.permission.CALL_PHONE";
        }
    }
}

namespace Android.Gms.Location.Places.UI
{
    /// <summary>Stand-in of Google's place picker: there is no picker, so no place comes back.</summary>
    public static class PlaceAutocomplete
    {
        public static IPlace GetPlace(Android.Content.Context context, Android.Content.Intent data) => null;
    }

    public interface IPlace
    {
        Java.Lang.ICharSequence AddressFormatted { get; }
    }
}
