/*
 * Exposes a Java radial time-picker layout to managed code: each constructor, property and method
 * forwards to the Java object through JNI, and each Java call into an overridable member is routed
 * back to the managed peer. Every managed-to-Java member looks up a JNI method ID on first use and
 * caches it in a static field. It then compares GetType() with ThresholdType, calling virtually
 * for this exact class and non-virtually on the Java class for a managed subclass. Java-to-managed
 * callbacks go through a static delegate that a Get…Handler method builds once; its n_ method
 * finds the managed peer for the Java handle and calls the virtual member. The value-selected
 * listener has an invoker that wraps listeners written in Java and an implementor that raises
 * three managed events, and all three events share one implementor held through a weak reference.
 */
using Android.Runtime;
using System;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Com.Calrario.Materialdatetimepicker.Time;

namespace Com.Calrario.Materialdatetimepicker.Time {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialPickerLayout", DoNotGenerateAcw=true)]
	public class RadialPickerLayout : global::Android.Widget.FrameLayout, global::Android.Views.View.IOnTouchListener {
		/// <summary>
		/// Cached JNI class handle for the Java class. It stays IntPtr.Zero until the first read of
		/// class_ref, which passes it by ref, so later reads reuse the handle instead of searching
		/// for the class again.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID lookup in this class starts from this class reference, so each member
		/// that calls into Java reads it first.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/calrario/materialdatetimepicker/time/RadialPickerLayout", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this decides the dispatch mode. Members compare GetType()
		/// with ThresholdType, and for a managed subclass they call non-virtually on this class.
		/// The Java implementation then runs, instead of the subclass's Java override that would
		/// lead back into the managed override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Only an instance whose runtime type equals this exact type takes the virtual-call path
		/// in the members below.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (RadialPickerLayout); }
		}

		/// <summary>
		/// Wraps a Java instance that already exists; transfer tells the runtime whether this
		/// wrapper takes over the passed JNI reference. It is used when a Java object reaches
		/// managed code and needs a managed peer.
		/// </summary>
		protected RadialPickerLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java (Context, AttributeSet) constructor. It is looked up once and
		/// reused by each instance created as exactly RadialPickerLayout; subclasses do not use it.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/constructor[@name='RadialPickerLayout' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe RadialPickerLayout (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the peer is being created for a Java object that exists.
			// Making a second Java object here would leave two Java objects behind one wrapper, so
			// the constructor stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two JValue slots, one per constructor argument, filled in the order of the
				// signature string: the Context first, then the AttributeSet.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// A managed subclass has its own Java peer class, so that instance is built from
				// GetType() and the constructor signature. Only the exact type uses the cached
				// constructor ID below.
				if (GetType () != typeof (RadialPickerLayout)) {
					// StartCreateInstance allocates the Java object and returns a local reference,
					// which SetHandle takes over (TransferLocalRef). FinishCreateInstance then
					// runs the Java constructor with the same two arguments.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
					return;
				}

