// Stand-in for Android.Manifest, Android.Content.PM and Android.Content.Res of Mono.Android: permission
// names, the activity attribute enums, Resources with the display metrics of a 1080x1920 phone at
// density 3, AssetManager over the host's assets folder ($ANDROID_ASSETS, else Assets/ beside the
// program), ColorStateList.
using System.IO;

namespace Android
{
    public sealed class Manifest : Java.Lang.Object
    {
        public sealed class Permission : Java.Lang.Object
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Content.PM
{
    [System.Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        static readonly Resources system = new Resources();

        public static Resources System => system;

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        /// <summary>
        /// The folder is looked up again on each call, and a missing file throws
        /// Java.IO.IOException, whereas Android throws its subclass FileNotFoundException.
        /// </summary>
        public Stream Open(string fileName)
        {
            var root = global::System.Environment.GetEnvironmentVariable("ANDROID_ASSETS")
                ?? Path.Combine(global::System.AppContext.BaseDirectory, "Assets");
            var path = Path.Combine(root, fileName);
            if (!File.Exists(path))
                throw new Java.IO.IOException(fileName);
            return File.OpenRead(path);
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(Graphics.Color color)
        {
            DefaultColor = color.ToArgb();
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(color);
    }
}

namespace Android.Util
{
    public sealed class Log : Java.Lang.Object
    {
        /// <summary>
        /// This returns the character count of the printed line "E/tag: msg", whereas Android's
        /// Log.e returns the number of bytes written.
        /// </summary>
        public static int Error(string tag, string msg)
        {
            var line = "E/" + tag + ": " + msg;
            System.Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = HeadlessAndroid.HeadlessDeviceInfo.Density;

        public float ScaledDensity { get; set; } = HeadlessAndroid.HeadlessDeviceInfo.Density;

        public int WidthPixels { get; set; } = HeadlessAndroid.HeadlessDeviceInfo.WidthPixels;

        public int HeightPixels { get; set; } = HeadlessAndroid.HeadlessDeviceInfo.HeightPixels;

        public float Xdpi { get; set; } = 160 * HeadlessAndroid.HeadlessDeviceInfo.Density;
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}
