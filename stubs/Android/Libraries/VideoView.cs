// Stand-ins of the platform's MediaController and of the UniversalVideoView library: the video view keeps the
// video it was given and whether it plays, and tells its callback when it starts and pauses.
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Widget
{
    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public MediaController(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetAnchorView(Android.Views.View view) { }
        public void SetMediaPlayer(Java.Lang.Object player) { }
        public void Show() { }
        public void Hide() { }
    }
}

namespace Com.UniversalVideoViewLib
{
    public class UniversalVideoView : FrameLayout
    {
        public UniversalVideoView(Context context) : base(context) { }
        public UniversalVideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        IVideoViewCallback callback;
        readonly Android.Media.MediaPlayer player = new Android.Media.MediaPlayer();

        public string VideoPath { get; private set; }
        public bool IsPlaying { get; private set; }
        /// <summary>
        /// Changes only through SeekTo and does not advance while IsPlaying, unlike the library's
        /// view, whose position follows playback.
        /// </summary>
        public int CurrentPosition { get; private set; }

        public void SetVideoPath(string path) => VideoPath = path;
        public void SetMediaController(UniversalMediaController controller) { }
        public void SetVideoViewCallback(IVideoViewCallback callback) => this.callback = callback;
        public void SeekTo(int msec) => CurrentPosition = msec;
        public void Start() { IsPlaying = true; callback?.OnStart(player); }
        public void Pause() { IsPlaying = false; callback?.OnPause(player); }
        public void StopPlayback() => IsPlaying = false;
        /// <summary>
        /// Only tells the callback; the view's size and the screen orientation stay as they were,
        /// unlike the library, which resizes the view.
        /// </summary>
        public void SetFullscreen(bool fullscreen) => callback?.OnScaleChange(fullscreen);

        public interface IVideoViewCallback
        {
            void OnScaleChange(bool isFullscreen);
            void OnPause(Android.Media.MediaPlayer mediaPlayer);
            void OnStart(Android.Media.MediaPlayer mediaPlayer);
            void OnBufferingStart(Android.Media.MediaPlayer mediaPlayer);
            void OnBufferingEnd(Android.Media.MediaPlayer mediaPlayer);
        }
    }

    public class UniversalMediaController : FrameLayout
    {
        public UniversalMediaController(Context context) : base(context) { }
        public UniversalMediaController(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetTitle(string title) => Title = title;
        public string Title { get; private set; }
    }
}
