/*
 * Returns a fixed path for a file named image.png at the root of the device's external storage
 * directory. No file is created or checked.
 */
using System;
using System.IO;
using RenvoVio.X.Base.UI.Shared;
using Android.OS;

namespace RenvoVio.X.Main.Droid.Shared
{
    public class FileStore : IFileStore
    {
        public string GetFilePath()
        {
            var fileName = "image.png";
            var filepath = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, fileName);

            if (filepath == null)
                filepath = "";

            return filepath;
        }
    }
}
