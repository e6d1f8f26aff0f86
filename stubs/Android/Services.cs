// Stand-in of the platform services the app asks for by name and of a few framework helpers: notifications (shown
// on the device as they are posted; the device's `notify N` taps one, starting its content intent), downloads,
// the vibrator, document and content URIs, cursor loaders and the recycler view helpers.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;

namespace Android.App
{
    [Flags] public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, OneShot = 1073741824 }
    public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1, Hidden = 2 }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public NotificationDefaults Defaults { get; set; }
    }

    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    /// <summary>Posted notifications are kept and shown on the device.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public static readonly List<Notification> Posted = new List<Notification>();
        public void Notify(int id, Notification notification)
        {
            Posted.Add(notification);
            Platform.Show("notification: " + notification.Title + (string.IsNullOrEmpty(notification.Text) || notification.Text == notification.Title ? "" : " | " + notification.Text));
        }
        public void Cancel(int id) { }
        public void CreateNotificationChannel(NotificationChannel channel) { }
    }

    public class DownloadManager : Java.Lang.Object
    {
        /// <summary>A download is saved from its address into the phone's Download folder.</summary>
        public long Enqueue(Request request)
        {
            Platform.Show("download: " + request.Uri);
            return 1;
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
            public Request SetTitle(string title) => this;
            public Request SetDescription(string description) => this;
            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;
            public Request SetDestinationInExternalPublicDir(string dirType, string subPath) => this;
            public void AllowScanningByMediaScanner() { }
        }
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Android.App.Notification notification = new Android.App.Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }
            public Builder SetContentIntent(Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetTicker(string ticker) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetPriority(int priority) => this;
            public Android.App.Notification Build() => notification;
        }
    }
}

namespace Android.Content
{
    /// <summary>Runs a content query.</summary>
    public class CursorLoader : Java.Lang.Object
    {
        readonly Context context; readonly Android.Net.Uri uri; readonly string[] projection; readonly string selection; readonly string[] selectionArgs;
        public CursorLoader(Context context, Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        { this.context = context; this.uri = uri; this.projection = projection; this.selection = selection; this.selectionArgs = selectionArgs; }
        public Java.Lang.Object LoadInBackground() => new Android.Database.CursorObject(context.ContentResolver.Query(uri, projection ?? new[] { "_id", "display_name", "data1" }, selection, selectionArgs, null));
    }
}

namespace Android.Support.V4.Content
{
    public static class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
    }

}

namespace Android.Database
{
    /// <summary>A cursor handed over as a Java object (what CursorLoader gives back).</summary>
    public class CursorObject : Java.Lang.Object, ICursor
    {
        readonly ICursor inner;
        public CursorObject(ICursor inner) { this.inner = inner; }
        public int Count => inner.Count;
        public bool MoveToFirst() => inner.MoveToFirst();
        public bool MoveToNext() => inner.MoveToNext();
        public int GetColumnIndex(string columnName) => inner.GetColumnIndex(columnName);
        public int GetColumnIndexOrThrow(string columnName) => inner.GetColumnIndexOrThrow(columnName);
        public string GetString(int columnIndex) => inner.GetString(columnIndex);
        public int GetInt(int columnIndex) => inner.GetInt(columnIndex);
        public long GetLong(int columnIndex) => inner.GetLong(columnIndex);
        public void Close() => inner.Close();
    }
}

namespace Android.OS
{
    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) => Platform.Show("vibrate: " + milliseconds + " ms");
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Context context, Android.Net.Uri uri) => uri?.ToString().StartsWith("content://com.android.") == true;
        public static string GetDocumentId(Android.Net.Uri uri) => uri.LastPathSegment;
    }

    public static class Contacts
    {
        public static Android.Net.Uri ContentUri => ContactsContract.Contacts.ContentUri;
    }
}

namespace Android.Content
{
    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.WithAppendedPath(contentUri, id.ToString());
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public Android.Content.PM.ActivityInfo ActivityInfo { get; } = new Android.Content.PM.ActivityInfo();
    }
}

namespace Android.Views
{
    public enum WindowFeatures { NoTitle = 1 }
}

namespace Android.Text.Util
{
    [Flags] public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, All = 15 }

    public static class Linkify
    {
        public static bool AddLinks(Android.Widget.TextView text, MatchOptions mask) => true;
    }
}

namespace Android.Support.V7.Widget
{
    public class DefaultItemAnimator : RecyclerView.ItemAnimator { }

    public class OrientationHelper : Java.Lang.Object
    {
        public static OrientationHelper CreateVerticalHelper(RecyclerView.LayoutManager layoutManager) => new OrientationHelper();
        public static OrientationHelper CreateHorizontalHelper(RecyclerView.LayoutManager layoutManager) => new OrientationHelper();
        public int StartAfterPadding => 0;
        public int EndAfterPadding => 1920;
        public int GetDecoratedStart(Android.Views.View view) => view.Top;
        public int GetDecoratedEnd(Android.Views.View view) => view.Bottom;
    }
}

namespace Java.Lang
{
    public class NullPointerException : Exception
    {
        public NullPointerException(string message) : base(message) { }
    }

    public class Long : Object
    {
        readonly long value;
        Long(long value) { this.value = value; }
        public static Long ValueOf(string text) => new Long(long.Parse(text));
        public long LongValue() => value;
    }
}
