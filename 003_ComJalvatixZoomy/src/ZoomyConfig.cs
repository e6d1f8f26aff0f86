/*
 * Wraps the Java class com/jalvatix/zoomy/ZoomyConfig and exposes two boolean properties,
 * immersive mode and zoom animation, which are read and written through JNI. Each get and set
 * calls the matching Java is/set method, caching method IDs in static fields on first use. When a
 * managed subclass is involved, the call is made non-virtually. Static connector pairs let Java
 * reach managed overrides of either property. An instance made with the public constructor can be
 * passed to Zoomy.SetDefaultConfig.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
namespace Com.Jalvatix.Zoomy
{
    /// <summary>
    /// The Java class already exists, so DoNotGenerateAcw is true and only the wrapper lives here.
    /// </summary>
    [Register("com/jalvatix/zoomy/ZoomyConfig", DoNotGenerateAcw = true)]
    public class ZoomyConfig : Java.Lang.Object
    {
        /// <summary>
        /// Global class reference filled by FindClass on the first read of class_ref and reused
        /// afterward.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref => JNIEnv.FindClass("com/jalvatix/zoomy/ZoomyConfig", ref java_class_handle);
        /// <summary>
        /// The threshold pair lets the property accessors tell an exact ZoomyConfig from a managed
        /// subclass.
        /// </summary>
        protected override IntPtr ThresholdClass => class_ref;
        protected override Type ThresholdType => typeof(ZoomyConfig);

        /// <summary>
        /// Used by the runtime to wrap a ZoomyConfig that already exists in Java; transfer decides
        /// who owns the reference.
        /// </summary>
        protected ZoomyConfig(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Cached no-argument constructor ID, used only when the runtime type is exactly
        /// ZoomyConfig.
        /// </summary>
        private static IntPtr id_ctor;
        [Register(".ctor", "()V", "")]
        public ZoomyConfig() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle already set means this wrapper is bound to a Java object, so no second
            // object is created.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // A subclass gets its own Java type, created from GetType() with the ()V
                // signature, so Java can call its overrides.
                if (GetType() != typeof(ZoomyConfig))
                {
                    SetHandle(
                            global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "()V"),
                            JniHandleOwnership.TransferLocalRef);
                    // The Java constructor runs only after SetHandle has bound the new object to
                    // this wrapper.
                    global::Android.Runtime.JNIEnv.FinishCreateInstance(Handle, "()V");
                    return;
                }

                // Exact type: resolve the constructor once, then allocate, bind and initialise in
                // the same two steps as the subclass path.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
                SetHandle(
                        global::Android.Runtime.JNIEnv.StartCreateInstance(class_ref, id_ctor),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Connector for isImmersiveModeEnabled; the delegate is created on the first request and
        /// reused afterward.
        /// </summary>
        static Delegate cb_isImmersiveModeEnabled;
        static Delegate GetIsImmersiveModeEnabledHandler()
        {
            if (cb_isImmersiveModeEnabled == null)
                cb_isImmersiveModeEnabled = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsImmersiveModeEnabled);
            return cb_isImmersiveModeEnabled;
        }

        /// <summary>
        /// Called from Java: wraps native__this without taking ownership and reads the virtual
        /// property, so an override decides the value.
        /// </summary>
        static bool n_IsImmersiveModeEnabled(IntPtr jnienv, IntPtr native__this)
        {
            ZoomyConfig? __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.ZoomyConfig>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ImmersiveModeEnabled;
        }

        /// <summary>
        /// Connector for setImmersiveModeEnabled; its Action shape matches the Java void setter
        /// that takes a boolean.
        /// </summary>
        static Delegate cb_setImmersiveModeEnabled_Z;
        static Delegate GetSetImmersiveModeEnabled_ZHandler()
        {
            if (cb_setImmersiveModeEnabled_Z == null)
                cb_setImmersiveModeEnabled_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetImmersiveModeEnabled_Z);
            return cb_setImmersiveModeEnabled_Z;
        }

        /// <summary>
        /// Wraps the Java object and assigns through the virtual setter, so a subclass override
        /// sees the new value.
        /// </summary>
        static void n_SetImmersiveModeEnabled_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            ZoomyConfig? __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.ZoomyConfig>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ImmersiveModeEnabled = p0;
        }

        /// <summary>
        /// Separate ID caches for the getter and the setter, each filled on its first use.
        /// </summary>
        static IntPtr id_isImmersiveModeEnabled;
        static IntPtr id_setImmersiveModeEnabled_Z;
        public virtual unsafe bool ImmersiveModeEnabled
        {
            // Maps the getter to Java isImmersiveModeEnabled()Z: no arguments and a boolean
            // result, so no JValue buffer is needed.
            [Register("isImmersiveModeEnabled", "()Z", "GetIsImmersiveModeEnabledHandler")]
            get
            {
                if (id_isImmersiveModeEnabled == IntPtr.Zero)
                    id_isImmersiveModeEnabled = JNIEnv.GetMethodID(class_ref, "isImmersiveModeEnabled", "()Z");
                try
                {
                    // Exact type: a virtual call. Subclass: a non-virtual call on ThresholdClass,
                    // so the Java implementation answers instead of looping back into the managed
                    // override.
                    if (GetType() == ThresholdType)
                        return JNIEnv.CallBooleanMethod(Handle, id_isImmersiveModeEnabled);
                    else
                        return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "isImmersiveModeEnabled", "()Z"));
                }
                finally
                {
                }
            }
            // Maps the setter to Java setImmersiveModeEnabled(Z)V; the value goes in as the only
            // JValue.
            [Register("setImmersiveModeEnabled", "(Z)V", "GetSetImmersiveModeEnabled_ZHandler")]
            set
            {
                if (id_setImmersiveModeEnabled_Z == IntPtr.Zero)
                    id_setImmersiveModeEnabled_Z = JNIEnv.GetMethodID(class_ref, "setImmersiveModeEnabled", "(Z)V");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    __args[0] = new JValue(value);
                    // Same dispatch choice as the getter; nothing comes back.
                    if (GetType() == ThresholdType)
                        JNIEnv.CallVoidMethod(Handle, id_setImmersiveModeEnabled_Z, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setImmersiveModeEnabled", "(Z)V"), __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Connector for isZoomAnimationEnabled, built lazily like the immersive-mode one.
        /// </summary>
        static Delegate cb_isZoomAnimationEnabled;
        static Delegate GetIsZoomAnimationEnabledHandler()
        {
            if (cb_isZoomAnimationEnabled == null)
                cb_isZoomAnimationEnabled = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsZoomAnimationEnabled);
            return cb_isZoomAnimationEnabled;
        }

        /// <summary>
        /// Reads ZoomAnimationEnabled through the virtual property for a call arriving from Java.
        /// </summary>
        static bool n_IsZoomAnimationEnabled(IntPtr jnienv, IntPtr native__this)
        {
            ZoomyConfig? __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.ZoomyConfig>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ZoomAnimationEnabled;
        }

        static Delegate cb_setZoomAnimationEnabled_Z;
        static Delegate GetSetZoomAnimationEnabled_ZHandler()
        {
            if (cb_setZoomAnimationEnabled_Z == null)
                cb_setZoomAnimationEnabled_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetZoomAnimationEnabled_Z);
            return cb_setZoomAnimationEnabled_Z;
        }

        /// <summary>
        /// Writes ZoomAnimationEnabled through the virtual setter for a call arriving from Java.
        /// </summary>
        static void n_SetZoomAnimationEnabled_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            ZoomyConfig? __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.ZoomyConfig>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ZoomAnimationEnabled = p0;
        }

        /// <summary>
        /// Getter and setter IDs for zoom animation, zero until each accessor first runs.
        /// </summary>
        static IntPtr id_isZoomAnimationEnabled;
        static IntPtr id_setZoomAnimationEnabled_Z;
        public virtual unsafe bool ZoomAnimationEnabled
        {
            // Getter bound to Java isZoomAnimationEnabled()Z; it returns the Java boolean
            // directly.
            [Register("isZoomAnimationEnabled", "()Z", "GetIsZoomAnimationEnabledHandler")]
            get
            {
                if (id_isZoomAnimationEnabled == IntPtr.Zero)
                    id_isZoomAnimationEnabled = JNIEnv.GetMethodID(class_ref, "isZoomAnimationEnabled", "()Z");
                try
                {
                    // Virtual for the exact type, non-virtual for a subclass, with the method ID
                    // looked up on each subclass call.
                    if (GetType() == ThresholdType)
                        return JNIEnv.CallBooleanMethod(Handle, id_isZoomAnimationEnabled);
                    else
                        return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "isZoomAnimationEnabled", "()Z"));
                }
                finally
                {
                }
            }
            // Setter bound to Java setZoomAnimationEnabled(Z)V.
            [Register("setZoomAnimationEnabled", "(Z)V", "GetSetZoomAnimationEnabled_ZHandler")]
            set
            {
                if (id_setZoomAnimationEnabled_Z == IntPtr.Zero)
                    id_setZoomAnimationEnabled_Z = JNIEnv.GetMethodID(class_ref, "setZoomAnimationEnabled", "(Z)V");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    __args[0] = new JValue(value);
                    // The boolean is handed to Java through the one-slot JValue buffer, using the
                    // same virtual or non-virtual choice.
                    if (GetType() == ThresholdType)
                        JNIEnv.CallVoidMethod(Handle, id_setZoomAnimationEnabled_Z, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setZoomAnimationEnabled", "(Z)V"), __args);
                }
                finally
                {
                }
            }
        }
    }
}
