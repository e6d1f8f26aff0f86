// Stand-in of the java.lang, java.io and java.util types that the app names.
using System;

namespace Java.Lang
{
    public interface ICharSequence
    {
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? string.Empty; }
        public override string ToString() => value;
        public int Length() => value.Length;
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    /// <summary>
    /// Reversed: in Java, Exception extends Throwable.
    /// </summary>
    public class Throwable : Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() => action?.Invoke();
    }

    public static class Math
    {
        public static double Abs(double a) => System.Math.Abs(a);
        /// <summary>
        /// Java keeps -0.0; here it becomes 0.0.
        /// </summary>
        public static double Signum(double d) => double.IsNaN(d) ? d : System.Math.Sign(d);
    }

    public static class StringExtensions
    {
        public static ICharSequence ToJavaString(this string s) => new String(s);
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static string Separator => "/";
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        /// <summary>
        /// Always true here; Java gives false when the directory already exists.
        /// </summary>
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(AbsolutePath); return true; }
        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;
        /// <summary>
        /// Only files are deleted here; Java also deletes an empty directory.
        /// </summary>
        public bool Delete() { if (System.IO.File.Exists(AbsolutePath)) { System.IO.File.Delete(AbsolutePath); return true; } return false; }
        public override string ToString() => AbsolutePath;
    }
}
