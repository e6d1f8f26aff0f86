// Stand-in for the JVM's method calls: sends each JNI call to the C# replacement of the Java class
// (a class marked [JavaClass("jni/name")], from the loaded assemblies or the JavaLibraries assembly),
// calling its method of the same Java name; and sends calls that Java makes on managed objects (a
// listener, a view) to their member whose [Register] has that Java name and signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    /// <summary>Marks a C# class as the replacement of the Java class with this JNI name, e.g. "com/jalvatix/zoomy/Zoomy$Builder".</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static class JniDispatch
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> replacements = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        /// <summary>The replacement class of a Java class, or null. Assemblies loaded since the last look are indexed first.</summary>
        public static Type FindReplacement(string jniName)
        {
            lock (replacements)
            {
                if (scanned.Count == 0)
                    try { Assembly.Load("JavaLibraries"); } catch (System.IO.FileNotFoundException) { }
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic || !scanned.Add(assembly) || !assembly.GetReferencedAssemblies().Any(a => a.Name == "Mono.Android"))
                        continue;
                    Type[] types;
                    try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var type in types)
                        if (type.GetCustomAttribute<JavaClassAttribute>(false) is JavaClassAttribute java)
                            replacements[java.Name] = type;
                }
                return replacements.TryGetValue(jniName, out var found) ? found : null;
            }
        }

        /// <summary>Calls a Java method on a Java-side object, as the JVM would. Arguments and result are Java-side objects.</summary>
        public static object Call(object target, string name, string signature, params object[] args)
        {
            if (target == null)
                throw new NullReferenceException("Java method " + name + signature + " called on null");
            if (IsReplacement(target.GetType()))
                return Invoke(Pick(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == name), args, name), target, args);

            var method = FindRegistered(target.GetType(), name, signature)
                ?? throw new MissingMethodException(target.GetType().FullName, name + signature);
            var parameters = method.GetParameters();
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                values[i] = ToManaged(args[i], parameters[i].ParameterType);
            var result = Invoke(method, target, values);
            return result is IJavaObject peer ? JniHandles.Java(JniHandles.ToHandle(peer)) : result;
        }

        /// <summary>The managed wrapper of the peer of a Java-side object, when a binding made one.</summary>
        public static IJavaObject PeerOf(object java)
        {
            return JniHandles.Peer(JniHandles.ToHandle(java));
        }

        internal static object CallStatic(string className, string name, object[] args)
        {
            var type = Replacement(className);
            return Invoke(Pick(type.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(m => m.Name == name), args, name), null, args);
        }

        internal static object New(string className, object[] args)
        {
            var type = Replacement(className);
            return ((ConstructorInfo)Pick(type.GetConstructors(), args, type.Name)).Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static Type Replacement(string className)
        {
            return FindReplacement(className) ?? throw new TypeLoadException("No C# replacement of the Java class " + className);
        }

        static bool IsReplacement(Type type)
        {
            for (; type != null; type = type.BaseType)
                if (type.IsDefined(typeof(JavaClassAttribute), false))
                    return true;
            return false;
        }

        static object Invoke(MethodBase method, object target, object[] args)
        {
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// The method of that Java name whose parameters take these arguments. An object the parameter
        /// does not take goes as its managed wrapper if that fits, as the replacement of a Java view class
        /// goes as the view a binding made for it.
        /// </summary>
        static MethodBase Pick(IEnumerable<MethodBase> candidates, object[] args, string name)
        {
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                if (ps.Length != args.Length)
                    continue;
                var values = args.Select((a, i) => a == null || a is ValueType || ps[i].ParameterType.IsInstanceOfType(a) ? a : PeerOf(a)).ToArray();
                if (ps.Select((p, i) => values[i] == null ? args[i] == null && !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(values[i])).All(ok => ok))
                {
                    Array.Copy(values, args, args.Length);
                    return m;
                }
            }
            throw new MissingMethodException("No Java method " + name + " for arguments (" + string.Join(", ", args.Select(a => a?.GetType().Name ?? "null")) + ")");
        }

        static MethodInfo FindRegistered(Type type, string name, string signature)
        {
            bool Matches(MethodInfo m)
            {
                var r = m.GetCustomAttribute<RegisterAttribute>(false);
                return r != null && r.Name == name && r.Signature == signature;
            }
            foreach (var iface in type.GetInterfaces())
            {
                var map = type.GetInterfaceMap(iface);
                for (int i = 0; i < map.InterfaceMethods.Length; i++)
                    if (Matches(map.InterfaceMethods[i]))
                        return map.TargetMethods[i];
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(Matches);
                if (m != null)
                    return m;
            }
            return null;
        }

        static object ToManaged(object java, Type type)
        {
            if (java == null || type.IsInstanceOfType(java))
                return java;
            return JniHandles.GetObject(JniHandles.ToHandle(java), type);
        }

        /// <summary>The class to make a wrapper of: the type, or for an interface the invoker its [Register] names.</summary>
        internal static Type WrapperType(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            var connector = type.GetCustomAttribute<RegisterAttribute>(false)?.Connector;
            var name = string.IsNullOrEmpty(connector) ? type.FullName + "Invoker" : connector.Split(',')[0].Trim().Replace('/', '+');
            return type.Assembly.GetType(name) ?? throw new TypeLoadException("No invoker " + name + " to wrap a Java object as " + type.FullName);
        }

        /// <summary>The JNI names of a Java-side object's class, its superclasses and interfaces.</summary>
        internal static IEnumerable<string> ClassNames(object java)
        {
            if (java is JniHandles.JniClass)
                return new[] { "java/lang/Class", "java/lang/Object" };
            var type = java.GetType();
            var types = new List<Type>();
            for (var t = type; t != null; t = t.BaseType)
                types.Add(t);
            types.AddRange(type.GetInterfaces());
            var names = types.Select(t => t.GetCustomAttribute<JavaClassAttribute>(false)?.Name ?? t.GetCustomAttribute<RegisterAttribute>(false)?.Name)
                .Where(n => n != null).ToList();
            if (names.Count == 0 || !IsReplacement(type) && type.GetCustomAttribute<RegisterAttribute>(false) == null)
                names.Insert(0, type.FullName.Replace('.', '/'));
            names.Add("java/lang/Object");
            return names;
        }

        /// <summary>The JNI types of a method's parameters, from its signature, e.g. "(ILandroid/view/View;)V" gives I and Landroid/view/View;.</summary>
        internal static List<string> Parameters(string signature)
        {
            var list = new List<string>();
            int i = 1;
            while (signature[i] != ')')
            {
                int start = i;
                while (signature[i] == '[')
                    i++;
                if (signature[i] == 'L')
                    i = signature.IndexOf(';', i);
                i++;
                list.Add(signature.Substring(start, i - start));
            }
            return list;
        }
    }
}
