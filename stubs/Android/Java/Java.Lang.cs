// Stand-in for Java.Lang.Object of Mono.Android: the base of every Java peer. Each object gets a
// handle of its own (the JNIEnv stand-in finds the object by it); Dispose only drops the peer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        static long lastHandle;
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<Object>> Peers = new ConcurrentDictionary<IntPtr, WeakReference<Object>>();
        internal readonly Dictionary<string, object> JniFields = new Dictionary<string, object>();

        public Object()
        {
            Handle = new IntPtr(Interlocked.Increment(ref lastHandle));
            Peers[Handle] = new WeakReference<Object>(this);
        }

        /// <summary>
        /// The transfer argument is ignored and the object is not added to Peers, unlike with the
        /// parameterless constructor. Mono.Android uses the ownership value to take over or copy
        /// the JNI reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty here, so Handle and the Peers entry stay as they are. Mono.Android's Dispose
        /// releases the JNI reference and resets Handle to IntPtr.Zero.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }

    public class ClassNotFoundException : Throwable
    {
        public ClassNotFoundException(string message) : base(message)
        {
        }
    }

    public class NoSuchFieldError : Throwable
    {
        public NoSuchFieldError(string message) : base(message)
        {
        }
    }
}

namespace Java.Interop
{
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Constructor)]
    public sealed class ExportAttribute : System.Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
