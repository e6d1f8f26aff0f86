// Binding of com.calrario.materialdatetimepicker.time.TimePickerDialog, which RadialPickerLayout.cs names
// but whose generated file was missing: written by hand in the style of ../RadialPickerLayout.cs.
using System;
using Android.App;
using Android.Runtime;

namespace Com.Calrario.Materialdatetimepicker.Time {
	/// <summary>
	/// The time picker dialog. It keeps the time its RadialPickerLayout picks and tells its listener
	/// the time set.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='TimePickerDialog']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog", DoNotGenerateAcw=true)]
	public class TimePickerDialog : global::Android.App.DialogFragment {
		/// <summary>
		/// Shared cache for the Java class reference. The first FindClass call fills it and every
		/// lookup below reuses it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/calrario/materialdatetimepicker/time/TimePickerDialog", ref java_class_handle);
			}
		}

		/// <summary>
		/// Paired with ThresholdType, this is the class used for nonvirtual calls when the object
		/// is a managed subclass of TimePickerDialog.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares GetType() with this type. Only a managed subclass takes the
		/// nonvirtual path, so an override calling base reaches Java instead of its own registered
		/// callback.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TimePickerDialog); }
		}

		/// <summary>
		/// Wrapper constructor the runtime uses for an existing Java object; transfer decides who
		/// owns javaReference.
		/// </summary>
		protected TimePickerDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static method ID for newInstance, fetched on the first call and kept after that.
		/// </summary>
		static IntPtr id_newInstance_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='TimePickerDialog']/method[@name='newInstance' and count(parameter)=5 and parameter[1][@type='com.calrario.materialdatetimepicker.time.TimePickerDialog.OnTimeSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='boolean']]"
		[Register ("newInstance", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;", "")]
		public static unsafe global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog NewInstance (global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener p0, int p1, int p2, int p3, bool p4)
		{
			// A zero ID means not looked up yet, so the static lookup happens only once.
			if (id_newInstance_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ == IntPtr.Zero)
				id_newInstance_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ = JNIEnv.GetStaticMethodID (class_ref, "newInstance", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;");
			try {
				// Five slots in the "(...;IIIZ)" order: the listener, then three ints, then the
				// boolean. NewInstance(listener, 9, 0, 0, false) fills them as listener, 9, 0, 0,
				// false.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// The C# bool becomes a JNI boolean through JValue, matching the trailing Z of the
				// signature.
				__args [4] = new JValue (p4);
				// TransferLocalRef hands the local reference returned by the static call over to
				// the new wrapper, which takes charge of it.
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (JNIEnv.CallStaticObjectMethod (class_ref, id_newInstance_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate that lets Java read Is24HourMode from a managed subclass. The getter's
		/// Register attribute names the handler that builds it.
		/// </summary>
		static Delegate cb_is24HourMode;
#pragma warning disable 0169
		static Delegate GetIs24HourModeHandler ()
		{
			if (cb_is24HourMode == null)
				cb_is24HourMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is24HourMode);
			return cb_is24HourMode;
		}

		/// <summary>
		/// Wraps the Java dialog without taking its reference and returns the managed property, so
		/// Java sees an override's value.
		/// </summary>
		static bool n_Is24HourMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Is24HourMode;
		}
#pragma warning restore 0169

		static IntPtr id_is24HourMode;
		/// <summary>
		/// Only a getter is bound, so the mode can be read here but not changed.
		/// </summary>
		public virtual unsafe bool Is24HourMode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='TimePickerDialog']/method[@name='is24HourMode' and count(parameter)=0]"
			[Register ("is24HourMode", "()Z", "GetIs24HourModeHandler")]
			get {
				// Fetched once and then reused by every read on the exact type.
				if (id_is24HourMode == IntPtr.Zero)
					id_is24HourMode = JNIEnv.GetMethodID (class_ref, "is24HourMode", "()Z");
				try {
					// The exact type calls is24HourMode virtually. A managed subclass calls it
					// nonvirtually on ThresholdClass, with an uncached ID lookup on every read.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_is24HourMode);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is24HourMode", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for getSelectedTime, built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_getSelectedTime;
#pragma warning disable 0169
		static Delegate GetGetSelectedTimeHandler ()
		{
			if (cb_getSelectedTime == null)
				cb_getSelectedTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedTime);
			return cb_getSelectedTime;
		}

		/// <summary>
		/// Reads the managed SelectedTime and returns a new local reference to the Timepoint, which
		/// Java then owns.
		/// </summary>
		static IntPtr n_GetSelectedTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SelectedTime);
		}
#pragma warning restore 0169

		static IntPtr id_getSelectedTime;
		/// <summary>
		/// The Timepoint comes back from Java as a local reference that the wrapper takes over.
		/// </summary>
		public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Time.Timepoint SelectedTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='TimePickerDialog']/method[@name='getSelectedTime' and count(parameter)=0]"
			[Register ("getSelectedTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;", "GetGetSelectedTimeHandler")]
			get {
				if (id_getSelectedTime == IntPtr.Zero)
					id_getSelectedTime = JNIEnv.GetMethodID (class_ref, "getSelectedTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;");
				try {
					// Uses the same virtual-or-nonvirtual choice as Is24HourMode.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (JNIEnv.CallObjectMethod (Handle, id_getSelectedTime), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSelectedTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate that lets Java call a managed override of NotifyOnDateListener.
		/// </summary>
		static Delegate cb_notifyOnDateListener;
#pragma warning disable 0169
		static Delegate GetNotifyOnDateListenerHandler ()
		{
			if (cb_notifyOnDateListener == null)
				cb_notifyOnDateListener = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifyOnDateListener);
			return cb_notifyOnDateListener;
		}

		/// <summary>
		/// Wraps the dialog without taking over its reference and runs the managed method.
		/// </summary>
		static void n_NotifyOnDateListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NotifyOnDateListener ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for notifyOnDateListener; it stays zero until the first call.
		/// </summary>
		static IntPtr id_notifyOnDateListener;
		/// <summary>
		/// What the OK button does: the listener gets the selected time (the Java library names it so
		/// in both dialogs).
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='TimePickerDialog']/method[@name='notifyOnDateListener' and count(parameter)=0]"
		[Register ("notifyOnDateListener", "()V", "GetNotifyOnDateListenerHandler")]
		public virtual unsafe void NotifyOnDateListener ()
		{
			// Looked up once, on the first call.
			if (id_notifyOnDateListener == IntPtr.Zero)
				id_notifyOnDateListener = JNIEnv.GetMethodID (class_ref, "notifyOnDateListener", "()V");
			try {
				// There are no arguments to pass; only the call path differs by type.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_notifyOnDateListener);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "notifyOnDateListener", "()V"));
			} finally {
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='TimePickerDialog.OnTimeSetListener']"
		[Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener", "", "Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog/IOnTimeSetListenerInvoker")]
		public interface IOnTimeSetListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='TimePickerDialog.OnTimeSetListener']/method[@name='onTimeSet' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.time.TimePickerDialog'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
			[Register ("onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;III)V", "GetOnTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_IIIHandler:Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog/IOnTimeSetListenerInvoker, MaterialDateTimePickerBinding")]
			void OnTimeSet (global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog p0, int p1, int p2, int p3);

		}

		/// <summary>
		/// Lets managed code call a listener implemented in Java.
		/// </summary>
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener", DoNotGenerateAcw=true)]
		internal class IOnTimeSetListenerInvoker : global::Java.Lang.Object, IOnTimeSetListener {

			/// <summary>
			/// Per-instance global reference to the wrapped listener's runtime class. The
			/// constructor sets it and Dispose clears it; ThresholdClass and the onTimeSet lookup
			/// depend on it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface class, found once and used by Validate to check each handle before it
			/// is wrapped.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IOnTimeSetListenerInvoker); }
			}

			/// <summary>
			/// Gives the runtime a typed wrapper for a handle, with transfer saying who owns it.
			/// </summary>
			public static IOnTimeSetListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnTimeSetListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor, so a handle whose object is not an
			/// OnTimeSetListener throws InvalidCastException with its real class name and never
			/// becomes a wrapper.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.time.TimePickerDialog.OnTimeSetListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once and zeroes it, so repeated Dispose calls do
			/// not delete it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The local class reference is promoted to a global reference so it outlives this
			/// frame, then freed at once.
			/// </summary>
			public IOnTimeSetListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate that lets Java call OnTimeSet on a C# listener. The interface's
			/// Register attribute names this handler.
			/// </summary>
			static Delegate cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III;
#pragma warning disable 0169
			static Delegate GetOnTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_IIIHandler ()
			{
				if (cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III == null)
					cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_OnTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III);
				return cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III;
			}

			/// <summary>
			/// Forwards the three ints unchanged; only the dialog argument needs wrapping, without
			/// taking its reference.
			/// </summary>
			static void n_OnTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
			{
				global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnTimeSet (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance, because the ID belongs to this object's own class_ref.
			/// </summary>
			IntPtr id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III;
			public unsafe void OnTimeSet (global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog p0, int p1, int p2, int p3)
			{
				// Looked up on the first OnTimeSet call made on this wrapper.
				if (id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III == IntPtr.Zero)
					id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III = JNIEnv.GetMethodID (class_ref, "onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;III)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Always virtual: the target is a Java implementation of the interface, with no
				// managed subclass to route around.
				JNIEnv.CallVoidMethod (Handle, id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_III, __args);
			}

		}

	}
}
