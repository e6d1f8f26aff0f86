/*
 * Shows a web page in a WebView, with the address from the "Path" intent extra and the toolbar
 * text from "Title". JavaScript is enabled, and the page loads only when the network is available.
 * A nested WebViewClient shows the loader while a page loads, hides it when the page finishes, and
 * keeps followed links inside the WebView.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class WebViewActivity : BaseActivity
    {
        #region "Private member variables"
        private Toolbar toolbar;
        private WebView WebView_Tos;
        private string strPath;
        private string title;
        /// <summary>
        /// Shown at start and toggled by Callback as each page starts and finishes loading.
        /// </summary>
        public LinearLayout lytLoader;
        private TextView txtTitleToolbar;
        #endregion
        #region "Overridden Methods"
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.WebView);
                toolbar = FindViewById<Toolbar>(Resource.Id.homeToolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitle);
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                WebView_Tos = FindViewById<WebView>(Resource.Id.WebView_Tos);
                lytLoader = FindViewById<LinearLayout>(Resource.Id.lytLoader);
                lytLoader.Visibility = ViewStates.Visible;
                WebView_Tos.Settings.JavaScriptEnabled = true;

                strPath = Intent.GetStringExtra("Path");
                title = Intent.GetStringExtra("Title");
                SetUpActionBar();

                txtTitleToolbar.Text = title;
                WebView_Tos.Settings.JavaScriptEnabled = true;
                WebView_Tos.SetWebViewClient(new Callback(this));
                // Offline, nothing is loaded and the loader is hidden, so the screen shows only
                // the toolbar and an empty WebView.
                if (Utils.IsNetworkAvailable)
                {
                    if (strPath.Contains("http"))
                    {
                        WebView_Tos.LoadUrl(strPath);
                    }
                    else
                    {
                        WebView_Tos.LoadUrl("http://" + strPath);
                    }
                }
                else
                {
                    lytLoader.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Home closes the screen. Every other item is also reported as handled, and the base class
        /// never sees it.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                // here we are closing existing activity.
                OnBackPressed();

                return true;
            }
            return true;
        }
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
        #region "Methods"
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
        #region "Class Events"
        /// <summary>
        /// Keeps navigation inside the WebView and drives the activity's loader. It holds the
        /// activity it was created with.
        /// </summary>
        private class Callback : WebViewClient
        {
            private Activity context;

            #region "Constructors"
            public Callback(Activity context)
            {
                this.context = context;
            }
            #endregion
            #region "Override Methods"
            /// <summary>
            /// Returning false lets the WebView load the clicked link itself instead of passing it
            /// to another app.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                return false;
            }
            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                try
                {
                    base.OnPageStarted(view, url, favicon);
                    // The type check guards the cast, so a context other than WebViewActivity just
                    // skips the loader update.
                    if (this.context is WebViewActivity)
                    {
                        (context as WebViewActivity).lytLoader.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
            /// <summary>
            /// Hides the loader once each page finishes, including pages reached through links
            /// followed in the WebView.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                    if (this.context is WebViewActivity)
                    {
                        (context as WebViewActivity).lytLoader.Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
            #endregion
        }
        #endregion
    }
}
