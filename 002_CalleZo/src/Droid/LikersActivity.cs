/*
 * Shows the members who liked a post. OnCreate sets up the toolbar and list, then asks PostService
 * for the likers of the post whose id came in the "PostId" extra. On success it binds them to a
 * LikersAdapter; otherwise it shows a toast with the server's message or a network message. The
 * toolbar's home button goes back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    /// <summary>
    /// The members who liked a post ("PostId"), read from the server.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LikersActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        ListView lstLikers;

        /// <summary>
        /// True once the likers have been read; the adapter shows its rows from then on.
        /// </summary>
        public bool LoadComplete { get; private set; }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_likers);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                FindViewById<TextView>(Resource.Id.txtTitleToolbar).Text = Resources.GetString(Resource.String.title_likers);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SetDisplayHomeAsUpEnabled(true);
                lstLikers = FindViewById<ListView>(Resource.Id.lstLikers);

                using (var postService = new PostService())
                {
                    LoadingIndicator.Instance.Show(this);
                    // A missing "PostId" extra asks for post 0.
                    var response = await postService.GetLiker(Intent.GetIntExtra("PostId", 0));
                    LoadingIndicator.Instance.Dismiss();
                    // This is set before the answer is checked, so it is true even when the call
                    // failed.
                    LoadComplete = true;
                    // A successful answer with no Result still gets an adapter, over an empty
                    // list.
                    if (response != null && response.Status == StatusType.Success)
                        lstLikers.Adapter = new LikersAdapter(this, response.Result ?? new List<Likers>());
                    else
                        Utils.CustomToast(this, response?.ErrorMessage ?? Resources.GetString(Resource.String.network_connection_problem));
                }
            }
            catch (Exception ex)
            {
                // The indicator is dismissed here too, since an exception from the call skips the
                // dismiss above.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