				// The constructor is looked up under the JNI name <init>, once; zero means it has
				// not been looked up yet.
				if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
				// Same two-step creation as for subclasses, but it uses the class reference and
				// the cached constructor ID.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed getCurrentItemShowing callback; it stays null
		/// until it is first requested.
		/// </summary>
		static Delegate cb_getCurrentItemShowing;
#pragma warning disable 0169
		/// <summary>
		/// Nothing calls this directly: it is found by name from the connector string in the
		/// Register attribute on CurrentItemShowing. It wraps n_GetCurrentItemShowing once, so
		/// every request gets the same delegate instance.
		/// </summary>
		static Delegate GetGetCurrentItemShowingHandler ()
		{
			if (cb_getCurrentItemShowing == null)
				cb_getCurrentItemShowing = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentItemShowing);
			return cb_getCurrentItemShowing;
		}

		/// <summary>
		/// Runs when Java calls getCurrentItemShowing on an object whose managed type overrides it.
		/// It finds the managed peer for native__this without taking over the reference
		/// (DoNotTransfer), then reads the virtual property so the override answers.
		/// </summary>
		static int n_GetCurrentItemShowing (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentItemShowing;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for getCurrentItemShowing; it is zero until the property is first read.
		/// </summary>
		static IntPtr id_getCurrentItemShowing;
		/// <summary>
		/// Returns the Java int unchanged; its range and meaning are decided on the Java side.
		/// </summary>
		public virtual unsafe int CurrentItemShowing {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getCurrentItemShowing' and count(parameter)=0]"
			[Register ("getCurrentItemShowing", "()I", "GetGetCurrentItemShowingHandler")]
			get {
				// The lookup uses class_ref, so the first read also loads the class handle if no
				// other member has done so yet.
				if (id_getCurrentItemShowing == IntPtr.Zero)
					id_getCurrentItemShowing = JNIEnv.GetMethodID (class_ref, "getCurrentItemShowing", "()I");
				try {

					// For the exact type, the call is virtual and uses the cached ID. For a
					// subclass, the ID is looked up on ThresholdClass on every call and called
					// non-virtually. An override that reads base.CurrentItemShowing therefore
					// reaches Java instead of coming back to itself.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getCurrentItemShowing);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCurrentItemShowing", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getHours callback, built on first request as with
		/// CurrentItemShowing.
		/// </summary>
		static Delegate cb_getHours;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on Hours; it creates the wrapped delegate only
		/// once.
		/// </summary>
		static Delegate GetGetHoursHandler ()
		{
			if (cb_getHours == null)
				cb_getHours = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHours);
			return cb_getHours;
		}

		/// <summary>
		/// Java-to-managed entry for getHours: resolves the managed peer and reads the virtual
		/// Hours, so a subclass override supplies the value.
		/// </summary>
		static int n_GetHours (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Hours;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getHours method ID; zero means not yet looked up.
		/// </summary>
		static IntPtr id_getHours;
		/// <summary>
		/// Returns the Java getHours result as-is.
		/// </summary>
		public virtual unsafe int Hours {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getHours' and count(parameter)=0]"
			[Register ("getHours", "()I", "GetGetHoursHandler")]
			get {
				// The ID is cached after the first lookup, so later reads skip the JNI search.
				if (id_getHours == IntPtr.Zero)
					id_getHours = JNIEnv.GetMethodID (class_ref, "getHours", "()I");
				try {

					// Same split as CurrentItemShowing: virtual for the exact type, non-virtual on
					// the Java class for a subclass.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getHours);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHours", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getIsCurrentlyAmOrPm callback.
		/// </summary>
		static Delegate cb_getIsCurrentlyAmOrPm;
#pragma warning disable 0169
		/// <summary>
		/// Located by name from the Register attribute on IsCurrentlyAmOrPm; it builds the delegate
		/// on the first call only.
		/// </summary>
		static Delegate GetGetIsCurrentlyAmOrPmHandler ()
		{
			if (cb_getIsCurrentlyAmOrPm == null)
				cb_getIsCurrentlyAmOrPm = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIsCurrentlyAmOrPm);
			return cb_getIsCurrentlyAmOrPm;
		}

		/// <summary>
		/// Called from Java; forwards to the virtual IsCurrentlyAmOrPm of the managed peer.
		/// </summary>
		static int n_GetIsCurrentlyAmOrPm (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCurrentlyAmOrPm;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getIsCurrentlyAmOrPm method ID.
		/// </summary>
		static IntPtr id_getIsCurrentlyAmOrPm;
		/// <summary>
		/// An int from Java, not a bool or enum; the values it can take come from the Java class.
		/// </summary>
		public virtual unsafe int IsCurrentlyAmOrPm {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getIsCurrentlyAmOrPm' and count(parameter)=0]"
			[Register ("getIsCurrentlyAmOrPm", "()I", "GetGetIsCurrentlyAmOrPmHandler")]
			get {
				// One JNI lookup on first read, then reuse.
				if (id_getIsCurrentlyAmOrPm == IntPtr.Zero)
					id_getIsCurrentlyAmOrPm = JNIEnv.GetMethodID (class_ref, "getIsCurrentlyAmOrPm", "()I");
				try {

					// Virtual call for the exact type, non-virtual on the Java class for
					// subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getIsCurrentlyAmOrPm);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIsCurrentlyAmOrPm", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getMinutes callback.
		/// </summary>
		static Delegate cb_getMinutes;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on Minutes; creates the delegate once.
		/// </summary>
		static Delegate GetGetMinutesHandler ()
		{
			if (cb_getMinutes == null)
				cb_getMinutes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinutes);
			return cb_getMinutes;
		}

		/// <summary>
		/// Java-to-managed entry: resolves the peer and reads its virtual Minutes.
		/// </summary>
		static int n_GetMinutes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Minutes;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getMinutes method ID.
		/// </summary>
		static IntPtr id_getMinutes;
		/// <summary>
		/// Returns the Java int unchanged.
		/// </summary>
		public virtual unsafe int Minutes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getMinutes' and count(parameter)=0]"
			[Register ("getMinutes", "()I", "GetGetMinutesHandler")]
			get {
				// Looked up lazily and then kept for all instances.
				if (id_getMinutes == IntPtr.Zero)
					id_getMinutes = JNIEnv.GetMethodID (class_ref, "getMinutes", "()I");
				try {

					// Dispatch split as in the other getters, which keeps base calls from a
					// subclass override out of a loop.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getMinutes);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinutes", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getSeconds callback.
		/// </summary>
		static Delegate cb_getSeconds;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on Seconds; builds the delegate once.
		/// </summary>
		static Delegate GetGetSecondsHandler ()
		{
			if (cb_getSeconds == null)
				cb_getSeconds = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSeconds);
			return cb_getSeconds;
		}

		/// <summary>
		/// Java-to-managed entry: resolves the peer and reads its virtual Seconds.
		/// </summary>
		static int n_GetSeconds (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Seconds;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getSeconds method ID.
		/// </summary>
		static IntPtr id_getSeconds;
		/// <summary>
		/// Returns the Java int unchanged.
		/// </summary>
		public virtual unsafe int Seconds {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getSeconds' and count(parameter)=0]"
			[Register ("getSeconds", "()I", "GetGetSecondsHandler")]
			get {
				// The ID is looked up on first read only.
				if (id_getSeconds == IntPtr.Zero)
					id_getSeconds = JNIEnv.GetMethodID (class_ref, "getSeconds", "()I");
				try {

					// Virtual for the exact type, non-virtual on the Java class for a managed
					// subclass.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getSeconds);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSeconds", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getTime callback, whose return value is an object, not a
		/// primitive.
		/// </summary>
		static Delegate cb_getTime;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on the Time getter; the Func returns IntPtr because
		/// the result goes back to Java as a handle.
		/// </summary>
		static Delegate GetGetTimeHandler ()
		{
			if (cb_getTime == null)
				cb_getTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTime);
			return cb_getTime;
		}

		/// <summary>
		/// Java expects an object handle back, so the managed Timepoint is turned into a new local
		/// JNI reference with ToLocalJniHandle and returned as the Java result.
		/// </summary>
		static IntPtr n_GetTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Time);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setTime callback.
		/// </summary>
		static Delegate cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on the Time setter; creates the delegate once.
		/// </summary>
		static Delegate GetSetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		/// <summary>
		/// Java passes the new Timepoint as a handle. It is wrapped without taking ownership and
		/// assigned through the virtual setter, so a subclass override sees the value.
		/// </summary>
		static void n_SetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Time = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter method ID, cached apart from the setter's, so reading Time never looks up
		/// setTime.
		/// </summary>
		static IntPtr id_getTime;
		/// <summary>
		/// Setter method ID, looked up on the first assignment to Time.
		/// </summary>
		static IntPtr id_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		/// <summary>
		/// Get and set each cross into Java; the Timepoint is not stored on the managed side.
		/// </summary>
		public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Time.Timepoint Time {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getTime' and count(parameter)=0]"
			[Register ("getTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;", "GetGetTimeHandler")]
			get {
				// Looked up once for all instances.
				if (id_getTime == IntPtr.Zero)
					id_getTime = JNIEnv.GetMethodID (class_ref, "getTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;");
				try {

					// The returned local reference is taken over by the wrapper
					// (TransferLocalRef), which releases it later. A null handle from Java yields
					// a null Timepoint.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (JNIEnv.CallObjectMethod  (Handle, id_getTime), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setTime' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.time.Timepoint']]"
			[Register ("setTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetSetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
			set {
				// Setter ID is cached independently of the getter ID.
				if (id_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == IntPtr.Zero)
					id_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNIEnv.GetMethodID (class_ref, "setTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V");
				try {
					// One JValue slot carrying the Timepoint handle for the (Timepoint)V
					// signature.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Same dispatch split as the getters, here for a void call with one argument.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the initialize callback, which takes four arguments.
		/// </summary>
		static Delegate cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on Initialize; the Action type lists three object
		/// handles followed by the boolean.
		/// </summary>
		static Delegate GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_ZHandler ()
		{
			if (cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z == null)
				cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z);
			return cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z;
		}

		/// <summary>
		/// The three object arguments arrive as handles and are wrapped without taking ownership.
		/// The boolean arrives as a plain bool, and all four go to the virtual Initialize.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, bool p3)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog p1 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p2 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for initialize; the long name mirrors the full JNI signature so
		/// overloads cannot collide.
		/// </summary>
		static IntPtr id_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.time.TimePickerDialog'] and parameter[3][@type='com.calrario.materialdatetimepicker.time.Timepoint'] and parameter[4][@type='boolean']]"
		[Register ("initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;Lcom/calrario/materialdatetimepicker/time/Timepoint;Z)V", "GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_ZHandler")]
		public virtual unsafe void Initialize (global::Android.Content.Context p0, global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog p1, global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p2, bool p3)
		{
			if (id_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z == IntPtr.Zero)
				id_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z = JNIEnv.GetMethodID (class_ref, "initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;Lcom/calrario/materialdatetimepicker/time/Timepoint;Z)V");
			try {
				// Four slots in signature order: Context, TimePickerDialog, Timepoint, then the
				// boolean (Z).
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Virtual for the exact type, non-virtual on the Java class for a subclass, as in
				// every member here.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;Lcom/calrario/materialdatetimepicker/time/Timepoint;Z)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the onTouch callback, which returns a boolean.
		/// </summary>
		static Delegate cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on OnTouch; the Func returns bool to match the
		/// Z return type.
		/// </summary>
		static Delegate GetOnTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ == null)
				cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_OnTouch_Landroid_view_View_Landroid_view_MotionEvent_);
			return cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// Android calls onTouch on the listener registered for a view. This resolves the layout
		/// peer, the touched View and the MotionEvent, then returns the managed result. Under the
		/// OnTouchListener contract, true means the event was consumed.
		/// </summary>
		static bool n_OnTouch_Landroid_view_View_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.MotionEvent p1 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnTouch (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached onTouch method ID.
		/// </summary>
		static IntPtr id_onTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='onTouch' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.MotionEvent']]"
		[Register ("onTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)Z", "GetOnTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler")]
		public virtual unsafe bool OnTouch (global::Android.Views.View p0, global::Android.Views.MotionEvent p1)
		{
			if (id_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)Z");
			try {
				// Two slots: the View first, then the MotionEvent.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);

				// The result is held in a local so that both dispatch branches share one return.
				bool __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallBooleanMethod (Handle, id_onTouch_Landroid_view_View_Landroid_view_MotionEvent_, __args);
				else
					__ret = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)Z"), __args);
				// Returns whatever the Java onTouch returned for this event.
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setAmOrPm callback.
		/// </summary>
		static Delegate cb_setAmOrPm_I;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on SetAmOrPm; creates the delegate once.
		/// </summary>
		static Delegate GetSetAmOrPm_IHandler ()
		{
			if (cb_setAmOrPm_I == null)
				cb_setAmOrPm_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAmOrPm_I);
			return cb_setAmOrPm_I;
		}

		/// <summary>
		/// Java-to-managed entry: passes the int straight to the virtual SetAmOrPm of the managed
		/// peer.
		/// </summary>
		static void n_SetAmOrPm_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAmOrPm (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached setAmOrPm method ID.
		/// </summary>
		static IntPtr id_setAmOrPm_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setAmOrPm' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAmOrPm", "(I)V", "GetSetAmOrPm_IHandler")]
		public virtual unsafe void SetAmOrPm (int p0)
		{
			if (id_setAmOrPm_I == IntPtr.Zero)
				id_setAmOrPm_I = JNIEnv.GetMethodID (class_ref, "setAmOrPm", "(I)V");
			try {
				// A single int slot; no range check happens here, so validation is left to the
				// Java method.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Virtual call for the exact type, non-virtual for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setAmOrPm_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAmOrPm", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setCurrentItemShowing callback.
		/// </summary>
		static Delegate cb_setCurrentItemShowing_IZ;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on SetCurrentItemShowing; the Action takes an
		/// int and a bool.
		/// </summary>
		static Delegate GetSetCurrentItemShowing_IZHandler ()
		{
			if (cb_setCurrentItemShowing_IZ == null)
				cb_setCurrentItemShowing_IZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, bool>) n_SetCurrentItemShowing_IZ);
			return cb_setCurrentItemShowing_IZ;
		}

		/// <summary>
		/// Java-to-managed entry: forwards both primitives unchanged to the virtual
		/// SetCurrentItemShowing.
		/// </summary>
		static void n_SetCurrentItemShowing_IZ (IntPtr jnienv, IntPtr native__this, int p0, bool p1)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrentItemShowing (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the (IZ)V overload.
		/// </summary>
		static IntPtr id_setCurrentItemShowing_IZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setCurrentItemShowing' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[Register ("setCurrentItemShowing", "(IZ)V", "GetSetCurrentItemShowing_IZHandler")]
		public virtual unsafe void SetCurrentItemShowing (int p0, bool p1)
		{
			if (id_setCurrentItemShowing_IZ == IntPtr.Zero)
				id_setCurrentItemShowing_IZ = JNIEnv.GetMethodID (class_ref, "setCurrentItemShowing", "(IZ)V");
			try {
				// Two slots matching (IZ)V: the int first, then the boolean.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Same dispatch split as the other void calls.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setCurrentItemShowing_IZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCurrentItemShowing", "(IZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setOnValueSelectedListener callback.
		/// </summary>
		static Delegate cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on SetOnValueSelectedListener; creates the delegate
		/// once.
		/// </summary>
		static Delegate GetSetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_Handler ()
		{
			if (cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ == null)
				cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_);
			return cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_;
		}

		/// <summary>
		/// Runs when Java calls setOnValueSelectedListener on a subclassed peer.
		/// </summary>
		static void n_SetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject returns the listener's managed peer when it has one, such as the
			// implementor. Otherwise it wraps the Java listener in
			// IOnValueSelectedListenerInvoker, which the interface's Register attribute names.
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnValueSelectedListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setOnValueSelectedListener.
		/// </summary>
		static IntPtr id_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setOnValueSelectedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.time.RadialPickerLayout.OnValueSelectedListener']]"
		[Register ("setOnValueSelectedListener", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener;)V", "GetSetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_Handler")]
		public virtual unsafe void SetOnValueSelectedListener (global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener p0)
		{
			if (id_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ == IntPtr.Zero)
				id_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ = JNIEnv.GetMethodID (class_ref, "setOnValueSelectedListener", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener;)V");
			try {
				// One slot holding the listener handle, which is null when the listener is being
				// cleared.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Dispatch split as in the other members.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnValueSelectedListener", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the trySettingInputEnabled callback.
		/// </summary>
		static Delegate cb_trySettingInputEnabled_Z;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on TrySettingInputEnabled; the Func takes and
		/// returns a bool.
		/// </summary>
		static Delegate GetTrySettingInputEnabled_ZHandler ()
		{
			if (cb_trySettingInputEnabled_Z == null)
				cb_trySettingInputEnabled_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, bool>) n_TrySettingInputEnabled_Z);
			return cb_trySettingInputEnabled_Z;
		}

		/// <summary>
		/// Java-to-managed entry: forwards the flag to the virtual TrySettingInputEnabled and
		/// returns its answer to Java.
		/// </summary>
		static bool n_TrySettingInputEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TrySettingInputEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the (Z)Z signature.
		/// </summary>
		static IntPtr id_trySettingInputEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='trySettingInputEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("trySettingInputEnabled", "(Z)Z", "GetTrySettingInputEnabled_ZHandler")]
		public virtual unsafe bool TrySettingInputEnabled (bool p0)
		{
			if (id_trySettingInputEnabled_Z == IntPtr.Zero)
				id_trySettingInputEnabled_Z = JNIEnv.GetMethodID (class_ref, "trySettingInputEnabled", "(Z)Z");
			try {
				// One boolean slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Returns the Java boolean directly; this wrapper gives the result no meaning of
				// its own.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_trySettingInputEnabled_Z, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "trySettingInputEnabled", "(Z)Z"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Weak reference to the one implementor shared by AdvancePicker, EnablePicker and
		/// ValueSelected. Because it is weak, this field alone does not keep that implementor
		/// alive.
		/// </summary>
		WeakReference weak_implementor_SetOnValueSelectedListener;

		/// <summary>
		/// Each of the three events maps to one callback on the same Java listener.
		/// </summary>
		public event EventHandler<AdvancePickerEventArgs> AdvancePicker {
			// If the weak reference holds no live implementor, one is made with
			// __CreateIOnValueSelectedListenerImplementor and registered through
			// SetOnValueSelectedListener. The handler is then added to its AdvancePickerHandler.
			// For example, subscribing ValueSelected and then AdvancePicker creates and registers
			// one implementor and reuses it for the second subscription.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.AdvancePickerHandler += value);
			}

			// Removes the handler, then checks __IsEmpty. The Java listener is cleared with
			// SetOnValueSelectedListener(null) only when all three handler fields are null. For
			// example, with AdvancePicker and ValueSelected subscribed, removing AdvancePicker
			// leaves the listener registered.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.AdvancePickerHandler -= value);
			}
		}

		/// <summary>
		/// Shares the implementor with the other two events; it raises plain EventArgs because
		/// enablePicker carries no data.
		/// </summary>
		public event EventHandler EnablePicker {
			// Creates and registers the shared implementor only if none is alive, then adds to
			// EnablePickerHandler.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.EnablePickerHandler += value);
			}

			// Clears the Java listener only if this removal leaves all three handler fields empty.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.EnablePickerHandler -= value);
			}
		}

		/// <summary>
		/// Raised when Java calls onValueSelected; the Timepoint reaches handlers through
		/// ValueSelectedEventArgs.
		/// </summary>
		public event EventHandler<ValueSelectedEventArgs> ValueSelected {
			// Adds to OnValueSelectedHandler on the shared implementor, creating and registering
			// it first if needed.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.OnValueSelectedHandler += value);
			}

			// Removes from OnValueSelectedHandler; the listener is unset only when no handler of
			// any of the three events remains.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.OnValueSelectedHandler -= value);
			}
		}

		/// <summary>
		/// Passes this layout as the sender, so every event the implementor raises reports the
		/// layout as its sender.
		/// </summary>
		IOnValueSelectedListenerImplementor __CreateIOnValueSelectedListenerImplementor ()
		{
			return new IOnValueSelectedListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='RadialPickerLayout.OnValueSelectedListener']"
		[Register ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener", "", "Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker")]
		public interface IOnValueSelectedListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='onValueSelected' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.time.Timepoint']]"
			[Register ("onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetOnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDateTimePickerBinding")]
			void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='advancePicker' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("advancePicker", "(I)V", "GetAdvancePicker_IHandler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDateTimePickerBinding")]
			void AdvancePicker (int p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='enablePicker' and count(parameter)=0]"
			[Register ("enablePicker", "()V", "GetEnablePickerHandler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDateTimePickerBinding")]
			void EnablePicker ();

		}

		/// <summary>
		/// Wraps a Java object that implements the listener interface but has no managed peer, such
		/// as a listener written in Java. Its methods call the Java object directly through JNI.
		/// </summary>
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener", DoNotGenerateAcw=true)]
		internal class IOnValueSelectedListenerInvoker : global::Java.Lang.Object, IOnValueSelectedListener {

			/// <summary>
			/// Global reference to the wrapped object's own runtime class, so method IDs resolve
			/// against the actual implementation. It is set in the constructor and released in
			/// Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface class, loaded once when this type is initialized; only Validate uses
			/// it.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener");

			/// <summary>
			/// Returns the per-instance runtime class rather than the interface.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// An invoker is never subclassed, so its calls always take the plain virtual path.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (IOnValueSelectedListenerInvoker); }
			}

			/// <summary>
			/// Returns the managed peer for a handle as the interface type, reusing an existing
			/// peer when one exists.
			/// </summary>
			public static IOnValueSelectedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnValueSelectedListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor. A handle whose object does not implement the
			/// interface fails here with InvalidCastException naming both classes, so no invoker
			/// ever wraps a mismatched object.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.time.RadialPickerLayout.OnValueSelectedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference and zeroes it, so a second Dispose does not
			/// delete it twice. The base then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate is evaluated as an argument to the base constructor, so the type check
			/// happens before the wrapper takes the handle.
			/// </summary>
			public IOnValueSelectedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is valid only in the current JNI
				// frame.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				// Promoted to a global reference so it can outlive this call and be kept in
				// class_ref.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is freed at once, because the global one now keeps the
				// class.
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for the advancePicker callback on listener objects.
			/// </summary>
			static Delegate cb_advancePicker_I;
#pragma warning disable 0169
			/// <summary>
			/// Found by name from the interface's Register attribute, which names this invoker type
			/// and method.
			/// </summary>
			static Delegate GetAdvancePicker_IHandler ()
			{
				if (cb_advancePicker_I == null)
					cb_advancePicker_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_AdvancePicker_I);
				return cb_advancePicker_I;
			}

			/// <summary>
			/// Java-to-managed path: finds the managed listener for the handle and calls its
			/// AdvancePicker. For the implementor, that raises the AdvancePicker event.
			/// </summary>
			static void n_AdvancePicker_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.AdvancePicker (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance rather than static, because it is looked up on this instance's
			/// class_ref, which can differ between wrapped objects.
			/// </summary>
			IntPtr id_advancePicker_I;
			public unsafe void AdvancePicker (int p0)
			{
				// Looked up on the first call for this instance only.
				if (id_advancePicker_I == IntPtr.Zero)
					id_advancePicker_I = JNIEnv.GetMethodID (class_ref, "advancePicker", "(I)V");
				// One int slot for the (I)V signature.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
					// Always a virtual call: an invoker wraps a Java object directly and has no
					// managed subclass to bypass.
					JNIEnv.CallVoidMethod (Handle, id_advancePicker_I, __args);
			}

			/// <summary>
			/// Delegate cache for the enablePicker callback.
			/// </summary>
			static Delegate cb_enablePicker;
#pragma warning disable 0169
			/// <summary>
			/// Found by name from the interface's Register attribute; creates the delegate once.
			/// </summary>
			static Delegate GetEnablePickerHandler ()
			{
				if (cb_enablePicker == null)
					cb_enablePicker = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnablePicker);
				return cb_enablePicker;
			}

			/// <summary>
			/// Java-to-managed path: forwards to the managed listener's EnablePicker, with no
			/// arguments to convert.
			/// </summary>
			static void n_EnablePicker (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.EnablePicker ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance ID resolved against this object's own class.
			/// </summary>
			IntPtr id_enablePicker;
			public void EnablePicker ()
			{
				// Looked up on the first call.
				if (id_enablePicker == IntPtr.Zero)
					id_enablePicker = JNIEnv.GetMethodID (class_ref, "enablePicker", "()V");
				// No arguments, so the overload without a JValue array is used.
				JNIEnv.CallVoidMethod (Handle, id_enablePicker);
			}

			/// <summary>
			/// Delegate cache for the onValueSelected callback.
			/// </summary>
			static Delegate cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
			/// <summary>
			/// Found by name from the interface's Register attribute; creates the delegate once.
			/// </summary>
			static Delegate GetOnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
			{
				if (cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
					cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
				return cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
			}

			/// <summary>
			/// Wraps both the listener handle and the Timepoint handle without taking ownership,
			/// then calls OnValueSelected on the managed listener.
			/// </summary>
			static void n_OnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnValueSelected (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance ID for onValueSelected, resolved against class_ref.
			/// </summary>
			IntPtr id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
			public unsafe void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0)
			{
				// Looked up on the first call for this instance.
				if (id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == IntPtr.Zero)
					id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNIEnv.GetMethodID (class_ref, "onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V");
				// One slot carrying the Timepoint handle.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
					// Virtual call on the wrapped Java listener.
					JNIEnv.CallVoidMethod (Handle, id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_, __args);
			}

		}

		/// <summary>
		/// Carries the int that Java passed to advancePicker, exposed read-only as P0.
		/// </summary>
		public class AdvancePickerEventArgs : global::System.EventArgs {
			public AdvancePickerEventArgs (int p0)
			{
				// Stored as given; no range check is done.
				this.p0 = p0;
			}

			/// <summary>
			/// Set only by the constructor.
			/// </summary>
			int p0;
			/// <summary>
			/// Read-only, so a handler cannot change the value seen by later handlers.
			/// </summary>
			public int P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Carries the Timepoint from onValueSelected. P0 is null when Java passed null.
		/// </summary>
		public class ValueSelectedEventArgs : global::System.EventArgs {
			public ValueSelectedEventArgs (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0)
			{
				// Keeps the wrapper as given, with no copy made here.
				this.p0 = p0;
			}

			/// <summary>
			/// Set only by the constructor.
			/// </summary>
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0;
			/// <summary>
			/// Read-only access to the selected Timepoint.
			/// </summary>
			public global::Com.Calrario.Materialdatetimepicker.Time.Timepoint P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Managed implementation of the Java listener, registered under its own Java class name so
		/// that Java can call into it. Each Java callback raises the matching managed delegate.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/calrario/materialdatetimepicker/time/RadialPickerLayout_OnValueSelectedListenerImplementor")]
		internal sealed class IOnValueSelectedListenerImplementor : global::Java.Lang.Object, IOnValueSelectedListener {
			/// <summary>
			/// Builds the Java side through its no-argument constructor before any managed state is
			/// set.
			/// </summary>
			public IOnValueSelectedListenerImplementor (object sender) : base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/calrario/materialdatetimepicker/time/RadialPickerLayout_OnValueSelectedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
					{
					// Completes the Java construction, then stores sender, the object reported to
					// every handler.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
							this.sender = sender;
				}

			/// <summary>
			/// The object passed as sender to every handler; RadialPickerLayout supplies itself.
			/// </summary>
			object sender;

			/// <summary>
			/// Combined and removed by the AdvancePicker event accessors in RadialPickerLayout.
			/// </summary>
			public EventHandler<AdvancePickerEventArgs> AdvancePickerHandler;

			/// <summary>
			/// Combined and removed by the EnablePicker event accessors.
			/// </summary>
			public EventHandler EnablePickerHandler;

			/// <summary>
			/// Combined and removed by the ValueSelected event accessors.
			/// </summary>
			public EventHandler<ValueSelectedEventArgs> OnValueSelectedHandler;

			public void AdvancePicker (int p0)
			{
				// Copies the field first, so a handler removed on another thread between the check
				// and the call cannot cause a null invocation. With no handlers, the Java callback
				// does nothing.
				var __h = AdvancePickerHandler;
				if (__h != null)
					__h (sender, new AdvancePickerEventArgs (p0));
			}

			public void EnablePicker ()
			{
				// Same copy-then-check pattern; the handlers receive a new, empty EventArgs.
				var __h = EnablePickerHandler;
				if (__h != null)
					__h (sender, new EventArgs ());
			}

			public void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0)
			{
				// Wraps the Timepoint in new event args for each call; with no handlers, the value
				// is dropped.
				var __h = OnValueSelectedHandler;
				if (__h != null)
					__h (sender, new ValueSelectedEventArgs (p0));
			}

			/// <summary>
			/// True only when all three delegates are null; the event remove accessors use it to
			/// decide when to clear the Java listener. For example, OnValueSelectedHandler set with
			/// the other two null gives false.
			/// </summary>
			internal static bool __IsEmpty (IOnValueSelectedListenerImplementor value)
			{
				return value.AdvancePickerHandler == null && value.EnablePickerHandler == null && value.OnValueSelectedHandler == null;
			}
		}

	}
}
