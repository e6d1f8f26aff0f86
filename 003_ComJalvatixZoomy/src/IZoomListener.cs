/*
 * Binds a Java listener interface for Android .NET code, where each Register attribute maps a C#
 * method to its Java name and JNI signature.
 */
namespace Com.Jalvatix.Zoomy {


	/// <java-name>
	/// com/jalvatix/zoomy/ZoomListener
	/// </java-name>
	[global::Android.Runtime.Register ("com/jalvatix/zoomy/ZoomListener", "", "Com.Jalvatix.Zoomy.IZoomListenerInvoker")]
	public partial interface IZoomListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <summary>
		/// The JNI signature means the method takes an android.view.View and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("onViewEndedZooming", "(Landroid/view/View;)V", "GetOnViewEndedZooming_Landroid_view_View_Handler:Com.Jalvatix.Zoomy.IZoomListenerInvoker, ZoomyLibrary")]
		void OnViewEndedZooming (global::Android.Views.View p0);

		/// <summary>
		/// Same mapping, for the start of zooming.
		/// </summary>
		[global::Android.Runtime.Register ("onViewStartedZooming", "(Landroid/view/View;)V", "GetOnViewStartedZooming_Landroid_view_View_Handler:Com.Jalvatix.Zoomy.IZoomListenerInvoker, ZoomyLibrary")]
		void OnViewStartedZooming (global::Android.Views.View p0);

	}

}
