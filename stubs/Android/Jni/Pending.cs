// Stand-in for the Android and Java types the picker binding and its Java replacement need that the
// platform stand-in (stubs/Android) does not have yet; each is to move to its file there. Android's own
// member names, only the members used.
using System;
using Android.Host;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object { }

    /// <summary>A fragment that shows the dialog OnCreateDialog makes.</summary>
    public class DialogFragment : Java.Lang.Object
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog();

        public void Show(FragmentManager manager, string tag)
        {
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }

        public void Dismiss() => Dialog?.Dismiss();
    }
}

namespace Android.Views.Animations
{
    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        readonly float tension;
        public OvershootInterpolator() : this(2f) { }
        public OvershootInterpolator(float tension) { this.tension = tension; }

        public float GetInterpolation(float t)
        {
            t -= 1f;
            return t * t * ((tension + 1) * t + tension) + 1f;
        }
    }
}

namespace Java.Util
{
    public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5 }

    public class Calendar : Java.Lang.Object
    {
        DateTime date = DateTime.Today;
        public static Calendar Instance => new Calendar();
        public int Get(CalendarField field) => field == CalendarField.Year ? date.Year : field == CalendarField.Month ? date.Month - 1 : date.Day;
        public void Set(int year, int month, int day) { date = new DateTime(year, month + 1, day); }
    }
}
