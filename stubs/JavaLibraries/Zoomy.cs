// Stand-in for the Java library com.jalvatix.zoomy (Zoomy, Zoomy$Builder, ZoomyConfig, the touch
// listener it puts on a view): a pinch on a registered view zooms it, one finger down and up is a tap.
// The binding in 003_ComJalvatixZoomy reaches these classes through JNIEnv by their JNI names;
// methods keep their Java names.
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

namespace JavaLibraries.Zoomy
{
    [JavaClass("com/jalvatix/zoomy/ZoomyConfig")]
    public class ZoomyConfig
    {
        bool immersiveModeEnabled = true;
        bool zoomAnimationEnabled = true;

        public ZoomyConfig() { }

        public bool isImmersiveModeEnabled() => immersiveModeEnabled;
        public void setImmersiveModeEnabled(bool enabled) { immersiveModeEnabled = enabled; }
        public bool isZoomAnimationEnabled() => zoomAnimationEnabled;
        public void setZoomAnimationEnabled(bool enabled) { zoomAnimationEnabled = enabled; }
    }

    [JavaClass("com/jalvatix/zoomy/Zoomy")]
    public class Zoomy
    {
        static ZoomyConfig defaultConfig = new ZoomyConfig();

        /// <summary>The flags that builders made from now on start with.</summary>
        public static void setDefaultConfig(ZoomyConfig config)
        {
            defaultConfig = config ?? new ZoomyConfig();
        }

        [JavaClass("com/jalvatix/zoomy/Zoomy$Builder")]
        public class Builder
        {
            internal readonly Activity Activity;
            internal readonly ZoomyConfig Config = new ZoomyConfig();
            internal View Target;
            internal IInterpolator Interpolator;
            internal object TapListener;
            internal object ZoomListener;

            public Builder(Activity activity)
            {
                Activity = activity;
                Config.setImmersiveModeEnabled(defaultConfig.isImmersiveModeEnabled());
                Config.setZoomAnimationEnabled(defaultConfig.isZoomAnimationEnabled());
            }

            public Builder target(View view) { Target = view; return this; }
            public Builder interpolator(IInterpolator interpolator) { Interpolator = interpolator; return this; }
            public Builder tapListener(object listener) { TapListener = listener; return this; }
            public Builder zoomListener(object listener) { ZoomListener = listener; return this; }
            public Builder animateZooming(bool animate) { Config.setZoomAnimationEnabled(animate); return this; }
            public Builder enableImmersiveMode(bool enable) { Config.setImmersiveModeEnabled(enable); return this; }

            /// <summary>Starts listening to the target's touches.</summary>
            public void register()
            {
                if (Target == null)
                    throw new InvalidOperationException("Target view must not be null");
                Target.SetOnTouchListener(new ZoomableTouchListener(this));
            }
        }
    }

    /// <summary>
    /// Watches the target's touches. Two fingers zoom it: its ScaleX and ScaleY follow the distance
    /// between them against the distance when the second finger came down (never below 1), and the
    /// zoom listener hears the start and the end. In immersive mode the activity's window goes full
    /// screen while zooming. When the fingers lift the view goes back to its size, over 300 ms of the
    /// main loop along the interpolator when zoom animation is on, else at once, and then the zoom
    /// ends. One finger down and up without moving is a tap.
    /// </summary>
    sealed class ZoomableTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        const float TouchSlop = 8f;
        const int EndDuration = 300, EndFrames = 10;
        readonly Zoomy.Builder builder;
        bool zooming, moved, wasFullScreen;
        float startSpan, downX, downY;

        public ZoomableTouchListener(Zoomy.Builder builder)
        {
            this.builder = builder;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    downX = e.GetX(0);
                    downY = e.GetY(0);
                    moved = false;
                    break;
                case MotionEventActions.PointerDown:
                    if (!zooming && e.PointerCount >= 2)
                    {
                        zooming = moved = true;
                        startSpan = Math.Max(Span(e), 1f);
                        var window = builder.Activity?.Window;
                        wasFullScreen = window != null && (window.Flags & WindowManagerFlags.Fullscreen) != 0;
                        if (builder.Config.isImmersiveModeEnabled())
                            window?.AddFlags(WindowManagerFlags.Fullscreen);
                        Notify(builder.ZoomListener, "onViewStartedZooming", v);
                    }
                    break;
                case MotionEventActions.Move:
                    if (zooming && e.PointerCount >= 2)
                        v.ScaleX = v.ScaleY = Math.Max(1f, Span(e) / startSpan);
                    else if (Math.Abs(e.GetX(0) - downX) > TouchSlop || Math.Abs(e.GetY(0) - downY) > TouchSlop)
                        moved = true;
                    break;
                case MotionEventActions.PointerUp:
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (zooming)
                    {
                        zooming = false;
                        EndZooming(v);
                    }
                    else if (e.ActionMasked == MotionEventActions.Up && !moved)
                        Notify(builder.TapListener, "onTap", v);
                    break;
            }
            return true;
        }

        void EndZooming(View v)
        {
            if (!builder.Config.isZoomAnimationEnabled())
            {
                ZoomEnded(v);
                return;
            }
            float from = v.ScaleX;
            for (int frame = 1; frame <= EndFrames; frame++)
            {
                float t = frame / (float)EndFrames;
                bool last = frame == EndFrames;
                v.PostDelayed(() =>
                {
                    v.ScaleX = v.ScaleY = from + (1f - from) * (builder.Interpolator?.GetInterpolation(t) ?? t);
                    if (last)
                        ZoomEnded(v);
                }, (long)(t * EndDuration));
            }
        }

        void ZoomEnded(View v)
        {
            v.ScaleX = v.ScaleY = 1f;
            if (builder.Config.isImmersiveModeEnabled() && !wasFullScreen)
                builder.Activity?.Window.ClearFlags(WindowManagerFlags.Fullscreen);
            Notify(builder.ZoomListener, "onViewEndedZooming", v);
        }

        static float Span(MotionEvent e)
        {
            float dx = e.GetX(0) - e.GetX(1), dy = e.GetY(0) - e.GetY(1);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        static void Notify(object listener, string method, View view)
        {
            if (listener != null)
                JniDispatch.Call(listener, method, "(Landroid/view/View;)V", view);
        }
    }
}
