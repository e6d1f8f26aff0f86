// Example of the date and time picker binding. Sets the time TIME on a RadialPickerLayout and reads it
// back, switches AM/PM, picks a minute by touching the dial and confirms the time; then shows a
// DatePickerDialog on DATE's month, whose max date is MAX, and presses DATE's day on it, as the device
// does, and OK.
// Prints what the picker (its C# replacement in stubs/JavaLibraries) computed.
// Run: dotnet run --project 001_ComCalrarioMaterialdatetimepicke/example -- 14:05:30 2024-02-29 2024-02-20
using System;
using System.Globalization;
using Android.Views;
using Com.Calrario.Materialdatetimepicker.Date;
using Com.Calrario.Materialdatetimepicker.Time;

namespace PickerExample
{
    class Listener : Java.Lang.Object, TimePickerDialog.IOnTimeSetListener, DatePickerDialog.IOnDateSetListener
    {
        public void OnTimeSet(TimePickerDialog p0, int p1, int p2, int p3) => Console.WriteLine($"time set: {p1:00}:{p2:00}:{p3:00}");
        public void OnDateSet(DatePickerDialog p0, int p1, int p2, int p3) => Console.WriteLine($"date set: {p1}-{p2 + 1:00}-{p3:00} (month {p2} 0-based)");
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var time = TimeSpan.ParseExact(args.Length > 0 ? args[0] : "14:05:30", @"hh\:mm\:ss", CultureInfo.InvariantCulture);
            var date = DateTime.ParseExact(args.Length > 1 ? args[1] : "2024-02-29", "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var max = DateTime.ParseExact(args.Length > 2 ? args[2] : "2024-12-31", "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var context = new Android.App.Activity();
            var listener = new Listener();

            var timeDialog = TimePickerDialog.NewInstance(listener, 9, 0, 0, false);
            var layout = new RadialPickerLayout(context, null);
            layout.Initialize(context, timeDialog, new Timepoint(9, 0, 0), false);
            layout.ValueSelected += (s, e) => Console.WriteLine($"  value selected: {e.P0.Hour:00}:{e.P0.Minute:00}:{e.P0.Second:00}");
            layout.Time = new Timepoint(time.Hours, time.Minutes, time.Seconds);
            Print("set time " + time, layout);
            layout.SetAmOrPm(layout.IsCurrentlyAmOrPm == 0 ? 1 : 0);
            Print("switched AM/PM", layout);
            layout.Width = layout.Height = 200;
            layout.SetCurrentItemShowing(1, false);
            layout.OnTouch(layout, new MotionEvent(MotionEventActions.Up, 200, 100));
            Print("touched the minutes dial at 3 o'clock", layout);
            timeDialog.NotifyOnDateListener();

            var dateDialog = DatePickerDialog.NewInstance(listener, date.Year, date.Month - 1, 1);
            var maxDate = Java.Util.Calendar.Instance;
            maxDate.Set(max.Year, max.Month - 1, max.Day);
            dateDialog.MaxDate = maxDate;
            Android.Host.Platform.Output += line => Console.WriteLine("phone shows " + line);
            dateDialog.Show(new Android.App.FragmentManager(), "date");
            var shown = Android.Host.Platform.Dialogs[^1];
            Console.WriteLine("press " + date.Day + ", then OK:");
            shown.Press(date.Day.ToString());
            shown.Press("OK");
        }

        static void Print(string what, RadialPickerLayout layout)
        {
            Console.WriteLine($"{what}: hours {layout.Hours}, minutes {layout.Minutes}, seconds {layout.Seconds}, {(layout.IsCurrentlyAmOrPm == 0 ? "AM" : "PM")}, showing {new[] { "hours", "minutes", "seconds" }[layout.CurrentItemShowing]}, time {layout.Time.Hour:00}:{layout.Time.Minute:00}:{layout.Time.Second:00}");
        }
    }
}
