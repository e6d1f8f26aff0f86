// Stand-in for the JNI part of Java.Lang.Object (Mono.Android): the wrapper lookup GetObject that the
// bindings call on every handle Java hands back. The rest of the class is in ../Runtime.cs.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>The managed object for a handle: the object itself if it is managed, else its binding wrapper.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return (T)JniHandles.GetObject(handle, typeof(T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return GetObject<T>(handle, transfer);
        }

        public static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            return JniHandles.GetObject(handle, type);
        }

        /// <summary>Gives a managed object handed to Java its handle.</summary>
        internal void SetJniHandle(IntPtr value)
        {
            Handle = value;
        }
    }
}
