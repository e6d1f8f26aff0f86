using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace CalleZo.Droid
{
    /// <summary>
    /// Draws the spanned text in the given typeface (the app's own fonts, which a family name
    /// cannot name).
    /// </summary>
    public class CustomTypeFaceSpan : TypefaceSpan
    {
        private readonly Typeface newType;

        public CustomTypeFaceSpan(string family, Typeface type) : base(family)
        {
            newType = type;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            ds.SetTypeface(newType);
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            paint.SetTypeface(newType);
        }
    }
}
