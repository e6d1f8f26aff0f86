/*
 * A span that, when its text is tapped, passes the tapped view to a handler the caller supplies,
 * and either removes the default link underline or keeps it and changes the text color.
 */
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;
using System.Security.Cryptography;
using Uri = Android.Net.Uri;

namespace CalleZo.Droid
{
    public class MyClickableSpan : ClickableSpan
    {
        /// <summary>
        /// Optional handler; when it is null, a tap does nothing.
        /// </summary>
        public Action<View> Click;
        bool IsUnderline;
        public MyClickableSpan(bool IsUnderline)
        {
            this.IsUnderline = IsUnderline;
        }

        public override void OnClick(View widget)
        {
            // Exceptions from the handler are logged here instead of being passed back to the code
            // that dispatched the click.
            try
            {
                if (Click != null)
                {
                    Click(widget);
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            try
            {
                // The base call first applies the standard link styling (link color and
                // underline), so the lines below only override it.
                base.UpdateDrawState(ds);
                if (!IsUnderline)
                {
                    ds.UnderlineText = false;
                }
                else
                {
                    // When the underline is kept, the link color is replaced by the
                    // EventBackground resource color after it goes through Utils.GetColorFromHex.
                    ds.Color = Utils.GetColorFromHex(ContextCompat.GetColor(Application.Context, Resource.Color.EventBackground));
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
