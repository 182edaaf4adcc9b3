/*
 * Saves and reads image bytes on external storage for shared code. SavePhotoAsync writes into the
 * public Pictures directory, optionally under a subfolder. The three LocalPath methods all resolve
 * the same base directory plus a ChallengeCache subfolder. A file saved with
 * SavePhotoLocalPathAsync can be located with GetPhotoLocalPath, or read back with
 * ReadPhotoLocalPath, by passing the same folder and name. Saved files are handed to the media
 * scanner so galleries can index them. Failures never reach the caller: saves return false, the
 * path lookup returns an empty string and the read returns null.
 */
using System;
using System.Threading.Tasks;
using Java.IO;
using Android.Content;
using Android.Media;
using Android.OS;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Main.Droid.Shared
{
    public class PhotoLibrary : IPhotoLibrary
    {
        const string CHALLENGE_CACHE_PATH = "ChallengeCache";
        private readonly Context _context;
        public PhotoLibrary()
        {
            _context = Android.App.Application.Context;
        }

        public async Task<bool> SavePhotoAsync(byte[] data, string folder, string filename)
        {
            try
            {
                File picturesPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
                File folderPicturesPath = picturesPath;
                // A null or empty folder writes straight into Pictures. Otherwise Mkdirs creates
                // the subfolder and any missing parents.
                if (!string.IsNullOrEmpty(folder))
                {
                    folderPicturesPath = new File(picturesPath, folder);
                    folderPicturesPath.Mkdirs();
                }


                using (var bitmapFile = new File(folderPicturesPath, filename))
                {
                    // CreateNewFile leaves an existing file alone, and the FileOutputStream opened
                    // next truncates it. Saving under an existing name therefore replaces the old
                    // content.
                    bitmapFile.CreateNewFile();

                    // write the bytes in file
                    using (var outputStream = new FileOutputStream(bitmapFile))
                        await outputStream.WriteAsync(data);

                    // The scan is started without a callback, so the method returns before
                    // indexing finishes. The MIME list offers both PNG and JPEG.
                    MediaScannerConnection.ScanFile(_context, new string[] { bitmapFile.Path }, new string[] { "image/png", "image/jpeg" }, null);
                }
                return true;
            }
            catch (Exception)
            {
                // Unable to save photo
                return false;
            }
        }

        public async Task<bool> SavePhotoLocalPathAsync(byte[] data, string folder, string filename)
        {            
            try
            {
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                File picturesPath = Android.OS.Environment.GetExternalStoragePublicDirectory(documentsPath);
                File folderPicturesPath = picturesPath;

                if (!string.IsNullOrEmpty(folder))
                {
                    // The folder is appended under ChallengeCache, so folder "a" gives
                    // base/ChallengeCache/a. A null or empty folder uses the base directory with
                    // no ChallengeCache part.
                    folderPicturesPath = new File(picturesPath, CHALLENGE_CACHE_PATH + "/" + folder);
                    folderPicturesPath.Mkdirs();
                }

                using (var bitmapFile = new File(folderPicturesPath, filename))
                {
                    bitmapFile.CreateNewFile();

                    // write the bytes in file
                    using (var outputStream = new FileOutputStream(bitmapFile))                        
                        await outputStream.WriteAsync(data);

                    MediaScannerConnection.ScanFile(_context, new string[] { bitmapFile.Path }, new string[] { "image/png", "image/jpeg" }, null);
                }
                return true;
            }
            catch (Exception)
            {
                // Unable to save photo
                return false;
            }
        }


        public string GetPhotoLocalPath(string folder)
        {
            try
            {
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                File picturesPath = Android.OS.Environment.GetExternalStoragePublicDirectory(documentsPath);
                File folderPicturesPath = picturesPath;

                if (!string.IsNullOrEmpty(folder))
                {
                    folderPicturesPath = new File(picturesPath, CHALLENGE_CACHE_PATH + "/" + folder);
                    // Looking up the path also creates the folder, so the returned directory
                    // exists once Mkdirs succeeds.
                    folderPicturesPath.Mkdirs();
                }

                return folderPicturesPath.AbsolutePath;                
            }
            catch (Exception)
            {
            }

            return "";
        }


        public byte[] ReadPhotoLocalPath(string folder, string filename)
        {
            try
            {
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                File picturesPath = Android.OS.Environment.GetExternalStoragePublicDirectory(documentsPath);
                File folderPicturesPath = picturesPath;

                if (!string.IsNullOrEmpty(folder))
                {
                    folderPicturesPath = new File(picturesPath, CHALLENGE_CACHE_PATH + "/" + folder);
                    // Reading also creates the folder when it is missing. The file read below then
                    // fails and the method returns null.
                    folderPicturesPath.Mkdirs();
                }

                var bitmapFile = new File(folderPicturesPath, filename);

                try
                {
                    // The inner catch covers a missing or unreadable file; the outer catch covers
                    // failures while building the path.
                    var imageArray = System.IO.File.ReadAllBytes(bitmapFile.AbsolutePath);
                    return imageArray;
                }
                catch
                {
                    // Unable to read photo
                    return null;
                }
            }
            catch (Exception)
            {
                // Unable to read photo
                return null;
            }
        }
    }
}
