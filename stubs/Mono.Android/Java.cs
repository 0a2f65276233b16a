// Stand-in for Mono.Android (Java.Lang, Android.Runtime, Android.Util): the Java base object and runtime glue the app uses.
using System;
using System.Collections;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Device")]

namespace Java.Lang
{
    /// <summary>Base of every Android object. Dispose only releases the (absent) Java peer.</summary>
    public class Object : IDisposable
    {
        /// <summary>
        /// Always IntPtr.Zero here; in Mono.Android it is the JNI reference to the Java peer.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { }
    }

    public interface ICharSequence : IEnumerable<char> { }

    public class String : Object, ICharSequence
    {
        readonly string _s;
        public String(string s) { _s = s ?? ""; }
        public override string ToString() => _s;
        public IEnumerator<char> GetEnumerator() => _s.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _s.GetEnumerator();
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    /// <summary>logcat: lines go to stderr as "D/tag: message".</summary>
    public static class Log
    {
        static int Write(string level, string tag, string msg) { Console.Error.WriteLine($"{level}/{tag}: {msg}"); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}

namespace Java.Lang
{
    /// <summary>
    /// Derives straight from System.Exception here, whereas in Mono.Android it derives from
    /// Java.Lang.Throwable.
    /// </summary>
    public class Exception : System.Exception { public Exception(string message) : base(message) { } }
    public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
    public class IllegalStateException : RuntimeException { public IllegalStateException(string message) : base(message) { } }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message) : base(message) { } }
}
