// Example of the Zoomy binding: registers a view with Zoomy.Builder, taps it, then pinches it with two
// fingers from START to END pixels apart (arguments, default 50 150), and prints what Zoomy did: the
// listeners called, the view's scale while pinching and, as the phone's clock moves on, on its way back.
// Run: dotnet run --project 003_ComJalvatixZoomy/example -- 50 150
using System;
using Android.App;
using Android.Views;
using Android.Views.Animations;
using Com.Jalvatix.Zoomy;

namespace ZoomyExample
{
    class Listener : Java.Lang.Object, ITapListener, IZoomListener
    {
        public void OnTap(View p0) => Console.WriteLine("tap listener: OnTap");
        public void OnViewStartedZooming(View p0) => Console.WriteLine("zoom listener: OnViewStartedZooming");
        public void OnViewEndedZooming(View p0) => Console.WriteLine($"zoom listener: OnViewEndedZooming, scale back to {p0.ScaleX}");
    }

    static class Program
    {
        static void Main(string[] args)
        {
            float start = args.Length > 0 ? float.Parse(args[0]) : 50, end = args.Length > 1 ? float.Parse(args[1]) : 150;
            var activity = new Activity();
            var image = new View(activity);
            var listener = new Listener();
            new Zoomy.Builder(activity).Target(image).Interpolator(new OvershootInterpolator()).TapListener(listener).ZoomListener(listener).Register();

            Console.WriteLine("tap:");
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 100, 100));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 100, 100));

            Console.WriteLine($"pinch from {start} to {end} px apart:");
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 100, 100));
            image.DispatchTouchEvent(Fingers(MotionEventActions.PointerDown, start));
            for (int step = 1; step <= 2; step++)
            {
                float apart = start + (end - start) * step / 2;
                image.DispatchTouchEvent(Fingers(MotionEventActions.Move, apart));
                Console.WriteLine($"  fingers {apart} px apart: view scale {image.ScaleX} x {image.ScaleY}, window full screen: {(activity.Window.Flags & WindowManagerFlags.Fullscreen) != 0}");
            }
            image.DispatchTouchEvent(Fingers(MotionEventActions.PointerUp, end));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 100, 100));
            for (int ms = 60; ms <= 300; ms += 60)
            {
                Android.Host.Platform.Wait(60);
                Console.WriteLine($"  {ms} ms after the fingers lift: view scale {image.ScaleX:0.###}");
            }
        }

        /// <summary>A touch with two fingers on a row, the given distance apart.</summary>
        static MotionEvent Fingers(MotionEventActions action, float apart)
        {
            return new MotionEvent(action, new[] { 100f, 100f + apart }, new[] { 100f, 100f });
        }
    }
}
