/*
 * Resolves an Android content or file Uri to a filesystem path where one can be found, and looks
 * up MIME types from a URL's extension. GetPath first handles document URIs on API 19 and later by
 * their provider authority: external storage, downloads or media. It then falls back to querying
 * the _data column for content URIs, or to the path of file URIs. GetDataColumn runs the
 * content-resolver query these branches share, and null means no path was found.
 */
using System;
using System.IO;

using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Webkit;
using Uri = Android.Net.Uri;

namespace CalleZo.Droid
{
    public class IOUtil
    {

        public static string GetPath(Context context, Uri uri)
        {
            // Document URIs exist only from API level 19, so the DocumentsContract checks are
            // skipped on older systems.
            bool isKitKat = (int)Build.VERSION.SdkInt >= 19;
            if (isKitKat && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (IsExternalStorageDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // Document ids look like type:rest, e.g. primary:DCIM/a.jpg becomes the
                    // external storage root plus /DCIM/a.jpg. Non-primary volumes fall through to
                    // the scheme checks below.
                    String[] split = docId.Split(':');
                    String type = split[0];

                    if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                    {
                        return (Android.OS.Environment.ExternalStorageDirectory + "/" + split[1]);
                    }
                }
                else if (IsDownloadsDocument(uri))
                {
                    string Id = DocumentsContract.GetDocumentId(uri);
                    // Some download ids carry the form raw:<path>; removing the 4-character prefix
                    // gives the path directly.
                    if (!string.IsNullOrEmpty(Id) && Id.StartsWith("raw:"))
                    {
                        return Id.Substring(4);
                    }
                    string[] contentUriPrefixesToTry = new string[]{
                            "content://downloads/public_downloads",
                            "content://downloads/my_downloads"
                    };
                    // Otherwise the id is parsed as a numeric row id and tried against each
                    // downloads base URI in turn. A non-numeric id or a failed query is swallowed
                    // and the next prefix is tried. If no prefix yields a path, control falls
                    // through to the scheme checks below.
                    foreach (string contentUriPrefix in contentUriPrefixesToTry)
                    {
                        try
                        {
                            Uri contentUri = ContentUris.WithAppendedId(Uri.Parse(contentUriPrefix), long.Parse(Id));
                            string path = GetDataColumn(context, contentUri, null, null);
                            if (path != null)
                            {
                                return path;
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                else if (IsMediaDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    string[] split = docId.Split(':');
                    string type = split[0];
                    // For a type other than image, video or audio, contentUri stays null and is
                    // still passed to GetDataColumn.
                    Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = MediaStore.Audio.Media.ExternalContentUri;
                    }

                    // Selects the media row whose _id equals the part after the colon, e.g.
                    // image:42 selects id 42.
                    string selection = "_id=?";
                    string[] selectionArgs = new string[] { split[1] };

                    return GetDataColumn(context, contentUri, selection, selectionArgs);
                }
            }

            // Any scheme starting with "content" is queried for its _data column directly.
            if (IsMediaStore(uri.Scheme))
            {
                return GetDataColumn(context, uri, null, null);
            }
            else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return uri.Path;
            }
            return null;
        }


        /**
            Media 
        */
        public static bool IsMediaStore(String scheme)
        {
            return scheme.StartsWith("content");
        }

        /// <summary>
        /// Queries only the _data column and reads the first row. Returns null when the cursor is
        /// null or empty, the column is absent, or the stored value is not an absolute path. The
        /// cursor is closed in finally on every path; exceptions are not caught and reach the
        /// caller.
        /// </summary>
        public static string GetDataColumn(Context context, Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;

            string column = "_data";
            string[] projection = { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);

                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndex(column);
                    if (index == -1)
                    {
                        return null;
                    }
                    string result = cursor.GetString(index);
                    if (result != null && !System.IO.Path.IsPathRooted(result))
                    {
                        return null;
                    }
                    return result;
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
            }
            return null;
        }

        public static bool IsExternalStorageDocument(Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool IsDownloadsDocument(Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        public static bool IsMediaDocument(Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// Derives the type only from the URL's extension through Android's MimeTypeMap; the result
        /// is null when the extension is not recognised.
        /// </summary>
        public static String GetMimeType(String url)
        {
            String type = null;
            String extension = MimeTypeMap.GetFileExtensionFromUrl(url);
            if (extension != null)
            {
                type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return type;
        }
    }

}
