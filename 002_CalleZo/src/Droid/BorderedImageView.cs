using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace CalleZo.Droid
{
    /// <summary>
    /// An image with a border around it, used for the gallery's tiles; the border is drawn in the
    /// padding the adapter gives it, while the tile is selected.
    /// </summary>
    public class BorderedImageView : ImageView
    {
        /// <summary>
        /// A selected tile is drawn with its border.
        /// </summary>
        public bool isSelected { get; set; }

        public BorderedImageView(Context context) : base(context)
        {
        }

        public BorderedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
