/*
 * Maps the Java interface com/jalvatix/zoomy/TapListener to a managed interface whose single OnTap
 * method receives an Android View.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Com.Jalvatix.Zoomy
{
    [Register("com/jalvatix/zoomy/TapListener", "", "Com.Jalvatix.Zoomy.ITapListenerInvoker")]
    public interface ITapListener : IJavaObject, IDisposable
    {
        [Register("onTap", "(Landroid/view/View;)V", "GetOnTap_Landroid_view_View_Handler:Com.Jalvatix.Zoomy.ITapListenerInvoker, ZoomyLibrary")]
        void OnTap(View p0);
    }
}
