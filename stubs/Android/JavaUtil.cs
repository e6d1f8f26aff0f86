// Stand-in of java.util and java.text as the app names them: Locale, SimpleDateFormat (Java date patterns),
// Collections.Sort with a Comparator, and java.lang.System's clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        /// <summary>
        /// Fixed to English here; Java's default follows the system's setting.
        /// </summary>
        public static Locale Default { get; } = new Locale("en");
        public static Locale English { get; } = new Locale("en");
        public static Locale Us { get; } = new Locale("en-US");
        public Locale(string name) { Culture = CultureInfo.GetCultureInfo(name); }
        internal CultureInfo Culture { get; }
    }

    public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5 }

    public class Calendar : Java.Lang.Object
    {
        DateTime date = DateTime.Today;
        /// <summary>
        /// Today at midnight here; Java's getInstance gives the current date and time.
        /// </summary>
        public static Calendar Instance => new Calendar();
        public int Get(CalendarField field) => field == CalendarField.Year ? date.Year : field == CalendarField.Month ? date.Month - 1 : date.Day;
        /// <summary>
        /// Throws on an out-of-range day or month; a lenient Java calendar, the default, rolls it
        /// over.
        /// </summary>
        public void Set(int year, int month, int day) { date = new DateTime(year, month + 1, day); }
        public Date Time { get => new Date(date); set => date = value.Value; }
        /// <summary>
        /// The day is clamped to the month's length here; lenient Java instead rolls 31 January set
        /// to February over into March.
        /// </summary>
        public void Set(CalendarField field, int value)
        {
            if (field == CalendarField.Year) date = new DateTime(value, date.Month, Math.Min(date.Day, DateTime.DaysInMonth(value, date.Month)));
            else if (field == CalendarField.Month) date = new DateTime(date.Year, value + 1, Math.Min(date.Day, DateTime.DaysInMonth(date.Year, value + 1)));
            else date = new DateTime(date.Year, date.Month, value);
        }
        public long TimeInMillis => Time.Time;
    }

    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTime.Now) { }
        public Date(long millis) : this(DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime) { }
        internal Date(DateTime value) { Value = value; }
        internal DateTime Value { get; }
        public long Time => new DateTimeOffset(Value).ToUnixTimeMilliseconds();
    }

    public interface IComparator
    {
        int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs);
    }

    public static class Collections
    {
        /// <summary>Orders the list in place by the comparator; equal elements keep their order, as in Java.</summary>
        public static void Sort(System.Collections.IList list, IComparator comparator)
        {
            var sorted = list.Cast<Java.Lang.Object>().OrderBy(x => x, Comparer<Java.Lang.Object>.Create(comparator.Compare)).ToList();
            for (int i = 0; i < sorted.Count; i++) list[i] = sorted[i];
        }
    }
}

namespace Java.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
        string pattern;
        readonly CultureInfo culture;
        public SimpleDateFormat(string pattern) : this(pattern, Java.Util.Locale.Default) { }
        public SimpleDateFormat(string pattern, Java.Util.Locale locale) { this.pattern = pattern; culture = locale.Culture; }
        public void ApplyPattern(string pattern) => this.pattern = pattern;

        /// <summary>Java's letters as .NET's: a (am/pm) is tt, E (day name) is ddd, the rest mean the same.</summary>
        string NetPattern => pattern.Replace("a", "tt").Replace("EEEE", "dddd").Replace("EEE", "ddd").Replace("E", "ddd").Replace("S", "f");

        public string Format(Java.Util.Date date) => date.Value.ToString(NetPattern, culture);
        public Java.Util.Date Parse(string text) => new Java.Util.Date(DateTime.ParseExact(text, NetPattern, culture));
    }
}

namespace Java.Lang
{
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }
}
