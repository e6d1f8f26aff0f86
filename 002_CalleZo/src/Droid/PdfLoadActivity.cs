/*
 * Shows a PDF named by the launching intent inside a WebView, through the Google Docs viewer.
 * OnCreate reads the Path, Title and IsPdf extras and sets the title. It builds and adds the
 * WebView only when the network is up and IsPdf is true; otherwise the screen holds just the
 * toolbar. The nested Callback client keeps link navigation inside that WebView.
 */
using System;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Net.Http;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class PdfLoadActivity : BaseActivity
	{
		#region Variables
		Toolbar toolbar;
		LinearLayout lytLoader;
		#endregion

		#region Constructors

		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.pdfload_layout);
				toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
				var txt_toolbar_title = FindViewById<TextView>(Resource.Id.toolbar_title);
				txt_toolbar_title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
				SetUpActionBar();
				var lytParent = FindViewById<FrameLayout>(Resource.Id.linrBindData);
				lytLoader = FindViewById<LinearLayout>(Resource.Id.activityindicator);
				string path = this.Intent.GetStringExtra("Path");
				string title = this.Intent.GetStringExtra("Title");
				txt_toolbar_title.Text = title;
				// IsPdf defaults to false, so an intent without that extra never loads a document.
				if (Utils.IsNetworkAvailable && this.Intent.GetBooleanExtra("IsPdf", false))
				{
					var webView = new WebView(this);
					webView.Settings.JavaScriptEnabled = true;
					webView.Settings.PluginsEnabled = true;
					// CacheElseNetwork lets a page loaded earlier come from the cache before the
					// network is tried.
					webView.Settings.CacheMode = CacheModes.CacheElseNetwork;
					webView.Settings.SetAppCacheEnabled(true);
					webView.Settings.DomStorageEnabled = true;
					webView.SetWebViewClient(new Callback(this));
					// The path is percent-encoded so that characters such as ? and & stay inside
					// the url parameter instead of ending the viewer's query. A null path becomes
					// an empty parameter.
					string pdfUrl = "https://docs.google.com/gview?embedded=true&url=" + Uri.EscapeDataString(path ?? string.Empty);
					webView.LoadUrl(pdfUrl);
					// The WebView is created in code and added to the linrBindData frame at
					// runtime.
					lytParent.AddView(webView);
				}
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		public override void OnBackPressed()
		{
			try
			{
				base.OnBackPressed();
				this.Finish();
				Utils.ExitAnim(this);
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		#endregion

		#region override events
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;
			if (id == Android.Resource.Id.Home)
			{
				OnBackPressed();
				return true;
			}
			// Every menu item is reported as handled, so items other than Home do nothing.
			return true;
		}
		#endregion

		#region reguler methods

		void SetUpActionBar()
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
			catch (Exception e)
			{
				Utility.LogException(e);
			}
		}

		/// <summary>
		/// WebViewClient that loads followed links in the same WebView. Its page and error
		/// callbacks only defer to the base behavior, apart from logging in the request-based
		/// OnReceivedError.
		/// </summary>
		class Callback : WebViewClient
		{
			private Activity context;

			public Callback(Activity context)
			{
				this.context = context;
			}

			/// <summary>
			/// The request overload passes the URL on to the string overload. Returning true tells
			/// the WebView the load was handled here, so the link does not leave the activity.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
			{
				view.LoadUrl(request.Url.ToString());
				return ShouldOverrideUrlLoading(view, request.Url.ToString());
			}
			public override bool ShouldOverrideUrlLoading(WebView view, string url)
			{
				view.LoadUrl(url);
				return true;
			}

			public override void OnPageStarted(WebView view, string url, Bitmap favicon)
			{
			}
			public override void OnPageFinished(WebView view, string url)
			{
			}
			public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
			{
				try
				{
					base.OnReceivedError(view, request, error);
				}
				catch (Exception e)
				{
					Utility.LogException(e);
				}
			}

			public override void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
			{
				base.OnReceivedError(view, errorCode, description, failingUrl);
			}

			public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
			{
				base.OnReceivedHttpError(view, request, errorResponse);
			}

			public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
			{
				base.OnReceivedSslError(view, handler, error);
			}


		}

		#endregion
	}
}
