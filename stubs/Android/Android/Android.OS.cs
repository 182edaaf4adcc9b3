// Stand-in for Android.OS of Mono.Android: Build (a phone on Android 9), StrictMode, and Environment,
// whose external storage is a folder of this machine ($ANDROID_STORAGE, else <temp>/renvovio-android/sdcard).
using System;
using System.IO;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
    }

    public class Build : Java.Lang.Object
    {
        public static string Model => "Headless";

        public class VERSION : Java.Lang.Object
        {
            public static string Release => "9";

            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public sealed class StrictMode : Java.Lang.Object
    {
        public static VmPolicy CurrentVmPolicy { get; private set; }

        public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryPictures => "Pictures";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var root = System.Environment.GetEnvironmentVariable("ANDROID_STORAGE")
                    ?? Path.Combine(Path.GetTempPath(), "renvovio-android", "sdcard");
                // The folder is created on every read, which Android's getExternalStorageDirectory
                // does not do.
                Directory.CreateDirectory(root);
                return new Java.IO.File(root);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }
}
