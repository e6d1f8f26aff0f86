/*
 * Wraps the Java class com/jalvatix/zoomy/Zoomy and its nested Builder so managed code can call
 * them through JNI. Each member looks up its JNI method ID on first use and caches it in a static
 * field. It then packs arguments into a stack-allocated JValue array and calls into the Java
 * object behind Handle. Builder's setter-style methods return a Builder wrapped around the Java
 * return value, so calls can be chained and ended with Register, which returns nothing. For each
 * virtual Builder method, a static connector pair (GetXHandler and n_X) lets Java reach a managed
 * override by turning incoming handles into managed objects and sending the result back as a local
 * JNI reference.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Com.Jalvatix.Zoomy
{
    /// <summary>
    /// DoNotGenerateAcw is true because the Java class already exists; this type only wraps
    /// instances of it and adds no Java code of its own.
    /// </summary>
    [Register("com/jalvatix/zoomy/Zoomy", DoNotGenerateAcw = true)]
    public class Zoomy : Java.Lang.Object
    {
        /// <summary>
        /// Cached global class reference: it stays zero until class_ref is first read, then
        /// FindClass fills it through the ref parameter and later reads reuse it.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref => JNIEnv.FindClass("com/jalvatix/zoomy/Zoomy", ref java_class_handle);
        /// <summary>
        /// ThresholdClass and ThresholdType let the instance methods tell whether the runtime type
        /// is exactly this wrapper or a managed subclass, which decides between a virtual and a
        /// non-virtual JNI call.
        /// </summary>
        protected override IntPtr ThresholdClass => class_ref;
        protected override Type ThresholdType => typeof(Zoomy);

        /// <summary>
        /// The only constructor, used by the runtime to wrap an existing Java Zoomy reference;
        /// transfer says whether the wrapper takes over that reference or leaves it with the
        /// caller.
        /// </summary>
        protected Zoomy(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Method ID for the static setDefaultConfig, zero until the first call resolves it and
        /// then kept for every later call.
        /// </summary>
        private static IntPtr id_setDefaultConfig_Lcom_jalvatix_zoomy_ZoomyConfig_;
        [Register("setDefaultConfig", "(Lcom/jalvatix/zoomy/ZoomyConfig;)V", "")]
        public static unsafe void SetDefaultConfig(ZoomyConfig p0)
        {
            // A zero ID means the lookup has not happened yet, so the JNI lookup runs only on the
            // first call.
            if (id_setDefaultConfig_Lcom_jalvatix_zoomy_ZoomyConfig_ == IntPtr.Zero)
                id_setDefaultConfig_Lcom_jalvatix_zoomy_ZoomyConfig_ = JNIEnv.GetStaticMethodID(class_ref, "setDefaultConfig", "(Lcom/jalvatix/zoomy/ZoomyConfig;)V");
            try
            {
                // One JValue slot per Java parameter; the buffer lives on the stack and disappears
                // when the method returns, so nothing needs freeing.
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(p0);
                // A static Java call with no receiver: no Zoomy instance is needed, and the config
                // wrapper's Java handle is what Java receives.
                JNIEnv.CallStaticVoidMethod(class_ref, id_setDefaultConfig_Lcom_jalvatix_zoomy_ZoomyConfig_, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Wraps the Java nested class Zoomy$Builder, which is created with an Activity and then
        /// configured through chained calls that each return a Builder.
        /// </summary>
        [Register("com/jalvatix/zoomy/Zoomy$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Builder keeps its own class cache, separate from the outer Zoomy one, because it
            /// binds the different Java class Zoomy$Builder.
            /// </summary>
            internal static IntPtr java_class_handle;
            internal static IntPtr class_ref => JNIEnv.FindClass("com/jalvatix/zoomy/Zoomy$Builder", ref java_class_handle);
            /// <summary>
            /// Same threshold pair as the outer class, but pointing at Zoomy$Builder, so the
            /// subclass check in each method compares against Builder.
            /// </summary>
            protected override IntPtr ThresholdClass => class_ref;
            protected override Type ThresholdType => typeof(Zoomy.Builder);

            /// <summary>
            /// Lets the runtime wrap a Builder that already exists in Java, such as one returned
            /// from a chained call, without creating a new Java object.
            /// </summary>
            protected Builder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            /// <summary>
            /// Cached constructor ID for the exact-Builder path. The subclass path resolves its
            /// constructor by signature instead and never uses this field.
            /// </summary>
            private static IntPtr id_ctor_Landroid_app_Activity_;
            /// <summary>
            /// The base call starts with no handle, so this body decides how the Java object is
            /// made and then binds it to this wrapper.
            /// </summary>
            [Register(".ctor", "(Landroid/app/Activity;)V", "")]
            public unsafe Builder(Activity p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A handle already present means the Java object exists and is bound to this
                // wrapper; creating another here would leave one wrapper with two Java objects.
                if (Handle != IntPtr.Zero) return;
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // The Activity is passed by its Java handle as the single constructor
                    // argument.
                    __args[0] = new JValue(p0);
                    // A managed subclass needs its own Java type so that calls from Java can reach
                    // its overrides. That is why creation goes through GetType() and the signature
                    // instead of through the Zoomy$Builder class.
                    if (GetType() != typeof(Builder))
                    {
                        // TransferLocalRef hands the local reference returned by creation to this
                        // wrapper, which then owns it.
                        SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(Landroid/app/Activity;)V", __args), JniHandleOwnership.TransferLocalRef);
                        // The Java constructor runs in this second step, after SetHandle, so the
                        // wrapper is already bound if the constructor calls back into managed
                        // code.
                        global::Android.Runtime.JNIEnv.FinishCreateInstance(Handle, "(Landroid/app/Activity;)V", __args);
                        // Returning here keeps the exact-Builder code below from creating a second
                        // object.
                        return;
                    }
                    // The constructor ID is resolved once and reused by later Builder instances.
                    if (id_ctor_Landroid_app_Activity_ == IntPtr.Zero) id_ctor_Landroid_app_Activity_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Landroid/app/Activity;)V");
                    SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_app_Activity_, __args), JniHandleOwnership.TransferLocalRef);
                    // Same two-step order as the subclass path: allocate and bind first, then run
                    // the (Landroid/app/Activity;)V constructor.
                    JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_app_Activity_, __args);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector named in AnimateZooming's Register attribute. It builds the delegate Java
            /// uses to call the managed method, creating it on the first request and returning the
            /// cached one afterward.
            /// </summary>
            static Delegate cb_animateZooming_Z; static Delegate GetAnimateZooming_ZHandler()
            {
                if (cb_animateZooming_Z == null)
                    cb_animateZooming_Z = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool, IntPtr>)n_AnimateZooming_Z);
                return cb_animateZooming_Z;
            }

            /// <summary>
            /// Entry point from Java. It finds the managed Builder for native__this and then calls
            /// the virtual AnimateZooming, so a subclass override decides the result.
            /// </summary>
            static IntPtr n_AnimateZooming_Z(IntPtr jnienv, IntPtr native__this, bool p0)
            {
                // DoNotTransfer because the reference belongs to the calling Java frame; the
                // wrapper must not take it over or release it.
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                // The Builder result goes back to Java as a new local reference, and a null result
                // becomes a zero handle.
                return JNIEnv.ToLocalJniHandle(__this.AnimateZooming(p0));
            }

            /// <summary>
            /// Shared by all instances; filled on the first call to AnimateZooming.
            /// </summary>
            static IntPtr id_animateZooming_Z;
            /// <summary>
            /// Passes the boolean to Java's animateZooming and wraps the Builder it returns. If
            /// Java returns the same object, GetObject finds the existing wrapper, so a chain keeps
            /// working on one managed instance.
            /// </summary>
            [Register("animateZooming", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetAnimateZooming_ZHandler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder AnimateZooming(bool p0)
            {
                if (id_animateZooming_Z == IntPtr.Zero)
                    id_animateZooming_Z = JNIEnv.GetMethodID(class_ref, "animateZooming", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // The bool goes in as a JNI boolean through JValue's bool constructor.
                    __args[0] = new JValue(p0);
                    // Exact type: an ordinary virtual JNI call. For a subclass, the call is made
                    // non-virtually on Zoomy$Builder, because a virtual call would dispatch to the
                    // subclass's Java type, come back through the connector into the managed
                    // override and recurse. That branch looks up the method ID on every call
                    // rather than using the cached field.
                    if (GetType() == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_animateZooming_Z, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        return global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "animateZooming", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for enableImmersiveMode, built lazily and cached in
            /// cb_enableImmersiveMode_Z; its Func signature mirrors the Java (Z) argument and
            /// object result.
            /// </summary>
            static Delegate cb_enableImmersiveMode_Z; static Delegate GetEnableImmersiveMode_ZHandler()
            {
                if (cb_enableImmersiveMode_Z == null)
                    cb_enableImmersiveMode_Z = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool, IntPtr>)n_EnableImmersiveMode_Z);
                return cb_enableImmersiveMode_Z;
            }

            /// <summary>
            /// Java calls this for a managed subclass. It wraps native__this without taking
            /// ownership and forwards the flag to the virtual EnableImmersiveMode.
            /// </summary>
            static IntPtr n_EnableImmersiveMode_Z(IntPtr jnienv, IntPtr native__this, bool p0)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                // The Builder result is converted into a local JNI reference for the Java caller;
                // null becomes zero.
                return JNIEnv.ToLocalJniHandle(__this.EnableImmersiveMode(p0));
            }

            static IntPtr id_enableImmersiveMode_Z;
            /// <summary>
            /// Forwards the flag to Java's enableImmersiveMode and returns the Builder Java gives
            /// back, so the call can be chained.
            /// </summary>
            [Register("enableImmersiveMode", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetEnableImmersiveMode_ZHandler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder EnableImmersiveMode(bool p0)
            {
                if (id_enableImmersiveMode_Z == IntPtr.Zero)
                    id_enableImmersiveMode_Z = JNIEnv.GetMethodID(class_ref, "enableImmersiveMode", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    __args[0] = new JValue(p0);
                    // Same dispatch rule as AnimateZooming: virtual for an exact Builder,
                    // non-virtual against ThresholdClass for a subclass to avoid calling back into
                    // the managed override.
                    if (GetType() == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_enableImmersiveMode_Z, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        return global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "enableImmersiveMode", "(Z)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for interpolator. It is created once, and the middle IntPtr in the Func
            /// carries the interpolator's JNI handle.
            /// </summary>
            static Delegate cb_interpolator_Landroid_view_animation_Interpolator_; static Delegate GetInterpolator_Landroid_view_animation_Interpolator_Handler()
            {
                if (cb_interpolator_Landroid_view_animation_Interpolator_ == null)
                    cb_interpolator_Landroid_view_animation_Interpolator_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_Interpolator_Landroid_view_animation_Interpolator_);
                return cb_interpolator_Landroid_view_animation_Interpolator_;
            }

            /// <summary>
            /// Both incoming handles belong to Java, so each is wrapped with DoNotTransfer before
            /// the virtual Interpolator runs.
            /// </summary>
            static IntPtr n_Interpolator_Landroid_view_animation_Interpolator_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                // The Java interpolator becomes an IInterpolator wrapper; a zero handle gives
                // null, which is then passed on to Interpolator as it is.
                global::Android.Views.Animations.IInterpolator p0 = global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator>(native_p0, JniHandleOwnership.DoNotTransfer)!;
                // The result is stored in a local before returning; this is the same outcome as
                // the single-expression connectors above.
                IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.Interpolator(p0));
                return __ret;
            }

            static IntPtr id_interpolator_Landroid_view_animation_Interpolator_;
            /// <summary>
            /// Hands the interpolator to Java's interpolator method and wraps the Builder it
            /// returns.
            /// </summary>
            [Register("interpolator", "(Landroid/view/animation/Interpolator;)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetInterpolator_Landroid_view_animation_Interpolator_Handler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder Interpolator(global::Android.Views.Animations.IInterpolator p0)
            {
                if (id_interpolator_Landroid_view_animation_Interpolator_ == IntPtr.Zero)
                    id_interpolator_Landroid_view_animation_Interpolator_ = JNIEnv.GetMethodID(class_ref, "interpolator", "(Landroid/view/animation/Interpolator;)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // The interpolator is passed by its Java handle, so only Java-backed
                    // IInterpolator objects can reach Java here.
                    __args[0] = new JValue(p0);
                    global::Com.Jalvatix.Zoomy.Zoomy.Builder __ret;
                    // Chooses virtual or non-virtual dispatch as in the other Builder methods; the
                    // result goes into __ret and is returned after the branch.
                    if (GetType() == ThresholdType)
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_interpolator_Landroid_view_animation_Interpolator_, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "interpolator", "(Landroid/view/animation/Interpolator;)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                    return __ret;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for register. It uses an Action because the Java method returns void, so
            /// there is nothing to send back.
            /// </summary>
            static Delegate cb_register; static Delegate GetRegisterHandler()
            {
                if (cb_register == null)
                    cb_register = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Register);
                return cb_register;
            }

            /// <summary>
            /// Wraps native__this without taking ownership and runs the virtual Register, letting a
            /// subclass override handle the call from Java.
            /// </summary>
            static void n_Register(IntPtr jnienv, IntPtr native__this)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                __this.Register();
            }

            static IntPtr id_register;
            /// <summary>
            /// Calls Java's register with no arguments, so no JValue buffer is built. It returns
            /// void, which makes it the last call in a Builder chain.
            /// </summary>
            [Register("register", "()V", "GetRegisterHandler")]
            public virtual unsafe void Register()
            {
                if (id_register == IntPtr.Zero)
                    id_register = JNIEnv.GetMethodID(class_ref, "register", "()V");
                try
                {
                    // Virtual call for an exact Builder, non-virtual for a subclass. Either way no
                    // value comes back.
                    if (GetType() == ThresholdType)
                        JNIEnv.CallVoidMethod(Handle, id_register);
                    else
                        JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "register", "()V"));
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for tapListener. It is created once, and the listener arrives as the third
            /// IntPtr.
            /// </summary>
            static Delegate cb_tapListener_Lcom_jalvatix_zoomy_TapListener_; static Delegate GetTapListener_Lcom_jalvatix_zoomy_TapListener_Handler()
            {
                if (cb_tapListener_Lcom_jalvatix_zoomy_TapListener_ == null)
                    cb_tapListener_Lcom_jalvatix_zoomy_TapListener_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_TapListener_Lcom_jalvatix_zoomy_TapListener_);
                return cb_tapListener_Lcom_jalvatix_zoomy_TapListener_;
            }

            /// <summary>
            /// Entry point from Java for a managed subclass. It wraps both handles without owning
            /// them and calls the virtual TapListener.
            /// </summary>
            static IntPtr n_TapListener_Lcom_jalvatix_zoomy_TapListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                // A Java object that has no managed peer comes back as the invoker type named in
                // ITapListener's Register attribute, so it can still be used as an ITapListener.
                global::Com.Jalvatix.Zoomy.ITapListener p0 = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.ITapListener>(native_p0, JniHandleOwnership.DoNotTransfer)!;
                IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.TapListener(p0));
                return __ret;
            }

            static IntPtr id_tapListener_Lcom_jalvatix_zoomy_TapListener_;
            /// <summary>
            /// Registers the tap callback with Java and returns the resulting Builder for chaining.
            /// </summary>
            [Register("tapListener", "(Lcom/jalvatix/zoomy/TapListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetTapListener_Lcom_jalvatix_zoomy_TapListener_Handler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder TapListener(global::Com.Jalvatix.Zoomy.ITapListener p0)
            {
                if (id_tapListener_Lcom_jalvatix_zoomy_TapListener_ == IntPtr.Zero)
                    id_tapListener_Lcom_jalvatix_zoomy_TapListener_ = JNIEnv.GetMethodID(class_ref, "tapListener", "(Lcom/jalvatix/zoomy/TapListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // ITapListener extends IJavaObject, so JValue can take it and pass its Java
                    // handle; the listener must therefore be backed by a Java object.
                    __args[0] = new JValue(p0);
                    global::Com.Jalvatix.Zoomy.Zoomy.Builder __ret;
                    // The same threshold check as the other methods picks between a virtual and a
                    // non-virtual call.
                    if (GetType() == ThresholdType)
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_tapListener_Lcom_jalvatix_zoomy_TapListener_, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "tapListener", "(Lcom/jalvatix/zoomy/TapListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                    return __ret;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for target, created once and cached; its Func shape takes the View's
            /// handle and returns the Builder's handle.
            /// </summary>
            static Delegate cb_target_Landroid_view_View_; static Delegate GetTarget_Landroid_view_View_Handler()
            {
                if (cb_target_Landroid_view_View_ == null)
                    cb_target_Landroid_view_View_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_Target_Landroid_view_View_);
                return cb_target_Landroid_view_View_;
            }

            /// <summary>
            /// Wraps native__this and the incoming View without taking ownership of either, then
            /// runs the virtual Target.
            /// </summary>
            static IntPtr n_Target_Landroid_view_View_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View>(native_p0, JniHandleOwnership.DoNotTransfer)!;
                // The Builder goes back to Java as a local reference.
                IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.Target(p0));
                return __ret;
            }

            static IntPtr id_target_Landroid_view_View_;
            /// <summary>
            /// Passes the View to Java's target method and wraps the Builder it returns.
            /// </summary>
            [Register("target", "(Landroid/view/View;)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetTarget_Landroid_view_View_Handler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder Target(global::Android.Views.View p0)
            {
                if (id_target_Landroid_view_View_ == IntPtr.Zero)
                    id_target_Landroid_view_View_ = JNIEnv.GetMethodID(class_ref, "target", "(Landroid/view/View;)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // The View goes to Java as its handle; a View created in managed code still
                    // has a Java object behind it.
                    __args[0] = new JValue(p0);
                    global::Com.Jalvatix.Zoomy.Zoomy.Builder __ret;
                    // Virtual call for the exact type, non-virtual with a method ID looked up each
                    // time for a subclass.
                    if (GetType() == ThresholdType)
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_target_Landroid_view_View_, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "target", "(Landroid/view/View;)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                    return __ret;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Connector for zoomListener, built lazily like the others and returned from its cache
            /// on later requests.
            /// </summary>
            static Delegate cb_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_; static Delegate GetZoomListener_Lcom_jalvatix_zoomy_ZoomListener_Handler()
            {
                if (cb_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_ == null)
                    cb_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_ZoomListener_Lcom_jalvatix_zoomy_ZoomListener_);
                return cb_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_;
            }

            /// <summary>
            /// Wraps the Builder and the zoom listener from Java without owning either reference,
            /// then calls the virtual ZoomListener.
            /// </summary>
            static IntPtr n_ZoomListener_Lcom_jalvatix_zoomy_ZoomListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Jalvatix.Zoomy.Zoomy.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                // The listener is exposed as IZoomListener; GetObject finds its managed peer if
                // one exists.
                global::Com.Jalvatix.Zoomy.IZoomListener p0 = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.IZoomListener>(native_p0, JniHandleOwnership.DoNotTransfer)!;
                IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.ZoomListener(p0));
                return __ret;
            }

            static IntPtr id_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_;
            /// <summary>
            /// Gives the zoom listener to Java's zoomListener and returns the Builder it gets back.
            /// </summary>
            [Register("zoomListener", "(Lcom/jalvatix/zoomy/ZoomListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;", "GetZoomListener_Lcom_jalvatix_zoomy_ZoomListener_Handler")]
            public virtual unsafe global::Com.Jalvatix.Zoomy.Zoomy.Builder ZoomListener(global::Com.Jalvatix.Zoomy.IZoomListener p0)
            {
                if (id_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_ == IntPtr.Zero)
                    id_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_ = JNIEnv.GetMethodID(class_ref, "zoomListener", "(Lcom/jalvatix/zoomy/ZoomListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;");
                try
                {
                    JValue* __args = stackalloc JValue[1];
                    // IZoomListener is passed by its Java handle through JValue, in the same way
                    // as ITapListener.
                    __args[0] = new JValue(p0);
                    global::Com.Jalvatix.Zoomy.Zoomy.Builder __ret;
                    // Same dispatch rule: a non-virtual call on ThresholdClass keeps a managed
                    // subclass from recursing into its own override.
                    if (GetType() == ThresholdType)
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallObjectMethod(Handle, id_zoomListener_Lcom_jalvatix_zoomy_ZoomListener_, __args), JniHandleOwnership.TransferLocalRef)!;
                    else
                        __ret = global::Java.Lang.Object.GetObject<global::Com.Jalvatix.Zoomy.Zoomy.Builder>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "zoomListener", "(Lcom/jalvatix/zoomy/ZoomListener;)Lcom/jalvatix/zoomy/Zoomy$Builder;"), __args), JniHandleOwnership.TransferLocalRef)!;
                    return __ret;
                }
                finally
                {
                }
            }


        }
    }
}
