/*
 * Hands out Roboto and FontAwesome typefaces read from the app's assets, keeping each Roboto style
 * in a static field after its first load so later calls reuse the same Typeface object.
 */
using Android.Content;
using Android.Graphics;

namespace CalleZo.Droid
{
    public class FontFactory
    {
        /// <summary>
        /// One lazily filled slot per Roboto style, shared by every caller for the life of the
        /// process, with no locking between threads.
        /// </summary>
        private static Typeface t1, t2, t3, t4, t5;
        public FontFactory()
        {
        }
        /// <summary>
        /// The context is read only on the first call; later calls return the cached typeface
        /// whatever context is passed.
        /// </summary>
        public static Typeface GetRobotoBold(Context c)
        {
            if (t1 == null)
            {
                t1 = Typeface.CreateFromAsset(c.Assets, "Roboto_Bold.ttf");
            }
            return t1;
        }
        public static Typeface GetRobotoLight(Context c)
        {
            if (t2 == null)
            {
                t2 = Typeface.CreateFromAsset(c.Assets, "Roboto_Light.ttf");
            }
            return t2;
        }
        public static Typeface GetRobotoMedium(Context c)
        {
            if (t3 == null)
            {
                t3 = Typeface.CreateFromAsset(c.Assets, "Roboto_Medium.ttf");
            }
            return t3;
        }
        public static Typeface GetRobotoRegular(Context c)
        {
            if (t4 == null)
            {
                t4 = Typeface.CreateFromAsset(c.Assets, "Roboto_Regular.ttf");
            }
            return t4;
        }



        public static Typeface GetRobotoItalic(Context c)
        {
            if (t5 == null)
            {
                t5 = Typeface.CreateFromAsset(c.Assets, "Roboto-Italic.ttf");
            }
            return t5;
        }

        public static Typeface GetFontAwesome(Context c)
        {
            // The local starts null on each call, so the font file is read from assets every time
            // this method runs.
            Typeface t = null;
            if (t == null)
            {
                t = Typeface.CreateFromAsset(c.Assets, "fontawesome-webfont.ttf");
            }
            return t;
        }
    }
}
