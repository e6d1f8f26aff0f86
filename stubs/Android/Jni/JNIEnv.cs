// Stand-in for Android.Runtime.JNIEnv: the JNI calls the generated bindings make. There is no JVM:
// classes are found by JNI name among the C# replacements of the Java classes, and each call goes
// to the replacement's method of the same Java name (see JniDispatch, JniHandles).
using System;
using System.Linq;

namespace Android.Runtime
{
    public static unsafe class JNIEnv
    {
        /// <summary>
        /// Always zero here, where no JNI environment exists; the platform returns the current
        /// thread's JNIEnv pointer.
        /// </summary>
        public static IntPtr Handle => IntPtr.Zero;

        public static IntPtr FindClass(string classname)
        {
            return JniHandles.ClassHandle(classname);
        }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(classname);
            return cachedJniClassHandle;
        }

        /// <summary>
        /// The class argument is ignored: the method is found by name and signature alone, unlike
        /// JNI, which looks it up in the class.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return JniHandles.MethodId(name, signature);
        }

        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature)
        {
            return JniHandles.MethodId(name, signature);
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            return FindClass(JniDispatch.ClassNames(JniHandles.Java(jobject)).First());
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            return JniDispatch.ClassNames(JniHandles.Java(jobject)).First().Replace('/', '.');
        }

        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass)
        {
            return JniDispatch.ClassNames(JniHandles.Java(jobject)).Contains(JniHandles.ClassName(jclass));
        }

        /// <summary>
        /// References are not tracked here: new ones return the same handle and deletes do nothing,
        /// whereas JNI makes and frees separate references.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static IntPtr NewLocalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static void DeleteWeakGlobalRef(IntPtr jobject) { }

        /// <summary>
        /// Same as ToJniHandle here; the platform makes a new local reference.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return JniHandles.ToHandle(value);
        }

        public static IntPtr ToJniHandle(IJavaObject value)
        {
            return JniHandles.ToHandle(value);
        }

        static object[] Read(string signature, JValue* parms)
        {
            var types = JniDispatch.Parameters(signature);
            var args = new object[types.Count];
            for (int i = 0; i < args.Length; i++)
                args[i] = parms[i].Read(types[i]);
            return args;
        }

        static object Call(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            var m = JniHandles.Method(jmethod);
            return JniDispatch.Call(JniHandles.Java(jobject), m.Name, m.Signature, Read(m.Signature, parms));
        }

        static object CallStatic(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            var m = JniHandles.Method(jmethod);
            return JniDispatch.CallStatic(JniHandles.ClassName(jclass), m.Name, Read(m.Signature, parms));
        }

        // Instance calls. A nonvirtual call reaches the same replacement method: no managed class overrides a replacement.
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => Call(jobject, jmethod, null);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => (bool)Call(jobject, jmethod, null);
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool)Call(jobject, jmethod, parms);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int)Call(jobject, jmethod, null);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (int)Call(jobject, jmethod, parms);
        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod) => (long)Call(jobject, jmethod, null);
        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (long)Call(jobject, jmethod, parms);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => JniHandles.ToHandle(Call(jobject, jmethod, null));
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JniHandles.ToHandle(Call(jobject, jmethod, parms));

        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => Call(jobject, jmethod, null);
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (bool)Call(jobject, jmethod, null);
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => (bool)Call(jobject, jmethod, parms);
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (int)Call(jobject, jmethod, null);
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => (int)Call(jobject, jmethod, parms);
        public static long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (long)Call(jobject, jmethod, null);
        public static long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => (long)Call(jobject, jmethod, parms);
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => JniHandles.ToHandle(Call(jobject, jmethod, null));
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => JniHandles.ToHandle(Call(jobject, jmethod, parms));

        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod) => CallStatic(jclass, jmethod, null);
        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => CallStatic(jclass, jmethod, parms);
        public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => (bool)CallStatic(jclass, jmethod, parms);
        public static int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => (int)CallStatic(jclass, jmethod, parms);
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) => JniHandles.ToHandle(CallStatic(jclass, jmethod, null));
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => JniHandles.ToHandle(CallStatic(jclass, jmethod, parms));

        // Object creation. The replacement is made at once; a class with no replacement (the Java
        // peer of a managed class, such as a listener implementor) gets a handle that the managed
        // object fills in when it is first handed over.
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId) => StartCreateInstance(jclass, constructorId, null);

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
            var m = JniHandles.Method(constructorId);
            return JniHandles.ToHandle(JniDispatch.New(JniHandles.ClassName(jclass), Read(m.Signature, constructorParameters)));
        }

        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature) => StartCreateInstance(jniClassName, jniCtorSignature, null);

        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, JValue* constructorParameters)
        {
            if (JniDispatch.FindReplacement(jniClassName) == null)
                return JniHandles.NewPending();
            return JniHandles.ToHandle(JniDispatch.New(jniClassName, Read(jniCtorSignature, constructorParameters)));
        }

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature) => StartCreateInstance(type, jniCtorSignature, null);

        /// <summary>For a managed subclass of a bound class: the replacement of the nearest bound class it extends.</summary>
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var name = (t.GetCustomAttributes(typeof(RegisterAttribute), false).FirstOrDefault() as RegisterAttribute)?.Name;
                if (name != null && JniDispatch.FindReplacement(name) != null)
                    return StartCreateInstance(name, jniCtorSignature, constructorParameters);
            }
            return JniHandles.NewPending();
        }

        /// <summary>
        /// Empty here, since StartCreateInstance already built the object; on the platform this
        /// step runs the constructor.
        /// </summary>
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId) { }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature) { }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }
    }
}
