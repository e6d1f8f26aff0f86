/*
 * Shows Android's built-in date picker dialog and passes the chosen date to a caller-supplied
 * callback as a .NET DateTime. NewInstance stores the callback, the starting date (the current
 * time when none is given) and whether future dates are blocked. OnCreateDialog builds the dialog
 * from those fields, and OnDateSet converts the picker's values back before calling the callback.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;

namespace CalleZo.Droid
{
    public class DatePickerFragment : Android.App.DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        private bool isFutureDisable;
        private DateTime currently;

        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected, bool isFutureDisable = false, DateTime? currently = null)
        {
            DatePickerFragment picker = new DatePickerFragment();
            picker.isFutureDisable = isFutureDisable;
            picker._dateSelectedHandler = onDateSelected;
            if (!currently.HasValue)
            { picker.currently = DateTime.Now; }
            else { picker.currently = currently.Value; }
            return picker;
        }

        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
        /// <summary>
        /// Defaults to an empty delegate, so OnDateSet does nothing rather than failing when no
        /// handler was assigned.
        /// </summary>
        Action<DateTime> _dateSelectedHandler = delegate { };

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The Android picker counts months from zero, so March (Month 3) is passed as 2.
            DatePickerDialog dialog = new DatePickerDialog(Activity, this, currently.Year, currently.Month - 1, currently.Day);
            if (isFutureDisable)
            {
                // MaxDate takes epoch milliseconds, so the current time makes today the last
                // selectable day.
                dialog.DatePicker.MaxDate = Java.Lang.JavaSystem.CurrentTimeMillis();
            }
            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Undoes the zero-based month: a monthOfYear of 11 becomes December (12).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            _dateSelectedHandler(selectedDate);
        }
    }
}
