// Stand-in of android.graphics: colours, typefaces (by asset name), bitmaps (files or URLs they were read from)
// and drawables.
using System;
using System.Globalization;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b, byte a = 255) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public int ToArgb() => argb;
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Transparent => new Color(0);
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
        public static Color DarkGray => new Color(unchecked((int)0xFF444444));

        /// <summary>#RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string text)
        {
            // Accepts a three-digit form and a missing '#', which Android's parseColor rejects,
            // but not colour names such as red, which Android accepts: here uint.Parse throws
            // FormatException.
            var hex = text.Trim().TrimStart('#');
            if (hex.Length == 3) hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            uint v = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6) v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;
        public static int GetBlueComponent(int color) => color & 0xFF;
        public static Color Argb(int a, int r, int g, int b) => new Color((byte)r, (byte)g, (byte)b, (byte)a);
        public static Color Rgb(int r, int g, int b) => new Color((byte)r, (byte)g, (byte)b);

        public static implicit operator int(Color c) => c.argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        public string Name { get; }
        Typeface(string name) { Name = name; }
        /// <summary>
        /// No asset is read, so a missing font file is not reported; Create also ignores the style.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager assets, string path) => new Typeface(path);
        public static Typeface Create(string family, TypefaceStyle style) => new Typeface(family);
        public static Typeface Default { get; } = new Typeface("default");
        public static Typeface DefaultBold { get; } = new Typeface("default-bold");
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { SrcAtop, SrcIn, Multiply, Src, Clear }
    }

    /// <summary>An image: its size and where it was read from, and its bytes when it has them.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(int width, int height, string source = null, byte[] bytes = null) { Width = width; Height = height; Source = source; Bytes = bytes; }
        public int Width { get; }
        public int Height { get; }
        public string Source { get; }
        public byte[] Bytes { get; }
        public bool IsRecycled { get; private set; }
        public void Recycle() => IsRecycled = true;
        /// <summary>
        /// Treats the file's raw bytes as if they were pixels, not the decoded pixels Android
        /// reads; without enough bytes it gives opaque white.
        /// </summary>
        public int GetPixel(int x, int y) => Bytes != null && Bytes.Length >= 4 * (y * Width + x) + 4 ? BitConverter.ToInt32(Bytes, 4 * (y * Width + x)) : unchecked((int)0xFFFFFFFF);

        /// <summary>
        /// Format and quality are ignored: the bytes the bitmap was read from are written as they
        /// are, and a bitmap with none writes nothing.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var data = Bytes ?? new byte[0];
            stream.Write(data, 0, data.Length);
            return true;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
        /// <summary>
        /// Keeps the source's bytes unscaled; only the reported size changes.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int width, int height, bool filter) => new Bitmap(width, height, src.Source, src.Bytes);

        public class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat();
            public static readonly CompressFormat Png = new CompressFormat();
        }

        public class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
            public static readonly Config Rgb565 = new Config();
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>
        /// Gives a 1x1 bitmap with no bytes, carrying the resource's name as Source, where Android
        /// decodes the image.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => new Bitmap(1, 1, Android.Host.Platform.NameOf(id).name);
        public static Bitmap DecodeFile(string path) => DecodeFile(path, null);

        /// <summary>Reads the picture's size from its PNG, GIF or JPEG header; with InJustDecodeBounds only the size.</summary>
        public static Bitmap DecodeFile(string path, Options options)
        {
            if (!File.Exists(path)) return null;
            var bytes = File.ReadAllBytes(path);
            var (w, h) = Size(bytes);
            // InSampleSize is ignored, so the size is never divided as it is on Android.
            if (options != null) { options.OutWidth = w; options.OutHeight = h; if (options.InJustDecodeBounds) return null; }
            return new Bitmap(w, h, path, bytes);
        }

        static (int, int) Size(byte[] b)
        {
            int Be(int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = (v << 8) | b[i + k]; return v; }
            if (b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P') return (Be(16, 4), Be(20, 4));
            if (b.Length > 10 && b[0] == (byte)'G' && b[1] == (byte)'I') return (b[6] | b[7] << 8, b[8] | b[9] << 8);
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
                for (int i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) return (Be(i + 7, 2), Be(i + 5, 2));
                    i += 2 + Be(i + 2, 2);
                }
            return (0, 0);
        }
        public static Bitmap DecodeStream(Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            // Always 1x1 whatever the stream holds, whereas Android reads the real size.
            return new Bitmap(1, 1, null, ms.ToArray());
        }
    }

    /// <summary>What a view draws on; the stand-in keeps no pixels.</summary>
    public class Canvas : Java.Lang.Object
    {
        public bool ClipPath(Path path) => true;
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
        public int Save() => 1;
        public void Restore() { }
    }

    public class Path : Java.Lang.Object
    {
        public enum Direction { Cw, Ccw }
        public void AddRoundRect(RectF rect, float[] radii, Direction dir) { }
        public void AddCircle(float x, float y, float radius, Direction dir) { }
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public bool UnderlineText { get; set; }
        public Typeface SetTypeface(Typeface tf) { Typeface = tf; return tf; }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public int Alpha { get; set; } = 255;
        public Drawable Mutate() => this;
        public int ColorFilter { get; private set; }
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = color.ToArgb();
        public void SetColorFilter(int color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = color;
    }

    public class RippleDrawable : Drawable
    {
        public RippleDrawable(Android.Content.Res.ColorStateList color, Drawable content, Drawable mask) { }
        public void SetColor(Android.Content.Res.ColorStateList color) { }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color) { Color = color.ToArgb(); }
        public int Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; }
        public Android.Graphics.Bitmap Bitmap { get; }
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int color) { }
        public void SetCornerRadius(float radius) { }
        public void SetStroke(int width, Android.Graphics.Color color) { }
    }
}
