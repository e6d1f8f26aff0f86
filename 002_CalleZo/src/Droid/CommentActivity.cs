/*
 * Shows a post's comments and lets the user add one. OnCreate reads the post from the "Post"
 * intent extra as JSON, shows its stored comment count and awaits LoadAPI(FirstTime). LoadAPI
 * fetches comments from PostService and merges them into commentList, skipping duplicate
 * PostCommentIds. BindData then sorts the list by UpdatedDate and pushes it into the recycler
 * adapter. After the first successful load, a 2-second timer refreshes the count label and calls
 * LoadAPI(PullToRefresh) when no request is running. IsApiInProgress is the shared guard between
 * the timer and the load path, and RunOnUiThread handles all view work.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using System.Timers;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Graphics;
using System.Collections.Generic;
using Newtonsoft.Json;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.App;
namespace CalleZo.Droid
{
	[Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class CommentActivity : BaseActivity
	{
		/// <summary>
		/// Created by SetTimer after the first successful load; both OnResume and OnPause stop it
		/// and set it to null.
		/// </summary>
		private Timer timer;
		private Android.Support.V7.Widget.Toolbar toolbar;
		EditText edtComment;
		TextView txtSendIcon;
		Post Post = new Post();
        /// <summary>
        /// True while a PostService request is awaited; timer ticks and LoadAPI check it so no
        /// second request starts during that time.
        /// </summary>
        bool IsApiInProgress;
        private RecyclerView recyclerView;
        private LinearLayoutManager manager;
        /// <summary>
        /// Holds commentList's size before the last LoadMore merge, and only the LoadMore branch
        /// updates it; BindData compares it with the current size to decide whether to rebuild the
        /// adapter.
        /// </summary>
        public int previousCount;
        /// <summary>
        /// Starts null and is created lazily in LoadAPI; it may be replaced wholesale on a
        /// FirstTime load and on every BindData sort.
        /// </summary>
        List<CommentModel> commentList;
        TextView listCommentCountTxtView;
        private CommentsRecyclerAdapter commentRecyclerAdapter;
        private LinearLayout lytLoader;
        private LinearLayout lyt_EmptyView;
        private TextView txt_EmptyView;
        private TextView txt_EmptyViewIcon;
        private TextView txtTitleToolbar;

        protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			try
			{
				SetContentView(Resource.Layout.CommentListScreen);
				toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                listCommentCountTxtView = FindViewById<TextView>(Resource.Id.txtComment_Title);
                listCommentCountTxtView.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtSendIcon = FindViewById<TextView>(Resource.Id.txtSendIcon);
				txtSendIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtSendIcon.SetTextColor(Utils.TopNavBackgroundColorAlpha);
                txtSendIcon.Text = Strings.GetString("Send");

                edtComment = FindViewById<EditText>(Resource.Id.edtComment);
				edtComment.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                manager = new LinearLayoutManager(this);

                recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
                recyclerView.SetLayoutManager(manager);
                lytLoader = FindViewById<LinearLayout>(Resource.Id.lytLoader);
                // The loader stays visible until BindData or an empty-state branch in LoadAPI
                // hides it.
                lytLoader.Visibility = ViewStates.Visible;

                lyt_EmptyView = FindViewById<LinearLayout>(Resource.Id.lyt_EmptyView);
                txt_EmptyView = FindViewById<TextView>(Resource.Id.txt_EmptyView);
                txt_EmptyViewIcon = FindViewById<TextView>(Resource.Id.txt_EmptyViewIcon);
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txt_EmptyView.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txt_EmptyViewIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);

                txt_EmptyView.Text = this.Resources.GetString(Resource.String.lbl_comments_not_available);
                txt_EmptyView.SetTextColor(Utils.TopNavBackgroundColor);
                txt_EmptyViewIcon.SetTextColor(Utils.TopNavBackgroundColor);
                txt_EmptyViewIcon.Text = Strings.GetString("Comments");

                Post = JsonConvert.DeserializeObject<Post>(Intent.GetStringExtra("Post"));
                if(Post!=null)
                {
                    // Counts above 1 use the plural label and 0 or 1 use the singular one; for
                    // example, 1 gives "1 " followed by lbl_comment.
                    if(Post.CommentCount >1)
                    {
                        listCommentCountTxtView.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.lbl_comments), Post.CommentCount.ToString());
                    }
                    else
                    {
                        listCommentCountTxtView.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.lbl_comment), Post.CommentCount.ToString());
                    }
                }
                SetUpActionBar();

                // The first server load comes from here; its FirstTime branch is what starts the
                // polling timer.
                await LoadAPI(APIGetType.FirstTime);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}


        /// <summary>
        /// Picks a time cursor from the current list by request type, asks PostService for comments
        /// relative to it, and merges the result. It then always asks BindData to redraw on the UI
        /// thread, even when the request was skipped because another one was running.
        /// </summary>
        public async System.Threading.Tasks.Task LoadAPI(APIGetType getType)
        {
            try
            {
                // Offline, the comments embedded in the intent's Post are copied into fresh
                // CommentModel objects. When the post has none, or there is no post, the empty
                // view is shown and the method returns early.
                if (Utils.IsNetworkAvailable==false)
                {
                    if (Post != null)
                    {
                        if (Post.CommentList.Count > 0)
                        {
                            commentList = new List<CommentModel>();
                            for (int i = 0; i < Post.CommentList.Count; i++)
                            {
                                CommentModel modelComment = new CommentModel();
                                modelComment.PostCommentId = Post.CommentList[i].PostCommentId;
                                modelComment.PostId = Post.CommentList[i].PostId;
                                modelComment.Comment = Post.CommentList[i].Comment;
                                modelComment.UpdatedDate = Post.CommentList[i].UpdatedDate;
                                modelComment.By = Post.CommentList[i].By;
                                commentList.Add(modelComment);
                            }
                            lytLoader.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            lytLoader.Visibility = ViewStates.Gone;
                            lyt_EmptyView.Visibility = ViewStates.Visible;
                            listCommentCountTxtView.Visibility = ViewStates.Gone;
                            return;
                        }
                    }
                    else
                    {
                        lytLoader.Visibility = ViewStates.Gone;
                        lyt_EmptyView.Visibility = ViewStates.Visible;
                        listCommentCountTxtView.Visibility = ViewStates.Gone;
                        return;
                    }
                }
                // Ensures the list exists before the Min, Max and Count calls below.
                if (commentList == null)
                {
                    commentList = new List<CommentModel>();
                }
                
                // Checked and set without locking; the flag is reset only after the service call
                // and merge complete.
                if (!IsApiInProgress)
                {
                    IsApiInProgress = true;
                    using (var objPostService = new PostService())
                    {
						// DateTime.MinValue is sent for FirstTime, or when the list is empty. With
						// comments dated 10:00 and 10:05, LoadMore sends 10:00 (the oldest) and
						// PullToRefresh sends 10:05 (the newest).
						DateTime refreshTime = DateTime.MinValue;
                        switch (getType)
                        {
                            case APIGetType.LoadMore:
                                if(commentList.Count > 0)
                                {
                                    refreshTime = commentList.Min(x => x.UpdatedDate);
                                }
                                break;
                            case APIGetType.PullToRefresh:
                                if (commentList.Count > 0)
                                {
                                    refreshTime = commentList.Max(x => x.UpdatedDate);
                                }
                                break;
                        }

                        var result = await objPostService.GetComment(Post.PostId, getType, refreshTime);
                        
                        if (result != null)
                        {
                            switch (getType)
                            {
                                // Drops results whose PostCommentId is already in the list before
                                // appending. For example, a list with ids 1 and 2 and a result of
                                // 2 and 3 appends only 3, and previousCount becomes 2.
                                case APIGetType.LoadMore:
                                    previousCount = commentList.Count;
                                    result = result.Where(x => commentList.All(x1 => x1.PostCommentId != x.PostCommentId)).ToList();
                                    previousCount = commentList.Count;
                                    commentList.AddRange(result);
                                    break;
                                // New comments are also filtered by PostCommentId and put at the
                                // front; the position is only temporary because BindData re-sorts
                                // by UpdatedDate.
                                case APIGetType.PullToRefresh:
                                    result = result.Where(x => !commentList.Any(x1 => x1.PostCommentId == x.PostCommentId)).ToList();
                                    if (result != null && result.Count > 0)
                                    {
                                        commentList.InsertRange(0, result);
                                    }
                                    break;
                                // FirstTime replaces the list with the server result, discarding
                                // any offline copy, and starts polling; a timer failure is logged
                                // without aborting the load.
                                case APIGetType.FirstTime:
                                    commentList = result;
                                    try
                                    {
                                        SetTimer();
                                    }
                                    catch (Exception exc)
                                    {
                                        Utility.LogException(exc);
                                    }
                                    break;
                            }
                        }
                    }
                    IsApiInProgress = false;
                }
               
                // LoadAPI may run on the timer's thread, so the view update is posted to the UI
                // thread.
                RunOnUiThread(() =>
                {
                    BindData();
                });
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Sorts ascending by UpdatedDate, so the oldest comment is first. The adapter is given the
        /// new list when the size differs from previousCount or the list is empty. If the size is
        /// unchanged, the existing adapter only hides its loader and redraws.
        /// </summary>
        public void BindData()
        {
            try
            {
                commentList = commentList.OrderBy(x => x.UpdatedDate).ToList();
                lyt_EmptyView.Visibility = ViewStates.Gone;
                listCommentCountTxtView.Visibility = ViewStates.Visible;
                // For example, after a FirstTime load of 5 comments previousCount is still 0, so 0
                // != 5 and the adapter is created and attached.
                if (previousCount != commentList.Count || commentList.Count == 0)
                {

                    if (commentRecyclerAdapter != null)
                    {
                        commentRecyclerAdapter.UpdateItem(commentList);
                    }
                    else
                    {
                        commentRecyclerAdapter = new CommentsRecyclerAdapter(this, commentList);
                    }
                    recyclerView.SetAdapter(commentRecyclerAdapter);
                }
                else
                {
                    if (commentRecyclerAdapter != null)
                    {
                        commentRecyclerAdapter.hideLoader = true;
                        commentRecyclerAdapter.NotifyDataSetChanged();
                    }
                }
                lytLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Sending does not touch commentList; a posted comment appears only after a later LoadAPI
        /// merge brings it back from the server.
        /// </summary>
        void txt_Send_Click(object sender, EventArgs e)
		{
			try
			{
				if (Utils.IsNetworkAvailable) {
					// The 200-character limit is measured on the untrimmed text; whitespace-only
					// input is rejected next, and the text is trimmed only when sent.
					if (edtComment.Text.Length > 200) {
						Utils.ShowAlert (this, Resources.GetString (Resource.String.lbl_alert), Resources.GetString (Resource.String.lbl_ok), null, null, Resources.GetString(Resource.String.lbl_comment_limit));
					} else if (!string.IsNullOrWhiteSpace (edtComment.Text)) {
						using (var objPostService = new PostService ()) {
							// The call's result is neither awaited nor checked, and the input box
							// is cleared right after it is issued.
							objPostService.PostComment (Post.PostId, edtComment.Text.ToString().Trim());
						}
						edtComment.Text = "";
					}
					else
					{
						Utils.CustomToast (this, Resources.GetString (Resource.String.lbl_invalid_comment));
					}
				}
				else {
					Utils.CustomToast (this, Resources.GetString (Resource.String.lbl_no_internet));
				}
			}
            catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
        /// <summary>
        /// Started only from the FirstTime branch of LoadAPI. Elapsed runs on a thread-pool thread,
        /// so label work is posted to the UI thread while LoadAPI is called directly.
        /// </summary>
        public void SetTimer()
        {
            try
            {
                timer = new Timer();
                timer.Interval = 2000;//Pull to refresh every 2 seconds

                timer.Start();
                timer.Elapsed += (sender, e) =>
                {
                    RunOnUiThread(()=>
                    {
                       RefreshCommentCount();
                    });
                    // Skips the tick when a request is still running. The returned task is not
                    // awaited, and LoadAPI logs its own exceptions.
                    if (!IsApiInProgress)
                    {
						LoadAPI(APIGetType.PullToRefresh);
					}
				};
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Uses the same plural rule as OnCreate, but counts the loaded commentList instead of the
        /// post's stored CommentCount.
        /// </summary>
        private void RefreshCommentCount()
        {
            try
            {
                if (commentList.Count > 1)
                {
                    listCommentCountTxtView.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.lbl_comments), commentList.Count.ToString());
                }
                else
                {
                    listCommentCountTxtView.Text = string.Format("{0} " + this.Resources.GetString(Resource.String.lbl_comment), commentList.Count.ToString());
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region Action Bar
        /// <summary>
        /// Must run after toolbar and txtTitleToolbar are found. The built-in title is blanked once
        /// SetSupportActionBar has created the action bar, and the custom TextView carries the
        /// title.
        /// </summary>
        private void SetUpActionBar()
		{
			try {
				toolbar.SetBackgroundColor (Utils.TopNavBackgroundColor);
				toolbar.SetTitleTextColor ((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
				SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = this.Resources.GetString(Resource.String.lbl_comments);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
				Utils.EditToolbar (toolbar, this);
			} catch (Exception ex) {
				Utility.LogException (ex);
			}
        }
		#endregion

		/// <summary>
		/// Any timer still present is stopped here too, so polling does not continue after the
		/// screen comes back. Click and text handlers are paired with the removals in OnPause.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();
			try {
				if (timer != null) {
					timer.Stop ();
					timer = null;
				}
				txtSendIcon.Click += txt_Send_Click;
				edtComment.TextChanged += edtComment_TextChanged;

			} catch (Exception ex) {
				Utility.LogException (ex);
			}
		}
		/// <summary>
		/// Stopping the timer here ends background polling while the screen is not visible.
		/// </summary>
		protected override void OnPause ()
		{
			base.OnPause ();
			try {
				if (timer != null) {
					timer.Stop ();
					timer = null;
				}
				edtComment.TextChanged -= edtComment_TextChanged;
				txtSendIcon.Click -= txt_Send_Click;
			} catch (Exception ex) {
				Utility.LogException (ex);
			}
		}


		/// <summary>
		/// Enables the send icon and gives it the full color only while the box holds at least one
		/// character; empty input dims it with the alpha color.
		/// </summary>
		void edtComment_TextChanged (object sender, TextChangedEventArgs e)
		{
			try {
				if (e.Text.Count () > 0) {
					txtSendIcon.Enabled = true;
					txtSendIcon.SetTextColor (Utils.TopNavBackgroundColor);
				} else {
					txtSendIcon.Enabled = false;
					txtSendIcon.SetTextColor (Utils.TopNavBackgroundColorAlpha);
				}
			} catch (Exception ex) {
				Utility.LogException (ex);
			}
		}


		#region MenuOption Methods

		/// <summary>
		/// The up arrow (Home) goes through OnBackPressed. Other items, or an exception, fall
		/// through to the base handler.
		/// </summary>
		public override bool OnOptionsItemSelected (IMenuItem item)
		{

			try {
				switch (item.ItemId) {
					case Android.Resource.Id.Home:
						OnBackPressed ();
						return true;
				}
			} catch (Exception ex) {
				Utility.LogException (ex);
			}
			return base.OnOptionsItemSelected (item);
		}

		/// <summary>
		/// Finish and the custom exit animation follow the base back handling, the same way as on
		/// the change-password screen.
		/// </summary>
		public override void OnBackPressed ()
		{
			try {
				base.OnBackPressed ();
				this.Finish ();
				Utils.ExitAnim (this);
			} catch (Exception ex) {
				Utility.LogException (ex);
			}
		}

		#endregion
}
}
