/*
 * Plays a video whose name arrives in the "VideoUri" intent extra by appending it to a fixed
 * server base path and handing the result to a UniversalVideoView wired to its own media
 * controller. The playback position is captured in OnPause while playing and written to the
 * saved-state bundle, and OnRestoreInstanceState reads it back. The close image is subscribed in
 * OnResume and unsubscribed in OnPause, and both it and the toolbar Home button go through
 * OnBackPressed. OnBackPressed finishes the screen with the exit animation and sends a tracking
 * event with the whole seconds watched. The video view calls back into OnScaleChange, which hides
 * the action bar in fullscreen and shows it otherwise.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CalleZo.Droid.Helper;
using System;
using System.Collections.Generic;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostVideoPlayerActivity : BaseActivity, Com.UniversalVideoViewLib.UniversalVideoView.IVideoViewCallback
    {
        #region Variables
        /// <summary>
        /// Video name or relative path taken from the intent; it only becomes playable once
        /// combined into uri.
        /// </summary>
        string videoUri;
        MediaController mediaControl;
        ImageView imgClose;
        /// <summary>
        /// Bundle key that pairs OnSaveInstanceState with OnRestoreInstanceState for mSeekPosition.
        /// </summary>
        private static string SEEK_POSITION_KEY = "SEEK_POSITION_KEY";
        Com.UniversalVideoViewLib.UniversalVideoView mVideoView;
        Com.UniversalVideoViewLib.UniversalMediaController mMediaController;
        Android.Widget.FrameLayout mVideoLayout;
        /// <summary>
        /// Last known playback position in milliseconds, the same unit as CurrentPosition, which
        /// OnBackPressed divides by 1000.
        /// </summary>
        int mSeekPosition;
        /// <summary>
        /// Mirrors the last fullscreen flag reported through OnScaleChange.
        /// </summary>
        private bool isFullscreen;
        /// <summary>
        /// Full address given to the player and also reported in the tracking event.
        /// </summary>
        string uri;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.VideoActivity);
                videoUri = Intent.GetStringExtra("VideoUri");
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                mVideoView = FindViewById<Com.UniversalVideoViewLib.UniversalVideoView>(Resource.Id.videoView);
                mMediaController = FindViewById<Com.UniversalVideoViewLib.UniversalMediaController>(Resource.Id.media_controller);
                mVideoLayout = FindViewById<Android.Widget.FrameLayout>(Resource.Id.video_layout);
                // The controller is attached before a path is set, so it is bound to the view when
                // loading starts.
                mVideoView.SetMediaController(mMediaController);
                // Plain concatenation with no encoding, so videoUri must already be a valid path
                // segment; for example "clip.mp4" is appended directly after the trailing slash.
                uri = "http://api.socialnetwork.example/images/" + videoUri;
                mVideoView.SetVideoPath(uri);
                mVideoView.RequestFocus();
                // Registers this activity as the callback so OnScaleChange and the playback hooks
                // below are invoked.
                mVideoView.SetVideoViewCallback(this);
                // A zero position means play from the start, so seeking is skipped.
                if (this.mSeekPosition > 0)
                {
                    mVideoView.SeekTo(this.mSeekPosition);
                }
                mVideoView.Start();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            try
            {
                base.OnSaveInstanceState(outState);
                // Saves the value OnPause last captured, not a fresh read of the player.
                outState.PutInt(SEEK_POSITION_KEY, mSeekPosition);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // GetInt returns 0 when the key is absent, which means play from the start.
            mSeekPosition = savedInstanceState.GetInt(SEEK_POSITION_KEY);
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
                // while the screen is visible.
                imgClose.Click += ImgClose_Click;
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
                imgClose.Click -= ImgClose_Click;
                // The position is only captured while playing; if playback was already paused,
                // mSeekPosition keeps its earlier value.
                if (mVideoView != null && mVideoView.IsPlaying)
                {
                    mSeekPosition = mVideoView.CurrentPosition;
                    mVideoView.Pause();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }       
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar up arrow behaves the same as the system back button.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
                // Integer division truncates, so 12,999 ms is reported as "12".
                IDictionary<string, string> eventProperties = new Dictionary<string, string>
                {
                    { "videoUri",uri },
                    { "SecondsVideoSeen", (mVideoView.CurrentPosition /1000).ToString() }
                };
                TrackScreen.SendEvent(TrackEvent.SecondsVideoSeen, eventProperties);               
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #region Events
        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        public void OnStart(Android.Media.MediaPlayer mediaPlayer)
        {
        }

        public void OnPause(Android.Media.MediaPlayer mediaPlayer)
        {
        }

        public void OnBufferingStart(Android.Media.MediaPlayer mediaPlayer)
        {
        }

        public void OnBufferingEnd(Android.Media.MediaPlayer mediaPlayer)
        {
        }

        /// <summary>
        /// Both branches make the video layout fill its parent; the visible difference comes from
        /// switchTitleBar hiding the action bar in fullscreen and showing it otherwise.
        /// </summary>
        public void OnScaleChange(bool isFullscreen)
        {
            try
            {
                this.isFullscreen = isFullscreen;
                if (isFullscreen)
                {
                    ViewGroup.LayoutParams layoutParams = mVideoLayout.LayoutParameters;
                    layoutParams.Width = ViewGroup.LayoutParams.MatchParent;
                    layoutParams.Height = ViewGroup.LayoutParams.MatchParent;
                    mVideoLayout.LayoutParameters = (layoutParams);


                }
                else
                {
                    ViewGroup.LayoutParams layoutParams = mVideoLayout.LayoutParameters;
                    layoutParams.Width = ViewGroup.LayoutParams.MatchParent;
                    layoutParams.Height = ViewGroup.LayoutParams.MatchParent;
                    mVideoLayout.LayoutParameters = layoutParams;

                }
                switchTitleBar(!isFullscreen);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Does nothing when the activity has no support action bar.
        /// </summary>
        private void switchTitleBar(bool show)
        {
            try
            {
                Android.Support.V7.App.ActionBar supportActionBar = this.SupportActionBar;
                if (supportActionBar != null)
                {
                    if (show)
                    {
                        supportActionBar.Show();
                    }
                    else
                    {
                        supportActionBar.Hide();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

    }
}
