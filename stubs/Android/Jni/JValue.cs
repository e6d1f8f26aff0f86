// Stand-in for Android.Runtime.JValue: one JNI argument (a jvalue), as the bindings pass them in
// stackalloc'd arrays. An object argument is passed as its handle (see JniHandles).
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] sbyte b;
        [FieldOffset(0)] char c;
        [FieldOffset(0)] short s;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] long j;
        [FieldOffset(0)] float f;
        [FieldOffset(0)] double d;
        [FieldOffset(0)] IntPtr l;

        public static JValue Zero = default;

        public JValue(bool value) { this = default; z = value; }
        public JValue(sbyte value) { this = default; b = value; }
        public JValue(char value) { this = default; c = value; }
        public JValue(short value) { this = default; s = value; }
        public JValue(int value) { this = default; i = value; }
        public JValue(long value) { this = default; j = value; }
        public JValue(float value) { this = default; f = value; }
        public JValue(double value) { this = default; d = value; }
        public JValue(IntPtr value) { this = default; l = value; }
        public JValue(IJavaObject value) { this = default; l = JniHandles.ToHandle(value); }
        /// <summary>An object of the platform stand-in that is not a Java.Lang.Object (an attribute set, an interpolator).</summary>
        public JValue(object value) { this = default; l = JniHandles.ToHandle(value); }

        /// <summary>The value as the Java side sees it, read by the first letter of its JNI type descriptor.</summary>
        internal object Read(string descriptor)
        {
            switch (descriptor[0])
            {
                case 'Z': return z;
                case 'B': return b;
                case 'C': return c;
                case 'S': return s;
                case 'I': return i;
                case 'J': return j;
                case 'F': return f;
                case 'D': return d;
                default: return JniHandles.Java(l);
            }
        }
    }
}
