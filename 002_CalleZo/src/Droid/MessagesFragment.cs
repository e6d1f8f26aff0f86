/*
 * Lists chat threads from the local SQLClient<ChatThread> store, newest last message first, with
 * an empty-state panel when there are none. OnCreateView shows a loader, binds cached threads if
 * any exist and starts a three-second timer. Each tick calls LoadAPI, which fetches threads
 * through ChatService and binds again on the UI thread. OnResume and OnPause start and stop that
 * timer, so polling runs only while the fragment is in the foreground.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace CalleZo.Droid
{
    public class MessagesFragment : BaseFragment
    {
        public LeftMenu eventFeature;

        ListView messageThreadListView;
        List<ChatThread> _lstMessageThread;
        LinearLayout lyt_EmptyView;
        TextView txt_EmptyView;
        ImageView imgEmptyView;

        MessageThreadsAdapter messageThreadAdapter;
        /// <summary>
        /// Polling timer created by SetTimer; its Elapsed handler runs on a thread-pool thread,
        /// which is why LoadAPI sends all view changes through RunOnUiThread.
        /// </summary>
        System.Timers.Timer timer;
        LinearLayout lytLoader;
        public MessagesFragment(LeftMenu _eventFeature)
        {
            eventFeature = _eventFeature;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                View view = inflater.Inflate(Resource.Layout.MessagesLayout, null);
                messageThreadListView = view.FindViewById<ListView>(Resource.Id.messageThreadListView);
                lyt_EmptyView = view.FindViewById<LinearLayout>(Resource.Id.lyt_EmptyView);
                imgEmptyView = view.FindViewById<ImageView>(Resource.Id.imgEmptyView);
                txt_EmptyView = view.FindViewById<TextView>(Resource.Id.txt_EmptyView);
                lytLoader= view.FindViewById<LinearLayout>(Resource.Id.lytLoader);
                // The loader stays visible until BindData or the offline branch of LoadAPI hides
                // it.
                lytLoader.Visibility = ViewStates.Visible;
                txt_EmptyView.Text = Resources.GetString(Resource.String.NoMessageYet);
                txt_EmptyView.SetTypeface(FontFactory.GetRobotoLight(Activity), TypefaceStyle.Normal);
                txt_EmptyView.SetTextColor(Utils.TopNavBackgroundColor);
                imgEmptyView.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.SrcAtop);
                imgEmptyView.SetImageResource(Resource.Drawable.no_messages);

                // Cached threads are shown straight away; with an empty table the loader remains
                // until the first timer tick.
                if (SQLClient<ChatThread>.Instance.GetAll().Count > 0)
                {
                    BindData();
                }
                SetTimer();
                return view;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return null;
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // The null check covers a resume after OnCreateView failed before SetTimer ran.
                if (timer != null)
                {
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (timer != null)
                {
                    timer.Stop();
                }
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
                // Threads are read from the store again on every call and sorted by
                // LastMessage.CreatedDate, latest first; a new adapter is built each time, so
                // every bind replaces the list contents.
                _lstMessageThread = SQLClient<ChatThread>.Instance.GetAll().OrderByDescending(x => x.LastMessage.CreatedDate).ToList();
                lytLoader.Visibility = ViewStates.Gone;
                if (_lstMessageThread.Count == 0)
                {
                    lyt_EmptyView.Visibility = ViewStates.Visible;
                    messageThreadListView.Visibility = ViewStates.Gone;
                }
                else
                {
                    lyt_EmptyView.Visibility = ViewStates.Gone;
                    messageThreadListView.Visibility = ViewStates.Visible;
                    messageThreadAdapter = new MessageThreadsAdapter(Activity, _lstMessageThread);
                    messageThreadListView.Adapter = messageThreadAdapter;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region "Method"

        public void SetTimer()
        {
            try
            {
                timer = new System.Timers.Timer();
                // The interval is in milliseconds, and System.Timers.Timer repeats by default, so
                // LoadAPI runs about every 3 seconds.
                timer.Interval = 3000;
                timer.Start();
                // Attaching the handler after Start still catches the first tick, which comes one
                // interval later.
                timer.Elapsed += async delegate
                {
                    await LoadAPI();
                };
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region "API"

        public async System.Threading.Tasks.Task LoadAPI()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    // Offline, the empty panel is shown even if cached threads were bound earlier.
                    Activity.RunOnUiThread(() =>
                    {
                        lytLoader.Visibility = ViewStates.Gone;
                        lyt_EmptyView.Visibility = ViewStates.Visible;
                        messageThreadListView.Visibility = ViewStates.Gone;
                    });
                    return;
                }

                using (ChatService objChatService = new ChatService())
                {
                    // BindData reads the local store again after the request finishes rather than
                    // taking the fetched list.
                    var lstMessageThread = await objChatService.GetThread();
                    Activity.RunOnUiThread(() =>
                    {
                        BindData();
                    });
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
    }
}
