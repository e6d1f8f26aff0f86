// Stand-in of android.util: the log (written to standard error), attribute sets and display metrics.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    public static class Log
    {
        public static int Error(string tag, string message) { Console.Error.WriteLine("E/" + tag + ": " + message); return 0; }
        public static int Verbose(string tag, string message) { Console.Error.WriteLine("V/" + tag + ": " + message); return 0; }
        public static int Debug(string tag, string message) { Console.Error.WriteLine("D/" + tag + ": " + message); return 0; }
        public static int Info(string tag, string message) { Console.Error.WriteLine("I/" + tag + ": " + message); return 0; }
        public static int Warn(string tag, string message) { Console.Error.WriteLine("W/" + tag + ": " + message); return 0; }
    }

    public interface IAttributeSet
    {
        string GetAttributeValue(string ns, string name);
    }

    /// <summary>The attributes of one element of a layout file.</summary>
    public class AttributeSet : IAttributeSet
    {
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public string GetAttributeValue(string ns, string name) => Values.TryGetValue(name, out var v) ? v : null;
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public int DensityDpi { get; set; } = 320;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public static class TypedValue
    {
        /// <summary>
        /// Sp is scaled by Density here, where Android uses ScaledDensity; both default to 2, so
        /// they differ only if one is changed.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Px ? value : value * metrics.Density;
    }
}
