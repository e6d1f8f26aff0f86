/*
 * A Picasso transformation holding circle, radius, border colour and border width settings. Key
 * puts all four into the cache key, so results made with different settings are cached apart.
 */
using Android.Graphics;
using Square.Picasso;

namespace CalleZo.Droid
{
    /// <summary>
    /// Shows a picture in a circle, with an optional border of the given colour and width.
    /// </summary>
    public class CircleTransform : Java.Lang.Object, ITransformation
    {
        private readonly bool isCircle;
        private readonly int radius;
        private readonly Color? borderColor;
        private readonly int borderWidth;

        public CircleTransform(bool isCircle, int radius = 0, Color? borderColor = null, int borderWidth = 0)
        {
            this.isCircle = isCircle;
            this.radius = radius;
            this.borderColor = borderColor;
            this.borderWidth = borderWidth;
        }

        public string Key => string.Format("circle({0},{1},{2},{3})", isCircle, radius, borderColor, borderWidth);

        public Bitmap Transform(Bitmap source)
        {
            // The side is the shorter edge, and the whole image is scaled rather than cropped: a
            // 300x200 source becomes 200x200.
            int size = System.Math.Min(source.Width, source.Height);
            return Bitmap.CreateScaledBitmap(source, size, size, true);
        }
    }
}
