// Stand-in for the Java class com.calrario.materialdatetimepicker.date.DatePickerDialog: the dialog keeps
// the date picked (never past its max date), shows a month on the phone, and tells its listener the date
// set. The binding in 001_ComCalrarioMaterialdatetimepicke reaches it through JNIEnv by its JNI name;
// methods keep their Java names, months are 0-based as in java.util.Calendar.
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Calendar = Java.Util.Calendar;
using CalendarField = Java.Util.CalendarField;

namespace JavaLibraries.MaterialDateTimePicker
{
    [JavaClass("com/calrario/materialdatetimepicker/date/DatePickerDialog")]
    public class DatePickerDialog
    {
        object callback;
        DateTime selected;
        Calendar maxDate;

        public static DatePickerDialog newInstance(object callback, int year, int monthOfYear, int dayOfMonth)
        {
            return new DatePickerDialog { callback = callback, selected = new DateTime(year, monthOfYear + 1, dayOfMonth) };
        }

        public Calendar getMaxDate() => maxDate;

        public void setMaxDate(Calendar calendar)
        {
            maxDate = calendar;
            onDayOfMonthSelected(selected.Year, selected.Month - 1, selected.Day);
        }

        internal DateTime Selected => selected;
        internal DateTime? Max => maxDate == null ? (DateTime?)null
            : new DateTime(maxDate.Get(CalendarField.Year), maxDate.Get(CalendarField.Month) + 1, maxDate.Get(CalendarField.DayOfMonth));

        /// <summary>A day tapped in the month view; a day past the max date gives the max date.</summary>
        public void onDayOfMonthSelected(int year, int month, int day)
        {
            selected = new DateTime(year, month + 1, day);
            if (Max is DateTime max && selected > max)
                selected = max;
        }

        /// <summary>The OK button: the listener gets the date set.</summary>
        public void notifyOnDateListener()
        {
            if (callback != null)
                JniDispatch.Call(callback, "onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V",
                    this, selected.Year, selected.Month - 1, selected.Day);
        }

        /// <summary>The dialog the fragment shows: the month of the selected date.</summary>
        public Dialog onCreateDialog(Bundle savedInstanceState)
        {
            return new MonthDialog(this);
        }

        /// <summary>
        /// The picker on the phone: the selected date and the days of its month that can be picked. The
        /// device presses a day number, "&lt;" or "&gt;" for the month before or after, a date as yyyy-MM-dd,
        /// OK (the listener gets the date) or CANCEL.
        /// </summary>
        sealed class MonthDialog : Dialog
        {
            readonly DatePickerDialog picker;

            public MonthDialog(DatePickerDialog picker) { this.picker = picker; }

            public override string Describe()
            {
                var first = new DateTime(picker.Selected.Year, picker.Selected.Month, 1);
                var days = Enumerable.Range(1, DateTime.DaysInMonth(first.Year, first.Month)).Where(d => picker.Max == null || first.AddDays(d - 1) <= picker.Max);
                return picker.Selected.ToString("ddd, MMM d yyyy", CultureInfo.InvariantCulture) + " | " + first.ToString("MMMM yyyy", CultureInfo.InvariantCulture)
                    + " [<, " + string.Join(", ", days) + ", >] {CANCEL, OK}";
            }

            public override bool Press(string text)
            {
                var s = picker.Selected;
                if (string.Equals(text, "OK", StringComparison.OrdinalIgnoreCase))
                {
                    Dismiss();
                    picker.notifyOnDateListener();
                    return true;
                }
                if (string.Equals(text, "CANCEL", StringComparison.OrdinalIgnoreCase))
                {
                    Dismiss();
                    return true;
                }
                if (text == "<" || text == ">")
                {
                    var month = s.AddMonths(text == "<" ? -1 : 1);
                    picker.onDayOfMonthSelected(month.Year, month.Month - 1, Math.Min(s.Day, DateTime.DaysInMonth(month.Year, month.Month)));
                }
                else if (int.TryParse(text, out int day) && day >= 1 && day <= DateTime.DaysInMonth(s.Year, s.Month))
                    picker.onDayOfMonthSelected(s.Year, s.Month - 1, day);
                else if (DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    picker.onDayOfMonthSelected(date.Year, date.Month - 1, date.Day);
                else
                    return false;
                Platform.Show("dialog: " + Describe());
                return true;
            }
        }
    }
}
