/*
 * Shows one post as a list header above its comments, lets the user send a comment, and polls for
 * new comments. OnCreate resolves the post from the local store, then from PostService, then from
 * the "Post" JSON extra, and then starts the first comment fetch through Init. LoadAPI fetches
 * comments in one of three modes, merges them into _listComment with duplicates removed by
 * PostCommentId, and calls BindData, which sorts the comments, updates the adapter and rebuilds
 * the post header. The IsApiInProgress flag stops fetches from overlapping. After the first load,
 * a timer triggers periodic PullToRefresh fetches; OnPause discards the timer and OnResume creates
 * it again. PostService.OnPostChange re-renders the header when the post changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using Android.Views;
using Android.Text;
using Android.Graphics;
using Android.Support.V7.Widget;

namespace CalleZo.Droid
{
	[Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class PostDetailActivity : BaseActivity
	{
		Android.Support.V7.Widget.Toolbar toolbar;
		Post _post;
		TextView txtSendIcon;
		EditText edtComment;
		/// <summary>
		/// True for the length of a fetch. A LoadAPI call that arrives while it is set returns
		/// without doing anything, so timer ticks, sends and the first load never run two fetches
		/// at once.
		/// </summary>
		bool IsApiInProgress = false;
		/// <summary>
		/// Null until the first LoadAPI call. After each BindData it is held in ascending
		/// UpdatedDate order.
		/// </summary>
		List<CommentModel> _listComment;
		PostDetailAdapter postDetailAdapter;
		LinearLayout lyt_Loader;
		/// <summary>
		/// The comment count just before a LoadMore append.
		/// </summary>
		public int previousCount = -1;
		Timer timer;
		/// <summary>
		/// Set once the first load has finished. OnResume uses it to recreate the timer that
		/// OnPause dropped.
		/// </summary>
		bool IsTimerStarted = false;

		ListView lstComment;
		FeedRecyclerViewAdapter adapter;
		/// <summary>
		/// The header's view holder is kept so PostService_OnPostChange can rebind it in place.
		/// </summary>
		RecyclerView.ViewHolder viewholder;
		TextView txtTitleToolbar;
		/// <summary>
		/// Post id taken from the "PostId" extra, or 0 when the extra is absent.
		/// </summary>
		int Id;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.PostDetailLayout);

				toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(CalleZo.Droid.Resource.Id.toolbar);
				lstComment = FindViewById<ListView>(Resource.Id.lstComment);
				txtSendIcon = FindViewById<TextView>(Resource.Id.txt_send);
				txtSendIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtSendIcon.SetTextColor(Utils.TopNavBackgroundColorAlpha);
				txtSendIcon.Text = Strings.GetString("Send");

				edtComment = FindViewById<EditText>(Resource.Id.edt_comment);
				edtComment.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
				lyt_Loader = FindViewById<LinearLayout>(Resource.Id.lyt_Loader);

				txtTitleToolbar = FindViewById<TextView>(Resource.Id.txt_Title);
				txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

				// Shown here and hidden by LoadAPI once a response arrives, or when there is no
				// network.
				lyt_Loader.Visibility = ViewStates.Visible;
				Id = Intent.GetIntExtra("PostId", 0);
				_post = SQLClient<Post>.Instance.GetById(Id);
				if (_post == null)
					await LoadPost();

				if (_post == null)
					_post = JsonConvert.DeserializeObject<Post>(Intent.GetStringExtra("Post"));

				// Needs a resolved _post because it reads the author's name.
				SetUpActionBar();

				Init(_post);
				PostService.OnPostChange += PostService_OnPostChange;

				IDictionary<string, string> analyticValues = new Dictionary<string, string>();
				analyticValues.Add("PostId", _post.PostId.ToString());
				CalleZo.Droid.Helper.TrackScreen.SendEvent(TrackEvent.PostView, analyticValues);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}


		async Task LoadPost()
		{
			try
			{
				using (var objPostService = new PostService())
				{
					lyt_Loader.Visibility = ViewStates.Visible;
					_post = await objPostService.GetById(Id.ToString());
				}
			}
			catch (Exception ex)
			{
				// Hidden here only on failure. On success, the loader stays visible until LoadAPI
				// hides it.
				lyt_Loader.Visibility = ViewStates.Gone;
				Utility.LogException(ex);
			}
		}

		public void Init(Post post)
		{
			try
			{
				// LoadAPI is not awaited, so Init returns as soon as the fetch starts. Exceptions
				// raised during the fetch are logged inside LoadAPI.
				LoadAPI(APIGetType.FirstTime);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		public async Task LoadAPI(APIGetType getType)
		{
			try
			{
				// With no network, the list and IsApiInProgress are left unchanged.
				if (!Utils.IsNetworkAvailable)
				{
					lyt_Loader.Visibility = ViewStates.Gone;
					return;
				}

				if (_listComment == null)
				{
					_listComment = new List<CommentModel>();
				}

				if (!IsApiInProgress)
				{
					IsApiInProgress = true;

					using (var objPostService = new PostService())
					{
						List<CommentModel> listAlerts;
						// Stays at MinValue for FirstTime, or when there are no comments yet. For
						// existing comments dated 10:00 and 10:05, LoadMore sends 10:00 (the
						// oldest) and PullToRefresh sends 10:05 (the newest).
						DateTime date = DateTime.MinValue;

						switch (getType)
						{
							case APIGetType.LoadMore:
								if (_listComment.Count > 0)
									date = _listComment.Min(x => x.UpdatedDate);
								break;
							case APIGetType.PullToRefresh:
								if (_listComment.Count > 0)
									date = _listComment.Max(x => x.UpdatedDate);
								break;
						}

						listAlerts = await objPostService.GetComment(_post.PostId, getType, date);

						lyt_Loader.Visibility = ViewStates.Gone;

						if (listAlerts != null)
						{
							switch (getType)
							{
								case APIGetType.LoadMore:
									// Keeps only comments whose id is not already held. With
									// existing ids 1 and 2 and a response of 2 and 3, only 3 is
									// appended.
									listAlerts = listAlerts.Where(x => _listComment.All(x1 => x1.PostCommentId != x.PostCommentId)).ToList();
									previousCount = _listComment.Count;
									_listComment.AddRange(listAlerts);
									BindData();
									break;
								case APIGetType.PullToRefresh:
									listAlerts = listAlerts.Where(x => !_listComment.Any(x1 => x1.PostCommentId == x.PostCommentId)).ToList();
									// An empty refresh leaves the list and the adapter untouched.
									if (listAlerts.Count > 0)
									{
										// Inserted at the front, though BindData re-sorts the
										// whole list by date anyway.
										_listComment.InsertRange(0, listAlerts);
										BindData();
									}
									break;
								case APIGetType.FirstTime:
									// The first load replaces the list wholesale, with no
									// de-duplication.
									_listComment = listAlerts;
									BindData();
									try
									{
										// Set before SetTimer so that a later OnResume recreates
										// the timer even if SetTimer throws.
										IsTimerStarted = true;
										SetTimer();
									}
									catch (Exception ex)
									{
										Utility.LogException(ex);
									}
									break;
							}
						}
					}

					IsApiInProgress = false;
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		public void SetTimer()
		{
			try
			{
				if (timer == null)
				{
					timer = new Timer();
					// The interval is given in seconds and converted to milliseconds; for example,
					// a value of 30 gives 30000.
					timer.Interval = Utility.CommentTimerInterval * 1000;
				}

				timer.Start();
				// System.Timers.Timer raises Elapsed on a thread-pool thread. The handler starts
				// an unawaited PullToRefresh whenever no fetch is in progress.
				timer.Elapsed += (a, b) =>
				{
					if (IsApiInProgress == false)
						LoadAPI(APIGetType.PullToRefresh);
				};
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
		public void BindData()
		{
			try
			{
				// Oldest first, so the newest comments sit at the bottom, where
				// TranscriptMode.AlwaysScroll keeps the list scrolled.
				_listComment = _listComment.OrderBy(x => x.UpdatedDate).ToList();

				if (_listComment != null)
				{
					// The adapter is created once and is fed the re-sorted list through UpdateItem
					// after that.
					if (postDetailAdapter == null)
					{
						postDetailAdapter = new PostDetailAdapter(_listComment, this);
						lstComment.Adapter = postDetailAdapter;
					}
					else
					{
						postDetailAdapter.UpdateItem(_listComment);
					}

					lstComment.SetHeaderDividersEnabled(false);

					if (_post != null)
					{
						var lstPost = new List<Post>();
						lstPost.Add(_post);

						// The header is removed and rebuilt on every bind. The "header" tag is how
						// the old view is found.
						if (lstComment.HeaderViewsCount > 0)
						{
							var headerView = lstComment.FindViewWithTag("header");
							if (headerView != null)
								lstComment.RemoveHeaderView(headerView);
						}
						// FeedRecyclerViewAdapter renders the single post outside a RecyclerView:
						// a holder is created for item 0's view type, bound to position 0, and its
						// ItemView is added as the ListView header.
						adapter = new FeedRecyclerViewAdapter(this, lstPost, null, true);
						viewholder = adapter.OnCreateViewHolder(lstComment, adapter.GetItemViewType(0));
						var currentView = viewholder.ItemView;
						adapter.OnBindViewHolder(viewholder, 0);
						currentView.Tag = "header";
						lstComment.AddHeaderView(currentView);
					}

					lstComment.TranscriptMode = TranscriptMode.AlwaysScroll;
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		private void SetUpActionBar()
		{
			try
			{
				toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
				toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
				SetSupportActionBar(toolbar);
				// The action bar title is blanked, and the author's name goes into the custom
				// title view instead.
				SupportActionBar.Title = String.Empty;
				txtTitleToolbar.Text = _post.By.Name;
				SupportActionBar.SetHomeButtonEnabled(true);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				SetDisplayHomeAsUpEnabled(true);

				Utils.EditToolbar(toolbar, this);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		protected override void OnResume()
		{
			try
			{
				base.OnResume();

				// Paired with the removals in OnPause so that the handlers are attached only once
				// while the activity is in the foreground.
				txtSendIcon.Click += txtSendIcon_Click;
				edtComment.TextChanged += edtComment_TextChaged;
				if (IsTimerStarted)
					SetTimer();
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		protected override void OnPause()
		{
			try
			{
				base.OnPause();
				txtSendIcon.Click -= txtSendIcon_Click;
				edtComment.TextChanged -= edtComment_TextChaged;

				if (timer != null)
				{
					// The timer is nulled so that the next SetTimer builds a new one with its
					// interval.
					timer.Stop();
					timer = null;
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		private void edtComment_TextChaged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The send icon is enabled and coloured only while the text box has at least one
				// character.
				if (e.Text.Count() > 0)
				{
					txtSendIcon.Enabled = true;
					txtSendIcon.SetTextColor(Utils.TopNavBackgroundColor);
				}
				else
				{
					txtSendIcon.Enabled = false;
					txtSendIcon.SetTextColor(Utils.TopNavBackgroundColorAlpha);
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			try
			{
				var itemId = item.ItemId;
				if (itemId == Android.Resource.Id.Home)
				{
					OnBackPressed();
					return true;
				}
				return base.OnOptionsItemSelected(item);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
				return base.OnOptionsItemSelected(item);
			}
		}
		private void txtSendIcon_Click(object sender, EventArgs e)
		{
			try
			{
				if (!Utils.IsNetworkAvailable)
				{
					Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_check_internet));
					return;
				}
				string strComment = edtComment.Text.ToString();
				if (string.IsNullOrEmpty(strComment) || !Utils.IsNetworkAvailable)
				{
					return;
				}

				// Over 200 characters, an alert is shown and the text is kept so the user can
				// shorten it.
				if (strComment.Length > 200)
				{
					Utils.ShowAlert(this, this.Resources.GetString(Resource.String.lbl_wrong), this.Resources.GetString(Resource.String.lbl_comment_validate_message), null, null, this.Resources.GetString(Resource.String.lbl_ok));
				}
				else if (!string.IsNullOrWhiteSpace(strComment))
				{
					using (var service = new PostService())//call dispose mtd; 
					{
						// The trimmed text is sent; the service is disposed when the using block
						// ends.
						service.PostComment(_post.PostId, strComment.Trim());
					}
					edtComment.Text = "";
					// Fetches comments newer than the latest one held, to pick up the one just
					// sent. It does nothing if a fetch is already running.
					LoadAPI(APIGetType.PullToRefresh);
					return;
				}
				else
				{
					// Reached only for text that is non-empty but entirely whitespace.
					Utils.CustomToast(this, this.Resources.GetString(Resource.String.lbl_comment_error));
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
		public override void OnBackPressed()
		{
			try
			{
				// Hides the keyboard before the activity finishes.
				Utils.HideKeyboard(edtComment);
				base.OnBackPressed();
				this.Finish();
				Utils.ExitAnim(this);
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		private void PostService_OnPostChange(Post post)
		{
			try
			{
				// Acts only once BindData has built the header, which sets adapter.
				if (_post != null && adapter != null)
				{
					_post = post;
					adapter.UpdateItem(_post, true);
					// Rebinding the saved holder refreshes the existing header view without
					// rebuilding the list.
					adapter.OnBindViewHolder(viewholder, 0);
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
		}
	}
}
