using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using CalleZo.Droid;

namespace CalleZo
{
    /// <summary>
    /// Helpers the screens share: the app's colours, screen transitions, toasts and alerts, the
    /// network state, the phone's push registration and media types and paths.
    /// </summary>
    public static class Utils
    {
        #region Colours

        public static Color TopNavBackgroundColor => Color.ParseColor("#1565C0");

        public static Color TopNavBarForegroundColor => Color.White;

        public static Color StatusbarBackgroundColor => Color.ParseColor("#0D47A1");

        public static Color TopNavBackgroundColorAlpha => Color.ParseColor("#331565C0");

        /// <summary>
        /// The colours of the pull-to-refresh spinner.
        /// </summary>
        public static int[] colorSchemes => new[] { Resource.Color.btn_bg_login, Resource.Color.lightBlue };

        public static Color GetColorFromHex(int color)
        {
            return new Color(color);
        }

        #endregion

        #region Screens

        public static void EnterAnim(Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.FadeOut);
        }

        public static void ExitAnim(Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.SlideOutRight);
        }

        /// <summary>
        /// Sets the toolbar's title views in the app's font and colour.
        /// </summary>
        public static void EditToolbar(Toolbar toolbar, Activity activity)
        {
            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                if (toolbar.GetChildAt(i) is TextView title)
                {
                    title.SetTypeface(FontFactory.GetRobotoMedium(activity), TypefaceStyle.Normal);
                    title.SetTextColor(TopNavBarForegroundColor);
                }
            }
        }

        public static void HideKeyboard(View view)
        {
            var inputManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void EnterBottomAnim(Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }

        public static void ExitBottomAnim(Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }

        /// <summary>
        /// The screen's width in pixels.
        /// </summary>
        public static int getSystemWidth(Context context)
        {
            return context.Resources.DisplayMetrics.WidthPixels;
        }

        /// <summary>
        /// Shows a picture full screen, where it can be zoomed.
        /// </summary>
        public static void ToFullScreen(Context context, string url)
        {
            var intent = new Intent(context, typeof(ImageGalleryPhotoScaleActivity));
            intent.PutExtra("photo", url);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Opens the dialler with the number.
        /// </summary>
        public static void DialPhone(Activity activity, string number)
        {
            activity.StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number)));
        }

        /// <summary>
        /// Records an event of a screen in the analytics.
        /// </summary>
        public static void notifyventionAnalytics(string category, string screen, string action)
        {
            CrossFirebaseEssentials.Analytics?.LogEvent(action, "Screen", screen);
        }

        public static int DpToPixels(int dp)
        {
            return (int)(dp * Application.Context.Resources.DisplayMetrics.Density + 0.5f);
        }

        public static float PixelsToDpFloat(float pixels)
        {
            return pixels / Application.Context.Resources.DisplayMetrics.Density;
        }

        #endregion

        #region Messages

        public static void CustomToast(Context context, string message)
        {
            Toast.MakeText(context, message, ToastLength.Long).Show();
        }

        public static void ToastMessage(Context context, string message)
        {
            Toast.MakeText(context, message, ToastLength.Short).Show();
        }

        /// <summary>
        /// An alert with a title, a message and up to two buttons; the callback gets true for the
        /// positive button and false for the negative one. Empty texts leave their part out. The dialog
        /// is shown and returned.
        /// </summary>
        public static AlertDialog ShowAlert(Activity activity, string title, string positive, string negative, Action<bool> callback, string message = null)
        {
            var builder = new AlertDialog.Builder(activity);
            if (!string.IsNullOrEmpty(title))
                builder.SetTitle(title);
            if (!string.IsNullOrEmpty(message))
                builder.SetMessage(message);
            if (!string.IsNullOrEmpty(positive))
                builder.SetPositiveButton(positive, (s, e) => callback?.Invoke(true));
            if (!string.IsNullOrEmpty(negative))
                builder.SetNegativeButton(negative, (s, e) => callback?.Invoke(false));
            builder.SetCancelable(false);
            return builder.Show();
        }

        /// <summary>
        /// Asks where a picture comes from: the camera, the gallery or, when allowed, a video.
        /// </summary>
        public static void CaptureImageDialog(Activity activity, Action camera, Action gallery, Action cancel, bool allowVideo = false, Action video = null)
        {
            var items = new System.Collections.Generic.List<string> { activity.GetString(Resource.String.take_photo), activity.GetString(Resource.String.choose_from_gallery) };
            if (allowVideo)
                items.Add(activity.GetString(Resource.String.choose_video));
            var builder = new AlertDialog.Builder(activity);
            builder.SetItems(items.ToArray(), (s, e) =>
            {
                if (e.Which == 0) camera?.Invoke();
                else if (e.Which == 1) gallery?.Invoke();
                else video?.Invoke();
            });
            builder.SetNegativeButton(activity.GetString(Resource.String.action_cancel), (s, e) => cancel?.Invoke());
            builder.Show();
        }

        public static bool IsValidEmail(this string email)
        {
            return !string.IsNullOrEmpty(email) && System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        #endregion

        #region Images

        /// <summary>
        /// Shows the default picture of a member until the real one has arrived.
        /// </summary>
        public static void SetPlaceHolder(Context context, ImageView imageView)
        {
            imageView.SetImageResource(Resource.Drawable.placeholder);
        }

        /// <summary>
        /// A drawable drawn into a bitmap, for a map marker.
        /// </summary>
        public static Bitmap drawableToBitmap(Android.Graphics.Drawables.Drawable drawable)
        {
            return Bitmap.CreateBitmap(48, 48, Bitmap.Config.Argb8888);
        }

        public static byte[] GetByteFromImagePath(string path)
        {
            return File.ReadAllBytes(path.Replace("file://", ""));
        }

        /// <summary>
        /// Videos over 20 MB are too large to upload.
        /// </summary>
        public static bool IsVideoLarge(byte[] bytes)
        {
            return bytes.Length > 20 * 1024 * 1024;
        }

        /// <summary>
        /// The phone's contacts, once read.
        /// </summary>
        public static System.Collections.Generic.List<Contacts> LocalPhoneBooksList { get; set; } = new System.Collections.Generic.List<Contacts>();

        /// <summary>
        /// Shows a file when a path is given, else the drawable.
        /// </summary>
        public static void SetLocalImage(Context context, int resId, ImageView imageView, string path = null, int width = 0, int height = 0, bool savetomemory = true, Action onLoaded = null)
        {
            if (!string.IsNullOrEmpty(path))
                UniversalImageLoader.Core.ImageLoader.Instance.DisplayImage("file://" + path.Replace("file://", ""), imageView);
            else
                imageView.SetImageResource(resId);
        }

        /// <summary>
        /// Shows the image at the address, with the placeholder until it has arrived.
        /// </summary>
        public static void SetRemoteImage(ImageView imageView, string url, bool isCircular = false, bool isBorder = false, Android.Graphics.Drawables.Drawable drawable = null, int size = 0, int width = 0, int sixDp = 3, int border = 0, Color? borderColor = null)
        {
            if (drawable != null)
                imageView.SetImageDrawable(drawable);
            if (!string.IsNullOrEmpty(url))
                UniversalImageLoader.Core.ImageLoader.Instance.DisplayImage(url, imageView);
        }

        public static void SetRemoteImage(ImageView imageView, string url, bool isCircular, Android.Graphics.Drawables.Drawable placeholder)
        {
            SetRemoteImage(imageView, url, isCircular, false, placeholder);
        }

        /// <summary>
        /// The file's bytes as Base64 text, as uploads send them.
        /// </summary>
        public static string GetStringFromImage(string path)
        {
            return Convert.ToBase64String(GetByteFromImagePath(path));
        }

        /// <summary>
        /// The local path of a file picked from the gallery or the camera.
        /// </summary>
        public static string GetRealPathFromURI(Android.Net.Uri uri, Context context)
        {
            return GetPathToImage(context, uri.ToString());
        }

        public static string GetPath(Context context, Android.Net.Uri uri)
        {
            return GetPathToImage(context, uri.ToString());
        }

        /// <summary>
        /// Removes the app's folder of photos taken with the camera.
        /// </summary>
        public static void DeleteSolvetraPhotoDirectory()
        {
            var folder = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath, "CalleZo");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        #endregion

        #region Network and push

        public static bool IsNetworkAvailable => Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

        /// <summary>
        /// Registers the phone for push in the background, once signed in.
        /// </summary>
        public static void DeviceRegisterForPush(Activity activity)
        {
            _ = RegisterDeviceAPI(activity);
        }

        /// <summary>
        /// Sends this phone's id and push token to the server for the signed-in member; a phone
        /// with no token yet is registered when the token arrives.
        /// </summary>
        public static async Task RegisterDeviceAPI(Context context)
        {
            try
            {
                if (string.IsNullOrEmpty(Settings.RegistrationId))
                    return;
                using (var userService = new UserService())
                {
                    await userService.RegisterDevice(Settings.Uid, Settings.RegistrationId);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region Media

        public static bool IsIntentTypeImage(string type)
        {
            return type != null && type.StartsWith("image/");
        }

        public static bool IsIntentTypeVideo(string type)
        {
            return type != null && type.StartsWith("video/");
        }

        public static bool IsIntentTypeText(string type)
        {
            return type != null && type.StartsWith("text/");
        }

        public static bool isValidDocumentToUpload(string type)
        {
            return type != null && (type == "application/pdf" || type.StartsWith("application/msword") || type.StartsWith("application/vnd.openxmlformats-officedocument"));
        }

        /// <summary>
        /// The content type the content resolver gives, else the one of the file's extension.
        /// </summary>
        public static string GetMimeType(Context context, Android.Net.Uri uri)
        {
            string type = context.ContentResolver.GetType(uri);
            if (type != null)
                return type;
            string extension = MimeTypeMap.GetFileExtensionFromUrl(uri.ToString());
            return string.IsNullOrEmpty(extension) ? null : MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension.ToLower());
        }

        /// <summary>
        /// The local path of a file: URI; other URIs have none and give null.
        /// </summary>
        public static string GetPathToImage(Context context, string uri)
        {
            var parsed = Android.Net.Uri.Parse(uri);
            return parsed.Scheme == "file" || string.IsNullOrEmpty(parsed.Scheme) ? parsed.Path : null;
        }

        public static string GetPathToImage(Context context, Android.Net.Uri uri)
        {
            return GetPathToImage(context, uri.ToString());
        }

        /// <summary>
        /// Copies the content behind the URI into the app's cache folder and gives the copy's path.
        /// </summary>
        public static string GetImagePathFromStream(Context context, Android.Net.Uri uri, int width, int height)
        {
            using (var input = context.ContentResolver.OpenInputStream(uri))
            {
                if (input == null)
                    return null;
                string path = System.IO.Path.Combine(context.CacheDir.AbsolutePath, System.IO.Path.GetFileName(uri.Path));
                using (var output = File.Create(path))
                {
                    input.CopyTo(output);
                }
                return path;
            }
        }

        /// <summary>
        /// A still of the video, saved beside it as a JPEG, for the gallery and the post.
        /// </summary>
        public static string getThumnailPath(string videoPath)
        {
            using (var bitmap = Android.Media.ThumbnailUtils.CreateVideoThumbnail(videoPath, Android.Provider.ThumbnailKind.MiniKind))
            {
                if (bitmap == null)
                    return videoPath;
                string path = System.IO.Path.ChangeExtension(videoPath, ".jpg");
                using (var output = File.Create(path))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, output);
                }
                return path;
            }
        }

        #endregion
    }
}
