// Stand-in for Java.IO of Mono.Android: File (paths join as Java joins them: a child that starts
// with '/' stays below the parent), OutputStream and FileOutputStream over this machine's files.
using System.IO;
using System.Threading.Tasks;

namespace Java.IO
{
    /// <summary>
    /// Throws of this type stand in for Mono.Android's Java.IO.IOException. Here it derives
    /// straight from the stub Throwable and carries only a message, with no Java cause or stack.
    /// </summary>
    public class IOException : Java.Lang.Throwable
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // Only trailing '/' characters are trimmed here. java.io.File also collapses repeated
            // separators, so "a//b" stays "a//b" in this stub but becomes "a/b" in Java.
            Path = path.Length > 1 ? path.TrimEnd('/') : path;
        }

        public File(File parent, string child) : this(System.IO.Path.Join(parent.Path, child))
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            // Java's mkdirs returns false when the directory cannot be made.
            // Directory.CreateDirectory throws instead, so such a failure surfaces here as a .NET
            // exception.
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath)))
                throw new IOException("No such file or directory: " + Path);
            using (new FileStream(Path, FileMode.CreateNew)) { }
            return true;
        }

        public override string ToString() => Path;
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected abstract Stream Target { get; }

        public Task WriteAsync(byte[] buffer) => Target.WriteAsync(buffer, 0, buffer.Length);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Target.Dispose();
            base.Dispose(disposing);
        }
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream stream;

        public FileOutputStream(File file)
        {
            // Java's FileOutputStream throws FileNotFoundException, an IOException subclass, when
            // it cannot open the file. This stub throws the base IOException, and exceptions
            // outside System.IO.IOException, such as UnauthorizedAccessException, pass through
            // unwrapped.
            try { stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write); }
            catch (System.IO.IOException e) { throw new IOException(file.Path + ": " + e.Message); }
        }

        protected override Stream Target => stream;
    }
}
