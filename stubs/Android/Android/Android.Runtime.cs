// Stand-in for Android.Runtime of Mono.Android: the Register/GeneratedEnum attributes, AndroidEnvironment
// (UnhandledExceptionRaiser gets every exception that escapes the UI thread) and a small JNIEnv over the
// stand-in's own Java peers: classes, int fields of objects, and the app's R classes, which are read from
// the app's generated Resource class (R$id -> Resource.Id of the assembly named by the package).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>An exception escaped the UI thread: the raisers see it; unhandled, it is printed
        /// as the fatal exception a device would log (the headless process goes on).</summary>
        internal static void RaiseUnhandled(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            if (!args.Handled)
                Console.Error.WriteLine("E/AndroidRuntime: FATAL EXCEPTION: main " + exception);
        }
    }

    public static class JNIEnv
    {
        sealed class JavaClass
        {
            public string Name;
            public Type Type;
        }

        sealed class JavaField
        {
            public JavaClass Class;
            public string Name;
        }

        static readonly ConcurrentDictionary<string, IntPtr> classHandles = new ConcurrentDictionary<string, IntPtr>();
        static readonly ConcurrentDictionary<IntPtr, object> handles = new ConcurrentDictionary<IntPtr, object>();
        static long last = 1L << 40;

        static IntPtr NewHandle(object target)
        {
            var handle = new IntPtr(System.Threading.Interlocked.Increment(ref last));
            handles[handle] = target;
            return handle;
        }

        static T Get<T>(IntPtr handle) where T : class =>
            handles.TryGetValue(handle, out var target) && target is T t ? t : throw new ArgumentException("invalid JNI handle " + handle);

        public static IntPtr FindClass(Type type) => FindClass(type.FullName.Replace('.', '/'), type);

        /// <summary>A class of the stand-in, or an app's R class ("package.R$kind", the package
        /// being an assembly's name in lower case with '_' for '.'), whose fields are the ones of
        /// that assembly's Resource.Kind class.</summary>
        public static IntPtr FindClass(string className)
        {
            int r = className.LastIndexOf(".R$", StringComparison.Ordinal);
            string package = r < 0 ? null : className.Substring(0, r), kind = r < 0 ? null : className.Substring(r + 3);
            var assembly = package == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && a.GetName().Name.Replace('.', '_').ToLowerInvariant() == package);
            if (assembly == null)
                throw new Java.Lang.ClassNotFoundException(className);
            var type = assembly.GetTypes().FirstOrDefault(t => t.IsNested && t.DeclaringType.Name == "Resource"
                && string.Equals(t.Name, kind, StringComparison.OrdinalIgnoreCase));
            return FindClass(className, type);
        }

        static IntPtr FindClass(string name, Type type) => classHandles.GetOrAdd(name, n => NewHandle(new JavaClass { Name = n, Type = type }));

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => NewHandle(new JavaField { Class = Get<JavaClass>(jclass), Name = name });

        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig)
        {
            var cls = Get<JavaClass>(jclass);
            if (cls.Type?.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.IgnoreCase) == null)
                throw new Java.Lang.NoSuchFieldError(cls.Name + "." + name);
            return NewHandle(new JavaField { Class = cls, Name = name });
        }

        static object StaticValue(IntPtr fieldID)
        {
            var field = Get<JavaField>(fieldID);
            return field.Class.Type.GetField(field.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null);
        }

        public static int GetStaticIntField(IntPtr jclass, IntPtr jfieldID) => (int)StaticValue(jfieldID);

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => NewHandle(StaticValue(jfieldID));

        public static T[] GetArray<T>(IntPtr array_ptr) => ((Array)Get<object>(array_ptr)).Cast<T>().ToArray();

        /// <summary>Sets an int field of a Java peer (kept with the peer).</summary>
        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val)
        {
            var field = Get<JavaField>(jfieldID);
            if (!Java.Lang.Object.Peers.TryGetValue(jobject, out var weak) || !weak.TryGetTarget(out var target))
                throw new ArgumentException("invalid JNI object " + jobject);
            lock (target.JniFields)
                target.JniFields[field.Name] = val;
        }
    }
}
