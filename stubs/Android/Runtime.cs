// Stand-in of Mono.Android's runtime types (Android.Runtime) and of java.lang.Object, the base of every bound class.
// The JNI side (JNIEnv, JValue, the handle table) is in Jni/.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }
}

namespace Java.Lang
{
    /// <summary>Base of every Java-side object. A handle is given only to objects that the JNI stand-in knows.</summary>
    public partial class Object : Android.Runtime.IJavaObject
    {
        public Object() { }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = value;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }

        public virtual Java.Lang.Class Class => new Java.Lang.Class(GetType());

        public T JavaCast<T>() where T : class => this as T;

        // Plain values stand as Java objects (java.lang.Integer, java.lang.String...), as in Mono.Android.
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(long value) => new Boxed(value);
        public static implicit operator Object(bool value) => new Boxed(value);
        public static implicit operator Object(double value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new Boxed(value);
        public static explicit operator int(Object value) => System.Convert.ToInt32(((Boxed)value).Value);
        public static explicit operator long(Object value) => System.Convert.ToInt64(((Boxed)value).Value);
        public static explicit operator bool(Object value) => (bool)((Boxed)value).Value;
        public static explicit operator string(Object value) => value?.ToString();
    }

    /// <summary>A plain value held as a Java object; equal to the same value, held or not.</summary>
    public sealed class Boxed : Object
    {
        public Boxed(object value) { Value = value; }
        public object Value { get; }
        public override bool Equals(object obj) => obj is Boxed b ? Equals(Value, b.Value) : Equals(Value, obj);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
        public override string ToString() => Value?.ToString();
    }

    public class Class : Object
    {
        public Class(Type type) { Type = type; }
        public Type Type { get; }
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
    }
}
