// Stand-in for the JVM's references: the table from handles to what they name. A handle names one
// Java object, which is either an instance of a C# replacement of a Java class (see JniDispatch), a
// managed object handed to Java (a view, a listener), or a Java class. Peer is the managed wrapper
// a binding holds for it. References are never freed, as if every reference were global.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Android.Runtime
{
    internal static class JniHandles
    {
        sealed class Entry
        {
            public object Java;
            public IJavaObject Peer;
        }

        internal sealed class JniClass
        {
            public string Name;
        }

        internal sealed class JniMethod
        {
            public string Name;
            public string Signature;
        }

        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, JniMethod> methods = new Dictionary<IntPtr, JniMethod>();
        static long next = 0x1000;

        static IntPtr Add(object java, IJavaObject peer)
        {
            var handle = new IntPtr(next += 8);
            entries[handle] = new Entry { Java = java, Peer = peer };
            if (java != null)
                handles[java] = handle;
            return handle;
        }

        /// <summary>A new handle whose object is not known yet: the Java peer of a managed class, which the managed object fills in when it is first handed over.</summary>
        public static IntPtr NewPending()
        {
            lock (gate)
                return Add(null, null);
        }

        /// <summary>The handle of a Java-side object or of a managed wrapper, made on first use.</summary>
        public static IntPtr ToHandle(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate)
            {
                if (value is IJavaObject peer && peer.Handle != IntPtr.Zero)
                {
                    Link(peer.Handle, peer);
                    return peer.Handle;
                }
                if (handles.TryGetValue(value, out var handle))
                    return handle;
                handle = Add(value, value as IJavaObject);
                if (value is Java.Lang.Object o)
                    o.SetJniHandle(handle);
                return handle;
            }
        }

        /// <summary>Records the managed wrapper that holds a handle.</summary>
        public static void Link(IntPtr handle, IJavaObject peer)
        {
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out var entry))
                    entries[handle] = entry = new Entry();
                if (entry.Peer == null)
                    entry.Peer = peer;
                if (entry.Java == null)
                {
                    entry.Java = peer;
                    handles[peer] = handle;
                }
            }
        }

        /// <summary>What a handle names, as the Java side sees it.</summary>
        public static object Java(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out var entry))
                    throw new ArgumentException("Unknown JNI handle 0x" + handle.ToString("x"));
                return entry.Java ?? entry.Peer;
            }
        }

        /// <summary>The managed wrapper known for a handle, or null.</summary>
        public static IJavaObject Peer(IntPtr handle)
        {
            lock (gate)
                return entries.TryGetValue(handle, out var entry) ? entry.Peer : null;
        }

        /// <summary>The managed object for a handle, of the given type: the object itself, its known wrapper, or a new wrapper.</summary>
        public static object GetObject(IntPtr handle, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            Entry entry;
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out entry))
                    throw new ArgumentException("Unknown JNI handle 0x" + handle.ToString("x"));
                if (type.IsInstanceOfType(entry.Peer))
                    return entry.Peer;
                if (type.IsInstanceOfType(entry.Java))
                    return entry.Java;
            }
            var wrapper = (IJavaObject)Activator.CreateInstance(JniDispatch.WrapperType(type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
            Link(handle, wrapper);
            return wrapper;
        }

        public static IntPtr ClassHandle(string name)
        {
            lock (gate)
            {
                if (!classes.TryGetValue(name, out var handle))
                    classes[name] = handle = Add(new JniClass { Name = name }, null);
                return handle;
            }
        }

        public static string ClassName(IntPtr handle)
        {
            return Java(handle) is JniClass c ? c.Name : throw new ArgumentException("Not a class handle: 0x" + handle.ToString("x"));
        }

        public static IntPtr MethodId(string name, string signature)
        {
            lock (gate)
            {
                var id = new IntPtr(next += 8);
                methods[id] = new JniMethod { Name = name, Signature = signature };
                return id;
            }
        }

        public static JniMethod Method(IntPtr id)
        {
            lock (gate)
                return methods.TryGetValue(id, out var m) ? m : throw new ArgumentException("Unknown JNI method id 0x" + id.ToString("x"));
        }
    }
}
