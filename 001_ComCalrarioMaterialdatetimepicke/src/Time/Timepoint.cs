// Binding of com.calrario.materialdatetimepicker.time.Timepoint, which RadialPickerLayout.cs names but
// whose generated file was missing: written by hand in the style of ../RadialPickerLayout.cs.
using System;
using Android.Runtime;

namespace Com.Calrario.Materialdatetimepicker.Time {
	/// <summary>
	/// A time of day as the picker holds it: hour 0-23, minute and second.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/Timepoint", DoNotGenerateAcw=true)]
	public class Timepoint : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI class reference; FindClass looks the class up on first use, stores it here
		/// and returns the stored one afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/calrario/materialdatetimepicker/time/Timepoint", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper binds
		/// directly; each getter compares GetType() with ThresholdType to choose between a virtual
		/// and a non-virtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Timepoint); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells the base class whether this
		/// wrapper takes over the reference or leaves it with the caller.
		/// </summary>
		protected Timepoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the three-int Java constructor, looked up on the first construction of an
		/// exact Timepoint and reused after that.
		/// </summary>
		static IntPtr id_ctor_III;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/constructor[@name='Timepoint' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register (".ctor", "(III)V", "")]
		public unsafe Timepoint (int p0, int p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle here means a Java instance is already bound to this wrapper, so no
			// second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The three arguments reach the Java constructor in order, matching the (III)V
				// signature: p0 first, then p1, then p2.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// For a managed subclass the Java object is created from the subclass's own type,
				// so Java sees the subclass's class and its overrides rather than a plain
				// Timepoint.
				if (GetType () != typeof (Timepoint)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(III)V", __args), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(III)V", __args);
					return;
				}

				if (id_ctor_III == IntPtr.Zero)
					id_ctor_III = JNIEnv.GetMethodID (class_ref, "<init>", "(III)V");
				// TransferLocalRef hands the new local reference to this wrapper;
				// FinishCreateInstance then runs the Java constructor with the same arguments.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_III, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_III, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of getHour, made once by GetGetHourHandler and reused
		/// on later requests.
		/// </summary>
		static Delegate cb_getHour;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Hour; the runtime asks it for the native callback
		/// when a Java subclass's getHour has to reach managed code.
		/// </summary>
		static Delegate GetGetHourHandler ()
		{
			if (cb_getHour == null)
				cb_getHour = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHour);
			return cb_getHour;
		}

		/// <summary>
		/// Finds the managed wrapper of the Java this without taking over its reference
		/// (DoNotTransfer) and returns its Hour, so a managed override supplies the answer.
		/// </summary>
		static int n_GetHour (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Hour;
		}
#pragma warning restore 0169

		static IntPtr id_getHour;
		/// <summary>
		/// Holds no managed state; each read asks the Java object again.
		/// </summary>
		public virtual unsafe int Hour {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/method[@name='getHour' and count(parameter)=0]"
			[Register ("getHour", "()I", "GetGetHourHandler")]
			get {
				// The getHour method ID is looked up on the first read and cached in id_getHour.
				if (id_getHour == IntPtr.Zero)
					id_getHour = JNIEnv.GetMethodID (class_ref, "getHour", "()I");
				try {
					// An exact Timepoint calls getHour virtually. For a subclass the call is
					// non-virtual on the Timepoint class, because a virtual call would reach the
					// subclass's Java override, which calls back into the managed Hour, so an
					// override calling base.Hour would loop.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getHour);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHour", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate for getMinute, made once like cb_getHour.
		/// </summary>
		static Delegate cb_getMinute;
#pragma warning disable 0169
		static Delegate GetGetMinuteHandler ()
		{
			if (cb_getMinute == null)
				cb_getMinute = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinute);
			return cb_getMinute;
		}

		/// <summary>
		/// Java-to-managed bridge for getMinute, reading Minute from the wrapper found for the Java
		/// this.
		/// </summary>
		static int n_GetMinute (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Minute;
		}
#pragma warning restore 0169

		static IntPtr id_getMinute;
		public virtual unsafe int Minute {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/method[@name='getMinute' and count(parameter)=0]"
			[Register ("getMinute", "()I", "GetGetMinuteHandler")]
			get {
				if (id_getMinute == IntPtr.Zero)
					id_getMinute = JNIEnv.GetMethodID (class_ref, "getMinute", "()I");
				try {
					// Virtual call for an exact Timepoint and non-virtual on Timepoint for
					// subclasses, for the same reason as in Hour.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getMinute);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinute", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate for getSecond, made once like cb_getHour.
		/// </summary>
		static Delegate cb_getSecond;
#pragma warning disable 0169
		static Delegate GetGetSecondHandler ()
		{
			if (cb_getSecond == null)
				cb_getSecond = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSecond);
			return cb_getSecond;
		}

		/// <summary>
		/// Java-to-managed bridge for getSecond, reading Second from the wrapper found for the Java
		/// this.
		/// </summary>
		static int n_GetSecond (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Second;
		}
#pragma warning restore 0169

		static IntPtr id_getSecond;
		public virtual unsafe int Second {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/method[@name='getSecond' and count(parameter)=0]"
			[Register ("getSecond", "()I", "GetGetSecondHandler")]
			get {
				if (id_getSecond == IntPtr.Zero)
					id_getSecond = JNIEnv.GetMethodID (class_ref, "getSecond", "()I");
				try {
					// Same dispatch rule as Hour: virtual for an exact Timepoint, non-virtual on
					// Timepoint for a subclass.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getSecond);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSecond", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate for isAM; its Func returns bool, matching the Z result in the ()Z
		/// signature.
		/// </summary>
		static Delegate cb_isAM;
#pragma warning disable 0169
		static Delegate GetIsAMHandler ()
		{
			if (cb_isAM == null)
				cb_isAM = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAM);
			return cb_isAM;
		}

		/// <summary>
		/// Java-to-managed bridge for isAM, returning the wrapper's IsAM.
		/// </summary>
		static bool n_IsAM (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsAM;
		}
#pragma warning restore 0169

		static IntPtr id_isAM;
		public virtual unsafe bool IsAM {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/method[@name='isAM' and count(parameter)=0]"
			[Register ("isAM", "()Z", "GetIsAMHandler")]
			get {
				if (id_isAM == IntPtr.Zero)
					id_isAM = JNIEnv.GetMethodID (class_ref, "isAM", "()Z");
				try {
					// Boolean form of the Hour dispatch: CallBooleanMethod for an exact Timepoint,
					// otherwise a non-virtual call on Timepoint.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isAM);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isAM", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate for isPM, made once like cb_isAM.
		/// </summary>
		static Delegate cb_isPM;
#pragma warning disable 0169
		static Delegate GetIsPMHandler ()
		{
			if (cb_isPM == null)
				cb_isPM = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPM);
			return cb_isPM;
		}

		/// <summary>
		/// Java-to-managed bridge for isPM, returning the wrapper's IsPM.
		/// </summary>
		static bool n_IsPM (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsPM;
		}
#pragma warning restore 0169

		static IntPtr id_isPM;
		public virtual unsafe bool IsPM {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']/method[@name='isPM' and count(parameter)=0]"
			[Register ("isPM", "()Z", "GetIsPMHandler")]
			get {
				if (id_isPM == IntPtr.Zero)
					id_isPM = JNIEnv.GetMethodID (class_ref, "isPM", "()Z");
				try {
					// Same boolean dispatch as IsAM, applied to isPM.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isPM);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isPM", "()Z"));
				} finally {
				}
			}
		}
	}
}
