// Stand-in of android.database and of the media store: the phone's gallery is the gallery/ folder of the
// device's data folder (images and videos), answered to content queries as cursor rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        void Close();
    }

    /// <summary>Rows held in memory.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;
        public MatrixCursor(string[] columns) { this.columns = columns; }
        public void AddRow(object[] row) => rows.Add(row);
        public int Count => rows.Count;
        public bool MoveToFirst() { position = 0; return rows.Count > 0; }
        public bool MoveToNext() { position++; return position < rows.Count; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public int GetColumnIndexOrThrow(string columnName) { int i = GetColumnIndex(columnName); if (i < 0) throw new ArgumentException(columnName); return i; }
        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();
        public int GetInt(int columnIndex) => Convert.ToInt32(rows[position][columnIndex]);
        public long GetLong(int columnIndex) => Convert.ToInt64(rows[position][columnIndex]);
        public void Close() { }
    }
}

namespace Android.Provider
{
    public enum VideoThumbnailKind { MiniKind = 1, MicroKind = 3 }

    public static partial class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
                public static class InterfaceConsts { public const string Data = "_data"; public const string Id = "_id"; public const string DisplayName = "_display_name"; }

                /// <summary>Saves the picture into the gallery folder and gives its address.</summary>
                public static string InsertImage(Android.Content.ContentResolver resolver, Android.Graphics.Bitmap source, string title, string description)
                {
                    var folder = Path.Combine(Android.Host.Platform.DataDir, "gallery");
                    Directory.CreateDirectory(folder);
                    var file = Path.Combine(folder, title + "_" + DateTime.Now.Ticks + ".jpg");
                    using (var output = File.Create(file)) source.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, output);
                    return "file://" + file;
                }
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
                public static class InterfaceConsts { public const string Data = "_data"; public const string Id = "_id"; public const string MiniThumbMagic = "mini_thumb_magic"; public const string Duration = "duration"; }
            }

            public static class Thumbnails
            {
                public const string Data = "_data";
                public const string VideoId = "video_id";
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/thumbnails");
                public static Android.Graphics.Bitmap GetThumbnail(Android.Content.ContentResolver resolver, long id, VideoThumbnailKind kind, Android.Graphics.BitmapFactory.Options options) => null;
            }
        }

        static readonly string[] imageTypes = { ".jpg", ".jpeg", ".png", ".gif" };
        static readonly string[] videoTypes = { ".mp4", ".3gp", ".mov" };

        /// <summary>The gallery's images or videos, oldest first, with their path and an id.</summary>
        internal static Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection)
        {
            var cursor = new Android.Database.MatrixCursor(projection);
            string kind = uri.ToString();
            var types = kind.Contains("/images/") ? imageTypes : kind.Contains("/video/media") ? videoTypes : null;
            var folder = Path.Combine(Android.Host.Platform.DataDir, "gallery");
            if (types == null || !Directory.Exists(folder)) return cursor;
            int id = 1;
            foreach (var file in Directory.GetFiles(folder).OrderBy(f => f).Where(f => types.Contains(Path.GetExtension(f).ToLower())))
            {
                cursor.AddRow(projection.Select(c => c == "_id" ? (object)id : c == "_data" ? file : c == "_display_name" ? Path.GetFileName(file) : null).ToArray());
                id++;
            }
            return cursor;
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>Tabs over a ViewPager: one tab for each page, titled by the pager's adapter; a tap on a tab shows its page.</summary>
    public class TabLayout : Android.Widget.LinearLayout
    {
        public TabLayout(Android.Content.Context context) : base(context) { }
        public TabLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        public int TabMode { get; set; }
        public int TabGravity { get; set; }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager pager)
        {
            RemoveAllViews();
            for (int i = 0; i < pager.Adapter.Count; i++)
            {
                int page = i;
                var tab = new Android.Widget.TextView(Context) { Text = pager.Adapter.GetPageTitleFormatted(i)?.ToString() };
                tab.Click += (s, e) => pager.CurrentItem = page;
                AddView(tab);
            }
        }

        public Tab GetTabAt(int index) => index < ChildCount ? new Tab((Android.Widget.TextView)GetChildAt(index)) : null;

        public class Tab : Java.Lang.Object
        {
            readonly Android.Widget.TextView view;
            internal Tab(Android.Widget.TextView view) { this.view = view; }
            public Tab SetText(string text) { view.Text = text; return this; }
        }

        public void SetSelectedTabIndicatorColor(int color) { }
        public void SetTabTextColors(int normal, int selected) { }
    }

    public class Snackbar : Java.Lang.Object
    {
        public const int LengthShort = -1;
        public const int LengthLong = 0;
        readonly string text;
        Snackbar(string text) { this.text = text; }
        public static Snackbar Make(Android.Views.View view, string text, int duration) => new Snackbar(text);
        public Snackbar SetAction(string text, Action<Android.Views.View> action) => this;
        public void Show() => Android.Host.Platform.Show("snackbar: " + text);
    }
}
