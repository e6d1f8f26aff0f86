// Binding of com.calrario.materialdatetimepicker.date.DatePickerDialog, the generated file of which was
// missing: written by hand in the style of ../RadialPickerLayout.cs, with the members the app calls.
using System;
using Android.App;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Date {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog", DoNotGenerateAcw=true)]
	public class DatePickerDialog : global::Android.App.DialogFragment {
		/// <summary>
		/// Caches the Java class reference. The FindClass overload that takes it by ref looks the
		/// class up on first use, stores it here and returns the stored value on later calls, so
		/// every member below shares one lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID in this class is looked up against this class, and NewInstance calls its
		/// static method on it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/calrario/materialdatetimepicker/date/DatePickerDialog", ref java_class_handle);
			}
		}

		/// <summary>
		/// Works with ThresholdType to pick the call path in each member. This is the class a
		/// nonvirtual call runs on when the managed object is a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// When GetType() equals this type, the object is a plain DatePickerDialog and members call
		/// Java virtually. Any other type is a managed subclass, which takes the nonvirtual path so
		/// that an override calling base reaches the Java code instead of coming back to itself
		/// through the registered callback.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (DatePickerDialog); }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists. transfer says whether
		/// the wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected DatePickerDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static method ID. It stays zero until the first NewInstance call looks it up, and is
		/// kept for every later call.
		/// </summary>
		static IntPtr id_newInstance_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III;
		/// <summary>
		/// Makes a dialog showing the given date; the month is 0-based, as in java.util.Calendar. The
		/// listener hears the date set when the user confirms.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='newInstance' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("newInstance", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;", "")]
		public static unsafe global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog NewInstance (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener p0, int p1, int p2, int p3)
		{
			// A zero ID means no lookup has happened yet, so the lookup runs once and later calls
			// skip it.
			if (id_newInstance_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III == IntPtr.Zero)
				id_newInstance_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III = JNIEnv.GetStaticMethodID (class_ref, "newInstance", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;");
			try {
				// Four slots in the order of the "(...;III)" signature: listener, year, month,
				// day. Three of them are ints, so swapping them would pass wrong values without
				// any error.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// The month is passed on unchanged, so the caller must already have subtracted
				// one. February 2024 goes over as year 2024, month 1.
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Static: no dispatch on the runtime type, so no nonvirtual branch.
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (JNIEnv.CallStaticObjectMethod (class_ref, id_newInstance_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calling into managed code. The Register attribute on the MaxDate
		/// getter names GetGetMaxDateHandler, which builds this once and returns the same delegate
		/// afterwards.
		/// </summary>
		static Delegate cb_getMaxDate;
#pragma warning disable 0169
		static Delegate GetGetMaxDateHandler ()
		{
			if (cb_getMaxDate == null)
				cb_getMaxDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMaxDate);
			return cb_getMaxDate;
		}

		/// <summary>
		/// Runs when Java calls getMaxDate on a managed subclass. It finds the managed wrapper for
		/// the Java object without taking over its reference, reads MaxDate (which may be
		/// overridden) and returns a new local reference that Java then owns.
		/// </summary>
		static IntPtr n_GetMaxDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MaxDate);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setMaxDate, built once by the handler below in the same way as
		/// cb_getMaxDate.
		/// </summary>
		static Delegate cb_setMaxDate_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetMaxDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_setMaxDate_Ljava_util_Calendar_ == null)
				cb_setMaxDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMaxDate_Ljava_util_Calendar_);
			return cb_setMaxDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Java-to-managed path for setMaxDate. Both the dialog and the Calendar argument are
		/// wrapped with DoNotTransfer because Java keeps ownership of those references during the
		/// call.
		/// </summary>
		static void n_SetMaxDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Calendar p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MaxDate = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Instance method IDs for the MaxDate getter and, on the next line, the setter. Each is
		/// looked up against class_ref on first use.
		/// </summary>
		static IntPtr id_getMaxDate;
		static IntPtr id_setMaxDate_Ljava_util_Calendar_;
		/// <summary>
		/// The last day that can be picked; null means no limit. A later day picked becomes this day.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar MaxDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='getMaxDate' and count(parameter)=0]"
			[Register ("getMaxDate", "()Ljava/util/Calendar;", "GetGetMaxDateHandler")]
			get {
				// The cached ID is fetched against this class even for subclasses. The nonvirtual
				// branch below instead asks ThresholdClass for its own ID on every call, without
				// caching it.
				if (id_getMaxDate == IntPtr.Zero)
					id_getMaxDate = JNIEnv.GetMethodID (class_ref, "getMaxDate", "()Ljava/util/Calendar;");
				try {
					// Calls virtually for the exact type and nonvirtually for a managed subclass;
					// ThresholdType explains why.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod (Handle, id_getMaxDate), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxDate", "()Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setMaxDate' and count(parameter)=1 and parameter[1][@type='java.util.Calendar']]"
			[Register ("setMaxDate", "(Ljava/util/Calendar;)V", "GetSetMaxDate_Ljava_util_Calendar_Handler")]
			set {
				// The setter's ID is cached on its own, separately from the getter's, because the
				// two signatures differ.
				if (id_setMaxDate_Ljava_util_Calendar_ == IntPtr.Zero)
					id_setMaxDate_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setMaxDate", "(Ljava/util/Calendar;)V");
				try {
					// One slot for the Calendar, matching the "(Ljava/util/Calendar;)V" signature.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Uses the same virtual-or-nonvirtual choice as the getter.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setMaxDate_Ljava_util_Calendar_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxDate", "(Ljava/util/Calendar;)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate that lets Java reach an override of OnDayOfMonthSelected in a managed
		/// subclass.
		/// </summary>
		static Delegate cb_onDayOfMonthSelected_III;
#pragma warning disable 0169
		static Delegate GetOnDayOfMonthSelected_IIIHandler ()
		{
			if (cb_onDayOfMonthSelected_III == null)
				cb_onDayOfMonthSelected_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int>) n_OnDayOfMonthSelected_III);
			return cb_onDayOfMonthSelected_III;
		}

		/// <summary>
		/// Java passes year, 0-based month and day as plain ints, so only the dialog needs wrapping
		/// before the managed method runs.
		/// </summary>
		static void n_OnDayOfMonthSelected_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDayOfMonthSelected (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onDayOfMonthSelected; it stays zero until the first call.
		/// </summary>
		static IntPtr id_onDayOfMonthSelected_III;
		/// <summary>
		/// What a tap on a day of the month view does: that day (year, 0-based month, day) becomes the
		/// selected one.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='onDayOfMonthSelected' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("onDayOfMonthSelected", "(III)V", "GetOnDayOfMonthSelected_IIIHandler")]
		public virtual unsafe void OnDayOfMonthSelected (int p0, int p1, int p2)
		{
			if (id_onDayOfMonthSelected_III == IntPtr.Zero)
				id_onDayOfMonthSelected_III = JNIEnv.GetMethodID (class_ref, "onDayOfMonthSelected", "(III)V");
			try {
				// Three int slots in signature order: year, 0-based month, day of month. For 29
				// February 2024 that is 2024, 1, 29.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// Uses the same choice of call path as MaxDate.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onDayOfMonthSelected_III, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDayOfMonthSelected", "(III)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for notifyOnDateListener, built on the first request by the handler
		/// below.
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
		/// Java-to-managed path. It wraps the dialog without taking its reference and runs
		/// NotifyOnDateListener, which a subclass may override.
		/// </summary>
		static void n_NotifyOnDateListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NotifyOnDateListener ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for notifyOnDateListener, looked up on the first call.
		/// </summary>
		static IntPtr id_notifyOnDateListener;
		/// <summary>
		/// What the OK button does: the listener gets the selected date.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='notifyOnDateListener' and count(parameter)=0]"
		[Register ("notifyOnDateListener", "()V", "GetNotifyOnDateListenerHandler")]
		public virtual unsafe void NotifyOnDateListener ()
		{
			// The method takes no arguments, so unlike the other members no JValue buffer is
			// built.
			if (id_notifyOnDateListener == IntPtr.Zero)
				id_notifyOnDateListener = JNIEnv.GetMethodID (class_ref, "notifyOnDateListener", "()V");
			try {
				// The exact type calls Java virtually. A subclass calls the Java method directly,
				// so its override can chain to base.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_notifyOnDateListener);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "notifyOnDateListener", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calling OnCreateDialog on a managed subclass. The method overrides the
		/// DialogFragment member, so the framework calls it when the fragment is shown.
		/// </summary>
		static Delegate cb_onCreateDialog_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetOnCreateDialog_Landroid_os_Bundle_Handler ()
		{
			if (cb_onCreateDialog_Landroid_os_Bundle_ == null)
				cb_onCreateDialog_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnCreateDialog_Landroid_os_Bundle_);
			return cb_onCreateDialog_Landroid_os_Bundle_;
		}

		/// <summary>
		/// Wraps the dialog and the Bundle without taking their references, runs OnCreateDialog and
		/// hands Java a new local reference to the Dialog it returns.
		/// </summary>
		static IntPtr n_OnCreateDialog_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnCreateDialog (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onCreateDialog; it stays zero until the first call.
		/// </summary>
		static IntPtr id_onCreateDialog_Landroid_os_Bundle_;
		/// <summary>
		/// The dialog that Show puts on screen: the month of the selected date, its days, OK and Cancel.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='onCreateDialog' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("onCreateDialog", "(Landroid/os/Bundle;)Landroid/app/Dialog;", "GetOnCreateDialog_Landroid_os_Bundle_Handler")]
		public override unsafe global::Android.App.Dialog OnCreateDialog (global::Android.OS.Bundle p0)
		{
			if (id_onCreateDialog_Landroid_os_Bundle_ == IntPtr.Zero)
				id_onCreateDialog_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "onCreateDialog", "(Landroid/os/Bundle;)Landroid/app/Dialog;");
			try {
				// One slot for the Bundle, matching the "(Landroid/os/Bundle;)" part of the
				// signature.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// The exact type calls Java virtually. A subclass goes nonvirtual, so a base call
				// from its override builds the Java dialog instead of looping back.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.App.Dialog> (JNIEnv.CallObjectMethod (Handle, id_onCreateDialog_Landroid_os_Bundle_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.App.Dialog> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onCreateDialog", "(Landroid/os/Bundle;)Landroid/app/Dialog;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerDialog.OnDateSetListener']"
		[Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener", "", "Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateSetListenerInvoker")]
		public interface IOnDateSetListener : IJavaObject {

			/// <summary>
			/// The date set: year, month (0-based) and day of month.
			/// </summary>
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerDialog.OnDateSetListener']/method[@name='onDateSet' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
			[Register ("onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V", "GetOnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_IIIHandler:Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateSetListenerInvoker, MaterialDateTimePickerBinding")]
			void OnDateSet (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3);

		}

		/// <summary>
		/// Lets managed code call a listener implemented in Java.
		/// </summary>
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener", DoNotGenerateAcw=true)]
		internal class IOnDateSetListenerInvoker : global::Java.Lang.Object, IOnDateSetListener {

			/// <summary>
			/// Global reference to the runtime class of the wrapped Java listener. The constructor
			/// sets it per instance and Dispose releases it; ThresholdClass and the onDateSet
			/// lookup both use it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The listener interface class, looked up once when this type is first used and kept
			/// for the instance check in Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IOnDateSetListenerInvoker); }
			}

			/// <summary>
			/// Gives the runtime a typed wrapper for a Java handle; transfer says who owns the
			/// handle.
			/// </summary>
			public static IOnDateSetListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateSetListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes the handle. A Java object that does not
			/// implement OnDateSetListener fails here with an InvalidCastException naming its
			/// actual class, instead of producing a wrapper.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference and zeroes the field, so a second Dispose skips the
			/// delete, before the base releases the object itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The class comes back as a local reference, which is valid only in this native frame.
			/// It is promoted to a global reference and the local one is freed right away.
			/// </summary>
			public IOnDateSetListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate that lets Java call OnDateSet on a listener written in C#. The
			/// interface's Register attribute names this handler.
			/// </summary>
			static Delegate cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
#pragma warning disable 0169
			static Delegate GetOnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_IIIHandler ()
			{
				if (cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III == null)
					cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_OnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III);
				return cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
			}

			/// <summary>
			/// Wraps the listener and the dialog without taking their references and forwards year,
			/// 0-based month and day unchanged.
			/// </summary>
			static void n_OnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
			{
				global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnDateSet (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			/// <summary>
			/// An instance field rather than static, because the ID is looked up against this
			/// object's own class_ref, which can differ for each implementing class.
			/// </summary>
			IntPtr id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
			public unsafe void OnDateSet (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3)
			{
				// Looked up on the first OnDateSet call made on this wrapper.
				if (id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III == IntPtr.Zero)
					id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III = JNIEnv.GetMethodID (class_ref, "onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V");
				// Four slots in signature order: dialog, year, 0-based month, day.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Always a virtual call. The wrapped object is a Java implementation, so there is
				// no managed-subclass case to guard against.
				JNIEnv.CallVoidMethod (Handle, id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III, __args);
			}

		}

	}
}
