/*
 * Shows a web page inside a fragment: OnCreateView inflates the WebView layout, enables JavaScript
 * on its WebView and loads the url given to the constructor. An exception while finding the view
 * or loading it is logged, and the inflated view is returned either way.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace CalleZo.Droid
{
    /// <summary>
    /// Shows the page at the given url in a WebView.
    /// </summary>
    public class ApplicationDataFragment : BaseFragment
    {
        #region "Private member variables"
        private readonly string url;
        #endregion

        #region "Constructors"
        public ApplicationDataFragment(string url)
        {
            this.url = url;
        }
        #endregion

        #region "Overridden Methods"
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.WebView, null);
            try
            {
                var webView = view.FindViewById<WebView>(Resource.Id.WebView_Tos);
                webView.Settings.JavaScriptEnabled = true;
                webView.LoadUrl(url);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return view;
        }
        #endregion
    }
}
