// Stand-in for the Java classes of com.calrario.materialdatetimepicker.time (Timepoint,
// RadialPickerLayout and its OnValueSelectedListener, TimePickerDialog): the time a picker holds,
// read and set, and picked on the dial by touch. The binding in 001_ComCalrarioMaterialdatetimepicke
// reaches these classes through JNIEnv by their JNI names; methods keep their Java names.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace JavaLibraries.MaterialDateTimePicker
{
    /// <summary>A time of day: hour 0-23, minute, second.</summary>
    [JavaClass("com/calrario/materialdatetimepicker/time/Timepoint")]
    public class Timepoint
    {
        readonly int hour, minute, second;

        public Timepoint(int hour, int minute, int second)
        {
            if (hour < 0 || hour > 23 || minute < 0 || minute > 59 || second < 0 || second > 59)
                throw new ArgumentOutOfRangeException(nameof(hour), $"Not a time of day: {hour}:{minute}:{second}");
            this.hour = hour;
            this.minute = minute;
            this.second = second;
        }

        public int getHour() => hour;
        public int getMinute() => minute;
        public int getSecond() => second;
        public bool isAM() => hour < 12;
        public bool isPM() => hour >= 12;
        public override string ToString() => $"{hour:00}:{minute:00}:{second:00}";
    }

    [JavaClass("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener")]
    public interface OnValueSelectedListener
    {
        void onValueSelected(Timepoint newTime);
        void advancePicker(int index);
        void enablePicker();
    }

    /// <summary>
    /// The clock dial. It holds a time, shows the hours, minutes or seconds ring, and a touch on the
    /// dial picks the value at that angle (12 o'clock up, clockwise) from the view's centre; in 24-hour
    /// mode the inner ring of the hours (within 65% of the radius) holds 00 and 13-23. The listener
    /// hears each value picked, and so does the TimePickerDialog it was initialized with.
    /// </summary>
    [JavaClass("com/calrario/materialdatetimepicker/time/RadialPickerLayout")]
    public class RadialPickerLayout
    {
        public const int HOUR_INDEX = 0, MINUTE_INDEX = 1, SECOND_INDEX = 2, AM = 0, PM = 1;

        Timepoint time = new Timepoint(0, 0, 0);
        bool is24HourMode;
        int currentItemShowing = HOUR_INDEX;
        bool inputEnabled = true, touching;
        object listener;
        TimePickerDialog controller;

        public RadialPickerLayout(Context context, IAttributeSet attrs) { }

        public void initialize(Context context, TimePickerDialog timePickerDialog, Timepoint initialTime, bool is24HourMode)
        {
            controller = timePickerDialog;
            time = initialTime ?? time;
            this.is24HourMode = is24HourMode;
            currentItemShowing = HOUR_INDEX;
        }

        public void setOnValueSelectedListener(object listener) { this.listener = listener; }
        public Timepoint getTime() => time;
        public void setTime(Timepoint time) { this.time = time ?? throw new ArgumentNullException(nameof(time)); }
        public int getHours() => time.getHour();
        public int getMinutes() => time.getMinute();
        public int getSeconds() => time.getSecond();
        public int getIsCurrentlyAmOrPm() => time.isAM() ? AM : PM;
        public int getCurrentItemShowing() => currentItemShowing;

        public void setAmOrPm(int amOrPm)
        {
            Select(new Timepoint(time.getHour() % 12 + (amOrPm == PM ? 12 : 0), time.getMinute(), time.getSecond()));
        }

        public void setCurrentItemShowing(int index, bool animate)
        {
            if (index < HOUR_INDEX || index > SECOND_INDEX)
                throw new ArgumentOutOfRangeException(nameof(index), "TimePicker does not support view at index " + index);
            currentItemShowing = index;
        }

        /// <summary>Input can't be turned off while a finger is down on the dial.</summary>
        public bool trySettingInputEnabled(bool inputEnabled)
        {
            if (touching && !inputEnabled)
                return false;
            this.inputEnabled = inputEnabled;
            return true;
        }

        public bool onTouch(View view, MotionEvent e)
        {
            if (!inputEnabled)
                return true;
            var action = e.ActionMasked;
            touching = action == MotionEventActions.Down || action == MotionEventActions.Move;
            if (action != MotionEventActions.Down && action != MotionEventActions.Move && action != MotionEventActions.Up)
                return false;

            float dx = e.GetX(0) - view.Width / 2f, dy = e.GetY(0) - view.Height / 2f;
            double degrees = (Math.Atan2(dx, -dy) * 180 / Math.PI + 360) % 360;
            double radius = Math.Min(view.Width, view.Height) / 2.0;
            bool inner = radius > 0 && Math.Sqrt(dx * dx + dy * dy) < radius * 0.65;

            int h = time.getHour(), m = time.getMinute(), s = time.getSecond();
            if (currentItemShowing == HOUR_INDEX)
            {
                int position = (int)Math.Round(degrees / 30) % 12;
                h = is24HourMode ? (inner ? (position == 0 ? 0 : position + 12) : (position == 0 ? 12 : position))
                    : position + (time.isPM() ? 12 : 0);
            }
            else if (currentItemShowing == MINUTE_INDEX)
                m = (int)Math.Round(degrees / 6) % 60;
            else
                s = (int)Math.Round(degrees / 6) % 60;
            Select(new Timepoint(h, m, s));

            if (action == MotionEventActions.Up && currentItemShowing == HOUR_INDEX)
            {
                setCurrentItemShowing(MINUTE_INDEX, true);
                if (listener != null)
                    JniDispatch.Call(listener, "advancePicker", "(I)V", MINUTE_INDEX);
            }
            return true;
        }

        void Select(Timepoint newTime)
        {
            time = newTime;
            controller?.onValueSelected(newTime);
            if (listener != null)
                JniDispatch.Call(listener, "onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", newTime);
        }
    }

    /// <summary>The time picker dialog: keeps the time its dial picks and tells its listener the time set.</summary>
    [JavaClass("com/calrario/materialdatetimepicker/time/TimePickerDialog")]
    public class TimePickerDialog : OnValueSelectedListener
    {
        object callback;
        Timepoint selected;
        bool mode24;

        public static TimePickerDialog newInstance(object callback, int hourOfDay, int minute, int second, bool is24HourMode)
        {
            return new TimePickerDialog { callback = callback, selected = new Timepoint(hourOfDay, minute, second), mode24 = is24HourMode };
        }

        public bool is24HourMode() => mode24;
        public Timepoint getSelectedTime() => selected;
        public void onValueSelected(Timepoint newTime) { selected = newTime; }
        public void advancePicker(int index) { }
        public void enablePicker() { }

        /// <summary>The OK button: the listener gets the time set.</summary>
        public void notifyOnDateListener()
        {
            if (callback != null)
                JniDispatch.Call(callback, "onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;III)V",
                    this, selected.getHour(), selected.getMinute(), selected.getSecond());
        }
    }
}
