// Tests of the two binding libraries, each through the binding's own call path: the binding's C# API,
// JNIEnv, the C# replacement of the Java class (stubs/JavaLibraries), and back to the managed listener.
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Com.Calrario.Materialdatetimepicker.Date;
using Com.Calrario.Materialdatetimepicker.Time;
using Com.Jalvatix.Zoomy;
using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// Each test builds the library objects directly with an Activity, feeds them calls or
    /// synthetic MotionEvents, and checks what reached the managed listener.
    /// </summary>
    public class BindingTests
    {
        /// <summary>
        /// One object implements all three listener interfaces and records each callback as a
        /// string in call order, so a test can compare the whole sequence at once.
        /// </summary>
        class Listener : Java.Lang.Object, ITapListener, IZoomListener, DatePickerDialog.IOnDateSetListener
        {
            public readonly List<string> Heard = new List<string>();
            public void OnTap(View p0) => Heard.Add("tap");
            public void OnViewStartedZooming(View p0) => Heard.Add("zoom start");
            public void OnViewEndedZooming(View p0) => Heard.Add("zoom end");
            public void OnDateSet(DatePickerDialog p0, int p1, int p2, int p3) => Heard.Add($"date {p1}-{p2}-{p3}");
        }

        [Fact]
        public void ZoomyTapsAndPinchZoomsTheRegisteredView()
        {
            var activity = new Activity();
            var image = new View(activity);
            var listener = new Listener();
            // The same listener is registered for taps and for zooming, so both kinds of event
            // land in one Heard list in the order they fire.
            new Zoomy.Builder(activity).Target(image).AnimateZooming(false).TapListener(listener).ZoomListener(listener).Register();

            // A Down and an Up at one point make the tap. The gesture after it adds a second
            // pointer for the pinch.
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 10, 10));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 10, 10));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
            // The two pointers start 40 apart on x and move to 100 apart, and 100 / 40 gives the
            // 2.5 scale asserted on both axes.
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.PointerDown, new[] { 0f, 40f }, new[] { 0f, 0f }));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, new[] { 0f, 100f }, new[] { 0f, 0f }));
            Assert.Equal(2.5f, image.ScaleX);
            Assert.Equal(2.5f, image.ScaleY);
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.PointerUp, new[] { 0f, 100f }, new[] { 0f, 0f }));
            image.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));

            // Once both pointers lift, the view is back at scale 1. The tap is recorded before the
            // zoom start and zoom end.
            Assert.Equal(1f, image.ScaleX);
            Assert.Equal(new[] { "tap", "zoom start", "zoom end" }, listener.Heard);
        }

        [Fact]
        public void RadialPickerLayoutHoldsTheTimeSetAndThePickedDialValue()
        {
            var activity = new Activity();
            var layout = new RadialPickerLayout(activity, null);
            layout.Initialize(activity, TimePickerDialog.NewInstance(null, 9, 0, 0, true), new Timepoint(9, 0, 0), true);
            Timepoint selected = null;
            layout.ValueSelected += (s, e) => selected = e.P0;

            layout.Time = new Timepoint(14, 5, 30);
            // At 14:05:30 IsCurrentlyAmOrPm reports 1, and SetAmOrPm(0) gives IsAM, so 0 is the
            // morning half. The hour then becomes 14 - 12 = 2.
            Assert.Equal((14, 5, 30, 1), (layout.Hours, layout.Minutes, layout.Seconds, layout.IsCurrentlyAmOrPm));
            layout.SetAmOrPm(0);
            Assert.Equal(2, layout.Time.Hour);
            Assert.True(layout.Time.IsAM);

            layout.Width = layout.Height = 200;
            // Item 1 is the dial whose value the touch below sets as Minutes.
            layout.SetCurrentItemShowing(1, false);
            // In a 200 by 200 layout the centre is at 100,100. The point 100,200 lies straight
            // below it, half way round, which reads 30 both in Minutes and in the Timepoint passed
            // to ValueSelected.
            Assert.True(layout.OnTouch(layout, new MotionEvent(MotionEventActions.Up, 100, 200)));
            Assert.Equal(30, layout.Minutes);
            Assert.Equal(30, selected.Minute);
        }

        [Fact]
        public void DatePickerDialogTellsItsListenerTheDatePickedUpToItsMaxDate()
        {
            var listener = new Listener();
            // Months are zero-based as in java.util.Calendar, so the dialog starts at month index
            // 0, day 15, and the maximum is month index 2, day 5.
            var dialog = DatePickerDialog.NewInstance(listener, 2024, 0, 15);
            var max = Java.Util.Calendar.Instance;
            max.Set(2024, 2, 5);
            dialog.MaxDate = max;

            // The first notify reports the starting date. Month 1 day 29 is within the maximum and
            // passes through unchanged. Month 2 day 10 lies past MaxDate and is reported as day 5.
            dialog.NotifyOnDateListener();
            dialog.OnDayOfMonthSelected(2024, 1, 29);
            dialog.NotifyOnDateListener();
            dialog.OnDayOfMonthSelected(2024, 2, 10);
            dialog.NotifyOnDateListener();

            // Assert.Same checks that the dialog hands back the very Calendar object it was given.
            Assert.Same(max, dialog.MaxDate);
            Assert.Equal(new[] { "date 2024-0-15", "date 2024-1-29", "date 2024-2-5" }, listener.Heard);
        }
    }
}
