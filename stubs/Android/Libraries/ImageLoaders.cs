// Stand-ins of the UniversalImageLoader and Picasso image libraries: the image is read from its file or fetched
// over HTTP, and the view then shows it.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Host;
using Android.Widget;

namespace ImageLoading
{
    static class Fetch
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        /// <summary>Reads the image and sets the view's source when it has arrived; a missing image leaves the fallback.</summary>
        public static void Into(string uri, ImageView view, int fallback = 0)
        {
            if (string.IsNullOrEmpty(uri)) { if (fallback != 0) view.SetImageResource(fallback); return; }
            if (fallback != 0) view.SetImageResource(fallback);
            Task.Run(async () =>
            {
                try
                {
                    if (uri.StartsWith("http")) await http.GetByteArrayAsync(uri);
                    else if (!File.Exists(uri.Replace("file://", ""))) return;
                    Platform.Post(() => view.ImageSource = uri);
                }
                catch (Exception ex) { Android.Util.Log.Warn("ImageLoader", uri + ": " + ex.Message); }
            });
        }
    }
}

namespace UniversalImageLoader.Core
{
    public class ImageLoaderConfiguration
    {
        public class Builder
        {
            public Builder(Context context) { }
            public Builder ThreadPriority(int priority) => this;
            public Builder DenyCacheImageMultipleSizesInMemory() => this;
            public Builder DiskCacheFileNameGenerator(UniversalImageLoader.Cache.Disc.Naming.IFileNameGenerator generator) => this;
            public Builder DiskCacheExtraOptions(int maxWidth, int maxHeight, Java.Lang.Object processor) => this;
            public Builder DiskCacheSize(int size) => this;
            public ImageLoaderConfiguration Build() => new ImageLoaderConfiguration();
        }
    }

    public class DisplayImageOptions
    {
        internal int Fallback;
        public class Builder
        {
            readonly DisplayImageOptions options = new DisplayImageOptions();
            public Builder ShowImageOnLoading(int res) { options.Fallback = res; return this; }
            /// <summary>
            /// The empty-URI and failure images are ignored in this stub, while
            /// UniversalImageLoader shows them in those cases; here an empty URI or a failed load
            /// leaves the loading image from ShowImageOnLoading.
            /// </summary>
            public Builder ShowImageForEmptyUri(int res) => this;
            public Builder ShowImageOnFail(int res) => this;
            public Builder CacheInMemory(bool flag) => this;
            public Builder CacheOnDisk(bool flag) => this;
            public Builder ConsiderExifParams(bool flag) => this;
            public Builder ResetViewBeforeLoading(bool flag) => this;
            public Builder ImageScaleType(UniversalImageLoader.Core.Assist.ImageScaleType type) => this;
            public Builder BitmapConfig(Android.Graphics.Bitmap.Config config) => this;
            public Builder Displayer(Java.Lang.Object displayer) => this;
            public DisplayImageOptions Build() => options;
        }
    }

    public class ImageLoader
    {
        public static ImageLoader Instance { get; } = new ImageLoader();
        public bool IsInited { get; private set; }
        public void Init(ImageLoaderConfiguration configuration) => IsInited = true;
        public void HandleSlowNetwork(bool handle) { }
        /// <summary>
        /// This stub displays images without Init having been called, whereas UniversalImageLoader
        /// throws when it has not been initialised.
        /// </summary>
        public void DisplayImage(string uri, ImageView view) => ImageLoading.Fetch.Into(uri, view);
        public void DisplayImage(string uri, ImageView view, DisplayImageOptions options) => ImageLoading.Fetch.Into(uri, view, options?.Fallback ?? 0);
        /// <summary>
        /// An ImageLoadingListener's Complete runs at once with a 1x1 bitmap, before the image has
        /// arrived and even if loading then fails; the library calls its callbacks only when
        /// loading ends.
        /// </summary>
        public void DisplayImage(string uri, ImageView view, DisplayImageOptions options, Listener.IImageLoadingListener listener)
        {
            DisplayImage(uri, view, options);
            (listener as Listener.ImageLoadingListener)?.Complete?.Invoke(uri, view, new Android.Graphics.Bitmap(1, 1, uri));
        }
        public void ClearMemoryCache() { }
    }
}

namespace UniversalImageLoader.Core.Assist
{
    public enum ImageScaleType { None, NoneSafe, InSamplePowerOf2, InSampleInt, Exactly, ExactlyStretched }
}

namespace UniversalImageLoader.Core.Listener
{
    public interface IImageLoadingListener { }
    public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener { }

    /// <summary>A listener made of callbacks: loaded, started, failed, cancelled.</summary>
    public class ImageLoadingListener : Java.Lang.Object, IImageLoadingListener
    {
        public ImageLoadingListener(Action<string, Android.Views.View, Android.Graphics.Bitmap> complete, Action<string, Android.Views.View> started,
            Action<string, Android.Views.View, Java.Lang.Object> failed, Action<string, Android.Views.View> cancelled) { Complete = complete; }
        public Action<string, Android.Views.View, Android.Graphics.Bitmap> Complete { get; }
    }
}

namespace UniversalImageLoader.Cache.Disc.Naming
{
    public interface IFileNameGenerator { string Generate(string imageUri); }
    public class Md5FileNameGenerator : IFileNameGenerator
    {
        public string Generate(string imageUri) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(imageUri)));
    }
}

namespace Square.Picasso
{
    public class Picasso
    {
        public static Picasso With(Context context) => new Picasso();
        public RequestCreator Load(string path) => new RequestCreator(path);
        public RequestCreator Load(int resourceId) => new RequestCreator(null) { Resource = resourceId };
    }

    public interface ITransformation
    {
        Android.Graphics.Bitmap Transform(Android.Graphics.Bitmap source);
        string Key { get; }
    }

    public class RequestCreator
    {
        readonly string path;
        int placeholder;
        internal int Resource;
        public RequestCreator(string path) { this.path = path; }
        public RequestCreator Placeholder(int res) { placeholder = res; return this; }
        /// <summary>
        /// Error images, resizing, cropping and transformations are ignored here, whereas Picasso
        /// applies them when the image loads.
        /// </summary>
        public RequestCreator Error(int res) => this;
        public RequestCreator Resize(int width, int height) => this;
        public RequestCreator CenterCrop() => this;
        public RequestCreator CenterInside() => this;
        public RequestCreator Fit() => this;
        public RequestCreator Transform(ITransformation transformation) => this;
        public RequestCreator SkipMemoryCache() => this;
        public void Into(ImageView view)
        {
            if (Resource != 0) view.SetImageResource(Resource);
            else ImageLoading.Fetch.Into(path, view, placeholder);
        }
    }
}
