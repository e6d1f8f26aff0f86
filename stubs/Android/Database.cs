// Stand-in of android.database and of the media store: the phone's gallery is the gallery/ folder of the
// device's data folder (images and videos), answered to content queries as cursor rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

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
                    // The description is ignored, and the title only starts the file name.
                    var folder = Path.Combine(Android.Host.Platform.DataDir, "gallery");
                    Directory.CreateDirectory(folder);
                    var file = Path.Combine(folder, title + "_" + DateTime.Now.Ticks + ".jpg");
                    using (var output = File.Create(file)) source.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, output);
                    return "file://" + file;
                }
            }
        }

        public static class MediaColumns
        {
            public const string Data = "_data";
            public const string DisplayName = "_display_name";
        }

        public static class Audio
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media");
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
                /// <summary>
                /// Always null here, whereas Android gives the video's thumbnail.
                /// </summary>
                public static Android.Graphics.Bitmap GetThumbnail(Android.Content.ContentResolver resolver, long id, VideoThumbnailKind kind, Android.Graphics.BitmapFactory.Options options) => null;
            }
        }

        static readonly string[] imageTypes = { ".jpg", ".jpeg", ".png", ".gif" };
        static readonly string[] videoTypes = { ".mp4", ".3gp", ".mov" };

        /// <summary>The gallery's images or videos, oldest first, with their path and an id.</summary>
        internal static Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection)
        {
            // Only image and video URIs get rows here; audio and thumbnail URIs give an empty
            // cursor, unlike Android.
            var cursor = new Android.Database.MatrixCursor(projection);
            string kind = uri.ToString();
            var types = kind.Contains("/images/") ? imageTypes : kind.Contains("/video/media") ? videoTypes : null;
            var folder = Path.Combine(Android.Host.Platform.DataDir, "gallery");
            if (types == null || !Directory.Exists(folder)) return cursor;
            // Ids restart at 1 in file-name order on each query, unlike the stable ids of
            // Android's media store.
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
    public class CoordinatorLayout : Android.Views.ViewGroup
    {
        public CoordinatorLayout(Android.Content.Context context) : base(context) { }
        public CoordinatorLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }

    public class BottomSheetDialog : Android.App.Dialog
    {
        public BottomSheetDialog(Android.Content.Context context) : base(context) { }
        /// <summary>
        /// The theme is ignored here, whereas Android applies it.
        /// </summary>
        public BottomSheetDialog(Android.Content.Context context, int theme) : base(context) { }
    }

    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;
        /// <summary>
        /// Each call makes a new, unattached behaviour, so a State set on one is not seen later;
        /// Android gives the behaviour held in the view's layout params.
        /// </summary>
        public static BottomSheetBehavior From(Android.Views.View view) => new BottomSheetBehavior();
        public int State { get; set; } = StateCollapsed;
        public int PeekHeight { get; set; }
    }

    public class AppBarLayout : Android.Widget.LinearLayout
    {
        public AppBarLayout(Android.Content.Context context) : base(context) { }
        public AppBarLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;
        /// <summary>
        /// Reports offset 0 whether expanding or collapsing; Android animates, and a collapsed bar
        /// reports a negative offset.
        /// </summary>
        public void SetExpanded(bool expanded) => OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, 0));

        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset) { AppBarLayout = appBarLayout; VerticalOffset = verticalOffset; }
            public AppBarLayout AppBarLayout { get; }
            public int VerticalOffset { get; }
        }
    }

    /// <summary>Tabs over a ViewPager: one tab for each page, titled by the pager's adapter; a tap on a tab shows its page.</summary>
    public class TabLayout : Android.Widget.LinearLayout
    {
        public TabLayout(Android.Content.Context context) : base(context) { }
        public TabLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        public int TabMode { get; set; }
        public int TabGravity { get; set; }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager pager)
        {
            // Tabs here don't follow later page or adapter changes, unlike Android's TabLayout.
            RemoveAllViews();
            for (int i = 0; i < pager.Adapter.Count; i++)
            {
                int page = i;
                var tab = new Android.Widget.TextView(Context) { Text = pager.Adapter.GetPageTitleFormatted(i)?.ToString(), Id = Android.Resource.Id.Text1 };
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
        /// <summary>
        /// The view and duration are ignored, and SetAction never runs its action; Android shows a
        /// bar with an action button.
        /// </summary>
        public static Snackbar Make(Android.Views.View view, string text, int duration) => new Snackbar(text);
        public Snackbar SetAction(string text, Action<Android.Views.View> action) => this;
        public void Show() => Android.Host.Platform.Show("snackbar: " + text);
    }
}

namespace Android.Provider
{
    /// <summary>The phone's contacts: contacts.json in the device's data folder, a list of
    /// {"Id", "Name", "Number", "Email", "Company"}, answered to contact queries as cursor rows.</summary>
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/contacts");
            public const string ContentType = "vnd.android.cursor.dir/contact";
            public static class InterfaceConsts { public const string Id = "_id"; public const string DisplayName = "display_name"; public const string PhotoThumbnailUri = "photo_thumb_uri"; }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data/phones");
                public const string Number = "data1";
                public static class InterfaceConsts { public const string ContactId = "contact_id"; public const string DisplayName = "display_name"; }
            }

            public static class Email
            {
                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data/emails");
                public const string Address = "data1";
                public static class InterfaceConsts { public const string ContactId = "contact_id"; }
            }

            public static class Organization
            {
                public const string Company = "data1";
            }
        }

        public static class Data
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data/organizations");
        }

        /// <summary>
        /// Only selectionArgs[0] is used, matched against each contact's id whatever the selection
        /// says; Android applies the selection itself.
        /// </summary>
        internal static Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs)
        {
            var cursor = new Android.Database.MatrixCursor(projection);
            var file = Path.Combine(Android.Host.Platform.DataDir, "contacts.json");
            if (!File.Exists(file)) return cursor;
            var contacts = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(file));
            string kind = uri.ToString(), only = null;
            // One picked contact: content://com.android.contacts/contacts/ID
            if (kind.StartsWith(Contacts.ContentUri + "/")) { only = kind.Substring(kind.LastIndexOf('/') + 1); kind = Contacts.ContentUri.ToString(); }
            foreach (var c in contacts)
            {
                string id = (string)c["Id"];
                if (selectionArgs != null && selectionArgs.Length > 0 && selectionArgs[0] != id) continue;
                if (only != null && only != id) continue;
                string data = kind.EndsWith("phones") ? (string)c["Number"] : kind.EndsWith("emails") ? (string)c["Email"] : kind.EndsWith("organizations") ? (string)c["Company"] : null;
                if (!kind.EndsWith("contacts") && string.IsNullOrEmpty(data)) continue;
                cursor.AddRow(projection.Select(col => col == "_id" || col == "contact_id" ? id : col == "display_name" ? (string)c["Name"] : col == "data1" ? data : (object)null).ToArray());
            }
            return cursor;
        }
    }
}
