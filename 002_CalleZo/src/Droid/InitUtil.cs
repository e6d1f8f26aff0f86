/*
 * Turns an EditText into a tap-only date field backed by the material date picker library.
 * InitDateInput switches off typed input and attaches an EditTouch listener. That listener opens
 * the picker when the finger lifts, starting at the supplied Calendar and capped by maxDate when
 * one is given. On selection, EditTouch writes the date into that same Calendar, shows it as
 * MM/dd/yyyy and then calls the optional OnSelect callback. UnRegisterDateInput removes the
 * listeners. Setup, removal and the date callback each catch and log exceptions instead of passing
 * them on.
 */
using System;
using Java.Text;
using Java.Util;
using English = Java.Util.Locale;

namespace CalleZo.Droid
{
    public class InitUtil
    {
        public static string DATE_FORMATE = "MM/dd/yyyy";

        public interface OnSelect
        {
            void onSelect();
        }

        public static string formatDate(Java.Util.Calendar calendar, string pattern)
        {
            // The English alias is Java.Util.Locale, so this formats with the device's default
            // locale.
            Java.Text.SimpleDateFormat sdf = new Java.Text.SimpleDateFormat(pattern, English.Default);
            sdf.ApplyPattern(pattern);
            return sdf.Format(calendar.Time);
        }

        public static void InitDateInput(
            Android.Widget.EditText editText,
            Calendar calendar,
            Android.App.FragmentManager fragmentManager,
            OnSelect onSelect,
            Java.Util.Calendar maxDate)
        {
            try
            {
                // With InputTypes.Null no keyboard is offered, so the text can only change through
                // the picker.
                editText.InputType = Android.Text.InputTypes.Null;
                editText.SetOnKeyListener(null);
                // EditTouch keeps a reference to the caller's Calendar and changes it in
                // OnDateSet, so the caller sees the chosen date there too.
                EditTouch editTouch = new EditTouch(editText, calendar, maxDate, fragmentManager, onSelect);
                editText.SetOnTouchListener(editTouch);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }

        public static void UnRegisterDateInput(Android.Widget.EditText editText)
        {
            try
            {
                // The input type stays Null after unregistering, so the field remains
                // non-typeable.
                editText.InputType = Android.Text.InputTypes.Null;
                editText.SetOnKeyListener(null);
                editText.SetOnTouchListener(null);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }
    }

    public class EditTouch : Java.Lang.Object, Android.Views.View.IOnTouchListener, Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener
    {
        private Android.Widget.EditText editText;
        private Calendar calendar;
        private Calendar maxDate;
        private Android.App.FragmentManager fragmentManager;
        private InitUtil.OnSelect onSelect;

        public EditTouch(
            Android.Widget.EditText editText,
            Calendar calendar,
            Calendar maxDate,
            Android.App.FragmentManager fragmentManager,
            InitUtil.OnSelect onSelect)
        {
            this.editText = editText;
            this.calendar = calendar;
            this.maxDate = maxDate;
            this.fragmentManager = fragmentManager;
            this.onSelect = onSelect;
        }
        public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
        {
            // Opening only on Up gives one dialog per tap. Returning true for every action
            // consumes Down and Move as well, so the EditText's own touch handling never runs.
            if (e.Action == Android.Views.MotionEventActions.Up)
            {
                editText.RequestFocus();
                var dialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.NewInstance(
                    this,
                    calendar.Get(Java.Util.CalendarField.Year),
                    calendar.Get(Java.Util.CalendarField.Month),
                    calendar.Get(Java.Util.CalendarField.DayOfMonth));
                // When maxDate is null, the picker keeps its own default upper limit.
                if (maxDate != null)
                {
                    dialog.MaxDate = maxDate;
                }
                dialog.Show(fragmentManager, "date");
            }
            return true;
        }

        public static string DATE_FORMATE = "MM/dd/yyyy";

        public static string formatDate(Java.Util.Calendar calendar, string pattern)
        {
            Java.Text.SimpleDateFormat sdf = new Java.Text.SimpleDateFormat(pattern, English.Default);
            sdf.ApplyPattern(pattern);
            return sdf.Format(calendar.Time);
        }

        /// <summary>
        /// p1, p2 and p3 are year, month and day, matching the order passed to NewInstance. The
        /// month is Calendar's zero-based value, so it is stored without adjusting.
        /// </summary>
        public void OnDateSet(Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3)
        {
            try
            {
                calendar.Set(Java.Util.CalendarField.Year, p1);
                calendar.Set(Java.Util.CalendarField.Month, p2);
                calendar.Set(Java.Util.CalendarField.DayOfMonth, p3);
                // Shows the updated Calendar with the fixed MM/dd/yyyy pattern, so the text always
                // matches the stored date.
                editText.Text = formatDate(calendar, DATE_FORMATE);
                if (onSelect != null)
                {
                    onSelect.onSelect();
                }
            }
            catch(Exception e)
            {
                Utility.LogException(e);
            }
        }
    }
}
