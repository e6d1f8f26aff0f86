  /*
   * Clips an ImageView to a rounded rectangle before the image is drawn. The constructors keep the
   * context and XML attribute set. Every OnDraw re-reads the radius attributes from that set,
   * builds a rounded-rectangle path over the whole view, clips the canvas to it and only then lets
   * the base class draw. A nonzero overall radius overrides the four per-corner radii, and each
   * radius property stores its value and invalidates so the view is drawn again.
   */
  using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace CalleZo.Droid
{
    public class RadiusImageView : ImageView
    {
        /// <summary>
        /// Kept so OnDraw can re-read the styled attributes on every draw; the single-context
        /// constructor stores null here.
        /// </summary>
        Context _context;
        IAttributeSet _attrs;

        Android.Content.Res.TypedArray a;

        /// <summary>
        /// Raw integers handed straight to the path, so they act as canvas pixels with no density
        /// conversion.
        /// </summary>
        int _radiusAll;
        int _radiusTopLeft;
        int _radiusTopRight;
        int _radiusBottomLeft;
        int _radiusBottomRight;

        public RadiusImageView(Context context) : base(context)
        {
            try
            {
                _attrs = null;
                _context = context;
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public RadiusImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            try
            {
                _attrs = attrs;
                _context = context;
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public RadiusImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            try
            {
                _attrs = attrs;
                _context = context;
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                // Indices are positions in the styleable array and must match the attribute order
                // of Resource.Styleable.RadiusImageView. Each lookup defaults to the current
                // field, so a value set through a property survives only when the layout does not
                // give that attribute.
                a = _context.ObtainStyledAttributes(_attrs, Resource.Styleable.RadiusImageView);
                _radiusAll = a.GetInt(2, _radiusAll);
                _radiusTopLeft = a.GetInt(3, _radiusTopLeft);
                _radiusTopRight = a.GetInt(4, _radiusTopRight);
                _radiusBottomLeft = a.GetInt(0, _radiusBottomLeft);
                _radiusBottomRight = a.GetInt(1, _radiusBottomRight);
                // The TypedArray goes back to the framework here and must not be read afterwards.
                a.Recycle();

                Path path = new Path();
                RectF rect = new RectF(0, 0, this.Width, this.Height);
                float[] rad;

                // The eight entries are x/y pairs, one pair per corner, each pair equal so the
                // arcs are circular. Example: RadiusAll 0 and only RadiusTopLeft 16 rounds one
                // corner; RadiusAll 12 fills all eight entries with 12.
                if (_radiusAll == 0)
                {
                    rad = new float[] { _radiusTopLeft, _radiusTopLeft, _radiusTopRight, _radiusTopRight, _radiusBottomLeft, _radiusBottomLeft, _radiusBottomRight, _radiusBottomRight };
                }
                else
                {
                    rad = new float[] { _radiusAll, _radiusAll, _radiusAll, _radiusAll, _radiusAll, _radiusAll, _radiusAll, _radiusAll };
                }

                path.AddRoundRect(rect, rad, Path.Direction.Cw);
                // Clipping has to come before base.OnDraw so the image lands inside the path; if
                // anything above throws, the exception is logged and the image is drawn unclipped.
                canvas.ClipPath(path);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex);
            }
            base.OnDraw(canvas);
        }

        public int RadiusTopLeft
        {
            get { return _radiusTopLeft; }
            set
            {
                _radiusTopLeft = value;
                // Invalidate schedules OnDraw, which rebuilds the path from the current fields.
                Invalidate();
            }
        }

        public int RadiusTopRight
        {
            get { return _radiusTopRight; }
            set
            {
                _radiusTopRight = value;
                Invalidate();
            }
        }

        public int RadiusBottomLeft
        {
            get { return _radiusBottomLeft; }
            set
            {
                _radiusBottomLeft = value;
                Invalidate();
            }
        }

        public int RadiusBottomRight
        {
            get { return _radiusBottomRight; }
            set
            {
                _radiusBottomRight = value;
                Invalidate();
            }
        }

        public int RadiusAll
        {
            get { return _radiusAll; }
            set
            {
                // A nonzero value makes OnDraw ignore the four corner radii; setting 0 brings them
                // back.
                _radiusAll = value;
                Invalidate();
            }
        }
    }
}
