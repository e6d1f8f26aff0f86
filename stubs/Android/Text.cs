// Stand-in of android.text: spannable text with its spans (a tap on a text with links runs its first
// ClickableSpan), text change events, input types and movement methods.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;

namespace Android.Text
{
    [Flags] public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17, ExclusiveInclusive = 34, InclusiveInclusive = 18 }

    [Flags] public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextVariationEmailAddress = 32, TextFlagCapSentences = 16384, NumberVariationPassword = 16 }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence, ISpannable
    {
        readonly string text;
        readonly List<(object span, int start, int end)> spans = new List<(object, int, int)>();
        public SpannableString(string text) { this.text = text ?? string.Empty; }
        public SpannableString(Java.Lang.ICharSequence text) : this(text?.ToString()) { }
        /// <summary>
        /// The flags are not kept, and GetSpans returns every span of a type whatever its range;
        /// Android's GetSpans takes a start, end and type.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add((what, start, end));
        public T[] GetSpans<T>() => spans.Select(s => s.span).OfType<T>().ToArray();
        public int Length() => text.Length;
        public override string ToString() => text;
    }

    public interface ISpannable : Java.Lang.ICharSequence { }

    public class SpannableStringBuilder : SpannableString
    {
        public SpannableStringBuilder(string text) : base(text) { }
    }

    public interface IEditable : Java.Lang.ICharSequence { }

    public class Editable : Java.Lang.Object, IEditable
    {
        readonly string text;
        public Editable(string text) { this.text = text; }
        public override string ToString() => text;
        public int Length() => text.Length;
    }

    public interface IInputFilter { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text?.ToString() ?? ""; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public class TextPaint : Paint
    {
        public float BaselineShift { get; set; }
    }

    public interface ITextWatcher { }

    public static class TextUtils
    {
        public static bool IsEmpty(string text) => string.IsNullOrEmpty(text);
        public enum TruncateAt { End, Start, Middle, Marquee }
    }

    public static class Html
    {
        /// <summary>
        /// Only strips tags, giving plain text with entities such as &amp;amp; left undecoded;
        /// Android's FromHtml decodes entities and returns styled text with spans.
        /// </summary>
        public static Java.Lang.ICharSequence FromHtml(string source) => new Java.Lang.String(System.Text.RegularExpressions.Regex.Replace(source ?? "", "<[^>]+>", ""));
        public static Java.Lang.ICharSequence FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);
    }

    public enum FromHtmlOptions { ModeLegacy = 0 }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public virtual void UpdateDrawState(Android.Text.TextPaint ds) { }
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public virtual void UpdateMeasureState(Android.Text.TextPaint paint) { }
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);
        public override void UpdateDrawState(Android.Text.TextPaint ds) { ds.UnderlineText = true; }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color.ToArgb(); }
        public ForegroundColorSpan(int color) { ForegroundColor = color; }
        public int ForegroundColor { get; }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }

    public class UnderlineSpan : CharacterStyle { }

    public class RelativeSizeSpan : CharacterStyle { public RelativeSizeSpan(float proportion) { } }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) { Family = family; }
        public string Family { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }
    public interface ITransformationMethod { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
    public class ScrollingMovementMethod : LinkMovementMethod { }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}

namespace Android.Text.Format
{
    public static class DateUtils
    {
        /// <summary>
        /// Ignores now and minResolution and prints the time in the general date and time pattern;
        /// Android gives a relative phrase such as "3 minutes ago".
        /// </summary>
        public static string GetRelativeTimeSpanString(long time, long now, long minResolution) => new DateTime(1970, 1, 1).AddMilliseconds(time).ToString("g");
    }
}
