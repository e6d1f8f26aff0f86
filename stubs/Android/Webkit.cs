// Stand-in of android.webkit: a WebView keeps the address it was asked to load and tells its client that the
// page started and finished; MimeTypeMap knows the common file types.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum CacheModes { Default = -1, NoCache = 2, CacheElseNetwork = 1 }
    public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8 }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool PluginsEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool AllowFileAccess { get; set; }
        public CacheModes CacheMode { get; set; }
        public void SetAppCacheEnabled(bool flag) { }
        public void SetSupportZoom(bool flag) { }
    }

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        WebViewClient client;
        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void SetWebChromeClient(WebChromeClient client) { }

        /// <summary>
        /// Android's WebView fetches the page and reports its start asynchronously, but this stub
        /// loads nothing: OnPageStarted runs inside the call, OnPageFinished is posted, and no
        /// errors are ever reported.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            client?.OnPageStarted(this, url, null);
            Platform.Post(() => client?.OnPageFinished(this, url));
        }

        /// <summary>
        /// The data and encoding are ignored: Android renders the given content, while this stub
        /// only loads "data:" followed by the MIME type.
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType);
        /// <summary>
        /// Always false, where Android reports whether back history exists.
        /// </summary>
        public bool CanGoBack() => false;
        public void GoBack() { }
        public void StopLoading() { }
    }

    public interface IWebResourceRequest { Android.Net.Uri Url { get; } }
    public class WebResourceError : Java.Lang.Object { public string Description { get; set; } }
    public class WebResourceResponse : Java.Lang.Object { public int StatusCode { get; set; } }
    public class SslErrorHandler : Java.Lang.Object { public void Proceed() { } public void Cancel() { } }
    public class WebChromeClient : Java.Lang.Object { }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();
        /// <summary>
        /// Only ten extensions are known here; Android's map covers far more types.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" }, { "gif", "image/gif" },
            { "mp4", "video/mp4" }, { "3gp", "video/3gpp" }, { "mov", "video/quicktime" }, { "pdf", "application/pdf" },
            { "txt", "text/plain" }, { "doc", "application/msword" }
        };
        public static string GetFileExtensionFromUrl(string url)
        {
            var path = (url ?? "").Split('?', '#')[0];
            int dot = path.LastIndexOf('.');
            return dot < 0 || dot < path.LastIndexOf('/') ? "" : path.Substring(dot + 1);
        }
        public string GetMimeTypeFromExtension(string extension) => types.TryGetValue(extension ?? "", out var t) ? t : null;
        public string GetExtensionFromMimeType(string mimeType) { foreach (var kv in types) if (kv.Value == mimeType) return kv.Key; return null; }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object { }
}
