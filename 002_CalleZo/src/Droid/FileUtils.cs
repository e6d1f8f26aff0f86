/*
 * Turns a content or file URI string into a filesystem path, using the current activity as the
 * context. On KitKat and later, document URIs are sorted by provider authority. External-storage
 * ids are split into a volume and a relative path. Downloads are resolved by display name, by raw
 * path or by a lookup in public downloads. Media ids are looked up in the matching MediaStore
 * table. Other content URIs are queried for their data column, and file URIs return their own
 * path. Any exception is logged and gives an empty string, while a query that finds no row gives
 * null.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Util;
using Java.IO;
using Java.Util;
using System;
using System.IO;
using System.Text;
using Plugin.CurrentActivity;

namespace CalleZo.Droid
{
    public class FileUtils
    {
        public static string GetPath(string contentUriStr)
        {
            // Returned when no branch matches or when anything throws.
            string path = string.Empty;
            var App = CrossCurrentActivity.Current.Activity;
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(contentUriStr);

                // DocumentProvider
                bool isKitKat = Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
                if (isKitKat && DocumentsContract.IsDocumentUri(App, uri))
                {
                    // ExternalStorageProvider
                    if (IsExternalStorageDocument(uri))
                    {
                        string docId = DocumentsContract.GetDocumentId(uri);
                        // A document id such as "primary:DCIM/a.jpg" splits into the volume
                        // "primary" and the relative path "DCIM/a.jpg".
                        string[] split = docId.Split(":");
                        string type = split[0];

                        if ("primary".Equals(type.ToLower()))
                        {
                            // This is for checking SD Card
                            if (split.Length > 1)
                            {
                                // With the id above, this yields the external storage directory
                                // followed by "/DCIM/a.jpg".
                                return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                            }
                            else
                            {
                                return Android.OS.Environment.ExternalStorageDirectory + "/";
                            }
                        }
                        else
                        {
                            // Any other volume keeps its whole id with colons turned into slashes,
                            // so "1234-ABCD:Music" becomes "storage/1234-ABCD/Music".
                            return "storage/" + docId.Replace(":", "/");
                        }
                    }
                    // DownloadsProvider
                    else if (IsDownloadsDocument(uri))
                    {

                        // Only the display name is read here, so the path assumes the file sits
                        // directly in the Download folder of external storage.
                        string fileName = GetFilePath(App, uri);
                        if (fileName != null)
                        {
                            return Android.OS.Environment.ExternalStorageDirectory + "/Download/" + fileName;
                        }

                        string id = DocumentsContract.GetDocumentId(uri);
                        // An id of the form "raw:/some/path" carries the path itself. That path is
                        // returned only when the file exists.
                        if (id.StartsWith("raw:", StringComparison.OrdinalIgnoreCase))
                        {
                            id = id.Replace("raw:", "");
                            Java.IO.File file = new Java.IO.File(id);
                            if (file.Exists())
                                return id;
                        }

                        // The remaining ids must be numeric. A non-numeric id makes Long.ValueOf
                        // throw, and the outer catch turns that into an empty result.
                        Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                            Android.Net.Uri.Parse("content://downloads/public_downloads"), Java.Lang.Long.ValueOf(id).LongValue());

                        return GetDataColumn(App, contentUri, null, null);
                    }
                    // MediaProvider
                    else if (IsMediaDocument(uri))
                    {
                        string docId = DocumentsContract.GetDocumentId(uri);
                        // A media id such as "image:42" gives the table type "image" and the row
                        // id "42", which the _id=? selection below uses. An id with no colon makes
                        // split[1] throw, which ends in the outer catch.
                        string[] split = docId.Split(":");
                        string type = split[0];

                        // Stays null when the type is not image, video or audio.
                        Android.Net.Uri contentUri = null;
                        if ("image".Equals(type.ToLower()))
                        {
                            contentUri = MediaStore.Images.Media.ExternalContentUri;
                        }
                        else if ("video".Equals(type.ToLower()))
                        {
                            contentUri = MediaStore.Video.Media.ExternalContentUri;
                        }
                        else if ("audio".Equals(type.ToLower()))
                        {
                            contentUri = MediaStore.Audio.Media.ExternalContentUri;
                        }

                        string selection = "_id=?";
                        string[] selectionArgs = new string[]
                        {
                            split[1]
                        };

                        return GetDataColumn(App, contentUri, selection, selectionArgs);
                    }
                }
                // MediaStore (and general)
                else if ("content".Equals(uri.Scheme.ToLower()))
                {
                    // Return the remote address
                    if (IsGooglePhotosUri(uri))
                        return uri.LastPathSegment;

                    // Any other content URI is asked directly for its data column.
                    return GetDataColumn(App, uri, null, null);
                }
                // File
                else if ("file".Equals(uri.Scheme.ToLower()))
                {
                    return uri.Path;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("FileUtils", ex.Message);
                System.Console.WriteLine(ex.Message);
            }

            return path;
        }

        private static string GetDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            // Only the MediaStore data column is requested, and only the first row is read.
            string column = MediaStore.MediaColumns.Data;
            string[] projection = {
            column
        };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                // Runs both after the return inside try and after a failed query, so an opened
                // cursor is closed either way. Exceptions still propagate to the catch in GetPath.
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        /// <summary>
        /// Returns only the display name from the first row, not a directory path, or null when the
        /// query finds no row.
        /// </summary>
        private static string GetFilePath(Context context, Android.Net.Uri uri)
        {
            ICursor cursor = null;
            string[] projection = {
            MediaStore.MediaColumns.DisplayName
        };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, null, null, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.DisplayName);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        private static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            // The authority checks are exact, case-sensitive string matches, and a null authority
            // gives false.
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        private static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        private static bool IsMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        private static bool IsGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }
    }
}
